/*
 * Lists open data publications from the bound view model and lets the user filter them by year,
 * read an item in a web view popup, or download its file through a bottom sheet. One platform
 * downloader, fetched once, is shared by the sheet's handlers: opening the sheet stores the item's
 * download URL on the download button, a click starts the download, and the downloader's progress
 * and completion events update the bar and reveal the open button carrying the saved path. Those
 * event and button subscriptions are added in OnAppearing and removed in OnDisappearing so they
 * are attached only while the page is shown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Views;
using MvvmCross.ViewModels;
using SELRIREN.Animations;
using SELRIREN.Constants.Enums;
using SELRIREN.Controls;
using SELRIREN.Helpers;
using SELRIREN.Interface;
using SELRIREN.Models;
using SELRIREN.Resx;
using SELRIREN.Services.Common;
using SELRIREN.ViewModels;
using Plugin.Multilingual;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;
using Point = Xamarin.Forms.Point;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace SELRIREN.Views
{
    public partial class OpenDataPage : MvxContentPage<OpenDataViewModel>
    {
        IDownloader downloader;

        public OpenDataPage()
        {
            InitializeComponent();
            NavigationPage.SetTitleView(this, new TitleView(AppResources.OpenDataTitle));

            downloader = DependencyService.Get<IDownloader>();

            // Each tab pairs a display title with a key; taps reach the view model through the
            // command bound in OnAppearing.
            List<TabBarItem> items = new List<TabBarItem> {
                new TabBarItem(AppResources.OpenDataTitle,"OpenData"),
                new TabBarItem(AppResources.OpenDataPolicyText,"OpenDataPolicy")
            };

            TabbedControl.ItemSource = items;
            LV_OpenData.ItemTemplate = new DataTemplate(CreateOpenDataCell);

            // Wired in the constructor, which runs once per page instance, so this handler is not
            // attached twice.
            FilterOpenData.Clicked += (sender, e) =>
             {
                 var animation = new MoveAnimation();
                 animation.PositionIn = MoveAnimationOptions.Center;
                 animation.PositionOut = MoveAnimationOptions.Center;
                 animation.DurationIn = 100;
                 animation.DurationOut = 300;

                 animation.ScaleIn = 1;
                 animation.ScaleOut = 1;

                 // The filter popup gets the "OpenData" key, and the move animation keeps its
                 // scale at 1 in both directions.
                 PopUpPageService.Instance.PushModalAsync(new YearFilterPage("OpenData"), animation);
             };

            LV_OpenData.ItemTapped += (object sender, ItemTappedEventArgs e) =>
            {
                // Clearing the selection right after a tap stops the row from staying highlighted
                // and lets the same row be tapped again.
                LV_OpenData.SelectedItem = null;
            };
        }

        async void OnProgressChangedAsync(object sender, DownloadEventArgs e)
        {
            // The label shows the raw progress value with a percent sign; a progress of 42 reads
            // "42%".
            LblDownloaderResult.Text = e.progress + "%";
            PBProgress.Value = e.progress;
        }

        async void OpenFileClickedAsync(object sender, EventArgs e)
        {
            var filePath = ((EButton)sender).CommandParameter.ToString();
            downloader.OpenFileAsync(filePath);
        }

        void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            // Only a saved file turns the bar fully to the accent colour and reveals the open
            // button; on failure the download button comes back for a retry and an alert shows.
            if (e.FileSaved)
            {
                PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LogoSecondary"];
                PBProgress.MaximumTrackColor = (Color)Application.Current.Resources["LogoSecondary"];
                Btn_OpenFile.IsVisible = true;

                // The saved path is stored on the button so OpenFileClickedAsync can read it back
                // as the file to open.
                Btn_OpenFile.CommandParameter = e.FilePath;
            }
            else
            {
                ImgBtnFileDownload.IsVisible = true;
                // The alert task is discarded, so the handler returns without waiting for the user
                // to dismiss it.
                _ = DisplayAlert(AppResources.ErrorText, AppResources.DownloadFailedText, AppResources.OKText);
            }
        }

        async void DownloaderClickedAsync(object sender, EventArgs e)
        {
            // Reads the URL that openSheetAsync stored; a null or empty parameter ends the handler
            // with no download.
            var filePath = ((ImageButton)sender).CommandParameter?.ToString();

            if (string.IsNullOrEmpty(filePath))
                return;

            // If storage permission is not granted, nothing changes and the download button stays
            // visible for another try.
            PermissionStatus status = await Helpers.Permissions.RequestStorageAsync();

            if (status == PermissionStatus.Granted)
            {
                ImgBtnFileDownload.IsVisible = false;
                // Only the filled part of the bar turns to the accent colour, so progress shows
                // against the grey track set when the sheet opened.
                PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LogoSecondary"];
                // Not awaited; progress and the result arrive later through the downloader events
                // subscribed in OnAppearing.
                downloader.DownloadFileAsync(filePath, "Download");
            }
        }

        async void ImgDownloaderSheetClickedAsync(object sender, EventArgs e)
        {
            var item = (OpenDataItem)((ImageButton)sender).CommandParameter;
            await openSheetAsync(item);
        }

        async void BtnDownloaderSheetClickedAsync(object sender, EventArgs e)
        {
            var item = (OpenDataItem)((EButton)sender).CommandParameter;
            await openSheetAsync(item);
        }

        /// <summary>
        /// Both sheet buttons end up here, so the shared sheet is reset for the new item: empty
        /// label, zero progress, grey tracks and a hidden open button.
        /// </summary>
        async Task openSheetAsync(OpenDataItem item)
        {
            LblDownloaderResult.Text = "";
            BottomDownloaderContainer.IsVisible = true;
            // Slides the sheet to its resting position over 200 ms before its contents are filled
            // in.
            await BottomDownloaderSheet.TranslateTo(0, 0, 200);
            DownloadFileName.Text = item.FileName;

            ImgBtnFileDownload.CommandParameter = item.DownloadUrl;

            Btn_OpenFile.IsVisible = false;
            PBProgress.Value = 0;
            PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LineSeprator"];
            PBProgress.MaximumTrackColor = (Color)Application.Current.Resources["LineSeprator"];
        }

        async void OnBottomDownloaderSheetClose_Clicked(object sender, EventArgs e)
        {
            // A hidden open button means no file has been saved yet, so closing asks first;
            // answering No leaves the sheet open.
            if (!Btn_OpenFile.IsVisible)
            {
                bool confirm = await DisplayAlert(AppResources.WarningText, AppResources.DownloadPromptText, AppResources.YesText, AppResources.NoText);
                if (confirm)
                {
                    // Passes true, which is the only value confirm can hold here; the call is not
                    // awaited.
                    downloader.CancelDownloadAsync(confirm);
                }
                else
                    return;
            }
            // Slides the sheet 300 units down before hiding the container, and restores the
            // download button for the next item.
            await BottomDownloaderSheet.TranslateTo(0, 300, 200);
            ImgBtnFileDownload.IsVisible = true;
            BottomDownloaderContainer.IsVisible = false;
        }

        async void BtnReadClickedAsync(object sender, EventArgs e)
        {
            var filePath = ((OpenDataItem)((EButton)sender).CommandParameter).ReadUrl;
            if(Device.RuntimePlatform == "Android")
            {
                filePath = "https://docs.google.com/gview?embedded=true&url="+ filePath;
            }
            var animation = new MoveAnimation();
            animation.PositionIn = MoveAnimationOptions.Center;
            animation.PositionOut = MoveAnimationOptions.Center;
            animation.DurationIn = 100;
            animation.DurationOut = 300;

            // Unlike the filter popup, this animation scales from and to 0.
            animation.ScaleIn = 0;
            animation.ScaleOut = 0;


            // EscapeUriString percent-encodes characters such as spaces before the popup's web
            // view loads the URL.
            PopUpPageService.Instance.PushModalAsync(new PopUpWVPage(Uri.EscapeUriString(filePath)), animation);
        }

        /// <summary>
        /// Does the same as BtnReadClickedAsync, but for an image button sender.
        /// </summary>
        async void ImgReadClickedAsync(object sender, EventArgs e)
        {
            var filePath = ((OpenDataItem)((ImageButton)sender).CommandParameter).ReadUrl;
            if (Device.RuntimePlatform == "Android")
            {
                filePath = "https://docs.google.com/gview?embedded=true&url="+ filePath;
            }
            var animation = new MoveAnimation();
            animation.PositionIn = MoveAnimationOptions.Center;
            animation.PositionOut = MoveAnimationOptions.Center;
            animation.DurationIn = 100;
            animation.DurationOut = 300;

            animation.ScaleIn = 0;
            animation.ScaleOut = 0;


            PopUpPageService.Instance.PushModalAsync(new PopUpWVPage(Uri.EscapeUriString(filePath)), animation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs again each time the page comes back, so the old bindings go first.
            this.ClearAllBindings();

            // Each view model property drives one control, and the fallbacks keep both tab
            // containers hidden until a value arrives.
            var set = this.CreateBindingSet<OpenDataPage, OpenDataViewModel>();


            set.Bind(TabbedControl).For("Command").To(vm => vm.TabItemTappedCommand);
            set.Bind(OpenDataContainer).For(v => v.IsVisible).To(vm => vm.IsOpenDataContainerVisible).WithFallback(false);
            set.Bind(OpenDataPolicyContainer).For(v => v.IsVisible).To(vm => vm.IsOpenDataPolicyContainerVisible).WithFallback(false);

            set.Bind(LV_OpenData).For(v => v.ItemsSource).To(vm => vm.ListPublications);
            set.Bind(LV_OpenData).For(v => v.IsEnabled).To(vm => vm.IsVisibleLV);
            set.Bind(LV_OpenData_Loader).For(v => v.IsVisible).To(vm => vm.IsLoading);
            // The result label's visibility comes from the list count through the "Translate"
            // converter with the "InvisibiltyBasedOnArrayCount" parameter.
            set.Bind(LV_Result).For(v => v.IsVisible).To(vm => vm.ListPublications.Count).WithConversion("Translate", "InvisibiltyBasedOnArrayCount");
            set.Bind(LV_Result).For(v => v.Text).To(vm => vm.ListResult);

            set.Apply();

            // Subscribing here and removing in OnDisappearing stops the shared downloader from
            // updating this page while it is hidden and avoids duplicate handlers when it
            // reappears.
            downloader.OnFileDownloaded += OnFileDownloaded;
            downloader.OnProgressChanged += OnProgressChangedAsync;

            ImgBtnFileDownload.Clicked += DownloaderClickedAsync;

            Btn_OpenFile.Clicked += OpenFileClickedAsync;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Each subscription made in OnAppearing is removed here.
            downloader.OnFileDownloaded -= OnFileDownloaded;
            downloader.OnProgressChanged -= OnProgressChangedAsync;

            ImgBtnFileDownload.Clicked -= DownloaderClickedAsync;

            Btn_OpenFile.Clicked -= OpenFileClickedAsync;
        }
    }
}
