/*
 * Builds the card shown for each open-data item in code: a rounded frame holding a year header, an
 * accent line, a translated title and a row with read and download actions. Every binding path is
 * relative to the cell's BindingContext, so one layout serves any item with Year, ReadUrl and
 * DownloadUrl. Colors, styles and the title converter are looked up through GetResource, which
 * checks the page's dictionary before the application's. Each action pairs an icon and a text
 * button that raise Clicked handlers with the bound item as CommandParameter. Data triggers
 * disable these controls when the matching URL is an empty string.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Views;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using SELRIREN.Models;
using SELRIREN.Controls;
using SELRIREN.Helpers;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenDataPage : MvxContentPage<OpenDataViewModel>
    {
        /// <summary>
        /// Static, so the hex string is parsed once and shared by the Read and Download text of
        /// every cell.
        /// </summary>
        private static readonly Color ActionTextColor = Color.FromHex("#1F6492");

        /// <summary>
        /// Page-level Resources win over application resources, so the page can override a shared
        /// key. Callers cast the result directly, so a value of the wrong type throws at the cast.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Uses the indexer, not TryGetValue, so a key found in neither dictionary throws
            // instead of returning null.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Returns a new cell on each call. The cells share no state except the static color, and
        /// every binding here resolves against the item the cell is later given.
        /// </summary>
        private ViewCell CreateOpenDataCell()
        {
            var cell = new ViewCell();

            // Zero padding and clipping keep the children inside the 15-unit rounded corners. Only
            // iOS gets the LineSeprator border; other platforms get default(Color).
            var frame = new Frame
            {
                HasShadow = true,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                CornerRadius = 15f,
                Margin = new Thickness(10, 15, 10, 15),
                BackgroundColor = Color.White,
                BorderColor = Device.RuntimePlatform == Device.iOS ? (Color)GetResource("LineSeprator") : default(Color)
            };

            var content = new StackLayout { Orientation = StackOrientation.Vertical };

            // Year header
            var header = new StackLayout
            {
                Margin = new Thickness(10, 10, 10, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            header.Children.Add(new Image
            {
                Source = "calendar_icon.png",
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            });
            var yearLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)GetResource("LogoViolet")
            };
            // Bound by path rather than set, so the label follows the item and updates if Year
            // raises a change notification.
            yearLabel.SetBinding(Label.TextProperty, "Year");
            header.Children.Add(yearLabel);
            content.Children.Add(header);

            // Accent line
            var accent = new StackLayout { Orientation = StackOrientation.Horizontal };
            accent.Children.Add(new BoxView
            {
                WidthRequest = 50,
                HeightRequest = 3,
                BackgroundColor = (Color)GetResource("LogoPrimary")
            });
            // The negative horizontal margins stretch this hairline 10 units past each side of its
            // row, so it runs on beyond the 50-unit accent bar.
            accent.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(-10, 0, -10, 0),
                HeightRequest = 0.1,
                BackgroundColor = (Color)GetResource("LineSeprator")
            });
            content.Children.Add(accent);

            // Title
            var titleLabel = new Label
            {
                Margin = new Thickness(5),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)GetResource("BoldLabelFont"),
                TextColor = (Color)GetResource("ParagraphColor")
            };
            // The "." path hands the whole item, not one property, to the valueTranslator
            // converter, with "OpenData" as its parameter, and the title text is whatever the
            // converter returns.
            titleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)GetResource("valueTranslator"), converterParameter: "OpenData"));
            content.Children.Add(titleLabel);

            content.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 0.5,
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = (Color)GetResource("LineSeprator")
            });

            // Actions
            var actions = new Grid
            {
                ColumnSpacing = 8,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The row is sized to its content, so the action area is as tall as its tallest
            // column.
            actions.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The columns are 1.3 : 0.3 : 1.3 stars after two 8-unit gaps. With 316 units of
            // width, 300 remain and split into about 134.5, 31.0 and 134.5.
            actions.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });
            actions.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            actions.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });

            // Negative spacing pulls the Read text 10 units toward its icon on every platform.
            var readLayout = new StackLayout
            {
                Spacing = -10,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(readLayout, 0);

            var readImage = new ImageButton
            {
                Source = "icon_read.png",
                HeightRequest = 40,
                WidthRequest = 30,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // The actions run through Clicked handlers. CommandParameter is still bound so a
            // handler can read the item from the sender.
            readImage.Clicked += ImgReadClickedAsync;
            readImage.SetBinding(ImageButton.CommandParameterProperty, ".");
            // The trigger fires only when ReadUrl equals "" exactly, which disables the icon and
            // dims it to half opacity. A null ReadUrl does not match, so the controls stay
            // enabled.
            readImage.Triggers.Add(new DataTrigger(typeof(ImageButton))
            {
                Binding = new Binding("ReadUrl"),
                Value = "",
                Setters =
                {
                    new Setter { Property = VisualElement.IsEnabledProperty, Value = false },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 }
                }
            });
            readLayout.Children.Add(readImage);

            // The translated text is fetched once through ProvideValue and stored as a plain
            // string, so a later change of language does not update cells that already exist.
            var readButton = new EButton
            {
                Text = (string)new TranslateExtension { Text = "ReadTextText" }.ProvideValue(null),
                BackgroundColor = Color.Transparent,
                FontSize = 14,
                WidthRequest = 50,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ActionTextColor
            };
            readButton.Clicked += BtnReadClickedAsync;
            readButton.SetBinding(Button.CommandParameterProperty, ".");
            // Uses the same empty-ReadUrl test as the icon but only disables the button, leaving
            // its opacity unchanged.
            readButton.Triggers.Add(new DataTrigger(typeof(EButton))
            {
                Binding = new Binding("ReadUrl"),
                Value = "",
                Setters =
                {
                    new Setter { Property = VisualElement.IsEnabledProperty, Value = false }
                }
            });
            readLayout.Children.Add(readButton);
            actions.Children.Add(readLayout);

            // Vertical separator in the narrow middle column. The bottom margin keeps it 5 units
            // off the card's lower edge.
            var divider = new BoxView
            {
                WidthRequest = 1,
                Margin = new Thickness(0, 0, 0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = (Color)GetResource("LineSeprator")
            };
            Grid.SetColumn(divider, 1);
            actions.Children.Add(divider);

            // The icon-to-text overlap applies only on Android. Other platforms use zero spacing,
            // unlike the read layout, which uses -10 on every platform.
            var downloadLayout = new StackLayout
            {
                Spacing = Device.RuntimePlatform == Device.Android ? -10 : 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(downloadLayout, 2);

            var downloadImage = new ImageButton
            {
                Source = "icon_download.png",
                BackgroundColor = Color.Transparent,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // The download icon and download text call different handlers,
            // ImgDownloaderSheetClickedAsync and BtnDownloaderSheetClickedAsync, and both receive
            // the item as CommandParameter.
            downloadImage.Clicked += ImgDownloaderSheetClickedAsync;
            downloadImage.SetBinding(ImageButton.CommandParameterProperty, ".");
            // An empty DownloadUrl disables and dims the icon. As with ReadUrl, null is not
            // matched.
            downloadImage.Triggers.Add(new DataTrigger(typeof(ImageButton))
            {
                Binding = new Binding("DownloadUrl"),
                Value = "",
                Setters =
                {
                    new Setter { Property = VisualElement.IsEnabledProperty, Value = false },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 }
                }
            });
            downloadLayout.Children.Add(downloadImage);

            var downloadButton = new EButton
            {
                Text = (string)new TranslateExtension { Text = "DownloadText" }.ProvideValue(null),
                BackgroundColor = Color.Transparent,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ActionTextColor
            };
            downloadButton.Clicked += BtnDownloaderSheetClickedAsync;
            downloadButton.SetBinding(Button.CommandParameterProperty, ".");
            downloadButton.Triggers.Add(new DataTrigger(typeof(EButton))
            {
                Binding = new Binding("DownloadUrl"),
                Value = "",
                Setters =
                {
                    new Setter { Property = VisualElement.IsEnabledProperty, Value = false }
                }
            });
            downloadLayout.Children.Add(downloadButton);
            actions.Children.Add(downloadLayout);

            content.Children.Add(actions);

            // The content is attached to the frame, and the frame becomes the cell's view.
            frame.Content = content;
            cell.View = frame;
            return cell;
        }
    }
}
