/*
 * Pairs a numeric id with a localized label and an icon file name, and builds a fixed set of six
 * entries. Labels are read from AppResources each time getAllAboutUs runs, while ids and icon
 * names are literals.
 */
using SELRIREN.Resx;
using System.Collections.Generic;

namespace SELRIREN.Models
{
    public class AboutUs
    {
        public AboutUs(int id,string name,string iconName)
        {
            Id = id;
            Name = name;
            IconName = iconName;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string IconName { get; set; }

        /// <summary>
        /// Returns a new list on each call with ids 1 to 6 in list order, so callers may modify the
        /// result without affecting later calls.
        /// </summary>
        public static IEnumerable<AboutUs> getAllAboutUs()
        {
            List<AboutUs> aboutUsItems = new List<AboutUs>();

            aboutUsItems.Add(new AboutUs(1, AppResources.AboutRENVOFENText, "about_renvofen_icon.png"));
            aboutUsItems.Add(new AboutUs(2, AppResources.VisionMissionValuesText, "vision_mission_icon.png"));
            aboutUsItems.Add(new AboutUs(3, AppResources.KnowTheDirectorGeneralText, "know_the_dg_icon.png"));
            aboutUsItems.Add(new AboutUs(4, AppResources.BoardOfDirectorsText, "board_of_directors.png"));
            aboutUsItems.Add(new AboutUs(5, AppResources.LawsAndLegislationsText, "laws_and_legislations.png"));
            aboutUsItems.Add(new AboutUs(6, AppResources.OurPartnerText, "our_partners.png"));


            return aboutUsItems;
        }

    }
}
