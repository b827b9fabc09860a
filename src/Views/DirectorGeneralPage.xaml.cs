/*
 * Builds a XAML-compiled page and, when shown inside a NavigationPage, replaces its bar title with
 * a TitleView carrying a localized label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectorGeneralPage : ContentPage
    {
        public DirectorGeneralPage()
        {
            InitializeComponent();
            // The label text comes from the resource string, so it follows the app's current
            // culture.
            NavigationPage.SetTitleView(this, new Controls.TitleView(Resx.AppResources.DirectorGeneralLabel));
        }
    }
}
