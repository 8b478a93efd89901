/*
 * Sends a tightening collection request to a receiver IP, returning the HTTP status and a reply
 * string.
 */
using System.Net;
using System.Threading.Tasks;

namespace FasteningManager.DataContract.Repositories
{
    public interface ITighteningCollectRepository
    {
        Task<(HttpStatusCode, string)> Collect(string recvIp, string reqMsg);
    }
}
