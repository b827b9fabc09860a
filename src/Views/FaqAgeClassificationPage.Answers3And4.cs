/*
 * Builds the list cells for two FAQ answers in code. Both templates share one cell builder that
 * puts a translated label in a padded horizontal stack, binds its margin through a converter and
 * takes its colour from resources. Resource lookups try the page's dictionary, then the
 * application's.
 */
using MvvmCross.Forms.Views;
using SELRIREN.Models;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    public partial class FaqAgeClassificationPage : MvxContentPage<FaqAgeClassificationViewModel>
    {
        private DataTemplate CreateAgeAnswer3Template()
        {
            return new DataTemplate(() => CreateAnswerCell("FaqAgeAnswer3Text"));
        }

        private DataTemplate CreateAgeAnswer4Template()
        {
            return new DataTemplate(() => CreateAnswerCell("FaqAgeAnswer4Text"));
        }

        /// <summary>
        /// Runs once for each cell a template creates, so every cell gets its own layout and label.
        /// </summary>
        private ViewCell CreateAnswerCell(string answerTextKey)
        {
            var answerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal
            };
            // The "." path binds the cell's whole binding context, and the converter works out the
            // margin from it and the parameter.
            answerLayout.SetBinding(View.MarginProperty,
                new Binding(".", converter: FindResource("PropertyConverter") as IValueConverter, converterParameter: "FaqItemAnswr"));

            var answerLabel = new Label();
            // The label keeps its default text colour when the resource is absent or is not a
            // Color.
            if (FindResource("ParagraphColor") is Color paragraphColor)
            {
                answerLabel.TextColor = paragraphColor;
            }
            // The text is looked up once, when the cell is built, and is stored as a plain string
            // rather than bound.
            answerLabel.Text = (string)new TranslateExtension { Text = answerTextKey }.ProvideValue(null);

            answerLayout.Children.Add(answerLabel);

            return new ViewCell { View = answerLayout };
        }

        private object FindResource(string key)
        {
            // A page resource takes precedence over an application resource with the same key, and
            // null comes back when neither has it.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
