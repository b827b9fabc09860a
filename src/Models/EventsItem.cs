/*
 * Holds one event entry: title, content, id, creation time and author as strings, with the raw
 * image reference kept beside an ImageSource ready for display. The constructor copies each
 * argument into the same-named property and does no parsing or checks.
 */
using Xamarin.Forms;

namespace SELRIREN.Models
{
    public class EventsItem
    {
        public EventsItem(string Title, string PublishingPageImage, ImageSource ImgSource, string PublishingPageContent, string ID, string Created, string Author)
        {
            this.Title = Title;
            this.PublishingPageImage = PublishingPageImage;
            this.ImgSource = ImgSource;
            this.PublishingPageContent = PublishingPageContent;
            this.ID = ID;
            this.Created = Created;
            this.Author = Author;
        }

        public string Title { get; set; }
        public string PublishingPageImage { get; set; }
        public ImageSource ImgSource { get; set; }
        public string PublishingPageContent { get; set; }
        public string ID { get; set; }
        public string Created { get; set; }
        public string Author { get; set; }
    }
}
