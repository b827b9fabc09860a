/*
 * Sets up a page bound to its view model with a localized title view, then picks Arabic or default
 * files for its two images from the device culture.
 */
using System;
using MvvmCross.Forms.Views;
using SELRIREN.Controls;
using SELRIREN.Helpers;
using SELRIREN.Resx;
using SELRIREN.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaqElectronicMediaSystemPage : MvxContentPage<FaqElectronicMediaSystemViewModel>
    {
        public FaqElectronicMediaSystemPage()
        {
            // Must run first, because Image1 and Image2 are only created by this call.
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetTitleView(this, new TitleView(AppResources.FaqElectronicMediaSystemText));
            // This is a substring match on the culture name.
            if (CultureSettings.DeviceCulture.Contains("ar")) {
                Image1.Source = "faqemsimg1ar.jpg";
                Image2.Source = "faqemsimg2ar.jpg";
            } 
            else {
                Image1.Source = "faqemsimg1.jpg";
				Image2.Source = "faqemsimg2.jpg";
            }
        }
    }
}
