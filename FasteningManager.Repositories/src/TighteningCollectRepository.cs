/*
 * Passes a request message to a receiver picked per call: Collect builds a TighteningResult from a
 * URI made of the receiver IP and the fixed API path, then runs its Post on the thread pool.
 */
using System.Net;
using System.Threading.Tasks;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Rest;
using FasteningManager.Core;

namespace FasteningManager.Repositories
{
    public class TighteningCollectRepository : ITighteningCollectRepository
    {
        private readonly string api;

        public TighteningCollectRepository()
        {
            api = "/api/v1/";
        }

        public Task<(HttpStatusCode, string)> Collect(string recvIp, string reqMsg)
        {
            TighteningResult rest = GetRestApi(recvIp);

            // The TighteningResult is built on the caller's thread. Only Post runs inside
            // Task.Run, so the task completes when Post returns.
            return Task.Run(() =>
            {
                return rest.Post(reqMsg);
            });
        }

        private TighteningResult GetRestApi(string recvIp)
        {
            return new TighteningResult(RestStatics.GetUri(recvIp, api));
        }
    }
}
