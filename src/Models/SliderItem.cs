/*
 * Holds one slider entry: a string id, an image URL and a description, copied as given by the
 * constructor.
 */
namespace SELRIREN.Models
{
    public class SliderItem
    {
        public SliderItem(string id, string imageUrl, string description)
        {
            Id = id;
            ImageUrl = imageUrl;
            Description = description;
        }

        public string Id { get; set; }
        public string ImageUrl { get; set; }
        public string Description { get; set; }

    }
}
