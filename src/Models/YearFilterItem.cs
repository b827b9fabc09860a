/*
 * Pairs a year label with an id and supplies a fixed list of six years from 2020 down to 2015.
 */
using System.Collections.Generic;
using SELRIREN.Resx;

namespace SELRIREN.Models
{
    public class YearFilterItem
    {
        public YearFilterItem(string year, int id)
        {
            Year = year;
            Id = id;
        }

        public string Year { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// Ids rise as years fall, so id 1 is 2020 and id 6 is 2015; the years are literal strings,
        /// so a new year needs a new entry here.
        /// </summary>
        public static IEnumerable<YearFilterItem> getAllYears()
        {
            List<YearFilterItem> yearFilterItems = new List<YearFilterItem>();

            yearFilterItems.Add(new YearFilterItem("2020", 1));
            yearFilterItems.Add(new YearFilterItem("2019", 2));
            yearFilterItems.Add(new YearFilterItem("2018", 3));
            yearFilterItems.Add(new YearFilterItem("2017", 4));
            yearFilterItems.Add(new YearFilterItem("2016", 5));
            yearFilterItems.Add(new YearFilterItem("2015", 6));

            return yearFilterItems;
        }
    }
}
