/*
 * Collects five required survey answers and an optional suggestion, and posts them as one
 * HappinessSurveyItem. The Participate button stays enabled only while all five answers are filled
 * in. Each answer setter re-checks this through OnPropertyChanged. Every appearance of the page
 * resets the answers to empty, which disables the button until the user fills them in again. The
 * send shows a success or error alert depending on the service's boolean result, or a network
 * alert when offline.
 */
using System.Windows.Input;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using SELRIREN.Models;
using SELRIREN.Resx;
using SELRIREN.Views;
using Xamarin.Forms;

namespace SELRIREN.ViewModels
{
    public class HappinessSurveyViewModel : MvxViewModel
    {
        private readonly IApiService _api;
        private readonly IMvxNavigationService _navigationService;
        /// <summary>
        /// This is a Xamarin.Forms Command, not an MvxCommand, because OnPropertyChanged casts to
        /// it to call ChangeCanExecute.
        /// </summary>
        private Command _participateCommand;
        private string _option1;
        private string _option2;
        private string _option3;
        private string _option4;
        private string _option5;
        private string _suggestionText;
        private bool _isLoading;


        public HappinessSurveyViewModel(IMvxNavigationService navigationService, IApiService apiService)
        {
            _navigationService = navigationService;
            _api = apiService;
        }

        public override System.Threading.Tasks.Task Initialize()
        {
            return base.Initialize();
        }

        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            // Assigning through the setters, not the fields, re-evaluates the command, so the
            // button turns disabled right after the reset.
            Option1 = "";
            Option2 = "";
            Option3 = "";
            Option4 = "";
            Option5 = "";
        }

        private async void OnSendParticipationAsync()
        {
            if (App.isNetworkConnected())
            {
                // The answers are checked again here because the method can run after the enabled
                // state was last evaluated; if the check fails, nothing is sent and no alert is
                // shown.
                if (IsValidated)
                {
                    IsLoading = true;
                    var item = new HappinessSurveyItem();
                    {
                        item.Question1 = Option1;
                        item.Question2 = Option2;
                        item.Question3 = Option3;
                        item.Question4 = Option4;
                        item.Question5 = Option5;
                        item.Question6 = SuggestionText;
                    }
                    // The answers are not cleared after a successful send; they stay until the
                    // page appears again.
                    var response = await _api.HappinessSurveyService.PostHappinessSurvey(item);
                    IsLoading = false;
                    if (response)
                    {
                        await PopUp.DisplayAlert(AppResources.SuccessText, AppResources.FeedbackText,
                            AppResources.OKText);
                    } 
                    else
                    {
                        await PopUp.DisplayAlert(AppResources.ErrorText, AppResources.FeedbackErrorText,
                            AppResources.OKText);
                    }
                }
                
            }
            else
            {
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText,
                    AppResources.OKText);
            }
        }

        private bool IsValidated
        {
            get
            {
                // Whitespace counts as empty: Option3 set to "  " makes this false and disables
                // the button. SuggestionText is not checked.
                if(string.IsNullOrWhiteSpace(Option1) ||
                   string.IsNullOrWhiteSpace(Option2) ||
                   string.IsNullOrWhiteSpace(Option3) ||
                   string.IsNullOrWhiteSpace(Option4) ||
                   string.IsNullOrWhiteSpace(Option5))
                {
                   return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The second lambda is the can-execute check, so the bound button's enabled state follows
        /// IsValidated.
        /// </summary>
        public ICommand ParticipateCommand => _participateCommand ?? 
            (_participateCommand = new Command(() => { OnSendParticipationAsync(); },
                    () => IsValidated));

        /// <summary>
        /// This asks the bound button to query IsValidated again; only the five answer setters call
        /// it.
        /// </summary>
        protected void OnPropertyChanged()
        {
            (ParticipateCommand as Command).ChangeCanExecute();
        }

        public string Option1
        {
            get => _option1;
            set { SetProperty(ref _option1, value, nameof(Option1)); OnPropertyChanged(); }
        }

        public string Option2
        {
            get => _option2;
            set { SetProperty(ref _option2, value, nameof(Option2)); OnPropertyChanged(); }
        }

        public string Option3
        {
            get => _option3;
            set { SetProperty(ref _option3, value, nameof(Option3)); OnPropertyChanged(); }
        }

        public string Option4
        {
            get => _option4;
            set { SetProperty(ref _option4, value, nameof(Option4)); OnPropertyChanged(); }
        }

        public string Option5
        {
            get => _option5;
            set { SetProperty(ref _option5, value, nameof(Option5)); OnPropertyChanged(); }
        }

        public string SuggestionText
        {
            get => _suggestionText;
            // Unlike the answers, this setter does not re-check the command, because the
            // suggestion does not affect validity.
            set => SetProperty(ref _suggestionText, value, nameof(SuggestionText));
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value, nameof(IsLoading));
        }
    }
}
