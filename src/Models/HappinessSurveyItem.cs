/*
 * Holds six survey answers as strings, one per question, each null until set.
 */
namespace SELRIREN.Models
{
    public class HappinessSurveyItem
    {
        public HappinessSurveyItem()
        {
        }

        public string Question1 { get; set; }
        public string Question2 { get; set; }
        public string Question3 { get; set; }
        public string Question4 { get; set; }
        public string Question5 { get; set; }
        public string Question6 { get; set; }
    }
}
