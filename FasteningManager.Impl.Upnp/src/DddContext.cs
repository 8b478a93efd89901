/*
 * Downloads a UPnP device description over HTTP and keeps the parsed XML together with a few
 * fields read from it. GetDdd gets the response stream on the caller's thread, then parses it and
 * runs the constructor on the thread pool. Each field is the text of the first element with that
 * local name in the root's default namespace, found at any depth, so a missing element leaves its
 * property null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace FasteningManager.Impl.Upnp {
    
    public class DddContext {

        private readonly XNamespace defaultNs;

        public XDocument Context { get; }

        public string DeviceType   { get; private set; }
        public string Manufacture  { get; private set; }
        public string FriendlyName { get; private set; }
        public string ModelNumber  { get; private set; }
        public string SerialNumber { get; private set; }
        public string ServiceType  { get; private set; }

        public string ServiceId { get; private set; }

        public IPAddress ReceiverIp { get; private set; }

        public DddContext(XDocument src, Uri uri) {
            Context   = src;
            // Every lookup below qualifies names with this namespace, so it must be set before the
            // first GetElementsByQuery call.
            defaultNs = src.Root.GetDefaultNamespace();

            // Only a literal IP host parses; a host name gives IPAddress.None, not a resolved
            // address.
            ReceiverIp =  IPAddress.TryParse(uri.Host, out var ip) ?  ip : IPAddress.None;

            DeviceType   = GetElementsByQuery(src, "deviceType"  ).FirstOrDefault()?.Value;
            Manufacture  = GetElementsByQuery(src, "manufacturer"   ).FirstOrDefault()?.Value;
            FriendlyName = GetElementsByQuery(src, "friendlyName").FirstOrDefault()?.Value;
            ModelNumber  = GetElementsByQuery(src, "modelNumber" ).FirstOrDefault()?.Value;
            SerialNumber = GetElementsByQuery(src, "serialNumber").FirstOrDefault()?.Value;

            // The search covers all descendants, so these take the first service in document
            // order, even one under an embedded device.
            ServiceType = GetElementsByQuery(src, "serviceType").FirstOrDefault()?.Value;
            ServiceId   = GetElementsByQuery(src, "serviceId"  ).FirstOrDefault()?.Value;

        }

        public static Task<DddContext> GetDdd(Uri uri) {

            var req = (HttpWebRequest)WebRequest.Create(uri.AbsoluteUri);
            req.Headers.Add("Accept-Language", "*");

            try {
                Stream s = req.GetResponse().GetResponseStream();

                return Task.Run(() => {
                    return new DddContext(XDocument.Load(s), uri);
                });
            }
            catch (Exception) {
                throw;
            }
        }



        private IEnumerable<XElement> GetElementsByQuery(XDocument doc, string elementName, Func<XElement, bool> filter = null)
             => doc.Descendants($"{{{defaultNs}}}{elementName}").Where(filter ?? (x => true));


    }
}
