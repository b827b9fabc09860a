using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SELRIREN.Controls;
using SELRIREN.Stubs.Device;
using Xamarin.Forms;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>Contact us (the checked message form, the branches), social media and chat, from home.</summary>
    public class ContactUsTests
    {
        /// <summary>
        /// Every test here but the social one starts from this: a fresh app past its splash, on
        /// contact us.
        /// </summary>
        static Phone OpenContactUs()
        {
            var phone = Harness.StartAtHome();
            phone.Run("tap Contact Us");
            return phone;
        }

        /// <summary>
        /// The form's five fields in screen order; only the email varies, so one fill serves the
        /// good, bad and failing-mailbox cases.
        /// </summary>
        static string[] Fill(string email) => new[]
        {
            "type Name Sam Writer", "type Email " + email, "type Phone 0501234567", "type Subject Opening hours",
            "type Message Are you open on Saturday?",
        };

        [Fact]
        public void AMessageTypedOnTheFormArrivesInTheMailbox()
        {
            var phone = OpenContactUs();
            // Counted first so that the check below can skip older mail by write time; zero if the
            // folder doesn't exist yet.
            var before = Directory.Exists(Harness.MailDir) ? Directory.GetFiles(Harness.MailDir).Length : 0;

            // A leading '~' marks a disabled button, so Send starts disabled on an empty form.
            Assert.Contains("~(Send)", phone.Screen());
            var focused = new List<string>();
            // Makes the Name entry the message editor's next entry and records focus requests on
            // Name and Email only, on the main thread that owns the controls.
            phone.OnMain(() =>
            {
                var page = ((NavigationPage)((FlyoutPage)phone.App.MainPage).Detail).CurrentPage;
                var body = page.FindByName<MultiTextEntry>("TxtEntryBody");
                body.NextEntry = page.FindByName<TextEntry>("TxtEntryName");
                body.NextEntry.FocusChangeRequested += (s, e) => focused.Add("Name");
                page.FindByName<TextEntry>("TxtEntryEMailId").FocusChangeRequested += (s, e) => focused.Add("Email");
                return true;
            });
            var filled = phone.Run(Fill("sam@example.com"));
            // Focus must reach Email before Name, which is now the editor's next entry.
            Assert.Equal(new[] { "Email", "Name" }, focused);
            // Only the last screen, after the final '===' header, is checked, so a disabled Send
            // printed earlier while filling doesn't count.
            Assert.Contains("\n(Send)", filled.Substring(filled.LastIndexOf("===", StringComparison.Ordinal)));
            var sent = phone.Run("tap Send");

            Assert.Contains("Your message has been sent. We will contact you soon.", sent);
            // Skip drops the older mail, and Single fails unless exactly one new message arrived.
            var mail = Directory.GetFiles(Harness.MailDir).OrderBy(File.GetLastWriteTimeUtc).Skip(before).Single();
            // Undoes quoted-printable just enough to match: soft line breaks ('=' before a line
            // end) are removed, and encoded line feeds become real ones.
            var text = File.ReadAllText(mail).Replace("=\r\n", "").Replace("=0A", "\n");
            Assert.Contains("From: sam@example.com", text);
            Assert.Contains("To: info@contact.example", text);
            Assert.Contains("Subject: Opening hours", text);
            Assert.Contains("<p>Are you open on Saturday?</p>", text);
            Assert.Contains("-Sam Writer</br>0501234567</br>", text);

            // Dismissing the success alert clears the fields and disables Send again.
            var cleared = phone.Run("tap OK");
            Assert.Contains("[entry Name: ]", cleared);
            Assert.Contains("[editor Message: ]", cleared);
            Assert.Contains("~(Send)", cleared);
        }

        [Fact]
        public void AnEmptyRequiredFieldOrABadEmailIsRefusedOnScreen()
        {
            var phone = OpenContactUs();
            phone.Run(Fill("sam@example"));

            var bad = phone.Run("tap Send");
            Assert.Contains("Send is disabled", bad);
            // A bad email keeps Send disabled and puts 'Invalid format' right under the Email
            // entry.
            Assert.Contains("[entry Email: sam@example]\nInvalid format", bad);

            var good = phone.Run("type Email sam@example.com");
            Assert.DoesNotContain("Invalid format", good);
            Assert.Contains("\n(Send)", good);
            Assert.DoesNotContain("Invalid format", phone.Run("type Email Sam.Writer@Example.com"));

            var emptied = phone.Run("type Subject  ");
            Assert.Contains("[entry Subject: ]\nThis field is required", emptied);
            Assert.Contains("~(Send)", emptied);
            // Single also requires exactly one visible required message, and that message must be
            // red.
            Assert.Equal(Color.Red, phone.OnMain(() => Descendants(phone.App.MainPage).OfType<Label>().Single(l => l.IsVisible && l.Text == "This field is required").TextColor));
        }

        /// <summary>
        /// Pre-order walk of the logical tree: the element itself, then each child's subtree in
        /// order.
        /// </summary>
        internal static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        [Fact]
        public void WithTheMailboxStoppedTheErrorAlertShowsAndTheFieldsStay()
        {
            var phone = OpenContactUs();
            var mailbox = Environment.GetEnvironmentVariable("SELRIREN_SMTP");
            // Port 0 gets a free port from the system; stopping the listener at once leaves
            // nothing listening there.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            var port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            try
            {
                // This is set after the app started, so the failure relies on the address being
                // read when Send is tapped.
                Environment.SetEnvironmentVariable("SELRIREN_SMTP", "127.0.0.1:" + port);
                phone.Run(Fill("sam@example.com"));
                var failed = phone.Run("tap Send");

                Assert.Contains("Your message could not be sent. Please try again later.", failed);
                Assert.Contains("[entry Subject: Opening hours]", failed);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SELRIREN_SMTP", mailbox);
            }
        }

        [Fact]
        public void PickingABranchShowsItsDetailsMovesThePinAndCallsAndDirectsThere()
        {
            var phone = OpenContactUs();
            Assert.Contains("<pin Media Council (Federal Government Office) at 24.4618738, 54.3891703>", phone.Screen());

            var list = phone.Run("tap Abu Dhabi");
            foreach (var branch in new[] { "Abu Dhabi", "Dubai", "Sharjah", "Ajman", "Al Ain", "Fujairah", "Ras Al Khaimah" })
                Assert.Contains("- ~[image icon_branch.png] | " + branch + " | info@media-office.example", list);

            var picked = phone.Run("tap Fujairah");
            Assert.DoesNotContain("- ~[image icon_branch.png]", picked);
            Assert.Contains("(Fujairah | [image icon_dropdown_arrow.png])", picked);
            Assert.Contains("+971(09)0000004", picked);
            // 24140 m is 15 miles through Distance.FromMiles: 15 × 1609.344 = 24140.16, printed
            // without the fraction.
            Assert.Contains("<map 25.118478, 56.3390877 within 24140 m>", picked);
            Assert.Contains("<pin Media Council (Federal Government Office) at 25.118478, 56.3390877>", picked);

            Assert.Contains("opened tel:+971(09)0000004", phone.Run("tap Telephone"));
            // In the query, the comma is encoded as %2C and the space as '+'.
            Assert.Contains("opened http://maps.google.com/maps?q=25.118478%2C+56.3390877", phone.Run("tap Location"));
        }

        [Fact]
        public void EachSocialMediaLinkOpensItsPageAndChatShowsItsPage()
        {
            var phone = Harness.StartAtHome();
            var social = phone.Run("tap icon_social_media.png");
            Assert.Equal(5, social.Split('\n').Count(l => l == "([image icon_view_open.png] | View)"));

            // All five frames show the same View row, so their tap commands are run directly on
            // the main thread.
            phone.OnMain(() =>
            {
                var page = ((NavigationPage)((FlyoutPage)phone.App.MainPage).Detail).CurrentPage;
                foreach (var link in new[] { "OpenFacebook", "OpenTwitter", "OpenInstagram", "OpenLinkedIn", "OpenYoutube" })
                    page.FindByName<Frame>(link).GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null);
                return true;
            });
            // The wait lets the openings reach the transcript; the newline after each address
            // stops a longer address from matching.
            phone.Run("wait 1");
            foreach (var url in new[] { "https://www.facebook.com/ExampleCouncil/", "https://twitter.com/ExampleCouncil", "https://www.instagram.com/examplecouncil/",
                         "https://www.linkedin.com/company/example-council", "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID" })
                Assert.Contains("opened " + url + "\n", phone.Transcript);

            var chat = phone.Run(new[] { "back", "tap icon_chat.png" });
            Assert.Contains("(ChatPage", chat);
            Assert.Contains("How may i help you ??.", chat);
            Assert.Contains("[entry Type here: ]", chat);
        }
    }
}
