/*
 * Keeps the navigation and API services it is given but exposes no properties or commands for its
 * page to bind to.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;

namespace SELRIREN.ViewModels
{
    public class FaqsViewModel : MvxViewModel
    {
        private readonly IApiService _api;
        private readonly IMvxNavigationService _navigationService;

        public FaqsViewModel(IMvxNavigationService navigationService, IApiService apiService)
        {
            _navigationService = navigationService;
            _api = apiService;
        }
    }
}
