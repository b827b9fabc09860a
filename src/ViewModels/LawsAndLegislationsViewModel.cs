/*
 * Loads the laws list each time the page appears, choosing the Arabic or English endpoint from the
 * device culture. The list is cleared and refilled in place, and the loading flag is set during
 * the request. When offline, a network alert is shown and the list is left as it was.
 */
using System.Collections.ObjectModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SELRIREN.Helpers;
using SELRIREN.Interfaces;
using SELRIREN.Models;
using SELRIREN.Resx;
using SELRIREN.Views;
using Xamarin.Forms.Internals;

namespace SELRIREN.ViewModels
{
    public class LawsAndLegislationsViewModel : MvxViewModel
    {
        private readonly IApiService _api;
        private readonly IMvxNavigationService _navigationService;

        private bool _isLoading;
        private readonly ObservableCollection<LawsItem> _listLaws =
            new ObservableCollection<LawsItem>();

        public LawsAndLegislationsViewModel(IMvxNavigationService navigationService, IApiService apiService)
        {
            _navigationService = navigationService;
            _api = apiService;
        }

        public override System.Threading.Tasks.Task Initialize()
        {
            return base.Initialize();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // The returned task is not awaited, so the page appears first and the list fills in
            // when the response arrives.
            getAllLawsAsync();
        }

        private async System.Threading.Tasks.Task getAllLawsAsync()
        {
            if (App.isNetworkConnected())
            {
                IsLoading = true;
                // Clearing before the request keeps repeated appearances from duplicating entries,
                // and leaves the list empty while loading.
                ListLaws.Clear();
                // This is a substring match, so any culture name containing "ar", such as "ar-AE",
                // selects the Arabic endpoint.
                if (CultureSettings.DeviceCulture.Contains("ar"))
                {
                    var response = await _api.LawsAndLegislationsService.GetAllLawsArabicAsync();
                    response.Body?.ForEach(lv => { ListLaws.Add(lv); });
                }
                else
                {
                    var response = await _api.LawsAndLegislationsService.GetAllLawsEnglishAsync();
                    response.Body?.ForEach(lv => { ListLaws.Add(lv); });
                }
                IsLoading = false;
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

        public ObservableCollection<LawsItem> ListLaws => _listLaws;
    }
}
