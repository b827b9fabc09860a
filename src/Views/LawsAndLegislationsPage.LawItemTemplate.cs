/*
 * Builds one law or legislation list entry as a framed card: the modified date, the decision
 * number, the title, and a bottom row with read and download actions. Colors, styles and
 * converters come from GetResource, which checks the page first and then the application, and
 * button captions come from Translate. Each action button carries its bound item as
 * CommandParameter and sends its click to one of the page's async handlers. Data triggers turn an
 * action off when its bound URL value equals the empty string.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Forms.Views;
using Newtonsoft.Json;
using SELRIREN.Controls;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LawsAndLegislationsPage : MvxContentPage<LawsAndLegislationsViewModel>
    {
        /// <summary>
        /// Looks the key up in the page's own ResourceDictionary first, so a page entry hides an
        /// application entry with the same key. The application indexer throws KeyNotFoundException
        /// when neither dictionary has the key, and the casts at the call sites throw if the stored
        /// value has another type.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Passes a null service provider to ProvideValue and casts the result to string, so the
        /// key must resolve to a string value or the cast fails.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Every call creates new controls, bindings and event subscriptions, so cells never share
        /// views. All binding paths are relative to the cell's BindingContext, which is the list
        /// item.
        /// </summary>
        private ViewCell CreateLawItemCell()
        {
            // One color shared by both action captions, so the read and download texts always
            // match.
            var buttonTextColor = Color.FromHex("#1F6492");

            var calendarImage = new Image
            {
                Source = "calendar_icon.png",
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };

            var modifiedLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)GetResource("LogoViolet")
            };
            // The converter and its parameter format Modified for display; the cast fails unless
            // the DateTimeFormater resource is an IValueConverter.
            modifiedLabel.SetBinding(Label.TextProperty, new Binding("Modified", converter: (IValueConverter)GetResource("DateTimeFormater"), converterParameter: "DateTimeFormat"));

            var dateLayout = new StackLayout
            {
                Margin = new Thickness(10, 10, 10, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { calendarImage, modifiedLabel }
            };

            // A fixed 50-wide accent bar followed by a thin line that fills the rest of the row;
            // the line's -10 side margins let it run 10 units past its slot on each side.
            var accentLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new BoxView
                    {
                        WidthRequest = 50,
                        HeightRequest = 3,
                        BackgroundColor = (Color)GetResource("LogoPrimary")
                    },
                    new BoxView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(-10, 0, -10, 0),
                        HeightRequest = 0.1,
                        BackgroundColor = (Color)GetResource("LineSeprator")
                    }
                }
            };

            var numberLabel = new Label
            {
                Margin = new Thickness(10, 5, 10, 0),
                FontSize = 14,
                Style = (Style)GetResource("BoldLabelFont"),
                TextColor = (Color)GetResource("ParagraphColor")
            };
            // Binding paths are plain strings, so they must match the item's property names
            // exactly, including the _x0020_ sequences, or the label stays empty without any
            // error.
            numberLabel.SetBinding(Label.TextProperty, "Decision_x0020_No");

            var titleLabel = new Label
            {
                Margin = new Thickness(5),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)GetResource("BoldLabelFont"),
                TextColor = (Color)GetResource("ParagraphColor")
            };
            titleLabel.SetBinding(Label.TextProperty, "Laws_x0020_and_x0020_Legislation");

            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 0.5,
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = (Color)GetResource("LineSeprator")
            };

            // The icon is always drawn at half opacity; the trigger below only changes IsEnabled.
            var readImageButton = new ImageButton
            {
                Source = "icon_read.png",
                HeightRequest = 40,
                Opacity = 0.5,
                WidthRequest = 30,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Triggers =
                {
                    new DataTrigger(typeof(ImageButton))
                    {
                        // The value compared with "" is the converter's output, not the raw
                        // DescriptionURL, so whether a null URL disables this button depends on
                        // what ValueTranslator returns for "NullToString".
                        Binding = new Binding("DescriptionURL", converter: (IValueConverter)GetResource("ValueTranslator"), converterParameter: "NullToString"),
                        Value = "",
                        Setters = { new Setter { Property = VisualElement.IsEnabledProperty, Value = false } }
                    }
                }
            };
            // The handler is attached to each new cell, and "." binds CommandParameter to the
            // whole item so the handler can read it from the sender.
            readImageButton.Clicked += ImgReadClickedAsync;
            readImageButton.SetBinding(ImageButton.CommandParameterProperty, ".");

            var readButton = new EButton
            {
                Text = Translate("DescriptionText"),
                BackgroundColor = Color.Transparent,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = buttonTextColor,
                Triggers =
                {
                    new DataTrigger(typeof(EButton))
                    {
                        // Same condition as the icon's trigger, so the icon and the caption are
                        // enabled or disabled together.
                        Binding = new Binding("DescriptionURL", converter: (IValueConverter)GetResource("ValueTranslator"), converterParameter: "NullToString"),
                        Value = "",
                        Setters =
                        {
                            new Setter { Property = VisualElement.IsEnabledProperty, Value = false },
                            new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 }
                        }
                    }
                }
            };
            // Uses the same "." CommandParameter pattern as the icon, so either control gives its
            // handler the same item.
            readButton.Clicked += BtnReadClickedAsync;
            readButton.SetBinding(Button.CommandParameterProperty, ".");

            var readLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { readImageButton, readButton }
            };

            // A 1-unit vertical rule placed in the narrow middle column of the grid; its bottom
            // margin stops it 5 units short.
            var columnSeparator = new BoxView
            {
                WidthRequest = 1,
                Margin = new Thickness(0, 0, 0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = (Color)GetResource("LineSeprator")
            };

            var downloadImageButton = new ImageButton
            {
                Source = "icon_download.png",
                BackgroundColor = Color.Transparent,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Triggers =
                {
                    new DataTrigger(typeof(ImageButton))
                    {
                        // The download controls are disabled only when the file's Url is exactly "".
                        // A null value does not match this trigger and leaves them enabled.
                        Binding = new Binding("File_x0020_URL.Url"),
                        Value = "",
                        Setters = { new Setter { Property = VisualElement.IsEnabledProperty, Value = false } }
                    }
                }
            };
            // Download clicks go to a separate handler, which receives the bound item through
            // CommandParameter.
            downloadImageButton.Clicked += ImgDownloaderSheetClickedAsync;
            downloadImageButton.SetBinding(ImageButton.CommandParameterProperty, ".");

            var downloadButton = new EButton
            {
                Text = Translate("DownloadText"),
                BackgroundColor = Color.Transparent,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = buttonTextColor,
                Triggers =
                {
                    new DataTrigger(typeof(EButton))
                    {
                        // Unlike the read caption, this trigger sets no opacity, so a disabled
                        // download caption keeps full opacity.
                        Binding = new Binding("File_x0020_URL.Url"),
                        Value = "",
                        Setters = { new Setter { Property = VisualElement.IsEnabledProperty, Value = false } }
                    }
                }
            };
            downloadButton.Clicked += BtnDownloaderSheetClickedAsync;
            downloadButton.SetBinding(Button.CommandParameterProperty, ".");

            // On Android a spacing of -10 pulls the caption 10 units toward its icon; every other
            // platform uses 0.
            var downloadLayout = new StackLayout
            {
                Spacing = Device.RuntimePlatform == Device.Android ? -10 : 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { downloadImageButton, downloadButton }
            };

            // The star widths split the space left after two 8-unit gaps in the ratio 1.3 : 0.3 :
            // 1.3. For example, a 306-wide grid leaves 290, giving 130 to read, 30 to the
            // separator and 130 to download.
            var actionsGrid = new Grid
            {
                ColumnSpacing = 8,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) }
                }
            };
            // The arguments are column then row, so read, separator and download fill columns 0, 1
            // and 2 of the single auto-height row.
            actionsGrid.Children.Add(readLayout, 0, 0);
            actionsGrid.Children.Add(columnSeparator, 1, 0);
            actionsGrid.Children.Add(downloadLayout, 2, 0);

            // The children are stacked top to bottom in this order, so reordering the list moves
            // the sections on the card.
            var contentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { dateLayout, accentLayout, numberLabel, titleLabel, separator, actionsGrid }
            };

            // Zero padding with clipping lets the content reach the 15-radius rounded corners
            // without overflowing them. Only iOS gets a visible border color.
            var frame = new Frame
            {
                HasShadow = true,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                CornerRadius = 15,
                Margin = new Thickness(10, 15, 10, 15),
                BackgroundColor = Color.White,
                BorderColor = Device.RuntimePlatform == Device.iOS ? (Color)GetResource("LineSeprator") : default(Color),
                Content = contentLayout
            };

            // The frame becomes the cell's view; the list supplies the BindingContext that every
            // binding above resolves against.
            return new ViewCell { View = frame };
        }
    }
}
