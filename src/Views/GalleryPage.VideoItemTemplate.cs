/*
 * Builds the row template for the gallery's video list. Each call to LoadDataTemplate returns a
 * new ViewCell holding a rounded, shadowed card. The card stacks a thumbnail bound to
 * ThumbnailUrl, a dimming overlay and a play icon, followed by a colored separator and a
 * translated caption. Colors and the caption converter are looked up by key through FindResource,
 * which searches the elements in parentValues before the application resources.
 */
using FFImageLoading.Forms;
using SELRIREN.Controls;
using Xamarin.Forms;

namespace SELRIREN.Views {
    public partial class GalleryPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.GalleryViewModel> {

        private sealed partial class VideoItemTemplate {
            /// <summary>
            /// Searched in order by FindResource, and the first match wins; when null, only
            /// application resources are searched.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// A fresh tree is built per call so each list row owns its views, and bindings resolve
            /// against that row's item.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ViewCell();

                var card = new ListFrame {
                    HasShadow = true,
                    IsClippedToBounds = true,
                    CornerRadius = 15f,
                    Margin = new Thickness(10, 15, 10, 15),
                    Padding = new Thickness(0)
                };
                // Only iOS is given a border color here.
                var borderColor = new OnPlatform<Color> {
                    iOS = (Color)FindResource("LineSeprator")
                };
                card.BorderColor = borderColor;

                var content = new FlexLayout {
                    Direction = FlexDirection.Column,
                    Padding = new Thickness(1)
                };

                var media = new AbsoluteLayout {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var thumbnail = new CachedImage();
                thumbnail.SetBinding(CachedImage.SourceProperty, new Binding("ThumbnailUrl"));
                thumbnail.IsOpaque = true;
                thumbnail.Aspect = Aspect.AspectFill;
                thumbnail.HeightRequest = 200;
                thumbnail.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Flags All with bounds (0,0,1,1) make the position and size proportional,
                // stretching the image over the whole media area.
                AbsoluteLayout.SetLayoutFlags(thumbnail, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(thumbnail, new Rectangle(0, 0, 1, 1));
                media.Children.Add(thumbnail);

                var overlay = new StackLayout {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Black,
                    Opacity = 0.6
                };
                AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0, 0, 1, 1));
                // Later children draw above earlier ones, so the order thumbnail, overlay, icon
                // gives a dimmed image with the icon on top.
                media.Children.Add(overlay);

                var playIcon = new Image {
                    Source = "icon_play.png",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                AbsoluteLayout.SetLayoutFlags(playIcon, AbsoluteLayoutFlags.PositionProportional);
                // Width and height of -1 mean the icon keeps its own size, and the proportional
                // position 0.5,0.5 centers it.
                AbsoluteLayout.SetLayoutBounds(playIcon, new Rectangle(0.5, 0.5, -1, -1));
                media.Children.Add(playIcon);

                content.Children.Add(media);

                var separator = new BoxView {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 2
                };
                separator.BackgroundColor = (Color)FindResource("LogoSecondary");
                content.Children.Add(separator);

                var captionArea = new StackLayout {
                    Padding = new Thickness(5)
                };

                var caption = new Label();
                // Binding "." passes the whole row item to the converter together with the
                // "Gallery_Videos" parameter.
                caption.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("valueTranslator"), converterParameter: "Gallery_Videos"));
                caption.Margin = new Thickness(5);
                caption.FontSize = 14;
                caption.TextColor = (Color)FindResource("ParagraphColor");
                captionArea.Children.Add(caption);

                content.Children.Add(captionArea);

                card.Content = content;
                cell.View = card;
                return cell;
            }

            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        // Entries that are not VisualElements, or that have no Resources, are
                        // skipped.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                // The ResourceDictionary indexer throws if the key is missing here too.
                return Application.Current.Resources[key];
            }
        }
    }
}
