/*
 * Backs a media center page with three tabs, news, events and publications, each a list filled
 * from the API service. Prepare receives a tab index before Initialize turns it into SelectedTab;
 * tab taps then show one container and load that tab's list for the current year, and YearMessage
 * notifications, subscribed while the view is shown, reload news or events for a chosen year. The
 * loads share IsLoading, IsVisibleLV and ListResult, and when offline they show an alert instead
 * of touching any list.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using SELRIREN.Messenger;
using SELRIREN.Models;
using MvvmCross.Plugin.Messenger;
using System.Net.Http;
using SELRIREN.Services;
using Microsoft.Rest;
using SELRIREN.Views;
using SELRIREN.Resx;
using Xamarin.Forms.Internals;

namespace SELRIREN.ViewModels
{
    public class MediaCenterTabbedViewModel : MvxViewModel<int>
    {
        private readonly IApiService _api;
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _messenger;
        private MvxCommand<Object> _tabItemTappedCommand;
        private MvxSubscriptionToken _token;
        /// <summary>
        /// Starts at 1, which Initialize maps to Events, when Prepare doesn't set another value.
        /// </summary>
        private int tabIndex = 1;

        private bool _isNewsContainerVisible;
        private bool _isEventsContainerVisible;
        private bool _isPublicationsContainerVisible;
        private bool _isLoading;
        private bool _isVisibleLV;
        private string _selectedTab;
        private string _listResult;
        /// <summary>
        /// Count the news and the events loads begun: only the latest of each fills its list.
        /// </summary>
        private int _newsLoads, _eventsLoads;

        private ObservableCollection<Models.NewsItem> _listNews = new ObservableCollection<Models.NewsItem>();
        private ObservableCollection<Models.EventsItem> _listEvents = new ObservableCollection<Models.EventsItem>();
        private ObservableCollection<Models.PublicationItem> _listPublications = new ObservableCollection<Models.PublicationItem>();


        public MediaCenterTabbedViewModel(IMvxNavigationService navigationService,
                                        IMvxMessenger messenger,
                                       IApiService apiService)
        {
            _navigationService = navigationService;
            _api = apiService;
            _messenger = messenger;
        }
        public override Task Initialize()
        {

            // 1, 2 and 3 select Events, News and Publications; any other index leaves SelectedTab
            // at null.
            switch (tabIndex)
            {
                case 1:
                    SelectedTab = "Events";
                    break;
                case 2:
                    SelectedTab = "News";
                    break;
                case 3:
                    SelectedTab = "Publications";
                    break;
            }

            return base.Initialize();
        }

        // The subscription is taken each time the view appears and released in ViewDisappearing,
        // so the year filter works again when the page comes back into view.
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            _token = _messenger.Subscribe<YearMessage>(OnYearChanged);
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            _messenger.Unsubscribe<YearMessage>(_token);
            _token.Dispose();
        }
        /// <summary>
        /// MvvmCross passes the navigation parameter here before Initialize runs, which is why
        /// Initialize can read tabIndex.
        /// </summary>
        public override void Prepare(int parameter)
        {
            tabIndex = parameter;
        }

        public IMvxCommand TabItemTappedCommand => _tabItemTappedCommand ?? (_tabItemTappedCommand = new MvxCommand<Object>(OnTapped));
        private void OnTapped(object param)
        {
            // All three containers are hidden first so that at most one ends up visible; an
            // unknown string or a parameter that isn't a string leaves all of them hidden.
            IsNewsContainerVisible = false;
            IsEventsContainerVisible = false;
            IsPublicationsContainerVisible = false;
            if (param is string eventArgs)

                switch (eventArgs)
                {

                    case "News":
                        IsNewsContainerVisible = true;
                        // Each tap reloads for the current year, replacing any year picked earlier
                        // through a YearMessage.
                        getAllNewsAsync(DateTime.Now.Year);
                        break;
                    case "Events":
                        IsEventsContainerVisible = true;
                        getAllEventsAsync(DateTime.Now.Year);
                        break;
                    case "Publications":
                        IsPublicationsContainerVisible = true;
                        getAllPublicationsAsync();
                        break;
                    default:
                        break;
                }
        }

        private void OnYearChanged(YearMessage yearMessage)
        {
            var year = yearMessage.SelectedYear;
            var category = yearMessage.TypeName;

            // TypeName picks the list to reload; publications have no year, so that name and any
            // other one are ignored.
            switch (category)
            {

                case "News":
                    getAllNewsAsync(year);
                    break;
                case "Events":

                    getAllEventsAsync(year);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads all news for a year, hiding the list view while the request is out.
        /// </summary>
        async void getAllNewsAsync(int year)
        {
            if (App.isNetworkConnected())
            {
                IsVisibleLV = false;
                IsLoading = true;
                ListNews.Clear();

                // Same guard as the home screen: a load started earlier sees a newer number on
                // return and exits before adding anything, so a year change during a load can't
                // mix two years' items.
                var load = ++_newsLoads;
                var response = await _api.MediaCenter.GetAllNewsAsync(year);
                if (load != _newsLoads) return;
                response.Body?.ForEach(lv =>
                {
                    ListNews.Add(lv);
                });
                // Set after every completed load, whatever the count: for a year Y it is the
                // resource text followed by a space and Y in single quotes.
                ListResult = AppResources.NoRecordsWithYearText + " '" + year.ToString() + "'";
                IsVisibleLV = true;
                IsLoading = false;

            } else
            {
                // Offline, the lists and flags keep their previous values and only the alert is
                // shown.
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
            }

        }
        async void getAllEventsAsync(int year)
        {

            if (App.isNetworkConnected())
            {
                IsVisibleLV = false;
                IsLoading = true;

                ListEvents.Clear();
                // A counter separate from the news one, so an events load never discards a news
                // response or the reverse.
                var load = ++_eventsLoads;
                var response = await _api.MediaCenter.GetAllEventsAsync(year);
                if (load != _eventsLoads) return;
                response.Body?.ForEach(lv =>
                {
                    ListEvents.Add(lv);
                });
                ListResult = AppResources.NoRecordsWithYearText + " '" + year.ToString() + "'";
                IsVisibleLV = true;
                IsLoading = false;

            } else
            {
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
            }


        }
        /// <summary>
        /// Loads all publications; the request takes no year, so year messages never reach it.
        /// </summary>
        async void getAllPublicationsAsync()
        {
            if (App.isNetworkConnected())
            {
                IsVisibleLV = false;
                IsLoading = true;
                ListPublications.Clear();

                var response = await _api.MediaCenter.GetAllPublicationsAsync();
                response.Body?.ForEach(lv =>
                {
                    ListPublications.Add(lv);
                });
                IsVisibleLV = true;
                IsLoading = false;
            } else
            {
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
            }


        }
        /// <summary>
        /// Only OnTapped changes these three flags, always clearing all of them before setting one.
        /// </summary>
        public bool IsNewsContainerVisible
        {
            get => _isNewsContainerVisible;
            set => this.RaiseAndSetIfChanged(ref _isNewsContainerVisible, value);
        }
        public bool IsEventsContainerVisible
        {
            get => _isEventsContainerVisible;
            set => this.RaiseAndSetIfChanged(ref _isEventsContainerVisible, value);
        }
        public bool IsPublicationsContainerVisible
        {
            get => _isPublicationsContainerVisible;
            set => this.RaiseAndSetIfChanged(ref _isPublicationsContainerVisible, value);
        }
        public bool IsLoading
        {
            get => _isLoading;
            set => this.RaiseAndSetIfChanged(ref _isLoading, value);
        }
        /// <summary>
        /// Set false when a load starts and true once its results are in the list; an offline
        /// attempt leaves it unchanged.
        /// </summary>
        public bool IsVisibleLV
        {
            get => _isVisibleLV;
            set => this.RaiseAndSetIfChanged(ref _isVisibleLV, value);
        }

        public ObservableCollection<NewsItem> ListNews { get { return _listNews; } }
        public ObservableCollection<EventsItem> ListEvents { get { return _listEvents; } }
        public ObservableCollection<PublicationItem> ListPublications { get { return _listPublications; } }

        public string SelectedTab
        {
            get => _selectedTab;
            set => this.RaiseAndSetIfChanged(ref _selectedTab, value);
        }
        /// <summary>
        /// Holds the year text built by the news and events loads; publication loads leave it as it
        /// was.
        /// </summary>
        public string ListResult
        {
            get => _listResult;
            set => this.RaiseAndSetIfChanged(ref _listResult, value);
        }
    }
}
