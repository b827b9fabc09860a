/*
 * Drawer menu page shown in the master slot of a master-detail layout. The constructor wires taps
 * for the complaint link, the language switch and the rating popup, and shows the app version.
 * Each tap handler first sends the "CloseDrawer" message and waits briefly before acting.
 * OnAppearing clears old bindings and points four menu items at the view model's single
 * MenuTappedCommand. A language change updates the resource culture, stores the chosen code, sets
 * flow direction and navigates to SplashVideoViewModel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using SELRIREN.Animations;
using SELRIREN.Constants.Enums;
using SELRIREN.Helpers;
using SELRIREN.Interface;
using SELRIREN.Resx;
using SELRIREN.Services.Common;
using SELRIREN.ViewModels;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, Position = MasterDetailPosition.Master, WrapInNavigationPage = false, Title = "HamburgerMenu Demo")]

    public partial class HomePageMaster : MvxContentPage<HomeMasterViewModel>
    {
        public HomePageMaster()
        {
            InitializeComponent();

      

            // Bind Navigation Commands.
            E_Complain.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { E_Complain_ClickedAsync(); }) });
            // The command awaits Language_ClickedAsync, which catches its own exceptions and shows
            // them in an action sheet.
            Language.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => { await Language_ClickedAsync(); }) });
            RateUs.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // The drawer is closed and given 250 ms before the popup is pushed, so the two
                    // transitions do not overlap.
                    CloseDrawer();
                    await Task.Delay(250);
                    // The popup enters and leaves from the bottom, taking 100 ms in and 300 ms
                    // out.
                    var options = new MoveAnimation
                    {
                        PositionIn = MoveAnimationOptions.Bottom,
                        PositionOut = MoveAnimationOptions.Bottom,
                        DurationIn = 100,
                        DurationOut = 300,
                        ScaleIn = 0,
                        ScaleOut = 0
                    };



                    // Instance of the Popup Page.
                    var ratingPage = new PopUpRatingPage();
                    PopUpPageService.Instance.PushModalAsync(ratingPage, options);
                })
            });

            // The platform implementation is resolved through DependencyService, and its result
            // gets a "V" prefix, so "1.2" shows as "V1.2".
            LblVersionNumber.Text = "V"+ DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber();

        }


        /// <summary>
        /// Occurs when the Page.Appearing event is raised.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs every time the page is shown, so old bindings are cleared first to
            // keep them from being applied again.
            this.ClearAllBindings();

            // Create the bindings
            var bindingSet = this.CreateBindingSet<HomePageMaster, HomeMasterViewModel>();

            // Bind Drawer Menu Items Command.
            bindingSet.Bind(E_SurveyCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
            // All four menu items share the same view model command.
            bindingSet.Bind(FAQSCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
            bindingSet.Bind(Terms_PrivacyCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
            bindingSet.Bind(SettingsCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
            bindingSet.Apply();

           
        }

       
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

       
        }


    



        #region Navigation Methods

   

        /// <summary>
        /// Closes the drawer.
        /// </summary>
        private void CloseDrawer()
        {
            // The message goes out with this page as sender, so only subscribers to
            // HomePageMaster's "CloseDrawer" receive it.
            MessagingCenter.Send(this, "CloseDrawer");
        }
        private async void E_Complain_ClickedAsync()
        {
            CloseDrawer();
            // This 280 ms wait lets the drawer close before the browser opens.
            await Task.Delay(280);
            Device.OpenUri(new Uri("https://ncrm.government.ae"));
        }

        private async Task Language_ClickedAsync()
        {
            try
            {
                MessagingCenter.Send(this, "CloseDrawer");
                await Task.Delay(280);
                var action = await DisplayActionSheet(AppResources.SelectLanguageText, AppResources.CancelText, null, new[] { "Arabic", "English" });
                // AppResources.Culture is synced to the current culture before the comparison
                // below.
                AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                // "Arabic" maps to "ar" and any other choice to "en".
                var result = action == "Arabic" ? "ar" : "en";
                // A dismissed sheet returns null or the cancel text. Picking the language already
                // in use also returns early: for culture "ar-AE", picking Arabic exits here.
                if (action == AppResources.CancelText || action == null || AppResources.Culture.Name.Contains(result))
                {

                    return;
                }

                // This takes the first neutral culture whose EnglishName contains "Arabic" or
                // "English". If none matches, First throws and the catch below handles it.
                CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.NeutralCultureInfoList.ToList().First(element => element.EnglishName.Contains(action));
                AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;

                var page = new HomePage();

                if(AppResources.Culture.Name.Contains("ar"))
                {
                    // The chosen code is saved in CultureSettings, and this page's layout is
                    // flipped to right-to-left.
                    CultureSettings.DeviceCulture = "ar";
                    FlowDirection = FlowDirection.RightToLeft;
                }
                else
                {
                    CultureSettings.DeviceCulture = "en";
                    FlowDirection = FlowDirection.LeftToRight;
                }

                var navigationService = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>();
                await navigationService.Navigate<SplashVideoViewModel>();
            }
            catch (Exception ex)
            {
                // The exception message is passed as the sheet's cancel button text.
                await DisplayActionSheet(AppResources.SelectLanguageText,ex.Message.ToString(),null);
            }
        }

        #endregion
    }
}
