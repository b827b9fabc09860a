/*
 * Builds a XAML-defined page and puts a custom title view into its navigation bar.
 */
using Xamarin.Forms;

using SELRIREN.Resx;
using Xamarin.Forms.PlatformConfiguration;
using SELRIREN.Controls;

namespace SELRIREN.Views
{
    public partial class OurPartnersPage : ContentPage
    {
        public OurPartnersPage()
        {
            InitializeComponent();
            // Swaps the plain navigation title for a TitleView control showing the resource label.
            NavigationPage.SetTitleView(this, new TitleView(AppResources.OurPartnersLabel));



        }
    }
}
