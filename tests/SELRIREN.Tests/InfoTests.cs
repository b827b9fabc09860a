/*
 * Drives the app from its home screen through the information sections using text commands, then
 * checks the printed screens. Each test starts its own phone with Harness.StartAtHome, sends taps,
 * backs and menu opens through Run, and asserts on the text that comes back. A pushed page prints
 * its type and navigation depth in brackets, a web view prints as a web marker with its address,
 * and an image prints by file name. The assertions therefore pin both what is shown and where it
 * sits in the stack.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using SELRIREN.Helpers;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>The information sections (about, FAQs, age classification, electronic media, IGCC, service texts, terms) on the phone.</summary>
    public class InfoTests
    {
        [Fact]
        public void AboutItemsOpenTheirPagesOnceAndLawsOpensThroughTheViewModel()
        {
            var phone = Harness.StartAtHome();
            // Tapping About Us must list the Board of Directors item, because the next tap finds
            // that item by its text.
            Assert.Contains("- ~[image board_of_directors.png] | Board of Directors |", phone.Run("tap About Us"));

            // Items 1-4 and 6 are pushed by the page itself; the view model's command leaves them alone.
            var board = phone.Run("tap Board of Directors");
            // Depth 3 means home, About and the board page are stacked.
            Assert.Contains("(BoardDirectors, depth 3)", board);
            // The title is searched for only after the page marker, so a match in the About list
            // printed above it does not count. The assertion before this makes sure the marker is
            // found, so IndexOf cannot return -1 and Substring cannot throw.
            Assert.Contains("Board of Directors", board.Substring(board.IndexOf("(BoardDirectors", StringComparison.Ordinal)));
            // Back must land on the About page at depth 2, which shows the board page was pushed a
            // single time.
            Assert.Contains("(AboutPage, depth 2)", phone.Run("back"));

            // Item 5 has no case in the page: the list behavior hands it to ItemSelectedCommand.
            Assert.Contains("(LawsAndLegislationsPage, depth 3)", phone.Run("tap Laws and Legislations"));
        }

        [Fact]
        public void AFaqQuestionOpensAndClosesItsAnswer()
        {
            var phone = Harness.StartAtHome();
            // The FAQs entry sits in the side menu, so the menu is opened first.
            phone.Run("menu");
            var faqs = phone.Run("tap FAQs");
            // While closed, a question shows the plus icon and none of its answer text.
            Assert.Contains("([image plus_icon.png] | How long is a media licence valid?)", faqs);
            Assert.DoesNotContain("A media licence is valid for one year", faqs);

            var open = phone.Run("tap How long is a media licence valid?");
            // An opened question switches to the minus icon and prints its answer right under it,
            // while the other answers stay closed.
            Assert.Contains("([image minus_icon.png] | How long is a media licence valid?)\nA media licence is valid for one year and can be renewed online.", open);
            Assert.DoesNotContain("Fees depend on the service", open);

            // A second tap on the same question closes it and hides the answer again.
            Assert.DoesNotContain("A media licence is valid for one year", phone.Run("tap How long is a media licence valid?"));
        }

        [Fact]
        public void AgeClassificationOpensTheGuidelinesInTheAppsLanguageAndItsFaqAnswers()
        {
            var phone = Harness.StartAtHome();
            phone.Run("tap Age Classification");
            // With the default English culture, the guidelines address ends in the language code
            // en. The close icon dismisses the web view before the next tap.
            Assert.Contains("<web http://guidelines.example/preparedness/en>", phone.Run("tap About Age Classification"));
            phone.Run("tap close_icon");

            // The culture is changed inside OnMain, so it runs on the app's main thread. The same
            // tap must then give the address ending in ar.
            phone.OnMain(() => CultureSettings.DeviceCulture = "ar");
            Assert.Contains("<web http://guidelines.example/preparedness/ar>", phone.Run("tap About Age Classification"));
            phone.Run("tap close_icon");

            // The age-classification FAQ page opens at depth 3.
            Assert.Contains("(FaqAgeClassificationPage, depth 3)", phone.Run("tap Age Classification FAQs"));
            // Answers 7 and 17 come from template loaders whose fields and methods were in separate pieces.
            phone.Run("tap Where is the classification shown?");
            // Two answers are opened one after the other.
            var answers = phone.Run("tap Is there a fee for classification?");
            // Both answers must still show, so opening a second answer leaves the first one open.
            Assert.Contains("Where is the classification shown?)\nOn the product packaging", answers);
            Assert.Contains("Is there a fee for classification?)\nYes.", answers);
        }

        [Fact]
        public void ElectronicMediaOpensItsBrochureAndItsFaqAnswers()
        {
            var phone = Harness.StartAtHome();
            phone.Run("tap Electronic Media System");
            // The brochure opens as a web view at a fixed online address.
            Assert.Contains("<web https://online.fliphtml5.com/ntcly/udxo/>", phone.Run("tap About the Electronic Media System"));
            phone.Run("tap close_icon");

            var faq = phone.Run("tap Electronic Media System FAQs");
            // The two FAQ images must print one right after the other.
            Assert.Contains("[image faqemsimg1.jpg]\n[image faqemsimg2.jpg]", faq);
            Assert.Contains("What happens if I publish without a licence?)\nThe Media Council may block the website",
                phone.Run("tap What happens if I publish without a licence?"));
        }

        [Fact]
        public void TheIgccLinkOpensTheDocumentThatShipsWithTheApp()
        {
            var phone = Harness.StartAtHome();
            Assert.Contains("Government Communication Award", phone.Run("tap IGCC"));

            // The path is taken from the opened line that the tap prints.
            var opened = Regex.Match(phone.Run("tap Download the nomination form"), "opened (.+)").Groups[1].Value;
            // The path must end in the app's Assets/Docs document and the file must exist on disk,
            // so the form is read from the app's own files.
            Assert.EndsWith(Path.Combine("Assets", "Docs", "igcc_sharja.docx"), opened);
            Assert.True(File.Exists(opened));
        }

        [Fact]
        public void ServicePagesAndTermsShowTheirTexts()
        {
            var phone = Harness.StartAtHome();
            // Each service page is left with back before the next tile is tapped on home. The
            // terms page is reached through the side menu.
            Assert.Contains("A copy of the passport, a letter from the media organisation and a personal photo.",
                phone.Run("tap Accreditation of foreign correspondents"));
            phone.Run("back");
            Assert.Contains("The filming schedule, a list of locations and copies of the crew's passports.",
                phone.Run("tap Filming and photography permit"));
            phone.Run("back");
            phone.Run("menu");
            Assert.Contains("By using this app you agree to these terms.", phone.Run("tap Terms and Privacy Policy"));
        }
    }
}
