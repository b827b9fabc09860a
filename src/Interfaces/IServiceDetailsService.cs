/*
 * Fetches a service's details by card id, returned as a list of ServiceCard.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Rest;
using SELRIREN.Models;

namespace SELRIREN.Interfaces
{
    public interface IServiceDetailsService
    {
        Task<HttpOperationResponse<IList<ServiceCard>>> GetServiceDetailsAsync(int ServiceCardId);
    }
}
