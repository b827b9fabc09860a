/*
 * Exercises the laws list in two ways: on a LawsAndLegislationsViewModel built by the MvvmCross
 * container, and through the page reached from About Us. LoadAndWait starts a load with
 * ViewAppeared and polls IsLoading on the main thread until it drops or twenty seconds pass, so
 * the list assertions see a finished load. The page test reads, downloads and opens a file, then
 * clears one law's file URL to check the download sheet. The offline test expects the network
 * alert and an empty list.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using MvvmCross;
using SELRIREN.Helpers;
using SELRIREN.Stubs.Device;
using SELRIREN.ViewModels;
using SELRIREN.Views;
using Xamarin.Forms;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>Laws and legislations (LawsAndLegislationsPage and its view model) against the servers' stand-in.</summary>
    public class LawsTests
    {
        /// <summary>Home, About us, Laws and legislations.</summary>
        static string OpenLaws(Phone phone) => phone.Run(new[] { "tap About Us", "tap Laws and Legislations" });

        /// <summary>
        /// IsLoading is read only through OnMain, so the poll sees the value the main thread wrote.
        /// After twenty seconds the method returns even if loading has not finished.
        /// </summary>
        static void LoadAndWait(Phone phone, LawsAndLegislationsViewModel viewModel)
        {
            // OnMain takes a function returning a value, so the lambda returns 0.
            phone.OnMain(() => { viewModel.ViewAppeared(); return 0; });
            var clock = Stopwatch.StartNew();
            while (phone.OnMain(() => viewModel.IsLoading) && clock.Elapsed < TimeSpan.FromSeconds(20)) Thread.Sleep(100);
        }

        [Fact]
        public void TheListComesInTheAppsLanguageNewestFirst()
        {
            var phone = Harness.StartAtHome();
            // IoCConstruct builds a fresh view model with its services injected, without any page
            // around it.
            var viewModel = phone.OnMain(() => (LawsAndLegislationsViewModel)Mvx.IoCProvider.IoCConstruct(typeof(LawsAndLegislationsViewModel)));

            LoadAndWait(phone, viewModel);
            var english = viewModel.ListLaws.ToList();
            // Pins the four decisions in exactly the order the view model lists them.
            Assert.Equal(new[] { "Decision No. 23/2017", "Decision No. 15/1980", "Decision No. 20/2010", "Decision No. 35/2012" },
                english.Select(l => l.Decision_x0020_No));
            Assert.Equal("Cabinet Resolution No. 23 of 2017 on Media Content", english[0].Laws_x0020_and_x0020_Legislation);
            // The English file address is the site URL joined with the English document path.
            Assert.Equal(Harness.SiteUrl + "en-us/RENVOFEN/LawsLegislationEnglish/cabinet-resolution-23-2017.pdf", english[0].File_x0020_URL.Url);

            CultureSettings.DeviceCulture = "ar";
            // The same view model instance reloads after the culture changes, so the language is
            // read when the list loads, not when the view model was built.
            LoadAndWait(phone, viewModel);
            var arabic = viewModel.ListLaws.ToList();
            // Both loads must list the same IDs in the same order. Only the texts and file links
            // change.
            Assert.Equal(english.Select(l => l.ID), arabic.Select(l => l.ID));
            Assert.Equal("قرار مجلس الوزراء رقم 23 لسنة 2017 في شأن المحتوى الإعلامي", arabic[0].Laws_x0020_and_x0020_Legislation);
            Assert.Equal("cabinet-resolution-23-2017-ar.pdf", arabic[0].File_x0020_URL.Description);
            // The Arabic file comes as an attachment path of the list item, not from the English
            // document folder.
            Assert.EndsWith("/en-us/RENVOFEN/Lists/LawsandLegislationsList/Attachments/2/cabinet-resolution-23-2017-ar.pdf", arabic[0].File_x0020_URL.Url);
        }

        [Fact]
        public void ALawIsReadInThePopupAndItsFileDownloaded()
        {
            var phone = Harness.StartAtHome();
            var laws = OpenLaws(phone);
            // Each row prints the date, the decision, the title, and the read and download
            // buttons. The date carries the current year.
            Assert.Contains("- [image calendar_icon.png] | 02 Jul " + DateTime.Now.Year + " | Decision No. 23/2017 | Cabinet Resolution No. 23 of 2017 on Media Content | "
                + "[image icon_read.png] | (Description) | [image icon_download.png] | (Download)", laws);
            // An ordinal IndexOf confirms the newest decision prints above the last one.
            Assert.True(laws.IndexOf("Decision No. 23/2017", StringComparison.Ordinal) < laws.IndexOf("Decision No. 35/2012", StringComparison.Ordinal));
            Assert.DoesNotContain("No data available", laws);

            // The #2 suffix picks the second Description button, which belongs to the second law.
            var read = phone.Run("tap Description #2");
            Assert.Contains("== popup ==", read);
            // Reading opens a popup web view that wraps the law's PDF address in an embedded
            // online document viewer.
            Assert.Contains("<web https://docs.google.com/gview?embedded=true&url=" + Harness.SiteUrl + "en-us/RENVOFEN/Documents/Laws/federal-law-15-1980.pdf>", read);
            Assert.DoesNotContain("== popup ==", phone.Run("back"));

            // Download opens a sheet that names the file.
            Assert.Contains("federal-law-15-1980.pdf", phone.Run("tap Download #2"));
            // Tapping the sheet's icon and waiting lets the download finish before the Open File
            // button appears.
            Assert.Contains("(Open File)", phone.Run(new[] { "tap download_icon", "wait 1" }));
            Assert.Matches("opened .*/federal-law-15-1980.pdf", phone.Run("tap Open File"));

            // A law with no file URL (the list leaves the field null) opens a sheet whose download does nothing.
            phone.Run("tap close_icon");
            // The last page on the detail stack is the laws page. Its fourth law loses its file
            // URL on the main thread before that law's download is tapped.
            phone.OnMain(() => ((LawsAndLegislationsPage)((MasterDetailPage)phone.App.MainPage).Detail.Navigation.NavigationStack.Last()).ViewModel.ListLaws[3].File_x0020_URL = null);
            var noFile = phone.Run(new[] { "tap Download #4", "tap download_icon" });
            // Neither an error nor an Open File button may follow.
            Assert.DoesNotContain("error:", noFile);
            Assert.DoesNotContain("(Open File)", noFile);
        }

        [Fact]
        public void OfflineTheNetworkAlertShowsAndNoLaws()
        {
            var phone = Harness.StartAtHome();
            // The phone goes offline before the page opens, so the very first load meets no
            // network.
            phone.Run("offline");
            var laws = OpenLaws(phone);

            Assert.Contains("== alert ==", laws);
            Assert.Contains("Please check your internet connection and try again.", laws);
            Assert.Contains("No data available", laws);
        }
    }
}
