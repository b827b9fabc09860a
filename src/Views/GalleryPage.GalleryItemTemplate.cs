using System;
using System.Linq;
using MvvmCross.Forms.Presenters.Attributes;
using System.Threading.Tasks;
using SELRIREN.Models;
using MvvmCross.Forms.Views;
using MvvmCross.ViewModels;
using SELRIREN.ViewModels;
using SELRIREN.Controls;
using Xamarin.Essentials;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using i18n = SELRIREN.Resx.AppResources;

namespace SELRIREN.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxContentPagePresentation(WrapInNavigationPage = false, NoHistory = true)]
	public partial class GalleryPage : MvxContentPage<GalleryViewModel>
    {
		/// <summary>
		/// True only when the user picks the Yes button. The null title shows the message alone.
		/// </summary>
		async Task<bool> ShouldMakeCall()
		{
			bool answer = await DisplayAlert(null, i18n.MakeCallMsg , i18n.YesText, i18n.CancelText);
			return answer;
		}

		private void FlowListView_FlowItemTapped(object sender, ItemTappedEventArgs e)
		{
		}

		/// <summary>
		/// Builds one cell per gallery item. FileRef, Count and Title bind against the cell's
		/// binding context, which is the item.
		/// </summary>
		private sealed class GalleryItemTemplate
		{
			internal object LoadDataTemplate()
			{
				var resources = Application.Current.Resources;

				var cell = new ViewCell();

				var card = new ListFrame
				{
					HasShadow = true,
					IsClippedToBounds = true,
					CornerRadius = 15f,
					Margin = new Thickness(10, 15, 10, 15),
					Padding = new Thickness(0)
				};
				// Only iOS gets a border colour; other platforms keep the default Color.
				card.BorderColor = Device.RuntimePlatform == Device.iOS
					? (Color)resources["LineSeprator"]
					: default(Color);

				var content = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 0
				};

				// An AbsoluteLayout lets the loading indicator sit on top of the image.
				var imageHolder = new AbsoluteLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};

				var imageViewer = new CachedImage
				{
					StyleId = "ImageViewer",
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 220,
					Aspect = Aspect.AspectFill,
					DownsampleToViewSize = true,
					LoadingPlaceholder = "default_gallery_image.jpg"
				};
				imageViewer.SetBinding(CachedImage.SourceProperty, "FileRef");
				AbsoluteLayout.SetLayoutFlags(imageViewer, AbsoluteLayoutFlags.All);
				// With all flags proportional, (0, 0, 1, 1) makes the image fill the whole holder.
				AbsoluteLayout.SetLayoutBounds(imageViewer, new Rectangle(0, 0, 1, 1));
				imageHolder.Children.Add(imageViewer);

				var loadingIndicator = new ActivityIndicator
				{
					Margin = new Thickness(5),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					IsRunning = true,
					Color = Color.Gray,
					BackgroundColor = Color.Transparent
				};
				// Bound to the image control itself, not the item, so the spinner shows only while
				// CachedImage is loading.
				loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", source: imageViewer));
				AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.PositionProportional);
				// Proportional position 0.5, 0.5 centres the spinner; -1 width and height keep its
				// natural size.
				AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0.5, 0.5, -1, -1));
				switch (Device.RuntimePlatform)
				{
					case Device.iOS:
						loadingIndicator.Scale = 1.5;
						break;
					case Device.Android:
						loadingIndicator.Scale = 0.8;
						break;
					// Scale 0 hides the spinner on platforms other than iOS and Android.
					default:
						loadingIndicator.Scale = 0;
						break;
				}
				imageHolder.Children.Add(loadingIndicator);

				content.Children.Add(imageHolder);

				var separator = new BoxView
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 2,
					BackgroundColor = (Color)resources["LogoSecondary"]
				};
				content.Children.Add(separator);

				// The -10 top margin pulls the badge up 10 units so it overlaps the separator line
				// above it.
				var countBadge = new Frame
				{
					HasShadow = false,
					IsClippedToBounds = true,
					Margin = new Thickness(10, -10, 10, 0),
					HorizontalOptions = LayoutOptions.End,
					CornerRadius = 10f,
					Padding = new Thickness(10, 2, 10, 2),
					BackgroundColor = (Color)resources["LogoSecondary"]
				};

				var countLayout = new StackLayout
				{
					Spacing = 3,
					Orientation = StackOrientation.Horizontal
				};

				var countLabel = new Label
				{
					TextColor = Color.White,
					FontAttributes = FontAttributes.Bold,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.StartAndExpand
				};
				countLabel.SetBinding(Label.TextProperty, "Count");
				countLayout.Children.Add(countLabel);

				var photosIcon = new Image
				{
					Source = "icon_photos.png",
					HeightRequest = 17,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.End
				};
				countLayout.Children.Add(photosIcon);

				countBadge.Content = countLayout;
				content.Children.Add(countBadge);

				var titleLayout = new StackLayout
				{
					Padding = new Thickness(5)
				};

				var titleLabel = new Label
				{
					Margin = new Thickness(5),
					FontAttributes = FontAttributes.Bold,
					FontSize = 14,
					TextColor = (Color)resources["ParagraphColor"]
				};
				titleLabel.SetBinding(Label.TextProperty, "Title");
				titleLayout.Children.Add(titleLabel);

				content.Children.Add(titleLayout);

				card.Content = content;
				cell.View = card;
				return cell;
			}
		}
    }
}
