/*
 * Holds one photo entry with two separate integer ids (Id and ID), a title, a year string, a file
 * reference, a count and a list of image strings. Count is passed in on its own and is not derived
 * from images.
 */
using System.Collections.Generic;

namespace SELRIREN.Models
{
   public class PhotoItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Year { get; set; }
        public int ID { get; set; }
        public string FileRef { get; set; }
        public int Count { get; set; }
        public IList<string> images { get; set; }

        public PhotoItem(int id,string title,string year,int iD,string fileRef,int count, IList<string> images)
        {
            Id = id;
            Title = title;
            Year = year;
            ID = iD;
            FileRef = fileRef;
            Count = count;
            this.images = images;
        }
    }
}
