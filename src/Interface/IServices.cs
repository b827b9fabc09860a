/*
 * Declares the per-feature service contracts. Every call is asynchronous. The read calls return a
 * Microsoft.Rest HttpOperationResponse whose Body carries the parsed list or single item. The
 * contact and survey calls return only a bool for success.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Rest;
using SELRIREN.Models;

namespace SELRIREN.Interface
{
    // The feature services that ApiService hands out, one interface each.

    public interface IHomeService
    {
        Task<HttpOperationResponse<IList<EventsItem>>> GetTopEventsAsync(int year);
        Task<HttpOperationResponse<IList<NewsItem>>> GetTopNewsAsync(int year);
    }

    public interface IMediaCenterService
    {
        /// <summary>
        /// Events, news and publications each have their own call, so a screen that shows all three
        /// makes three requests. Publications take no year.
        /// </summary>
        Task<HttpOperationResponse<IList<EventsItem>>> GetAllEventsAsync(int year);
        Task<HttpOperationResponse<IList<NewsItem>>> GetAllNewsAsync(int year);
        Task<HttpOperationResponse<IList<PublicationItem>>> GetAllPublicationsAsync();
    }

    public interface IGalleryService
    {
        /// <summary>
        /// skipCount defaults to 0, so a caller that passes only the year starts from the first
        /// item.
        /// </summary>
        Task<HttpOperationResponse<IList<PhotoItem>>> GetAllPhotosAsync(int year, int skipCount = 0);
        Task<HttpOperationResponse<IList<VideoItem>>> GetAllVideosAsync(int year, int skipCount = 0);
    }

    public interface IOpenDataService
    {
        Task<HttpOperationResponse<IList<OpenDataItem>>> GetAllOpenDataAsync(int year);
    }

    public interface ILawsAndLegislationsService
    {
        /// <summary>
        /// Laws are fetched per language through two separate calls, not one call with a language
        /// argument.
        /// </summary>
        Task<HttpOperationResponse<IList<LawsItem>>> GetAllLawsArabicAsync();
        Task<HttpOperationResponse<IList<LawsItem>>> GetAllLawsEnglishAsync();
    }

    public interface IInquiryCheckService
    {
        /// <summary>
        /// All three lookups share the MediaLicenseItem result type. The third takes an ISBN where
        /// the others take a licence number.
        /// </summary>
        Task<HttpOperationResponse<MediaLicenseItem>> GetMCLicenseDetailsAsync(string licenseNo);
        Task<HttpOperationResponse<MediaLicenseItem>> GetMLLicenseDetailsAsync(string licenseNo);
        Task<HttpOperationResponse<MediaLicenseItem>> GetBooksPermitDetailsAsync(string isbn);
    }

    public interface IEParticipation
    {
        Task<HttpOperationResponse<IList<PollResultItem>>> GetAllPollResultsAsync();
    }

    public interface IContactUsService
    {
        /// <summary>
        /// Only a success flag comes back, so callers see neither the response body nor the status
        /// code.
        /// </summary>
        Task<bool> SendEmail(string from, string subject, string body);
    }

    public interface IHappinessSurveyService
    {
        /// <summary>
        /// Both posts report only success or failure, as SendEmail does.
        /// </summary>
        Task<bool> PostHappinessSurvey(HappinessSurveyItem happinessSurveyItem);
        Task<bool> PostRateApp(RateAppItem rateAppItem);
    }
}
