/*
 * Registers or deletes on a receiver at an IP by request message; only Register also returns a
 * reply string.
 */
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace FasteningManager.DataContract.Repositories
{
    using System.Net;

    public interface IReceiverRegistRepository
    {
        Task<(HttpStatusCode, string)> Register(string recvIp, string reqMsg);
        Task<HttpStatusCode> Delete(string recvIp, string reqMsg);
    }
}
