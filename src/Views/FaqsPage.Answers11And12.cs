/*
 * Builds the list-cell templates for two FAQ answers. Both use one shared builder that makes a
 * padded vertical stack holding a single translated label. Colors and the margin converter are
 * looked up first in the page's resources, then in the application's.
 */
using System.Collections.Generic;
using MvvmCross;
using MvvmCross.Forms.Views;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    public partial class FaqsPage : MvxContentPage<FaqsViewModel>
    {
        private DataTemplate CreateAnswer11Template()
        {
            return CreateVerticalAnswerTemplate("Answer11Text");
        }

        private DataTemplate CreateAnswer12Template()
        {
            return CreateVerticalAnswerTemplate("Answer12Text");
        }

        private DataTemplate CreateVerticalAnswerTemplate(string answerKey)
        {
            return new DataTemplate(() =>
            {
                var answerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Passes the cell's whole binding context to the converter stored under
                // PropertyConverter, with FaqItemAnswr as its parameter, to get the margin.
                answerLayout.SetBinding(View.MarginProperty, new Binding(".",
                    converter: (IValueConverter)FindStaticResource("PropertyConverter"),
                    converterParameter: "FaqItemAnswr"));
                answerLayout.Padding = new Thickness(10);
                answerLayout.Orientation = StackOrientation.Vertical;

                // The text is fetched once, when each cell is built, and is not bound.
                var answerLabel = new Label
                {
                    TextColor = (Color)FindStaticResource("ParagraphColor"),
                    Text = (string)new TranslateExtension { Text = answerKey }.ProvideValue(null)
                };
                answerLayout.Children.Add(answerLabel);

                return new ViewCell { View = answerLayout };
            });
        }

        /// <summary>
        /// If both dictionaries hold the key, the page's value wins. A missing key throws while the
        /// cell is being created.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
