/*
 * Fetches every app rating from a list endpoint on the second base URL and turns them into one
 * summary entry per star rating. Ratings are grouped, and each group gets its share of all votes
 * as a percentage. Any rating from 1 to 5 that nobody gave is then added as a zero entry, so a
 * successful read yields at least five entries. The request and response are stored on the result
 * once the call completes, but Body is set only on a successful status. Any exception returns the
 * result as it stood, without a Body.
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
    /// Operations for E-Participation
    /// </summary>
    public class EParticipationService : IServiceOperations<ApiService>, IEParticipation
    {

        private ApiService _apiService;

        public ApiService Client
        {
            get { return _apiService; }
        }

        public EParticipationService(ApiService apiService)
        {
            _apiService = apiService;
        }

        /// <summary>
        /// get   all poll application results
        /// </summary>        
        /// <returns></returns>
        public async Task<HttpOperationResponse<IList<PollResultItem>>> GetAllPollResultsAsync()
        {
            var result = new HttpOperationResponse<IList<PollResultItem>>();
            try
            {
                // $top=50000 caps how many rating rows one call can count, and only DeviceID and
                // UserRating are requested.
                string strUrl = "_api/web/lists/GetByTitle('Mobile%20Rating')/items?$Select=DeviceID,UserRating&$top=50000";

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
                    RateAppRootObject rates = new RateAppRootObject();
                    // Empty content leaves rates.d null, so the grouping below throws and the
                    // catch returns the result without a Body.
                    if (!string.IsNullOrEmpty(responseContent))
                    {
                        rates = JsonConvert.DeserializeObject<RateAppRootObject>(responseContent);
                    }

                    // Groups appear in the order their rating first occurs. For example, ratings
                    // 5,5,3,4 give the groups [5,5], [3] and [4].
                    var listByRating = rates.d.results
                        .GroupBy(u => u.UserRating)
                         .Select(grp => grp.ToList())
                         .ToList();

                    IList<PollResultItem> lstPollResultItem = new List<PollResultItem>();
                    foreach (var item in listByRating)
                    {
                        // In that example the counts 2, 1 and 1 out of 4 give 50, 25 and 25
                        // percent, and totalVoting for the 5 group is 5 × 2 = 10.
                        var votingPercentage = 100 * ((double)item.Count / rates.d.results.Count());
                        double totalVoting = item[0].UserRating * item.Count;

                        lstPollResultItem.Add(new PollResultItem(item[0].UserRating, totalVoting, votingPercentage, item.Count()));
                    }

                    // Missing ratings are appended after the real groups, checked from 5 down to
                    // 1. With no ratings at all the loop above never runs, so nothing is divided
                    // by zero and the Body is five zero entries.
                    if (!lstPollResultItem.ToList().Exists(x => x.Id == 5))
                    {
                        lstPollResultItem.Add(new PollResultItem(5, 0, 0, 0));
                    }
                    if (!lstPollResultItem.ToList().Exists(x => x.Id == 4))
                    {
                        lstPollResultItem.Add(new PollResultItem(4, 0, 0, 0));
                    }
                    if (!lstPollResultItem.ToList().Exists(x => x.Id == 3))
                    {
                        lstPollResultItem.Add(new PollResultItem(3, 0, 0, 0));
                    }
                    if (!lstPollResultItem.ToList().Exists(x => x.Id == 2))
                    {
                        lstPollResultItem.Add(new PollResultItem(2, 0, 0, 0));
                    }
                    if (!lstPollResultItem.ToList().Exists(x => x.Id == 1))
                    {
                        lstPollResultItem.Add(new PollResultItem(1, 0, 0, 0));
                    }

                    result.Body = lstPollResultItem;

                }
                return result;
            }
            catch (Exception ex)
            {
                return result;
            }

        }

        /// <summary>
        /// D and RateAppRootObject mirror the verbose OData envelope the Accept header asks for,
        /// with the rows under d.results.
        /// </summary>
        public class D
        {
            public List<RateAppItem> results { get; set; }
        }

        public class RateAppRootObject
        {
            public D d { get; set; }
        }


    }
}
