// Replacement of MvvmCross's view models and application (package MvvmCross, not served here).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MvvmCross.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>The UI thread's dispatcher of the app the object was made in, as the platform's setup gives it.</summary>
        readonly IPlatformServices _mainThread = Device.PlatformServices;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised on the UI thread, as MvvmCross does by default: at once there, else dispatched to it.</summary>
        public virtual void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            var args = new PropertyChangedEventArgs(whichProperty);
            // This stub always routes the event to the UI thread, with no per-object switch;
            // MvvmCross lets a view model turn this off with
            // ShouldAlwaysRaiseInpcOnUserInterfaceThread. Off the UI thread the handlers run
            // later, so SetProperty has already returned true when they see the change.
            if (_mainThread.IsInvokeRequired) _mainThread.BeginInvokeOnMainThread(() => PropertyChanged?.Invoke(this, args));
            else PropertyChanged?.Invoke(this, args);
        }

        /// <summary>Runs the action on the UI thread of the app the object was made in: at once there, else dispatched to it.</summary>
        protected void InvokeOnMainThread(Action action)
        {
            if (_mainThread.IsInvokeRequired) _mainThread.BeginInvokeOnMainThread(action);
            else action();
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        internal bool SetPropertyFromExtension<T>(ref T storage, T value, string propertyName) => SetProperty(ref storage, value, propertyName);
    }

    public static class MvxNotifyPropertyChangedExtensions
    {
        public static bool RaiseAndSetIfChanged<T>(this MvxNotifyPropertyChanged source, ref T backingField, T newValue, [CallerMemberName] string propertyName = "") =>
            source.SetPropertyFromExtension(ref backingField, newValue, propertyName);
    }

    public interface IMvxViewModel
    {
        void ViewCreated();
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDisappeared();
        void ViewDestroy(bool viewFinishing = true);
        void Prepare();
        Task Initialize();
        Task InitializeTask { get; set; }
    }

    public interface IMvxViewModel<in TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void ViewCreated() { }
        public virtual void ViewAppearing() { }
        public virtual void ViewAppeared() { }
        public virtual void ViewDisappearing() { }
        public virtual void ViewDisappeared() { }
        public virtual void ViewDestroy(bool viewFinishing = true) { }
        public virtual void Prepare() { }
        public virtual Task Initialize() => Task.CompletedTask;
        public Task InitializeTask { get; set; }
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        public void Start(object hint = null) =>
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TViewModel>();
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize() { }

        /// <summary>The creatable classes of the assembly that holds the application class.</summary>
        protected IEnumerable<Type> CreatableTypes() => GetType().GetTypeInfo().Assembly.CreatableTypes();

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel =>
            Mvx.IoCProvider.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
    }
}
