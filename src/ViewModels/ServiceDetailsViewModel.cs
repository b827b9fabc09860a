/*
 * Shows one service card that arrives through navigation. MvvmCross calls Prepare with the card
 * and then Initialize, which copies the card's fields into bindable properties. The lists are
 * copied as they are, the fees are cut to the first entry, and the fee area gets a matching
 * height. The name, delivery time, channels, transaction text and user manual link come from
 * either the Arabic or the English fields, depending on the device culture. IsShowUserManual
 * depends on whether a manual link was found for that culture.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SELRIREN.Helpers;
using SELRIREN.Models;
using Xamarin.Forms;

namespace SELRIREN.ViewModels
{
    public class ServiceDetailsViewModel : MvxViewModel<ServiceCard>
    {
        private readonly IMvxNavigationService _navigationService;

        public ServiceDetailsViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        ServiceCard _serviceCard;
        public ServiceCard ServiceCardData
        {
            get => _serviceCard;
            set => SetProperty(ref _serviceCard, value);
        }

        bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        string _code;
        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
        }
        

        IList<TextItem> _listTargetAudience;
        public IList<TextItem> ListTargetAudience
        {
            get => _listTargetAudience;
            set => SetProperty(ref _listTargetAudience, value);
        }

        IList<TextItem> _listProcedure;
        public IList<TextItem> ListProcedure
        {
            get => _listProcedure;
            set => SetProperty(ref _listProcedure, value);
        }
        

        IList<TextItem> _listGeneralConditions;
        public IList<TextItem> ListGeneralConditions
        {
            get => _listGeneralConditions;
            set => SetProperty(ref _listGeneralConditions, value);
        }

        IList<TextItem> _listChiefEditorConditions;
        public IList<TextItem> ListChiefEditorConditions
        {
            get => _listChiefEditorConditions;
            set => SetProperty(ref _listChiefEditorConditions, value);
        }

        IList<TextItem> _listSupportDocumentsRequired;
        public IList<TextItem> ListSupportDocumentsRequired
        {
            get => _listSupportDocumentsRequired;
            set => SetProperty(ref _listSupportDocumentsRequired, value);
        }

        IList<ServiceFee> _listServiceFees;
        public IList<ServiceFee> ListServiceFees
        {
            get => _listServiceFees;
            set => SetProperty(ref _listServiceFees, value);
        }

        string _estimatedDeliveryTime;
        public string EstimatedDeliveryTime
        {
            get => _estimatedDeliveryTime;
            set => SetProperty(ref _estimatedDeliveryTime, value);
        }


        string _serviceChannels;
        public string ServiceChannels
        {
            get => _serviceChannels;
            set => SetProperty(ref _serviceChannels, value);
        }

        double _serviceFeesHeight;
        public double ServiceFeesHeight
        {
            get => _serviceFeesHeight;
            set => SetProperty(ref _serviceFeesHeight, value);
        }

        string _totalTransactions;
        public string TotalTransactions
        {
            get => _totalTransactions;
            set => SetProperty(ref _totalTransactions, value);
        }

        string _userManualUrl;
        public string UserManualUrl
        {
            get => _userManualUrl;
            set => SetProperty(ref _userManualUrl, value);
        }

        bool _isShowUserManual;
        public bool IsShowUserManual
        {
            get => _isShowUserManual;
            set => SetProperty(ref _isShowUserManual, value);
        }

        /// <summary>
        /// Every value is set synchronously, so the view has all of them before base.Initialize
        /// completes.
        /// </summary>
        public override Task Initialize()
        {
            // ServiceCardData must already be set by Prepare; a null card throws here.
            Code = ServiceCardData.Code;

            // These properties receive the card's own list references, so the view model and the
            // card share the same lists.
            ListTargetAudience = ServiceCardData.TargetAudience;
            ListProcedure = ServiceCardData.Procedures;
            ListGeneralConditions = ServiceCardData.GeneralConditions;
            ListChiefEditorConditions = ServiceCardData.ChiefEditorConditions;
            ListSupportDocumentsRequired = ServiceCardData.RequiredDocuments;

            // Only the first fee is shown
            if (ServiceCardData.ServiceFees != null && ServiceCardData.ServiceFees.Count > 1)
                ServiceCardData.ServiceFees.RemoveRange(1, ServiceCardData.ServiceFees.Count - 1);
            // The trim edits the passed card's fee List in place, so the caller's card keeps only
            // that fee too. For example, three fees give RemoveRange(1, 2), which leaves one.
            ListServiceFees = ServiceCardData.ServiceFees;

            // Each fee row gets 55 units of height. After the trim this is 55 for one fee, and 0
            // for an empty or null list.
            ServiceFeesHeight = ListServiceFees != null ? ListServiceFees.Count * 55 : 0;


            // Any culture name that contains "ar" selects the Arabic fields; every other culture
            // uses the English ones.
            if (CultureSettings.DeviceCulture.Contains("ar"))
            {
                Title = ServiceCardData.NameAr;
                EstimatedDeliveryTime = ServiceCardData.ServiceTimeAr;
                ServiceChannels = ServiceCardData.ServiceChannelsAr;
                // The count is turned into text and followed by a fixed Arabic suffix written in
                // the code; for example, 12 gives "12" and then the suffix.
                TotalTransactions = ServiceCardData.ApplicationsCount.ToString() + " معاملة منذ  30/7/2017";
                UserManualUrl = ServiceCardData.UserManualAr;
            }
            else
            {
                Title = ServiceCardData.NameEn;
                EstimatedDeliveryTime = ServiceCardData.ServiceTimeEn;
                ServiceChannels = ServiceCardData.ServiceChannelsEn;
                // The same pattern with the English suffix, so a count of 12 reads "12
                // Transactions since" and then the suffix's date.
                TotalTransactions = ServiceCardData.ApplicationsCount.ToString() + " Transactions since 30/7/2017";
                UserManualUrl = ServiceCardData.UserManualEn;
            }

            // True only for a non-null, non-empty link in the chosen language, so a card that has
            // only the other language's manual hides the link.
            IsShowUserManual = !String.IsNullOrEmpty(UserManualUrl) ? true : false;

            return base.Initialize();
        }

        public override void Prepare(ServiceCard parameter)
        {
            // Runs before Initialize, which reads every field from this card.
            ServiceCardData = parameter;
        }
    }
}
