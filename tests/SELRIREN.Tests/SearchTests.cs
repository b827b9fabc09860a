/*
 * Opens the search page from home's search icon and types keywords into its Search editor. Only
 * the results on the newest screen are checked. Last cuts Run's output at its final header, so
 * results from earlier screens printed in the same output do not count.
 */
using System;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>Searching the app's sections by keyword, from home.</summary>
    public class SearchTests
    {
        /// <summary>The screen's lines after the last header.</summary>
        static string Last(string printed) => printed.Substring(printed.LastIndexOf("===", StringComparison.Ordinal));

        [Fact]
        public void AWordListsTheMatchingSectionsAndABlankOrUnmatchedWordShowsNoData()
        {
            var phone = Harness.StartAtHome();
            var empty = phone.Run("tap search_icon_meroon.png");
            Assert.Contains("(SearchPage", empty);
            Assert.Contains("No data available", empty);

            // An upper-case PHONE still matches, so matching ignores case.
            var phoneWords = Last(phone.Run("type Search PHONE"));
            Assert.Contains("- Telephone", phoneWords);
            Assert.Contains("- Phone Number", phoneWords);
            // Splitting on a newline followed by a dash gives one more piece than there are
            // results, so the expected 3 pieces minus 1 means exactly two results.
            Assert.Equal(2, phoneWords.Split("\n- ").Length - 1);
            Assert.DoesNotContain("No data available", phoneWords);

            var unmatched = Last(phone.Run("type Search zebra"));
            Assert.DoesNotContain("\n- ", unmatched);
            Assert.Contains("No data available", unmatched);

            // Clearing the editor after a match must remove the results and show no data again.
            var blank = Last(phone.Run(new[] { "type Search licence", "type Search" }));
            Assert.DoesNotContain("\n- ", blank);
            Assert.Contains("No data available", blank);
        }

        [Fact]
        public void TappingAResultOpensItsSection()
        {
            var phone = Harness.StartAtHome();
            phone.Run(new[] { "tap search_icon_meroon.png", "type Search twit" });

            // Tapping a result pushes its section's page.
            var social = phone.Run("tap Twitter");
            Assert.Contains("(SocialMediaPage", social);

            // Back returns to the search page, where a new word is typed.
            var contact = phone.Run(new[] { "back", "type Search address", "tap Address" });
            Assert.Contains("(ContactUsPage", contact);
        }
    }
}
