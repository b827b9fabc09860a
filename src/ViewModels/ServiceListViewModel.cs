/*
 * Lists the service cards for a numeric id that arrives through navigation, and opens the details
 * page for a tapped card. Prepare starts the load before Initialize enables the list. The load
 * checks the network, clears ListServiceCard, awaits the API and adds each returned card. A tap
 * disables the list, navigates to ServiceDetailsViewModel with that card, and enables the list
 * again once the navigation completes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using SELRIREN.Models;

using Microsoft.Rest;
using SELRIREN.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SELRIREN.Views;
using SELRIREN.Resx;

namespace SELRIREN.ViewModels
{
    public class ServiceListViewModel : MvxViewModel<int>
    {
        private readonly IApiService _api;
        private readonly IMvxNavigationService _navigationService;

        public ServiceListViewModel(IApiService apiService, IMvxNavigationService navigationService)
        {
            _api = apiService;
            _navigationService = navigationService;
        }

        private MvxCommand<ServiceCard> _itemSelectedCommand;
        public IMvxCommand ItemSelectedCommand => _itemSelectedCommand
            ?? (_itemSelectedCommand = new MvxCommand<ServiceCard>(OnItemSelected));


        ObservableCollection<ServiceCard> _listServiceCard = new ObservableCollection<ServiceCard>();
        public ObservableCollection<ServiceCard> ListServiceCard => _listServiceCard;

        bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        bool _isEnabled;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public override Task Initialize()
        {
            // IsEnabled stays false until this runs, so taps on the list do nothing before
            // initialization.
            IsEnabled = true;
            return base.Initialize();
        }

        public override void Prepare(int parameter)
        {
            // Not awaited, so Prepare returns while the request is in flight and the cards appear
            // as they are added.
            GetServiceDetails(parameter);
        }

        /// <summary>
        /// The list stays disabled until the navigation is done, so a second quick tap opens no
        /// second details page.
        /// </summary>
        private async void OnItemSelected(ServiceCard scard)
        {
            IsEnabled = false;
            await _navigationService.Navigate<ServiceDetailsViewModel, ServiceCard>(scard);
            IsEnabled = true;
        }

        async void GetServiceDetails(int ServiceCardId)
        {
            if (App.isNetworkConnected())
            {
            IsLoading = true;

            // Cleared before the request, so the spinner shows over an empty list.
            _listServiceCard.Clear();
                HttpOperationResponse<IList<ServiceCard>> result = await _api.ServiceDetails.GetServiceDetailsAsync(ServiceCardId);
                var ServiceDetails = result.Body;

                if (ServiceDetails != null)
                {
            ServiceDetails.ForEach(lv =>
            {

                // For Arabic, the card's own NameEn is overwritten with NameAr, so anything that
                // later reads NameEn from this card gets the Arabic name.
                if (CultureSettings.IsArabic)
                {
                    lv.NameEn = lv.NameAr;
                }

                _listServiceCard.Add(lv);
            });
                }

            // Reached whether or not a body came back; a null body simply leaves the list empty.
            IsLoading = false;
        }
            else
            {
                // When offline, IsLoading is never set and the list keeps its previous content.
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
            }
        }

    }
}
