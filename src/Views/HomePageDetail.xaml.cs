/*
 * Code-behind for the home detail page: the constructor fills in item templates and wires the taps
 * that stay inside the view, and OnAppearing binds every other control to the view model through
 * one MvvmCross binding set. Most menu controls share the view model's MenuTappedCommand, and the
 * reload buttons share its RefreshCommand. OnScrolledAsync slides the bottom menu out of the way
 * near the end of the scroll content. The bindings are rebuilt on each appearance, so clearing
 * them first keeps them from piling up.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SELRIREN;
using SELRIREN.ViewModels;
using SELRIREN.Models;
using SELRIREN.Animations;
using SELRIREN.Constants.Enums;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Forms.Views;
using MvvmCross.Forms.Presenters.Attributes;
using SELRIREN.Services.Common;
using SELRIREN.Controls;

namespace SELRIREN.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, Position = MasterDetailPosition.Detail, NoHistory = true, Title = "Home Page")]
	public partial class HomePageDetail : MvxContentPage<HomeDetailsViewModel>
	{
		public HomePageDetail()
		{
			// This must run first, because the named controls used below only exist once the XAML
			// has loaded.
			InitializeComponent();
			LV_News.ItemTemplate = new DataTemplate(LoadDataTemplate);
			cvSlider.ItemTemplate = CreateSliderItemTemplate();

			E_Service.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					E_Service_Clicked();
				})
			});

			// The pop-up grows from scale 0 at the centre over 100 ms and shrinks back to 0 over
			// 300 ms when closed.
			ImgBtn_HappinessMenu.Clicked += async delegate
			{
				MoveAnimation animationOptions = new MoveAnimation();
				animationOptions.PositionIn = MoveAnimationOptions.Center;
				animationOptions.PositionOut = MoveAnimationOptions.Center;
				animationOptions.DurationIn = 100;
				animationOptions.DurationOut = 300;
				animationOptions.ScaleIn = 0;
				animationOptions.ScaleOut = 0;

				PopUpPageService.Instance.PushModalAsync(new PopUpHappinessMeterPage(), animationOptions);
			};

			NotificationMenu.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					// The bell grows from half its size back to full size with a spring easing,
					// over 500 ms at 16 ms frames.
					var animation = new Animation(v => NotificationMenu.Scale = v, 0.5, 1, Easing.SpringOut);
					animation.Commit(NotificationMenu, "Loop", 16, 500);
				})
			});
		}

		private async void OnScrolledAsync(object sender, ScrolledEventArgs e)
		{
			var scrollView = sender as ScrollView;
			// This is the furthest offset the view can scroll to, since it is the content height
			// minus the visible height.
			var scrollBottomSpace = scrollView.ContentSize.Height - scrollView.Height;
			var bottomMenuHeight = BottomMenuView.Bounds.Height;

			// The menu stays shown while more than its own height of scroll room is left below the
			// current offset. For example, content 2000 and view 800 give 1200. With a menu 60
			// high, ScrollY 1100 keeps it shown (1200 > 1160), and ScrollY 1150 slides it down
			// (1200 > 1210 is false).
			if ((scrollBottomSpace > e.ScrollY + bottomMenuHeight))
			{
				await this.BottomMenuView.TranslateTo(0, 0, 200, null);
			}

			else
			{
				// Moves the menu 60 units down over 200 ms. Calling TranslateTo(0, 0) above puts
				// it back.
				await this.BottomMenuView.TranslateTo(0, 60, 200, null);
			}
		}

		private void E_Service_Clicked()
		{
			Device.OpenUri(new Uri(string.Format("https://portal.example")));
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// OnAppearing runs on every return to the page, so the old bindings are dropped first
			// to avoid binding each control twice.
			this.ClearAllBindings();

			var set = this.CreateBindingSet<HomePageDetail, HomeDetailsViewModel>();

			set.Bind(RMMediaContentServiceCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);

			set.Bind(RMMediaLicenseServiceCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);

			set.Bind(MediaCenterCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);

			set.Bind(OpenDataCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);

			set.Bind(CV_ContainerCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);

			set.Bind(cvSlider).For(v => v.ItemsSource).To(vm => vm.ListEvents);
			set.Bind(cvSlider).For(v => v.Position).To(vm => vm.CVPosition);

			set.Bind(Btn_News_Read_More).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(LV_News).For(v => v.ItemsSource).To(vm => vm.ListNews);
			set.Bind(LV_News_Loader).For(v => v.IsVisible).To(vm => vm.IsLoading);
			set.Bind(GalleryMenu).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(ChatMenu).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(SocialMediaMenu).For(v => v.Command).To(vm => vm.MenuTappedCommand);

			set.Bind(NotificationMenuCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);

			//AboutUs part
			set.Bind(AboutUsCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(NetworkContainer).For(v => v.IsVisible).To(vm => vm.IsShowWaiting);
			//AboutUs part

			//search part
			set.Bind(ImgBtn_SearchMenu).For(v => v.Command).To(vm => vm.MenuTappedCommand);

			//QuickLinks

			set.Bind(InquiryCheckCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(EParticipationCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(ContactUsCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(AgeClassificationCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(ElectronicsMediaSystemCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(IGCCCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(AccreditionOfCorrespondentsCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);
			set.Bind(IssuenceOfFilmingCommand).For(v => v.Command).To(vm => vm.MenuTappedCommand);

			set.Bind(ImgBtn_News_Reload).For(v => v.Command).To(vm => vm.RefreshCommand);
			// The reload buttons, the slider and the news list all take visibility from a list's
			// Count through the same Translate converter. The reload buttons pass one parameter
			// and the lists pass another.
			set.Bind(ImgBtn_News_Reload).For(v => v.IsVisible).To(vm => vm.ListNews.Count).WithConversion("Translate", "InvisibiltyBasedOnArrayCount");

			set.Bind(ImgBtn_Events_Reload).For(v => v.Command).To(vm => vm.RefreshCommand);
			set.Bind(ImgBtn_Events_Reload).For(v => v.IsVisible).To(vm => vm.ListEvents.Count).WithConversion("Translate", "InvisibiltyBasedOnArrayCount");

			set.Bind(cvSlider).For(v => v.IsVisible).To(vm => vm.ListEvents.Count).WithConversion("Translate", "VisibiltyBasedOnArrayCount");

			set.Bind(LV_News).For(v => v.IsVisible).To(vm => vm.ListNews.Count).WithConversion("Translate", "VisibiltyBasedOnArrayCount");

			// None of the bindings declared above take effect until the set is applied.
			set.Apply();
		}

		protected override void OnDisappearing()
		{
			// Bindings are left in place here and are cleared at the next OnAppearing.
			base.OnDisappearing();
		}
	}
}
