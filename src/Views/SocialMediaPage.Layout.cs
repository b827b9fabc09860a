/*
 * Builds the social-media page's view tree, choosing between loading XAML and building the tree in
 * C#. InitializeComponent first asks the resource loader, then the XAML file provider, for the
 * page's XAML. If either can supply it, InitializeComponent defers to __InitComponentRuntime.
 * Otherwise it builds the tree by hand: a 50-unit coloured band, a scroll view pulled up over it,
 * a hidden "Waiting for network" banner, and five cards from CreateSocialCard. Each card hands
 * back its "View" frame through an out parameter. RegisterName then publishes the six fields into
 * the page's name scope, so lookups by name work whichever path ran.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace SELRIREN.Views
{
	public partial class SocialMediaPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.SocialMediaViewModel>
	{
		/// <summary>
		/// Set by whichever build path runs; in the hand-built path it starts with IsVisible false.
		/// </summary>
		StackLayout NetworkContainer;
		/// <summary>
		/// Each Open* frame is the "View" pill inside its card; CreateSocialCard assigns it through
		/// its out parameter.
		/// </summary>
		Frame OpenFacebook;
		Frame OpenTwitter;
		Frame OpenInstagram;
		Frame OpenLinkedIn;
		Frame OpenYoutube;

		/// <summary>
		/// The checks run in a fixed order: resource loader, then file provider, then the
		/// hand-built fallback.
		/// </summary>
		private void InitializeComponent ()
		{
			var __resourceLoader = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery
			{
				AssemblyName = ((global::System.Reflection.TypeInfo)typeof(SocialMediaPage)).Assembly.GetName (),
				ResourcePath = "Views/SocialMediaPage.xaml",
				Instance = this
			};
			// When the resource loader can serve Views/SocialMediaPage.xaml for this instance, the
			// XAML wins; the early return keeps the hand-built tree from also setting Content.
			if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor (__resourceLoader)) {
				__InitComponentRuntime ();
				return;
			}
			// XamlFileProvider is a delegate that may be unset, so it is null-checked before being
			// called with this page's runtime type.
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider (base.GetType ()) != null) {
				__InitComponentRuntime ();
				return;
			}

			// GetStaticResource throws KeyNotFoundException if neither the page nor the
			// application defines the key, so PageBackground, LogoPrimary and the other keys used
			// below must exist before this runs.
			BackgroundColor = (Color)GetStaticResource ("PageBackground");
			// The title text comes from TranslateExtension for the key SocialMediaLabel, called
			// directly with no service provider.
			Title = (string)((IMarkupExtension)new global::SELRIREN.Resx.TranslateExtension { Text = "SocialMediaLabel" }).ProvideValue (null);

			var layout = new StackLayout {
				Spacing = 0,
				Orientation = StackOrientation.Vertical
			};
			// The band occupies y 0 to 50; the scroll view's -50 top margin then moves its start
			// from 50 to 0, so the cards scroll over the band.
			var boxview = new BoxView {
				HeightRequest = 50,
				BackgroundColor = (Color)GetStaticResource ("LogoPrimary")
			};
			layout.Children.Add (boxview);

			var scrollview = new ScrollView {
				VerticalScrollBarVisibility = ScrollBarVisibility.Never,
				Margin = new Thickness (0, -50, 0, 0),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			var stacklayout = new StackLayout {
				Padding = new Thickness (10, 0, 10, 0),
				VerticalOptions = LayoutOptions.Start,
				Orientation = StackOrientation.Vertical
			};

			NetworkContainer = new StackLayout {
				IsVisible = false,
				Spacing = 0,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Horizontal
			};
			// The spinner is drawn at full size on iOS and half size on Android.
			NetworkContainer.Children.Add (new ActivityIndicator {
				Margin = new Thickness (5),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				IsRunning = true,
				Color = Color.White,
				BackgroundColor = Color.Transparent,
				Scale = new OnPlatform<double> {
					Platforms = {
						new On { Platform = new List<string> { "iOS" }, Value = 1d },
						new On { Platform = new List<string> { "Android" }, Value = 0.5d }
					}
				}
			});
			NetworkContainer.Children.Add (new Label {
				Text = "Waiting for network",
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.White,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			});
			stacklayout.Children.Add (NetworkContainer);

			// Every card gets a 15-unit top gap; only the picture height differs: 300, 300, 150,
			// 210 and 240.
			stacklayout.Children.Add (CreateSocialCard ("facebook_icon.png", "مكتب كونتوسو للبث", "sm_facebook.png", 300, new Thickness (0, 15, 0, 0), out OpenFacebook));
			stacklayout.Children.Add (CreateSocialCard ("twitter_icon.png", "مكتب كونتوسو للبث", "sm_twitter.png", 300, new Thickness (0, 15, 0, 0), out OpenTwitter));
			stacklayout.Children.Add (CreateSocialCard ("instagram_icon.png", "مكتب كونتوسو للبث", "sm_instagram.png", 150, new Thickness (0, 15, 0, 0), out OpenInstagram));
			stacklayout.Children.Add (CreateSocialCard ("linkedin_icon.png", "Contoso Broadcast Bureau - مكتب كونتوسو للب", "sm_linkedin.png", 210, new Thickness (0, 15, 0, 0), out OpenLinkedIn));
			// The last card also gets a 15-unit bottom margin, so it does not touch the end of the
			// scroll content.
			stacklayout.Children.Add (CreateSocialCard ("youtube_icon.png", "ALBETOR", "sm_youtube.png", 240, new Thickness (0, 15, 0, 15), out OpenYoutube));

			// An existing name scope is reused; a new one is created only when the page has none.
			var nameScope = NameScope.GetNameScope (this) ?? new NameScope ();
			NameScope.SetNameScope (this, nameScope);
			RegisterName (nameScope, "NetworkContainer", NetworkContainer);
			RegisterName (nameScope, "OpenFacebook", OpenFacebook);
			RegisterName (nameScope, "OpenTwitter", OpenTwitter);
			RegisterName (nameScope, "OpenInstagram", OpenInstagram);
			RegisterName (nameScope, "OpenLinkedIn", OpenLinkedIn);
			RegisterName (nameScope, "OpenYoutube", OpenYoutube);

			// Content is assigned only after every child and name is in place.
			scrollview.Content = stacklayout;
			layout.Children.Add (scrollview);
			Content = layout;
		}

		/// <summary>
		/// Builds the page from the XAML that the provider serves, then fills each field from the
		/// element of the same x:Name.
		/// </summary>
		void __InitComponentRuntime ()
		{
			// The fields are filled only after LoadFromXaml, because FindByName searches the name
			// scope that loading creates.
			this.LoadFromXaml (typeof (SocialMediaPage));
			NetworkContainer = this.FindByName<StackLayout> ("NetworkContainer");
			OpenFacebook = this.FindByName<Frame> ("OpenFacebook");
			OpenTwitter = this.FindByName<Frame> ("OpenTwitter");
			OpenInstagram = this.FindByName<Frame> ("OpenInstagram");
			OpenLinkedIn = this.FindByName<Frame> ("OpenLinkedIn");
			OpenYoutube = this.FindByName<Frame> ("OpenYoutube");
		}

		/// <summary>
		/// Builds one rounded, clipped card with a header row (icon and two labels) above a picture
		/// area. In the picture area, the image and a 0.7-opacity black overlay are stacked, and
		/// the overlay holds the View button. It returns the card and passes the button out.
		/// </summary>
		Frame CreateSocialCard (string iconSource, string title, string pictureSource, double pictureHeight, Thickness margin, out Frame viewButton)
		{
			var card = new Frame {
				HasShadow = true,
				CornerRadius = 15,
				IsClippedToBounds = true,
				Padding = new Thickness (0),
				Margin = margin,
				BackgroundColor = Color.White,
				BorderColor = new OnPlatform<Color> { iOS = (Color)GetStaticResource ("LineSeprator") }
			};

			var body = new StackLayout { Orientation = StackOrientation.Vertical };

			var header = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness (10)
			};
			// The disabled ImageButton acts as a static round icon: CornerRadius 20 is half of
			// HeightRequest 40, which gives a circle.
			header.Children.Add (new ImageButton {
				Source = iconSource,
				HeightRequest = 40,
				IsEnabled = false,
				CornerRadius = 20,
				BackgroundColor = new Color (1, 1, 1, 1),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand
			});
			var titles = new StackLayout {
				Orientation = StackOrientation.Vertical,
				Spacing = 0
			};
			titles.Children.Add (new Label {
				Text = title,
				Style = (Style)GetStaticResource ("BoldLabelFont"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = (Color)GetStaticResource ("LogoViolet")
			});
			// Every card shows the same handle text.
			titles.Children.Add (new Label {
				Text = "@ALBETOR",
				FontSize = 12,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = (Color)GetStaticResource ("ParagraphColor")
			});
			header.Children.Add (titles);
			body.Children.Add (header);

			var picture = new AbsoluteLayout {
				BackgroundColor = Color.Transparent,
				HeightRequest = pictureHeight,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			var image = new global::FFImageLoading.Forms.CachedImage {
				Source = pictureSource,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Aspect = Aspect.AspectFit
			};
			// The All flag makes bounds (0, 0, 1, 1) proportional, so the image fills the full
			// width and the pictureHeight of the area, scaled with AspectFit.
			AbsoluteLayout.SetLayoutFlags (image, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (image, new Rectangle (0, 0, 1, 1));
			picture.Children.Add (image);

			var overlay = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Black,
				Opacity = 0.7,
				Orientation = StackOrientation.Vertical
			};
			// The overlay uses the same proportional bounds and covers the image exactly. Its 0.7
			// opacity also applies to the View button inside it.
			AbsoluteLayout.SetLayoutFlags (overlay, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (overlay, new Rectangle (0, 0, 1, 1));

			// CornerRadius 15 is half of HeightRequest 30, which gives the button a pill shape.
			viewButton = new Frame {
				HasShadow = false,
				Padding = new Thickness (15, 0, 15, 0),
				BorderColor = Color.White,
				HeightRequest = 30,
				CornerRadius = 15,
				BackgroundColor = Color.Black,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			var buttonContent = new StackLayout { Orientation = StackOrientation.Horizontal };
			buttonContent.Children.Add (new Image {
				Source = "icon_view_open.png",
				WidthRequest = 30,
				VerticalOptions = LayoutOptions.Center
			});
			buttonContent.Children.Add (new Label {
				Text = "View",
				TextColor = Color.White,
				FontAttributes = FontAttributes.Bold,
				FontSize = 16,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			});
			viewButton.Content = buttonContent;
			overlay.Children.Add (viewButton);
			picture.Children.Add (overlay);
			body.Children.Add (picture);

			card.Content = body;
			return card;
		}

		/// <summary>
		/// Looks up the page's own Resources first, then the application's, and throws if neither
		/// has the key. Callers cast the result, so a value of the wrong type fails at the cast.
		/// </summary>
		object GetStaticResource (string key)
		{
			object value;
			// A page-level entry overrides an application-level entry with the same key.
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			throw new KeyNotFoundException ($"StaticResource not found for key {key}");
		}

		/// <summary>
		/// Adds the element to the scope under its field name.
		/// </summary>
		static void RegisterName (INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName (name, element);
			// An existing StyleId is kept; only a null one is replaced with the name.
			if (element.StyleId == null)
				element.StyleId = name;
		}
	}
}
