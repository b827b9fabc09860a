/*
 * Shows one year's gallery as two bindable lists, photos and videos, with one tab visible at a
 * time. Initialize loads the current year's photos. A tab tap, or a YearMessage for "Gallery",
 * clears both lists and reloads the active tab from item 0. RefreshCommand appends the next page
 * by skipping as many items as the list already holds. The year subscription exists only between
 * ViewAppearing and ViewDisappearing, so year changes sent while the page is hidden are missed.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using SELRIREN.Messenger;
using SELRIREN.Models;
using SELRIREN.Resx;
using SELRIREN.Views;
using Xamarin.Forms.Internals;

namespace SELRIREN.ViewModels
{
    public class GalleryViewModel : MvxViewModel
    {
        /// <summary>
        /// This field is static, so all GalleryViewModel instances share one service reference, and
        /// each constructor call replaces it.
        /// </summary>
        private static IApiService _api;
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Holds the active tab, "Photos" or "Videos". OnYearChanged reloads videos for any value
        /// other than "Photos", while the tap and refresh switches ignore unknown values.
        /// </summary>
        private string GallerySelectedTab = "Photos";

        /// <summary>
        /// The tab the page shows, set by its tab buttons.
        /// </summary>
        public string SelectedTemplate
        {
            get => GallerySelectedTab;
            set => GallerySelectedTab = value;
        }
        private MvxCommand<object> _galleryTappedCommand;
        private MvxCommand<object> _refreshCommand;
        private MvxCommand<object> _itemSelectedCommand;
        private MvxSubscriptionToken _token;
        private bool _isLoading;
        private bool _isVisibleLV;
        private int _gallerySelectedYear;
        /// <summary>
        /// Counts the clears: a load begun before the latest clear is stale and appends nothing.
        /// </summary>
        private int _clears;

        private readonly ObservableCollection<PhotoItem> _listPhotos =
            new ObservableCollection<PhotoItem>();

        private readonly ObservableCollection<VideoItem> _listVideos =
            new ObservableCollection<VideoItem>();

        public GalleryViewModel(IMvxNavigationService navigationService, IMvxMessenger messenger, IApiService apiService)
        {
            _navigationService = navigationService;
            _api = apiService;
            _messenger = messenger;
        }

        public override Task Initialize()
        {
            // The load is not awaited, so Initialize returns before any data arrives; on a fresh
            // instance ListPhotos is empty and the skip count is 0.
            GallerySelectedYear = DateTime.Now.Year;
            getAllPhotosAsync(GallerySelectedYear, ListPhotos.Count);
            return base.Initialize();
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            _token = _messenger.Subscribe<YearMessage>(OnYearChanged);
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            // This relies on ViewAppearing having set _token first; the subscription is released
            // before the token is disposed.
            _messenger.Unsubscribe<YearMessage>(_token);
            _token.Dispose();
        }

        private void OnYearChanged(YearMessage yearMessage)
        {
            var selectedYear = yearMessage.SelectedYear;
            var typeName = yearMessage.TypeName;
            // Messages meant for other pages are ignored. For this page the year is stored, both
            // lists are cleared, and only the active tab reloads; the other tab loads again when
            // it is tapped.
            if (typeName == "Gallery")
            {
                GallerySelectedYear = selectedYear;
                ClearAll();
                if (GallerySelectedTab.Equals("Photos"))
                {
                    getAllPhotosAsync(selectedYear, 0);
                }
                else
                {
                    getAllVideosAsync(selectedYear, 0);
                }
            }
        }

        public IMvxCommand GalleryTappedCommand =>
            _galleryTappedCommand ?? (_galleryTappedCommand = new MvxCommand<object>(OnGalleryTapped));

        public IMvxCommand RefreshCommand =>
            _refreshCommand ?? (_refreshCommand = new MvxCommand<object>(OnRefreshDataAsync));

        public IMvxCommand ItemSelectedCommand => _itemSelectedCommand ??
                                                  (_itemSelectedCommand =
                                                      new MvxCommand<object>(OnItemSelected));

        private void OnItemSelected(object obj)
        {
            // The parameter must be a PhotoItem or null, since the direct cast throws for any
            // other type; the item becomes the details page's navigation parameter.
            _navigationService.Navigate<GalleryDetailsViewModel, PhotoItem>((PhotoItem) obj);
        }

        private async void OnRefreshDataAsync(object param)
        {
            // Appends the next page of the named tab: with 20 photos already loaded, "Photos"
            // requests a skip of 20 and adds whatever comes back. Any other parameter does
            // nothing.
            switch (param as string)
            {
                case "Photos":
                    getAllPhotosAsync(GallerySelectedYear, ListPhotos.Count);
                    break;
                case "Videos":
                    getAllVideosAsync(GallerySelectedYear, ListVideos.Count);
                    break;
            }
        }

        private void OnGalleryTapped(object param)
        {
            GallerySelectedTab = (string) param;
            var selectedYear = GallerySelectedYear != 0 ? GallerySelectedYear : DateTime.Now.Year;
            // Clearing before loading raises the clear counter, so a load still running for the
            // previous tab or year drops its result.
            ClearAll();

            switch (param as string)
            {
                case "Photos":
                    getAllPhotosAsync(selectedYear, 0);
                    break;
                case "Videos":
                    getAllVideosAsync(selectedYear, 0);
                    break;
            }
        }

        /// <summary>
        /// Fire-and-forget load: appends the page for the given year after skipping skipCount
        /// items. Exceptions from the call are not caught by any caller. It runs on the UI thread,
        /// which the bound lists must change on.
        /// </summary>
        private async void getAllPhotosAsync(int year, int skipCount)
        {
            if (App.isNetworkConnected())
            {
                var clears = _clears;
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
                {
                    IsVisibleLV = false;
                    IsLoading = true;
                    var result = await _api.Gallery.GetAllPhotosAsync(year, skipCount);
                    // Another year or tab cleared the lists meanwhile; its own load ends loading.
                    if (clears != _clears) return;
                    // A null Body adds nothing, but the loading state still ends.
                    result.Body?.ForEach(lp => ListPhotos.Add(lp));
                    IsVisibleLV = true;
                    IsLoading = false;
                }); 
            
            }
            else
            {
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText,
                    AppResources.OKText);
            }
            
        }

        private void ClearAll()
        {
            // The counter goes up before the lists are emptied, so a pending load sees the
            // mismatch. For example, a photo load that captured 3 and returns after a tab tap
            // raised the counter to 4 adds nothing.
            _clears++;
            ListPhotos.Clear();
            ListVideos.Clear();
        }

        /// <summary>
        /// Follows the same flow as getAllPhotosAsync for the video list. It shares the clear
        /// counter, so a clear from either tab makes pending loads of both kinds stale.
        /// </summary>
        private async void getAllVideosAsync(int year, int skipCount)
        {
            if (App.isNetworkConnected())
            {
                var clears = _clears;
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
                {
                    IsVisibleLV = false;
                    IsLoading = true;
                    var result = await _api.Gallery.GetAllVideosAsync(year, skipCount);
                    if (clears != _clears) return;
                    result.Body?.ForEach(lv => ListVideos.Add(lv));
                    IsVisibleLV = true;
                    IsLoading = false;
                }); 
            
            }
            else
            {
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText,
                    AppResources.OKText);
            }
            
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value, nameof(IsLoading));
        }
        public bool IsVisibleLV
        {
            get => _isVisibleLV;
            set => SetProperty(ref _isVisibleLV, value, nameof(IsVisibleLV));
        }

        public int GallerySelectedYear
        {
            get => _gallerySelectedYear;
            set => SetProperty(ref _gallerySelectedYear, value, nameof(GallerySelectedYear));
        }

        /// <summary>
        /// The property is get-only: the same collection stays bound for the object's lifetime and
        /// is cleared and refilled in place, never replaced.
        /// </summary>
        public ObservableCollection<PhotoItem> ListPhotos => _listPhotos;

        public ObservableCollection<VideoItem> ListVideos => _listVideos;
        
    }
}
