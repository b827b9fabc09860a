/*
 * Builds a Xamarin.Forms page bound to its view model through MvvmCross, loading its XAML and then
 * replacing the navigation bar title with a custom view.
 */
using SELRIREN.ViewModels;
using SELRIREN.Controls;
using SELRIREN.Resx;
using Xamarin.Forms;

namespace SELRIREN.Views
{
    public partial class FaqAgeClassificationPage : MvvmCross.Forms.Views.MvxContentPage<FaqAgeClassificationViewModel>
    {
        public FaqAgeClassificationPage()
        {
            InitializeComponent();
            // The title text comes from the app's resource strings rather than being fixed in the
            // code.
            NavigationPage.SetTitleView(this, new TitleView(AppResources.FaqAgeClassificationText));
        }
    }
}
