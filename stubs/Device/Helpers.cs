// Stands in for src/Droid/Helpers: the device side of the app's platform interfaces, registered
// with DependencyService as the Android head does. IPopUpPageService shows a page over the current
// one as an Android dialog would (the page beneath stays); IDownloader downloads into a folder and
// "opens" a file or a bundled asset by printing its path; IAppVersionAndBuild gives the app's
// version; IImageResizer hands the image's bytes back unchanged (nothing is drawn here).
// IPathManager is iOS only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using SELRIREN.Animations;
using SELRIREN.Interface;
using SELRIREN.Interface.Common;
using Xamarin.Forms;

namespace SELRIREN.Stubs.Device
{
    /// <summary>Pages shown as dialogs: a stack whose top the screen shows over the page beneath.</summary>
    public sealed class PopUpPageService : IPopUpPageService
    {
        readonly List<Page> _pages = new List<Page>();

        public IReadOnlyList<Page> Pages => _pages;

        public void PushModalAsync(ContentPage page, MoveAnimation animation = null) => Push(page);

        public void PushCarouselModalAsync(CarouselPage page, MoveAnimation animation = null) => Push(page);

        /// <summary>Closes the top dialog whatever page is passed, as the Android head does.</summary>
        public void PopModalAsync(ContentPage page = null) => Pop();

        public void PopCarouselModalAsync(CarouselPage page = null) => Pop();

        void Push(Page page)
        {
            if (page == null) return;
            // Parented to the main page, as on Android, so resources and the application are found.
            page.Parent = Application.Current?.MainPage;
            if (page.BackgroundColor.Equals(Color.Default))
                page.BackgroundColor = Color.FromHex("#80000000");
            _pages.Add(page);
        }

        internal bool Pop()
        {
            if (_pages.Count == 0) return false;
            _pages.RemoveAt(_pages.Count - 1);
            return true;
        }

        internal void Clear() => _pages.Clear();
    }

    /// <summary>
    /// Downloads with HttpClient into SELRIREN_DOWNLOADS (else a folder in the temp folder), under the
    /// URL's file name less its whitespace, as the Android head names it in Downloads.
    /// </summary>
    public sealed class Downloader : IDownloader
    {
        readonly Phone _phone;
        CancellationTokenSource _cancel = new CancellationTokenSource();

        public Downloader(Phone phone)
        {
            _phone = phone;
        }

        public static string Folder => Environment.GetEnvironmentVariable("SELRIREN_DOWNLOADS") is string folder && folder.Length > 0
            ? folder : Path.Combine(Path.GetTempPath(), "selriren-downloads");

        public event EventHandler<DownloadEventArgs> OnFileDownloaded;
        public event EventHandler<DownloadEventArgs> OnProgressChanged;

        /// <summary>The folder argument is not used, as on Android: files go to the downloads folder.</summary>
        public async void DownloadFileAsync(string url, string folder)
        {
            var path = "";
            var cancel = _cancel.Token;
            using (_phone.MainLoop.Busy())
            {
                try
                {
                    Directory.CreateDirectory(Folder);
                    path = Path.Combine(Folder, Regex.Replace(Path.GetFileName(url), @"\s+", ""));
                    using (var response = await PlatformServices.Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancel))
                    {
                        response.EnsureSuccessStatusCode();
                        var total = response.Content.Headers.ContentLength ?? -1;
                        using (var source = await response.Content.ReadAsStreamAsync())
                        using (var target = File.Create(path))
                        {
                            var buffer = new byte[16384];
                            long done = 0;
                            var reported = -1;
                            int read;
                            while ((read = await source.ReadAsync(buffer, 0, buffer.Length, cancel)) > 0)
                            {
                                await target.WriteAsync(buffer, 0, read, cancel);
                                done += read;
                                var percent = total > 0 ? (int)(done * 100 / total) : 0;
                                if (percent != reported)
                                {
                                    reported = percent;
                                    OnProgressChanged?.Invoke(this, new DownloadEventArgs(percent));
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    OnFileDownloaded?.Invoke(this, new DownloadEventArgs(false, path));
                    return;
                }
                OnFileDownloaded?.Invoke(this, new DownloadEventArgs(true, path));
            }
        }

        /// <summary>Stops a download under way; it then reports a failed save.</summary>
        public void CancelDownloadAsync(bool status)
        {
            var old = Interlocked.Exchange(ref _cancel, new CancellationTokenSource());
            old.Cancel();
        }

        /// <summary>Opens the file with the viewer app: prints "opened PATH". A missing file opens nothing.</summary>
        public void OpenFileAsync(string fileName)
        {
            if (!File.Exists(fileName)) return;
            _phone.Print("opened " + fileName);
        }

        /// <summary>
        /// Opens a file bundled with the app, from the Android head's assets (copied next to the phone):
        /// prints "opened PATH". A missing asset opens nothing.
        /// </summary>
        public void OpenAssetsFileAsync(string filePath) => OpenFileAsync(Path.Combine(AppContext.BaseDirectory, "Assets", filePath));
    }

    /// <summary>The app's version as the Android package gives it, and a device id kept next to the settings.</summary>
    public sealed class AppVersionAndBuild : IAppVersionAndBuild
    {
        /// <summary>android:versionName of the app's package.</summary>
        public const string VersionName = "1.0";

        /// <summary>android:versionCode of the app's package.</summary>
        public const int VersionCode = 1;

        public string GetVersionNumber() => VersionName;

        public string GetBuildNumber() => VersionCode.ToString("0");

        public Task<string> GetDeviceId()
        {
            var file = Path.Combine(Phone.DataFolder, "device-id.txt");
            lock (typeof(AppVersionAndBuild))
            {
                if (File.Exists(file))
                {
                    var id = File.ReadAllText(file).Trim();
                    if (id.Length > 0) return Task.FromResult(id);
                }
                // An Android ID: 16 hex digits.
                var made = Guid.NewGuid().ToString("N").Substring(0, 16);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, made);
                return Task.FromResult(made);
            }
        }
    }

    /// <summary>Nothing is drawn here, so an image keeps its size: the bytes come back as they are.</summary>
    public sealed class ImageResizer : IImageResizer
    {
        public Task<byte[]> MaxResizeImage(string url, float maxWidth, float maxHeight) => PlatformServices.Http.GetByteArrayAsync(url);

        public Task<byte[]> ResizeImage(byte[] imageData, float width, float height) => Task.FromResult(imageData);
    }
}
