/*
 * Holds one publication's id, title, file name, release date string and two links.
 */
namespace SELRIREN.Models
{
    public class PublicationItem
    {
        public PublicationItem(int iD, string title,string fileName, string releaseDate, string readUrl, string downloadUrl)
        {
            ID = iD;
            Title = title;
            FileName = fileName;
            ReleaseDate = releaseDate;
            // The readUrl argument is stored in Html5Url; there is no ReadUrl property here,
            // unlike OpenDataItem.
            Html5Url = readUrl;
            DownloadUrl = downloadUrl;
        }

        public int ID { get; set; }
        public string Title { get; set; }
        public string FileName { get; set; }
        public string ReleaseDate { get; set; }
        public string Html5Url { get; set; }
        public string DownloadUrl { get; set; }


    }
}
