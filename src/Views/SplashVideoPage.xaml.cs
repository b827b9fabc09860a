/*
 * Splash page bound to its video view model; it only loads its layout and hides the navigation
 * bar.
 */
using System.Net.NetworkInformation;
using MvvmCross.Forms.Views;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
	public partial class SplashVideoPage : MvxContentPage<SplashVideoViewModel>
	{
		public SplashVideoPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}
	}
}
