/*
 * Hosts the home screen. On each appearance it navigates to the master view model and then the
 * detail view model, and it mirrors side drawer messages from the messenger into a bindable IsOpen
 * flag. The subscription is made in the constructor and released when the view disappears.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using SELRIREN.Messenger;

namespace SELRIREN.ViewModels
{
    public class HomeViewModel : MvxViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _messenger;

        readonly MvxSubscriptionToken _token;

        public HomeViewModel(IMvxNavigationService navigationService, IMvxMessenger messenger)
        {
            _navigationService = navigationService;
            _messenger = messenger;

            // Kept in a field because the MvvmCross messenger holds subscriptions weakly, and the
            // same token is needed for Unsubscribe.
            _token = messenger.Subscribe<SideDrawerMessage>(OnDrawerChanged);
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
           
            // Awaited in turn so the detail navigation starts only after the master navigation
            // completes; being async void, callers cannot await it.
            await _navigationService.Navigate<HomeMasterViewModel>();
            await _navigationService.Navigate<HomeDetailsViewModel>();
        }

        private void OnDrawerChanged(SideDrawerMessage msg)
        {
            // Copies the message state into IsOpen, which raises a change notification only when
            // the value differs.
            if (msg.IsOpen)
            {
                IsOpen = true;
            }
            else
            {
                IsOpen = false;
            }
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();

            _messenger.Unsubscribe<SideDrawerMessage>(_token);
            _token.Dispose();
        }

        bool _isOpen;
        public bool IsOpen
        {
            get => _isOpen;
            set => this.RaiseAndSetIfChanged(ref _isOpen, value);
        }
    }
}
