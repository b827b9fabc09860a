/*
 * Builds, in code, the list cell for one news or event item: a rounded, shadowed card holding a
 * date row, a cached picture with a spinner over it while it loads, then a title, a thin divider
 * and a translated "show more" row. LoadDataTemplate creates a new ViewCell and its whole view
 * tree on every call and returns it as object. The date, picture and title are bound by path to
 * the cell's binding context, which is expected to expose Created, PublishingPageImage and Title.
 * Most colours and styles come from dynamic resources, so they follow resource changes at run
 * time.
 */
using FFImageLoading.Forms;
using SELRIREN.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views {

    public partial class MediaCenterTabbedPage : MvvmCross.Forms.Views.MvxContentPage<SELRIREN.ViewModels.MediaCenterTabbedViewModel> {

        private sealed partial class NewsEventsItemTemplate {

            internal object LoadDataTemplate() {
                ViewCell cell = new ViewCell();

                Frame card = new Frame {
                    HasShadow = true,
                    CornerRadius = 15f,
                    Margin = new Thickness(10, 15, 10, 15),
                    Padding = new Thickness(0),
                    IsClippedToBounds = true
                };
                // The border colour resource is applied only on iOS; on other platforms the Frame
                // keeps its default border colour.
                if (Device.RuntimePlatform == Device.iOS) {
                    card.SetDynamicResource(Frame.BorderColorProperty, "LineSeprator");
                }

                StackLayout cardContent = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0
                };

                // Date row
                StackLayout dateRow = new StackLayout {
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // EndAndExpand takes the row's spare width to the icon's left, so the icon and the
                // date after it sit at the right end of the row.
                Image calendarIcon = new Image {
                    Source = "calendar_icon.png",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 20
                };
                dateRow.Children.Add(calendarIcon);

                object dateTimeFormater;
                // If the resource is missing, TryGetValue leaves dateTimeFormater null. The "as
                // IValueConverter" below then yields null and the binding shows Created with its
                // default text conversion instead of throwing.
                Application.Current.Resources.TryGetValue("DateTimeFormater", out dateTimeFormater);
                Label dateLabel = new Label {
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // The literal "DateTimeFormat" is handed to the converter as its parameter; how it
                // is used depends on that converter.
                dateLabel.SetBinding(Label.TextProperty, new Binding("Created", converter: dateTimeFormater as IValueConverter, converterParameter: "DateTimeFormat"));
                dateLabel.SetDynamicResource(Label.TextColorProperty, "ParagraphColor");
                dateRow.Children.Add(dateLabel);
                cardContent.Children.Add(dateRow);

                // Picture with loading indicator
                AbsoluteLayout imageHolder = new AbsoluteLayout {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The placeholder image shows until the bound source has loaded, and
                // DownsampleToViewSize decodes the picture at the view's size rather than its full
                // size.
                CachedImage imageViewer = new CachedImage {
                    IsOpaque = true,
                    HeightRequest = 150,
                    DownsampleToViewSize = true,
                    LoadingPlaceholder = "default_gallery_image.jpg",
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                imageViewer.SetBinding(CachedImage.SourceProperty, "PublishingPageImage");
                // With All flags, bounds (0, 0, 1, 1) are proportions, so the picture fills the
                // whole holder.
                AbsoluteLayout.SetLayoutFlags(imageViewer, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(imageViewer, new Rectangle(0, 0, 1, 1));
                imageHolder.Children.Add(imageViewer);

                // Scale is 1.5 on iOS, 0.8 on Android and default(double), which is 0, on any
                // other platform.
                ActivityIndicator loadingIndicator = new ActivityIndicator {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsRunning = true,
                    Color = Color.Gray,
                    BackgroundColor = Color.Transparent,
                    Scale = Device.RuntimePlatform == Device.iOS ? 1.5 : Device.RuntimePlatform == Device.Android ? 0.8 : default(double)
                };
                // The source is set to the image itself, so IsVisible tracks the image's own
                // IsLoading rather than the item's binding context; the spinner hides once the
                // load ends.
                loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", source: imageViewer));
                AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.PositionProportional);
                // Position (0.5, 0.5) centres the spinner, and -1 for width and height lets it
                // take its own size.
                AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0.5, 0.5, -1, -1));
                imageHolder.Children.Add(loadingIndicator);
                cardContent.Children.Add(imageHolder);

                // Title, divider and "show more"
                StackLayout details = new StackLayout {
                    Padding = new Thickness(5)
                };
                Label titleLabel = new Label {
                    Margin = new Thickness(5),
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.Center
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleLabel.SetDynamicResource(VisualElement.StyleProperty, "BoldLabelFont");
                titleLabel.SetDynamicResource(Label.TextColorProperty, "ParagraphColor");
                details.Children.Add(titleLabel);

                // A 0.5-high BoxView coloured by the line resource acts as a hairline divider.
                BoxView separator = new BoxView {
                    HeightRequest = 0.5,
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "LineSeprator");
                details.Children.Add(separator);

                StackLayout showMoreRow = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center
                };
                Image readMoreIcon = new Image {
                    Source = "icon_read_more.png",
                    HeightRequest = 22,
                    VerticalOptions = LayoutOptions.Center
                };
                showMoreRow.Children.Add(readMoreIcon);

                // The translation is looked up once when the cell is built, not bound, so the text
                // does not change afterwards. The fixed RGB colour, unlike the other labels, does
                // not follow a resource.
                Label showMoreLabel = new Label {
                    Text = (string)((IMarkupExtension)new TranslateExtension { Text = "ShowMoreLabel" }).ProvideValue(null),
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.FromRgb(31, 100, 146)
                };
                showMoreLabel.SetDynamicResource(VisualElement.StyleProperty, "BoldLabelFont");
                showMoreRow.Children.Add(showMoreLabel);
                details.Children.Add(showMoreRow);
                cardContent.Children.Add(details);

                card.Content = cardContent;
                // The finished card becomes the cell's only view; callers receive the cell typed
                // as object.
                cell.View = card;
                return cell;
            }
        }
    }
}
