/*
 * An about page that loads its compiled XAML layout, then puts a custom title view showing a
 * resource string in the navigation bar.
 */
using SELRIREN.Controls;
using SELRIREN.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutRENVOFENPage : ContentPage
	{
		public AboutRENVOFENPage()
		{
			InitializeComponent();
            NavigationPage.SetTitleView(this, new TitleView(AppResources.AboutUSText));
        }
	}
}
