/*
 * Code-behind for an MvvmCross Xamarin.Forms page bound to its view model; it loads the compiled
 * XAML and puts a custom view in the navigation bar.
 */
using SELRIREN.Controls;
using SELRIREN.ViewModels;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssuenceOfFilmingAndPhotography : MvxContentPage<IssuenceOfFilmingAndPhotographyViewModel>
    {
        public IssuenceOfFilmingAndPhotography()
        {
            InitializeComponent();
            // The navigation bar shows this TitleView in place of the page's plain title text.
            NavigationPage.SetTitleView(this, new TitleView(""));
        }
    }
}
