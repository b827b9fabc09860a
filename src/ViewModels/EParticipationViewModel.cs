/*
 * Drives a two-tab screen with a poll-results tab and a policy tab. The tab command receives the
 * tab name as a string, hides both containers and then shows the matching one. Showing the
 * poll-results tab fetches the results again every time. The results are sorted newest Id first
 * and summarised into a respondent count and an average rating. Initialize only records
 * "PollResults" as the selected tab; no container is shown and nothing is fetched until a tab is
 * tapped.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using System.Threading.Tasks;

using MvvmCross.Navigation;
using SELRIREN.Resx;
using SELRIREN.Views;
using SELRIREN.Models;
using System.Collections.Generic;
using System.Linq;

namespace SELRIREN.ViewModels
{

    public class EParticipationViewModel : MvxViewModel
    {
        readonly IApiService _api;

        readonly IMvxNavigationService _navigationService;

        public EParticipationViewModel(IMvxNavigationService navigationService
                                           , IApiService apiService
                                           )
        {

            _navigationService = navigationService;
            this._api = apiService;

        }

        public override Task Initialize()
        {

            // Only set here; OnTapped does not update it.
            SelectedTab = "PollResults";

            return base.Initialize();
        }


        MvxCommand<object> _tabItemTappedCommand;
        public IMvxCommand TabItemTappedCommand => _tabItemTappedCommand ?? (_tabItemTappedCommand = new MvxCommand<object>(OnTapped));

        private void OnTapped(object param)
        {

            // Hiding both first means a name that matches neither case, or a non-string parameter
            // (which becomes null), leaves both containers hidden.
            IsPollResultsContainerVisible = false;
            IsPolicyContainerVisible = false;
            string selectedTab = param as string;
            switch (selectedTab)
            {

                case "PollResults":
                    IsPollResultsContainerVisible = true;
                    // Started without awaiting, so the container is visible before the data
                    // arrives.
                    getAllPollResultsAsync();
                    break;
                case "Policy":
                    IsPolicyContainerVisible = true;
                    break;
            }


        }

        private async void getAllPollResultsAsync()
        {

            // When offline, only the alert is shown; IsLoading is left untouched and the previous
            // results stay.
            if (App.isNetworkConnected())
            {
                IsLoading = true;
                var apiResult = await _api.EParticipationService.GetAllPollResultsAsync();


                // With a null Body, the list and both totals keep their previous values.
                if (apiResult.Body != null)
                {
                    ListPollResults = apiResult.Body.OrderByDescending(x => x.Id).ToList();
                    // Both sums are over every returned item; a float count avoids integer
                    // division in the average below.
                    float totalRespondants = apiResult.Body.Sum(x => x.Respondants);
                    float ratings = (float)apiResult.Body.Sum(x => x.Rating);
                    TotalRatingRespondants = totalRespondants.ToString() + " Ratings";
                    // Average rating per respondent to one decimal: respondents 3 and 1 with
                    // ratings 14 and 4 give 18 / 4 = 4.5, so "4.5"; with zero respondents the
                    // guard yields "0.0".
                    TotalRatings = string.Format("{0:0.0}", totalRespondants > 0 ? ratings / totalRespondants : 0f);
                }
                IsLoading = false;

            }
            else
            {
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
            }

        }







        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);

        }

        private bool _IsPollResultsContainerVisible;
        public bool IsPollResultsContainerVisible
        {
            get => _IsPollResultsContainerVisible;
            set => SetProperty(ref _IsPollResultsContainerVisible, value);

        }
        private bool _isPolicyContainerVisible;
        public bool IsPolicyContainerVisible
        {
            get => _isPolicyContainerVisible;
            set => SetProperty(ref _isPolicyContainerVisible, value);

        }

        private IList<PollResultItem> _listPollResults;
        public IList<PollResultItem> ListPollResults
        {
            get => _listPollResults;
            set => SetProperty(ref _listPollResults, value);


        }

        private string _selectedTab;
        public string SelectedTab
        {
            get => _selectedTab;
            set => SetProperty(ref _selectedTab, value);


        }

        private string _totalRatingRespondants;
        public string TotalRatingRespondants
        {
            get => _totalRatingRespondants;
            set => SetProperty(ref _totalRatingRespondants, value);


        }

        private string _totalRatings;
        public string TotalRatings
        {
            get => _totalRatings;
            set => SetProperty(ref _totalRatings, value);


        }


    }

}
