/*
 * Shows a list of service cards, wiring the list, its loader, its tap behavior and a result view
 * to the view model through bindings. The constructor sets the title view and the tap handler
 * once, while OnAppearing rebuilds every binding each time the page shows.
 */
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Views;
using SELRIREN.Behavior;
using SELRIREN.Controls;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceListPage : MvxContentPage<ServiceListViewModel>
    {
        public ServiceListPage()
        {
            InitializeComponent();
            NavigationPage.SetTitleView(this, new TitleView(AppResources.ServicesText));
            //ListView
            Lv_ServiceList.ItemTapped += (sender, e) =>
            {
                // Clearing the selection after each tap keeps the tapped row from staying
                // highlighted.
                Lv_ServiceList.SelectedItem = null;
            };

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing the old bindings first stops each later appearance from stacking a
            // duplicate binding set.
            this.ClearAllBindings();
            var set = this.CreateBindingSet<ServiceListPage, ServiceListViewModel>();
            set.Bind(Lv_ServiceList_Loader).For(v => v.IsVisible).To(vm => vm.IsLoading);
            set.Bind(Lv_ServiceList).For(v => v.IsEnabled).To(vm => vm.IsEnabled);
            set.Bind(Lv_ServiceList).For(v => v.ItemsSource).To(vm => vm.ListServiceCard);
            set.Bind(Lv_ServiceList_Behavior).For(v => v.Command).To(vm => vm.ItemSelectedCommand);
            set.Bind(LV_Result).For(v => v.IsVisible).To(vm => vm.ListServiceCard.Count).WithConversion("Translate", "InvisibiltyBasedOnArrayCount");
            set.Apply();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
