/*
 * Turns a selected About list entry into navigation: Id 5 opens the laws and legislations page,
 * and a null selection or any other Id does nothing.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using SELRIREN.Models;

namespace SELRIREN.ViewModels
{
    public class AboutViewModel : MvxViewModel
    {
        private readonly IApiService _api;
        private readonly IMvxNavigationService _navigationService;
        private MvxCommand<AboutUs> _itemSelectedCommand;

        public AboutViewModel(IApiService apiService, IMvxNavigationService navigationService)
        {
            _api = apiService;
            _navigationService = navigationService;
        }

        /// <summary>
        /// The command is created on first access and reused after that, so every binding gets the
        /// same instance.
        /// </summary>
        public IMvxCommand ItemSelectedCommand => _itemSelectedCommand ??
                                                  (_itemSelectedCommand = new MvxCommand<AboutUs>(OnItemSelected));

        private void OnItemSelected(AboutUs model)
        {
            if(model != null) {
                var id = model.Id;
                if(id == 5)
                {
                    _navigationService.Navigate<SELRIREN.ViewModels.LawsAndLegislationsViewModel>();
                }
            }
        }
    }
}
