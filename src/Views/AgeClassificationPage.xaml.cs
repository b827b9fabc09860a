/*
 * Shows the age classification menu and opens a guideline web page in a pop-up when the item with
 * Id 1 is tapped. The constructor wires the tap handler once, while OnAppearing rebuilds the
 * list's bindings to the view model every time the page is shown.
 */
using System;
using System.Linq;
using MvvmCross.Forms.Views;
using MvvmCross.Binding.BindingContext;
using SELRIREN.Models;
using SELRIREN.Services.Common;
using SELRIREN.Animations;
using Enums = SELRIREN.Constants.Enums;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using SELRIREN.ViewModels;
using SELRIREN.Controls;
using SELRIREN.Helpers;

namespace SELRIREN.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class AgeClassificationPage : MvxContentPage<AgeClassificationViewModel>
	{
		public AgeClassificationPage ()
		{
			InitializeComponent ();

			#region Title view

			NavigationPage.SetTitleView(this, new TitleView(Resx.AppResources.AgeClassificationText));

			#endregion

			#region ListView Events

			Lv_AgeClassification.ItemTapped += async (sender, e) =>
			{
				// Clearing the selection lets the same row be tapped again and keeps the highlight
				// from persisting.
				Lv_AgeClassification.SelectedItem = null;
				var selectitem = (e.Item as Models.MenuItem);
  
               switch (selectitem.Id)
                {
                    case 1:
                        {
                            string aesPreparednessOfGuidelinesWebsite = "http://guidelines.example/preparedness/en";
							// Any device culture name containing "ar" switches to the Arabic page
							// address.
							if (CultureSettings.DeviceCulture.Contains("ar"))
							{
								aesPreparednessOfGuidelinesWebsite = "http://guidelines.example/preparedness/ar";
							}

							// The pop-up opens over 100 and closes over 300, centered in both
							// directions.
							var moveAnimation = new MoveAnimation();
							moveAnimation.PositionIn = Enums.MoveAnimationOptions.Center;
							moveAnimation.PositionOut = Enums.MoveAnimationOptions.Center;
							moveAnimation.DurationIn = 100;
							moveAnimation.DurationOut = 300;
							moveAnimation.ScaleIn = 0;
							moveAnimation.ScaleOut = 0;

							PopUpPageService.Instance.PushModalAsync(new PopUpWVPage(aesPreparednessOfGuidelinesWebsite), moveAnimation);
                        }
                        break;
                    default:
                        {
                            break;
                        }
                }
            };

            #endregion
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Clearing first stops bindings from piling up when the page appears more than once.
			this.ClearAllBindings();
			var set = this.CreateBindingSet<AgeClassificationPage, AgeClassificationViewModel>();

			set.Bind(Lv_AgeClassification).For(v => v.ItemsSource).To(vm => vm.ListAgeMenus);
			// The tap handler above still runs alongside this command binding.
			set.Bind(Lv_AgeClassification_Command).For(v => v.Command).To(vm => vm.ItemSelectedCommand);

			set.Apply();
		}

		protected override void OnDisappearing()
		{
			// Only the base behaviour runs, and bindings stay in place until the next OnAppearing
			// clears them.
			base.OnDisappearing();
		}
	}
}
