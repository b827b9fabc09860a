/*
 * Sets up the app in two parts. CoreApp registers services and the start view model for MvvmCross,
 * while App picks the UI culture from the stored setting and relays connectivity changes. OnStart
 * must run before any connectivity event, since the handler publishes through the messenger that
 * OnStart resolves.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using MvvmCross.IoC;

using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Forms.Views;
using MvvmCross.Forms.Core;

using Constants = SELRIREN.Constants;
using MvvmCross.Plugin.Messenger;
using SELRIREN.Messenger;

using System.Reflection;

using Plugin.Multilingual;
using SELRIREN.Helpers;
using System.Resources;

namespace SELRIREN
{
    public class CoreApp : MvxApplication
    {
        public override void Initialize()
        {
            // Every creatable type whose name ends in Service is registered under its interfaces;
            // each is built on first resolve and then shared.
            CreatableTypes()
                      .EndingWith("Service")
                      .AsInterfaces()
                      .RegisterAsLazySingleton();

            // The splash video view model is the first screen shown.
            RegisterAppStart<ViewModels.SplashVideoViewModel>();

        }
    }

    public partial class App : Xamarin.Forms.Application
    {
        private IMvxMessenger _messenger;

        public App()
        {
            this.InitializeComponent();

            switch (CultureSettings.DeviceCulture)
            {
                case "ar":
                    // First throws if no neutral culture's English name contains Arabic.
                    CrossMultilingual.Current.CurrentCultureInfo =
                        CrossMultilingual.Current.NeutralCultureInfoList.ToList().Where(element => element.EnglishName.Contains("Arabic")).First();
                    // Resource strings follow the same culture as the multilingual plugin.
                    Resx.AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                    break;
                case "en":
                    CrossMultilingual.Current.CurrentCultureInfo =
                        CrossMultilingual.Current.NeutralCultureInfoList.ToList().Where(element => element.EnglishName.Contains("English")).First();
                    Resx.AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                    break;
                default:
                    // Any other value (the first start) is replaced with "en", and this start is
                    // English too.
                    CultureSettings.DeviceCulture = "en";
                    goto case "en";
            }
        }

        protected override void OnStart()
        {
            // Resolved before subscribing so the handler below finds a messenger.
            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            NetworkMessage msg;
            
            // Only None publishes false; limited, local or unknown access publishes true, unlike
            // isNetworkConnected.
            if (e.NetworkAccess == NetworkAccess.None)
            {
                msg = new NetworkMessage(this, false);
            }
            else
            {
                msg = new NetworkMessage(this, true);
            }

            _messenger.Publish(msg);
        }

        public static bool isNetworkConnected()
        {
            // Stricter than the event handler: only full Internet access counts, so local-only
            // access returns false.
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
