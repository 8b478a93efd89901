/*
 * Registers and deletes on a receiver picked per call: Register and Delete each build a fresh
 * Registration from a URI made of the receiver IP and the fixed API path. They then run its Post
 * or Delete on the thread pool and return that task.
 */
using System.Net;
using System.Threading.Tasks;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Rest;
using FasteningManager.Core;

namespace FasteningManager.Repositories
{
    public class ReceiverRegistRepository : IReceiverRegistRepository
    {
        private readonly string api;

        public ReceiverRegistRepository()
        {
            api = "/api/v1/";
        }

        public Task<(HttpStatusCode, string)> Register(string recvIp, string reqMsg)
        {
            Registration rest = GetRestApi(recvIp);

            return Task.Run(() =>
            {
                return rest.Post(reqMsg);
            });
        }

        /// <summary>
        /// Unlike Register, the task from Delete yields only the status code, with no message text.
        /// </summary>
        public Task<HttpStatusCode> Delete(string recvIp, string reqMsg)
        {
            Registration rest = GetRestApi(recvIp);

            return Task.Run(() =>
            {
                return rest.Delete(reqMsg);
            });
        }

        private Registration GetRestApi(string recvIp)
        {
            return new Registration(RestStatics.GetUri(recvIp, api));
        }
    }
}
