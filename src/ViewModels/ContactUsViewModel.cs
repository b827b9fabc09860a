/*
 * Backs a contact form: the name, phone, email, subject and message fields are bound two-way, and
 * the send command emails them through the API's contact-us service. The command can run only
 * while IsValidated is true, and the IsValidated setter re-evaluates that state. Sending first
 * checks connectivity, then wraps the message in a small HTML body, awaits the service and shows a
 * success, failure or network alert. The fields are cleared only after a successful send, so a
 * failed send keeps the user's input.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using System.Threading.Tasks;

using MvvmCross.Navigation;
using SELRIREN.Resx;
using SELRIREN.Views;
using System.Windows.Input;
using SELRIREN.Models;
using Xamarin.Forms;

namespace SELRIREN.ViewModels
{
    public class ContactUsViewModel : MvxViewModel
    {



        readonly IApiService _api;

        ICommand _sendEmailCommand;


        /// <summary>
        /// Created lazily on first read; CanExecute simply returns IsValidated, and the lambda
        /// starts the send without awaiting it.
        /// </summary>
        public ICommand SendEmailCommand => _sendEmailCommand ?? (_sendEmailCommand = new Command(() => { onSendAsync(); }, () => IsValidated));




        private async void onSendAsync()

        {


            if (App.isNetworkConnected())
            {
                IsLoading = true;

                // Body, Name and PhoneNumber are inserted into the HTML as typed; a null property
                // concatenates as an empty string, so Name "X" and PhoneNumber "123" give
                // "Sincerely,<br>-X</br>123</br>". EmailId is not part of the body and is passed
                // to the service separately.
                var body = "<html>\n" +
                           "                      <body>\n" +
                           "                      <p>Hello ,</p>\n" +
                           "                      <p>" + Body + "</p>\n" +
                           "                      <p>Sincerely,<br>-" + Name + "</br>" + PhoneNumber + "</br></p>\n" +
                           "                      </body>\n" +
                           "                      </html>\n" +
                           "                     ";
                var result = await _api.ContactUsService.SendEmail(EmailId, Subject, body);

                // Cleared before the alert is shown, so the busy indicator is gone while the popup
                // is up.
                IsLoading = false;
                if (result)
                {
                    await PopUp.DisplayAlert(AppResources.SuccessText, AppResources.MailSentText, AppResources.OKText);
                    //After sending the info clear the fields

                    Name = "";
                    // Set to empty strings rather than null, so bound entries show blank text.
                    PhoneNumber = "";
                    EmailId = "";
                    Subject = "";
                    Body = "";
                }
                else
                {
                    await PopUp.DisplayAlert(AppResources.ErrorText, AppResources.MailSentErrorText, AppResources.OKText);
                }
            }
            else
            {
                await PopUp.DisplayAlert(AppResources.NetworkErrorText, AppResources.CheckNetworkErrorText, AppResources.OKText);
            }


        }


        /// <summary>
        /// Raises CanExecuteChanged so a bound button follows IsValidated; only the IsValidated
        /// setter calls this, so edits to the other fields do not re-evaluate the command by
        /// themselves.
        /// </summary>
        protected void OnPropertyChanged()
        {
            (SendEmailCommand as Command).ChangeCanExecute();
        }




        public ContactUsViewModel(IApiService apiService)
        {
            _api = apiService;


        }


        public override Task Initialize()
        {


            return base.Initialize();
        }



        private bool _isValidated;
        /// <summary>
        /// Nothing in this class assigns it; whoever sets it decides whether SendEmailCommand may
        /// run.
        /// </summary>
        public bool IsValidated
        {
            get => _isValidated; set
            {
                SetProperty(ref _isValidated, value);
                // Called after SetProperty so CanExecute reads the new value.
                OnPropertyChanged();
            }

        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);

        }
        private string _name;
        public string Name

        {
            get { return _name; }
            set
            {

                SetProperty(ref _name, value);
            }


        }
        private string _emailId;
        public String EmailId
        {
            get { return _emailId; }
            set
            {

                SetProperty(ref _emailId, value);
            }


        }
        private string _phoneNumber;
        public string PhoneNumber

        {
            get { return _phoneNumber; }
            set
            {

                SetProperty(ref _phoneNumber, value);
            }


        }
        private string _subject;
        public string Subject

        {
            get { return _subject; }
            set
            {

                SetProperty(ref _subject, value);
            }


        }

        private string _body;
        public string Body

        {
            get { return _body; }
            set
            {

                SetProperty(ref _body, value);
            }


        }

    }



}
