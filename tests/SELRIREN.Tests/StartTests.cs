using Xunit;

namespace SELRIREN.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashThenHomeWithTheDrawerAndTheVersion()
        {
            var phone = Harness.StartPhone();
            Assert.Contains("SplashVideoPage", phone.Screen());

            var drawer = phone.Run(new[] { "wait 6", "menu" });

            Assert.Contains("== menu ==", drawer);
            foreach (var item in new[] { "E-Survey", "E-Complaints", "FAQs", "Terms and Privacy Policy", "Language", "Rate the App", "V1.0" })
                Assert.Contains(item, drawer);
            Assert.Contains("~([image icon_settings.png] | Settings)", drawer);

            // The complaints site covers the app, which Android pauses and resumes (its pages disappear and
            // appear again): the drawer's items still close the drawer.
            Assert.DoesNotContain("== menu ==", phone.Run("tap E-Complaints"));
            phone.OnMain(() => { phone.App.MainPage.SendDisappearing(); phone.App.MainPage.SendAppearing(); return 0; });
            phone.Run("menu");
            var complaints = phone.Run("tap E-Complaints");
            Assert.Contains("opened https://ncrm.government.ae", complaints);
            Assert.DoesNotContain("== menu ==", complaints);
        }
    }
}
