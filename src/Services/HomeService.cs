/*
 * Builds the home screen's lists of the five latest events and the five latest news pages through
 * a shared ApiService. Each public method makes two kinds of request: one list query that returns
 * only IDs, then one FieldValuesAsHtml request per ID. The HTML fields from those requests are
 * cleaned by the tag-stripping and image-extraction helpers. The per-ID requests run one after
 * another, and any item whose request fails or returns an empty body is left out. Exceptions are
 * caught, and the partially filled HttpOperationResponse is returned.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using SELRIREN.Constants;
using SELRIREN.Interface;
using SELRIREN.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using APIModels = SELRIREN.Models;

namespace SELRIREN.Services
{
    /// <summary>
    /// Home orerations.
    /// </summary>
    public class HomeService : Microsoft.Rest.IServiceOperations<ApiService>, IHomeService
    {
        private readonly ApiService _apiService;

        public HomeService(ApiService apiService)
        {
            _apiService = apiService;
        }

        /// <summary>
        /// Gets a reference to the ApiService
        /// </summary>
        public ApiService Client
        {
            get { return _apiService; }
        }

        /// <summary>
        /// The Method that will get the top events
        /// </summary>
        /// <param name='year'>
        /// Not used by the query.
        /// </param>
        public async System.Threading.Tasks.Task<HttpOperationResponse<IList<APIModels.EventsItem>>> GetTopEventsAsync(int year)
        {
            // Constructed outside the try so the catch can hand it back.
            var result = new Microsoft.Rest.HttpOperationResponse<IList<APIModels.EventsItem>>();
            try
            {
                // Only the ID column of the five pages with the latest ArticleStartDate is
                // fetched; the details come from the per-ID requests below.
                string url = "Media-Center/Events/_api/web/lists/GetByTitle('" + Client.PageTranslationDivertionPoint() + "')/items?$Select=ID&$top=5&$orderby=ArticleStartDate desc";

                var _httpRequest = new HttpRequestMessage();

                _httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                _httpRequest.Method = HttpMethod.Get;
                _httpRequest.RequestUri = new System.Uri(Client.BaseUrl2 + Client.TranslationStartPoint() + url);
                var _httpResponse = await Client.HttpClient.SendAsync(_httpRequest);
                string _responseContent = await _httpResponse.Content.ReadAsStringAsync();

                result.Request = _httpRequest;
                // result.Response keeps this list response, because later assignments to the local
                // _httpResponse inside the loop do not change it.
                result.Response = _httpResponse;
                

                if (_httpResponse.IsSuccessStatusCode)
                {
                    BaseID baseResponse = new APIModels.BaseID();
                    IList<APIModels.EventsItem> ListOfEvent = new List<APIModels.EventsItem>();
                    if (!string.IsNullOrEmpty(_responseContent))
                    {
                        baseResponse =  JsonConvert.DeserializeObject<BaseID>(_responseContent);
                    }
                    
                    // Each ID gets its own request, awaited in turn, so five IDs cost five
                    // sequential round trips after the list query; the output follows the list
                    // query's date order.
                    foreach (var id in baseResponse.d.results)
					{
                        var _getItemsRequest = new HttpRequestMessage();
                        _getItemsRequest.Headers.Add("Accept", "application/json;odata=verbose");
                        _getItemsRequest.Method = HttpMethod.Get;                       
                        // PrepareQueryURLSingleItem supplies the TranslationStartPoint prefix and
                        // the list path, so only BaseUrl2 is added here.
                        _getItemsRequest.RequestUri = new System.Uri(Client.BaseUrl2 + PrepareQueryURLSingleItem(id.Id));

                        _httpResponse =  await Client.HttpClient.SendAsync(_getItemsRequest);
                        _responseContent = await _httpResponse.Content.ReadAsStringAsync();

                        if(_httpResponse.IsSuccessStatusCode && !string.IsNullOrEmpty(_responseContent))
						{
                            var data = JsonConvert.DeserializeObject<ResponseModel>(_responseContent);                            
                            // FieldValuesAsHtml returns fields as HTML, so the text fields are
                            // stripped of tags and the image URL is pulled from the img tag in
                            // PublishingPageImage. If no tag matches, ExtractImage yields an empty
                            // string and the image becomes just BaseUrl2.
                            var listevent = new APIModels.EventsItem(removeTags(data.d.Title), Client.BaseUrl2 + ExtractImage(data.d.PublishingPageImage), null, removeTags(data.d.PublishingPageContent), removeTags(data.d.ID),removeTags(data.d.Created),removeTags(data.d.Author));
                            ListOfEvent.Add(listevent);
                        }
                    }
                    result.Body = ListOfEvent;
                }

               
                return result;

            }
            catch (Exception e)
            {
				// Any exception, such as a failed send or a null field passed to Regex, ends the
				// loop; events gathered so far are dropped, because Body is set only after the
				// loop.
				return result;
            }
        }

        public async System.Threading.Tasks.Task<HttpOperationResponse<IList<APIModels.NewsItem>>> GetTopNewsAsync(int year)
        {
            var result = new Microsoft.Rest.HttpOperationResponse<IList<APIModels.NewsItem>>();
            try
            {
                // Follows the same ID-first pattern as events, but the five newest pages are
                // chosen by Created rather than ArticleStartDate.
                string url = "Media-Center/News/_api/web/lists/GetByTitle('" + Client.PageTranslationDivertionPoint() + "')/items?$select=ID&$top=5&$orderby=Created desc";

                var _httpRequest = new HttpRequestMessage();

                _httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                _httpRequest.Method = HttpMethod.Get;
                _httpRequest.RequestUri = new System.Uri(Client.BaseUrl2 + Client.TranslationStartPoint() + url);
                var _httpResponse = await Client.HttpClient.SendAsync(_httpRequest);
                string _responseContent = await _httpResponse.Content.ReadAsStringAsync();

                result.Request = _httpRequest;
                result.Response = _httpResponse;
                

                if (_httpResponse.IsSuccessStatusCode)
                {
                    BaseID baseResponse = new BaseID();
                    IList<APIModels.NewsItem> ListOfNews = new List<APIModels.NewsItem>();
                    if (!string.IsNullOrEmpty(_responseContent))
                    {
                        baseResponse = JsonConvert.DeserializeObject<BaseID>(_responseContent);
                    }
                    foreach(var id in baseResponse.d.results)
                    {
                        var _getItemsRequest = new HttpRequestMessage();
                        _getItemsRequest.Headers.Add("Accept", "application/json;odata=verbose");
                        _getItemsRequest.Method = HttpMethod.Get;
                        _getItemsRequest.RequestUri = new System.Uri(Client.BaseUrl2 + PrepareQueryURLSingleItemNews(id.Id));

                        _httpResponse = await Client.HttpClient.SendAsync(_getItemsRequest);
                        _responseContent = await _httpResponse.Content.ReadAsStringAsync();

                        if(_httpResponse.IsSuccessStatusCode && !string.IsNullOrEmpty(_responseContent))
                        {
                            var data = JsonConvert.DeserializeObject<ResponseModel>(_responseContent);
                            // Unlike events, news text is HTML-decoded after its tags are
                            // stripped, so entities such as &amp; come out as plain characters.
                            var listNews = new APIModels.NewsItem(removeTagsWithDecode(data.d.Title), Client.BaseUrl2 + ExtractImageNews(data.d.PublishingPageImage), null, removeTagsWithDecode(data.d.PublishingPageContent), removeTagsWithDecode(data.d.ID), removeTagsWithDecode(data.d.Created), removeTagsWithDecode(data.d.Author));
                            ListOfNews.Add(listNews);
                        }
                    }
                    result.Body =  ListOfNews;
                }

                return result;

            }
            catch (Exception e)
            {
                return result;
            }
        }

        /// <summary>
        /// Downloads the image with a blocking WebRequest, copies it into a byte array, and passes
        /// it with the arguments 800 and 300 to the IImageResizer registered with
        /// DependencyService. The returned ImageSource opens a new MemoryStream over the resized
        /// bytes each time it is read.
        /// </summary>
        private async System.Threading.Tasks.Task<ImageSource> ResizeImage(string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            var response = (HttpWebResponse)request.GetResponse();
            var inputStream = response.GetResponseStream();
            byte[] imageData;

            using (var memoryStream = new MemoryStream())
            {
                inputStream.CopyTo(memoryStream);
                imageData = memoryStream.ToArray();
            }

            var resizedImage = await DependencyService.Get<IImageResizer>().ResizeImage(imageData, 800, 300);
            return ImageSource.FromStream(() => new MemoryStream(resizedImage));
        }

        #region Events
        private string PrepareQueryURLSingleItem(double id)
        {
            // The double ID is formatted with ToString, so 42 becomes items(42).
            return _apiService.TranslationStartPoint() +
                    "Media-Center/Events/_api/web/lists/GetByTitle('" + Client.PageTranslationDivertionPoint() + "')/items(" + id.ToString() + ")/FieldValuesAsHtml?$select=ID,Title,PublishingPageImage,PublishingPageContent,Created,Author";
        }

        internal static string removeTags(string str)
        {
            // The lazy pattern removes each tag separately, so <p>Hi <b>there</b></p> becomes Hi
            // there. Entities such as &amp; are left as written.
            return Regex.Replace(str, "<.*?>", String.Empty);
        }
   
         internal static string ExtractImage(string str)
        {
            // Captures the src value of the first img tag, case-insensitively, with either single
            // or double quotes: <img alt='a' src="/img/x.png"> gives /img/x.png.
            string regtExpImg = "<img.+?src=[\"'](.+?)[\"'].*?>";

            // When nothing matches, Groups[1].Value is the empty string rather than null.
            return Regex.Match(str, regtExpImg, RegexOptions.IgnoreCase).Groups[1].Value;
        }

        #endregion


        #region News
        private string PrepareQueryURLSingleItemNews(double id)
        {
            // Differs from the events query only in the News site path.
            return _apiService.TranslationStartPoint() +
                    "Media-Center/News/_api/web/lists/GetByTitle('" + Client.PageTranslationDivertionPoint() + "')/items(" + id.ToString() + ")/FieldValuesAsHtml?$select=ID,Title,PublishingPageImage,PublishingPageContent,Created,Author";
        }

        internal static string removeTagsWithDecode(string str)
        {
            var tagsRemoved = Regex.Replace(str, "<.*?>", String.Empty);
            // Decoding runs after stripping, so an encoded &lt;b&gt; survives as literal <b> text
            // instead of being removed.
            return System.Web.HttpUtility.HtmlDecode(tagsRemoved);
        }

        internal static string ExtractImageNews(string str)
        {
            string regtExpImg = "<img.+?src=[\"'](.+?)[\"'].*?>";

            // Uses the same pattern as ExtractImage and also yields an empty string when nothing
            // matches.
            return Regex.Match(str, regtExpImg, RegexOptions.IgnoreCase).Groups[1].Value;
        }

        #endregion

    }
}
