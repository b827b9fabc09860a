/*
 * Looks up a license by number. The search command's string argument picks one of three API calls:
 * "ML", "MC" or "BOOKS_PERMIT". All three return a MediaLicenseItem, so one MediaLicense property
 * holds whichever result came last, and the view binds to it. Each lookup checks connectivity,
 * raises IsLoading, awaits the call and stores the response body. Initialize clears MediaLicense
 * so an earlier result is not shown again.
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
using Microsoft.Rest;

namespace SELRIREN.ViewModels
{

    public class InquiryCheckViewModel : MvxViewModel
    {
        readonly IApiService _api;

        readonly IMvxNavigationService _navigationService;

        public InquiryCheckViewModel(IMvxNavigationService navigationService
                                           , IApiService apiService
                                           )
        {
            
           
           _navigationService = navigationService;
            this._api = apiService;
           
        }

        public override Task Initialize()
        {
          
            MediaLicense = null;
         
            return base.Initialize();
        }


        MvxCommand<string> _searchCommand;
        public IMvxCommand SearchCommand => _searchCommand ?? (_searchCommand = new MvxCommand<string>(OnSearch));

        /// <summary>
        /// Any other argument does nothing. The license number is sent as entered, with no check
        /// for empty or null.
        /// </summary>
        private void OnSearch(string searchType)
        {
            switch (searchType)
            {
                case "ML":
                    GetMLDetailsAsync();
                    break;
                case "MC":
                    GetMCDetailsAsync();
                    break;
                case "BOOKS_PERMIT":
                    GetBooksPermitDetailsAsync();
                    break;
            }
         
        }

      
     

        /// <summary>
        /// Same flow as the other two lookups; only the service method differs.
        /// </summary>
        private async void GetMCDetailsAsync()
        {

            if (App.isNetworkConnected())
            {
                IsLoading = true;
                // Reads the backing field directly, which holds the same value as LicenseNumber.
                HttpOperationResponse<MediaLicenseItem> result = await _api.InquiryCheckService.GetMCLicenseDetailsAsync(_licenseNumber);

                // A null Body replaces any earlier result with null, which clears what the view
                // shows.
                MediaLicense = result.Body;

              
                IsLoading = false;
            }
            else
            {
                // Offline, the previous MediaLicense and IsLoading stay as they were.
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
            }

        }

        private async void GetMLDetailsAsync()
        {

            if (App.isNetworkConnected())
            {
                IsLoading = true;
                HttpOperationResponse<MediaLicenseItem> result = await _api.InquiryCheckService.GetMLLicenseDetailsAsync(_licenseNumber);

                MediaLicense = result.Body;


                IsLoading = false;
            }
            else
            {
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
            }

        }
        private async void GetBooksPermitDetailsAsync()
        {

            if (App.isNetworkConnected())
            {
                IsLoading = true;
                // Books-permit results use the same MediaLicenseItem type, so they share the
                // MediaLicense property.
                HttpOperationResponse<MediaLicenseItem> result = await _api.InquiryCheckService.GetBooksPermitDetailsAsync(_licenseNumber);

                MediaLicense = result.Body;

    
                IsLoading = false;
            }
            else
            {
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
            }

        }

        private string _licenseNumber;
        public string LicenseNumber

        {
            get { return _licenseNumber; }
            set
            {
                SetProperty(ref _licenseNumber, value);
            }


        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);

        }
       MediaLicenseItem _mediaLicense;
        public MediaLicenseItem MediaLicense

        {
            get { return _mediaLicense; }
            set
            {
                SetProperty(ref _mediaLicense, value);
            }


        }



    }

}
