/*
 * Switches the language from the drawer's sheet and checks the result through the screen,
 * CultureSettings.DeviceCulture and the main page's flow direction. Picking Arabic restarts the
 * app at the splash video. A later StartAtHome with keepSettings shows that the choice survives a
 * restart.
 */
using SELRIREN.Helpers;
using Xamarin.Forms;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>The drawer's language switch between English and Arabic.</summary>
    public class LanguageTests
    {
        [Fact]
        public void CancelOrTheLanguageInUseChangesNothing()
        {
            var phone = Harness.StartAtHome();

            var english = phone.Run(new[] { "menu", "tap Language", "tap English" });
            var cancelled = phone.Run(new[] { "menu", "tap Language", "tap Cancel" });

            // The splash page only appears when the app restarts. Neither picking the language
            // already in use nor cancelling may bring it back.
            Assert.DoesNotContain("SplashVideoPage", english + cancelled);
            Assert.Equal("en", CultureSettings.DeviceCulture);
            Assert.Contains("Latest News", phone.Screen());
        }

        [Fact]
        public void ChoosingArabicRestartsInArabicWithArabicNewsAndStaysArabicAfterARestart()
        {
            var phone = Harness.StartAtHome();
            var sheet = phone.Run(new[] { "menu", "tap Language" });
            Assert.Contains("(Arabic)\n(English)\n(Cancel)", sheet);

            Assert.Contains("SplashVideoPage", phone.Run("tap Arabic"));
            // The wait carries the app past the splash to home, which must now show Arabic
            // headings and news and no English heading.
            var arabic = phone.Run("wait 6");
            Assert.Contains("آخر الأخبار", arabic);
            Assert.Contains("صدور تقرير الإحصاءات الإعلامية", arabic);
            Assert.Contains("07 أكتوبر", arabic);
            Assert.DoesNotContain("Latest News", arabic);
            Assert.Equal("ar", CultureSettings.DeviceCulture);
            // FlowDirection is read on the main thread, and Arabic must turn the layout right to
            // left.
            Assert.Equal(FlowDirection.RightToLeft, phone.OnMain(() => phone.App.MainPage.FlowDirection));

            // keepSettings keeps the stored language, so the new phone must come up in Arabic
            // without the language being chosen again.
            var restarted = Harness.StartAtHome(keepSettings: true).Screen();
            Assert.Contains("آخر الأخبار", restarted);
            Assert.Contains("صدور تقرير الإحصاءات الإعلامية", restarted);
        }
    }
}
