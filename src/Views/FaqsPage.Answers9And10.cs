/*
 * Builds, in code, the list cells that show FAQ answers nine and ten. Each loader's
 * LoadDataTemplate hands its parentValues to CreateAnswerCell along with its own answer key.
 * CreateAnswerCell builds a horizontal, padded StackLayout holding one translated label. Its
 * converter and colour are looked up through FindStaticResource, which searches parentValues
 * before application resources.
 */
using System.Collections.Generic;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SELRIREN.Resx;
using SELRIREN.ViewModels;

namespace SELRIREN.Views
{
    /// <summary>
	/// FaqsPage
	/// </summary>
    public partial class FaqsPage : MvxContentPage<FaqsViewModel>
    {
        private sealed partial class Answer9TemplateLoader
        {
            internal object LoadDataTemplate()
            {
                return CreateAnswerCell(parentValues, "Answer9Text");
            }
        }

        private sealed class Answer10TemplateLoader
        {
            internal object[] parentValues;
            internal FaqsPage root;

            internal object LoadDataTemplate()
            {
                return CreateAnswerCell(parentValues, "Answer10Text");
            }
        }

        private sealed partial class Answer9TemplateLoader
        {
            /// <summary>
            /// Searched in array order for static resources. When null, only application resources
            /// are checked.
            /// </summary>
            internal object[] parentValues;
            internal FaqsPage root;
        }

        private static ViewCell CreateAnswerCell(object[] parentValues, string answerKey)
        {
            var cell = new ViewCell();

            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Binds Margin to the cell's whole binding context ("."), converted by the page's
            // PropertyConverter with "FaqItemAnswr" as the parameter.
            layout.SetBinding(View.MarginProperty, new Binding(".",
                converter: (IValueConverter)FindStaticResource(parentValues, "PropertyConverter"),
                converterParameter: "FaqItemAnswr"));
            layout.Padding = new Thickness(10d);
            layout.Orientation = StackOrientation.Horizontal;

            var answerLabel = new Label();
            answerLabel.TextColor = (Color)FindStaticResource(parentValues, "ParagraphColor");
            var translation = new TranslateExtension { Text = answerKey };
            // The answer key is the translation resource name, and the text is resolved once,
            // here, with no service provider.
            answerLabel.Text = (string)translation.ProvideValue(null);

            layout.Children.Add(answerLabel);
            cell.View = layout;
            return cell;
        }

        private static object FindStaticResource(object[] parentValues, string key)
        {
            if (parentValues != null)
            {
                foreach (var parent in parentValues)
                {
                    // The first parent whose resources contain the key wins, so earlier array
                    // entries override later ones and the application.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;

            // A key found nowhere throws, so lookups never silently return null.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
