/*
 * Backs the electronic-media-system FAQ screen reached from that menu. It only stores the
 * navigation and API services given to its constructor and exposes no commands or properties.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;

using MvvmCross.Navigation;
using SELRIREN.Resx;
using SELRIREN.Views;
using SELRIREN.Models;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace SELRIREN.ViewModels
{
    public class FaqElectronicMediaSystemViewModel : MvxViewModel
    {
        readonly IApiService _api;

        readonly IMvxNavigationService _navigationService;

        /// <summary>
        /// MvvmCross supplies both services from its container when creating this view model.
        /// </summary>
        public FaqElectronicMediaSystemViewModel(IMvxNavigationService navigationService
                                   , IApiService apiService
                                   )
        {

            _navigationService = navigationService;
            this._api = apiService;

        }





    }




}
