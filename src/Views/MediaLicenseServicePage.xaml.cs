/*
 * Shows a flow list of media license service entries under a localized title view. The list's
 * items and tap command are bound to the view model each time the page appears, and those bindings
 * are cleared when it disappears.
 */
using MvvmCross.Binding.BindingContext;

namespace SELRIREN.Views {
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MediaLicenseServicePage : MvvmCross.Forms.Views.MvxContentPage<SELRIREN.ViewModels.MediaLicenseServiceViewModel> {
        
        public MediaLicenseServicePage() {
            this.InitializeComponent();
            Xamarin.Forms.NavigationPage.SetTitleView(this, new SELRIREN.Controls.TitleView(SELRIREN.Resx.AppResources.MediaLicenseServiceText));
            
            this.Lv_MediaLicenseService.ItemTapped += (object sender, Xamarin.Forms.ItemTappedEventArgs e) => { 
                // Clears the selection after every tap, so the tapped row does not stay marked as
                // selected.
                this.Lv_MediaLicenseService.SelectedItem = null;
             } ;
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            
            var set = this.CreateBindingSet<MediaLicenseServicePage, SELRIREN.ViewModels.MediaLicenseServiceViewModel>();
            set.Bind(Lv_MediaLicenseService).For(v => v.FlowItemsSource).To(vm => vm.ListMediaLicenseService);
            // Tapped items reach the view model through this command; the ItemTapped handler above
            // only resets the selection.
            set.Bind(Lv_MediaLicenseService).For(v => v.FlowItemTappedCommand).To(vm => vm.ItemSelectedCommand);
            set.Apply();
        }
        
        protected override void OnDisappearing() {
            base.OnDisappearing();
            // Undoes the binding set built in OnAppearing, so the next appearance does not add a
            // second set on top of it.
            this.ClearAllBindings();
        }
    }
}
