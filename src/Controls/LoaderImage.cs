/*
 * An absolute layout that shows a cached image filling its bounds, with a gray spinner centered
 * above it. Setting Url starts an unawaited load. The load passes the Url with 400 and 400 to the
 * registered IImageResizer, wraps the returned bytes in a stream-based image source and puts that
 * source in place of the default image. The spinner is shown when each load starts and is hidden
 * only when the load for the Url still current finishes.
 */
using System;
using System.Threading.Tasks;
using SELRIREN.Interface;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SELRIREN.Controls
{
    public class LoaderImage : AbsoluteLayout
    {
        /// <summary>
        /// Any change to Url runs UrlChanged, which starts the load.
        /// </summary>
        public static readonly BindableProperty UrlProperty = BindableProperty.Create(
            propertyName: "Url",
            returnType: typeof(string),
            declaringType: typeof(LoaderImage),
            defaultValue: default(string),
             defaultBindingMode: BindingMode.OneWay,
            propertyChanged: UrlChanged);

        private FFImageLoading.Forms.CachedImage CImage;
        private ActivityIndicator LoadingIndicator;


        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        private static void UrlChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Skips the reload when the same value is set again.
            if (oldValue == newValue) return;
            var ctrl = (LoaderImage)bindable;
            // Not awaited, so a later Url change can start before an earlier one finishes; only
            // the load of the current Url sets the image and hides the spinner.
            ctrl.UrlChangedAsync();
        }

        private async Task UrlChangedAsync()
        {
            LoadingIndicator.IsVisible = true;
            // Captured before the await so the check after it can tell whether Url changed in the
            // meantime.
            var url = Url;
            ImageSource source;
            try
            {
                source = await ResizeImage(url);
            }
            catch (Exception)
            {
                // An image that cannot be loaded shows the default image.
                source = "default_gallery_image.jpg";
            }
            // Example: Url is set to A, then to B. If A's load finishes last, url is A while Url
            // is B, so A's result is discarded and the image and spinner are left to B's load.
            if (url != Url)
                return;
            CImage.Source = source;
            LoadingIndicator.IsVisible = false;

        }

        private async Task<ImageSource> ResizeImage(string url)
        {
            // Task.Run moves the resizer call off the calling thread; the await then resumes here
            // before the source is returned.
            var imageSource = await Task.Run(async () =>
            {
                // Throws if no IImageResizer implementation is registered; UrlChangedAsync then
                // shows the default image.
                var resizedImage = await DependencyService.Get<IImageResizer>().MaxResizeImage(url, 400, 400);
                // The factory builds a new MemoryStream over the same bytes each time the source
                // is read, so the image can be decoded more than once.
                return ImageSource.FromStream(
                    () => new System.IO.MemoryStream(resizedImage));
            });
            return imageSource;
        }

        public LoaderImage()
        {
           
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            // Starts on the default image, which is also the loading placeholder, so something is
            // visible before the first Url load completes.
            this.CImage = new FFImageLoading.Forms.CachedImage
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,
                Source = "default_gallery_image.jpg",
                LoadingPlaceholder = "default_gallery_image.jpg"

            };

            this.LoadingIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Scale = 1.5,
                IsRunning = true,
                IsVisible = true,
                Color = Color.Gray
            };

            // The spinner is placed at the proportional center (0.5, 0.5) and keeps its own
            // natural size.
            AbsoluteLayout.SetLayoutBounds(LoadingIndicator, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(LoadingIndicator, AbsoluteLayoutFlags.PositionProportional);

            // Bounds 0, 0, 1, 1 with all flags proportional make the image cover the whole layout.
            AbsoluteLayout.SetLayoutBounds(CImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(CImage, AbsoluteLayoutFlags.All);

            // The image is added first so the spinner is drawn above it.
            this.Children.Add(CImage);
            Children.Add(LoadingIndicator);

        }


    }
}
