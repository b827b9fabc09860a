/*
 * Builds a page whose navigation-bar title is a label in a platform-specific font, and opens a
 * bundled document on click through a downloader service resolved once in the constructor.
 */
using System;
using MvvmCross.Forms.Views;
using SELRIREN.Controls;
using SELRIREN.Interface;
using SELRIREN.ViewModels;
using Xamarin.Forms;
namespace SELRIREN.Views
{
    public partial class IGCCPage : MvxContentPage<IGCCViewModel>
    {
		IDownloader downloader;
        public IGCCPage()
        {
            InitializeComponent();
			var titleView = new TitleView(SELRIREN.Resx.AppResources.IGCCHeadText);
            // Only the first child of the title view is used; it is cast to Label and later set as
            // the whole title view.
            var titleLabel = (Label)titleView.Children[0];
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                titleLabel.FontFamily = "DroidArabicKufi-Bold";
            }
            else
            {
                // Non-iOS platforms name the font as its file and family joined by '#'.
                titleLabel.FontFamily = "DroidKufi-Bold.ttf#DroidKufi";
            }

            NavigationPage.SetTitleView(this, titleLabel);
			downloader = DependencyService.Get<IDownloader>();
            if (Device.RuntimePlatform == Device.iOS) { 
                // On iOS the bar is hidden, so the title set above is not shown there.
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        async void OpenFileClickedAsync(object sender, EventArgs e)
        {
            string fileName = "Docs/igcc_sharja.docx";
            downloader.OpenAssetsFileAsync(fileName);
        }
    }
}
