/*
 * Runs a media centre screen with three tabbed lists (events, news, publications) whose
 * visibility, items and loading state come from the view model through MvvmCross bindings rebuilt
 * each time the page appears. Tapped news and event rows and the filter buttons open popup pages.
 * Handlers that receive a PublicationItem either open its web reader or drive a bottom download
 * sheet. In that sheet, openSheetAsync resets the state, DownloaderClickedAsync starts the
 * download after storage permission, and the downloader's progress and completion events update
 * the bar and buttons. Downloader and button handlers are attached in OnAppearing and detached in
 * OnDisappearing, so they only act while the page is shown.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELRIREN.Models;
using SELRIREN.ViewModels;
using System.Threading.Tasks;
using MvvmCross.Binding.BindingContext;
using SELRIREN.Animations;
using SELRIREN.Controls;
using SELRIREN.Resx;
using SELRIREN.Services.Common;
using SELRIREN.Constants;
using SELRIREN.Constants.Enums;
using SELRIREN.Interface;
using SELRIREN.Helpers;

namespace SELRIREN.Views
{
    public partial class MediaCenterTabbedPage : MvvmCross.Forms.Views.MvxContentPage<MediaCenterTabbedViewModel>
    {
        /// <summary>
        /// Resolved once in the constructor and shared by every download handler; its events are
        /// subscribed only between OnAppearing and OnDisappearing.
        /// </summary>
        IDownloader downloader;
        public MediaCenterTabbedPage()
        {
            InitializeComponent();

            Xamarin.Forms.NavigationPage.SetTitleView(this, new TitleView(AppResources.MediaCenterTitle));

            downloader = DependencyService.Get<IDownloader>();

            // Tab order is events, news, publications; taps are reported to the view model through
            // the Command binding made in OnAppearing, not handled here.
            var tabItems = new List<TabBarItem>
            {
                new TabBarItem(AppResources.EventsText, "Events"),
                new TabBarItem(AppResources.NewsText, "News"),
                new TabBarItem(AppResources.PublicationsText, "Publications"),
            };
            TabbedControl.ItemSource = tabItems;

            // The two filter handlers differ only in the section string handed to YearFilterPage;
            // both centre the popup, with 100 ms in, 300 ms out and scale 1.
            FilterNews.Clicked += (sender, e) =>
            {
                // Instantiate the modal page
                var animation = new MoveAnimation();
                animation.PositionIn = MoveAnimationOptions.Center;
                animation.PositionOut = MoveAnimationOptions.Center;
                animation.DurationIn = 100;
                animation.DurationOut = 300;
                animation.ScaleIn = 1;
                animation.ScaleOut = 1;
                var popupPage = new YearFilterPage("News");
                // Not awaited, so the handler returns while the popup is still animating in.
                PopUpPageService.Instance.PushModalAsync(popupPage, animation);
            };
            FilterEvents.Clicked += (sender, e) =>
            {
                // Instantiate the modal page
                var animation = new MoveAnimation();
                animation.PositionIn = MoveAnimationOptions.Center;
                animation.PositionOut = MoveAnimationOptions.Center;
                animation.DurationIn = 100;
                animation.DurationOut = 300;
                animation.ScaleIn = 1;
                animation.ScaleOut = 1;
                var popupPage = new YearFilterPage("Events");
                PopUpPageService.Instance.PushModalAsync(popupPage, animation);
            };
            LV_News.ItemTapped += (object sender, ItemTappedEventArgs e) =>
            {
                // Clearing the selection stops the row staying highlighted after the popup closes.
                LV_News.SelectedItem = null;
                // With as, an item that is not a NewsItem becomes null, and that null is passed to
                // PopUpReaderPage unchanged.
                var o = e.Item as NewsItem;
                var animation = new MoveAnimation();
                animation.PositionIn = MoveAnimationOptions.Bottom;
                animation.PositionOut = MoveAnimationOptions.Bottom;
                animation.DurationIn = 300;
                animation.DurationOut = 300;
                animation.ScaleIn = 0;
                animation.ScaleOut = 0;
                var popupPage = new PopUpReaderPage("News",o);
                PopUpPageService.Instance.PushModalAsync(popupPage, animation);
            };
            LV_Events.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
            {
                LV_Events.SelectedItem = null;
                var o = e.Item as EventsItem;
                // Reader popups slide from the bottom at scale 0, taking 300 ms each way, unlike
                // the centred filter popups.
                var animation = new MoveAnimation();
                animation.PositionIn = MoveAnimationOptions.Bottom;
                animation.PositionOut = MoveAnimationOptions.Bottom;
                animation.DurationIn = 300;
                animation.DurationOut = 300;
                animation.ScaleIn = 0;
                animation.ScaleOut = 0;
                var popupPage = new PopUpReaderPage("Events", o);
                PopUpPageService.Instance.PushModalAsync(popupPage, animation);
            };
            // Publication rows only clear their selection; reading and downloading go through
            // buttons whose CommandParameter holds the PublicationItem.
            LV_Publications.ItemTapped += (object sender, ItemTappedEventArgs e) =>
            {
                LV_Publications.SelectedItem = null;
            };
        }
        private async void OnProgressChangedAsync(object sender, DownloadEventArgs e)
        {
            // The same number drives the label and the bar, so a progress of 42 shows "42%" and
            // sets Value to 42.
            LblDownloaderResult.Text = e.progress.ToString() + "%";
            PBProgress.Value = e.progress;
        }

        private async void OpenFileClickedAsync(object sender, EventArgs e)
        {
            // The path is the one OnFileDownloaded stored; the button is hidden by openSheetAsync
            // and shown again only after that value is set.
            string path = ((EButton)sender).CommandParameter.ToString();
            downloader.OpenFileAsync(path);
        }
        /// <summary>
        /// On success, both tracks take the same colour and the open button carries the saved path
        /// for OpenFileClickedAsync. On failure, an alert is shown and the download button comes
        /// back, so the download can be tried again.
        /// </summary>
        private void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            if (e.FileSaved)
            {
                PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LogoSecondary"];
                PBProgress.MaximumTrackColor = (Color)Application.Current.Resources["LogoSecondary"];
                Btn_OpenFile.IsVisible = true;
                Btn_OpenFile.CommandParameter = e.FilePath;
                return;
            }
            ImgBtnFileDownload.IsVisible = true;
            DisplayAlert(AppResources.ErrorText, AppResources.DownloadFailedText, AppResources.OKText);
        }
        private async void DownloaderClickedAsync(object sender, EventArgs e)
        {
            // The value is the DownloadUrl that openSheetAsync placed on the button; null or empty
            // makes the click do nothing.
            string filePath = ((ImageButton)sender).CommandParameter?.ToString();
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            
            var status = await Permissions.RequestStorageAsync();
            // If permission is not granted nothing changes, and the download button stays visible
            // for another try.
            if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                // Hiding the button prevents a second start while the download runs; a failed
                // download or closing the sheet shows it again.
                ImgBtnFileDownload.IsVisible = false;
                PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LogoSecondary"];
                // Not awaited; the result arrives only through the OnProgressChanged and
                // OnFileDownloaded events subscribed in OnAppearing.
                downloader.DownloadFileAsync(filePath, "Download");
            }
        }
        
        private async void ImgDownloaderSheetClickedAsync(object sender, EventArgs e)
        {
            // Both sheet handlers differ only in the sender's type; a CommandParameter that is not
            // a PublicationItem throws InvalidCastException.
            var item = (PublicationItem)((ImageButton)sender).CommandParameter;
            await openSheetAsync(item);
        }
        private async void BtnDownloaderSheetClickedAsync(object sender, EventArgs e)
        {
            var item = (PublicationItem)((EButton)sender).CommandParameter;
            await openSheetAsync(item);
        }
        /// <summary>
        /// Shows the container, then slides the sheet up to y 0 over 200 ms, the reverse of the
        /// close handler's slide to y 300, and only then fills it in. Resetting the name, URL, open
        /// button, progress and colours lets a new item reuse the sheet after an earlier download.
        /// </summary>
        private async Task openSheetAsync(PublicationItem item)
        {
            LblDownloaderResult.Text = "";
            BottomDownloaderContainer.IsVisible = true; 
            await BottomDownloaderSheet.TranslateTo(0, 0, 200);
            DownloadFileName.Text = item.FileName;
            ImgBtnFileDownload.CommandParameter = item.DownloadUrl;
            Btn_OpenFile.IsVisible = false;
            PBProgress.Value = 0;
            PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LineSeprator"];
            PBProgress.MaximumTrackColor = (Color)Application.Current.Resources["LineSeprator"];
        }
        private async void OnBottomDownloaderSheetClose_Clicked(object sender, EventArgs e)
        {
            // A visible open button means a download finished; otherwise the prompt appears
            // whether a download is running or was never started.
            if (!Btn_OpenFile.IsVisible)
            {
                var confirm = await DisplayAlert(AppResources.WarningText, AppResources.DownloadPromptText, AppResources.YesText, AppResources.NoText);
                if (confirm)
                {
                    // The argument is always true here, since this branch only runs after a Yes.
                    downloader.CancelDownloadAsync(confirm);
                }
                else
                {
                    // Answering No leaves the sheet open and the download untouched.
                    return;
                }
            }
            await BottomDownloaderSheet.TranslateTo(0, 300, 200);
            // Restoring the download button means the next opened sheet starts with it visible.
            ImgBtnFileDownload.IsVisible = true;
            BottomDownloaderContainer.IsVisible = false;
        }
        private async void ImgBtnReadClickedAsync(object sender, EventArgs e)
        {
            // Web reader popups are centred at scale 0, with 100 ms in and 300 ms out; this
            // handler and BtnReadClickedAsync differ only in the sender's type.
            var url = ((PublicationItem)((ImageButton)sender).CommandParameter).Html5Url;

            var animation = new MoveAnimation();
            animation.PositionIn = MoveAnimationOptions.Center;
            animation.PositionOut = MoveAnimationOptions.Center;
            animation.DurationIn = 100;
            animation.DurationOut = 300;
            animation.ScaleIn = 0;
            animation.ScaleOut = 0;

            var popupPage = new PopUpWVPage(url);
            PopUpPageService.Instance.PushModalAsync(popupPage, animation);
        }
        private async void BtnReadClickedAsync(object sender, EventArgs e)
        {
            var url = ((PublicationItem)((EButton)sender).CommandParameter).Html5Url;

            var animation = new MoveAnimation();
            animation.PositionIn = MoveAnimationOptions.Center;
            animation.PositionOut = MoveAnimationOptions.Center;
            animation.DurationIn = 100;
            animation.DurationOut = 300;
            animation.ScaleIn = 0;
            animation.ScaleOut = 0;

            var popupPage = new PopUpWVPage(url);
            PopUpPageService.Instance.PushModalAsync(popupPage, animation);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing first stops bindings piling up, since this runs on every appearance.
            this.ClearAllBindings();
            var set = this.CreateBindingSet<MediaCenterTabbedPage, MediaCenterTabbedViewModel>();
            set.Bind(TabbedControl).For("Command").To(vm => vm.TabItemTappedCommand);
            set.Bind(TabbedControl).For("SelectedTab").To(vm => vm.SelectedTab);
            // The fallbacks show news and hide the other two containers when the source value
            // can't be read.
            set.Bind(NewsContainer).For(v => v.IsVisible).To(vm => vm.IsNewsContainerVisible).WithFallback(true);
            set.Bind(EventsContainer).For(v => v.IsVisible).To(vm => vm.IsEventsContainerVisible).WithFallback(false);
            set.Bind(PublicationsContainer).For(v => v.IsVisible).To(vm => vm.IsPublicationsContainerVisible).WithFallback(false);
            set.Bind(LV_News).For(v => v.ItemsSource).To(vm => vm.ListNews);
            // The result label's visibility comes from the list's Count passed through the named
            // converter.
            set.Bind(LV_News_Result).For(v => v.IsVisible).To(vm => vm.ListNews.Count).WithConversion("Translate", "InvisibiltyBasedOnArrayCount");
            // All three lists share IsVisibleLV and IsLoading, so they enable together and show
            // their loaders together.
            set.Bind(LV_News).For(v => v.IsEnabled).To(vm => vm.IsVisibleLV);
            set.Bind(Lv_News_Loader).For(v => v.IsVisible).To(vm => vm.IsLoading);
            set.Bind(LV_Events).For(v => v.ItemsSource).To(vm => vm.ListEvents);
            set.Bind(LV_Events).For(v => v.IsEnabled).To(vm => vm.IsVisibleLV);
            set.Bind(LV_Events_Loader).For(v => v.IsVisible).To(vm => vm.IsLoading);
            set.Bind(LV_Events_Result).For(v => v.IsVisible).To(vm => vm.ListEvents.Count).WithConversion("Translate", "InvisibiltyBasedOnArrayCount");
            set.Bind(LV_Publications).For(v => v.ItemsSource).To(vm => vm.ListPublications);
            set.Bind(LV_Publications).For(v => v.IsEnabled).To(vm => vm.IsVisibleLV);
            set.Bind(LV_Publications_Loader).For(v => v.IsVisible).To(vm => vm.IsLoading);
            set.Bind(LV_Publications_Result).For(v => v.IsVisible).To(vm => vm.ListPublications.Count).WithConversion("Translate", "InvisibiltyBasedOnArrayCount");
            // The news and events result labels share ListResult as their text; the publications
            // result label gets no text binding here.
            set.Bind(LV_News_Result).For(v => v.Text).To(vm => vm.ListResult);
            set.Bind(LV_Events_Result).For(v => v.Text).To(vm => vm.ListResult);
            set.Apply();


            // Each += here is matched by a -= in OnDisappearing; without that pairing the handlers
            // would be added again on every appearance and run several times per event.
            downloader.OnFileDownloaded += OnFileDownloaded;
            downloader.OnProgressChanged += OnProgressChangedAsync;
            ImgBtnFileDownload.Clicked += DownloaderClickedAsync;
            Btn_OpenFile.Clicked += OpenFileClickedAsync;
        }
        protected override void OnDisappearing()
        {
            // Bindings are left in place here and cleared at the start of the next OnAppearing.
            base.OnDisappearing();
            downloader.OnFileDownloaded -= OnFileDownloaded;
            downloader.OnProgressChanged -= OnProgressChangedAsync;
            ImgBtnFileDownload.Clicked -= DownloaderClickedAsync;
            Btn_OpenFile.Clicked -= OpenFileClickedAsync;
        }
    }
}
