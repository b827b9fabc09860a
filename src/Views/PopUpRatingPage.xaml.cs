/*
 * Shows a rating pop-up bound to a new RatingViewModel: the radio group's selection is written
 * back to Rate, the send button runs SendRateCommand, and the loader's visibility follows
 * IsLoading.
 */
using SELRIREN.Services.Common;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    public partial class PopUpRatingPage : ContentPage
    {
        public PopUpRatingPage()
        {
            InitializeComponent();
            this.BindingContext = new RatingViewModel();
            this.FG_Rate.SetBinding(Plugin.InputKit.Shared.Controls.RadioButtonGroupView.SelectedItemProperty, "Rate", BindingMode.TwoWay);
            this.Btn_SendRate.SetBinding(Button.CommandProperty, "SendRateCommand");
            this.ProgressLoader.SetBinding(IsVisibleProperty, "IsLoading", BindingMode.TwoWay);
            // Tapping either rating area closes this pop-up, the same as the close button, without
            // awaiting the pop.
            this.Rating_Area1.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() =>  { PopUpPageService.Instance.PopModalAsync(this); }) });
            this.Rating_Area2.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => { PopUpPageService.Instance.PopModalAsync(this); }) });
        }

        private void OnClose_Clicked(object sender, System.EventArgs e)
        {
            PopUpPageService.Instance.PopModalAsync(this);
        }
    }
}
