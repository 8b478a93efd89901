// Stand-in for the receiver: the networked tightening controller that the program talks to over
// HTTPS at https://{ip}:45443/api/v1/ (TighteningResult, Log, Registration) and finds by SSDP.
//
// Start: dotnet run --project stubs/Receiver -- <data file> --cert-dir <folder> [--address <ip>] [--ssdp <ip>]
//   --cert-dir (or env RECEIVER_CERT_DIR): folder with server.crt and server.key (make-cert.sh makes them).
//   --address: where the REST API listens, default 127.0.0.1.
//   --ssdp: also answer SSDP M-SEARCH on the interface holding <ip>, serve the REST API there and the
//           description at http://<ip>:45480/description.xml. Only inside a network namespace.
//
// Data file (JSON); arrays are served as they are written, so their values must sit at the
// positions the program reads:
// {
//   "UserId": "...", "Password": "...",                      account checked by Registration
//   "ModelNumber": "...", "SerialNumber": "...", "QualifierName": "...",
//   "TighteningResult": { "<Target 1..8>": [ { "No": n, "Result": { "Parameter": [43 values],
//                         "Wave": [[WorkTime, TtngAngle, TtngTrq, TotalImpact], ...] } }, ... ] },
//   "Log": { "<LogType>": { "<Target 0..8>": [ { "No": n, "LogInfo": [...] }, ... ] } }
// }
// TighteningResult and Log return the entries with From <= No (<= To when To is given), by No,
// at most MaxCount of them, and 404 when there are none.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace FasteningManager.Stubs.Receiver
{
    public static class Program
    {
        private const int Port = 45443;
        private const int DescriptionPort = 45480;
        private const string SearchTarget = "urn:lorvolin-com:service:p00PTQualifier:1";

        public static void Main(string[] args)
        {
            string dataFile = null, address = "127.0.0.1", ssdp = null;
            var certDir = Environment.GetEnvironmentVariable("RECEIVER_CERT_DIR");
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--address": address = args[++i]; break;
                    case "--ssdp": ssdp = args[++i]; break;
                    case "--cert-dir": certDir = args[++i]; break;
                    default: dataFile = args[i]; break;
                }
            }
            if (dataFile == null || certDir == null)
            {
                Console.Error.WriteLine("usage: Receiver <data file> --cert-dir <folder> [--address <ip>] [--ssdp <ip>]");
                Environment.Exit(2);
            }

            var data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
            var pem = X509Certificate2.CreateFromPemFile(Path.Combine(certDir, "server.crt"), Path.Combine(certDir, "server.key"));
            var cert = X509CertificateLoader.LoadPkcs12(pem.Export(X509ContentType.Pkcs12), null);

            var builder = WebApplication.CreateBuilder();
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(k =>
            {
                foreach (var a in new[] { address, ssdp }.Where(x => x != null).Distinct())
                {
                    k.Listen(IPAddress.Parse(a), Port, l => l.UseHttps(cert));
                }
                if (ssdp != null)
                {
                    k.Listen(IPAddress.Parse(ssdp), DescriptionPort);
                }
            });
            var app = builder.Build();

            app.MapPost("/api/v1/TighteningResult", async (HttpRequest req) =>
            {
                var q = await ReadBody(req);
                return Page(data["TighteningResult"]?[q["Target"].ToString()], q);
            });
            app.MapPost("/api/v1/Log", async (HttpRequest req) =>
            {
                var q = await ReadBody(req);
                return Page(data["Log"]?[q["LogType"].ToString()]?[q["Target"].ToString()], q);
            });
            app.MapPost("/api/v1/Registration", async (HttpRequest req) =>
            {
                if (!Matches(data, await ReadBody(req))) return Results.Unauthorized();
                var res = new JsonObject
                {
                    ["ModelNumber"] = (string)data["ModelNumber"],
                    ["SerialNumber"] = (string)data["SerialNumber"],
                    ["QualifierName"] = (string)data["QualifierName"],
                };
                return Results.Content(res.ToJsonString(), "application/json", null, StatusCodes.Status201Created);
            });
            app.MapDelete("/api/v1/Registration", async (HttpRequest req) =>
                Matches(data, await ReadBody(req)) ? Results.NoContent() : Results.Unauthorized());

            if (ssdp != null)
            {
                app.MapGet("/description.xml", () => Results.Content(Description(data), "text/xml"));
                AnswerSearches(ssdp, data);
            }

            app.Run();
        }

        private static async Task<JsonObject> ReadBody(HttpRequest req)
        {
            using (var reader = new StreamReader(req.Body))
            {
                return JsonNode.Parse(await reader.ReadToEndAsync()).AsObject();
            }
        }

        private static bool Matches(JsonObject data, JsonObject q)
            => (string)q["UserId"] == (string)data["UserId"] && (string)q["Password"] == (string)data["Password"];

        private static IResult Page(JsonNode items, JsonObject q)
        {
            var from = (int)q["From"];
            var to = (int?)q["To"];
            var max = (int)q["MaxCount"];
            var page = (items?.AsArray() ?? new JsonArray())
                .Where(x => (int)x["No"] >= from && (to == null || (int)x["No"] <= to))
                .OrderBy(x => (int)x["No"])
                .Take(max > 0 ? max : int.MaxValue)
                .Select(x => x.DeepClone())
                .ToArray();
            if (page.Length == 0) return Results.NotFound();
            return Results.Content(new JsonArray(page).ToJsonString(), "application/json");
        }

        private static string Description(JsonObject data)
        {
            XNamespace ns = "urn:schemas-upnp-org:device-1-0";
            var root = new XElement(ns + "root",
                new XElement(ns + "specVersion", new XElement(ns + "major", 1), new XElement(ns + "minor", 0)),
                new XElement(ns + "device",
                    new XElement(ns + "deviceType", "urn:schemas-upnp-org:device:Basic:1"),
                    new XElement(ns + "friendlyName", (string)data["QualifierName"]),
                    new XElement(ns + "manufacturer", "Lorvolin"),
                    new XElement(ns + "modelNumber", (string)data["ModelNumber"]),
                    new XElement(ns + "serialNumber", (string)data["SerialNumber"]),
                    new XElement(ns + "UDN", $"uuid:{(string)data["SerialNumber"]}"),
                    new XElement(ns + "serviceList",
                        new XElement(ns + "service",
                            new XElement(ns + "serviceType", SearchTarget),
                            new XElement(ns + "serviceId", "urn:lorvolin-com:serviceId:p00PTQualifier")))));
            return new XDocument(new XDeclaration("1.0", "utf-8", null), root).Declaration + "\n" + root;
        }

        /// <summary>
        /// Answers M-SEARCH for the program's search target (or ssdp:all) that arrive on the
        /// interface holding <paramref name="address"/> with a unicast 200 pointing at the description.
        /// </summary>
        private static void AnswerSearches(string address, JsonObject data)
        {
            var udp = new UdpClient();
            udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udp.Client.Bind(new IPEndPoint(IPAddress.Any, 1900));
            udp.JoinMulticastGroup(IPAddress.Parse("239.255.255.250"), IPAddress.Parse(address));
            var response = Encoding.ASCII.GetBytes(
                "HTTP/1.1 200 OK\r\n" +
                "CACHE-CONTROL: max-age=1800\r\n" +
                "EXT:\r\n" +
                $"LOCATION: http://{address}:{DescriptionPort}/description.xml\r\n" +
                "SERVER: Linux UPnP/1.0 Receiver/1.0\r\n" +
                $"ST: {SearchTarget}\r\n" +
                $"USN: uuid:{(string)data["SerialNumber"]}::{SearchTarget}\r\n\r\n");
            new Thread(() =>
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var lines = Encoding.ASCII.GetString(udp.Receive(ref from)).Split("\r\n");
                    var st = lines.Where(l => l.StartsWith("ST:", StringComparison.OrdinalIgnoreCase))
                        .Select(l => l.Substring(3).Trim()).FirstOrDefault();
                    if (lines[0].StartsWith("M-SEARCH ") && (st == SearchTarget || st == "ssdp:all"))
                    {
                        udp.Send(response, response.Length, from);
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
