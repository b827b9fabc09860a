/*
 * Checks the inquiry screen's three lookups by typing a number into its editor, tapping the search
 * icon, and reading the whole screen with Screen. Open starts at home and taps Inquiries, so every
 * test begins on the Media Licence tab. The other lookups are reached by tapping their tab before
 * typing. The last test shows that a failed or empty search replaces earlier results with the
 * no-data message.
 */
using SELRIREN.Stubs.Device;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>Inquiry check: a media licence by number, a media-content application, approved books by ISBN.</summary>
    public class InquiryCheckTests
    {
        /// <summary>The app past its splash, with home's Inquiries button tapped.</summary>
        static Phone Open()
        {
            var phone = Harness.StartAtHome();
            phone.Run("tap Inquiries");
            return phone;
        }

        [Fact]
        public void ALicenceNumberShowsItsOwner()
        {
            var phone = Open();
            // The word after type names the editor, which prints as Licence number. Run takes
            // several commands and performs them in order.
            phone.Run(new[] { "type Licence ML-2045-2023", "tap search_icon" });
            var screen = phone.Screen();
            // The owner and the media file number must follow the details heading in this order,
            // one per screen line.
            Assert.Contains("Media Licence\nLicence Details\nLicence Owner\nAhmed Salem Al Mansoori\nMedia File Number\nMF-20240310", screen);
            Assert.DoesNotContain("No data available", screen);
        }

        [Fact]
        public void AContentApplicationNumberShowsItsEstablishmentAndPermit()
        {
            var phone = Open();
            // The Media Content tab is tapped first, so its own editor receives the application
            // number.
            phone.Run(new[] { "tap Media Content", "type MC MC-01-02-2020", "tap search_icon" });
            var screen = phone.Screen();
            Assert.Contains("Release of Media Material at Entry Ports\nEstablishment Details\nEstablishment Name\nGulf Books Distribution LLC", screen);
            Assert.Contains("AWB-176-55321984", screen);
            Assert.Contains("Abu Dhabi International Airport", screen);
        }

        [Fact]
        public void AnIsbnShowsItsApprovedBooksWithTheirLanguages()
        {
            var phone = Open();
            phone.Run(new[] { "tap Books Permit", "type ISBN 9789948000001", "tap search_icon" });
            var screen = phone.Screen();
            // The ISBN yields two books with the same title, numbered Book 1 and Book 2.
            Assert.Contains("Book 1\nTitle\nPearls of the Gulf", screen);
            Assert.Contains("Book 2\nTitle\nPearls of the Gulf", screen);
            // The book's languages are joined with a comma.
            Assert.Contains("Language\nArabic, English", screen);
        }

        [Fact]
        public void AnUnknownOrEmptyNumberShowsNoData()
        {
            var phone = Open();
            phone.Run(new[] { "type Licence ML-2045-2023", "tap search_icon" });
            Assert.Contains("Ahmed Salem Al Mansoori", phone.Screen());

            // An unknown number must clear the owner found by the previous search, not leave it
            // showing beside the no-data message.
            phone.Run(new[] { "type Licence ML-9999-2000", "tap search_icon" });
            var unknown = phone.Screen();
            Assert.Contains("No data available", unknown);
            Assert.DoesNotContain("Ahmed Salem Al Mansoori", unknown);

            phone.Run(new[] { "type Licence ML-2045-2023", "tap search_icon" });
            // After a good result, tapping the Media Licence tab again leaves the editor empty.
            // Searching with the empty editor then shows no data.
            phone.Run(new[] { "tap Media Licence", "tap search_icon" });
            var empty = phone.Screen();
            Assert.Contains("[editor Licence number: ]", empty);
            Assert.Contains("No data available", empty);
        }
    }
}
