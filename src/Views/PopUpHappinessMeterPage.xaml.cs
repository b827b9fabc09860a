/*
 * Shows a modal page whose web view hosts a feedback widget, with the widget's language set from
 * the app culture. The constructor builds the page markup, loads it into the hybrid web view, and
 * registers a script callback that closes the modal when the widget reports it has finished. A
 * progress loader stays visible until the web view finishes navigating. Tapping either meter area
 * or the close button dismisses the page the same way, through the shared popup service.
 */
using System;
using Xamarin.Forms;
using SELRIREN.Services.Common;
using SELRIREN.Helpers;
using SELRIREN.Resx;


namespace SELRIREN.Views
{
    public partial class PopUpHappinessMeterPage : ContentPage
    {
        /// <summary>
        /// Matches the name of the JavaScript function that the widget markup uses as its finish
        /// handler.
        /// </summary>
        const string FinishCallback = "onFinished";
        public PopUpHappinessMeterPage()
        {
            InitializeComponent();

            // Picks the widget language code, "ar" or "en", which is inserted into the markup's
            // data-language attribute.
            if (CultureSettings.IsArabic)
            {
                // The generated HTML markup itself is assigned to Uri, not an address.
                this.HybridWebView.Uri = getJavaScriptEnabledDom("ar");
            }
            else
            {
                this.HybridWebView.Uri = getJavaScriptEnabledDom("en");
            }

            // Reached when the page calls invokeCSharpAction; the status data is ignored, and the
            // pop runs on the UI thread because page navigation must happen there.
            this.HybridWebView.JSCallBack(data =>
            {
                Device.InvokeOnMainThreadAsync(() =>
                {
                    PopUpPageService.Instance.PopModalAsync(this);
                });
            });
            // Hides the loader once the page has loaded, so it covers the time the remote widget
            // scripts take to arrive.
            this.HybridWebView.Navigated(data =>
            {
                ProgressLoader.IsVisible = false;
            });

            // Both meter areas close the popup on tap, giving the user a way out besides the close
            // button.
            Meter_Area1.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => PopUpPageService.Instance.PopModalAsync(this))
            });
            Meter_Area2.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => PopUpPageService.Instance.PopModalAsync(this))
            });
        }
        /// <summary>
        /// Close button handler; dismisses the modal through the same service call as the other
        /// exit paths.
        /// </summary>
        void OnClose_Clicked(object sender, EventArgs e)
        {
            PopUpPageService.Instance.PopModalAsync(this);
        }

        /// <summary>
        /// The widget runs in click mode, tied to the hidden button, which showMeter clicks to open
        /// it. Its finish hook calls onFinished, which passes textStatus to invokeCSharpAction, the
        /// bridge into the JSCallBack handler. The culture argument is concatenated straight into
        /// the data-language attribute.
        /// </summary>
        string getJavaScriptEnabledDom(string culture)
        {
            return @"<!DOCTYPE html>
                 <html>
                    <head>
                     <meta charset='utf-8'>
                     <meta name='viewport' content='width=device-width, initial-scale=1.0, shrink-to-fit=no'>     
                     <link rel='stylesheet' href='https://stackpath.bootstrapcdn.com/bootstrap/4.3.1/css/bootstrap.min.css' integrity='sha384-ggOyR0iXCbMQv3Xipma34MD+dH/1fQ784/j6cY/iJTQUOhcWr7x9JvoRxT2MZw1T' crossorigin='anonymous'>            
                    </head>            
                    <body style='background-color:#e1b55c'>
                    <script type='text/javascript' src='https://code.jquery.com/jquery-3.4.1.min.js'></script>
                    <script type='text/javascript'>
                       function showMeter()
                        {
                           $('#happinessMeterWidgetButton').click();
                        }
                       function onFinished(textStatus)
                        {
                            invokeCSharpAction(textStatus);
                        }
                    </script>
                    <script type='text/javascript' id='happiness-meter-widget-web-script'
                        async
                        src='https://happinessmeter.gov.ae/webwidget/web.js'
                        data-container-id='happiness-meter-widget-container'
                        data-language='" + culture + @"' data-key='YOUR_HAPPINESS_METER_KEY'
                        data-on-finish='onFinished(textStatus)'
                        data-entity-sequence-id='YOUR_ENTITY_SEQUENCE_ID'
                        data-customer-id='0'
                        data-email='happinessmeter@happinessmeter.gov.ae'
                        data-phone='+971000000000'
                        data-transaction-id='0'
                        data-emirates-id='0'
                        data-version='latest'
                        data-delay='0'
                        data-mode='click'
                        data-mode-click-id='happinessMeterWidgetButton'
                        data-css-url='https://happinessmeter.gov.ae/webwidget/web.css'>
                    </script>                    
                    <button id='happinessMeterWidgetButton' style='display:none;'></button>
                   </body>
                 </html>";
        }
    }
}
