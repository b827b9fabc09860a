/*
 * Runs an in-app search over a fixed list of search entries. On each text change, the result list
 * is cleared and refilled with the entries whose keyword contains the query, ignoring case.
 * Selecting a result maps its numeric Id to a screen. Several Ids share a target, and Ids 0 to 3
 * open the media-center tabs with a tab index. The filter reads QueryText rather than the command
 * argument, so the bound text must already be updated when the command runs.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;

using MvvmCross.Navigation;
using SELRIREN.Resx;
using SELRIREN.Views;
using SELRIREN.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Linq;
using Xamarin.Essentials;

namespace SELRIREN.ViewModels
{
    public class SearchViewModel : MvxViewModel
    {

        MvxCommand<object> _searchTextChangedCommand;
        public IMvxCommand SearchTextChangedCommand => _searchTextChangedCommand ?? (_searchTextChangedCommand = new MvxCommand<object>(OnTextChanged));


        MvxCommand<object> _itemSelectedCommand;
        public IMvxCommand ItemSelectedCommand => _itemSelectedCommand ?? (_itemSelectedCommand = new MvxCommand<object>(OnItemSelected));


        private void OnItemSelected(object param)
        {
            var model = param as SearchItem;
            // Ids outside 0–15 match no case and do nothing.
            switch (model.Id)
            {

                case 0:
                    // Id 0 opens the media center with index 2; Ids 1, 2 and 3 all pass index 1.
                    _navigationService.Navigate<MediaCenterTabbedViewModel, int>(2);
                    break;
                case 1:
                    _navigationService.Navigate<MediaCenterTabbedViewModel, int>(1);
                    break;

                case 2:
                    _navigationService.Navigate<MediaCenterTabbedViewModel, int>(1);
                    break;
                case 3:
                    _navigationService.Navigate<MediaCenterTabbedViewModel, int>(1);
                    break;

                // Ids 4, 5 and 6 all open the gallery.
                case 5:
                    _navigationService.Navigate<GalleryViewModel>();
                    break;
                case 6:
                    _navigationService.Navigate<GalleryViewModel>();
                    break;

                case 4:
                    _navigationService.Navigate<GalleryViewModel>();
                    break;




                case 10:
                    _navigationService.Navigate<AboutViewModel>();

                    break;
                case 11:
                    _navigationService.Navigate<ContactUsViewModel>();

                    break;
                case 7:
                    _navigationService.Navigate<OpenDataViewModel>();

                    break;
                case 8:
                    _navigationService.Navigate<SocialMediaViewModel>();

                    break;
                case 9:
                    _navigationService.Navigate<HappinessSurveyViewModel>();

                    break;
                case 12:
                    _navigationService.Navigate<EParticipationViewModel>();

                    break;
                case 13:
                    _navigationService.Navigate<InquiryCheckViewModel>();

                    break;
                case 14:
                    _navigationService.Navigate<MediaLicenseServiceViewModel>();

                    break;
                case 15:
                    _navigationService.Navigate<MediaContentServiceViewModel>();

                    break;

            }
        }



        /// <summary>
        /// The command argument is ignored; only QueryText is used.
        /// </summary>
        private void OnTextChanged(object param)
        {
            // Cleared first, so an empty or whitespace query leaves no results.
            ListSearchResult.Clear();
            if (!string.IsNullOrWhiteSpace(QueryText) && QueryText != "")
            {

                // The full list is fetched again on every text change; entries with a null keyword
                // are dropped so the ToLower call below cannot hit null.
                var dataList = SearchItem.getAllSearchData()
                    .Where(x => x.Keyword != null);
                // Case-insensitive substring match: the query "GAL" matches the keyword "Photo
                // Gallery" because "photo gallery" contains "gal".
                var filteredlist = dataList.Where(x => x.Keyword.ToLower().Contains(QueryText.ToLower()));
                filteredlist.ForEach(lsr => ListSearchResult.Add(lsr));
            }
        }
        readonly ObservableCollection<SearchItem> _listSearchResult = new ObservableCollection<SearchItem>();
        public ObservableCollection<SearchItem> ListSearchResult => _listSearchResult;


        readonly IMvxNavigationService _navigationService;

        public SearchViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;

        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;

            set => SetProperty(ref _isLoading, value);
        }


        private string _queryText;
        public String QueryText
        {
            get => _queryText;

            set => SetProperty(ref _queryText, value);
        }



    }

}
