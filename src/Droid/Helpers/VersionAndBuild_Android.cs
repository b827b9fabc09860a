/*
 * Reads the app's version name and code from the package manager once, in the constructor. It
 * gives as device id the hardware serial, or the Android secure id when the serial is blank,
 * "unknown" or "0".
 */
using System;
using System.Threading.Tasks;
using Android;
using Android.Content;
using Android.Provider;
using SELRIREN.Interface;

[assembly: Xamarin.Forms.Dependency(typeof(SELRIREN.Droid.Helpers.VersionAndBuild_Android))]
namespace SELRIREN.Droid.Helpers
{
    public class VersionAndBuild_Android : IAppVersionAndBuild
    {
        Android.Content.PM.PackageInfo _appInfo;

        public VersionAndBuild_Android()
        {
            var context = Android.App.Application.Context;
            _appInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
        }


        public string GetBuildNumber()
        {
            // The "0" format prints the whole code with no group separators, so 1234 gives "1234".
            return _appInfo.VersionCode.ToString("0");
        }

        public string GetVersionNumber()
        {
            return _appInfo.VersionName;
        }

        /// <summary>
        /// Nothing is awaited, so this runs synchronously. A failure reading the secure id is
        /// logged as a warning and gives an empty string.
        /// </summary>
        public async Task<string> GetDeviceId()
        {


            var androidId = Android.OS.Build.Serial;
            if (string.IsNullOrWhiteSpace(androidId) || (androidId == "unknown") || (androidId == "0"))
            {
                try
                {

                    var context = Android.App.Application.Context;
                    androidId = Android.Provider.Settings.Secure.GetString(context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
                }
                catch (Exception ex)
                {
                    androidId = "";
                    Android.Util.Log.Warn("DeviceInfo", "Unable to get id: " + ex.ToString());
                }
            }

            return androidId;

        }
    }
}
