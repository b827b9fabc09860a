/*
 * Drives a home screen: it loads the current year's top news on initialization and top events when
 * the view first appears, turns menu taps into navigation and refresh strings into reloads, and
 * moves a carousel position on a timer. ViewAppeared subscribes to network messages and, when no
 * slider timer exists, loads events, whose completion starts the timer; ViewDisappeared
 * unsubscribes and disposes the timer, so the next appearance reloads events and restarts sliding.
 * Offline checks and network messages both feed IsShowWaiting, while IsLoading tracks only the
 * news load.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using SELRIREN.Messenger;
using MvvmCross.Plugin.Messenger;
using System.Threading;
using Xamarin.Forms.Internals;

namespace SELRIREN.ViewModels
{
    public class HomeDetailsViewModel : MvxViewModel
    {
        private readonly IApiService _api;
        private readonly IMvxNavigationService _navigationService;
        private MvxCommand<Object> _menuTappedCommand;
        private MvxCommand<Object> _refreshCommand;
        private readonly IMvxMessenger _messenger;
        private MvxSubscriptionToken _token_Network;
        /// <summary>
        /// Null whenever the slider isn't running; ViewAppeared reads that to decide whether to
        /// load events, and AutoSlider and ViewDisappeared dispose and clear it.
        /// </summary>
        Timer CVTimer;
        private bool _isLoading;
        private bool _isShowWaiting;
        private int _cvPosition;
        /// <summary>
        /// Counts the news loads begun: only the latest fills the list.
        /// </summary>
        private int _newsLoads;
        /// <summary>
        /// True between ViewAppeared and ViewDisappeared; an events load that finishes after the
        /// view has gone checks it so that no timer is started for a hidden view.
        /// </summary>
        private bool _isViewShown;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SELRIREN.ViewModels.HomeDetailsViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="messenger">Messenger.</param>
        /// <param name="apiService">Api service.</param>
        public HomeDetailsViewModel(IMvxNavigationService navigationService,
                                       IMvxMessenger messenger,
                                         IApiService apiService)
        {
            _navigationService = navigationService;
            _api = apiService;
            _messenger = messenger;
        }
        public override Task Initialize()
        {
            // Not awaited: the async void load carries on while initialization completes, and
            // ListNews fills when the response arrives.
            GetTopNewsAsync(DateTime.Now.Year);
            return base.Initialize();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            _isViewShown = true;
            // A fresh token is taken on every appearance and released in ViewDisappeared, so these
            // two calls must stay paired.
            _token_Network = _messenger.Subscribe<NetworkMessage>(OnNetworkChanged);
            // The timer is null on first appearance and after every disappearance, so events
            // reload and the slider restarts each time the view comes back.
            if (CVTimer == null)
            {
                GetTopEventsAsync(DateTime.Now.Year);
            }


        }
        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            _isViewShown = false;
            _messenger.Unsubscribe<NetworkMessage>(_token_Network);
            _token_Network.Dispose();


            if (CVTimer != null)
            {
                CVTimer.Dispose();
                CVTimer = null;
            }
        }

        private ObservableCollection<Models.EventsItem> _listEvents = new ObservableCollection<Models.EventsItem>();
        public ObservableCollection<Models.EventsItem> ListEvents { get { return _listEvents; } }

        private ObservableCollection<Models.NewsItem> _listNews = new ObservableCollection<Models.NewsItem>();
        public ObservableCollection<Models.NewsItem> ListNews { get { return _listNews; } }



        /// <summary>
        /// Created on first access and cached, so every binding gets the same command instance.
        /// </summary>
        public IMvxCommand MenuTappedCommand => _menuTappedCommand ?? (_menuTappedCommand = new MvxCommand<Object>(OnTapped));

        public IMvxCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new MvxCommand<Object>(OnRefreshed));



        /// <summary>
        /// The parameter names the list to reload; any other string, or a parameter that isn't a
        /// string, does nothing.
        /// </summary>
        private void OnRefreshed(object param)
        {
            if (param is string eventArgs)

                switch (eventArgs)
                {
                    case "News":
                        GetTopNewsAsync(DateTime.Now.Year);
                        break;
                    case "Events":
                        GetTopEventsAsync(DateTime.Now.Year);
                        break;
                    default:
                        break;
                }
        }
        /// <summary>
        /// Each known string maps to exactly one navigation; unknown strings and parameters that
        /// aren't strings are ignored.
        /// </summary>
        private void OnTapped(object param)
        {
            if (param is string eventArgs)

                switch (eventArgs)
                {
                    case "MediaContentService":
                        _navigationService.Navigate<MediaContentServiceViewModel>();
                        break;
                    case "MediaLicenseService":
                        _navigationService.Navigate<MediaLicenseServiceViewModel>();
                        break;
                    case "MediaCenterEvents":
                        // The int becomes MediaCenterTabbedViewModel's tab index: 1 selects Events
                        // there and 2 selects News, matching its Initialize switch.
                        _navigationService.Navigate<MediaCenterTabbedViewModel, int>(1);
                        break;
                    case "MediaCenterNews":
                        _navigationService.Navigate<MediaCenterTabbedViewModel, int>(2);
                        break;
                    case "CarousalEvents":
                        // No int is passed here; the target's tab index starts at 1, which its
                        // Initialize maps to Events.
                        _navigationService.Navigate<MediaCenterTabbedViewModel>();
                        break;
                    case "Gallery":
                        _navigationService.Navigate<GalleryViewModel>();
                        break;
                    case "Chat":
                        _navigationService.Navigate<ChatViewModel>();
                        break;
                    case "SocialMedia":
                        _navigationService.Navigate<SocialMediaViewModel>();
                        break;
                    case "Notification":
                        _navigationService.Navigate<NotificationViewModel>();
                        break;
                    case "OpenData":
                        _navigationService.Navigate<OpenDataViewModel>();
                        break;
                    case "AboutUs":
                        _navigationService.Navigate<AboutViewModel>();
                        break;
                    case "InquiryCheck":
                        _navigationService.Navigate<InquiryCheckViewModel>();
                        break;
                    case "EParticipation":
                        _navigationService.Navigate<EParticipationViewModel>();
                        break;
                    case "Search":
                        _navigationService.Navigate<SearchViewModel>();
                        break;
                    case "ContactUs":
                        _navigationService.Navigate<ContactUsViewModel>();
                        break;
                    case "AgeClassification":
                        _navigationService.Navigate<AgeClassificationViewModel>();
                        break;
                    case "ElectronicsMediaSystem":
                        _navigationService.Navigate<ElectronicsMediaViewModel>();
                        break;
                    case "IGCC":
                        _navigationService.Navigate<IGCCViewModel>();
                        break;
                    case "AccreditionOfCorrespondents":
                        _navigationService.Navigate<AccreditionOfForeignCorrespondentsViewModel>();
                        break;
                    case "IssuenceOfFilming":
                        _navigationService.Navigate<IssuenceOfFilmingAndPhotographyViewModel>();
                        break;
                    default:
                        break;
                }
        }


        /// <summary>
        /// Loads the year's top events; being async void, callers don't wait for it to finish.
        /// </summary>
        private async void GetTopEventsAsync(int year)
        {
            if (App.isNetworkConnected())
            {
                IsShowWaiting = false;
                var response = await _api.Home.GetTopEventsAsync(year);
                // A null body leaves the previous events in place; only a non-null body replaces
                // the list, which is cleared first so refreshes don't duplicate items.
                if (response.Body != null)
                {
                    ListEvents.Clear();
                    response.Body?.ForEach(lp =>
                    {
                        ListEvents.Add(lp);
                    });
                }
            }
            else
            {
                IsShowWaiting = true;
            }

            // The slider is restarted even when offline or when nothing was loaded, so the timer
            // exists after this call while the view is shown; hidden, ViewAppeared restarts it.
            if (_isViewShown) AutoSlider();
        }
        /// <summary>
        /// Loads the year's top news, showing IsLoading while the request is out.
        /// </summary>
        private async void GetTopNewsAsync(int year)
        {

            if (App.isNetworkConnected())
            {
                IsShowWaiting = false;
                IsLoading = true;
                // Cleared before the request, so the list stays empty while loading.
                ListNews.Clear();

                // Each call takes the next number; if a refresh starts load 2 while load 1 is
                // still waiting, load 1 sees 1 != 2 on return and drops its result, so only the
                // newest response fills the list.
                var load = ++_newsLoads;
                var response = await _api.Home.GetTopNewsAsync(year);
                if (load != _newsLoads) return;
                // A null body leaves the list empty.
                response.Body?.ForEach(lp =>
                {
                    ListNews.Add(lp);
                });

                IsLoading = false;
            }
            else
            {
                IsShowWaiting = true;
            }

        }

        /// <summary>
        /// Only switches IsShowWaiting; regaining the network does not reload either list.
        /// </summary>
        private void OnNetworkChanged(NetworkMessage msg)
        {
            var isConnected = msg.isConnected;
            if (isConnected)
            {
                IsShowWaiting = false;
            }
            else
            {
                IsShowWaiting = true;
            }
        }
        public bool IsLoading
        {
            get => _isLoading;
            set => this.RaiseAndSetIfChanged(ref _isLoading, value);
        }
        public bool IsShowWaiting
        {
            get => _isShowWaiting;
            set => this.RaiseAndSetIfChanged(ref _isShowWaiting, value);
        }

        
        /// <summary>
        /// Bound carousel index that AutoSlider advances; RaiseAndSetIfChanged notifies the view
        /// only when the value actually changes.
        /// </summary>
        public int CVPosition
        {
            get => _cvPosition;
            set => this.RaiseAndSetIfChanged(ref _cvPosition, value);
        }

        /// <summary>
        /// Disposes any running timer before creating a new one, so repeated event loads never
        /// leave two timers ticking.
        /// </summary>
        void AutoSlider()
        {
            try
            {

                if (CVTimer != null)
                {
                    CVTimer.Dispose();
                    CVTimer = null;
                }


                // The callback runs on a thread-pool thread and moves CVPosition on the UI thread,
                // where ListEvents changes.
                CVTimer = new System.Threading.Timer((object stateInfo) => InvokeOnMainThread(() =>
                {

                    if (ListEvents != null)
                    {
                        // Wraps to the first item after the last: with 3 events the position runs
                        // 0, 1, 2, 0; with none, Count - 1 is -1 so the position is held at 0.
                        if (CVPosition >= ListEvents.Count - 1)
                        {
                            CVPosition = 0;
                        }
                        else
                        {
                            CVPosition += 1;
                        }
                    }

                }), null, 5000, 2500);
            }
            catch (Exception)
            {
            }
        }
    }
}
