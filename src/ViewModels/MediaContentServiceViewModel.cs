/*
 * Fills a bindable list with media content service items when the view model initializes. A tapped
 * item opens ServiceListViewModel with that item's Id. The items come from the static
 * ServiceItem.getAllMediaContents, not from the API service. The list is therefore filled
 * synchronously before base.Initialize runs.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using SELRIREN.Models;

namespace SELRIREN.ViewModels
{
    public class MediaContentServiceViewModel : MvxViewModel
    {
        private readonly IApiService _api;
        private readonly IMvxNavigationService _navigationService;

        public MediaContentServiceViewModel(IApiService apiService, IMvxNavigationService navigationService)
        {
            _api = apiService;
            _navigationService = navigationService;
        }

        private MvxCommand<ServiceItem> _itemSelectedCommand;
        /// <summary>
        /// Created on the first read and then cached, so every binding shares one command instance.
        /// </summary>
        public IMvxCommand ItemSelectedCommand => _itemSelectedCommand
            ?? (_itemSelectedCommand = new MvxCommand<ServiceItem>(OnItemSelected));


        List<ServiceItem> _listMediaContentService;
        public List<ServiceItem> ListMediaContentService
        {
            get => _listMediaContentService;
            set => SetProperty(ref _listMediaContentService, value);
        }

        bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public override Task Initialize()
        {
            GetServiceDetails();

            return base.Initialize();
        }

        private void OnItemSelected(ServiceItem sitem)
        {
            // A null parameter does nothing, for example a command run with no item.
            if (sitem == null) return;

            // ServiceListViewModel receives this Id in Prepare and uses it to request its service
            // cards.
            _navigationService.Navigate<ServiceListViewModel, int>(sitem.Id);
        }

        private void GetServiceDetails()
        {
            IsLoading = true;
            // ToList builds a new List, and SetProperty raises a change notification so the bound
            // view redraws.
            ListMediaContentService = ServiceItem.getAllMediaContents().ToList();
            IsLoading = false;
        }
    }
}
