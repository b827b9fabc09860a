/*
 * Builds one list row for a poll result entirely in code: the item's Id as a title, a star icon, a
 * slider used as a percentage bar and the respondent count. Colors and a shared converter come
 * from the application's resource dictionary through FindResource. The color keys must exist
 * there, because casting a missing (null) resource to Color throws.
 */
using MvvmCross.Forms.Views;
using SELRIREN.Helpers;
using SELRIREN.ViewModels;
using Xamarin.Forms;

namespace SELRIREN.Views
{
    public partial class EParticipationPage : MvxContentPage<EParticipationViewModel>
    {
        private sealed partial class PollItemTemplate
        {
            internal object[] parentValues;
            internal EParticipationPage root;

            internal object LoadDataTemplate()
            {
                // One converter instance serves three bindings; only the converter parameter
                // string tells it which value to produce.
                var propertyConverter = (IValueConverter)FindResource("PropertyConverter");

                var titleLabel = new Label
                {
                    FontSize = 18,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindResource("SubTitleColor"),
                    FontFamily = FontFamilyType.FontName_Regular,
                    FontAttributes = FontAttributes.Bold
                };
                titleLabel.SetBinding(Label.TextProperty, "Id");

                var starImage = new Image
                {
                    Source = "icon_star.png",
                    WidthRequest = 20,
                    BackgroundColor = Color.Transparent
                };
                // Path "." hands the whole bound item to the converter, so the margin can depend
                // on any of its properties.
                starImage.SetBinding(View.MarginProperty, new Binding(".", converter: propertyConverter, converterParameter: "RatingStarMargin"));

                // With Maximum 100 and the thumb transparent, the slider acts as a bar: Percentage
                // 42 fills 42% of the track, and ScaleY 4 thickens it.
                var ratingSlider = new Slider
                {
                    Maximum = 100,
                    ScaleY = 4,
                    VerticalOptions = LayoutOptions.Center,
                    ThumbColor = Color.Transparent,
                    MaximumTrackColor = (Color)FindResource("LineSeprator"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The slider keeps Value within Minimum to Maximum, so a Percentage of 130 shows
                // as a full bar.
                ratingSlider.SetBinding(Slider.ValueProperty, "Percentage");
                ratingSlider.SetBinding(View.MarginProperty, new Binding(".", converter: propertyConverter, converterParameter: "RatingSliderMargin"));
                // The filled track color is chosen from the item's Id, not from its percentage.
                ratingSlider.SetBinding(Slider.MinimumTrackColorProperty, new Binding("Id", converter: propertyConverter, converterParameter: "RatingSliderColor"));

                var respondantsLabel = new Label
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.End,
                    WidthRequest = 30,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color)FindResource("ParagraphColor"),
                    FontFamily = FontFamilyType.FontName_Regular,
                    FontAttributes = FontAttributes.Bold
                };
                respondantsLabel.SetBinding(Label.TextProperty, "Respondants");

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Adding order sets the left-to-right order of the row.
                rowLayout.Children.Add(titleLabel);
                rowLayout.Children.Add(starImage);
                rowLayout.Children.Add(ratingSlider);
                rowLayout.Children.Add(respondantsLabel);

                var cell = new ViewCell
                {
                    View = rowLayout
                };
                return cell;
            }

            private static object FindResource(string key)
            {
                object value;
                // When there is no current Application, or the key is absent, the method returns
                // null instead of throwing.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }
    }
}
