/*
 * Drives a contact page that shows one branch's details and its map location, lets the user pick
 * another branch from a drop-down list, and binds a message form to the view model. The
 * constructor fills in default branch details, and OnBranchItemSelectedAsync replaces them when a
 * row is tapped. phNumber and location hold the shown branch's phone and coordinates, which the
 * call and navigation buttons read. The map pin is a single shared instance that is moved rather
 * than recreated.
 */
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using SELRIREN.Behavior;
using SELRIREN.ViewModels;
using SELRIREN.Models;
using SELRIREN.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using SELRIREN.Resx;
using System.Net;

namespace SELRIREN.Views
{    
    public partial class ContactUsPage : MvxContentPage<ContactUsViewModel>
    {
        /// <summary>
        /// One pin reused for every branch; only its Position changes, so it must be cleared and
        /// re-added for the map to redraw it.
        /// </summary>
        private Pin pin;
        private string phNumber;
        private string location;

        public ContactUsPage()
        {
            InitializeComponent();
            // Each branch row is built by the nested template loader.
            BranchListView.ItemTemplate = new DataTemplate(new BranchItemTemplate().LoadDataTemplate);

            NavigationPage.SetTitleView(this, new TitleView(AppResources.ContactUsText));

            BranchDropDown.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // A non-zero height means the list is open, so a tap collapses it; otherwise
                    // the list is reloaded and expanded.
                    if (BranchListView.Bounds.Height > 0)
                        await SlideUpLayoutAsync();

                    else
                    {
                        BranchListView.ItemsSource = RENVOFENBranchItem.getAllRENVOFENBranches();
                        await SlideDownLayoutAsync();
                    }
                })
            });
            selectedBranchName.Text = AppResources.AbudhabiLabel;
            branchAddress.Text = AppResources.AbudhabiLabel;
            branchWorkingHours.Text = AppResources.WorkingHoursLabel;

            branchPhoneNo.Text = "+971(02)5550100";
            phNumber = "+971(02)5550100";
            location = "24.4618738, 54.3891703";

            // The pin is built below but only added to the map in OnAppearing.
            LocationMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(24.4618738, 54.3891703), Distance.FromMiles(15)));
            Position officePosition = new Position(24.4618738, 54.3891703);
            pin = new Xamarin.Forms.Maps.Pin()
            {
                Type = PinType.SavedPin,
                Position = officePosition,
                Label = AppResources.RENVOFENTitle,
                Address = AppResources.FederalGovernmentOfficeText
            };
            // Links the form's entries in the order name, email, phone, subject, body; the body
            // entry has no successor.
            TxtEntryName.NextEntry = TxtEntryEMailId;
            TxtEntryEMailId.NextEntry = TxtEntryPhoneNo;
            TxtEntryPhoneNo.NextEntry = TxtEntrySubject;
            TxtEntrySubject.NextEntry = TxtEntryBody;
        }

        async void OnBranchItemSelectedAsync(object sender, ItemTappedEventArgs args)
        {
            var branchItem = args.Item as RENVOFENBranchItem;
            if (branchItem == null)
                return;

            // Clears the row highlight so the list shows no lingering selection.
            BranchListView.SelectedItem = null;

            await SlideUpLayoutAsync();
            selectedBranchName.Text = branchItem.BranchName;
            branchAddress.Text = branchItem.BranchAddress;
            branchWorkingHours.Text = branchItem.WorkingPeriod;
            branchPhoneNo.Text = branchItem.MobNo;

            phNumber = branchItem.MobNo;
            // Kept as "lat, lon" text for openMap; for example, 24.5 and 54.4 become "24.5, 54.4".
            location = branchItem.Latitude.ToString() + ", " + branchItem.Longitude.ToString();

            Position position = new Position(branchItem.Latitude, branchItem.Longitude);
            pin.Position = position;

            LocationMap.Pins.Clear();
            LocationMap.Pins.Add(pin);
            LocationMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(15)));
        }

        async System.Threading.Tasks.Task SlideDownLayoutAsync()
        {
            // HeightRequest is set before animating so later layout passes keep the 420 height.
            BranchListView.HeightRequest = 420;
            await imgArrow.RotateTo(-180, 300);
            await BranchListView.LayoutTo(new Rectangle(BranchListView.Bounds.X, BranchListView.Bounds.Y,
                                                              BranchListView.Bounds.Width, 420), 400, Easing.CubicOut);

        }

        async System.Threading.Tasks.Task SlideUpLayoutAsync()
        {

            // Collapses to height 0 first, then pins HeightRequest at 0; that zero height is what
            // the tap handler tests to decide the list is closed.
            await BranchListView.LayoutTo(new Rectangle(BranchListView.Bounds.X, BranchListView.Bounds.Y,
                                                             BranchListView.Bounds.Width, 0), 400, Easing.CubicIn);
            BranchListView.HeightRequest = 0;
            await imgArrow.RotateTo(0, 200);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The pin is re-added on every appearance because it is not added in the constructor.
            LocationMap.Pins.Clear();
            LocationMap.Pins.Add(pin);
            //Binding context to Xaml controls
            this.ClearAllBindings();
            var selfBindingSet = this.CreateBindingSet<ContactUsPage, ContactUsViewModel>();

            selfBindingSet.Bind(ProgressLoader).For(v => v.IsVisible).To(vm => vm.IsLoading);

            selfBindingSet.Bind(TxtEntryName).For(v => v.Text).To(vm => vm.Name);
            selfBindingSet.Bind(TxtEntryEMailId).For(v => v.Text).To(vm => vm.EmailId);
            selfBindingSet.Bind(TxtEntryPhoneNo).For(v => v.Text).To(vm => vm.PhoneNumber);
            selfBindingSet.Bind(TxtEntrySubject).For(v => v.Text).To(vm => vm.Subject);
            selfBindingSet.Bind(TxtEntryBody).For(v => v.Text).To(vm => vm.Body);


            selfBindingSet.Bind(Btn_SendMail).For(v => v.Command).To(vm => vm.SendEmailCommand);
            selfBindingSet.Bind(form).For(v => v.IsValid).To(vm => vm.IsValidated);

            selfBindingSet.Apply();
        }

        private void OpenCall(string text)
        {
            Device.OpenUri(new Uri(text));
        }
        void openMap(string loc)
        {
            // UrlEncode turns "24.5, 54.4" into "24.5%2C+54.4" before it goes into the query
            // string.
            Device.OpenUri(new Uri($"http://maps.google.com/maps?q={WebUtility.UrlEncode(loc)}"));
        }
        void Call_Clicked(System.Object sender, System.EventArgs e)
        {
            // Uses the default number until a branch is tapped, then that branch's MobNo.
            OpenCall("tel:" + phNumber);
        }
        void Navigation_Clicked(System.Object sender, System.EventArgs e)
        {
            openMap(location);
        }
    }
}
