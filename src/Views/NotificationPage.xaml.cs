/*
 * Code-behind for an MvvmCross page typed to NotificationViewModel, whose constructor builds the
 * compiled XAML and then sets a custom navigation-bar title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : MvvmCross.Forms.Views.MvxContentPage<SELRIREN.ViewModels.NotificationViewModel>
    {
        public NotificationPage()
        {
            InitializeComponent();
            // The title text comes from the localized resource strings.
            NavigationPage.SetTitleView(this, new Controls.TitleView(Resx.AppResources.NotificationLabel));
        }
    }
}
