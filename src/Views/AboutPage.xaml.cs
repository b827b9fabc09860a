/*
 * Shows the About list as a page whose rows open detail pages. The constructor fills the list once
 * from AboutUs.getAllAboutUs() and handles taps itself, choosing a page by the tapped row's Id.
 * OnAppearing rebinds the list behavior's command to the view model each time the page shows.
 */
using FFImageLoading.Forms;
using MvvmCross.Binding.BindingContext;
using SELRIREN.Behavior;
using SELRIREN.Controls;
using SELRIREN.Models;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : MvvmCross.Forms.Views.MvxContentPage<AboutViewModel>
    {
        public AboutPage()
        {
            InitializeComponent();
            NavigationPage.SetTitleView(this, new TitleView(AppResources.AboutUSText));


            Lv_AboutUs.ItemsSource = AboutUs.getAllAboutUs();
            Lv_AboutUs.ItemTapped += (sender, e) =>
            {
                // Clearing the selection removes the row highlight, so the same row can be tapped
                // again.
                Lv_AboutUs.SelectedItem = null;
                var item = e.Item as AboutUs;

                // Ids 1 to 4 and 6 open a page; any other Id, such as 5, does nothing.
                switch (item.Id)
                {
                    case 1:
                        Navigation.PushAsync(new AboutRENVOFENPage());
                        break;

                    case 2:
                        Navigation.PushAsync(new VisionMissionPage());
                        break;

                    case 3:
                        Navigation.PushAsync(new DirectorGeneralPage());
                        break;

                    case 4:
                        Navigation.PushAsync(new BoardDirectors());
                        break; 

                    case 6:
                        Navigation.PushAsync(new OurPartnersPage());
                        break;   
               }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs on every return to the page, so old bindings are cleared first to
            // keep repeated visits from stacking them.
            this.ClearAllBindings();
            var set = this.CreateBindingSet<AboutPage, AboutViewModel>();

            // The target is named by the string "Command"; nothing is bound until Apply runs.
            set.Bind(Lv_AboutUs_Behavior).For("Command").To(vm => vm.ItemSelectedCommand);

            set.Apply();
        }
    }
}
