/*
 * Builds the list cells for FAQ answers 15 and 16: each loader passes a resource key to one shared
 * factory, which wraps the translated answer in a padded vertical layout. Styling values come from
 * a lookup that tries page resources first.
 */
using SELRIREN.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    public partial class FaqAgeClassificationPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.FaqAgeClassificationViewModel>
    {
        private object LoadQuestion15Template()
        {
            return CreateFaqAnswerCell("FaqAgeAnswer15Text");
        }

        private object LoadQuestion16Template()
        {
            return CreateFaqAnswerCell("FaqAgeAnswer16Text");
        }

        private ViewCell CreateFaqAnswerCell(string answerTextKey)
        {
            var answerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical
            };
            // The margin binds to the cell's own binding context through the converter, with
            // parameter FaqItemAnswr.
            answerLayout.SetBinding(
                Xamarin.Forms.View.MarginProperty,
                new Binding(".", converter: (IValueConverter)FindStaticResource("PropertyConverter"), converterParameter: "FaqItemAnswr"));

            // The text is resolved once as a plain string, so it won't change after the cell is
            // built.
            var answerLabel = new Label
            {
                TextColor = (Color)FindStaticResource("ParagraphColor"),
                Text = (string)new TranslateExtension { Text = answerTextKey }.ProvideValue(null)
            };
            answerLayout.Children.Add(answerLabel);

            return new ViewCell { View = answerLayout };
        }

        private object FindStaticResource(string key)
        {
            object value;
            // A missing page dictionary or key falls through to the application's resources.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
