using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using FasteningManager.Impl.Upnp;
using Xunit;

namespace FasteningManager.Tests.Discovery
{
    /// <summary>
    /// SSDP discovery through UpnpController. SSDP is only ever sent inside a network namespace
    /// that the test makes: run normally, the test starts itself again under `unshare` (new
    /// network and mount namespaces, a veth pair fm0/fm1 on 192.0.2.1/.2), and only that inner
    /// run, whose namespace differs from the outer one, searches. Needs root (or CAP_SYS_ADMIN
    /// and CAP_NET_ADMIN); without it the test fails.
    /// </summary>
    public class UpnpControllerTests
    {
        private const string OuterNetnsVariable = "FM_TEST_OUTER_NETNS";
        private const string SearchTarget = "urn:lorvolin-com:service:p00PTQualifier:1";
        private static readonly IPAddress DeviceIp = IPAddress.Parse("192.0.2.2");

        [Fact]
        public async Task SearchDevice_ReportsTheAnsweringDeviceFromEachAdapter()
        {
            var outerNetns = Environment.GetEnvironmentVariable(OuterNetnsVariable);
            if (outerNetns == null)
            {
                RunInNewNetworkNamespace();
                return;
            }
            // Never search from the namespace the run was started in.
            Assert.NotEqual(outerNetns, CurrentNetns());

            using var http = new TcpListener(DeviceIp, 0);
            http.Start();
            var location = $"http://{DeviceIp}:{((IPEndPoint)http.LocalEndpoint).Port}/description.xml";
            _ = ServeDescription(http);

            using var ssdp = new UdpClient();
            ssdp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            ssdp.Client.Bind(new IPEndPoint(IPAddress.Any, 1900));
            ssdp.JoinMulticastGroup(IPAddress.Parse("239.255.255.250"), DeviceIp);
            _ = AnswerSearches(ssdp, location);

            var controller = new UpnpController { Timeout = TimeSpan.FromSeconds(2) };
            var found = new List<DddContext>();
            controller.GotDdd += (s, ddd) => found.Add(ddd);

            await controller.SearchDevice(new Progress<int>());

            // fm0 and fm1 are searched in turn and each search reports the device once.
            Assert.Equal(2, found.Count);
            Assert.All(found, ddd =>
            {
                Assert.Equal("urn:lorvolin-com:device:p00PTQualifier:1", ddd.DeviceType);
                Assert.Equal("Test Maker", ddd.Manufacture);
                Assert.Equal("Receiver A", ddd.FriendlyName);
                Assert.Equal("MODEL-7", ddd.ModelNumber);
                Assert.Equal("SN0042", ddd.SerialNumber);
                Assert.Equal(SearchTarget, ddd.ServiceType);
                Assert.Equal("urn:lorvolin-com:serviceId:p00PTQualifier", ddd.ServiceId);
                Assert.Equal(DeviceIp, ddd.ReceiverIp);
            });
        }

        private static void RunInNewNetworkNamespace()
        {
            var setup = "mount -t sysfs sysfs /sys && ip link set lo up"
                      + " && ip link add fm0 type veth peer name fm1"
                      + " && ip addr add 192.0.2.1/24 dev fm0 && ip addr add 192.0.2.2/24 dev fm1"
                      // fm1 must take fm0's packets, whose source address is local too.
                      + " && echo 1 > /proc/sys/net/ipv4/conf/fm1/accept_local"
                      + " && ip link set fm0 up && ip link set fm1 up"
                      + " && exec dotnet test \"$0\" --filter \"$1\"";
            var psi = new ProcessStartInfo("unshare")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            foreach (var arg in new[] { "--net", "--mount", "--propagation", "private", "sh", "-c", setup,
                typeof(UpnpControllerTests).Assembly.Location,
                $"FullyQualifiedName={typeof(UpnpControllerTests).FullName}.{nameof(SearchDevice_ReportsTheAnsweringDeviceFromEachAdapter)}" })
            {
                psi.ArgumentList.Add(arg);
            }
            psi.Environment[OuterNetnsVariable] = CurrentNetns();

            using var child = Process.Start(psi);
            var stdout = child.StandardOutput.ReadToEndAsync();
            var stderr = child.StandardError.ReadToEndAsync();
            if (!child.WaitForExit(180_000))
            {
                child.Kill(true);
            }
            child.WaitForExit();
            Assert.True(child.ExitCode == 0 && stdout.Result.Contains("Passed!"),
                $"run inside the namespace failed ({child.ExitCode}):\n{stdout.Result}\n{stderr.Result}");
        }

        private static string CurrentNetns() => new FileInfo("/proc/self/ns/net").LinkTarget;

        // The device's side of SSDP: a unicast 200 answer to each M-SEARCH for the receivers' target.
        private static async Task AnswerSearches(UdpClient ssdp, string location)
        {
            while (true)
            {
                var request = await ssdp.ReceiveAsync();
                var text = Encoding.ASCII.GetString(request.Buffer);
                if (!text.StartsWith("M-SEARCH * HTTP/1.1") || !text.Contains($"\r\nST: {SearchTarget}\r\n"))
                    continue;

                var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\n"
                    + "CACHE-CONTROL: max-age=1800\r\nEXT:\r\n"
                    + $"LOCATION: {location}\r\n"
                    + $"ST: {SearchTarget}\r\n"
                    + $"USN: uuid:0d1e2f30-0000-4000-8000-000000000042::{SearchTarget}\r\n\r\n");
                await ssdp.SendAsync(answer, answer.Length, request.RemoteEndPoint);
            }
        }

        private static async Task ServeDescription(TcpListener http)
        {
            var body = Encoding.UTF8.GetBytes(
                "<?xml version=\"1.0\"?>"
                + "<root xmlns=\"urn:schemas-upnp-org:device-1-0\"><specVersion><major>1</major><minor>0</minor></specVersion>"
                + "<device><deviceType>urn:lorvolin-com:device:p00PTQualifier:1</deviceType>"
                + "<friendlyName>Receiver A</friendlyName><manufacturer>Test Maker</manufacturer>"
                + "<modelNumber>MODEL-7</modelNumber><serialNumber>SN0042</serialNumber>"
                + $"<serviceList><service><serviceType>{SearchTarget}</serviceType>"
                + "<serviceId>urn:lorvolin-com:serviceId:p00PTQualifier</serviceId></service></serviceList>"
                + "</device></root>");
            while (true)
            {
                using var client = await http.AcceptTcpClientAsync();
                using var stream = client.GetStream();
                using var reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }

                var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\n"
                    + $"Content-Length: {body.Length}\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head);
                await stream.WriteAsync(body);
            }
        }
    }
}
