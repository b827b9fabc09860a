/*
 * Fetches gallery photos and videos for one year from list endpoints under Client.BaseUrl2, using
 * the HttpClient of the ApiService passed to the constructor. Each method builds a GET with a
 * verbose-JSON Accept header and stores the request and response on the returned
 * HttpOperationResponse. Body is filled only on a success status, after the JSON is deserialized
 * into the nested root-object classes. Photos are grouped by Title into albums before paging,
 * while videos are paged directly, five per call. Exceptions are not thrown to callers; the
 * partially filled result comes back instead.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using SELRIREN.Constants;
using SELRIREN.Interface;
using SELRIREN.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace SELRIREN.Services
{
    /// <summary>
    /// Service oerations.
    /// </summary>
    public class GalleryService : Microsoft.Rest.IServiceOperations<ApiService>, IGalleryService
    {
        /// <summary>
        /// Shared client that supplies the base URL, the route prefixes and the HttpClient; every
        /// method reads it through Client.
        /// </summary>
        private readonly ApiService _apiService;

        public GalleryService(ApiService apiService)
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
        /// Gets all All-Photos.
        /// </summary>
        /// <param name='year'>
        /// Year of the photos.
        /// </param>
        /// <param name='skipCount'>
        /// Number of albums to skip.
        /// </param>
        public async System.Threading.Tasks.Task<HttpOperationResponse<IList<PhotoItem>>> GetAllPhotosAsync(int year, int skipCount = 0)
        {
            // Created before the try so the catch can return it; Request, Response and Body stay
            // null for any step that was not reached.
            var result = new Microsoft.Rest.HttpOperationResponse<IList<PhotoItem>>();
            try
            {
                // The year is quoted as text in the filter, so year 2021 yields Year eq '2021';
                // the list title comes from Client.ImagesTranslationDivertionPoint().
                string url = "E-Participation/_api/web/lists/GetByTitle('" + Client.ImagesTranslationDivertionPoint() + "')/items?$Select=Title,ID,Year,FileRef&$filter=Year eq '" + year + "'";
                url = url + "&$orderby=ID desc";

                var _httpRequest = new HttpRequestMessage();

                _httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                _httpRequest.Method = HttpMethod.Get;
                // The address is BaseUrl2, then the TranslationStartPoint() prefix, then the
                // relative list query.
                _httpRequest.RequestUri = new System.Uri(Client.BaseUrl2 + Client.TranslationStartPoint() + url);
                var _httpResponse = await Client.HttpClient.SendAsync(_httpRequest);
                string _responseContent = await _httpResponse.Content.ReadAsStringAsync();

                result.Request = _httpRequest;
                result.Response = _httpResponse;


                // Body is set only on a success status; any other status returns the result with
                // Body null, and callers must inspect Response.
                if (_httpResponse.IsSuccessStatusCode)
                {
                    PhotoRootObject baseResponse = new PhotoRootObject();

                    if (!string.IsNullOrEmpty(_responseContent))
                    {
                        baseResponse = JsonConvert.DeserializeObject<PhotoRootObject>(_responseContent);
                    }
                    // Rows that share a Title become one album. If the response body was empty, d
                    // is null here, and the resulting exception sends control to the catch, so
                    // Body stays null.
                    var albums = baseResponse.d.results
                        .GroupBy(x => x.Title)
                        .Select(grp => grp.ToList())
                        .ToList();

                    IList<PhotoItem> photoItems = new List<PhotoItem>();
                    foreach (List<PhotoRootObject.D.Photo> row in albums)
                    {
                        IList<string> fileRefS = new List<string>();
                        foreach (PhotoRootObject.D.Photo item in row)
                        {
                            fileRefS.Add(item.FileRef);
                        }
                        // The album takes Id, Title, Year, ID and the cover FileRef from its first
                        // row, plus the row count and every FileRef; three rows titled Expo give
                        // one item with count 3 and three paths.
                        photoItems.Add(new PhotoItem(row[0].Id,row[0].Title, row[0].Year, row[0].ID, row[0].FileRef, fileRefS.Count(), fileRefS));
                    }

                    // Paging is five albums per call: skipCount 5 selects the sixth through tenth
                    // groups, in the order GroupBy produced them.
                    photoItems = photoItems.Skip(skipCount).Take(5).OrderByDescending(x => x.ID).Distinct().ToList();

                    result.Body = photoItems;
                }

                return result;

            }
            catch (Exception e)
            {
                return result;
            }
        }

        /// <summary>
        /// Gets all videos.
        /// </summary>
        /// <param name='year'>
        /// Year of the videos.
        /// </param>
        /// <param name='skipCount'>
        /// Number of videos to skip.
        /// </param>
        public async System.Threading.Tasks.Task<HttpOperationResponse<IList<Models.VideoItem>>> GetAllVideosAsync(int year, int skipCount = 0)
        {
            HttpOperationResponse<IList<Models.VideoItem>> result = new HttpOperationResponse<IList<Models.VideoItem>>();
            try
            {
                // Unlike the photo query, this path starts with a fixed en-us/ segment and is
                // appended straight to BaseUrl2 without TranslationStartPoint().
                string url = "en-us/E-Participation/_api/web/lists/GetByTitle('" + Client.VideosTranslationDivertionPoint() + "')/items?$Select=ID,Title,Title_x0020_Arabic,Video_x0020_URL&$filter=Year eq '" + year + "'&$orderby=ID desc";

                var _httpRequest = new HttpRequestMessage();

                _httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                _httpRequest.Method = HttpMethod.Get;
                _httpRequest.RequestUri = new System.Uri(Client.BaseUrl2 + url);
                var _httpResponse = await Client.HttpClient.SendAsync(_httpRequest);
                string _responseContent = await _httpResponse.Content.ReadAsStringAsync();

                result.Request = _httpRequest;
                result.Response = _httpResponse;


                if (_httpResponse.IsSuccessStatusCode)
                {
                    VideoRootObject baseResponse = new VideoRootObject();

                    if (!string.IsNullOrEmpty(_responseContent))
                    {
                        baseResponse = JsonConvert.DeserializeObject<VideoRootObject>(_responseContent);
                    }
                    
                    IList<Models.VideoItem> videoItems = baseResponse.d.results;
                    // Videos are paged five at a time in the order the server returned them;
                    // skipCount 10 returns the eleventh through fifteenth rows, or fewer near the
                    // end.
                    result.Body = videoItems.Skip(skipCount).Take(5).ToList();
                }

                return result;

            }
            catch (Exception e)
            {
                return result;
            }
        }

        /// <summary>
        /// Mirrors the verbose OData JSON shape, which wraps the rows as d.results.
        /// </summary>
        public class PhotoRootObject
        {
            public D d { get; set; }

            public class D
            {
                public List<Photo> results { get; set; }

                public class Photo
                {
                    private string _fileRef;
                    public int Id { get; set; }
                    public string Title { get; set; }
                    public string Year { get; set; }
                    public int ID { get; set; }
                    public string FileRef {
                        get
                        {
                            return _fileRef;
                        }
                        set
                        {
                            // Every assigned value, including one set during deserialization, is
                            // stored with Constant._baseUrl2 in front, so PhotoItem receives the
                            // prefixed path.
                            _fileRef = Constant._baseUrl2 + value;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Uses the same d.results wrapper as the photo root, with rows deserialized directly into
        /// VideoItem.
        /// </summary>
        public class VideoRootObject
        {
            public D d { get; set; }
            
            public class D
            {
                public List<Models.VideoItem> results { get; set; }
            }
        }
    }

}
