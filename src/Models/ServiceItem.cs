/*
 * Holds a service tile's id, title, description and icon file name, and builds two fixed lists:
 * eight media license services and four media content services. Titles and descriptions come from
 * numbered AppResources entries, while ids are literals that do not follow list order, so the id,
 * not the position, identifies a service.
 */
using System.Collections.Generic;
using SELRIREN.Resx;
using Xamarin.Forms;

namespace SELRIREN.Models
{
    public class ServiceItem
    {
        public ServiceItem(int id,string title,string description,string icon)
        {
            Id = id;
            Title = title;
            Description = description;
            Icon = icon;
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }

        /// <summary>
        /// Returns a new list on each call; entries follow resource numbers 1 to 8 while ids go 9,
        /// 12, 5, 7, 13, 1, 4, 8, so mapping a tapped position to an id must go through the item
        /// itself.
        /// </summary>
        public static IEnumerable<ServiceItem> getAllMediaLicense()
        {
            List<ServiceItem> serviceItems = new List<ServiceItem>();

            serviceItems.Add(new ServiceItem(9 ,AppResources.MediaLicenceServiceItem1, AppResources.MediaLicenceServiceItemDescription1,"icon_media_license_services.png"));
            serviceItems.Add(new ServiceItem(12 ,AppResources.MediaLicenceServiceItem2, AppResources.MediaLicenceServiceItemDescription2,"icon_newspaper_magazine_license.png"));
            serviceItems.Add(new ServiceItem(5 ,AppResources.MediaLicenceServiceItem3, AppResources.MediaLicenceServiceItemDescription3,"icon_book_magazine_name.png"));
            serviceItems.Add(new ServiceItem(7 ,AppResources.MediaLicenceServiceItem4, AppResources.MediaLicenceServiceItemDescription4,"icon_film_photography.png"));
            serviceItems.Add(new ServiceItem(13 ,AppResources.MediaLicenceServiceItem5, AppResources.MediaLicenceServiceItemDescription5,"icon_photo_equipment.png"));
            serviceItems.Add(new ServiceItem(1 ,AppResources.MediaLicenceServiceItem6, AppResources.MediaLicenceServiceItemDescription6, "icon_open_represntative_office.png"));
       

            serviceItems.Add(new ServiceItem(4 ,AppResources.MediaLicenceServiceItem7, AppResources.MediaLicenceServiceItemDescription7,"icon_issue_press_card.png"));
            serviceItems.Add(new ServiceItem(8 ,AppResources.MediaLicenceServiceItem8, AppResources.MediaLicenceServiceItemDescription8,"icon_radio_and_tv_license.png"));


            return serviceItems;
        }

        /// <summary>
        /// Ids here are 3, 11, 2, 10; together with the license list every id from 1 to 13 except 6
        /// appears exactly once, so an id also tells which list an item came from.
        /// </summary>
        public static IEnumerable<ServiceItem> getAllMediaContents()
        {
            List<ServiceItem> serviceItems = new List<ServiceItem>();

            serviceItems.Add(new ServiceItem(3 ,AppResources.MediaContentServiceItem1, AppResources.MediaContentServiceItemDescription1,"icon_regulate_port.png"));
            serviceItems.Add(new ServiceItem(11 ,AppResources.MediaContentServiceItem2, AppResources.MediaContentServiceItemDescription2,"icon_circulation_newspapers.png"));
            serviceItems.Add(new ServiceItem(2 ,AppResources.MediaContentServiceItem3, AppResources.MediaContentServiceItemDescription3,"icon_publications_printing_textpermit.png"));
            serviceItems.Add(new ServiceItem(10 ,AppResources.MediaContentServiceItem4, AppResources.MediaContentServiceItemDescription4,"icon_circulation_media_material.png"));
    


            return serviceItems;
        }

      
    }
}
