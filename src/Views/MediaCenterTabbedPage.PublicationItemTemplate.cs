/*
 * Builds, in code, the card that shows one publication item, and returns it wrapped in a ViewCell.
 * LoadDataTemplate stacks a date header, two divider rows, a bound title and a three-column action
 * grid inside a rounded Frame. FindResource looks up colors, styles and the date converter in the
 * owning page's resources first and then in the application's. Click handlers on root are hooked
 * to the read and download buttons. DataTriggers disable those buttons when the item's URL values
 * are empty strings. The root field must be set before LoadDataTemplate runs, because the first
 * resource lookup already reads root.Resources.
 */
using global::System;
using global::System.Collections.Generic;
using global::Xamarin.Forms;
using global::Xamarin.Forms.Xaml;

namespace SELRIREN.Views {
	public partial class MediaCenterTabbedPage : global::MvvmCross.Forms.Views.MvxContentPage<SELRIREN.ViewModels.MediaCenterTabbedViewModel> {
		private sealed partial class PublicationItemTemplate {
			/// <summary>
			/// Owning page that supplies the resource dictionary checked first and the click
			/// handlers. Each button's Clicked event holds a reference to it.
			/// </summary>
			internal MediaCenterTabbedPage root;
			/// <summary>
			/// Returns a fresh ViewCell on every call, typed as object to fit a DataTemplate
			/// factory of the form Func&lt;object&gt;. Every binding inside resolves against
			/// whatever item becomes the cell's BindingContext.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				var __frame = new global::Xamarin.Forms.Frame () {
					// Padding 0 with IsClippedToBounds lets the children reach the rounded corners
					// and be cut off there. A border color is looked up only on iOS; other
					// platforms get default(Color).
					HasShadow = true,
					Padding = new global::Xamarin.Forms.Thickness (0),
					IsClippedToBounds = true,
					CornerRadius = 15F,
					Margin = new global::Xamarin.Forms.Thickness (10D, 15D, 10D, 15D),
					BackgroundColor = global::Xamarin.Forms.Color.White,
					BorderColor = Device.RuntimePlatform == Device.iOS ? (Color)FindResource ("LineSeprator") : default (Color)
				};
				var __cell = new global::Xamarin.Forms.ViewCell () {
					View = __frame
				};
				// Gives each generated cell its own name scope, so names registered inside one
				// instance of the template do not clash with those of other cells.
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (__cell, new global::Xamarin.Forms.Internals.NameScope ());
				var __content = new global::Xamarin.Forms.StackLayout () {
					Orientation = global::Xamarin.Forms.StackOrientation.Vertical
				};
				// Top margin of 10 with no bottom margin keeps the header tight against the
				// divider row below it.
				var __header = new global::Xamarin.Forms.StackLayout () {
					Margin = new global::Xamarin.Forms.Thickness (10, 10, 10, 0),
					Orientation = global::Xamarin.Forms.StackOrientation.Horizontal,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
				};
				var __image = new global::Xamarin.Forms.Image () {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
				};
				__image.Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter ().ConvertFromInvariantString ("calendar_icon.png");
				__image.WidthRequest = 30D;
				__header.Children.Add (__image);
				var __dateLabel = new global::Xamarin.Forms.Label () {
					FontAttributes = (global::Xamarin.Forms.FontAttributes)new global::Xamarin.Forms.FontAttributesConverter ().ConvertFromInvariantString ("Bold"),
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("14"),
					HorizontalTextAlignment = (global::Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("Start"),
					TextColor = (Color)FindResource ("LogoViolet")
				};
				// ReleaseDate passes through the DateTimeFormater resource, with the string
				// "DateTimeFormat" as its converter parameter. The resource must implement
				// IValueConverter, or the cast fails while the cell is being built.
				__dateLabel.SetBinding (global::Xamarin.Forms.Label.TextProperty, new Binding ("ReleaseDate", converter: (IValueConverter)FindResource ("DateTimeFormater"), converterParameter: "DateTimeFormat"));
				__header.Children.Add (__dateLabel);
				__content.Children.Add (__header);
				var __dividers = new global::Xamarin.Forms.StackLayout () {
					Orientation = global::Xamarin.Forms.StackOrientation.Horizontal
				};
				// A short, thick accent bar sits at the start of the divider row. The thin line
				// beside it fills the rest of the row.
				var __boxView = new global::Xamarin.Forms.BoxView () {
					WidthRequest = 50D,
					HeightRequest = 3D,
					BackgroundColor = (Color)FindResource ("LogoPrimary")
				};
				__dividers.Children.Add (__boxView);
				var __lineView = new global::Xamarin.Forms.BoxView () {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
					Margin = new global::Xamarin.Forms.Thickness (-10D, 0D, -10D, 0D),
					HeightRequest = 0.1D,
					BackgroundColor = (Color)FindResource ("LineSeprator")
				};
				__dividers.Children.Add (__lineView);
				__content.Children.Add (__dividers);
				var __titleLabel = new global::Xamarin.Forms.Label () {
					Margin = new global::Xamarin.Forms.Thickness (5),
					HorizontalTextAlignment = (global::Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("Center"),
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
					Style = (global::Xamarin.Forms.Style)FindResource ("BoldLabelFont"),
					TextColor = (Color)FindResource ("ParagraphColor")
				};
				__titleLabel.SetBinding (global::Xamarin.Forms.Label.TextProperty, new Binding ("Title"));
				__content.Children.Add (__titleLabel);
				var __boxView1 = new global::Xamarin.Forms.BoxView () {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
					HeightRequest = 0.5D,
					Margin = new global::Xamarin.Forms.Thickness (10D, 0D, 10D, 0D),
					BackgroundColor = (Color)FindResource ("LineSeprator")
				};
				__content.Children.Add (__boxView1);
				// The three star columns split the width left after the two 8-unit gaps in a ratio
				// of 1.3 : 0.3 : 1.3. For example, 290 units leave 274, giving about 122.8, 28.3
				// and 122.8.
				var __grid = new global::Xamarin.Forms.Grid () {
					ColumnSpacing = 8D,
					BackgroundColor = global::Xamarin.Forms.Color.Transparent,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
				};
				__grid.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition () {
					Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("Auto")
				});
				__grid.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition () {
					Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("1.3*")
				});
				__grid.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition () {
					Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("0.3*")
				});
				__grid.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition () {
					Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("1.3*")
				});
				// Spacing of -10 pulls the read icon and its text 10 units toward each other.
				var __readStack = new global::Xamarin.Forms.StackLayout () {
					Spacing = -10D,
					Orientation = global::Xamarin.Forms.StackOrientation.Horizontal,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
				};
				global::Xamarin.Forms.Grid.SetColumn (__readStack, 0);
				var __imageButton = new global::Xamarin.Forms.ImageButton () {
					Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter ().ConvertFromInvariantString ("icon_read.png")
				};
				// The icon and the text button each have their own handler on root
				// (ImgBtnReadClickedAsync and BtnReadClickedAsync).
				__imageButton.Clicked += root.ImgBtnReadClickedAsync;
				// Binding "." sets CommandParameter to the whole data item rather than to one of
				// its properties.
				__imageButton.SetBinding (global::Xamarin.Forms.ImageButton.CommandParameterProperty, new Binding ("."));
				__imageButton.HeightRequest = 40D;
				__imageButton.WidthRequest = 30D;
				__imageButton.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
				__imageButton.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.EndAndExpand;
				__imageButton.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
				// Fires only while Html5Url equals the empty string. It disables the icon and
				// drops it to half opacity. The setters are undone once the value no longer
				// matches.
				var __readImageTrigger = new global::Xamarin.Forms.DataTrigger (typeof(global::Xamarin.Forms.ImageButton)) {
					Binding = new Binding ("Html5Url"),
					Value = ""
				};
				__readImageTrigger.Setters.Add (new global::Xamarin.Forms.Setter () {
					Property = global::Xamarin.Forms.VisualElement.IsEnabledProperty,
					Value = false
				});
				__readImageTrigger.Setters.Add (new global::Xamarin.Forms.Setter () {
					Property = global::Xamarin.Forms.VisualElement.OpacityProperty,
					Value = 0.5D
				});
				__imageButton.Triggers.Add (__readImageTrigger);
				__readStack.Children.Add (__imageButton);
				var __btnRead = new global::SELRIREN.Controls.EButton () {
					// The translated label is resolved once, when the cell is built. Because it is
					// assigned as a plain string, it is not bound and does not change later.
					Text = (string)((IMarkupExtension)new global::SELRIREN.Resx.TranslateExtension () { Text = "ReadTextText" }).ProvideValue (null)
				};
				__btnRead.Clicked += root.BtnReadClickedAsync;
				__btnRead.SetBinding (global::Xamarin.Forms.Button.CommandParameterProperty, new Binding ("."));
				__btnRead.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
				__btnRead.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("14");
				__btnRead.WidthRequest = 50D;
				__btnRead.FontAttributes = (global::Xamarin.Forms.FontAttributes)new global::Xamarin.Forms.FontAttributesConverter ().ConvertFromInvariantString ("Bold");
				__btnRead.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
				__btnRead.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand;
				__btnRead.TextColor = new global::Xamarin.Forms.Color (0.12156862765550613, 0.3921568691730499, 0.5725490450859070, 1);
				// Same Html5Url condition as the icon trigger. This one only disables the text
				// button and leaves its opacity unchanged.
				var __readButtonTrigger = new global::Xamarin.Forms.DataTrigger (typeof(global::SELRIREN.Controls.EButton)) {
					Binding = new Binding ("Html5Url"),
					Value = ""
				};
				__readButtonTrigger.Setters.Add (new global::Xamarin.Forms.Setter () {
					Property = global::Xamarin.Forms.VisualElement.IsEnabledProperty,
					Value = false
				});
				__btnRead.Triggers.Add (__readButtonTrigger);
				__readStack.Children.Add (__btnRead);
				__grid.Children.Add (__readStack);
				// A 1-unit-wide vertical separator placed in the narrow middle column. Its 5-unit
				// bottom margin keeps it off the bottom edge.
				var __boxView2 = new global::Xamarin.Forms.BoxView () {
					WidthRequest = 1D,
					Margin = new global::Xamarin.Forms.Thickness (0D, 0D, 0D, 5D),
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					BackgroundColor = (Color)FindResource ("LineSeprator")
				};
				global::Xamarin.Forms.Grid.SetColumn (__boxView2, 1);
				__grid.Children.Add (__boxView2);
				var __downloadStack = new global::Xamarin.Forms.StackLayout () {
					Spacing = 0D,
					Orientation = global::Xamarin.Forms.StackOrientation.Horizontal,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
				};
				global::Xamarin.Forms.Grid.SetColumn (__downloadStack, 2);
				// Overrides the Spacing of 0 from the initializer. Device.OnPlatform takes its
				// values in iOS, Android, WinPhone order, so only Android gets -10.
				__downloadStack.Spacing = (double)Device.OnPlatform (0, -10, 0);
				var __imageButton1 = new global::Xamarin.Forms.ImageButton () {
					Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter ().ConvertFromInvariantString ("icon_download.png")
				};
				// Wires the download icon and the download text button to separate handlers on
				// root, matching the pattern used for the read pair.
				__imageButton1.Clicked += root.ImgDownloaderSheetClickedAsync;
				__imageButton1.SetBinding (global::Xamarin.Forms.ImageButton.CommandParameterProperty, new Binding ("."));
				__imageButton1.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
				__imageButton1.WidthRequest = 30D;
				__imageButton1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.EndAndExpand;
				__imageButton1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
				// Keyed on DownloadUrl rather than Html5Url, so read and download are enabled
				// independently for each item. An empty DownloadUrl disables the icon and halves
				// its opacity.
				var __downloadImageTrigger = new global::Xamarin.Forms.DataTrigger (typeof(global::Xamarin.Forms.ImageButton)) {
					Binding = new Binding ("DownloadUrl"),
					Value = ""
				};
				__downloadImageTrigger.Setters.Add (new global::Xamarin.Forms.Setter () {
					Property = global::Xamarin.Forms.VisualElement.IsEnabledProperty,
					Value = false
				});
				__downloadImageTrigger.Setters.Add (new global::Xamarin.Forms.Setter () {
					Property = global::Xamarin.Forms.VisualElement.OpacityProperty,
					Value = 0.5D
				});
				__imageButton1.Triggers.Add (__downloadImageTrigger);
				__downloadStack.Children.Add (__imageButton1);
				var __btnDownload = new global::SELRIREN.Controls.EButton () {
					Text = (string)((IMarkupExtension)new global::SELRIREN.Resx.TranslateExtension () { Text = "DownloadText" }).ProvideValue (null)
				};
				__btnDownload.Clicked += root.BtnDownloaderSheetClickedAsync;
				__btnDownload.SetBinding (global::Xamarin.Forms.Button.CommandParameterProperty, new Binding ("."));
				__btnDownload.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
				__btnDownload.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("14");
				__btnDownload.FontAttributes = (global::Xamarin.Forms.FontAttributes)new global::Xamarin.Forms.FontAttributesConverter ().ConvertFromInvariantString ("Bold");
				__btnDownload.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
				__btnDownload.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand;
				// Uses the same literal color as the read button's text, so the two actions look
				// alike.
				__btnDownload.TextColor = new global::Xamarin.Forms.Color (0.12156862765550613, 0.3921568691730499, 0.5725490450859070, 1);
				// As on the read side, the text button is only disabled; its opacity is left as it
				// is.
				var __downloadButtonTrigger = new global::Xamarin.Forms.DataTrigger (typeof(global::SELRIREN.Controls.EButton)) {
					Binding = new Binding ("DownloadUrl"),
					Value = ""
				};
				__downloadButtonTrigger.Setters.Add (new global::Xamarin.Forms.Setter () {
					Property = global::Xamarin.Forms.VisualElement.IsEnabledProperty,
					Value = false
				});
				__btnDownload.Triggers.Add (__downloadButtonTrigger);
				__downloadStack.Children.Add (__btnDownload);
				__grid.Children.Add (__downloadStack);
				__content.Children.Add (__grid);
				// The frame's content is assigned last, after the whole tree has been built. The
				// cell that wraps the frame is what gets returned.
				__frame.Content = __content;
				return __cell;
			}

			/// <summary>
			/// Checks the page's own resources first, so a key defined there wins over the same key
			/// in the application resources. If the page has no Resources or lacks the key, the
			/// application dictionary is indexed with no existence check, so every key used above
			/// must exist in one of the two dictionaries.
			/// </summary>
			object FindResource (string key)
			{
				object value;
				if (root.Resources != null && root.Resources.TryGetValue (key, out value))
					return value;
				return Application.Current.Resources [key];
			}
		}
	}
}
