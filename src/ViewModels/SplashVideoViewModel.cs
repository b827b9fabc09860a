/*
 * Shows the splash screen for a fixed time and then moves to the home screen. Initialize starts
 * the timer without awaiting it, so initialization finishes at once. Navigation to HomeViewModel
 * happens five seconds later.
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
using Xamarin.Forms;

namespace SELRIREN.ViewModels
{
    public class SplashVideoViewModel : MvxViewModel
    {
        readonly IMvxNavigationService _navigationService;
        public override Task Initialize()
        {

            goToHome();

            return base.Initialize();
        }


        async void goToHome()
        {




            // The fixed 5000 ms decides how long the splash stays up; navigation cannot begin
            // before it elapses.
            await Task.Delay(5000);
            await _navigationService.Navigate<HomeViewModel>();

        }


        public SplashVideoViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;

        }



    }




}
