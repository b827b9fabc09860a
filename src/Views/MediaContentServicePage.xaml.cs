/*
 * Shows the view model's media content service list in a flow list view and sends item taps to the
 * view model's selection command. The bindings are created each time the page appears and removed
 * each time it disappears.
 */
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Views;
using SELRIREN.Controls;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static SELRIREN.Resx.AppResources;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaContentServicePage : MvxContentPage<MediaContentServiceViewModel>
    {
        public MediaContentServicePage()
        {
            InitializeComponent();
            NavigationPage.SetTitleView(this, new TitleView(MediaContentServiceText));

            Lv_MediaContentService.ItemTapped += (sender, e) =>
            {
                // Clears the selection after every tap so that no row stays selected.
                Lv_MediaContentService.SelectedItem = null;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The bindings are rebuilt on every appearance because OnDisappearing clears all of
            // them. This restores them when the page is shown again.
            var bindingSet = this.CreateBindingSet<MediaContentServicePage, MediaContentServiceViewModel>();
            bindingSet.Bind(Lv_MediaContentService).For(v => v.FlowItemsSource).To(vm => vm.ListMediaContentService);
            bindingSet.Bind(Lv_MediaContentService).For(v => v.FlowItemTappedCommand).To(vm => vm.ItemSelectedCommand);
            bindingSet.Apply();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.ClearAllBindings();
        }
    }
}
