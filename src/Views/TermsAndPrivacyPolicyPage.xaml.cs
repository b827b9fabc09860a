/*
 * MvvmCross page bound to TermsAndPrivacyPolicyViewModel; the constructor loads its XAML, then
 * sets a localized navigation-bar title.
 */
using MvvmCross.Forms.Views;
using SELRIREN.ViewModels;
using Xamarin.Forms;

namespace SELRIREN.Views
{
    public partial class TermsAndPrivacyPolicyPage : MvxContentPage<TermsAndPrivacyPolicyViewModel>
    {
        public TermsAndPrivacyPolicyPage()
        {
            InitializeComponent();
            // The custom title view appears only when this page is hosted inside a NavigationPage.
            NavigationPage.SetTitleView(this, new Controls.TitleView(Resx.AppResources.TermsAndConditionText));
        }
    }
}
