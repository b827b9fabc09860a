/*
 * Lets the user submit an app rating. The bound Rate text gates SendRateCommand, which stays
 * disabled while Rate is blank. When run online, the command tags the rating with the device ID
 * from the platform service and posts it through the resolved API service. It then shows a success
 * or error alert, and IsLoading is raised around that work.
 */
using Microsoft.Rest.TransientFaultHandling;
using MvvmCross;
using SELRIREN.Interface;
using SELRIREN.Interfaces;
using SELRIREN.Models;
using SELRIREN.Resx;
using SELRIREN.Views;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace SELRIREN.ViewModels
{
    public class RatingViewModel : INotifyPropertyChanged
    {
        IApiService _api;
        public string _rate { get; set; }
        /// <summary>
        /// Setting Rate raises a change notification, which also makes the command re-check whether
        /// it can run.
        /// </summary>
        public string Rate { get { return _rate; } set { _rate = value; OnPropertyChanged(); } }

        public bool _isLoading { get; set; }
        public bool IsLoading { get { return _isLoading; } set { _isLoading = value; OnPropertyChanged(); } }

        IAppVersionAndBuild _app;
        public ICommand SendRateCommand { get; set; }
        public RatingViewModel()
        {
            _api = Mvx.IoCProvider.Resolve<IApiService>();
            _app = DependencyService.Get<IAppVersionAndBuild>();
            SendRateCommand = new Command(async () => {
                if (App.isNetworkConnected())
                {
                    IsLoading = true;
                    var rateItem = new RateAppItem { DeviceID = await _app.GetDeviceId() };
                    // Rate must hold integer text here; for example, "4" becomes UserRating 4.
                    rateItem.UserRating = int.Parse(Rate);
                    var response = await _api.HappinessSurveyService.PostRateApp(rateItem);
                    if (response)
                    {
                        await PopUp.DisplayAlert(AppResources.SuccessText, AppResources.FeedbackText, AppResources.OKText);
                    }
                    else
                    {
                        await PopUp.DisplayAlert(AppResources.ErrorText, AppResources.FeedbackErrorText, AppResources.OKText);
                    }
                    // IsLoading is cleared only after the alert call completes; the offline branch
                    // never sets it.
                    IsLoading = false;
                }
                else
                {
                    await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
                }
            }, () => {
                // Enables the command only when Rate has non-whitespace text.
                return !string.IsNullOrWhiteSpace(Rate);
            });
        }
        #region Property Change Notification Methods
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Each property change also calls ChangeCanExecute, so bound controls re-query the
        /// command's state.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged
                ?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            (SendRateCommand as Command).ChangeCanExecute();
        }
        #endregion
    }
}
