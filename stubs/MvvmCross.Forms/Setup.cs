// Replacement of MvvmCross.Forms' setup (package MvvmCross.Forms, not served here): what
// MvxFormsAndroidSetup<TApplication, TFormsApplication> does on a phone, without the platform:
// fills the IoC container (messenger, presenter, navigation, value converters), initialises the
// core application, builds the Forms application and runs the app start.
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.Forms.Presenters;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Core
{
    public class MvxFormsSetup<TApplication, TFormsApplication>
        where TApplication : class, IMvxApplication, new()
        where TFormsApplication : Application, new()
    {
        public TFormsApplication FormsApplication { get; private set; }

        public virtual IEnumerable<Assembly> GetViewAssemblies() => new[] { typeof(TFormsApplication).GetTypeInfo().Assembly };

        public virtual void Initialize()
        {
            var ioc = new MvxIoCContainer();
            Mvx.IoCProvider = ioc;
            ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            var presenter = new MvxFormsPagePresenter(GetViewAssemblies());
            ioc.RegisterSingleton<IMvxViewPresenter>(presenter);
            ioc.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(presenter));
            MvxValueConverterRegistry.Fill(typeof(TApplication).GetTypeInfo().Assembly);
            var application = new TApplication();
            ioc.RegisterSingleton<IMvxApplication>(application);
            application.Initialize();
            FormsApplication = new TFormsApplication();
        }

        /// <summary>Starts the Forms application and shows the app start's view model.</summary>
        public virtual void Start()
        {
            Mvx.IoCProvider.Resolve<IMvxAppStart>().Start();
        }
    }
}
