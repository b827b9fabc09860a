/*
 * Loads the open data items for one year and pairs each item with its first attachment. A list
 * query filtered by Year returns the items, then one AttachmentFiles request per item, awaited in
 * turn, supplies a file name and download URL. Both steps deserialize verbose OData JSON through
 * the private d.results models. The combined OpenDataItem list becomes the Body of the returned
 * HttpOperationResponse. Exceptions are caught, and the result is returned with whatever was set
 * before the failure.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using SELRIREN.Interface;
using SELRIREN.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace SELRIREN.Services
{
    /// <summary>
    /// Service oerations.
    /// </summary>
    public class OpenDataService : Microsoft.Rest.IServiceOperations<ApiService> , IOpenDataService
	{
        private readonly ApiService _apiService;

        public OpenDataService(ApiService apiService)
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
        /// Gets all open data items with their attached files.
        /// </summary>
        /// <param name='year'>
        /// Year of the open data items.
        /// </param>
        public async System.Threading.Tasks.Task<HttpOperationResponse<IList<Models.OpenDataItem>>> GetAllOpenDataAsync(int year)
        {
			var result = new Microsoft.Rest.HttpOperationResponse<IList<Models.OpenDataItem>>();
			try
			{
				// The year is quoted as text, so 2022 gives Year eq '2022'; the list title is
				// Client.OpenDataTitlePoint.
				string url = "Open-Data/_api/Web/Lists/GetByTitle('" + Client.OpenDataTitlePoint + "')/Items?$Filter=Year eq  '"+year+"'";

				var _httpRequest = new HttpRequestMessage();

				_httpRequest.Headers.Add("Accept", "application/json;odata=verbose");
				_httpRequest.Method = HttpMethod.Get;
				_httpRequest.RequestUri = new System.Uri(Client.BaseUrl2 + Client.TranslationStartPoint() + url);
                var _httpResponse = await Client.HttpClient.SendAsync(_httpRequest);
				string _responseContent = await _httpResponse.Content.ReadAsStringAsync();

				result.Request = _httpRequest;
				// These keep the list query's request and response; the attachment loop reuses
				// only the local variable.
				result.Response = _httpResponse;

                if (_httpResponse.IsSuccessStatusCode)
                { 
                    OpenDataResponseModel openDataResponseModel = new OpenDataResponseModel();
                    List<OpenDataItem> listOpenData = new List<OpenDataItem>();
                    if (!string.IsNullOrEmpty(_responseContent))
                    {
                        openDataResponseModel = JsonConvert.DeserializeObject<OpenDataResponseModel>(_responseContent);
                    }

                    foreach (OpenDataItem itemdata in openDataResponseModel.d.results)
                    {
                        string attachedFileUrl = "Open-Data/_api/web/lists/GetByTitle('" + Client.OpenDataTitlePoint + "')/items(" + itemdata.Id + ")/AttachmentFiles";

                        var _httpRequestAttachedFile = new HttpRequestMessage();
                        _httpRequestAttachedFile.Headers.Add("Accept", "application/json;odata=verbose");
                        _httpRequestAttachedFile.Method = HttpMethod.Get;
                        _httpRequestAttachedFile.RequestUri = new System.Uri(Client.BaseUrl2 + Client.TranslationStartPoint() + attachedFileUrl);

                        _httpResponse = await Client.HttpClient.SendAsync(_httpRequestAttachedFile);
                        _responseContent = await _httpResponse.Content.ReadAsStringAsync();
                        // An item whose attachment request fails or returns an empty body is left
                        // out of the list entirely.
                        if(_httpResponse.IsSuccessStatusCode && !string.IsNullOrEmpty(_responseContent))
                        {
                            AttachedFileResponseModel responseModel = JsonConvert.DeserializeObject<AttachedFileResponseModel>(_responseContent);
                            string fileName = string.Empty;
                            string url2 = string.Empty;
                            // Only the first attachment is used; an item with no attachments is
                            // still added, with an empty file name and URL.
                            if (responseModel.d.results.Count > 0)
                            {
                                fileName = !string.IsNullOrEmpty(responseModel.d.results[0].FileName) ? responseModel.d.results[0].FileName : "";
                                // Substring(1) drops the first character of the server-relative
                                // path, so /Open-Data/a.pdf becomes Open-Data/a.pdf before
                                // BaseUrl2 is put in front.
                                url2 = !string.IsNullOrEmpty(responseModel.d.results[0].ServerRelativeUrl) ? Client.BaseUrl2 + responseModel.d.results[0].ServerRelativeUrl.Substring(1) : "";
                            }
                            // The same URL is passed as both of the last two constructor
                            // arguments.
                            OpenDataItem opendata = new OpenDataItem(itemdata.Id, itemdata.DocNameEN, itemdata.DocNameAR, itemdata.Year,
                                fileName, url2, url2);
                            listOpenData.Add(opendata);
                        }

   
                    }

                    // Body is assigned only after every item is processed, so an exception in the
                    // middle of the loop leaves it null.
                    result.Body = listOpenData;

                }

                return result;

            }
			catch (Exception e)
			{
				return result;
			}


            
        }
		/// <summary>
		/// Wraps the list rows as d.results, deserialized straight into OpenDataItem.
		/// </summary>
		private class OpenDataResponseModel
		{
            public D d { get; set; }

            public class D
            {
                public List<Models.OpenDataItem> results { get; set; }
            }
		}

		/// <summary>
		/// Models only FileName and ServerRelativeUrl of each attachment; deserialization ignores
		/// the other fields in the JSON.
		/// </summary>
		private class AttachedFileResponseModel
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
}
