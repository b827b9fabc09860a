/*
 * Shows the splash screen for three seconds and then navigates to the home view model.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using SELRIREN.Models;
using MvvmCross.Navigation;



namespace SELRIREN.ViewModels
{
    public class SplashViewModel : MvxViewModel
    {
        readonly IMvxNavigationService _navigationService;

        public SplashViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }
        public override Task Initialize()
        {
            // goToHome is not awaited, so Initialize finishes at once while the delay and the
            // navigation run on their own.
            goToHome();
            return base.Initialize();
        }
        async void goToHome()
        {

            await Task.Delay(3000);
            await _navigationService.Navigate<HomeViewModel>();
        }
    }
}
