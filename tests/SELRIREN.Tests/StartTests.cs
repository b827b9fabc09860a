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
        }
    }
}
