// Replacement of MvvmCross.Forms' pages (package MvvmCross.Forms, not served here): a page holds its
// view model as its binding context and tells it of its appearing and disappearing.
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Views
{
    public interface IMvxPage : IMvxBindingContextOwner
    {
        IMvxViewModel ViewModel { get; set; }
    }

    static class MvxPageLifecycle
    {
        public static void Appearing(IMvxViewModel viewModel)
        {
            viewModel?.ViewAppearing();
            viewModel?.ViewAppeared();
        }

        public static void Disappearing(IMvxViewModel viewModel)
        {
            viewModel?.ViewDisappearing();
            viewModel?.ViewDisappeared();
        }
    }

    public class MvxContentPage : ContentPage, IMvxPage
    {
        /// <summary>
        /// DataContext here is only the Forms BindingContext and has no setter, whereas MvvmCross
        /// pages keep a separate IMvxBindingContext whose DataContext can be set.
        /// </summary>
        public object DataContext => BindingContext;

        public IMvxViewModel ViewModel
        {
            get => BindingContext as IMvxViewModel;
            set
            {
                BindingContext = value;
                value?.ViewCreated();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MvxPageLifecycle.Appearing(ViewModel);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MvxPageLifecycle.Disappearing(ViewModel);
        }
    }

    public class MvxContentPage<TViewModel> : MvxContentPage where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }

    public class MvxMasterDetailPage : MasterDetailPage, IMvxPage
    {
        public object DataContext => BindingContext;

        public IMvxViewModel ViewModel
        {
            get => BindingContext as IMvxViewModel;
            set
            {
                BindingContext = value;
                value?.ViewCreated();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MvxPageLifecycle.Appearing(ViewModel);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MvxPageLifecycle.Disappearing(ViewModel);
        }
    }

    public class MvxMasterDetailPage<TViewModel> : MvxMasterDetailPage where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
