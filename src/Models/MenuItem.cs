/*
 * Holds a plain id-and-name pair, plus three static factories. Each factory builds a new list of
 * menu entries whose ids count up from 1 and whose names come from AppResources strings read at
 * call time. Every call returns new objects, so a caller can change them without affecting other
 * lists.
 */
using SELRIREN.Resx;
using System.Collections.Generic;

namespace SELRIREN.Models
{
    public class MenuItem
    {
        public MenuItem(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; set; }
        public string Name { get; set; }

        public static IEnumerable<MenuItem> getAllAboutUs()
        {
            List<MenuItem> items = new List<MenuItem>();

            // Ids follow list order from 1 to 6. They are unique only within this list, because
            // the other two lists also start at 1.
            items.Add(new MenuItem(1, AppResources.AboutRENVOFENText));
            items.Add(new MenuItem(2, AppResources.VisionMissionValuesText));
            items.Add(new MenuItem(3, AppResources.KnowTheDirectorGeneralText));
            items.Add(new MenuItem(4, AppResources.BoardOfDirectorsText));
            items.Add(new MenuItem(5, AppResources.LawsAndLegislationsText));
            items.Add(new MenuItem(6, AppResources.OurPartnerText));

            return items;
        }

        public static IEnumerable<MenuItem> getAllAgeClassification()
        {
            List<MenuItem> items = new List<MenuItem>();

            // Returns two entries, ids 1 and 2.
            items.Add(new MenuItem(1, AppResources.AboutAgeClassificationText));
            items.Add(new MenuItem(2, AppResources.FaqAgeClassificationText));

            return items;
        }

        public static IEnumerable<MenuItem> getAllElectronicsMediaSystem()
        {
            List<MenuItem> items = new List<MenuItem>();

            // Returns two entries, ids 1 and 2, the same ids as the age-classification list.
            items.Add(new MenuItem(1, AppResources.AboutElectronicMediaSystemText));
            items.Add(new MenuItem(2, AppResources.FaqElectronicMediaSystemText));

            return items;
        }
    }
}
