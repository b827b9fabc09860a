/*
 * Calls the app's IApiService directly, without any screen, after resolving it from the MvvmCross
 * container once Harness.StartPhone has set the app up. Each call's task is waited on through
 * Result and its Body is checked. The tests cover news by year and language, top news,
 * publications, a licence lookup, and a rating that must show up in the poll results.
 */
using System;
using System.Linq;
using MvvmCross;
using SELRIREN.Helpers;
using SELRIREN.Interfaces;
using SELRIREN.Models;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>The app's own services, as CoreApp registers them, against the servers' stand-in.</summary>
    public class ServerTests
    {
        static IApiService Api()
        {
            // The phone is started first, because Resolve needs the services the started app
            // registers.
            Harness.StartPhone();
            return Mvx.IoCProvider.Resolve<IApiService>();
        }

        [Fact]
        public void NewsOfAYearAreFilteredAndOrderedInTheAppsLanguage()
        {
            var api = Api();
            var year = DateTime.Now.Year;

            var english = api.MediaCenter.GetAllNewsAsync(year).Result.Body;
            // The current year's news come in exactly this order, with English titles.
            Assert.Equal(new[] { "Media Statistics Report Released", "New Age Classification Guidelines", "Council Launches Smart Media Services" },
                english.Select(n => n.Title));
            // A year without news gives an empty list, not null, since Assert.Empty fails on null.
            Assert.Empty(api.MediaCenter.GetAllNewsAsync(2016).Result.Body);

            CultureSettings.DeviceCulture = "ar";
            // After the switch to Arabic, the same call returns Arabic titles.
            Assert.Contains("صدور تقرير الإحصاءات الإعلامية", api.MediaCenter.GetAllNewsAsync(year).Result.Body.Select(n => n.Title));
            // The earlier year in Arabic has exactly one news item.
            Assert.Single(api.MediaCenter.GetAllNewsAsync(2018).Result.Body);
        }

        [Fact]
        public void TopNewsAreReadItemByItem()
        {
            var news = Api().Home.GetTopNewsAsync(DateTime.Now.Year).Result.Body;

            // Exactly five top news come back, each with its page content filled in.
            Assert.Equal(5, news.Count);
            Assert.All(news, n => Assert.False(string.IsNullOrEmpty(n.PublishingPageContent)));
            // Image addresses are made absolute with the site URL.
            Assert.StartsWith(Harness.SiteUrl, news[0].PublishingPageImage);
        }

        [Fact]
        public void PublicationsCarryTheirAttachedFile()
        {
            var publications = Api().MediaCenter.GetAllPublicationsAsync().Result.Body;

            Assert.NotEmpty(publications);
            // The publications list is not empty, and each download URL ends in .pdf.
            Assert.All(publications, p => Assert.EndsWith(".pdf", p.DownloadUrl));
        }

        [Fact]
        public void AnUnknownLicenceNumberFindsNothing()
        {
            var api = Api();

            // An unknown number gives a null body rather than throwing.
            Assert.Null(api.InquiryCheckService.GetMLLicenseDetailsAsync("ML-0000-0000").Result.Body);
            Assert.NotNull(api.InquiryCheckService.GetMLLicenseDetailsAsync("ML-2045-2023").Result.Body);
        }

        [Fact]
        public void APostedRatingCountsInThePollResults()
        {
            var api = Api();
            // Sums the respondent counts over every poll result, fetching the results again on
            // each call.
            int Respondents() => api.EParticipationService.GetAllPollResultsAsync().Result.Body.Sum(r => r.Respondants);
            var before = Respondents();

            // A posted rating must succeed and raise the total by exactly one.
            Assert.True(api.HappinessSurveyService.PostRateApp(new RateAppItem { DeviceID = "test-device", UserRating = 4 }).Result);

            Assert.Equal(before + 1, Respondents());
        }
    }
}
