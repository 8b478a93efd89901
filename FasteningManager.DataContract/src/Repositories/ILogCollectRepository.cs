/*
 * Sends a request message to a receiver IP, returning the HTTP status with a string reply.
 */
using System.Net;
using System.Threading.Tasks;

namespace FasteningManager.DataContract.Repositories
{
    public interface ILogCollectRepository
    {
        Task<(HttpStatusCode, string)> Collect(string recvIp, string reqMsg);
    }
}
