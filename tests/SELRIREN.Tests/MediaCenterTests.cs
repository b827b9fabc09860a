/*
 * Opens the media centre tabbed page from home, then checks each tab's list, popups, year filter
 * and downloads. The centre's tile lands on Events and the news' View All lands on News. The year
 * filter is driven by tapping icon_filter and then a year. Expected rows use Year for items dated
 * this year. The publications test downloads into the folder named by SELRIREN_DOWNLOADS, then
 * nulls a publication's DownloadUrl on the live view model to check the empty download path.
 */
using System;
using System.IO;
using System.Linq;
using MvvmCross;
using MvvmCross.Navigation;
using SELRIREN.Stubs.Device;
using SELRIREN.ViewModels;
using SELRIREN.Views;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>Jobs 4, 5 and 6: the media centre's news, events and publications, on the phone against the servers' stand-in.</summary>
    public class MediaCenterTests
    {
        /// <summary>
        /// Computed once when the class loads. The dates expected for current items contain it.
        /// </summary>
        static readonly string Year = DateTime.Now.Year.ToString();

        /// <summary>The media centre opened from home: its tile opens Events, the news' View All opens News.</summary>
        static Phone OpenMediaCenter(string from)
        {
            var phone = Harness.StartAtHome();
            // Both entry points must push the tabbed page at depth 2.
            Assert.Contains("(MediaCenterTabbedPage, depth 2)", phone.Run("tap " + from));
            return phone;
        }

        [Fact]
        public void NewsOfTheYearOpenFirstAndOneIsRead()
        {
            var phone = OpenMediaCenter("View All");

            var news = phone.Screen();
            // Each of the current year's news prints its date, image and title in one row.
            Assert.Contains("| 07 Oct " + Year + " | [image news-3.png] | Media Statistics Report Released |", news);
            Assert.Contains("Council Launches Smart Media Services", news);
            // A news item outside the current year stays absent until the filter asks for its
            // year.
            Assert.DoesNotContain("Youth Media Forum", news);

            var reader = phone.Run("tap Media Statistics");
            // The popup shows the image, the title, the raw publish timestamp and the body.
            // Carriage returns are removed so the match works with either line ending.
            Assert.Contains("== popup ==\n[image news-3.png]\nMedia Statistics Report Released\n[image icon_date_time.png]\n" + Year + "-10-07T12:10:00Z\n"
                + "The annual media statistics report is now available in the open data section.", reader.Replace("\r", ""));
        }

        [Fact]
        public void EventsOpenFirstAndAChosenYearReloadsThem()
        {
            var phone = OpenMediaCenter("Media Center");
            // The tile opens Events first, with the current events listed.
            Assert.Contains("[image events-4.png] | National Day Media Coverage Briefing", phone.Screen());

            phone.Run("tap icon_filter");
            // Picking another year reloads the events for that year only.
            var events2018 = phone.Run("tap 2018");
            Assert.Contains("| 01 Oct 2018 | [image events-6.png] | Press Card Holders Meeting |", events2018);
            Assert.Contains("Media Content Standards Seminar", events2018);
            Assert.DoesNotContain("National Day", events2018);
            // Choosing the year opens no popup by itself.
            Assert.DoesNotContain("== popup ==", events2018);

            // A tapped event opens its popup with the event's image and title.
            Assert.Contains("== popup ==\n[image events-6.png]\nPress Card Holders Meeting", phone.Run("tap Press Card").Replace("\r", ""));
        }

        [Fact]
        public void AYearWithoutNewsSaysSoWithTheYear()
        {
            var phone = OpenMediaCenter("View All");

            phone.Run("tap icon_filter");
            var screen = phone.Run("tap 2019");

            // The empty message quotes the chosen year, and no Show More button is offered.
            Assert.Contains("No records found for the year '2019'", screen);
            Assert.DoesNotContain("Show More", screen);
        }

        [Fact]
        public void TheYearFilterStillWorksWhenThePageComesBack()
        {
            var phone = OpenMediaCenter("View All");
            // The MvvmCross navigation service pushes the open-data page over the tabbed page, and
            // back must return to the tabbed page.
            phone.OnMain(() => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<OpenDataViewModel>());
            Assert.Contains("OpenDataPage", phone.Screen());
            Assert.Contains("MediaCenterTabbedPage", phone.Run("back"));

            phone.Run("tap icon_filter");
            // After the tabbed page comes back, the filter must still reload the news for the
            // chosen year.
            var news2018 = phone.Run("tap 2018");

            Assert.Contains("Council Signs Media Cooperation Agreement", news2018);
            Assert.DoesNotContain("Media Statistics Report Released", news2018);
        }

        [Fact]
        public void PublicationsAreReadOnlineAndDownloaded()
        {
            var phone = OpenMediaCenter("View All");

            var list = phone.Run("tap Publications");
            Assert.Contains("| 01 Sep " + Year + " | Media Licensing Guide | [image icon_read.png] | (Read) |", list);
            // Without an Html5Url there is nothing to read online.
            Assert.Contains("Annual Report 2018 | ~[image icon_read.png] | ~(Read) | [image icon_download.png] | (Download)", list);

            // Read opens the publication's flipbook page from the site in a web view.
            Assert.Contains("<web " + Harness.SiteUrl + "en-us/E-Participation/Flipbooks/licensing-guide/index.html>", phone.Run("tap Read"));
            phone.Run("back");

            Assert.Contains("media-licensing-guide.pdf", phone.Run("tap Download"));
            var done = phone.Run("tap download_icon");
            // The download reaches 100% before the Open File button appears.
            Assert.Contains("100%", done);
            Assert.Contains("(Open File)", done);

            // The file is saved under its own name in the folder named by SELRIREN_DOWNLOADS.
            var file = Path.Combine(Environment.GetEnvironmentVariable("SELRIREN_DOWNLOADS"), "media-licensing-guide.pdf");
            // Opening the file prints its full path first.
            Assert.StartsWith("opened " + file + "\n", phone.Run("tap Open File").Replace("\r", ""));
            Assert.True(File.Exists(file));

            // A publication without a download URL: its sheet opens and the download button does nothing.
            phone.Run("tap close_icon");
            // ContactUsTests.Descendants walks the page tree to find the single tabbed page, and
            // its second publication loses its download URL.
            phone.OnMain(() => ContactUsTests.Descendants(phone.App.MainPage).OfType<MediaCenterTabbedPage>().Single().ViewModel.ListPublications[1].DownloadUrl = null);
            Assert.Contains("annual-report", phone.Run("tap Download #2"));
            var none = phone.Run("tap download_icon");
            Assert.DoesNotContain("error:", none);
            // The sheet stays at its starting state, with the slider at 0 and the progress at 0%.
            Assert.Contains("[image download_icon.png]\n<slider 0>\n0%", none);
        }
    }
}
