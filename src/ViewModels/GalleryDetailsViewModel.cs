/*
 * Turns the PhotoItem passed in at navigation into bindable gallery properties. MvvmCross calls
 * Prepare with the item before the view binds. Prepare splits the images list into three preview
 * images, a total count and the remaining photos, and each setter raises a change notification.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmCross.ViewModels;
using SELRIREN.Interfaces;
using SELRIREN.Models;

namespace SELRIREN.ViewModels
{
    public class GalleryDetailsViewModel : MvxViewModel<PhotoItem>
    {
        /// <summary>
        /// Static, so every instance shares it, and each new instance replaces the service held for
        /// all of them.
        /// </summary>
        static IApiService _api;

        public GalleryDetailsViewModel(IApiService apiService)
        {
            _api = apiService;
        }

        public override void Prepare(PhotoItem photoItem)
        {
            PhotoItem = photoItem;

            // With a null list the three image properties are not assigned and stay null on a new
            // instance, while the count becomes 0 and ListPhotos becomes empty.
            if (photoItem.images != null)
            {
                // Example: five images put images 0–2 into Image1–Image3, set PhotosTotalCount to
                // 5 and put images 3–4 in ListPhotos; an empty list gives the default file and two
                // empty strings.
                Image1 = photoItem.images.Count > 0 ? photoItem.images[0] : "default_gallery_image.jpg";
                Image2 = photoItem.images.Count > 1 ? photoItem.images[1] : "";
                Image3 = photoItem.images.Count > 2 ? photoItem.images[2] : "";
            }

            Title = photoItem.Title;
            PhotosTotalCount = photoItem.images != null ? photoItem.images.Count : 0;
            ListPhotos = photoItem.images != null ? photoItem.images.Skip(3).ToList() : new List<string>();
        }

        PhotoItem _photoItem;
        public PhotoItem PhotoItem { get { return _photoItem; } set { this.RaiseAndSetIfChanged(ref _photoItem, value); } }

        List<string> _listPhotos;
        public List<string> ListPhotos { get { return _listPhotos; } set { this.RaiseAndSetIfChanged(ref _listPhotos, value); } }

        string _title;
        public string Title { get { return _title; } set { this.RaiseAndSetIfChanged(ref _title, value); } }

        int _photosTotalCount;
        public int PhotosTotalCount { get { return _photosTotalCount; } set { this.RaiseAndSetIfChanged(ref _photosTotalCount, value); } }

        string _image1;
        public string Image1 { get { return _image1; } set { this.RaiseAndSetIfChanged(ref _image1, value); } }

        string _image2;
        public string Image2 { get { return _image2; } set { this.RaiseAndSetIfChanged(ref _image2, value); } }

        string _image3;
        public string Image3 { get { return _image3; } set { this.RaiseAndSetIfChanged(ref _image3, value); } }
    }
}
