/*
 * Builds in code the list cell for one news item: a bold two-line title over a row with a date
 * icon and a formatted date, a 60x60 thumbnail in a rounded, gray-bordered frame on the right, and
 * a thin separator line below. The title binds to Title, the date to Created through a converter,
 * and the image to PublishingPageImage, all read from the cell's binding context. Colors and the
 * converter come from FindStaticResource, which looks in the page's resources before the
 * application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using FFImageLoading.Forms;
using SELRIREN.ViewModels;

namespace SELRIREN.Views
{
    public partial class HomePageDetail : MvxContentPage<HomeDetailsViewModel>
    {
        /// <summary>
        /// Each call builds a separate ViewCell with its own control tree, so no view is shared
        /// between cells.
        /// </summary>
        private object LoadDataTemplate()
        {
            var titleLabel = new Label
            {
                MaxLines = 2,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)FindStaticResource("ParagraphColor")
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");

            var dateIcon = new Image
            {
                Source = ImageSource.FromFile("icon_date_time.png"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 15
            };

            var dateLabel = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.End,
                TextColor = (Color)FindStaticResource("SubTitleColor"),
                HorizontalTextAlignment = TextAlignment.End
            };
            // Created is shown through the DateTimeFormater converter with the string
            // "DateTimeFormat" as its parameter; what that parameter selects is up to the
            // converter.
            dateLabel.SetBinding(Label.TextProperty, new Binding("Created",
                converter: (IValueConverter)FindStaticResource("DateTimeFormater"),
                converterParameter: "DateTimeFormat"));

            var dateRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            dateRow.Children.Add(dateIcon);
            dateRow.Children.Add(dateLabel);

            var textColumn = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            textColumn.Children.Add(titleLabel);
            textColumn.Children.Add(dateRow);

            // Aspect.Fill stretches the image to the 60x60 request without keeping its
            // proportions.
            var thumbnail = new CachedImage
            {
                Aspect = Aspect.Fill,
                WidthRequest = 60,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            thumbnail.SetBinding(CachedImage.SourceProperty, "PublishingPageImage");

            // Clipping to bounds makes the image take the frame's rounded corners, and zero
            // padding keeps it flush with the border.
            var thumbnailFrame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                CornerRadius = 5f,
                BorderColor = Color.Gray,
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.End,
                Content = thumbnail
            };

            // The text column fills and expands, so it takes the remaining width and pushes the
            // End-aligned thumbnail frame to the right edge.
            var contentRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5)
            };
            contentRow.Children.Add(textColumn);
            contentRow.Children.Add(thumbnailFrame);

            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 0.5,
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = (Color)FindStaticResource("LineSeprator")
            };

            // Zero spacing places the separator directly under the content row, so only its own
            // 5-unit top and bottom margins set the gap.
            var root = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            root.Children.Add(contentRow);
            root.Children.Add(separator);

            return new ViewCell { View = root };
        }

        /// <summary>
        /// Returns null when neither the page nor the application resources hold the key, because
        /// the failed TryGetValue leaves value at null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            Application.Current.Resources.TryGetValue(key, out value);
            return value;
        }
    }
}
