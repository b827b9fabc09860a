/*
 * Pairs a tab's display text with a second TextName string, both stored as given.
 */
namespace SELRIREN.Models
{
    public class TabBarItem
    {
        public TabBarItem(string text, string textName)
        {
            Text = text;
            TextName = textName;
        }

        public string Text { get; set; }
        public string TextName { get; set; }
    }
}
