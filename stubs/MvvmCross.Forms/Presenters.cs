// Replacement of MvvmCross.Forms' presentation attributes and page presenter (package
// MvvmCross.Forms, not served here). The presenter finds the page whose MvxContentPage<T> or
// MvxMasterDetailPage<T> names the view model and shows it where its attribute says: Root as the main
// page, Master and Detail in the root master-detail page, and by default pushed on the navigation of
// the detail (or of the main page).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Presenters.Attributes
{
    public enum MasterDetailPosition { Root, Master, Detail }

    [AttributeUsage(AttributeTargets.Class)]
    public abstract class MvxBasePresentationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MvxPagePresentationAttribute : MvxBasePresentationAttribute
    {
        public bool WrapInNavigationPage { get; set; } = true;
        /// <summary>
        /// Show in this stub never reads NoHistory or Title, so a page marked NoHistory is still
        /// pushed onto the navigation stack, unlike MvvmCross.Forms, whose presenter clears the
        /// navigation history for such a page.
        /// </summary>
        public bool NoHistory { get; set; }
        public string Title { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MvxContentPagePresentationAttribute : MvxPagePresentationAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MvxMasterDetailPagePresentationAttribute : MvxPagePresentationAttribute
    {
        public MvxMasterDetailPagePresentationAttribute(MasterDetailPosition position = MasterDetailPosition.Detail)
        {
            Position = position;
        }

        public MasterDetailPosition Position { get; set; }
    }
}

namespace MvvmCross.Forms.Presenters
{
    public class MvxFormsPagePresenter : IMvxViewPresenter
    {
        readonly List<Type> _pageTypes;

        public MvxFormsPagePresenter(IEnumerable<Assembly> viewAssemblies)
        {
            _pageTypes = viewAssemblies.SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && typeof(IMvxPage).IsAssignableFrom(t) && typeof(Page).IsAssignableFrom(t)).ToList();
        }

        public Type PageTypeFor(Type viewModelType) => _pageTypes.FirstOrDefault(t => ViewModelTypeOf(t) == viewModelType);

        static Type ViewModelTypeOf(Type pageType)
        {
            for (var type = pageType; type != null; type = type.BaseType)
                if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(MvxContentPage<>) || type.GetGenericTypeDefinition() == typeof(MvxMasterDetailPage<>)))
                    return type.GetGenericArguments()[0];
            return null;
        }

        public bool Show(IMvxViewModel viewModel)
        {
            var pageType = PageTypeFor(viewModel.GetType());
            if (pageType == null) return false;
            var page = (Page)Activator.CreateInstance(pageType);
            ((IMvxPage)page).ViewModel = viewModel;
            var attribute = pageType.GetCustomAttribute<MvxPagePresentationAttribute>();
            var application = Application.Current;
            var root = application.MainPage as MasterDetailPage;
            switch ((attribute as MvxMasterDetailPagePresentationAttribute)?.Position)
            {
                case MasterDetailPosition.Root:
                    // Forms takes a master-detail page as the main page only with both parts set:
                    // placeholders stand until the Master and Detail view models are shown.
                    if (page is MasterDetailPage masterDetail)
                    {
                        masterDetail.Master = masterDetail.Master ?? new ContentPage { Title = page.Title ?? "Menu" };
                        masterDetail.Detail = masterDetail.Detail ?? new ContentPage();
                    }
                    application.MainPage = page;
                    break;
                case MasterDetailPosition.Master:
                    root.Master = attribute.WrapInNavigationPage ? new NavigationPage(page) { Title = page.Title ?? "Menu" } : page;
                    break;
                case MasterDetailPosition.Detail:
                    root.Detail = attribute.WrapInNavigationPage ? new NavigationPage(page) : page;
                    break;
                default:
                    var navigation = (root?.Detail ?? application.MainPage) as NavigationPage;
                    if (navigation != null)
                        navigation.PushAsync(page);
                    else if (root != null)
                        root.Detail = new NavigationPage(page);
                    else
                        application.MainPage = attribute?.WrapInNavigationPage == false ? page : new NavigationPage(page);
                    break;
            }
            return true;
        }
    }
}
