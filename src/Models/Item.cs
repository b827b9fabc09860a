/*
 * A simple data item with string Id, Text and Description.
 */
namespace SELRIREN.Models
{
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }
}
