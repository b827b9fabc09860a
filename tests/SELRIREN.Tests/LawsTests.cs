using System;
using System.Linq;
using MvvmCross;
using MvvmCross.Navigation;
using SELRIREN.Helpers;
using SELRIREN.ViewModels;
using Xunit;

namespace SELRIREN.Tests
{
    /// <summary>Laws and legislations (About, item 5): the list in each language, reading one, downloading its file.</summary>
    public class LawsTests
    {
        static string OpenLaws(SELRIREN.Stubs.Device.Phone phone)
        {
            phone.OnMain(() => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<EParticipationViewModel>());
            return phone.Run("wait 1");
        }

        [Fact]
        public void Scratch()
        {
            var phone = Harness.StartAtHome();
            var screen = OpenLaws(phone);
            screen += phone.Run(new[] { "tap Rate", "tap Strongly disagree", "tap Send", "tap OK", "tap Rate", "back", "back", "tap Poll", "tap Policy", "tap Read", "back", "tap Download", "tap download_icon", "wait 2", "tap Open" });
            Console.WriteLine(screen);
            System.IO.File.WriteAllText("/tmp/laws-dev/scratch.txt", screen);
        }
    }
}
