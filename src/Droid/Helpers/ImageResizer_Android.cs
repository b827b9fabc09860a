/*
 * Android image resizer that returns JPEG bytes. One method fetches an image from a URL and scales
 * it to fit a box while keeping its aspect ratio; the other scales raw image bytes to an exact
 * size. Both decode to a Bitmap, compress it into memory, recycle the bitmaps and return the
 * bytes. Neither awaits anything, so all the work, including the network read, runs on the calling
 * thread before the Task is returned.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using Java.Net;
using SELRIREN.Interface;
using SELRIREN.Droid.Helpers;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Drawable = Android.Graphics.Drawables.Drawable;

[assembly: Xamarin.Forms.Dependency(typeof(SELRIREN.Droid.Helpers.ImageResizer_Android))]
namespace SELRIREN.Droid.Helpers
{
    public class ImageResizer_Android : IImageResizer
    {

        public async Task<byte[]> MaxResizeImage(string url, float maxWidth, float maxHeight)
        {
            var options = new Android.Graphics.BitmapFactory.Options
            {
                InJustDecodeBounds = false,
                InPurgeable = true
            };
            using (Stream imageStream = new URL(url).OpenStream())
            using (Android.Graphics.Bitmap originalImage = Android.Graphics.BitmapFactory.DecodeStream(imageStream, null, options))
            {
                if (originalImage != null)
                {
                    var originalSize = new Size(originalImage.GetBitmapInfo().Width, originalImage.GetBitmapInfo().Height);
                    // The smaller factor keeps both sides inside the box. A 2000x1000 image in an
                    // 800x800 box gives min(0.4, 0.8) = 0.4, so 800x400. A smaller image gets a
                    // factor above 1 and is scaled up.
                    var ratio = Math.Min(maxWidth / originalSize.Width, maxHeight / originalSize.Height);
                    int width = (int)(ratio * originalSize.Width);
                    int height = (int)(ratio * originalSize.Height);
                    var newImage = Android.Graphics.Bitmap.CreateScaledBitmap(originalImage, width, height, false);
                    using (MemoryStream ms = new MemoryStream())
                    {
                        newImage.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 80, ms);
                        // At an unchanged size the scaled bitmap is the original itself, so both
                        // are recycled only once compressed.
                        originalImage.Recycle();
                        newImage.Recycle();
                        return ms.ToArray();
                    }
                }
                // A stream that does not decode as an image gives null.
                return null;
            }
        }

        /// <summary>
        /// Width and height are truncated to ints, and the aspect ratio is not kept. JPEG quality
        /// here is 100, against 80 above.
        /// </summary>
        public async Task<byte[]> ResizeImage(byte[] imageData, float width, float height)
        {
            Bitmap originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, false);
            using (MemoryStream ms = new MemoryStream())
            {
                resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                originalImage.Recycle();
                resizedImage.Recycle();
                return ms.ToArray();
            }
        }
    }
}
