/*
 * Shows a modal list of years, and tapping one publishes a YearMessage carrying the parsed year
 * and the popUpFor tag through the MvvmCross messenger. The list then slides off-screen and the
 * modal closes. Tapping either surrounding area, or the close handler, closes it without
 * publishing.
 */
using System;
using MvvmCross;
using SELRIREN.Messenger;
using SELRIREN.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELRIREN.Helpers;
using SELRIREN.Resx;
using SELRIREN.Services.Common;
using Plugin.Multilingual;
using MvvmCross.Plugin.Messenger;
using SELRIREN.Controls;

namespace SELRIREN.Views
{
    public partial class YearFilterPage : ContentPage
    {
        public YearFilterPage(string popUpFor)
        {
            InitializeComponent();

            Lv_Filter.ItemsSource = YearFilterItem.getAllYears();

            Lv_Filter.ItemTapped += async (sender, e) =>
            {
                // Clearing the selection keeps the tapped row from staying highlighted.
                Lv_Filter.SelectedItem = null;

                var item = (e.Item as YearFilterItem);
                // Int32.Parse throws unless Year is a whole number; "2020" becomes 2020.
                var yearMessage = new YearMessage(this, Int32.Parse(item.Year) , popUpFor);
                var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                messenger.Publish(yearMessage);

                // Arabic layouts slide the list left (negative x), others right; the extra 20
                // units carry it past the edge.
                if (CultureSettings.IsArabic)
                {
                    await Lv_Filter.TranslateTo(-Lv_Filter.Width - 20, 0, 300, Easing.Linear);
                }
                else {
                    await Lv_Filter.TranslateTo(Lv_Filter.Width + 20, 0, 300, Easing.Linear);
                }

                PopUpPageService.Instance.PopModalAsync(this);

            };

            // Both outside-area gestures share this one close command.
            var cummandOut = new Command(() => { PopUpPageService.Instance.PopModalAsync(this); });

            var tapGestureOut1 = new TapGestureRecognizer() { Command = cummandOut };
            var tapGestureOut2 = new TapGestureRecognizer() { Command = cummandOut };

            Lv_Filter_Area1.GestureRecognizers.Add(tapGestureOut1);
            Lv_Filter_Area2.GestureRecognizers.Add(tapGestureOut2);
        }

        void OnClose_ClickedAsync(object sender, EventArgs e)
        {
            PopUpPageService.Instance.PopModalAsync(this);
        }
    }
}
