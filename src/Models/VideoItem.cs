/*
 * Holds a video entry; setting Video_x0020_URL keeps only the src address from an iframe snippet
 * and recomputes ThumbnailUrl from it.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace SELRIREN.Models
{
    public class VideoItem
    {   
        private string _videoUrl;
        public int Id { get; set; }
        public string Title { get; set; }
        public string Video_x0020_URL { 
            get { return _videoUrl; }
            set { 
                _videoUrl = getSrcString(value); 
                ThumbnailUrl = getThumbnailUrl(_videoUrl); 
            } }
        public string ThumbnailUrl { get; set; }
        public string Title_x0020_Arabic { get; set; }
        public int ID { get; set; }

        private string getSrcString(string str)
        {
            // Case-insensitive match on the first quoted src inside an iframe tag; with no match
            // the result is an empty string.
            Match m = Regex.Match(str, "<iframe.+?src=[\"'](.+?)[\"'].*?>",RegexOptions.IgnoreCase);
            return m.Groups[1].Value;
        }

        private string getThumbnailUrl(string str)
        {
            // The last '/' segment is taken as the video id, so a src ending in /embed/abc123
            // yields a path ending /vi/abc123/0.jpg.
            return "https://img.youtube.com/vi/" + str.Split('/').Last() + "/0.jpg";
        }
    }
}
