/*
 * Builds list-cell templates for two FAQ answers, each a padded vertical layout holding one label
 * whose text is looked up by key; both factory methods only pass their key to the shared builder.
 */
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELRIREN.Controls;
using SELRIREN.ViewModels;
using SELRIREN.Helpers;
using SELRIREN.Resx;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaqAgeClassificationPage : MvxContentPage<FaqAgeClassificationViewModel>
    {
        private DataTemplate CreateFaqAgeAnswer5Template()
        {
            return CreateAnswerTemplate("FaqAgeAnswer5Text");
        }

        private DataTemplate CreateFaqAgeAnswer6Template()
        {
            return CreateAnswerTemplate("FaqAgeAnswer6Text");
        }

        /// <summary>
        /// The factory lambda runs each time the template creates a cell, so every cell gets its
        /// own layout and label.
        /// </summary>
        private DataTemplate CreateAnswerTemplate(string textKey)
        {
            return new DataTemplate(() =>
            {
                var answerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Vertical
                };
                // Path "." hands the cell's whole binding context to the converter, with
                // "FaqItemAnswr" as parameter, to derive the margin.
                answerLayout.SetBinding(View.MarginProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("PropertyConverter"), converterParameter: "FaqItemAnswr"));

                var answerLabel = new Label
                {
                    TextColor = (Color)FindResource("ParagraphColor"),
                    Text = (string)new TranslateExtension { Text = textKey }.ProvideValue(null)
                };
                answerLayout.Children.Add(answerLabel);

                return new ViewCell { View = answerLayout };
            });
        }
    }
}
