/*
 * Pairs a device identifier with an integer rating given to the app.
 */
namespace SELRIREN.Models
{
    public class RateAppItem
    {
        public RateAppItem()
        {
        }

        public string DeviceID { get; set; }
        public int UserRating { get; set; }
    }
}
