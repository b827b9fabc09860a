/*
 * Holds one poll result row: an id, rating and percentage as doubles, and a respondent count; the
 * percentage is stored as given, not computed from the count.
 */
namespace SELRIREN.Models
{
    public class PollResultItem
    {
        public PollResultItem(int id, double rating, double percentage, int respondants)
        {
            Id = id;
            Rating = rating;
            Percentage = percentage;
            Respondants = respondants;
        }

        public int Id { get; set; }
        public double Rating { get; set; }
        public double Percentage { get; set; }
        public int Respondants { get; set; }
    }
}
