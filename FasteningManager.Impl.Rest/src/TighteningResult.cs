/*
 * Sends a caller-supplied message as a POST body to BaseUri plus "TighteningResult", returning the
 * status code with the response text or an error message.
 */
using System.Net;
using RestSharp;

namespace FasteningManager.Impl.Rest
{
    /// <summary>
    /// OK締結結果を受信するクラス
    /// </summary>
    public class TighteningResult : RestClientBase
    {
        // コンストラクタ
        public TighteningResult(string baseUri) 
            : base(baseUri, "TighteningResult")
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
