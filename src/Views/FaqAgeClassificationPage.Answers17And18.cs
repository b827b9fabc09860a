/*
 * Builds the list cells for FAQ answers 17 and 18 on the age classification page. Each template's
 * LoadDataTemplate passes its resource key to CreateAnswerCell, which makes a padded vertical
 * StackLayout holding one label with the translated answer text. The converter and text colour
 * come from FindResource, which searches the parentValues elements' resources before the
 * application's resources.
 */
using System.Collections.Generic;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    public partial class FaqAgeClassificationPage : MvxContentPage<FaqAgeClassificationViewModel>
    {
        private sealed partial class AgeAnswer17Template
        {
            internal object[] parentValues;
            internal FaqAgeClassificationPage root;

            /// <summary>
            /// parentValues may be null; FindResource then uses only application resources.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return CreateAnswerCell(parentValues, "FaqAgeAnswer17Text");
            }
        }

        private sealed class AgeAnswer18Template
        {
            internal object[] parentValues;
            internal FaqAgeClassificationPage root;

            internal object LoadDataTemplate()
            {
                return CreateAnswerCell(parentValues, "FaqAgeAnswer18Text");
            }
        }

        private static ViewCell CreateAnswerCell(object[] parentValues, string answerKey)
        {
            var answerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Margin is bound to the cell's whole binding context through the resource converter,
            // so the margin follows the bound item.
            answerLayout.SetBinding(View.MarginProperty, new Binding(".", converter: (IValueConverter)FindResource(parentValues, "PropertyConverter"), converterParameter: "FaqItemAnswr"));
            answerLayout.Padding = new Thickness(10);
            answerLayout.Orientation = StackOrientation.Vertical;

            var answerLabel = new Label
            {
                TextColor = (Color)FindResource(parentValues, "ParagraphColor"),
                Text = (string)new TranslateExtension { Text = answerKey }.ProvideValue(null)
            };
            answerLayout.Children.Add(answerLabel);

            return new ViewCell { View = answerLayout };
        }

        private static object FindResource(object[] parentValues, string key)
        {
            // Parents are searched in array order, so the first element defining the key wins over
            // later ones and over application resources.
            if (parentValues != null)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                return applicationValue;

            // A missing key stops cell creation with a message naming the key.
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
