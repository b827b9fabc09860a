using System;
using System.Threading.Tasks;

namespace SELRIREN.Interface
{
    // The platform helpers that src/Droid/Helpers implements and the shared code resolves through
    // DependencyService.

    public interface IDownloader
    {
        event EventHandler<DownloadEventArgs> OnFileDownloaded;
        event EventHandler<DownloadEventArgs> OnProgressChanged;
        void DownloadFileAsync(string url, string folder);
        void CancelDownloadAsync(bool status);
        void OpenFileAsync(string fileName);
        void OpenAssetsFileAsync(string filePath);
    }

    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
        Task<string> GetDeviceId();
    }

    public interface IImageResizer
    {
        Task<byte[]> MaxResizeImage(string url, float maxWidth, float maxHeight);
        Task<byte[]> ResizeImage(byte[] imageData, float width, float height);
    }

    /// <summary>
    /// iOS only: switches the native layout direction.
    /// </summary>
    public interface IPathManager
    {
        void SetLayoutRTL();
        void SetLayoutLTR();
    }
}
