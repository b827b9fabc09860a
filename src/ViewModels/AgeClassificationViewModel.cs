/*
 * Fills a bound list with the fixed age-classification menu items when the view model initializes,
 * and turns a tapped item into navigation. Initialize starts the loader without awaiting it. The
 * loader contains no await, so it runs to completion before base.Initialize is called. A selection
 * is routed by the item's Id; only Id 2 leads anywhere, to the age-classification FAQ screen.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using System.Threading.Tasks;

using MvvmCross.Navigation;
using SELRIREN.Resx;
using SELRIREN.Views;
using SELRIREN.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace SELRIREN.ViewModels
{
    public class AgeClassificationViewModel : MvxViewModel
    {
        readonly IMvxNavigationService _navigationService;

        public override Task Initialize()
        {

            getAllAgeClassification();
            return base.Initialize();
        }

        private async void getAllAgeClassification()
        {

            var dataList = MenuItem.getAllAgeClassification();
            dataList.ForEach(lv => ListAgeMenus.Add(lv));
        }

        public AgeClassificationViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;

        }

        /// <summary>
        /// Created once and never replaced, so the view sees each Add through change notifications;
        /// nothing clears it, so a second Initialize would append the items again.
        /// </summary>
        readonly ObservableCollection<MenuItem> _listAgeMenus = new ObservableCollection<MenuItem>();
        public ObservableCollection<MenuItem> ListAgeMenus => _listAgeMenus;


        MvxCommand<MenuItem> _itemSelectedCommand;
        public IMvxCommand ItemSelectedCommand => _itemSelectedCommand ?? (_itemSelectedCommand = new MvxCommand<MenuItem>(OnItemSelected));


        private void OnItemSelected(MenuItem item)
        {
            if (item != null)
            {
                var menuId = item.Id;
                // Ids other than 2 fall through and do nothing; a null item is ignored by the
                // check above.
                switch (menuId)
                {
                    case 2:
                        _navigationService.Navigate<FaqAgeClassificationViewModel>();
                        break;

                }
            }
        }
    }




}
