/*
 * Shows a page with two tabs, poll results and a policy document, whose visibility and list data
 * come from view-model bindings rebuilt each time the page appears. The policy PDF address is
 * picked in the constructor from the device culture, then either shown in a web-view popup or
 * downloaded through a platform downloader service. Downloading runs inside a bottom sheet:
 * opening it resets the progress display, a storage permission check starts the download, progress
 * events update the bar and label, and the completion event reveals an open-file button carrying
 * the saved path. The downloader events and the download and open-file clicks are attached in
 * OnAppearing and detached in OnDisappearing.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Views;
using SELRIREN.Animations;
using SELRIREN.Constants;
using SELRIREN.Controls;
using SELRIREN.Models;
using SELRIREN.Services.Common;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using SELRIREN.Resx;
using SELRIREN.Interface;
using Plugin.Permissions;
using SELRIREN.Helpers;
using Plugin.Permissions.Abstractions;
using MoveAnimationOptions = SELRIREN.Constants.Enums.MoveAnimationOptions;

namespace SELRIREN.Views
{
[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EParticipationPage : MvxContentPage<EParticipationViewModel>
    {
        /// <summary>
        /// Resolved once in the constructor and shared by the download, cancel and open-file
        /// handlers.
        /// </summary>
        IDownloader downloader;
        /// <summary>
        /// English default address; the constructor replaces it for Arabic cultures, and both
        /// viewer handlers and the download handler read it.
        /// </summary>
        string url = Constant._baseUrl2 + "en-us/Documents/E-PARTICIPATION%20POLICY.pdf";
        public EParticipationPage()
        {
            InitializeComponent();
            NavigationPage.SetTitleView(this, new TitleView(AppResources.EParticipationText));
            // Each tab pairs its localized caption with a key string.
            List<TabBarItem> tabBarItems = new List<TabBarItem>();
            tabBarItems.Add(new TabBarItem(AppResources.PollResultsText,"PollResults"));
            tabBarItems.Add(new TabBarItem(AppResources.EParticipationPolicyText, "Policy"));
            TabbedControl.ItemSource = tabBarItems;
            downloader = DependencyService.Get<IDownloader>();
            // Attached once in the constructor, so unlike the download handlers it stays attached
            // across appear and disappear cycles.
            BtnRateUs.Clicked += async (sender, e) =>
            {
                var animationModel = new MoveAnimation()
                {
                    PositionIn = MoveAnimationOptions.Bottom,
                    PositionOut = MoveAnimationOptions.Bottom,
                    DurationIn = 300,
                    DurationOut = 300,
                    ScaleIn = 00,
                    ScaleOut = 00
                };
                PopUpPageService.Instance.PushModalAsync(new PopUpRatingPage(), animationModel);
            };

            LV_Polls.ItemTapped += (sender, e) =>
            {
                // Clearing the selection after each tap keeps no poll row highlighted and lets the
                // same row be tapped again.
                LV_Polls.SelectedItem = null;
            };
            // A substring match on the culture name, so for example "ar-AE" selects the Arabic
            // document.
            if (SELRIREN.Helpers.CultureSettings.DeviceCulture.Contains("ar"))
            {
                url = Constant._baseUrl2 + "ar-ae/Documents/%D8%B3%D9%8A%D8%A7%D8%B3%D8%A9%20%D8%A7%D9%84%D9%85%D8%B4%D8%A7%D8%B1%D9%83%D8%A9%20%D8%A7%D9%84%D8%A5%D9%84%D9%83%D8%AA%D8%B1%D9%88%D9%86%D9%8A%D8%A9.pdf";
            }

        }
        async void OpenFileClickedAsync(object sender, System.EventArgs e)
        {
            // The parameter is the saved file path that OnFileDownloaded stores, so this only has
            // a path after a successful download.
            var selectedFilePath = ((EButton)sender).CommandParameter.ToString();
            downloader.OpenFileAsync(selectedFilePath);
        }
        void BtnReadClickedAsync(object sender, System.EventArgs e)
        {

            var viewerUrl = url;

            // On Android the PDF address is appended to an embedded online document viewer
            // address; other platforms load the PDF address directly in the web view.
            if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
            {
                viewerUrl = "https://docs.google.com/gview?embedded=true&url=" + url;

            }
            var animationModel = new MoveAnimation()
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                DurationIn = 100,
                DurationOut = 300,
                ScaleIn = 1,
                ScaleOut = 1
            };
            PopUpPageService.Instance.PushModalAsync(new PopUpWVPage(viewerUrl), animationModel);
        }
        /// <summary>
        /// Behaves the same as BtnReadClickedAsync, for a second trigger.
        /// </summary>
        async void ImgReadClickedAsync(object sender, System.EventArgs e)
        {
            var viewerUrl = url;

            if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
            {
                viewerUrl = "https://docs.google.com/gview?embedded=true&url=" + url;
            }
            var animationModel = new MoveAnimation()
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                DurationIn = 100,
                DurationOut = 300,
                ScaleIn = 1,
                ScaleOut = 1
            };
            PopUpPageService.Instance.PushModalAsync(new PopUpWVPage(viewerUrl), animationModel);
        }

        /// <summary>
        /// Both sheet triggers share openSheetAsync.
        /// </summary>
        async void ImgDownloaderSheetClickedAsync(object sender, System.EventArgs e)
        {
            await openSheetAsync();
        }
        async void BtnDownloaderSheetClickedAsync(object sender, System.EventArgs e)
        {
            await openSheetAsync();
        }
        async Task openSheetAsync()
        {
            // Resets what a previous download left behind, so a reopened sheet shows an empty
            // label, zero progress and no open button.
            LblDownloaderResult.Text = "";
            BottomDownloaderContainer.IsVisible = true;
            // Slides the sheet to its resting position over 200 ms; closing moves it back down by
            // 300.
            await BottomDownloaderSheet.TranslateTo(0, 0, 200);
            DownloadFileName.Text = AppResources.EParticipationPolicyLabel + ".pdf";
            Btn_OpenFile.IsVisible = false;
            PBProgress.Value = 0;
            // Both track colours use one neutral colour so the bar looks empty until a download
            // starts.
            PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LineSeprator"];
            PBProgress.MaximumTrackColor = (Color)Application.Current.Resources["LineSeprator"];
        }

        async void OnProgressChangedAsync(object sender, Interface.DownloadEventArgs e)
        {
            // The raw value gets a percent sign, so a progress of 42 shows as "42%".
            LblDownloaderResult.Text = e.progress.ToString() + "%";
            PBProgress.Value = e.progress;
        }

        void OnFileDownloaded(object sender, Interface.DownloadEventArgs e)
        {
            // Success turns the bar to the brand colour and arms the open button; on failure the
            // button stays hidden, so closing the sheet will still ask for confirmation.
            if (e.FileSaved)
            {
                PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LogoSecondary"];
                PBProgress.MaximumTrackColor = (Color)Application.Current.Resources["LogoSecondary"];
                Btn_OpenFile.IsVisible = true;
                Btn_OpenFile.CommandParameter = e.FilePath;
            }
            else
            {
                DisplayAlert(AppResources.ErrorText, AppResources.DownloadFailedText, AppResources.OKText);
            }
        }
        async void DownloaderClickedAsync(object sender, System.EventArgs e)
        {
            // Nothing is downloaded when no address is set.
            if (string.IsNullOrEmpty(url)) return;
            var status = await Helpers.Permissions.RequestStorageAsync();
            // Only Granted is handled; any other status leaves the sheet unchanged and starts
            // nothing.
            switch (status)
            {
                case PermissionStatus.Granted:
                    // Hides the start button so a running download can't be started twice; closing
                    // the sheet shows it again.
                    ImgBtnFileDownload.IsVisible = false;
                    PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LogoSecondary"];
                    downloader.DownloadFileAsync(url, "Download");
                    break;
            }
        }
        async void OnBottomDownloaderSheetClose_Clicked(object sender, System.EventArgs e)
        {
            // A hidden open button means no file has been saved yet, whether the download is
            // running, failed or never started, so the user must confirm; Yes cancels and closes,
            // No keeps the sheet open.
            if (!Btn_OpenFile.IsVisible)
            {
                bool answer = await DisplayAlert(AppResources.WarningText, AppResources.DownloadPromptText, AppResources.YesText, AppResources.NoText);
                if (answer)
                    downloader.CancelDownloadAsync(answer);
                else
                    return;
            }

            await BottomDownloaderSheet.TranslateTo(0, 300, 200);
            ImgBtnFileDownload.IsVisible = true;
            BottomDownloaderContainer.IsVisible = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing first stops each return to the page from stacking a second set of bindings
            // on the same controls.
            this.ClearAllBindings();
            var bindingSet = this.CreateBindingSet<EParticipationPage, EParticipationViewModel>();
            bindingSet.Bind(TabbedControl).For("Command").To(vm => vm.TabItemTappedCommand);
            bindingSet.Bind(TabbedControl).For("SelectedTab").To(vm => vm.SelectedTab);
            bindingSet.Bind(PollResultsContainerVisible).For(v => v.IsVisible).To(vm => vm.IsPollResultsContainerVisible);
            bindingSet.Bind(PolicyContainerVisible).For(v => v.IsVisible).To(vm => vm.IsPolicyContainerVisible);
            bindingSet.Bind(LV_Polls).For(v => v.ItemsSource).To(vm => vm.ListPollResults);
            bindingSet.Bind(LV_Polls_Loader).For(v => v.IsVisible).To(vm => vm.IsLoading);
            bindingSet.Bind(Lbl_TotalRatings).For(v => v.Text).To(vm => vm.TotalRatings);
            bindingSet.Bind(Lbl_TotalRatingRespondents).For(v => v.Text).To(vm => vm.TotalRatingRespondants);
            bindingSet.Apply();
            // Each += here is paired with a -= in OnDisappearing; without that pairing, repeat
            // visits would run each handler more than once per event.
            downloader.OnFileDownloaded += OnFileDownloaded;
            downloader.OnProgressChanged += OnProgressChangedAsync;
            ImgBtnFileDownload.Clicked += DownloaderClickedAsync;
            Btn_OpenFile.Clicked += OpenFileClickedAsync;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            downloader.OnFileDownloaded -= OnFileDownloaded;
            downloader.OnProgressChanged -= OnProgressChangedAsync;
            ImgBtnFileDownload.Clicked -= DownloaderClickedAsync;
            Btn_OpenFile.Clicked -= OpenFileClickedAsync;
        }
    }
}
