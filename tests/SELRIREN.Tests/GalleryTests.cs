// Jobs 7 and 8: the gallery's photo albums and videos by year, an album's photos and the swipe
// viewer, on the phone against the servers' stand-in (photos of this year and 2018).
using System;
using System.Linq;
using System.Threading;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using SELRIREN.Interfaces;
using SELRIREN.Messenger;
using SELRIREN.Models;
using SELRIREN.Stubs.Device;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>
    /// Each test starts a fresh phone. Most tests read the printed screen, while Gallery reaches
    /// the view model behind the current page to check its lists directly.
    /// </summary>
    public class GalleryTests
    {
        static readonly string ThisYear = DateTime.Now.Year.ToString();

        /// <summary>The app on its home page, then the gallery from the home page's bottom bar.</summary>
        static Phone OpenGallery()
        {
            var phone = Harness.StartAtHome();
            phone.Run("tap icon_photos.png");
            return phone;
        }

        /// <summary>The screen once it shows the text: the lists fill when the server answers, which a slow server does after the phone is idle.</summary>
        static string ScreenWith(Phone phone, string text)
        {
            // Tries at most 40 times, 250 ms apart, which is about ten seconds. It returns the
            // screen even if the text never appears, so the caller's assertion is what fails.
            for (var tries = 0; tries < 40 && !phone.Screen().Contains(text); tries++) Thread.Sleep(250);
            return phone.Screen();
        }

        /// <summary>
        /// Runs on the main thread: from the main page it steps into a flyout's detail, then
        /// through each page container to its current page, and casts that page's binding context,
        /// which throws if the page isn't the gallery.
        /// </summary>
        static GalleryViewModel Gallery(Phone phone) => phone.OnMain(() =>
        {
            var page = Application.Current.MainPage;
            if (page is FlyoutPage flyout) page = flyout.Detail;
            while (page is IPageContainer<Page> container) page = container.CurrentPage;
            return (GalleryViewModel)page.BindingContext;
        });

        [Fact]
        public void PhotoAlbumsOfAYearThenAnAlbumAndItsViewer()
        {
            var phone = OpenGallery();

            // The albums list fills only once the server answers, hence the wait for a title.
            var albums = ScreenWith(phone, "International Book Fair");
            Assert.Contains(ThisYear, albums);
            Assert.Contains("- [image 2.png] | 2 | [image icon_photos.png] | National Day Coverage", albums);
            Assert.Contains("- [image 3.png] | 3 | [image icon_photos.png] | International Book Fair", albums);
            Assert.DoesNotContain("Standards Seminar", albums);
            Assert.DoesNotContain("No data", albums);
            // After Load More and a wait, the view model holds this year's three albums in this
            // order.
            phone.Run(new[] { "tap Load More", "wait 1" });
            Assert.Equal(new[] { "National Day Coverage", "Youth Media Forum", "International Book Fair" }, Gallery(phone).ListPhotos.Select(a => a.Title));

            var album = phone.Run("tap Book Fair");
            Assert.Contains("GalleryDetailsPage", album);
            // The details screen shows the title, the photo count, View All, then the tiles newest
            // first.
            Assert.Contains("International Book Fair\n3\nPhotos\n(View All)\n([image 3.png])\n([image 2.png])\n([image 1.png])", album);
            var viewer = phone.Run("tap 2.png");
            // The viewer opens at the tapped photo, page 2 of 3.
            Assert.Contains("== popup ==\n<page 2 of 3>\n2 of 3", viewer);

            // Two backs return to the gallery, whose filter offers the years.
            phone.Run(new[] { "back", "back", "tap icon_filter" });
            phone.Run("tap 2018");
            var year2018 = ScreenWith(phone, "Media Content Standards Seminar");
            Assert.Contains("2018", year2018);
            Assert.Contains("| 2 | [image icon_photos.png] | Media Content Standards Seminar", year2018);
            Assert.DoesNotContain("Book Fair", year2018);
            // In 2018 the album holds two photos, and View All opens the viewer at the first of
            // them.
            Assert.Contains("Media Content Standards Seminar\n2\nPhotos", phone.Run("tap Standards Seminar"));
            Assert.Contains("1 of 2", phone.Run("tap View All"));
        }

        [Fact]
        public void VideosOfAYearWithTheirTitlesAndThumbnails()
        {
            var phone = OpenGallery();

            phone.Run("tap Videos");
            var videos = ScreenWith(phone, "Youth Media Forum Highlights");
            // The photos tab's label stays readable while the videos tab is chosen.
            Assert.NotEqual(0, phone.OnMain(() => ContactUsTests.Descendants(phone.App.MainPage).OfType<Button>().Single(b => b.Text == "Photos").TextColor.A));
            // Each video row shows a thumbnail, a play icon and the title; the thumbnail's full
            // address is checked on the view model.
            Assert.Contains("- [image 0.jpg] | [image icon_play.png] | Youth Media Forum Highlights", videos);
            Assert.Contains("How to Apply for a Media Licence", videos);
            Assert.DoesNotContain("International Book Fair", videos);
            Assert.Equal("https://img.youtube.com/vi/WW91dGhGb3I4/0.jpg", Gallery(phone).ListVideos[0].ThumbnailUrl);

            // Filtering to 2018 replaces this year's videos with that year's.
            phone.Run(new[] { "tap icon_filter", "tap 2018" });
            var year2018 = ScreenWith(phone, "Council Services Introduction");
            Assert.Contains("- [image 0.jpg] | [image icon_play.png] | Council Services Introduction", year2018);
            Assert.DoesNotContain("Youth Media Forum", year2018);
        }

        [Fact]
        public void AlbumsAreGroupedByTitleNewestFirstAndPagedByFiveAfterGrouping()
        {
            // The splash needn't pass here, because the API service is taken from the IoC
            // container and called directly.
            Harness.StartPhone();
            var gallery = Mvx.IoCProvider.Resolve<IApiService>().Gallery;
            var year = DateTime.Now.Year;

            // Albums with the same title are merged, and Count is the number of photos in the
            // merged album.
            var first = gallery.GetAllPhotosAsync(year, 0).Result.Body;
            Assert.Equal(new[] { "National Day Coverage:2", "Youth Media Forum:2", "International Book Fair:3" }, first.Select(a => a.Title + ":" + a.Count));
            var bookFair = first[2];
            // An album's images run newest first, and FileRef ends with the newest image's path
            // under the site URL.
            Assert.Equal(new[] { "3.png", "2.png", "1.png" }, bookFair.images.Select(i => i.Split('/').Last()));
            Assert.StartsWith(Harness.SiteUrl, bookFair.FileRef);
            Assert.EndsWith("/book-fair/3.png", bookFair.FileRef);

            // For the same year, a start of 2 leaves only the third album and a start of 3 leaves
            // none; 2016 has no albums at all.
            Assert.Equal(new[] { "International Book Fair" }, gallery.GetAllPhotosAsync(year, 2).Result.Body.Select(a => a.Title));
            Assert.Empty(gallery.GetAllPhotosAsync(year, 3).Result.Body);
            Assert.Empty(gallery.GetAllPhotosAsync(2016, 0).Result.Body);
        }

        [Fact]
        public void AnAlbumShowsThreeTilesThenTheRestInRowsOfThreeAndTheViewerOpensAtTheTappedPhoto()
        {
            var phone = Harness.StartAtHome();
            // Seven image addresses under the site URL, named p1 to p7.
            var images = Enumerable.Range(1, 7).Select(i => Harness.SiteUrl + "p" + i + ".png").ToList();
            // Opens the details page directly with a PhotoItem built here, not one from the
            // server.
            phone.OnMain(() => Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<GalleryDetailsViewModel, PhotoItem>(new PhotoItem(1, "Seven photos", "2018", 1, images[0], 7, images)));

            var album = phone.Screen();
            // The first three photos are single tiles, and the other four come in rows of three:
            // p4 to p6, then p7 alone.
            Assert.Contains("Seven photos\n7\nPhotos\n(View All)\n([image p1.png])\n([image p2.png])\n([image p3.png])\n"
                + "- ([image p4.png]) | ([image p5.png]) | ([image p6.png])\n- ([image p7.png])", album);
            // Tapping p6 opens the viewer at page 6 of 7 with the close icon, the photo and the
            // album title; back closes the popup.
            Assert.Contains("<page 6 of 7>\n6 of 7\n[image close_icon.png]\n[image p6.png]\nSeven photos", phone.Run("tap p6"));
            Assert.DoesNotContain("== popup ==", phone.Run("back"));

            // An album of two: the third tile is hidden, and the viewer counts two.
            phone.OnMain(() => Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<GalleryDetailsViewModel, PhotoItem>(new PhotoItem(2, "Two photos", "2018", 2, images[0], 2, images.Take(2).ToList())));
            var two = phone.Screen();
            Assert.Contains("Two photos\n2\nPhotos\n(View All)\n([image p1.png])\n([image p2.png])", two);
            Assert.DoesNotContain("p3.png", two);
            Assert.Contains("1 of 2", phone.Run("tap View All"));
        }

        [Fact]
        public void YearsChosenForOtherScreensAndAnOfflinePhoneLeaveTheGalleryEmptyHanded()
        {
            var phone = OpenGallery();

            ScreenWith(phone, "International Book Fair");
            // A year sent for another screen ('News') must leave the gallery's year and list as
            // they were.
            phone.OnMain(() => { Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new YearMessage(this, 2018, "News")); return 0; });
            Assert.Equal(DateTime.Now.Year, Gallery(phone).GallerySelectedYear);
            Assert.Contains("International Book Fair", phone.Run("wait 1"));

            // Two gallery years in a row: the first year's late answer is dropped, and the bound list changes on the main thread only.
            var offMain = 0;
            // Counts list changes raised off the main thread; the bound list may change only on
            // the main thread.
            Gallery(phone).ListPhotos.CollectionChanged += (s, e) => { if (!phone.MainLoop.IsMainThread) offMain++; };
            phone.OnMain(() =>
            {
                var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                // Published back to back, the 2018 answer may arrive after this year's; the final
                // list must still be this year's.
                messenger.Publish(new YearMessage(this, 2018, "Gallery"));
                messenger.Publish(new YearMessage(this, DateTime.Now.Year, "Gallery"));
                return 0;
            });
            phone.Run("wait 1");
            Assert.Equal(new[] { "National Day Coverage", "Youth Media Forum", "International Book Fair" }, Gallery(phone).ListPhotos.Select(a => a.Title));
            Assert.Equal(0, offMain);

            // Offline, opening Videos raises the network alert; after OK the list stays empty and
            // the screen says there is no data.
            phone.Run("offline");
            var offline = phone.Run("tap Videos");
            Assert.Contains("== alert ==\nNetwork error\nPlease check your internet connection and try again.", offline);
            Assert.Contains("No data available", phone.Run("tap OK"));
            Assert.Empty(Gallery(phone).ListVideos);
        }
    }
}
