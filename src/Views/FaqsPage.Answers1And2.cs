/*
 * Builds row templates for the first two FAQ answers, each a padded horizontal stack with one
 * translated label. Styling comes from FindResource, which checks page resources before
 * application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELRIREN.Resx;

namespace SELRIREN.Views
{
    public partial class FaqsPage
    {
        private DataTemplate FirstAnswerTemplate
        {
            // A new template is built on every read; its factory runs once per cell created.
            get { return new DataTemplate(() => CreateAnswerCell("Answer1Text")); }
        }

        private DataTemplate SecondAnswerTemplate
        {
            get { return new DataTemplate(() => CreateAnswerCell("Answer2Text")); }
        }

        private ViewCell CreateAnswerCell(string answerKey)
        {
            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal
            };
            // The margin binds to the whole binding context, converted by the "PropertyConverter"
            // resource with parameter "FaqItemAnswr".
            layout.SetBinding(View.MarginProperty,
                new Binding(".", converter: (IValueConverter)FindResource("PropertyConverter"), converterParameter: "FaqItemAnswr"));

            var answerLabel = new Label
            {
                TextColor = (Color)FindResource("ParagraphColor"),
                Text = (string)new TranslateExtension { Text = answerKey }.ProvideValue(null)
            };
            layout.Children.Add(answerLabel);

            return new ViewCell { View = layout };
        }

        private object FindResource(string key)
        {
            object value;
            // A key defined on the page overrides the same key at application level; null means
            // neither has it.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
