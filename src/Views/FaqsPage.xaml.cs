/*
 * Defines a page bound to FaqsViewModel that builds its compiled XAML layout when constructed and
 * shows the localized FAQ label as its custom title view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Views;
using MvvmCross.Forms.Presenters.Attributes;
using SELRIREN.Resx;
using SELRIREN.Controls;
using SELRIREN.ViewModels;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaqsPage : MvxContentPage<FaqsViewModel>
    {
        public FaqsPage()
        {
            InitializeComponent();

            // The title view appears only when this page is hosted inside a NavigationPage.
            NavigationPage.SetTitleView(this, new TitleView(AppResources.FAQSLabel));
        }
    }
}
