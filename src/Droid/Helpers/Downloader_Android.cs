/*
 * Android downloader that saves a URL into external storage's Downloads folder and opens
 * downloaded files or bundled assets in another app. It reports progress as percentages, then a
 * final success or failure event that carries the saved path. One static WebClient and the last
 * file path are shared by every instance. The client is built on first use and reused by later
 * downloads until CancelDownloadAsync throws it away, after which the next download builds and
 * hooks a new one. Files are opened through a FileProvider content URI, with a MIME type looked up
 * from the file extension.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.OS;
using SELRIREN.Droid;
using SELRIREN.Interface;
using Xamarin.Forms;
using File = Java.IO.File;

[assembly: Xamarin.Forms.Dependency(typeof(SELRIREN.Droid.Helpers.Downloader_Android))]
namespace SELRIREN.Droid.Helpers
{
    public class Downloader_Android : IDownloader
    {
        /// <summary>
        /// Path given to the latest download the client accepted; Completed reports it in both the
        /// success and the failure event.
        /// </summary>
        static string localPath = String.Empty;
        static WebClient webClient = null;

        public event EventHandler<DownloadEventArgs> OnFileDownloaded;
        public event EventHandler<DownloadEventArgs> OnProgressChanged;

        /// <summary>
        /// async void with nothing awaited, so the call returns once the download is queued, and
        /// the outcome arrives only through the two events.
        /// </summary>
        public async void DownloadFileAsync(string url, string folder)
        {
            var path = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDownloads);


            // CreateDirectory also makes any missing parent folders, and it does nothing when the
            // folder already exists.
            System.IO.Directory.CreateDirectory(path);

            try
            {
                // The client is static, so it is shared by all instances and calls. Completed and
                // the progress handler are hooked only when a new client is built, so a download's
                // progress and its end are each reported once.
                if (webClient == null)
                {
                    webClient = new WebClient();
                    webClient.DownloadFileCompleted += Completed;
                    webClient.DownloadProgressChanged += (s, e) =>
                    {
                        // A page that is left during a download drops its handler, and the
                        // download goes on.
                        if (OnProgressChanged != null)
                            OnProgressChanged(this, new DownloadEventArgs(e.ProgressPercentage));
                    };
                }


                // Whitespace is stripped from the file name, so "my file.pdf" is saved as
                // "myfile.pdf". The shared path is set only once the client has taken the
                // download, so a busy client that throws leaves the running download's path.
                var filePath = System.IO.Path.Combine(path, Regex.Replace(System.IO.Path.GetFileName(url), @"\s+", ""));
                webClient.DownloadFileAsync(new System.Uri(url), filePath);
                localPath = filePath;
            }
            catch (Exception ex)
            {

                // A failure before the download starts, such as a malformed URL or a client still
                // busy with another download, is reported as a failed download with an empty path.
                if (OnFileDownloaded != null)
                {
                    OnFileDownloaded(this, new DownloadEventArgs(false, ""));
                }

            }


        }

        /// <summary>
        /// Cancels the running download, then disposes the shared client and clears it so that the
        /// next DownloadFileAsync builds a fresh one. With no client yet, the call throws inside
        /// and the exception is swallowed, so nothing changes.
        /// </summary>
        public void CancelDownloadAsync(bool status)
        {
            try
            {
                webClient.CancelAsync();
                webClient.Dispose();
                webClient = null;
                GC.Collect();
            }catch(Exception ex) { }

        }

        public void OpenFileAsync(string fileName)
        {
            OpenFile(fileName);
        }

        /// <summary>
        /// Any error gives a failed event; otherwise the event reports success. Both carry
        /// localPath.
        /// </summary>
        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {


                if (OnFileDownloaded != null)
                {
                    OnFileDownloaded(this, new DownloadEventArgs(false, localPath));

                }


            }
            else
            {
                if (OnFileDownloaded != null)
                    OnFileDownloaded(this, new DownloadEventArgs(true, localPath));

            }
        }

        /// <summary>
        /// Returns without doing anything when the file is missing. When the URL helper gives an
        /// empty extension and the path has a dot, the text after the last dot is used, so
        /// "/x/a.b.PDF" falls back to "PDF", which is lowercased to "pdf" for the MIME lookup.
        /// </summary>
        private void OpenFile(string filePath)
        {
            File file = new File(filePath);
            if (!System.IO.File.Exists(filePath))
            {
                return;
            }

            // The authority must match a provider declared in the app manifest whose paths cover
            // this file, or GetUriForFile throws.
            var uri = Android.Support.V4.Content.FileProvider.GetUriForFile(MainActivity.Current, "com.example.mobileapp.provider", file);
            Intent intent = new Intent(Intent.ActionView);
            intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
            string extension = Android.Webkit.MimeTypeMap.GetFileExtensionFromUrl(filePath);

            if (extension == "" && filePath.Contains("."))
            {
                extension = filePath.Substring(filePath.LastIndexOf(".", System.StringComparison.Ordinal) + 1);
            }

            string mimeType = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension.ToLower());
            intent.SetDataAndType(uri, mimeType);
            // SetFlags replaces the flags rather than adding to them, so each call overwrites the
            // one before and the intent keeps only the last call's flags.
            intent.SetFlags(ActivityFlags.NewTask);
            intent.SetFlags(ActivityFlags.GrantReadUriPermission);
            // The chooser makes the user pick an app each time instead of going to a default one.
            Intent newIntent = Intent.CreateChooser(intent, "");
            MainActivity.Current.StartActivity(newIntent);
        }

        /// <summary>
        /// Copies a bundled asset into a new temp file, then opens the copy in the same way as
        /// OpenFile. The MIME type comes from the asset's name, not the temp file's name, and there
        /// is no fallback for an empty extension.
        /// </summary>
        public void OpenAssetsFileAsync(string filePath)
        {
            // Create A File from Assets
            string tempFile = Path.GetTempFileName();
            using (var asset = Android.App.Application.Context.Assets.Open(filePath))
            using (var dest = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
            {
                byte[] bytes = new byte[1024];
                int read;
                // The last Read returns 0 and writes zero bytes before the loop ends, so an empty
                // asset gives an empty file.
                do
                {
                    read = asset.Read(bytes, 0, bytes.Length);
                    dest.Write(bytes, 0, read);
                }
                while (read > 0);

            }


            if (!System.IO.File.Exists(tempFile))
            {
                return;
            }

            File file = new File(tempFile);
            var uri = Android.Support.V4.Content.FileProvider.GetUriForFile(MainActivity.Current, "com.example.mobileapp.provider", file);
            Intent intent = new Intent(Intent.ActionView);
            intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
            string extension = Android.Webkit.MimeTypeMap.GetFileExtensionFromUrl(filePath);
            string mimeType = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension.ToLower());
            intent.SetDataAndType(uri, mimeType);
            intent.SetFlags(ActivityFlags.NewTask);
            intent.SetFlags(ActivityFlags.GrantReadUriPermission);
            Intent newIntent = Intent.CreateChooser(intent, "");
            MainActivity.Current.StartActivity(newIntent);

        }




    }
}
