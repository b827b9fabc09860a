/*
 * Android service that shows a Forms page as a popup inside a native Dialog instead of through
 * Forms navigation. A push lays the page out at the main page's size, gives a page with no set
 * background a semi-transparent black one, gets or builds its Android renderer, and puts that view
 * into a new full-width Dialog with a transparent window. The newest Dialog is held in one static
 * field, so a pop hides and dismisses the one shown last. A second push before a pop replaces that
 * reference, and a later pop closes only the newer dialog. Content pages take their window
 * animation from the MoveAnimation position and hide the system bars; carousel pages always slide
 * in from the bottom.
 */
using System;
using Android.App;
using SELRIREN.Animations;
using SELRIREN.Interface.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using MoveAnimation = SELRIREN.Animations.MoveAnimation;

[assembly: Xamarin.Forms.Dependency(typeof(SELRIREN.Droid.Helpers.PopUpPageService_Android))]
namespace SELRIREN.Droid.Helpers
{
    public class PopUpPageService_Android : IPopUpPageService
    {
        public static Activity Activity { get; set; }

        private static Dialog _dialog;
        /// <summary>
        /// Set by every push before InitPage runs; the content-page InitPage reads its PositionIn
        /// to choose the window animation.
        /// </summary>
        MoveAnimation _moveAnimation;

        /// <summary>
        /// Closes the dialog from the most recent push, whatever page is passed.
        /// </summary>
        public async void PopModalAsync(ContentPage page = null)
        {

            _dialog.Hide();
            _dialog.Dismiss();

        }

        public void PopCarouselModalAsync(CarouselPage page = null)
        {
            _dialog.Hide();
            _dialog.Dismiss();
        }

        /// <summary>
        /// Without an animation a new MoveAnimation is used, and its default PositionIn decides the
        /// window animation.
        /// </summary>
        public async void PushModalAsync(ContentPage page, MoveAnimation animation = null)
        {
            if (animation != null)
            {
                _moveAnimation = animation;
            }
            else
            {
                _moveAnimation = new MoveAnimation();
            }

            InitPage(page);
        }

        public void PushCarouselModalAsync(CarouselPage page, MoveAnimation animation = null)
        {
            if (animation != null)
            {
                _moveAnimation = animation;
            }
            else
            {
                _moveAnimation = new MoveAnimation();
            }

            InitPage(page);
        }

     

        /// <summary>
        /// Setting Parent to the main page and laying the page out at the main page's width and
        /// height gives it a size before its renderer is built, since it never goes onto a Forms
        /// navigation stack.
        /// </summary>
        private void InitPage(ContentPage page)
        {
            // A null page does nothing, and any dialog already showing stays in place.
            if (page != null)
            {
                // Initialize
                // Layout Manager
                page.Parent = Xamarin.Forms.Application.Current.MainPage;
                page.Layout(new Rectangle(0, 0, Xamarin.Forms.Application.Current.MainPage.Width, Xamarin.Forms.Application.Current.MainPage.Height));



                // Only a page whose background was never set gets the half-transparent black
                // overlay; a colour that was set explicitly is kept.
                if (page.BackgroundColor.Equals(Xamarin.Forms.Color.Default))
                {
                    page.BackgroundColor = Xamarin.Forms.Color.FromHex("#80000000");
                }

                var renderer = page.GetOrCreateRenderer();
                var view = renderer.View;

                _dialog = new Dialog(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
                // The no-title feature must be requested before SetContentView, or Android throws.
                _dialog.RequestWindowFeature((int)Android.Views.WindowFeatures.NoTitle);
                _dialog.SetCancelable(true);
                _dialog.SetContentView(view);

                //Default Animation
                if (_moveAnimation.PositionIn == SELRIREN.Constants.Enums.MoveAnimationOptions.Bottom)
                {
                    // WindowAnimations takes a style resource id. Bottom slides the window in
                    // from the bottom edge, and every other position takes the dialog's zoom from
                    // the centre. Both are the platform's own styles, whose ids are fixed.
                    _dialog.Window.Attributes.WindowAnimations = Android.Resource.Style.AnimationInputMethod;

                }
                else
                {
                    _dialog.Window.Attributes.WindowAnimations = Android.Resource.Style.AnimationDialog;
                }



                var window = _dialog.Window;
                // MatchParent width and WrapContent height make the window span the screen's width
                // and only as tall as its content.
                window.SetLayout(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);

                // A transparent window background lets the page's own background show instead of
                // the dialog's default frame.
                window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));

                // The current visibility flags are read first and ORed, so earlier settings are
                // kept. The added flags hide the navigation and status bars and dim the system UI
                // while the dialog is up.
                int flags = (int)window.DecorView.WindowSystemUiVisibility;
                // Add Flag for Hide Navigation Bar
                flags |= (int)Android.Views.SystemUiFlags.HideNavigation;
                // And Flag for Immersive Mode
                flags |= (int)Android.Views.SystemUiFlags.Immersive;
                flags |= (int)Android.Views.SystemUiFlags.Fullscreen;
                flags |= (int)Android.Views.SystemUiFlags.LowProfile;

                window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)flags;

                _dialog.Show();
            }
        }

        /// <summary>
        /// Carousel variant: the same setup, except that it always uses the bottom slide animation,
        /// clears the dimming behind the window and adds no system UI flags.
        /// </summary>
        private void InitPage(CarouselPage page)
        {
            if (page != null)
            {
                // Initialize
                // Layout Manager
                page.Parent = Xamarin.Forms.Application.Current.MainPage;
                page.Layout(new Rectangle(0, 0, Xamarin.Forms.Application.Current.MainPage.Width, Xamarin.Forms.Application.Current.MainPage.Height));



                if (page.BackgroundColor.Equals(Xamarin.Forms.Color.Default))
                {
                    page.BackgroundColor = Xamarin.Forms.Color.FromHex("#80000000");
                }

                var renderer = page.GetOrCreateRenderer();
                var view = renderer.View;

                _dialog = new Dialog(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
                _dialog.RequestWindowFeature((int)Android.Views.WindowFeatures.NoTitle);
                _dialog.SetCancelable(true);
                _dialog.SetContentView(view);
                _dialog.Window.Attributes.WindowAnimations = Android.Resource.Style.AnimationInputMethod;

                var window = _dialog.Window;
                window.SetLayout(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);

                // Clearing DimBehind stops the screen behind the dialog from being darkened, so
                // only the page's own background shades it.
                window.ClearFlags(Android.Views.WindowManagerFlags.DimBehind);
                window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));

                _dialog.Show();
            }
        }
    }

    internal static class PlatformExtension
    {
        /// <summary>
        /// Returns the renderer Forms already has for the element. Otherwise it creates one with
        /// the current activity as context and registers it on the element, so later calls get that
        /// same renderer.
        /// </summary>
        public static Xamarin.Forms.Platform.Android.IVisualElementRenderer GetOrCreateRenderer(this VisualElement bindable)
        {
            var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(bindable);
            if (renderer == null)
            {
                renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(bindable, Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
                Xamarin.Forms.Platform.Android.Platform.SetRenderer(bindable, renderer);
            }
            return renderer;
        }
    }
}
