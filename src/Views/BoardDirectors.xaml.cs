/*
 * Builds a page from its XAML layout and puts a localized board-of-directors title in its
 * navigation bar.
 */
using SELRIREN.Controls;
using SELRIREN.Resx;
using Xamarin.Forms;

namespace SELRIREN.Views
{
    public partial class BoardDirectors : ContentPage
    {
        public BoardDirectors()
        {
            InitializeComponent();

            NavigationPage.SetTitleView(this, new TitleView(AppResources.BoardOfDirectorText));
        }
    }
}
