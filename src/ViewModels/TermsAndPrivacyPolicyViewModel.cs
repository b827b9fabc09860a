/*
 * Keeps the navigation and API services it is given but exposes no properties or commands for its
 * terms and privacy page to bind to.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;

namespace SELRIREN.ViewModels
{
    public class TermsAndPrivacyPolicyViewModel : MvxViewModel
    {
        private readonly IApiService _api;
        private readonly IMvxNavigationService _navigationService;

        public TermsAndPrivacyPolicyViewModel(IMvxNavigationService navigationService, IApiService apiService)
        {
            _navigationService = navigationService;
            _api = apiService;
        }
    }
}
