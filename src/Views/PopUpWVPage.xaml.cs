/*
 * Shows a web view loaded from the given source, with a progress loader that is visible while a
 * page loads and hidden once it has loaded. The close button and the page disappearing both remove
 * the page through the shared PopUpPageService instance.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELRIREN.Services.Common;
namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpWVPage : ContentPage
    {
        
        [Obsolete]
        public PopUpWVPage(string src)
        {

            InitializeComponent();

            WVContent.Source = src;
            WVContent.Navigating += WVContent_Navigating;
            WVContent.Navigated += WVContent_Navigated;
        }  
        /// <summary>  
        /// Webview navigating event  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="e"></param>  
        private void WVContent_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Navigating fires before each load, including links followed inside the view, so the
            // loader comes back for every navigation.
            ProgressLoader.IsVisible = true;
        }

        private void WVContent_Navigated(object sender, WebNavigatedEventArgs e)
        {
            ProgressLoader.IsVisible = false;
        }

        private void OnClose_Clicked(object sender, EventArgs e)
        {
            PopUpPageService.Instance.PopModalAsync(this);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Popping here as well covers the page disappearing by some route other than the close
            // button.
            PopUpPageService.Instance.PopModalAsync(this);
        }

    }
}
