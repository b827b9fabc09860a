/*
 * Sets up a drawer-style home screen. The constructor picks right-to-left or left-to-right layout
 * from the device culture and also calls a platform service on iOS. Appearing subscribes to a
 * close-drawer message and binds the drawer state to the view model, and disappearing removes that
 * subscription.
 */
using MvvmCross.Forms.Presenters.Attributes;
using System;
using Xamarin.Forms;
using SELRIREN.ViewModels;
using Xamarin.Forms.PlatformConfiguration;
using MvvmCross.Forms.Views;
using SELRIREN.Helpers;
using SELRIREN.Interface;
using MvvmCross.Binding.BindingContext;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(Position = MasterDetailPosition.Root, WrapInNavigationPage = false, Title = "MasterDetail Page")]
    public partial class HomePage
    {
        public HomePage()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // This is a substring test, so any culture text containing "ar", such as "ar-EG",
            // selects right-to-left.
            if(CultureSettings.DeviceCulture.Contains("ar"))
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    // On iOS the platform service is told the direction as well as the page.
                    DependencyService.Get<IPathManager>().SetLayoutRTL();
                }
                FlowDirection = Xamarin.Forms.FlowDirection.RightToLeft;
            } else
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    DependencyService.Get<IPathManager>().SetLayoutLTR();
                }
                FlowDirection = Xamarin.Forms.FlowDirection.LeftToRight;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The drawer hides whenever the menu page sends "CloseDrawer" while the page shows;
            // OnDisappearing unsubscribes.
            MessagingCenter.Subscribe<HomePageMaster>(this, "CloseDrawer", (obj) =>
            {
                IsPresented = false;
            });
            // Clearing first keeps each OnAppearing from stacking another copy of the binding.
            this.ClearAllBindings();
            using (var bindingSet = this.CreateBindingSet<HomePage, SELRIREN.ViewModels.HomeViewModel>())
            {
                bindingSet.Bind(this).For(v => v.IsPresented).To(vm => vm.IsOpen);
                bindingSet.Apply();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscription in OnAppearing, so a page shown again holds just one
            // handler.
            MessagingCenter.Unsubscribe<HomePageMaster>(this, "CloseDrawer");
        }

    }
}
