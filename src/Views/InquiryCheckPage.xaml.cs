/*
 * Sets up an inquiry page with three mode buttons that switch the search between media licenses,
 * media content and book permits. Each button marks itself with full opacity, relabels the search
 * field, clears its text and the shown results, and stores a mode key in the search button's
 * command parameter. The bound search command receives that key. Bindings to the view model are
 * rebuilt each time the page appears, and scrolling slides the tab bar out of view.
 */
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Views;
using MvvmCross.Plugin.Messenger;
using Xamarin.Essentials;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using SELRIREN.Controls;
using SELRIREN.Helpers;
using Plugin.Settings.Abstractions;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InquiryCheckPage : MvxContentPage<InquiryCheckViewModel>
    {
        public InquiryCheckPage()
        {
            InitializeComponent();

            NavigationPage.SetTitleView(this,new TitleView(AppResources.InquiryCheckText));

            Btn_ML.Clicked += (object sender, EventArgs e) =>
            {
                // The active mode gets full opacity and the other two get half, so all three
                // handlers must set every button to keep one looking selected.
                Btn_ML.Opacity = 1;
                Btn_MC.Opacity = 0.5;
                Btn_Book.Opacity = 0.5;

                LblLicenseTitle.Text = AppResources.InquiryMediaLicenseLabel;
                TxtEntrySearchText.Placeholder = AppResources.InquiryMediaLicensePlaceHolderText;
                TxtEntrySearchText.Text = "";
                // "ML" reaches SearchCommand as its parameter when the image button is tapped,
                // which tells the view model which kind of number to look up.
                ImgBtnSearch.CommandParameter = "ML";
                // Clearing ItemSource stops results from the previous mode staying on screen.
                ML_Container.ItemSource = null;
               
            };

            Btn_MC.Clicked += (object sender, EventArgs e) =>
            {
                Btn_ML.Opacity = 0.5;
                Btn_MC.Opacity = 1;
                Btn_Book.Opacity=0.5;

                LblLicenseTitle.Text =  AppResources.InquiryMediaContentLabel;
                // Media content uses a literal pattern as its placeholder rather than a resource
                // string.
                TxtEntrySearchText.Placeholder = "MC - XX - XX - XXXX";
                TxtEntrySearchText.Text = "";
                ImgBtnSearch.CommandParameter = "MC";
                ML_Container.ItemSource = null;
                
            };

            Btn_Book.Clicked += (object sender, EventArgs e) =>
            {
                Btn_ML.Opacity = 0.5;
                Btn_MC.Opacity = 0.5;
                Btn_Book.Opacity = 1;


                LblLicenseTitle.Text = AppResources.InquiryBooksPermitLabel;
                TxtEntrySearchText.Placeholder = AppResources.InquiryBooksPermitPlaceHolderText;
                TxtEntrySearchText.Text = "";
                ImgBtnSearch.CommandParameter = "BOOKS_PERMIT";
                ML_Container.ItemSource = null;
            };

        }

        async void OnScrolledAsync(object sender, ScrolledEventArgs e)
        {
            // Any scroll past 1 unit moves the tab bar 100 units up over 200 ms, and a scroll back
            // to the top slides it back to 0.
            if (e.ScrollY > 1)
            {
                await TabBarLayout.TranslateTo(0, -100, 200);
            }
            else
            {
                await TabBarLayout.TranslateTo(0, 0, 200);
            }
        }

        #region Overriden Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();

            //Bindings for properties and commands 
            this.ClearAllBindings();
            // Bindings are cleared before they are rebuilt so that repeated appearances do not
            // stack duplicate bindings.
            var bindingSet = this.CreateBindingSet<InquiryCheckPage, InquiryCheckViewModel>();

            bindingSet.Bind(TxtEntrySearchText).For(v => v.Text).To(vm => vm.LicenseNumber);
            bindingSet.Bind(ImgBtnSearch).For(v => v.Command).To(vm => vm.SearchCommand);
            bindingSet.Bind(ML_Container_Loader).For(v => v.IsVisible).To(vm => vm.IsLoading);
            bindingSet.Bind(ML_Container).For(v => v.ItemSource).To(vm => vm.MediaLicense);
            // The results area's visibility comes from MediaLicense through the Translate
            // converter with the parameter VisibiltyBasedOnNull.
            bindingSet.Bind(Search_Result).For(v => v.IsVisible).To(vm => vm.MediaLicense).WithConversion("Translate", "VisibiltyBasedOnNull");

            // None of the bindings above take effect until Apply runs.
            bindingSet.Apply();

        }
        #endregion
    }
}
