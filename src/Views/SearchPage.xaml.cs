/*
 * Shows a search page whose navigation bar is hidden and whose layout direction follows the device
 * culture. On each appearance it rebuilds its bindings: text from both search bars goes to the
 * view model's QueryText and text-changed command, while the view model's result list fills the
 * list view. The result count, passed through a converter, sets whether the list and a separate
 * result element are visible. The close icon pops the page off the navigation stack.
 */
using System;
using System.Linq;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Views;
using SELRIREN.Behavior;
using SELRIREN.Helpers;
using SELRIREN.Models;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : MvxContentPage<SearchViewModel>
    {
        public SearchPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Contains matches "ar" anywhere in the culture string, so any culture name holding
            // those letters gets end alignment and the forward close icon.
            if (CultureSettings.DeviceCulture.Contains("ar"))
            {
                SB_iOS.HorizontalTextAlignment =  TextAlignment.End;
                SB_Android.HorizontalTextAlignment = TextAlignment.End;
                CloseIcon.Source = "close_forward_icon.png";
            }
            else
            {
                SB_iOS.HorizontalTextAlignment = TextAlignment.Start;
                SB_Android.HorizontalTextAlignment = TextAlignment.Start;
                CloseIcon.Source = "close_back_icon.png";
            }
        }

        async void OnClose_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            SB_iOS.Focus();
            SB_Android.Focus();
            // OnAppearing runs every time the page shows, so old bindings are cleared first and
            // each appearance starts from a fresh set.
            this.ClearAllBindings();
            var set = this.CreateBindingSet<SearchPage, SearchViewModel>();
            set.Bind(LV_Search).For(v => v.ItemsSource).To(vm => vm.ListSearchResult);
            set.Bind(SB_iOS).For(v => v.Text).To(vm => vm.QueryText);
            set.Bind(SB_Android).For(v => v.Text).To(vm => vm.QueryText);
            set.Bind(SB_iOS_TextChangedCommand).For(v => v.Command).To(vm => vm.SearchTextChangedCommand);
            set.Bind(SB_Android_TextChangedCommand).For(v => v.Command).To(vm => vm.SearchTextChangedCommand);
            set.Bind(LV_Search_ItemSelectedCommand).For(v => v.Command).To(vm => vm.ItemSelectedCommand);
            // Both visibilities come from the same count and converter, told apart only by the
            // parameter string.
            set.Bind(LV_Search).For(v => v.IsVisible).To(vm => vm.ListSearchResult.Count).WithConversion("Translate", "VisibiltyBasedOnArrayCount");
            set.Bind(LV_Search_Result).For(v => v.IsVisible).To(vm => vm.ListSearchResult.Count).WithConversion("Translate", "InvisibiltyBasedOnArrayCount");
            // The bindings take effect only when Apply is called.
            set.Apply();
        }
    }
}
