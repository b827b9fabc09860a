/*
 * Shows the photos of one PhotoItem album as a swipeable carousel with one ContentPage per image,
 * opened at the chosen photo. Each page holds a header with a position counter and a close button,
 * then the image, then a title. Header and title start invisible, fade in when the page is
 * selected or appears, and fade out during gestures. A long vertical drag or the close button asks
 * PopUpPageService to pop this carousel, and on iOS each image can also be pinch-zoomed.
 */
using FFImageLoading.Forms;
using SELRIREN.Helpers;
using SELRIREN.Models;
using SELRIREN.Services.Common;
using Plugin.Multilingual;
using System;
using Xamarin.Forms;

namespace SELRIREN.Views
{
    public partial class GalleryCarousalPage : CarouselPage
    {
        /// <summary>
        /// ObjModel must be a PhotoItem or the cast throws. SelectedItem indexes both album.images
        /// and Children, so it must lie in 0 to images.Count-1; an album with no images leaves
        /// Children empty and the indexer then throws.
        /// </summary>
        public GalleryCarousalPage(object ObjModel, int SelectedItem)
        {
            InitializeComponent();
            PhotoItem album = (PhotoItem)ObjModel;

            for (int i = 0; i < album.images.Count; i++)
            {
                Children.Add(Page(album, i, SelectedItem));
            }

            CurrentPage = Children[SelectedItem];
        }

        /// <summary>
        /// Builds the page for image number index; SelectedItemIndx only decides whether the header
        /// and title fade in at once. The locals below are captured by the gesture handlers and
        /// live as long as the page.
        /// </summary>
        ContentPage Page(PhotoItem item, int index, int SelectedItemIndx)
        {
            // Each photo page keeps its own zoom and offset state, so a pinch on one photo starts
            // from that photo's own scale and translation.
            double currentScale = 1;
            double startScale = 1;
            double xOffset = 0;
            double yOffset = 0;

            // Starts fully transparent; only the FadeTo calls further down make it visible.
            Label Title = new Label { Text = item.Title, FontAttributes = FontAttributes.Bold, TextColor = Color.White, HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.End, Margin = new Thickness(0, 0, 0, 10), Opacity = 0 };

            string textCount = string.Empty;
            if (CultureSettings.IsArabic)
            {
                // The counter is one-based: index 2 in a ten-image album shows 3, the separator,
                // then 10.
                textCount = (index + 1).ToString() + " من " + item.images.Count.ToString();
            }
            else
            {
                textCount = (index + 1).ToString() + " of " + item.images.Count.ToString();
            }

            Label Count = new Label { Text = textCount, FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Color.White, HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.CenterAndExpand };

            var cancel = new ImageButton
            {
                BorderColor = Color.White,
                BackgroundColor = Color.Transparent,
                BorderWidth = 1,
                CornerRadius = 12,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 25,
                Padding = 5,
                Source = "close_icon.png",
            };
            // The handler is an instance method, so the close button on any page pops the whole
            // carousel.
            cancel.Clicked += CloseClickedAsync;

            var HeaderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Opacity = 0,
                Children = { Count, cancel }
            };

            if (Device.RuntimePlatform == "iOS")
            {
                HeaderLayout.Margin = new Thickness(0, 30, 0, 0);
            }

            // Loads item.images[index], showing the placeholder until it arrives and fitting it
            // without cropping.
            CachedImage image = new CachedImage
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit,
                DownsampleToViewSize = true,
                Source = item.images[index],
                LoadingPlaceholder = "default_gallery_image.jpg",
            };

            var stackLayout = new StackLayout
            {
                Children = { HeaderLayout, image, Title }
            };

            // The pan is attached to the whole stackLayout, so the sender is that layout and its
            // Parent is the ContentPage built below.
            var panGesture = new PanGestureRecognizer();
            panGesture.PanUpdated += ((s, e) =>
            {
                StackLayout sLayout = (StackLayout)s;
                switch (e.StatusType)
                {
                    case GestureStatus.Started:
                        HeaderLayout.FadeTo(0, 200, Easing.Linear);
                        Title.FadeTo(0, 200, Easing.Linear);
                        break;
                    case GestureStatus.Running:
                        // Vertical drags within 50 units either way leave the layout in place;
                        // beyond that it follows the finger.
                        if (e.TotalY < -50 || e.TotalY > 50)
                        {
                            sLayout.TranslationY = e.TotalY;
                        }
                        // These checks run in order on each update and the last one passed wins: a
                        // drag of 250 sets opacity to 0.8 and then 0.5.
                        if (e.TotalY < -100 || e.TotalY > 100)
                        {
                            ((ContentPage)sLayout.Parent).Opacity = 0.8;
                            sLayout.Opacity = 0.8;
                        }
                        if (e.TotalY < -200 || e.TotalY > 200)
                        {
                            ((ContentPage)sLayout.Parent).Opacity = 0.5;
                            sLayout.Opacity = 0.5;
                        }
                        if (e.TotalY < -300 || e.TotalY > 300)
                        {
                            ((ContentPage)sLayout.Parent).Opacity = 0.3;
                            sLayout.Opacity = 0.3;
                        }
                        // Past 300 units the carousel is popped during the running gesture,
                        // without waiting for release.
                        if (e.TotalY < -300 || e.TotalY > 300)
                        {
                            PopUpPageService.Instance.PopCarouselModalAsync(this);
                        }

                        break;
                    // On release, opacity goes back to 1 and the header and title fade in again.
                    case GestureStatus.Completed:
                        sLayout.TranslationX = e.TotalX;
                        sLayout.TranslationY = e.TotalY;

                        ((ContentPage)sLayout.Parent).Opacity = 1;
                        sLayout.Opacity = 1;
                        HeaderLayout.FadeTo(1, 200, Easing.Linear);
                        Title.FadeTo(1, 200, Easing.Linear);
                        break;
                }
            });
            stackLayout.GestureRecognizers.Add(panGesture);

            var pinchGesture = new PinchGestureRecognizer();
            pinchGesture.PinchUpdated += ((sender, e) =>
            {
                CachedImage img = (CachedImage)sender;
                if (e.Status == GestureStatus.Started)
                {
                    HeaderLayout.FadeTo(0, 200, Easing.Linear);
                    Title.FadeTo(0, 200, Easing.Linear);
                    // Anchoring at the top-left corner leaves the translation below to decide
                    // which point stays under the fingers.
                    startScale = img.Scale;
                    img.AnchorX = 0;
                    img.AnchorY = 0;
                }
                if (e.Status == GestureStatus.Running)
                {
                    // e.Scale is the change since the previous update, so it is folded into
                    // currentScale: starting from 1, updates of 1.1 and then 0.95 give 1.1 and
                    // then 1.05. The floor of 1 stops zooming out below the original size.
                    currentScale += (e.Scale - 1) * startScale;
                    currentScale = Math.Max(1, currentScale);
                    double renderedX = img.X + xOffset;
                    // Width and Height here belong to the carousel page, not the image. These
                    // lines turn the normalised ScaleOrigin into a fraction of the image, allowing
                    // for its current offset.
                    double deltaX = renderedX / Width;
                    double deltaWidth = Width / (img.Width * startScale);
                    double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;
                    double renderedY = img.Y + yOffset;
                    double deltaY = renderedY / Height;
                    double deltaHeight = Height / (img.Height * startScale);
                    double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;
                    // Shifts the image left and up by how much it grows at the pinch point, so
                    // that point stays roughly under the fingers.
                    double targetX = xOffset - (originX * img.Width) * (currentScale - startScale);
                    double targetY = yOffset - (originY * img.Height) * (currentScale - startScale);
                    // The bounds passed to Clamp run from minus the extra size to 0. For example,
                    // at scale 2 with a 300-wide image they are -300 and 0.
                    img.TranslationX = targetX.Clamp(-img.Width * (currentScale - 1), 0);
                    img.TranslationY = targetY.Clamp(-img.Height * (currentScale - 1), 0);
                    img.Scale = currentScale;
                }
                if (e.Status == GestureStatus.Completed)
                {
                    // Keeping the final translation lets the next pinch start from where this one
                    // left the image.
                    xOffset = img.TranslationX;
                    yOffset = img.TranslationY;
                    HeaderLayout.FadeTo(1, 200, Easing.Linear);
                    Title.FadeTo(1, 200, Easing.Linear);
                }
            });

            // The pinch recogniser is added only on iOS, so images on other platforms cannot be
            // zoomed.
            if (Device.RuntimePlatform == "iOS")
            {
                image.GestureRecognizers.Add(pinchGesture);
            }

            ContentPage modalPage = new ContentPage
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#80000000"),
                Content = stackLayout
            };
            // The page that opens first fades its header and title in at once; the others fade in
            // on their Appearing event.
            if (index == SelectedItemIndx)
            {
                HeaderLayout.FadeTo(1, 200, Easing.Linear);
                Title.FadeTo(1, 200, Easing.Linear);
            }

            modalPage.Appearing += ((s, e) =>
            {
                HeaderLayout.FadeTo(1, 200, Easing.Linear);
                Title.FadeTo(1, 200, Easing.Linear);
            });

            // Fading out here means a page swiped back to starts hidden and fades in again.
            modalPage.Disappearing += ((s, e) =>
            {
                HeaderLayout.FadeTo(0, 200, Easing.Linear);
                Title.FadeTo(0, 200, Easing.Linear);
            });

            return modalPage;
        }

        /// <summary>
        /// Passes this carousel to PopUpPageService, the same call that the long vertical drag
        /// makes.
        /// </summary>
        private void CloseClickedAsync(object sender, EventArgs e)
        {
            PopUpPageService.Instance.PopCarouselModalAsync(this);
        }
    }
}
