/*
 * Holds one open data document: an id, its name in English and Arabic, a year kept as a string, a
 * file name and two links, one for reading and one for downloading, all copied straight from the
 * constructor.
 */
namespace SELRIREN.Models
{
    public class OpenDataItem
    {
        public OpenDataItem(int id, string docNameEN, string docNameAR, string year,string fileName, string readUrl, string downloadUrl)
        {
            Id = id;
            DocNameEN = docNameEN;
            DocNameAR = docNameAR;
            Year = year;
            FileName = fileName;
            ReadUrl = readUrl;
            DownloadUrl = downloadUrl;
        }

        public int Id { get; set; }
        public string DocNameEN { get; set; }
        public string DocNameAR { get; set; }
        public string Year { get; set; }
        public string FileName { get; set; }
        public string ReadUrl { get; set; }
        public string DownloadUrl { get; set; }


    }
}
