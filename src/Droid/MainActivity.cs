/*
 * A portrait-only Android launcher activity that hosts the MvvmCross Forms app. On creation it
 * initializes the maps, carousel, image, input and platform plugins. It routes permission results
 * and image-pick results back to the shared code. It publishes itself through the static Current,
 * so a caller can set PickImageTaskCompletionSource, start an activity with request code
 * PickImageId and await the picked URI, which OnActivityResult supplies.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Forms.Platforms.Android.Views;
using SELRIREN.Controls;
using SELRIREN.Droid.Helpers;
using SELRIREN.ViewModels;
using System;
using System.Threading.Tasks;
using System.Diagnostics;

namespace SELRIREN.Droid
{
    [Activity(Label = "RENVOFEN", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : MvxFormsAppCompatActivity
    {
        /// <summary>
        /// Request code that OnActivityResult uses to recognize an image-pick result.
        /// </summary>
        public static readonly int PickImageId = 1000;
        public static MainActivity Current { get; private set; }
        /// <summary>
        /// Completed by OnActivityResult with the picked image's URI string, or with null when the
        /// pick is cancelled or returns no data.
        /// </summary>
        public TaskCompletionSource<string> PickImageTaskCompletionSource { set; get; }

        protected override void OnCreate(Bundle bundle)
        {
            // Assigned first, so Current and the popup service's Activity refer to this instance
            // before anything else in OnCreate runs.
            Current = this;
            PopUpPageService_Android.Activity = this;

            base.OnCreate(bundle);
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            Xamarin.FormsMaps.Init(this, bundle);
            this.Window.SetStatusBarColor(Android.Graphics.Color.Rgb(118, 45, 73));

            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();

            // Initialize ffimageloading
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);

            // initialize ImageCircleRenderer
            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();

            // Registers this activity with the current-activity plugin, so plugins that ask it for
            // the foreground activity get this one.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, bundle);

            Xamarin.Essentials.Platform.Init(this, bundle);
            Plugin.InputKit.Platforms.Droid.Config.Init(this, bundle);

            AppDomain.CurrentDomain.UnhandledException += delegate (object sender, UnhandledExceptionEventArgs e) {
            };

            // Handler for Unobserved Exceptions
            TaskScheduler.UnobservedTaskException += delegate (object sender, UnobservedTaskExceptionEventArgs e) {
            };

            // Global Exception Handling
            Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += delegate (object sender, RaiseThrowableEventArgs e) {
            };



        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwarded to the permissions plugin and to Xamarin.Essentials so the pending
            // permission requests of both complete.
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Both the permissions plugin and Xamarin.Essentials receive every result, so pending
            // requests made through either of them can complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only the image-pick request is handled here; any other request code ends after the
            // base call.
            if (requestCode == PickImageId)
                if ((resultCode == Result.Ok) && (data != null))
                {
                    // Set the picked image's URI as the completion of the Task
                    PickImageTaskCompletionSource.SetResult(data.DataString);
                }
                else
                {
                    // A cancelled pick or missing data completes the task with null, so awaiting
                    // callers still resume. SetResult throws if a completion source is completed
                    // twice, so each pick needs a fresh one.
                    PickImageTaskCompletionSource.SetResult(null);
                }
        }
    }
}
