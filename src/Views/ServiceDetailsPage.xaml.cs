/*
 * Code-behind for a service details page. The constructor sets the title view and fee item
 * template and wires the handlers: the web view toggles a loader, a fee row tap fills a detail
 * panel and slides it in, and a tap on the user manual frame opens a modal popup. OnAppearing
 * clears and rebuilds every view-model binding on each appearance, then starts the template and
 * user manual load. FeeForward and FeeBackward slide the fee list and fee detail frames 360 units
 * in opposite directions over 250 ms, hiding whichever frame moved out once both animations end.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Forms.Views;
using SELRIREN.Animations;
using SELRIREN.Constants.Enums;
using SELRIREN.Controls;
using SELRIREN.Models;
using SELRIREN.Resx;
using SELRIREN.Services.Common;
using SELRIREN.ViewModels;
using MvvmCross.Binding.BindingContext;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceDetailsPage : MvxContentPage<ServiceDetailsViewModel>
    {
        public ServiceDetailsPage()
        {
            InitializeComponent();
            NavigationPage.SetTitleView(this, new TitleView(AppResources.ServiceDetailsText));
            Lv_ServiceFees.ItemTemplate = CreateFeeItemTemplate();

            // The closures below capture this variable, and Navigating overwrites it with each URL
            // the web view starts loading, so the popup always opens the latest one; before any
            // navigation it holds the empty string.
            string userManualUrl = "";
            WVUserManual.Navigating += (object sender, WebNavigatingEventArgs e) =>
            {
                userManualUrl = e.Url;
                // The loader is shown when loading starts and hidden on Navigated, so it tracks
                // each navigation.
                WVUserManual_Loader.IsVisible = true;
            };
            WVUserManual.Navigated += (object sender, WebNavigatedEventArgs e) =>
            {
                WVUserManual_Loader.IsVisible = false;
            };

            Lv_ServiceFees.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
            {
                // Clearing the selection removes the row highlight after the tap.
                Lv_ServiceFees.SelectedItem = null;
                // The tapped fee's NameEn becomes the detail header and its Items fill the detail
                // list before the panel slides in.
                var selectedItem = e.Item as ServiceFee;
                // Getting Fee Items for Details Page 
                LblFeeItemHeader.Text = selectedItem.NameEn;
                Lv_Fee_Details.ItemSource = selectedItem.Items;
                await FeeForward();
            };
            // The popup animation is built once and reused for every tap: it enters and leaves at
            // center, 100 ms in and 300 ms out, with scale 1 at both ends.
            MoveAnimation animation = new MoveAnimation()
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                DurationIn = 100,
                DurationOut = 300,
                ScaleIn = 1,
                ScaleOut = 1
            };

            Frame_UserManual.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    PopUpPageService.Instance.PushModalAsync(new PopUpWVPage(userManualUrl), animation);
                }),
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            #region Remove Bindings
            // BindingSet Cleared here on appearing when there were multiple instance with same bindings, i was seeing event getting fired when binding prop value changes many times
            this.ClearAllBindings();
            #endregion

            // Bindings are recreated here on every appearance because the lines above cleared
            // them.
            var set = this.CreateBindingSet<ServiceDetailsPage, ServiceDetailsViewModel>();

            set.Bind(LayoutPage).For(v => v.Title).To(vm => vm.Title);
            set.Bind(ServiceCode).For(v => v.Text).To(vm => vm.Code);
            set.Bind(ProgressLoader).For(v => v.IsVisible).To(vm => vm.IsLoading);
            set.Bind(Lv_TargetAudience).For(v => v.ItemSource).To(vm => vm.ListTargetAudience);
            // Each section frame's IsVisible follows its list's Count through the "Translate"
            // converter with the "VisibiltyBasedOnArrayCount" parameter, and each frame is paired
            // with its own list.
            set.Bind(Frame_TargetAudience).For(v => v.IsVisible).To(vm => vm.ListTargetAudience.Count).WithConversion("Translate", "VisibiltyBasedOnArrayCount");
            set.Bind(Lv_Procedure).For(v => v.ItemSource).To(vm => vm.ListProcedure);
            set.Bind(Frame_Procedures).For(v => v.IsVisible).To(vm => vm.ListProcedure.Count).WithConversion("Translate", "VisibiltyBasedOnArrayCount");
            set.Bind(Lv_GeneralConditions).For(v => v.ItemSource).To(vm => vm.ListGeneralConditions);
            set.Bind(Frame_GeneralConditions).For(v => v.IsVisible).To(vm => vm.ListGeneralConditions.Count).WithConversion("Translate", "VisibiltyBasedOnArrayCount");
            set.Bind(Lv_ChiefEditorConditions).For(v => v.ItemSource).To(vm => vm.ListChiefEditorConditions);
            set.Bind(Frame_ChiefEditorConditions).For(v => v.IsVisible).To(vm => vm.ListChiefEditorConditions.Count).WithConversion("Translate", "VisibiltyBasedOnArrayCount");
            set.Bind(Lv_SupportDocumentsRequired).For(v => v.ItemSource).To(vm => vm.ListSupportDocumentsRequired);
            set.Bind(Frame_SupportDocumentsRequired).For(v => v.IsVisible).To(vm => vm.ListSupportDocumentsRequired.Count).WithConversion("Translate", "VisibiltyBasedOnArrayCount");
            set.Bind(LblEstimatedDeliveryTime).For(v => v.Text).To(vm => vm.EstimatedDeliveryTime);
            set.Bind(LblServiceChannels).For(v => v.Text).To(vm => vm.ServiceChannels);
            // The fee list binds ItemsSource through a converter, and its height comes separately
            // from ServiceFeesHeight.
            set.Bind(Lv_ServiceFees).For(vm => vm.ItemsSource).To(vm => vm.ListServiceFees).WithConversion("Translate", "ServiceFee");
            set.Bind(Lv_ServiceFees).For(v => v.HeightRequest).To(vm => vm.ServiceFeesHeight);
            set.Bind(Frame_ServiceFees).For(v => v.IsVisible).To(vm => vm.ListServiceFees.Count).WithConversion("Translate", "VisibiltyBasedOnArrayCount");
            set.Bind(LblTotalTransactions).For(v => v.Text).To(vm => vm.TotalTransactions);
            set.Bind(WVUserManual).For(v => v.Source).To(vm => vm.UserManualUrl);
            set.Bind(Frame_UserManual).For(v => v.IsVisible).To(vm => vm.IsShowUserManual);

            set.Apply();

            // This call is not awaited, so OnAppearing returns before it finishes.
            LoadTemplatesAndUserManualAsync();
        }

        private async Task FeeForward()
        {
            // The detail frame is made visible before moving so it is seen sliding in. The fee
            // list goes to X -360 while the details go to X 0, both over 250 ms; the fee list is
            // hidden only after WhenAll completes.
            List<Task> tasks = new List<Task>();
            Frame_Fee_Details.IsVisible = true;
            tasks.Add(Frame_ServiceFees.TranslateTo(-360, Frame_ServiceFees.TranslationY, 250));
            tasks.Add(Frame_Fee_Details.TranslateTo(0, Frame_Fee_Details.TranslationY, 250));
            await Task.WhenAll(tasks);
            Frame_ServiceFees.IsVisible = false;
        }

        private async void FeeBackward(object sender, EventArgs e)
        {
            // This reverses FeeForward: the fee list returns to X 0 and the details move out to X
            // 360, and the detail frame is hidden once both animations finish.
            List<Task> tasks = new List<Task>();
            Frame_ServiceFees.IsVisible = true;
            tasks.Add(Frame_ServiceFees.TranslateTo(0, Frame_ServiceFees.TranslationY, 250));
            tasks.Add(Frame_Fee_Details.TranslateTo(360, Frame_Fee_Details.TranslationY, 250));
            await Task.WhenAll(tasks);
            Frame_Fee_Details.IsVisible = false;
        }

        /// <summary>
        /// This adds nothing beyond the base call; bindings are cleared on the next appearance
        /// instead.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
