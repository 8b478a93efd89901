/*
 * Each subclass gets one RestClient bound to BaseUri plus its command name, and calls Execute to
 * send a string body with optional parameters.
 */
using System.Collections.Generic;
using System.Net;
using RestSharp;

namespace FasteningManager.Impl.Rest
{
    public abstract class RestClientBase
    {
        public string BaseUri { get; }
        public string Command { get; }
        /// <summary>
        /// The two strings are joined directly, so baseUri needs its own trailing separator before
        /// the command name.
        /// </summary>
        public string CommandUri => BaseUri + Command;
        protected RestClient client;

        public RestClientBase(string baseUri, string cmdName)
        {
            // Sets TLS 1.2 for the whole process each time any client is constructed, not just for
            // this one.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            BaseUri = baseUri;
            Command = cmdName;
            client = new RestClient(CommandUri);
            client.Timeout = 10000; // 10秒
        }

        protected (HttpStatusCode, string) Execute(Method method, IEnumerable<RequestParameter> parameters, string body = "")
        {
            var request = new RestRequest(method);
            foreach (var p in parameters)
            {
                request.AddParameter(p.Name, p.Value);
            }

            request.AddJsonBody(body);

            var response = client.Execute(request);
            // On a transport error the exception message replaces the body, so callers must judge
            // success by the status code.
            if (response.ErrorException != null)
            {
                return (response.StatusCode, response.ErrorException.Message);
            }

            return (response.StatusCode, response.Content);
        }
    }
}
