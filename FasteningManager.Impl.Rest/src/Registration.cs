/*
 * Sends a caller-supplied message to BaseUri plus "Registration" by POST or DELETE, both through
 * the shared Execute helper with no extra parameters.
 */
using System.Net;
using RestSharp;

namespace FasteningManager.Impl.Rest
{
    /// <summary>
    /// 登録リーダーを受信するクラス
    /// </summary>
    public class Registration : RestClientBase
    {
        // コンストラクタ
        public Registration(string baseUri) 
            : base(baseUri, "Registration")
        {
        }

        // POST
        public (HttpStatusCode, string) Post(string reqMsg)
        {
            RequestParameter[] parameters = { };
            return Execute(Method.POST, parameters, reqMsg);
        }

        // DELETE
        public HttpStatusCode Delete(string reqMsg)
        {
            RequestParameter[] parameters = { };
            // Only the status code is kept, and any response text or error message from Execute is
            // dropped.
            return Execute(Method.DELETE, parameters, reqMsg).Item1;
        }
    }
}
