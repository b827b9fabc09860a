/*
 * Shows a list of menu entries taken from the view model and handles taps on it. Tapping the entry
 * with Id 1 opens a modal web-view popup with a culture-dependent address and a scale animation
 * from the centre; other ids do nothing here. Bindings are rebuilt each time the page appears.
 */
using MvvmCross.Binding.BindingContext;

namespace SELRIREN.Views {
    public partial class ElectronicsMediaPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.ElectronicsMediaViewModel> {
        
        public ElectronicsMediaPage() {
            this.InitializeComponent();
            Xamarin.Forms.NavigationPage.SetTitleView(this, new SELRIREN.Controls.TitleView(Resx.AppResources.ElectronicsMediaSystemText));
            Lv_ElectronicsMedia.ItemTapped += async (sender, e) =>
            {
                // Clears the selection so the tapped row doesn't stay highlighted.
                Lv_ElectronicsMedia.SelectedItem = null;
                SELRIREN.Models.MenuItem selectedItem = e.Item as SELRIREN.Models.MenuItem;

                SELRIREN.Animations.MoveAnimation moveAnimation;
                string url;
                switch (selectedItem.Id)
                {
                    case 1:
                        url = "https://online.fliphtml5.com/ntcly/udxo/";
                        // Any culture name containing "ar", such as "ar-SA", gets the alternate
                        // address.
                        if (SELRIREN.Helpers.CultureSettings.DeviceCulture.Contains("ar")) {
                            url = "https://online.fliphtml5.com/ntcly/ofbr/";
                        }
                        moveAnimation = new SELRIREN.Animations.MoveAnimation
                        {
                            PositionIn = SELRIREN.Constants.Enums.MoveAnimationOptions.Center,
                            PositionOut = SELRIREN.Constants.Enums.MoveAnimationOptions.Center,
                            DurationIn = 100,
                            DurationOut = 300,
                            ScaleIn = 0,
                            ScaleOut = 0,
                        };
                        // Not awaited, so the handler returns before the popup has finished
                        // opening.
                        SELRIREN.Services.Common.PopUpPageService.Instance.PushModalAsync(new PopUpWVPage(url), moveAnimation);
                        break;
                    default:
                        break;
                }
            };
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs on every appearance, so old bindings are removed first to avoid
            // stacking duplicates.
            this.ClearAllBindings();
            var set = this.CreateBindingSet<ElectronicsMediaPage, SELRIREN.ViewModels.ElectronicsMediaViewModel>();
            set.Bind(Lv_ElectronicsMedia).For(v => v.ItemsSource).To(vm => vm.ListEMSMenus);
            set.Bind(Lv_ElectronicsMedia_Command).For(v => v.Command).To(vm => vm.ItemSelectedCommand);
            set.Apply();
        }

        /// <summary>
        /// Only defers to the base; stale bindings are cleared on the next appearance instead.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
