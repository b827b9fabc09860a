/*
 * Carries a download event to handlers: one constructor reports whether a file was saved and
 * where, the other only a progress value.
 */
using System;

namespace SELRIREN.Interface
{
    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved;
        public string FilePath = string.Empty;
        public int progress;

        public DownloadEventArgs(bool fileSaved, string filePath)
        {
            FileSaved = fileSaved;
            FilePath = filePath;
        }

        public DownloadEventArgs(int progress)
        {
            this.progress = progress;
        }
    }
}
