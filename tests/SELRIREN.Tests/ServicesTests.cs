/*
 * Walks from home's licence and content service tiles to the service list, whose cards load from
 * the server, and on to one card's details, fees and user manual. Open starts the phone,
 * optionally keeping stored settings, and taps the tile. Other tests cover a service with no
 * cards, Arabic texts after the culture is set and kept across a restart, and the offline message.
 * One test builds an HTML manual on disk and opens it by navigating straight to
 * ServiceDetailsViewModel with a ServiceCard.
 */
using System;
using System.IO;
using MvvmCross;
using MvvmCross.Navigation;
using SELRIREN.Models;
using SELRIREN.Stubs.Device;
using SELRIREN.ViewModels;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>The licence and content service menus, the service cards from the API, a card's details.</summary>
    public class ServicesTests
    {
        /// <summary>The app past its splash, with the home tile tapped.</summary>
        static Phone Open(string tile, bool keepSettings = false)
        {
            // keepSettings carries a language set on an earlier phone into this one.
            var phone = Harness.StartAtHome(keepSettings);
            phone.Run("tap " + tile);
            return phone;
        }

        [Fact]
        public void LicenceServicesLeadToTheServicesCardsAndACardsDetails()
        {
            var phone = Open("Media Licence Services");
            // The menu prints its two services in one row as icon-and-name pairs.
            Assert.Contains("- ([image icon_media_license_services.png] | Media Activity Licence) | ([image icon_newspaper_magazine_license.png] | Newspaper and Magazine Licence)", phone.Screen());

            // The cards come from the server: a moment more for the answer on a busy machine.
            phone.Run(new[] { "tap Media Activity Licence", "wait 1" });
            var cards = phone.Screen();
            Assert.Contains("(ServiceListPage, depth 3)", cards);
            Assert.Contains("| New Media Licence |", cards);
            Assert.Contains("| Renew a Media Licence |", cards);
            Assert.DoesNotContain("No data available", cards);

            var details = phone.Run("tap New Media Licence");
            Assert.Contains("=== New Media Licence (ServiceDetailsPage, depth 4) ===", details);
            // Each of these texts must appear on the details page: the code, the audiences, steps,
            // conditions, documents, timing, channels, the fees button and the transactions count.
            foreach (var text in new[] { "ML-NEW", "| Companies |", "| Individuals |", "| Submit the application online. |", "| Receive the licence by e-mail. |",
                "| The applicant must be 21 years of age or older. |", "| At least five years of media experience. |", "| Copy of the trade licence |",
                "3 working days", "Website, smart application", "| Service fees |", "1843 Transactions since 30/7/2017" })
                Assert.Contains(text, details);
            // A fee the card does not have must not print.
            Assert.DoesNotContain("Knowledge and innovation fees", details);

            var fee = phone.Run("tap Service fees");
            // Each fee prints its name, its amount and when it is paid.
            Assert.Contains("- Application fee | 500 | Paid when the application is submitted.", fee);
            Assert.Contains("- Issue fee | 1000 | Paid when the application is approved.", fee);
            // The right arrow leaves the fee view, so the fees button shows again and the fee rows
            // are gone.
            phone.Run("tap icon_arrow_right");
            var back = phone.Screen();
            Assert.Contains("| Service fees |", back);
            Assert.DoesNotContain("Application fee", back);

            var manual = phone.Run("tap User manual");
            // The manual opens as a popup web view at the site's English manual path for the
            // card's code.
            Assert.Contains("== popup ==\n<web " + Harness.SiteUrl + "en-us/Documents/UserManuals/ML-NEW-en.pdf>", manual);

            // A manual written in HTML shows without its links, and keeps all the text around them.
            phone.Run("back");
            // The process ID in the file name keeps test runs in different processes from writing
            // to the same file.
            var html = Path.Combine(Path.GetTempPath(), "selriren-manual-" + Environment.ProcessId + ".html");
            File.WriteAllText(html, "<p>Apply <a href=\"apply.html\">online</a> or at a <a href=\"centres.html\">centre</a> near you.</p>\n"
                + "<p><abbr>ML</abbr> means media licence; see the <a href=\"glossary.html\">glossary</a>.</p>\n");
            // Navigating with a ServiceCard parameter opens the details page directly, with the
            // manual given as a file URI.
            phone.OnMain(() => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ServiceDetailsViewModel, ServiceCard>(
                new ServiceCard { Code = "ML-HTML", NameEn = "HTML manual", UserManualEn = new Uri(html).AbsoluteUri }));
            var htmlManual = phone.Screen();
            // Each link's text is dropped along with its tag, while the surrounding text stays.
            Assert.Contains("Apply or at a near you.", htmlManual);
            // The text inside other tags, such as abbr, is kept.
            Assert.Contains("ML means media licence; see the .", htmlManual);
        }

        [Fact]
        public void ContentServicesLeadToTheServicesCards()
        {
            var phone = Open("Media Content Services");
            // The wait gives the cards time to arrive from the server.
            phone.Run(new[] { "tap Printing Permit for Publications", "wait 1" });
            var cards = phone.Screen();
            Assert.Contains("| Printing Permit for Books |", cards);
            Assert.Contains("| Printing Permit for Maps and Other Publications |", cards);

            var details = phone.Run("tap Printing Permit for Maps");
            Assert.Contains("=== Printing Permit for Maps and Other Publications (ServiceDetailsPage, depth 4) ===\nPT-MAP", details);
        }

        [Fact]
        public void AServiceWithNoCardsShowsNoData()
        {
            var phone = Open("Media Licence Services");
            phone.Run(new[] { "tap Press Card", "wait 1" });
            var cards = phone.Screen();
            // A service without cards still opens the list page at depth 3.
            Assert.Contains("(ServiceListPage, depth 3)", cards);
            // The list shows no data instead of cards.
            Assert.Contains("No data available", cards);
        }

        [Fact]
        public void InArabicTheCardsTheirDetailsAndTheFeesAreArabic()
        {
            var phone = Harness.StartPhone();
            // The culture is set on a first phone.
            phone.OnMain(() => SELRIREN.Helpers.CultureSettings.DeviceCulture = "ar");
            // Open with keepSettings then starts a new phone that comes up in Arabic, so the tile
            // is tapped by its Arabic name.
            phone = Open("خدمات الترخيص الإعلامي", keepSettings: true);

            phone.Run(new[] { "tap ترخيص نشاط إعلامي", "wait 1" });
            var cards = phone.Screen();
            Assert.Contains("| ترخيص إعلامي جديد |", cards);

            var details = phone.Run("tap ترخيص إعلامي جديد");
            Assert.Contains("=== ترخيص إعلامي جديد (ServiceDetailsPage, depth 4) ===", details);
            Assert.Contains("- الشركات |", details);
            Assert.Contains("- الأفراد |", details);
            Assert.Contains("- رسوم الخدمة |", details);
            Assert.Contains("3 أيام عمل", details);

            var fee = phone.Run("tap رسوم الخدمة");
            // The Arabic fee row keeps the same amount as the English one.
            Assert.Contains("- رسم الطلب | 500 | يدفع عند تقديم الطلب.", fee);
        }

        [Fact]
        public void OfflineTheServiceListSaysSoInsteadOfLoading()
        {
            var phone = Open("Media Licence Services");
            // The phone goes offline after the menu shows, so the list page must show a network
            // error instead of loading cards.
            phone.Run("offline");
            var screen = phone.Run("tap Media Activity Licence");
            Assert.Contains("Network error", screen);
            Assert.DoesNotContain("New Media Licence", screen);
        }
    }
}
