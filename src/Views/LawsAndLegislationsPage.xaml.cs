/*
 * Shows a list of laws from the view model and a bottom sheet that downloads a chosen item's file
 * through a platform downloader, then lets the user open it. Row controls pass their LawsItem
 * through CommandParameter to openSheetAsync, which resets the sheet and stores the file URL on
 * the download button. The download click asks for storage permission before starting the
 * transfer. The downloader reports back through progress and completion events, which update the
 * progress bar and reveal the open button with the saved path. Handlers are attached in
 * OnAppearing and detached in OnDisappearing, so downloader events reach the page only while it is
 * shown.
 */
using System.Threading.Tasks;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using MvvmCross.Binding.BindingContext;
using SELRIREN.ViewModels;
using SELRIREN.Controls;
using SELRIREN.Interface;
using System.ComponentModel;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using SELRIREN.Resx;
using CarouselView.FormsPlugin.Abstractions;
using SELRIREN.Constants;
using SELRIREN.Models;
using SELRIREN.Services.Common;
using Xamarin.Essentials;
using SELRIREN.Constants.Enums;
using SELRIREN.Animations;
using System.Net.Http;
using SELRIREN.Helpers;
using System;
using FFImageLoading.Forms;

namespace SELRIREN.Views
{
    public partial class LawsAndLegislationsPage : MvxContentPage<LawsAndLegislationsViewModel>
    {
        /// <summary>
        /// Resolved from DependencyService in the constructor; its events are subscribed only
        /// between OnAppearing and OnDisappearing.
        /// </summary>
        Interface.IDownloader downloader;

        public LawsAndLegislationsPage()
        {
            InitializeComponent();
            // Rows are built in code by CreateLawItemCell.
            LV_Laws.ItemTemplate = new DataTemplate(CreateLawItemCell);

            NavigationPage.SetTitleView(this, new TitleView(SELRIREN.Resx.AppResources.LawsAndLegislationsText));


            downloader = DependencyService.Get<Interface.IDownloader>();

            // Clearing the selection right after a tap keeps the row from staying highlighted, so
            // the same row can be tapped again.
            LV_Laws.ItemTapped += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
        }

        /// <summary>
        /// The same reported number feeds both the label and the progress bar value, e.g. 42 shows
        /// as "42%".
        /// </summary>
        private async void OnProgressChangedAsync(object sender, DownloadEventArgs e)
        {
            LblDownloaderResult.Text = e.progress.ToString() + "%";
            PBProgress.Value = e.progress;
        }

        /// <summary>
        /// The path is the one OnFileDownloaded stored in the button's CommandParameter; a null
        /// parameter gives a null path.
        /// </summary>
        private async void OpenFileClickedAsync(object sender, EventArgs e)
        {
            var filePath = ((EButton)sender).CommandParameter?.ToString();
            downloader.OpenFileAsync(filePath);

        }

        /// <summary>
        /// On success both track colors get the same resource color so the bar reads as filled, and
        /// the open button appears carrying the saved path. The close handler also checks that
        /// button's visibility to decide whether a download is still pending. On failure an error
        /// alert is shown.
        /// </summary>
        private void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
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

        /// <summary>
        /// The URL comes from openSheetAsync; with none, nothing happens. The download starts only
        /// once storage permission is granted, and the button is hidden so it can't be pressed
        /// again during the transfer.
        /// </summary>
        private async void DownloaderClickedAsync(object sender, EventArgs e)
        {
            var filePath = ((ImageButton)sender).CommandParameter?.ToString();

            if (string.IsNullOrEmpty(filePath))
                return;
            var status = await Helpers.Permissions.RequestStorageAsync();

            if (status == PermissionStatus.Granted)
            {
                ImgBtnFileDownload.IsVisible = false;
                PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LogoSecondary"];
                // Progress and completion come back through the events subscribed in OnAppearing.
                downloader.DownloadFileAsync(filePath, "Download");
            }
        }

        /// <summary>
        /// The image and text triggers both cast their CommandParameter to the row's LawsItem and
        /// share openSheetAsync.
        /// </summary>
        private async void ImgDownloaderSheetClickedAsync(object sender, EventArgs e)
        {
            var item = (SELRIREN.Models.LawsItem)((ImageButton)sender).CommandParameter;

            await openSheetAsync(item);

        }
        private async void BtnDownloaderSheetClickedAsync(object sender, EventArgs e)
        {
            var item = (SELRIREN.Models.LawsItem)((EButton)sender).CommandParameter;

            await openSheetAsync(item);
        }
        /// <summary>
        /// While the open button is hidden the file counts as not yet downloaded, so the user must
        /// confirm before the download is cancelled; answering no keeps the sheet open. Otherwise
        /// the sheet slides down 300 units over 200 ms, then the download button is restored and
        /// the container hidden.
        /// </summary>
        private async void OnBottomDownloaderSheetClose_Clicked(object sender, EventArgs e)
        {
            if (!Btn_OpenFile.IsVisible)
            {
                var result = await DisplayAlert(AppResources.WarningText, AppResources.DownloadPromptText, AppResources.YesText, AppResources.NoText);
                if (result)
                {
                    downloader.CancelDownloadAsync(result);
                }
                else
                {
                    return;
                }
            }
            await this.BottomDownloaderSheet.TranslateTo(0, 300, 200);
            ImgBtnFileDownload.IsVisible = true;
            BottomDownloaderContainer.IsVisible = false;
        }

        /// <summary>
        /// Opens the item's description document in a modal web view popup. On Android the address
        /// is appended to an embedded document viewer URL; other platforms load it directly.
        /// </summary>
        private async void BtnReadClickedAsync(object sender, EventArgs e)
        {
            var item = (SELRIREN.Models.LawsItem)((EButton)sender).CommandParameter;
            string url = item.DescriptionURL.Url;
            if (Device.RuntimePlatform == "Android")
            {
                url = "https://docs.google.com/gview?embedded=true&url=" + url;
            }
            var Animation = new MoveAnimation()
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                DurationIn = 100,
                DurationOut = 300,
                ScaleIn = 0.0,
                ScaleOut = 0.0,
            };
            PopUpPageService.Instance.PushModalAsync(new PopUpWVPage(url), Animation);

        }

        /// <summary>
        /// Same flow as BtnReadClickedAsync, for the image button.
        /// </summary>
        private async void ImgReadClickedAsync(object sender, EventArgs e)
        {
            var item = (SELRIREN.Models.LawsItem)((ImageButton)sender).CommandParameter;
            string url = item.DescriptionURL.Url;
            if (Device.RuntimePlatform == "Android")
            {
                url = "https://docs.google.com/gview?embedded=true&url=" + url;
            }
            var Animation = new MoveAnimation()
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                DurationIn = 100,
                DurationOut = 300,
                ScaleIn = 0.0,
                ScaleOut = 0.0,
            };
            PopUpPageService.Instance.PushModalAsync(new PopUpWVPage(url), Animation);
        }

        #region Helper Methods

        /// <summary>
        /// Resets the sheet for a new item: clears the result label, shows the container and slides
        /// the sheet up to its resting position. It then sets the file name, stores the file URL
        /// for DownloaderClickedAsync, hides the open button and zeros the bar with neutral track
        /// colors.
        /// </summary>
        private async Task openSheetAsync(SELRIREN.Models.LawsItem item)
        {
            LblDownloaderResult.Text = "";
            BottomDownloaderContainer.IsVisible = true;
            await this.BottomDownloaderSheet.TranslateTo(0, 0, 200);
            DownloadFileName.Text = item.File_x0020_URL?.Description;
            ImgBtnFileDownload.CommandParameter = item.File_x0020_URL?.Url;
            Btn_OpenFile.IsVisible = false;
            PBProgress.Value = 0;

            PBProgress.MinimumTrackColor = (Color)Application.Current.Resources["LineSeprator"];
            PBProgress.MaximumTrackColor = (Color)Application.Current.Resources["LineSeprator"];

        }
        #endregion

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The loader follows IsLoading, the list shows ListLaws, and the result view's
            // visibility is derived from the list count through a named converter.
            var bindingSet = this.CreateBindingSet<LawsAndLegislationsPage, LawsAndLegislationsViewModel>();

            bindingSet.Bind(LV_Laws_Loader).For(v => v.IsVisible).To(vm => vm.IsLoading);

            bindingSet.Bind(LV_Laws).For(v => v.ItemsSource).To(vm => vm.ListLaws);

            bindingSet.Bind(LV_Result).For(v => v.IsVisible)
                .To(vm => vm.ListLaws.Count)
                .WithConversion("Translate", "InvisibiltyBasedOnArrayCount");

            bindingSet.Apply();

            // Each subscription here is removed in OnDisappearing, so handlers are not added twice
            // when the page reappears.
            downloader.OnFileDownloaded += OnFileDownloaded;

            downloader.OnProgressChanged += OnProgressChangedAsync;

            ImgBtnFileDownload.Clicked += DownloaderClickedAsync;

            Btn_OpenFile.Clicked += OpenFileClickedAsync;

        }

        /// <summary>
        /// Detaches every handler attached in OnAppearing; the bindings stay in place.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            downloader.OnFileDownloaded -= OnFileDownloaded;

            downloader.OnProgressChanged -= OnProgressChangedAsync;

            ImgBtnFileDownload.Clicked -= DownloaderClickedAsync;

            Btn_OpenFile.Clicked -= OpenFileClickedAsync;
        }
        #endregion
    }
}
