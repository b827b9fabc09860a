/*
 * Defines ApiService, a Microsoft.Rest ServiceClient that creates one instance of each feature
 * service and passes itself in as their shared client. Through it the services get the HttpClient,
 * the base URLs and the culture-dependent path segments. ServiceDetailsService is one of those
 * services: it fetches the service cards for one ID from BaseUrl with a single GET and
 * deserializes a JSON array. The culture helpers read the device culture again on every call, so a
 * culture change affects the next URL that is built.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using SELRIREN.Interfaces;
using SELRIREN.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net.Http.Headers;

namespace SELRIREN.Services
{
    /// <summary>
    /// Unlike the media-center calls, this one uses BaseUrl rather than BaseUrl2, adds no culture
    /// prefix and sets no Accept header.
    /// </summary>
    public class ServiceDetailsService : IServiceOperations<ApiService>, IServiceDetailsService
    {
        private ApiService _apiService;
        public ServiceDetailsService(ApiService apiService)
        {
            _apiService = apiService;
        }

        public ApiService Client
        {
            get { return _apiService; }
        }

        /// <summary>
        /// The ID is placed in the query string, so 7 gives
        /// serviceCard/GetByService?ServiceCardId=7 after BaseUrl. On success with an empty body,
        /// Body is an empty list. Any exception returns the result as it stands, without a Body.
        /// </summary>
        public async Task<HttpOperationResponse<IList<ServiceCard>>> GetServiceDetailsAsync(int ServiceCardId)
        {
            var result = new HttpOperationResponse<IList<ServiceCard>>();
            try
            {
                var _httpRequest = new HttpRequestMessage();

                _httpRequest.Method = HttpMethod.Get;
                _httpRequest.RequestUri = new Uri(_apiService.BaseUrl + "serviceCard/GetByService?ServiceCardId=" + ServiceCardId.ToString());

                var httpResponse = await _apiService.HttpClient.SendAsync(_httpRequest);

                var responseContent = await httpResponse.Content.ReadAsStringAsync();

                result.Request = _httpRequest;
                result.Response = httpResponse;

                if (httpResponse.IsSuccessStatusCode)
                {
                    IList<ServiceCard> serviceDetails = new List<ServiceCard>();
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        // Expects a JSON array of ServiceCard objects. A body of another shape
                        // makes the deserializer throw, which ends in the catch.
                        serviceDetails = JsonConvert.DeserializeObject<IList<ServiceCard>>(responseContent);
                    }

                    result.Body = serviceDetails;
                }

                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }

    }

    /// <summary>
    /// Shared client object: the feature services take the HttpClient inherited from ServiceClient,
    /// the base URLs and the culture segments from here.
    /// </summary>
    public class ApiService : Microsoft.Rest.ServiceClient<ApiService>, IApiService, IDisposable
    {
        private IServiceDetailsService _serviceDetails;
        private Interface.IMediaCenterService _mediaCenter;
        private Interface.IHomeService _home;
        private Interface.IGalleryService _gallery;
        private Interface.IOpenDataService _openData;

        private Interface.ILawsAndLegislationsService _lawsAndLegislationsService;
        private Interface.IInquiryCheckService _inquiryCheckService;
        private Interface.IEParticipation _eParticipationService;
        private Interface.IContactUsService _contactUsService;
        private Interface.IHappinessSurveyService _happinessSurveyService;

        /// <summary>
        /// Builds each feature service once, passing this instance as its client. The properties
        /// below return these same instances.
        /// </summary>
        public ApiService() 
        {
            _serviceDetails = new ServiceDetailsService(this);
            _mediaCenter = new MediaCenterService(this);
            _home = new HomeService(this);
            _gallery = new GalleryService(this);
            _openData = new OpenDataService(this);
            _lawsAndLegislationsService = new LawsAndLegislationsService(this);
            _inquiryCheckService = new InquiryCheckService(this);
            _eParticipationService = new EParticipationService(this);
            _contactUsService = new ContactUsService(this);
            _happinessSurveyService = new HappinessSurveyService(this);
        }

        /// <summary>
        /// Root for the service-card API calls.
        /// </summary>
        public string BaseUrl
        {
            get { return SELRIREN.Constants.Constant._baseUrl; }
        }

        /// <summary>
        /// Root for the media-center list URLs, and also the prefix for image src values and
        /// attachment URLs.
        /// </summary>
        public string BaseUrl2
        {
            get { return SELRIREN.Constants.Constant._baseUrl2; }
        }

        /// <summary>
        /// Any culture string containing "ar" gives ar-ae/, and every other string gives en-us/.
        /// For example, ar-AE and ar-SA both give ar-ae/. string.Contains is case-sensitive, so
        /// AR-AE gives en-us/.
        /// </summary>
        public string TranslationStartPoint()
        {
            var culture = SELRIREN.Helpers.CultureSettings.DeviceCulture;

            return culture.Contains("ar") ? "ar-ae/" : "en-us/";
        }

        /// <summary>
        /// Returns the list title placed inside GetByTitle('...'). Arabic cultures get an already
        /// percent-encoded title, inserted into the URL unchanged; other cultures get Pages.
        /// </summary>
        public string PageTranslationDivertionPoint()
        {
            var culture = SELRIREN.Helpers.CultureSettings.DeviceCulture;
            return culture.Contains("ar") ? "%D8%A7%D9%84%D8%B5%D9%81%D8%AD%D8%A7%D8%AA" : "Pages";

        }

        /// <summary>
        /// Uses the same culture test as above to pick the images list title, percent-encoded for
        /// Arabic cultures.
        /// </summary>
        public string ImagesTranslationDivertionPoint()
        {
            var culture = SELRIREN.Helpers.CultureSettings.DeviceCulture;
            return culture.Contains("ar") ? "%D8%A7%D9%84%D8%B5%D9%88%D8%B1" : "Images";
        }

        public string VideosTranslationDivertionPoint()
        {
            var culture = SELRIREN.Helpers.CultureSettings.DeviceCulture;
            return culture.Contains("ar") ? "RENVOFEN Videos" : "RENVOFEN Videos";
        }

        /// <summary>
        /// Picks the open-data list title by culture, using the same "ar" substring test. Unlike
        /// the segments above, it is exposed as a property.
        /// </summary>
        public string OpenDataTitlePoint
        {
            get
            {
                var culture = SELRIREN.Helpers.CultureSettings.DeviceCulture;
                return culture.Contains("ar") ? "OpenDataMobile" : "OpenDataMobileEnglish";
            }
        }

        /// <summary>
        /// Unlike the other service accessors, this one is virtual, so a derived client can return
        /// a different IServiceDetailsService.
        /// </summary>
        public virtual IServiceDetailsService ServiceDetails
        {
            get { return _serviceDetails; }
        }

        public Interface.IMediaCenterService MediaCenter
        {
            get { return _mediaCenter; }
        }

        public Interface.IHomeService Home
        {
            get { return _home; }
        }

        public Interface.IGalleryService Gallery
        {
            get { return _gallery; }
        }

        public Interface.IOpenDataService OpenData
        {
            get { return _openData; }
        }

        public Interface.ILawsAndLegislationsService LawsAndLegislationsService
        {
            get { return _lawsAndLegislationsService; }
        }

        public Interface.IInquiryCheckService InquiryCheckService
        {
            get { return _inquiryCheckService; }
        }

        public Interface.IEParticipation EParticipationService
        {
            get { return _eParticipationService; }
        }

        public Interface.IContactUsService ContactUsService
        {
            get { return _contactUsService; }
        }

        public Interface.IHappinessSurveyService HappinessSurveyService
        {
            get { return _happinessSurveyService; }
        }
    }
}
