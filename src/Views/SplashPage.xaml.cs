/*
 * Code-behind for a compiled XAML splash page, typed to its MvvmCross view model, that hides the
 * navigation bar on construction.
 */
using MvvmCross.Forms.Presenters.Attributes;
using SELRIREN.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELRIREN.ViewModels;
using MvvmCross.Forms.Views;
using Image = Xamarin.Forms.Image;
using SELRIREN.Controls;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : MvxContentPage<SplashViewModel>
    {
        public SplashPage()
        {
            InitializeComponent();
            // Keeps any hosting NavigationPage from showing its bar over this page.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
