/*
 * Shows open data publications for a chosen year in one tab and a policy page in another.
 * Initialize and the OpenData tab both load the stored selectedYear. A YearMessage from the
 * messenger updates that year and reloads when its TypeName is "OpenData". Each load checks the
 * network, then on the UI thread clears ListPublications, awaits the API and refills the list. The
 * refill happens only if no newer load started meanwhile, which the _loads counter tracks.
 * IsLoading and IsVisibleLV switch between the spinner and the list around each load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Rest;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using SELRIREN.Messenger;
using SELRIREN.Models;
using SELRIREN.Resx;
using SELRIREN.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SELRIREN.ViewModels
{
    public class OpenDataViewModel : MvxViewModel
    {
        private readonly IApiService _api;
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Starts at the current calendar year, so the first load fetches this year's data.
        /// </summary>
        private int selectedYear = DateTime.Now.Year;
        /// <summary>
        /// Counts the loads begun: only the latest fills the list.
        /// </summary>
        private int _loads;

        public OpenDataViewModel(IMvxNavigationService navigationService, IMvxMessenger messenger, IApiService apiService)
        {
            _navigationService = navigationService;
            _api = apiService;

            _messenger = messenger;
            // The messenger drops a subscription once its token is no longer referenced, so the
            // token is stored in _token to keep OnYearChanged subscribed.
            _token = messenger.Subscribe<YearMessage>(OnYearChanged);
        }


        private MvxCommand<object> _tabItemTappedCommand;
        /// <summary>
        /// Built on the first read and cached; the parameter is the tab name that the view passes
        /// in.
        /// </summary>
        public IMvxCommand TabItemTappedCommand => _tabItemTappedCommand
            ?? (_tabItemTappedCommand = new MvxCommand<object>(OnTapped));

        private readonly MvxSubscriptionToken _token;
        ObservableCollection<OpenDataItem> _listPublications = new ObservableCollection<OpenDataItem>();
        public ObservableCollection<OpenDataItem> ListPublications => _listPublications;

        bool _openDataContainerVisible;
        public bool IsOpenDataContainerVisible
        {
            get => _openDataContainerVisible;
            set => SetProperty(ref _openDataContainerVisible, value);
        }

        bool _openDataPolicyContainerVisible;
        public bool IsOpenDataPolicyContainerVisible
        {
            get => _openDataPolicyContainerVisible;
            set => SetProperty(ref _openDataPolicyContainerVisible, value);
        }

        bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        bool _isVisibleLV;
        public bool IsVisibleLV
        {
            get => _isVisibleLV;
            set => SetProperty(ref _isVisibleLV, value);
        }

        string _listResult;
        public string ListResult
        {
            get => _listResult;
            set => SetProperty(ref _listResult, value);
        }
        
        public override Task Initialize()
        {
            // The open data tab is shown first; the policy container stays hidden until its tab is
            // tapped.
            IsOpenDataContainerVisible = true;
            // Not awaited, so the load keeps running while base initialization finishes.
            getAllOpenDataAsync(selectedYear);

            return base.Initialize();
        }

        private void OnTapped(object param)
        {
            // Both containers are hidden first so that at most one is visible. A null, non-string
            // or unknown tab name leaves both hidden.
            IsOpenDataContainerVisible = false;
            IsOpenDataPolicyContainerVisible = false;
            string tabName = param as string;
            {
                if (tabName != null)
                {

                    switch (tabName)
                    {
                        case "OpenData":
                            IsOpenDataContainerVisible = true;
                            getAllOpenDataAsync(selectedYear);
                            break;
                        case "OpenDataPolicy":
                            IsOpenDataPolicyContainerVisible = true;
                            break;
                    }
                }
            }
        }

        void OnYearChanged(YearMessage yearMessage)
        {
            // The year is stored for any TypeName, so a message for another type still changes
            // what the next OpenData tab tap loads.
            selectedYear = yearMessage.SelectedYear;

            // Call the API every time there is a year change
            switch (yearMessage.TypeName)
            {
                
                case "OpenData":
                    getAllOpenDataAsync(selectedYear);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// async void: callers cannot await it, so quick year changes can run overlapping loads;
        /// an earlier one that answers after a later one has begun leaves the list to it.
        /// </summary>
        async void getAllOpenDataAsync(int year)
        {
            if (App.isNetworkConnected())
            {
                // Taken before the switch to the UI thread so each call gets its own number. Any
                // later call raises _loads and makes this one stale.
                var load = ++_loads;
                // This body runs on the UI thread, which the bound collection must change on.
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    IsVisibleLV = false;
                    IsLoading = true;
                    // Cleared before the request, so the list stays empty for the whole wait.
                    _listPublications.Clear();

                    HttpOperationResponse<IList<OpenDataItem>> result = await _api.OpenData.GetAllOpenDataAsync(year);
                    // A stale load returns here without resetting IsLoading or IsVisibleLV and
                    // leaves that to the newer load.
                    if (load != _loads) return;
                    var pList = result.Body;
                    // A null body leaves the list empty, while the result text and visibility
                    // below are still set.
                    if (pList != null)
                    {
                        pList.ForEach(lv =>
                        {
                            _listPublications.Add(lv);
                        });
                    }

                    // Built on every load whether or not rows came back. For year Y it reads the
                    // no-records text followed by a space and 'Y' in single quotes.
                    ListResult = AppResources.NoRecordsWithYearText + " '" + year.ToString() + "'";

                    IsVisibleLV = true;
                    IsLoading = false;
                });
            }
            else
            {
                // When offline, the list and flags keep their earlier state and only the alert is
                // shown.
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
            }
        }
    }
}
