using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>E-participation, rating the app, the happiness e-survey and the happiness meter, on the phone against the servers' stand-in.</summary>
    public class EParticipationTests
    {
        /// <summary>The poll's rows as printed: rating, bar (percentage) and number of ratings.</summary>
        static (int Rating, double Percentage, int Count)[] Rows(string screen) =>
            Regex.Matches(screen, @"^- (\d) \| \[image icon_star\.png\] \| <slider ([0-9.E-]+)> \| (\d+)\r?$", RegexOptions.Multiline)
                .Select(m => (int.Parse(m.Groups[1].Value), double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), int.Parse(m.Groups[3].Value)))
                .ToArray();

        /// <summary>
        /// Rows must run from 5 down to 1, and each bar must equal 100 × count / total to six
        /// places. The average of rating × count over the total, shown with one decimal in the
        /// current culture, must stand on a line of its own. For counts 5:2 and 3:2 with the rest
        /// 0, the total is 4, both bars are 50, and the average is (10 + 6) / 4, printed as 4.0.
        /// </summary>
        static void AssertTotals(string screen, (int Rating, double Percentage, int Count)[] rows)
        {
            Assert.Equal(new[] { 5, 4, 3, 2, 1 }, rows.Select(r => r.Rating));
            var total = rows.Sum(r => r.Count);
            Assert.All(rows, r => Assert.Equal(100.0 * r.Count / total, r.Percentage, 6));
            Assert.Contains(total + " Ratings", screen);
            Assert.Contains("\n" + ((double)rows.Sum(r => r.Rating * r.Count) / total).ToString("0.0", CultureInfo.CurrentCulture) + "\n", screen.Replace("\r", ""));
        }

        [Fact]
        public void ARatingSentFromThePopupCountsInThePollResults()
        {
            var phone = Harness.StartAtHome();
            var poll = phone.Run("tap E-Participation");
            var before = Rows(poll);
            AssertTotals(poll, before);

            var popup = phone.Run("tap Rate the App");
            Assert.Contains("== popup ==", popup);
            Assert.Contains("~(Send)", popup);
            // Send is refused until an answer is chosen.
            Assert.Contains("Send is disabled", phone.Run("tap Send"));
            phone.Run("tap Strongly disagree");
            var sent = phone.Run("tap Send");
            Assert.Contains("Thank you for your feedback.", sent);
            phone.Run(new[] { "tap OK", "back" });

            var after = phone.Run("tap Poll Results");
            var rows = Rows(after);
            AssertTotals(after, rows);
            // The total must be exactly one higher, and the extra rating must fall in row 1, where
            // 'Strongly disagree' is counted.
            Assert.Equal(before.Sum(r => r.Count) + 1, rows.Sum(r => r.Count));
            Assert.Equal(before.Single(r => r.Rating == 1).Count + 1, rows.Single(r => r.Rating == 1).Count);
        }

        [Fact]
        public void ThePolicyIsReadInThePopupAndDownloaded()
        {
            var phone = Harness.StartAtHome();
            phone.Run(new[] { "tap E-Participation", "tap Policy" });

            var read = phone.Run("tap Read");
            // The policy PDF is shown through an embedded document viewer whose url parameter is
            // the site's copy; the space in its file name is %20.
            Assert.Contains("<web https://docs.google.com/gview?embedded=true&url=" + Harness.SiteUrl + "en-us/Documents/E-PARTICIPATION%20POLICY.pdf>", read);
            phone.Run("back");

            Assert.Contains("E-Participation Policy.pdf", phone.Run("tap Download"));
            // The wait lets the download finish so that Open File can appear.
            Assert.Contains("(Open File)", phone.Run(new[] { "tap download_icon", "wait 1" }));
            Assert.Matches("opened .*/E-PARTICIPATION%20POLICY.pdf", phone.Run("tap Open File"));
        }

        [Fact]
        public void TheSurveyWaitsForItsFiveAnswersAndIsStored()
        {
            var phone = Harness.StartAtHome();
            // Counts the 'This field is required' markers, one for each unanswered choice
            // question.
            int Required(string screen) => Regex.Matches(screen, "This field is required").Count;
            var survey = phone.Run(new[] { "menu", "tap E-Survey" });
            Assert.Equal(5, Required(survey));
            Assert.Contains("~(Participate)", survey);

            var four = phone.Run(new[] { "tap Very satisfied", "tap Satisfied #2", "tap Extremely satisfied #3", "tap Very dissatisfied #4" });
            // Only the last screen is counted: the one unanswered question keeps its marker, and
            // Participate stays disabled.
            Assert.Equal(1, Required(four.Substring(four.LastIndexOf("===", StringComparison.Ordinal))));
            Assert.Contains("Participate is disabled", phone.Run("tap Participate"));

            var five = phone.Run("tap Dissatisfied #5");
            Assert.Equal(0, Required(five));
            Assert.Contains("(Participate)", five);
            // The sixth question is free text, addressed by its quoted label.
            phone.Run("type \"this app\" More services in the app");
            Assert.Contains("Thank you for your feedback.", phone.Run("tap Participate"));

            // The newest stored survey is the array's last item; its Question1 to Question6 must
            // hold the five choices and then the typed text.
            var stored = JsonNode.Parse(File.ReadAllText(Path.Combine(Harness.StateDir, "surveys.json"))).AsArray().Last();
            Assert.Equal(new[] { "Very satisfied", "Satisfied", "Extremely satisfied", "Very dissatisfied", "Dissatisfied", "More services in the app" },
                Enumerable.Range(1, 6).Select(q => (string)stored["Question" + q]));
        }

        [Fact]
        public void TheHappinessMeterOpensWithItsWidgetAndCloses()
        {
            var phone = Harness.StartAtHome();
            var meter = phone.Run("tap icon_happiness");

            Assert.Contains("== popup ==", meter);
            // The popup must carry the widget's script tag set to English and no busy indicator;
            // back must close it.
            Assert.Contains("id='happiness-meter-widget-web-script'", meter);
            Assert.Contains("data-language='en'", meter);
            Assert.DoesNotContain("<busy>", meter);
            Assert.DoesNotContain("== popup ==", phone.Run("back"));
        }
    }
}
