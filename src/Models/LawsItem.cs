/*
 * Holds one law or legislation record: English and Arabic titles and summaries, a decision number,
 * two link objects, modified and created times as strings, author and editor ids, and a GUID
 * string. FileX0020URL and DescriptionURL have the same Description and Url fields but are
 * separate types, so one cannot be assigned where the other is expected.
 */
namespace SELRIREN.Models
{
    public class LawsItem
    {
        public LawsItem(int iD, string title, string titleArabic,string summary,string summaryArabic,string laws_x0020_and_x0020_Legislation,string decision_x0020_No,FileX0020URL file_x0020_URL,DescriptionURL descriptionURL,string modified,string created,int authorId,int editorId,string gUID)
        {
            ID = iD;
            Title = title;
            TitleArabic = titleArabic;
            Summary = summary;
            SummaryArabic = summaryArabic;
            Laws_x0020_and_x0020_Legislation = laws_x0020_and_x0020_Legislation;
            Decision_x0020_No = decision_x0020_No;
            File_x0020_URL = file_x0020_URL;
            DescriptionURL = descriptionURL;
            Modified = modified;
            Created = created;
            AuthorId = authorId;
            EditorId = editorId;
            GUID = gUID;
        }

        public int ID { get; set; }
        public string Title { get; set; }
        public string TitleArabic { get; set; }
        public string Summary { get; set; }
        public string SummaryArabic { get; set; }
        /// <summary>
        /// _x0020_ is the XML name escape for a space, so these names mirror source field names
        /// that contain spaces; keep them unchanged if the type is filled by name.
        /// </summary>
        public string Laws_x0020_and_x0020_Legislation { get; set; }
        public string Decision_x0020_No { get; set; }
        public FileX0020URL File_x0020_URL { get; set; }
        public DescriptionURL DescriptionURL { get; set; }
        public string Modified { get; set; }
        public string Created { get; set; }
        public int AuthorId { get; set; }
        public int EditorId { get; set; }
        public string GUID { get; set; }
    }

    public class FileX0020URL
    {
        public string Description { get; set; }
        public string Url { get; set; }
      
    }

    public class DescriptionURL
    {
        public string Description { get; set; }
        public string Url { get; set; }
  
    }


}
