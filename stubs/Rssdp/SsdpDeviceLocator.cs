// Stand-in for Rssdp's SsdpDeviceLocator (Rssdp is not served here): SSDP M-SEARCH from one local address.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Rssdp
{
    /// <summary>
    /// Searches from a UDP socket bound to one local IPv4 address, which also picks the interface
    /// the multicast request leaves by.
    /// </summary>
    public class SsdpDeviceLocator : IDisposable
    {
        private static readonly IPEndPoint MulticastEndPoint = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 1900);

        private readonly UdpClient udp;

        public SsdpDeviceLocator(string localIpAddress)
        {
            var local = IPAddress.Parse(localIpAddress);
            udp = new UdpClient(new IPEndPoint(local, 0));
            udp.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, local.GetAddressBytes());
        }

        /// <summary>
        /// Sends one M-SEARCH for searchTarget and gathers the HTTP 200 answers until
        /// searchWaitTime has passed; one device per USN (or per location when it has none).
        /// </summary>
        public async Task<IEnumerable<DiscoveredSsdpDevice>> SearchAsync(string searchTarget, TimeSpan searchWaitTime)
        {
            var mx = Math.Max(1, Math.Min(5, (int)searchWaitTime.TotalSeconds));
            var request = Encoding.ASCII.GetBytes(
                "M-SEARCH * HTTP/1.1\r\n" +
                $"HOST: {MulticastEndPoint}\r\n" +
                "MAN: \"ssdp:discover\"\r\n" +
                $"MX: {mx}\r\n" +
                $"ST: {searchTarget}\r\n\r\n");

            var devices = new List<DiscoveredSsdpDevice>();
            var seen = new HashSet<string>();

            using (var wait = new CancellationTokenSource(searchWaitTime))
            {
                await udp.SendAsync(request, request.Length, MulticastEndPoint);
                while (true)
                {
                    UdpReceiveResult received;
                    try
                    {
                        received = await udp.ReceiveAsync(wait.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }

                    var headers = ParseResponse(Encoding.UTF8.GetString(received.Buffer));
                    if (headers == null
                        || !headers.TryGetValue("LOCATION", out var location)
                        || !Uri.TryCreate(location, UriKind.Absolute, out var uri))
                        continue;

                    var key = headers.TryGetValue("USN", out var usn) ? usn : location;
                    if (seen.Add(key))
                        devices.Add(new DiscoveredSsdpDevice { DescriptionLocation = uri });
                }
            }

            return devices;
        }

        // Headers of an "HTTP/1.1 200" message, names upper-cased; null for anything else.
        private static Dictionary<string, string> ParseResponse(string message)
        {
            var lines = message.Split("\r\n");
            var status = lines[0].Split(' ');
            if (status.Length < 2 || !status[0].StartsWith("HTTP/", StringComparison.OrdinalIgnoreCase) || status[1] != "200")
                return null;

            var headers = new Dictionary<string, string>();
            foreach (var line in lines)
            {
                var colon = line.IndexOf(':');
                if (colon > 0)
                    headers[line.Substring(0, colon).Trim().ToUpperInvariant()] = line.Substring(colon + 1).Trim();
            }
            return headers;
        }

        public void Dispose()
        {
            udp.Dispose();
        }
    }

    /// <summary>A device that answered a search.</summary>
    public class DiscoveredSsdpDevice
    {
        /// <summary>The LOCATION of its description document.</summary>
        public Uri DescriptionLocation { get; set; }
    }
}
