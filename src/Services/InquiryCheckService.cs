/*
 * Looks up a media license or a book permit by its number on the first base URL and returns the
 * details in a MediaLicenseItem. All three methods share one flow: put the number into a GET
 * query, send it through the client's HttpClient, keep the request and response on the result, and
 * deserialize the body only on a successful status. Book permits arrive as a list and are wrapped
 * into a MediaLicenseItem, so callers handle one result type for every lookup. Any exception
 * returns the result as filled so far, without a Body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Rest;
using SELRIREN.Interface;
using Newtonsoft.Json;
using SELRIREN.Models;
using System.Linq;

namespace SELRIREN.Services
{
    /// <summary>
    /// Operations to Inquiry Check
    /// </summary>
    public class InquiryCheckService : IServiceOperations<ApiService>, IInquiryCheckService
    {

        private ApiService _apiService;

        public ApiService Client
        {
            get { return _apiService; }
        }

        public InquiryCheckService(ApiService apiService)
        {
            _apiService = apiService;
        }

        /// <summary>
        /// get MC License Details
        /// </summary>        
        /// <returns></returns>
        public async Task<HttpOperationResponse<MediaLicenseItem>> GetMCLicenseDetailsAsync(string licenseNo)
        {
            // The result is created before the try so that the catch can return it, which means
            // the method never returns null.
            var result = new HttpOperationResponse<MediaLicenseItem>();
            try
            {
                string strUrl = "Application/MediaContentDetails?ApplicationNumber=" + licenseNo;

                HttpRequestMessage httpRequest = new HttpRequestMessage();
                httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                httpRequest.Method = HttpMethod.Get;
                httpRequest.RequestUri = new Uri(this.Client.BaseUrl + strUrl);

                var httpResponse = await this.Client.HttpClient.SendAsync(httpRequest);
                string responseContent = await httpResponse.Content.ReadAsStringAsync();


                // Request and Response are set before the status check, so a caller can read the
                // status code of a failed lookup while Body stays null.
                result.Request = httpRequest;
                result.Response = httpResponse;
                if (httpResponse.IsSuccessStatusCode)
                {
                    var license = new MediaLicenseItem();
                    // Empty content still produces a non-null Body: a MediaLicenseItem with
                    // default values.
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        license = JsonConvert.DeserializeObject<MediaLicenseItem>(responseContent);
                    }
                    result.Body = license;

                }
                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }


        /// <summary>
        /// get ML License Details
        /// </summary>        
        /// <returns></returns>
        public async Task<HttpOperationResponse<MediaLicenseItem>> GetMLLicenseDetailsAsync(string licenseNo)
        {
            var result = new HttpOperationResponse<MediaLicenseItem>();
            try
            {
                // This lookup uses the mlnumber query key on a separate endpoint, and its reply is
                // mapped to the same MediaLicenseItem shape.
                string strUrl = "Application/MediaLiceneseDetails?mlnumber=" + licenseNo;


                HttpRequestMessage httpRequest = new HttpRequestMessage();
                httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                httpRequest.Method = HttpMethod.Get;
                httpRequest.RequestUri = new Uri(this.Client.BaseUrl + strUrl);

                var httpResponse = await this.Client.HttpClient.SendAsync(httpRequest);
                string responseContent = await httpResponse.Content.ReadAsStringAsync();


                result.Request = httpRequest;
                result.Response = httpResponse;
                if (httpResponse.IsSuccessStatusCode)
                {
                    var license = new MediaLicenseItem();
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        license = JsonConvert.DeserializeObject<MediaLicenseItem>(responseContent);
                    }
                    result.Body = license;

                }
                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }


        /// <summary>
        /// get Books Permit Details
        /// </summary>        
        /// <returns></returns>
        public async Task<HttpOperationResponse<MediaLicenseItem>> GetBooksPermitDetailsAsync(string isbn)
        {
            var result = new HttpOperationResponse<MediaLicenseItem>();
            try
            {
                string strUrl = "Book/GetApprovedBook?isbn=" + isbn;

                HttpRequestMessage httpRequest = new HttpRequestMessage();
                httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                httpRequest.Method = HttpMethod.Get;
                httpRequest.RequestUri = new Uri(this.Client.BaseUrl + strUrl);

                var httpResponse = await this.Client.HttpClient.SendAsync(httpRequest);
                string responseContent = await httpResponse.Content.ReadAsStringAsync();


                result.Request = httpRequest;
                result.Response = httpResponse;
                if (httpResponse.IsSuccessStatusCode)
                {
                    List<BookPermitItem> bookPermitItems = new List<BookPermitItem>();
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        // A body of null deserializes to a null list, after which Take throws and
                        // the catch returns without a Body.
                        bookPermitItems = JsonConvert.DeserializeObject<List<BookPermitItem>>(responseContent);
                    }
                    MediaLicenseItem booksLicense = new MediaLicenseItem();
                    // Only the first ten permits are kept, in the order the server returned them.
                    // Empty content gives an empty BooksPermit list.
                    booksLicense.BooksPermit = bookPermitItems.Take(10).ToList();
                    result.Body = booksLicense;

                }
                return result;
            }
            catch (Exception ex)
            {
                return result;

            }
        }



    }
}
