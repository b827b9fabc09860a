/*
 * Builds the list-cell templates for FAQ answers seven and eight: both properties pass a
 * translation key to one shared factory, which returns a template showing the translated text in a
 * padded horizontal row whose margin is bound to the cell's data.
 */
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELRIREN.Resx;
using SELRIREN.Controls;
using SELRIREN.Converters;

namespace SELRIREN.Views
{
    public partial class FaqsPage : MvxContentPage<SELRIREN.ViewModels.FaqsViewModel>
    {
        /// <summary>
        /// Each read of the property builds a new template.
        /// </summary>
        private DataTemplate Answer7Template => CreateAnswerTemplate("Answer7Text");

        private DataTemplate Answer8Template => CreateAnswerTemplate("Answer8Text");

        private DataTemplate CreateAnswerTemplate(string answerKey)
        {
            // The lambda runs once for every cell the template creates.
            return new DataTemplate(() =>
            {
                var answerLabel = new Label
                {
                    TextColor = (Color)FindStaticResource("ParagraphColor"),
                    Text = new TranslateExtension { Text = answerKey }.ProvideValue(null) as string
                };

                var answerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal
                };
                // Binding "." passes the cell's whole binding context through the converter.
                answerLayout.SetBinding(View.MarginProperty, new Binding(".",
                    converter: (IValueConverter)FindStaticResource("PropertyConverter"),
                    converterParameter: "FaqItemAnswr"));
                answerLayout.Children.Add(answerLabel);

                return new ViewCell { View = answerLayout };
            });
        }
    }
}
