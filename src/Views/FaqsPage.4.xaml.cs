using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELRIREN.Resx;
using SELRIREN.Controls;
using SELRIREN.Converters;

namespace SELRIREN.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class FaqsPage : MvxContentPage<SELRIREN.ViewModels.FaqsViewModel>
    {
        
        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::SELRIREN.Views.FaqsPage));
        }

        /// <summary>
        /// Each read builds a new template.
        /// </summary>
        private DataTemplate Answer7Template => CreateAnswerTemplate("Answer7Text");

        private DataTemplate Answer8Template => CreateAnswerTemplate("Answer8Text");

        private DataTemplate CreateAnswerTemplate(string answerKey)
        {
            // This factory runs once per row, so resources are looked up again for every row.
            return new DataTemplate(() =>
            {
                var answerLabel = new Label
                {
                    TextColor = (Color)FindStaticResource("ParagraphColor"),
                    Text = ((IMarkupExtension)new TranslateExtension { Text = answerKey }).ProvideValue(null) as string
                };

                var answerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal
                };
                // The margin comes from the whole binding context, passed through the shared
                // converter with the "FaqItemAnswr" parameter.
                answerLayout.SetBinding(View.MarginProperty, new Binding(".",
                    converter: (IValueConverter)FindStaticResource("PropertyConverter"),
                    converterParameter: "FaqItemAnswr"));
                answerLayout.Children.Add(answerLabel);

                return new ViewCell { View = answerLayout };
            });
        }

        /// <summary>
        /// Page resources win over application resources with the same key. Null is returned when
        /// neither has the key, and the (Color) cast above then throws.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
