/*
 * Passes a request message to a receiver picked per call: Collect builds a Log from a URI made of
 * the receiver IP and the fixed API path, then runs its Post on the thread pool.
 */
using System.Net;
using System.Threading.Tasks;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Rest;
using FasteningManager.Core;

namespace FasteningManager.Repositories
{
    public class LogCollectRepository : ILogCollectRepository
    {
        private readonly string api;

        public LogCollectRepository()
        {
            api = "/api/v1/";
        }

        public Task<(HttpStatusCode, string)> Collect(string recvIp, string reqMsg)
        {
            Log rest = GetRestApi(recvIp);

            return Task.Run(() =>
            {
                return rest.Post(reqMsg);
            });
        }

        /// <summary>
        /// A new Log is built on every call, so calls to Collect share nothing but the path string.
        /// </summary>
        private Log GetRestApi(string recvIp)
        {
            return new Log(RestStatics.GetUri(recvIp, api));
        }
    }
}
