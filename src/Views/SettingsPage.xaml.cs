/*
 * Settings page view bound to SettingsViewModel through MvvmCross; it loads its compiled XAML and
 * shows a custom navigation bar title.
 */
using MvvmCross.Forms.Views;
using SELRIREN.Controls;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : MvxContentPage<SettingsViewModel>
    {
        public SettingsPage()
        {
            InitializeComponent();
            // The title text comes from the localized resource strings.
            NavigationPage.SetTitleView(this, new TitleView(AppResources.SettingsLabel));
        }
    }
}
