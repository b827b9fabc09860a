/*
 * Builds a compiled-XAML MvvmCross page for its view model and puts a custom view in its
 * navigation bar.
 */
using SELRIREN.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccreditionOfForeignCorrespondents : MvvmCross.Forms.Views.MvxContentPage<ViewModels.AccreditionOfForeignCorrespondentsViewModel>
	{
		public AccreditionOfForeignCorrespondents ()
		{
			InitializeComponent ();
            // This view appears only when the page is inside a NavigationPage, where it replaces
            // the default title text.
            NavigationPage.SetTitleView(this, new TitleView(""));
        }
	}
}
