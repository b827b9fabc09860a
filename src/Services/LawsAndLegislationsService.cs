/*
 * Loads laws and legislations from two lists on the second base URL, one read for the Arabic view
 * and one for the English view, each newest-modified first. The Arabic read makes one further
 * request per item for its attachments and rebuilds each item with a link to its first attached
 * file. The English read returns the list rows as they come. Both reads keep the list request and
 * response on the result and set Body only on a successful status, and any exception returns the
 * result without a Body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Rest;
using SELRIREN.Interface;
using Newtonsoft.Json;
using SELRIREN.Models;

namespace SELRIREN.Services
{
    /// <summary>
    /// Operations for Laws And Legislations
    /// </summary>
    public class LawsAndLegislationsService : IServiceOperations<ApiService>, ILawsAndLegislationsService
    {

        private ApiService _apiService;

        public ApiService Client
        {
            get { return _apiService; }
        }

        public LawsAndLegislationsService(ApiService apiService)
        {
            _apiService = apiService;
        }

        /// <summary>
        /// get Arabic Laws 
        /// </summary>        
        /// <returns></returns>
        public async Task<HttpOperationResponse<IList<LawsItem>>> GetAllLawsArabicAsync()
        {
            var result = new HttpOperationResponse<IList<LawsItem>>();
            try
            {
                string strUrl = "en-us/RENVOFEN/_api/Web/Lists/GetByTitle('LawsandLegislationsList')/Items?$Select=Id,ID,Title,TitleArabic,Summary,SummaryArabic,Modified,Created,AuthorId,EditorId,GUID,DescriptionURL&$orderby=Modified desc";

                HttpRequestMessage httpRequest = new HttpRequestMessage();
                httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                httpRequest.Method = HttpMethod.Get;
                httpRequest.RequestUri = new Uri(this.Client.BaseUrl2 + strUrl);

                var httpResponse = await this.Client.HttpClient.SendAsync(httpRequest);
                string responseContent = await httpResponse.Content.ReadAsStringAsync();



                result.Request = httpRequest;
                result.Response = httpResponse;
                if (httpResponse.IsSuccessStatusCode)
                {
                    var laws = new LawsResponseModel();
                    List<LawsItem> listLawsAndLegislations = new List<LawsItem>();

                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        laws = JsonConvert.DeserializeObject<LawsResponseModel>(responseContent);
                        // Attachment requests run one after another, so N laws cost N + 1 round
                        // trips, and the list's order is kept.
                        foreach (LawsItem item in laws.d.results)
                        {
                            // item.ID picks the row whose attachment files are listed.
                            string strUrlAttachedFile = "en-us/RENVOFEN/_api/web/lists/GetByTitle('LawsandLegislationsList')/items(" + item.ID.ToString() + ")/AttachmentFiles";

                            HttpRequestMessage httpRequestAttachedFile = new HttpRequestMessage();
                            httpRequestAttachedFile.Headers.Add("Accept", "application/json;odata=verbose");
                            httpRequestAttachedFile.Method = HttpMethod.Get;
                            httpRequestAttachedFile.RequestUri = new Uri(this.Client.BaseUrl2 + strUrlAttachedFile);

                            // httpResponse and responseContent are reused here, but
                            // result.Response was already set to the list response, so it stays
                            // unchanged.
                            httpResponse = await this.Client.HttpClient.SendAsync(httpRequestAttachedFile);
                            responseContent = await httpResponse.Content.ReadAsStringAsync();

                            // A law whose attachment request fails or returns empty content is
                            // left out of the Body entirely, rather than being added without a
                            // file.
                            if (httpResponse.IsSuccessStatusCode && !string.IsNullOrEmpty(responseContent))
                            {
                                var listItems = JsonConvert.DeserializeObject<AttachedFileResponseModel>(responseContent);
                                string strFileName = "";
                                string strFileUrlVal = "";
                                // Only the first attachment is used, and with none the file
                                // description and URL stay empty strings. The server-relative path
                                // is appended to BaseUrl2 by plain concatenation.
                                if (listItems.d.results.Count > 0)
                                {
                                    strFileName = (!string.IsNullOrEmpty(listItems.d.results[0].FileName) ? listItems.d.results[0].FileName : "");
                                    strFileUrlVal = (!string.IsNullOrEmpty(listItems.d.results[0].ServerRelativeUrl) ? this.Client.BaseUrl2 + listItems.d.results[0].ServerRelativeUrl : "");
                                }


                                FileX0020URL objFileURL = new FileX0020URL();
                                objFileURL.Description = strFileName;
                                objFileURL.Url = strFileUrlVal;
                                // The rebuilt item carries the fetched fields plus the attachment
                                // link, with TitleArabic and SummaryArabic each passed in two
                                // positions.
                                LawsItem newLaw = new LawsItem(item.ID, item.Title, item.TitleArabic, item.Summary, item.SummaryArabic, item.TitleArabic, item.SummaryArabic, objFileURL, item.DescriptionURL, item.Modified, item.Created, item.AuthorId, item.EditorId, item.GUID);

                                listLawsAndLegislations.Add(newLaw);
                            }


                        }
                    }

                    result.Body = listLawsAndLegislations;

                }


                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }


        /// <summary>
        /// LawsResponseModel mirrors the verbose OData envelope, reading rows from d.results. It is
        /// private, so it serves only the two reads in this class.
        /// </summary>
        private class LawsResponseModel
        {
            public D d { get; set; }

            public class D
            {
                public List<LawsItem> results { get; set; }
            }
        }

        /// <summary>
        /// get English Laws 
        /// </summary>        
        /// <returns></returns>
        public async Task<HttpOperationResponse<IList<LawsItem>>> GetAllLawsEnglishAsync()
        {
            var result = new HttpOperationResponse<IList<LawsItem>>();
            try
            {
                // This list selects different columns, including File_x0020_URL, so its rows are
                // returned without the per-item attachment lookup.
                string strUrl = "en-us/RENVOFEN/_api/Web/Lists/GetByTitle('LawsLegislationEnglish')/Items?$Select=Id,ID,Title,Laws_x0020_and_x0020_Legislation,Decision_x0020_No,File_x0020_URL,Modified,Created,AuthorId,EditorId,GUID,DescriptionURL&$orderby=Modified desc";

                HttpRequestMessage httpRequest = new HttpRequestMessage();
                httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
                httpRequest.Method = HttpMethod.Get;
                httpRequest.RequestUri = new Uri(this.Client.BaseUrl2 + strUrl);

                var httpResponse = await this.Client.HttpClient.SendAsync(httpRequest);
                string responseContent = await httpResponse.Content.ReadAsStringAsync();


                result.Request = httpRequest;
                result.Response = httpResponse;
                if (httpResponse.IsSuccessStatusCode)
                {
                    var laws = new LawsResponseModel();

                    // Empty content leaves laws.d null, so the next line throws and the catch
                    // returns without a Body. In the same case the Arabic read gives an empty
                    // list.
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        laws = JsonConvert.DeserializeObject<LawsResponseModel>(responseContent);
                    }
                    result.Body = laws.d.results;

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
