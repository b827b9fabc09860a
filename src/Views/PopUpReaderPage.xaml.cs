/*
 * Shows a modal reader page that binds a news or events item depending on the section title, and
 * closes itself through the shared popup service.
 */
namespace SELRIREN.Views {
    using System;
    
    
    /// <summary>
    ///Class PopUpReaderPage.
    ///</summary>
    public partial class PopUpReaderPage : global::Xamarin.Forms.ContentPage {
        
        public PopUpReaderPage(string title, object listItem) {
            this.InitializeComponent();
            // A null or unrecognised title leaves BindingContext untouched after
            // InitializeComponent.
            if ((title != null)) {
                if ((title == "News")) {
                    // The "as" cast yields null when listItem is another type, leaving the page
                    // unbound.
                    this.BindingContext = (listItem as global::SELRIREN.Models.NewsItem);
                    return;
                }
                if ((title == "Events")) {
                    this.BindingContext = (listItem as global::SELRIREN.Models.EventsItem);
                    return;
                }
                // Gallery and Publications return without binding listItem, so the page stays
                // unbound for them.
                if ((title == "Gallery")) {
                    return;
                }
                if ((title == "Publications")) {
                    return;
                }
            }
        }
        
        private async void OnClose_Clicked(object sender, EventArgs e) {
            // Hands this page to the shared popup service to be removed as a modal.
            global::SELRIREN.Services.Common.PopUpPageService.Instance.PopModalAsync(this);
        }
    }
}
