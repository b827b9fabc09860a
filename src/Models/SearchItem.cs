/*
 * Builds the fixed list of searchable keywords, each tied to an integer Id that is shared by every
 * keyword in the same group, as the inline comments mark. getAllSearchData creates a new list on
 * each call and fills it with 49 entries. Each Keyword is read from AppResources while the method
 * runs, so the text follows the resource culture in effect at that call. A caller that matches a
 * keyword gets the same Id for any keyword in its group.
 */
using System.Collections.Generic;
using SELRIREN.Resx;

namespace SELRIREN.Models
{
    public class SearchItem
    {
        public SearchItem(int id, string keyword)
        {
            Id = id;
            Keyword = keyword;
        }

        public int Id { get; set; }
        public string Keyword { get; set; }

        /// <summary>
        /// Because the list is rebuilt on every call, changes a caller makes to one result never
        /// reach the next.
        /// </summary>
        public static IEnumerable<SearchItem> getAllSearchData()
        {
            var allMediaCenterSearch = new List<SearchItem>();
            // Id 0 covers three news keywords.
            allMediaCenterSearch.Add(new SearchItem(0, AppResources.NewsText)); //صفحة الاخبار = 0
            allMediaCenterSearch.Add(new SearchItem(0, AppResources.MediaNewsText));
            allMediaCenterSearch.Add(new SearchItem(0, AppResources.LatestNewsText));
            // Id 1 has four keywords. MediaCenterTitle is in this group, not with the Id 4 entries
            // below.
            allMediaCenterSearch.Add(new SearchItem(1, AppResources.EventsText)); //صفحة الفعاليات = 1
            allMediaCenterSearch.Add(new SearchItem(1, AppResources.MediaEventsText));
            allMediaCenterSearch.Add(new SearchItem(1, AppResources.LatestEventsText));
            allMediaCenterSearch.Add(new SearchItem(1, AppResources.MediaCenterTitle));
            // Id 4 has six keywords, covering gallery, videos, photos and publications.
            allMediaCenterSearch.Add(new SearchItem(4, AppResources.GalleryText)); //صفحة المركز الاعلامي = 4
            allMediaCenterSearch.Add(new SearchItem(4, AppResources.VideosText));
            allMediaCenterSearch.Add(new SearchItem(4, AppResources.PhotosText));
            allMediaCenterSearch.Add(new SearchItem(4, AppResources.LatestVideosText));
            allMediaCenterSearch.Add(new SearchItem(4, AppResources.LatestPhotosText));
            allMediaCenterSearch.Add(new SearchItem(4, AppResources.PublicationsText));
            // Id 7 has two keywords. The ids 2, 3, 5 and 6 do not appear anywhere in the list.
            allMediaCenterSearch.Add(new SearchItem(7, AppResources.OpenDataTitle)); //صفحة البيانات المفتوحة = 7
            allMediaCenterSearch.Add(new SearchItem(7, AppResources.OpenDataPolicyText));
            // Id 12 has two keywords and comes before 11, so entries are not in Id order.
            allMediaCenterSearch.Add(new SearchItem(12, AppResources.EParticipationText)); //صفحة التفاعل الالكتروني = 12
            allMediaCenterSearch.Add(new SearchItem(12, AppResources.EParticipationPolicyText));
            // Id 11 has seven keywords: the contact page plus number, address, location,
            // telephone, phone number and email.
            allMediaCenterSearch.Add(new SearchItem(11, AppResources.ContactUsText)); //صفحة تواصل معنا = 11
            allMediaCenterSearch.Add(new SearchItem(11, AppResources.ContactNumberText));
            allMediaCenterSearch.Add(new SearchItem(11, AppResources.AddressText));
            allMediaCenterSearch.Add(new SearchItem(11, AppResources.LocationText));
            allMediaCenterSearch.Add(new SearchItem(11, AppResources.TelephoneText));
            allMediaCenterSearch.Add(new SearchItem(11, AppResources.PhoneNumberText));
            allMediaCenterSearch.Add(new SearchItem(11, AppResources.EmailText));
            // Id 13 has six license keywords. MediaLicenseStatusText is here, not under Id 14.
            allMediaCenterSearch.Add(new SearchItem(13, AppResources.LicenseText)); //صفحة الرخص = 13
            allMediaCenterSearch.Add(new SearchItem(13, AppResources.LicenseCheckText));
            allMediaCenterSearch.Add(new SearchItem(13, AppResources.LicenseInquiryText));
            allMediaCenterSearch.Add(new SearchItem(13, AppResources.LicenseStatusText));
            allMediaCenterSearch.Add(new SearchItem(13, AppResources.LicenseDetailsText));
            allMediaCenterSearch.Add(new SearchItem(13, AppResources.MediaLicenseStatusText));
            // Ids 14 and 15 each have just one keyword.
            allMediaCenterSearch.Add(new SearchItem(14, AppResources.MediaLicenseServiceText)); //صفحة طلب ترخيص اعلامي
            allMediaCenterSearch.Add(new SearchItem(15, AppResources.MediaContentServiceText)); //صفحة طلب فسح محتوى اعلامي
            // Id 10 has the largest group, with eight keywords.
            allMediaCenterSearch.Add(new SearchItem(10, AppResources.AboutUSText)); //صفحة عن الهيئة = 10
            allMediaCenterSearch.Add(new SearchItem(10, AppResources.AboutRENVOFENText));
            allMediaCenterSearch.Add(new SearchItem(10, AppResources.RENVOFENTitle));
            allMediaCenterSearch.Add(new SearchItem(10, AppResources.KnowTheDirectorGeneralText));
            allMediaCenterSearch.Add(new SearchItem(10, AppResources.BoardOfDirectorText));
            allMediaCenterSearch.Add(new SearchItem(10, AppResources.OurPartnerText));
            allMediaCenterSearch.Add(new SearchItem(10, AppResources.LawsAndLegislationsText));
            allMediaCenterSearch.Add(new SearchItem(10, AppResources.VisionMissionValuesText));
            // Id 8 has six keywords: the social media page, ShareText and each platform name.
            allMediaCenterSearch.Add(new SearchItem(8, AppResources.SocialMediaText));  //صفحة تواصل اجتماعي = 8
            allMediaCenterSearch.Add(new SearchItem(8, AppResources.FacebookText));
            allMediaCenterSearch.Add(new SearchItem(8, AppResources.ShareText));
            allMediaCenterSearch.Add(new SearchItem(8, AppResources.TwitterText));
            allMediaCenterSearch.Add(new SearchItem(8, AppResources.InstagramText));
            allMediaCenterSearch.Add(new SearchItem(8, AppResources.LinkedInText));
            // Id 9 has three survey and feedback keywords.
            allMediaCenterSearch.Add(new SearchItem(9, AppResources.ESurveyLabel)); //صفحة الاستطلاعات والملاحظات = 9
            allMediaCenterSearch.Add(new SearchItem(9, AppResources.HappinessLabel));
            allMediaCenterSearch.Add(new SearchItem(9, AppResources.FeedbackText));
            // Entries come back in insertion order, grouped by Id but not sorted by it: 0, 1, 4,
            // 7, 12, 11, 13, 14, 15, 10, 8, 9.
            return allMediaCenterSearch;
        }
    }
}
