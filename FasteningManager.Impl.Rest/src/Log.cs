/*
 * Sends a caller-supplied message as a POST body to BaseUri plus "Log", returning the status code
 * with either the response text or an error message.
 */
using System.Net;
using RestSharp;

namespace FasteningManager.Impl.Rest
{
    /// <summary>
    ///  全ログ受信するクラス
    /// </summary>
    public class Log : RestClientBase
    {
        // コンストラクタ
        public Log(string baseUri) : base(baseUri, "Log")
        {

        }

        // POST
        public (HttpStatusCode, string) Post(string reqMsg)
        {
            RequestParameter[] parameters = { };
            return Execute(Method.POST, parameters, reqMsg);
        }
    }
}
