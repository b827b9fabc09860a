/*
 * Builds the list cells that show the age-classification FAQ answers 9 and 10. Each template class
 * creates a ViewCell holding a padded vertical StackLayout with one Label, and the two templates
 * differ only in their translation key. Both templates read styling through FindStaticResource,
 * using the parentValues array that their creator must set before LoadDataTemplate is called.
 * Resource lookup tries those parents first and then the application resources.
 */
namespace SELRIREN.Views
{
    public partial class FaqAgeClassificationPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.FaqAgeClassificationViewModel>
    {
        /// <summary>
        /// Searches the Resources of each VisualElement in parents, in array order, and returns the
        /// first match. Entries that are not VisualElements, or have no resources, are skipped, and
        /// a null array goes straight to Application.Current. If no dictionary has the key, it
        /// throws InvalidOperationException, so a missing resource makes the cell build fail rather
        /// than yield null.
        /// </summary>
        private static object FindStaticResource(object[] parents, string key)
        {
            if (parents != null)
            {
                foreach (object parent in parents)
                {
                    global::Xamarin.Forms.VisualElement element = parent as global::Xamarin.Forms.VisualElement;
                    object value;
                    if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                    {
                        return value;
                    }
                }
            }
            object appValue;
            if (global::Xamarin.Forms.Application.Current != null && global::Xamarin.Forms.Application.Current.Resources != null && global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out appValue))
            {
                return appValue;
            }
            throw new global::System.InvalidOperationException("StaticResource not found for key " + key);
        }

        private sealed partial class AnswerNineTemplate
        {
            internal object LoadDataTemplate()
            {
                global::Xamarin.Forms.ViewCell cell = new global::Xamarin.Forms.ViewCell();
                global::Xamarin.Forms.StackLayout layout = new global::Xamarin.Forms.StackLayout();
                layout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                // The margin is bound to the whole binding context (path "."), passed through the
                // PropertyConverter resource with "FaqItemAnswr" as converter parameter, so the
                // converter decides the margin for each item.
                layout.SetBinding(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Binding(".", global::Xamarin.Forms.BindingMode.Default, (global::Xamarin.Forms.IValueConverter)FindStaticResource(parentValues, "PropertyConverter"), "FaqItemAnswr"));
                layout.Padding = new global::Xamarin.Forms.Thickness(10d);
                layout.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
                global::Xamarin.Forms.Label answer = new global::Xamarin.Forms.Label();
                // This unboxing cast throws InvalidCastException if the ParagraphColor resource
                // holds anything other than a Color.
                answer.TextColor = (global::Xamarin.Forms.Color)FindStaticResource(parentValues, "ParagraphColor");
                global::SELRIREN.Resx.TranslateExtension translate = new global::SELRIREN.Resx.TranslateExtension();
                translate.Text = "FaqAgeAnswer9Text";
                // The translated text is requested with a null service provider each time a cell
                // is built, and is assigned as a plain value rather than a binding.
                answer.Text = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)translate).ProvideValue(null);
                layout.Children.Add(answer);
                cell.View = layout;
                return cell;
            }
        }
        private sealed class AnswerTenTemplate
        {
            /// <summary>
            /// Passed to FindStaticResource on every LoadDataTemplate call; if it is left null,
            /// only application resources are searched.
            /// </summary>
            internal object[] parentValues;
            internal global::SELRIREN.Views.FaqAgeClassificationPage root;
            public AnswerTenTemplate()
            {
            }
            /// <summary>
            /// Builds the same cell layout as AnswerNineTemplate, differing only in the
            /// FaqAgeAnswer10Text key.
            /// </summary>
            internal object LoadDataTemplate()
            {
                global::Xamarin.Forms.ViewCell cell = new global::Xamarin.Forms.ViewCell();
                global::Xamarin.Forms.StackLayout layout = new global::Xamarin.Forms.StackLayout();
                layout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                layout.SetBinding(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Binding(".", global::Xamarin.Forms.BindingMode.Default, (global::Xamarin.Forms.IValueConverter)FindStaticResource(parentValues, "PropertyConverter"), "FaqItemAnswr"));
                layout.Padding = new global::Xamarin.Forms.Thickness(10d);
                layout.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
                global::Xamarin.Forms.Label answer = new global::Xamarin.Forms.Label();
                answer.TextColor = (global::Xamarin.Forms.Color)FindStaticResource(parentValues, "ParagraphColor");
                global::SELRIREN.Resx.TranslateExtension translate = new global::SELRIREN.Resx.TranslateExtension();
                translate.Text = "FaqAgeAnswer10Text";
                answer.Text = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)translate).ProvideValue(null);
                layout.Children.Add(answer);
                cell.View = layout;
                return cell;
            }
        }
        private sealed partial class AnswerNineTemplate
        {
            /// <summary>
            /// Fields for AnswerNineTemplate, declared in this part of the partial class and read
            /// by its LoadDataTemplate above, so they must be set before that method runs.
            /// </summary>
            internal object[] parentValues;
            internal global::SELRIREN.Views.FaqAgeClassificationPage root;
            public AnswerNineTemplate()
            {
            }
        }
    }
}
