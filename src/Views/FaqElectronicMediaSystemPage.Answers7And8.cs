/*
 * Builds list-cell templates for the seventh and eighth FAQ answers through one shared factory,
 * each cell being a padded vertical stack that holds one label with translated text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Views;
using SELRIREN.Resx;
using SELRIREN.ViewModels;

namespace SELRIREN.Views
{
    public partial class FaqElectronicMediaSystemPage : MvxContentPage<FaqElectronicMediaSystemViewModel>
    {
        // Answer rows for the seventh and eighth questions
        internal DataTemplate Answer7Template => CreateAnswerTemplate("FaqEMSAnswer7Text");

        internal DataTemplate Answer8Template => CreateAnswerTemplate("FaqEMSAnswer8Text");

        private DataTemplate CreateAnswerTemplate(string textKey)
        {
            // The factory lambda runs once for each cell created, so every cell gets its own
            // layout and label.
            return new DataTemplate(() =>
            {
                var answerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10d),
                    Orientation = StackOrientation.Vertical
                };
                // The margin is bound to the whole cell item ("."), with the resource converter
                // turning that item into a margin using the parameter "FaqItemAnswr".
                answerLayout.SetBinding(View.MarginProperty, new Binding(".",
                    converter: (IValueConverter)FindStaticResource("PropertyConverter"),
                    converterParameter: "FaqItemAnswr"));

                var answerLabel = new Label
                {
                    TextColor = (Color)FindStaticResource("ParagraphColor"),
                    Text = (string)new TranslateExtension { Text = textKey }.ProvideValue(null)
                };
                answerLayout.Children.Add(answerLabel);

                return new ViewCell { View = answerLayout };
            });
        }
    }
}
