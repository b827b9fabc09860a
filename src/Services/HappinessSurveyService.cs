/*
 * Posts either a customer happiness survey or an app rating as JSON to one of two endpoints on the
 * second base URL. Both methods take the same path: serialize the item, send it through the
 * client's HttpClient, and read a JSON reply whose d string decides the outcome. They return true
 * only when the status is successful and d contains the text true. Every other reply, and any
 * exception, gives false.
 */
using Microsoft.Rest;
using SELRIREN.Interface;
using Newtonsoft.Json;
using SELRIREN.Models;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace SELRIREN.Services
{
    /// <summary>
    /// Operations for HappinessSurvey
    /// </summary>
    public class HappinessSurveyService : IServiceOperations<ApiService>, IHappinessSurveyService
    {
        private ApiService _apiService;

        public ApiService Client
        {
            get { return _apiService; }
        }

        public HappinessSurveyService(ApiService apiService)
        {
            _apiService = apiService;
        }

        /// <summary>
        /// Post Customer Happiness Survey Mobile
        /// </summary>        
        /// <returns></returns>
        public async Task<bool> PostHappinessSurvey(HappinessSurveyItem happinessSurveyItem)
        {
            try
            {
                string strUrl = "_layouts/15/SendEmail/Pages/Emailnotification.aspx/CustomerHappinessSurveyMobile";

                HttpRequestMessage httpRequest = new HttpRequestMessage();

                httpRequest.Method = HttpMethod.Post;
                // BaseUrl2 and the relative path are joined by plain concatenation, so the base
                // must end exactly where the path begins.
                httpRequest.RequestUri = new Uri(this.Client.BaseUrl2 + strUrl);

                var jsonHappinessSurveyItem = JsonConvert.SerializeObject(happinessSurveyItem);
                var stringContent = new StringContent(jsonHappinessSurveyItem, Encoding.UTF8, "application/json");
                httpRequest.Content = stringContent;

                var httpResponse = await this.Client.HttpClient.SendAsync(httpRequest);
                string responseContent = await httpResponse.Content.ReadAsStringAsync();

                if (httpResponse.IsSuccessStatusCode)
                {
                    var result = new Result();
                    // An empty body on a successful status falls through to false.
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        result = JsonConvert.DeserializeObject<Result>(responseContent);
                        // Contains is a substring test, so d counts as success whenever it holds
                        // true anywhere. If the reply has no d, it is null, Contains throws and
                        // the catch returns false.
                        if (result.d.Contains("true"))
                        {
                            return true;
                        }

                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Post Rate App (rate_the_app_mobile)
        /// </summary>        
        /// <returns></returns>
        public async Task<bool> PostRateApp(RateAppItem rateAppItem)
        {
            try
            {
                string strUrl = "_layouts/15/SendEmail/Pages/Emailnotification.aspx/UserRatingsMobile";

                HttpRequestMessage httpRequest = new HttpRequestMessage();
                httpRequest.Method = HttpMethod.Post;
                // Unlike the survey post, this request explicitly asks for a JSON reply, which is
                // then read the same way.
                httpRequest.Headers.Add("Accept", "application/json");
                httpRequest.RequestUri = new Uri(this.Client.BaseUrl2 + strUrl);

                var jsonRateAppItem = JsonConvert.SerializeObject(rateAppItem);
                var stringContent = new StringContent(jsonRateAppItem, Encoding.UTF8, "application/json");
                httpRequest.Content = stringContent;

                var httpResponse = await this.Client.HttpClient.SendAsync(httpRequest);
                string responseContent = await httpResponse.Content.ReadAsStringAsync();

                if (httpResponse.IsSuccessStatusCode)
                {
                    var result = new Result();
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        result = JsonConvert.DeserializeObject<Result>(responseContent);
                        if (result.d.Contains("true"))
                        {
                            return true;
                        }

                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Result holds only the d string of the reply, and any other fields in the JSON are
        /// ignored when deserializing.
        /// </summary>
        public class Result
        {
            public string d { get; set; }
        }


    }


}
