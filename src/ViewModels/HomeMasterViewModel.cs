/*
 * Handles taps in the side-drawer menu. The tapped entry arrives as a string. The view model first
 * publishes a SideDrawerMessage through the messenger and waits a fixed pause. It then navigates
 * to the page matching the string. Strings that match no case still cause the drawer message and
 * pause, but no navigation.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using System.Threading.Tasks;

using MvvmCross.Navigation;
using SELRIREN.Resx;
using SELRIREN.Views;
using SELRIREN.Messenger;

namespace SELRIREN.ViewModels
{

    public class HomeMasterViewModel : MvxViewModel
    {
        readonly IMvxNavigationService _navigationService;
        readonly MvvmCross.Plugin.Messenger.IMvxMessenger _messenger;

        public HomeMasterViewModel(IMvxNavigationService navigationService, MvvmCross.Plugin.Messenger.IMvxMessenger messenger)
        {
            _navigationService = navigationService;
            _messenger = messenger;
        }

        

        MvxCommand<object> _menuTappedCommand;
        public IMvxCommand MenuTappedCommand => _menuTappedCommand ?? (_menuTappedCommand = new MvxCommand<object>(OnTappedAsync));


        public override Task Initialize()
        {


            return base.Initialize();
        }





        private async void OnTappedAsync(object param)
        {

            // Awaited before the switch, so navigation starts only after the message has been
            // published and the pause has elapsed.
            await CloseDrawerAsync();
            string selectedMenu = param as string;

            // A non-string parameter becomes null and matches no case.
            switch (selectedMenu)
            {
                case "HappinessSurvey":
                    await _navigationService.Navigate<HappinessSurveyViewModel>();
                    break;
                case "FAQS":
                    await _navigationService.Navigate<FaqsViewModel>();
                    break;
                case "TermsAndPrivacyPolicy":
                    await _navigationService.Navigate<TermsAndPrivacyPolicyViewModel>();
                    break;
                case "Settings":
                    await _navigationService.Navigate<SettingsViewModel>();
                    break;

            }

        }
        private async Task CloseDrawerAsync()
        {
            var message = new SideDrawerMessage(this, false);
            _messenger.Publish(message);
            // Fixed 320 ms pause after publishing; callers wait this long before continuing.
            await Task.Delay(320);
        }





    }
}
