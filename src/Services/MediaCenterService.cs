/*
 * Loads media-center events, news and publications from REST list endpoints of the form
 * _api/web/lists/GetByTitle(...) with OData query options, and turns the JSON into model items.
 * Each Get method makes one request for the list rows. It then makes one more request per row, for
 * that row's details or attachments, and awaits each request before sending the next, so N rows
 * cost N+1 HTTP calls. Every URL starts from the shared ApiService: BaseUrl2, the culture prefix
 * from TranslationStartPoint and, for events and news, the list title from
 * PageTranslationDivertionPoint. The static helpers strip HTML markup from the returned field
 * values and pull the image src out of them.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using SELRIREN.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Net.Http;
using System.Threading.Tasks;
using SELRIREN.Interface;
using System.Text.RegularExpressions;
using System.Net.Http.Headers;

namespace SELRIREN.Services
{
    /// <summary>
    /// Holds the ApiService it is built with and sends every request through that object's
    /// HttpClient. ApiService creates one instance and exposes it as MediaCenter.
    /// </summary>
    public class MediaCenterService : IServiceOperations<ApiService>, IMediaCenterService
    {
        private ApiService _apiService;
        public MediaCenterService(ApiService apiService)
        {
            _apiService = apiService;
        }

        /// <summary>
        /// Satisfies IServiceOperations&lt;ApiService&gt;. The request methods read URLs, culture
        /// segments and the HttpClient through this property.
        /// </summary>
        public ApiService Client
        {
            get { return _apiService; }
        }

        /// <summary>
        /// Returns events whose ArticleStartDate is after 01/01/year and on or before
        /// 01/01/(year+1), newest first. For a year Y the filter reads ArticleStartDate le
        /// '01/01/(Y+1)' and ArticleStartDate gt '01/01/Y'.
        /// </summary>
        public async Task<HttpOperationResponse<IList<EventsItem>>> GetAllEventsAsync(int year)
        {
            // Created outside the try so the catch can return it. After an exception it keeps
            // whatever Request and Response were set, and Body stays unset.
            var result = new HttpOperationResponse<IList<EventsItem>>();
            try
            {
                // Only ID is selected here. The full fields come from one FieldValuesAsHtml
                // request per item in the loop below.
                var requestData = "Media-Center/Events/_api/web/lists/GetByTitle('"+ Client.PageTranslationDivertionPoint() +"')/items?$Select=ID&$filter=(ArticleStartDate le '01/01/" + (year + 1).ToString() + "') and (ArticleStartDate gt '01/01/" + year.ToString() + "')&$orderby=ArticleStartDate desc";

                var _httpRequest = new HttpRequestMessage();

                // With odata=verbose the JSON wraps rows under d.results, which is the shape
                // BaseID is read from.
                _httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                _httpRequest.Method = HttpMethod.Get;
                // Gives BaseUrl2 + ar-ae/ or en-us/ + the relative list path.
                _httpRequest.RequestUri = new Uri($"{Client.BaseUrl2}{Client.TranslationStartPoint()}{requestData}");

                var httpResponse = await Client.HttpClient.SendAsync(_httpRequest);

                var responseContent = await httpResponse.Content.ReadAsStringAsync();

                // Request and response are stored before the status check, so a caller can inspect
                // a failed response. Body is set only on success.
                result.Request = _httpRequest;
                result.Response = httpResponse;

                if (httpResponse.IsSuccessStatusCode)
                {
                    // A fresh BaseID is the fallback when the response body is empty.
                    BaseID data = new BaseID();
                    IList<EventsItem> _eventsItem = new List<EventsItem>();
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        data = JsonConvert.DeserializeObject<BaseID>(responseContent);
                    }

                    // Detail requests run one at a time in ID order, so the output keeps the date
                    // ordering of the ID query.
                    foreach (var number in data.d.results)
                    {
                        // The detail path already contains the culture prefix, so only BaseUrl2 is
                        // put in front of it below.
                        var requestDataDetails = ReturnEventDetailsRequestString(number.Id);
                        var _httpRequestDetails = new HttpRequestMessage();

                        _httpRequestDetails.Headers.Add("Accept", "application/json;odata=verbose");
                        _httpRequestDetails.Method = HttpMethod.Get;
                        _httpRequestDetails.RequestUri = new Uri($"{Client.BaseUrl2}{requestDataDetails}");

                        // Reassigning the local does not touch result.Response, which still holds
                        // the list response.
                        httpResponse = await Client.HttpClient.SendAsync(_httpRequestDetails);

                        responseContent = await httpResponse.Content.ReadAsStringAsync();


                        // An item whose detail request fails or comes back empty is skipped, and
                        // the loop moves on to the next ID.
                        if (httpResponse.IsSuccessStatusCode && !string.IsNullOrEmpty(responseContent))
                        {
                            var eventItemResponsemodel = JsonConvert.DeserializeObject<ResponseModel>(responseContent);

                            // Title, content, ID, created date and author go through
                            // ConvertToPlainText to drop the HTML that FieldValuesAsHtml returns.
                            // The image field is cut down to its src and appended to BaseUrl2,
                            // which yields a full URL when the src is server-relative. The third
                            // constructor argument is null.
                            var eventItem = new EventsItem(ConvertToPlainText(eventItemResponsemodel.d.Title), Client.BaseUrl2 + MediaCenterService.ParseImageSrc(eventItemResponsemodel.d.PublishingPageImage), null, ConvertToPlainText(eventItemResponsemodel.d.PublishingPageContent), ConvertToPlainText(eventItemResponsemodel.d.ID), ConvertToPlainText(eventItemResponsemodel.d.Created), ConvertToPlainText(eventItemResponsemodel.d.Author));
                            _eventsItem.Add(eventItem);
                        }
                    }

                    result.Body = _eventsItem;
                }

                return result;
            }
            catch (Exception ex)
            {
                // An exception anywhere, including in a single detail request, ends the whole call
                // here and returns result without a Body.
                return result;
            }
        }

        /// <summary>
        /// Same two-step flow as GetAllEventsAsync, run against the News list. The ID query is
        /// ordered by Created instead of ArticleStartDate, and the News helper methods are used.
        /// </summary>
        public async Task<HttpOperationResponse<IList<NewsItem>>> GetAllNewsAsync(int year)
        {
            var result = new HttpOperationResponse<IList<NewsItem>>();
            try
            {
                // Uses the same year window as events: after 01/01/year and on or before
                // 01/01/(year+1).
                var requestData = "Media-Center/News/_api/web/lists/GetByTitle('"+ Client.PageTranslationDivertionPoint() +"')/items?$select=ID&$filter=(ArticleStartDate le '01/01/" + (year + 1).ToString() + "') and (ArticleStartDate gt '01/01/" + year.ToString() + "')&$orderby=Created desc";

                var _httpRequest = new HttpRequestMessage();
                _httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                _httpRequest.Method = HttpMethod.Get;
                _httpRequest.RequestUri = new Uri($"{Client.BaseUrl2}{Client.TranslationStartPoint()}{requestData}");

                var httpResponse = await Client.HttpClient.SendAsync(_httpRequest);

                var responseContent = await httpResponse.Content.ReadAsStringAsync();

                result.Request = _httpRequest;
                result.Response = httpResponse;

                if (httpResponse.IsSuccessStatusCode)
                {
                    BaseID data = new BaseID();
                    IList<NewsItem> _newsItem = new List<NewsItem>();
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        data = JsonConvert.DeserializeObject<BaseID>(responseContent);
                    }

                    foreach (var number in data.d.results)
                    {
                        var requestDataDetails = ReturnNewsDetailsRequestString(number.Id);
                        var _httpRequestDetails = new HttpRequestMessage();

                        _httpRequestDetails.Headers.Add("Accept", "application/json;odata=verbose");
                        _httpRequestDetails.Method = HttpMethod.Get;
                        // As with events, the detail path carries its own culture prefix.
                        _httpRequestDetails.RequestUri = new Uri($"{Client.BaseUrl2}{requestDataDetails}");
                     
                        httpResponse = await Client.HttpClient.SendAsync(_httpRequestDetails);

                        responseContent = await httpResponse.Content.ReadAsStringAsync();

                        if (httpResponse.IsSuccessStatusCode && !string.IsNullOrEmpty(responseContent))
                        {

                            var newsItemResponsemodel = JsonConvert.DeserializeObject<ResponseModel>(responseContent);

                            // ConvertNewsToPlainText and ParseNewsImageSrc have the same bodies as
                            // ConvertToPlainText and ParseImageSrc.
                            var newsItem = new NewsItem(MediaCenterService.ConvertNewsToPlainText(newsItemResponsemodel.d.Title), Client.BaseUrl2 + MediaCenterService.ParseNewsImageSrc(newsItemResponsemodel.d.PublishingPageImage), null, MediaCenterService.ConvertNewsToPlainText(newsItemResponsemodel.d.PublishingPageContent), MediaCenterService.ConvertNewsToPlainText(newsItemResponsemodel.d.ID), MediaCenterService.ConvertNewsToPlainText(newsItemResponsemodel.d.Created), MediaCenterService.ConvertNewsToPlainText(newsItemResponsemodel.d.Author));
                            _newsItem.Add(newsItem);
                        }
                    }

                    result.Body = _newsItem;
                }

                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }

        /// <summary>
        /// Reads the E-Participation Publications list in a single request, newest ReleaseDate
        /// first, and then fetches each row's attachments. Its list title is fixed rather than
        /// taken from PageTranslationDivertionPoint, but the culture prefix still applies.
        /// </summary>
        public async Task<HttpOperationResponse<IList<PublicationItem>>> GetAllPublicationsAsync()
        {
            var result = new HttpOperationResponse<IList<PublicationItem>>();
            try
            {
                var requestData = "E-Participation/_api/web/lists/GetByTitle('Publications')/items?$Select=ID,Title,ReleaseDate,Html5Url&$orderby=ReleaseDate desc";

                var _httpRequest = new HttpRequestMessage();
                _httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                _httpRequest.Method = HttpMethod.Get;
                _httpRequest.RequestUri = new Uri($"{Client.BaseUrl2}{Client.TranslationStartPoint()}{requestData}");

                var httpResponse = await Client.HttpClient.SendAsync(_httpRequest);

                var responseContent = await httpResponse.Content.ReadAsStringAsync();

                result.Request = _httpRequest;
                result.Response = httpResponse;

                if (httpResponse.IsSuccessStatusCode)
                {
                    // Rows are deserialized straight into PublicationItem, matched by JSON
                    // property name against the selected fields ID, Title, ReleaseDate and
                    // Html5Url.
                    PublicationResponseModel publicationResponseModel = new PublicationResponseModel();
                    List<PublicationItem> listPublications = new List<PublicationItem>();
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        publicationResponseModel = JsonConvert.DeserializeObject<PublicationResponseModel>(responseContent);
                    }

                    foreach (var publi in publicationResponseModel.d.results)
                    {
                        // Unlike the event and news detail paths, this relative path has no
                        // culture prefix of its own; it is added when the URI is built.
                        var requestDataAttachement = "E-Participation/_api/web/lists/GetByTitle('Publications')/items(" + publi.ID + ")/AttachmentFiles";
                        var _httpRequestAttachement = new HttpRequestMessage();

                        _httpRequestAttachement.Headers.Add("Accept", "application/json;odata=verbose");
                        _httpRequestAttachement.Method = HttpMethod.Get;
                        _httpRequestAttachement.RequestUri = new Uri($"{Client.BaseUrl2}{Client.TranslationStartPoint()}{requestDataAttachement}");

                        httpResponse = await Client.HttpClient.SendAsync(_httpRequestAttachement);

                        responseContent = await httpResponse.Content.ReadAsStringAsync();

                        if (httpResponse.IsSuccessStatusCode && !string.IsNullOrEmpty(responseContent))
                        {
                            var attachedFileResponseModel = JsonConvert.DeserializeObject<AttachedFileResponseModel>(responseContent);

                            string fileName = "";
                            string fileURL = "";

                            // Only the first attachment is used. With no attachments, or with
                            // empty fields, fileName and fileURL stay empty strings. A non-empty
                            // ServerRelativeUrl is appended to BaseUrl2 unchanged.
                            if (attachedFileResponseModel.d.results.Count > 0)
                            {
                                fileName = !string.IsNullOrEmpty(attachedFileResponseModel.d.results[0].FileName) ? attachedFileResponseModel.d.results[0].FileName : "";
                                fileURL = !string.IsNullOrEmpty(attachedFileResponseModel.d.results[0].ServerRelativeUrl) ? Client.BaseUrl2 + attachedFileResponseModel.d.results[0].ServerRelativeUrl : "";
                            }

                            // Combines the row's own fields with the attachment name and URL. A
                            // row whose attachment request fails or returns empty content is left
                            // out of the list.
                            PublicationItem publicationItem = new PublicationItem(publi.ID, publi.Title, fileName, publi.ReleaseDate, publi.Html5Url, fileURL);

                            listPublications.Add(publicationItem);
                        }
                    }

                    result.Body = listPublications;
                }

                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }

        /// <summary>
        /// Builds the culture-prefixed relative path for one event's FieldValuesAsHtml, which
        /// returns field values rendered as HTML. A whole-number double ID such as 42 prints as
        /// items(42).
        /// </summary>
        private string ReturnEventDetailsRequestString(double id)
        {
            var request = _apiService.TranslationStartPoint() + "Media-Center/Events/_api/web/lists/GetByTitle('"+ Client.PageTranslationDivertionPoint() +"')/items(" + id.ToString() + ")/FieldValuesAsHtml?$select=ID,Title,PublishingPageImage,PublishingPageContent,Created,Author";
            return request;
        }
        /// <summary>
        /// Removes each run from &lt; to the first following &gt; through the lazy match, then
        /// decodes HTML entities. For example, &lt;p&gt;A &amp;amp; B&lt;/p&gt; becomes A &amp; B.
        /// Because . does not match a newline, a tag that spans lines is left in place. A null
        /// field makes Regex.Replace throw, which ends the calling method in its catch.
        /// </summary>
        internal static string ConvertToPlainText(string str)
        {
            var convertedString = Regex.Replace(str, @"<.*?>", string.Empty);
            return HttpUtility.HtmlDecode(convertedString);

        }
        /// <summary>
        /// Returns capture group 1, the text between the quotes after src= in the first img tag.
        /// For &lt;img alt='x' src="/a.jpg"&gt; that is /a.jpg. With no match, Groups[1].Value is
        /// an empty string, so the caller gets BaseUrl2 alone.
        /// </summary>
        internal static string ParseImageSrc(string str)
        {
            return Regex.Match(str, @"<img.+?src=[""'](.+?)[""'].*?>", RegexOptions.IgnoreCase).Groups[1].Value;
        }
        /// <summary>
        /// Same path as ReturnEventDetailsRequestString, built for the News list.
        /// </summary>
        private string ReturnNewsDetailsRequestString(double id)
        {
            var request = _apiService.TranslationStartPoint() + "Media-Center/News/_api/web/lists/GetByTitle('"+ Client.PageTranslationDivertionPoint() +"')/items(" + id.ToString() + ")/FieldValuesAsHtml?$select=ID,Title,PublishingPageImage,PublishingPageContent,Created,Author";
            return request;
        }
        /// <summary>
        /// Same logic as ConvertToPlainText: strip tags, then decode entities.
        /// </summary>
        internal static string ConvertNewsToPlainText(string str)
        {
            var convertedString = Regex.Replace(str, @"<.*?>", string.Empty);
            return HttpUtility.HtmlDecode(convertedString);
        }
        /// <summary>
        /// Same pattern and behaviour as ParseImageSrc.
        /// </summary>
        internal static string ParseNewsImageSrc(string str)
        {
            return Regex.Match(str, @"<img.+?src=[""'](.+?)[""'].*?>", RegexOptions.IgnoreCase).Groups[1].Value;
        }
    }

    /// <summary>
    /// Holds the verbose single-item response, whose d object is read directly as a NewsItem.
    /// Events and news both take Title, PublishingPageImage, PublishingPageContent, ID, Created and
    /// Author from it.
    /// </summary>
    class ResponseModel
    {
        public NewsItem d { get; set; }
    }

    /// <summary>
    /// Holds the verbose list response for Publications, with rows under d.results.
    /// </summary>
    class PublicationResponseModel
    {
        public D d { get; set; }

        public class D
        {
            public List<PublicationItem> results { get; set; }
        }
    }

    /// <summary>
    /// Holds the verbose AttachmentFiles response. Only FileName and ServerRelativeUrl are mapped.
    /// </summary>
    class AttachedFileResponseModel
    {
        public D d { get; set; }

        public class D
        {
            public List<Attachment> results { get; set; }
        }

        public class Attachment
        {
            public string FileName { get; set; }
            public string ServerRelativeUrl { get; set; }
        }
    }
}
