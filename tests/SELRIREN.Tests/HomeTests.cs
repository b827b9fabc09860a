using System;
using System.Linq;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>The home page (HomePageDetail and HomeDetailsViewModel) on the phone, against the servers' stand-in.</summary>
    public class HomeTests
    {
        /// <summary>
        /// The carousel's current item is the first line starting with '* '; the result is null
        /// when no line does.
        /// </summary>
        static string Marked(string screen) => screen.Split('\n').FirstOrDefault(l => l.StartsWith("* "));

        [Fact]
        public void HomeShowsTheFiveLatestNewsAndTheEventsCarouselMovesOnItsTimer()
        {
            var phone = Harness.StartAtHome();
            var home = phone.Screen();

            var news = new[] { "Media Statistics Report Released", "New Age Classification Guidelines", "Council Launches Smart Media Services",
                "Happiness Survey Results Announced", "Council Signs Media Cooperation Agreement" };
            // Each title's row must be found after the start of the screen, and the five rows must
            // appear in this order.
            var at = news.Select(title => home.IndexOf("- " + title + " | [image icon_date_time.png] | ", StringComparison.Ordinal)).ToList();
            Assert.All(at, i => Assert.True(i > 0));
            Assert.Equal(at.OrderBy(i => i), at);
            // The date shows day, short month and the current year.
            Assert.Contains("| 07 Oct " + DateTime.Now.Year + " | [image news-3.png]", home);
            Assert.Contains("* [image events-4.png] | National Day Media Coverage Briefing", home);

            var first = Marked(home);
            // Six seconds later the carousel's current item must have changed.
            var later = Marked(phone.Run("wait 6"));
            Assert.NotEqual(first, later);
        }

        [Fact]
        public void OfflineHomeShowsTheWaitingBannerAndItsReloadButtonsLoadOnceOnline()
        {
            // The phone goes offline before the splash ends, so home loads with no network.
            var phone = Harness.StartPhone();
            phone.Run("offline");
            var home = phone.Run("wait 6");

            Assert.Contains("Please check your internet connection and try again.", home);
            Assert.Contains("[image icon_reload_news.png]", home);
            Assert.Contains("[image icon_reload_events.png]", home);
            Assert.DoesNotContain("Media Statistics Report Released", home);

            var online = phone.Run("online");
            Assert.DoesNotContain("Please check your internet connection", online);

            // Each reload button refreshes only its own list: news comes back, while the events
            // reload button stays.
            var reloaded = phone.Run("tap icon_reload_news");
            Assert.Contains("- Media Statistics Report Released", reloaded);
            Assert.DoesNotContain("[image icon_reload_news.png]", reloaded);
            Assert.Contains("[image icon_reload_events.png]", reloaded);
        }

        [Fact]
        public void TheTilesAndTheBottomBarOpenWhatTheyName()
        {
            var phone = Harness.StartAtHome();
            Assert.Contains("opened https://portal.example", phone.Run("tap Services"));

            // Each tile opens its page one level below home, or else the happiness popup, and back
            // must return to home at depth 1.
            foreach (var (tile, opened) in new[]
            {
                ("icon_chat", "(ChatPage, depth 2)"),
                ("announcement_icon", "(NotificationPage, depth 2)"),
                ("Accreditation of foreign correspondents", "(AccreditionOfForeignCorrespondents, depth 2)"),
                ("Filming and photography permit", "(IssuenceOfFilmingAndPhotography, depth 2)"),
                ("icon_happiness", "== popup =="),
            })
            {
                Assert.Contains(opened, phone.Run("tap " + tile));
                Assert.Contains("(HomePageDetail, depth 1)", phone.Run("back"));
            }
        }
    }
}
