/*
 * Checks the open-data page reached from home: the current year's files listed first, the year
 * filter, reading and downloading a file, the policy page, and a year with nothing. The last test
 * publishes two YearMessage values straight through the MvvmCross messenger. It watches the live
 * OpenDataViewModel's ListPublications and counts in offMain every change raised off the main
 * thread.
 */
using System;
using System.IO;
using System.Linq;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using SELRIREN.Messenger;
using SELRIREN.Stubs.Device;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>Job 15: open data by year, read, download, and the open-data policy, on the phone against the servers' stand-in.</summary>
    public class OpenDataTests
    {
        static Phone OpenOpenData()
        {
            var phone = Harness.StartAtHome();
            Assert.Contains("(OpenDataPage, depth 2)", phone.Run("tap Open Data"));
            return phone;
        }

        [Fact]
        public void OpenDataOfTwoYearsAreListedReadAndDownloaded()
        {
            var phone = OpenOpenData();
            var year = DateTime.Now.Year.ToString();
            // The current year's files are listed before any filter is chosen.
            Assert.Contains("| " + year + " | Book Permits Statistics " + year + " | [image icon_read.png] | (Read) |", phone.Screen());

            phone.Run("tap icon_filter");
            var files2018 = phone.Run("tap 2018");
            Assert.Contains("| 2018 | Press Cards Issued 2018 |", files2018);
            Assert.DoesNotContain("Book Permits", files2018);

            // The attachment's server-relative path joins the site's address with one slash.
            Assert.Contains("url=" + Harness.SiteUrl + "en-us/Open-Data/Lists/OpenDataMobileEnglish/Attachments/4/media-licences-issued-2018.pdf>", phone.Run("tap Read"));
            phone.Run("back");

            phone.Run("tap Download");
            // The wait gives the download time to finish before the Open File button shows.
            Assert.Contains("(Open File)", phone.Run(new[] { "tap download_icon", "wait 1" }));
            var file = Path.Combine(Environment.GetEnvironmentVariable("SELRIREN_DOWNLOADS"), "media-licences-issued-2018.pdf");
            Assert.StartsWith("opened " + file + "\n", phone.Run("tap Open File").Replace("\r", ""));

            phone.Run("tap close_icon");
            // The policy is opened after the download sheet is closed, and it offers no download
            // button.
            var policy = phone.Run("tap Open Data Policy");
            Assert.Contains("\nOpen Data Policy", policy.Replace("\r", ""));
            Assert.DoesNotContain("(Download)", policy);
        }

        [Fact]
        public void AYearWithNoOpenDataSaysSo()
        {
            var phone = OpenOpenData();

            phone.Run("tap icon_filter");
            var screen = phone.Run("tap 2019");

            Assert.Contains("No records found for the year '2019'", screen);
            Assert.DoesNotContain("(Download)", screen);

            // Two years in a row: only the latter year's files are listed, and the bound list changes on the main thread only.
            var year = DateTime.Now.Year;
            // The view model is the binding context of the flyout detail's current page, and it is
            // read on the main thread.
            var openData = phone.OnMain(() => (OpenDataViewModel)((NavigationPage)((FlyoutPage)Application.Current.MainPage).Detail).CurrentPage.BindingContext);
            var offMain = 0;
            // Counts each list change raised on a thread other than the main loop's. The test
            // requires the count to stay at zero.
            openData.ListPublications.CollectionChanged += (s, e) => { if (!phone.MainLoop.IsMainThread) offMain++; };
            // Both messages carry the OpenData tag and are published back to back in one
            // main-thread call, so the final list shows which load wins.
            phone.OnMain(() =>
            {
                var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                messenger.Publish(new YearMessage(this, 2018, "OpenData"));
                messenger.Publish(new YearMessage(this, year, "OpenData"));
                return 0;
            });
            // The wait gives both loads time to finish.
            phone.Run("wait 1");
            // The list must hold exactly these three current-year files in this order, with
            // nothing left from the earlier year.
            Assert.Equal(new[] { "Media Licences Issued " + year, "Book Permits Statistics " + year, "Customer Happiness Index" }, openData.ListPublications.Select(d => d.DocNameEN));
            Assert.Equal(0, offMain);
        }
    }
}
