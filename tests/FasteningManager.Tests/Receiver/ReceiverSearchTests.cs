using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace FasteningManager.Tests.Receiver
{
    /// <summary>
    /// The receiver search of RecvSettingService (LiveReceiverRepository, UpnpController) finds
    /// the stand-in receiver. SSDP runs only inside a network namespace the test makes: run
    /// normally, the test starts itself again under `unshare` (new network and mount namespaces, a
    /// veth pair fm0/fm1 on 192.0.2.1/.2; the trust store is a private copy there, so make-cert.sh
    /// makes and trusts a certificate for 192.0.2.2 for that run only), and only that inner run
    /// starts the stand-in with --ssdp on 192.0.2.2 and searches. Needs root.
    /// </summary>
    public class ReceiverSearchTests
    {
        private const string OuterNetnsVariable = "FM_TEST_OUTER_NETNS";
        private const string TempVariable = "FM_TEST_NETNS_TEMP";
        private const string DeviceIp = "192.0.2.2";

        [Fact]
        public async Task Search_ListsTheStandInReceiver_WhichThenRegistersAtTheFoundAddress()
        {
            var outerNetns = Environment.GetEnvironmentVariable(OuterNetnsVariable);
            if (outerNetns == null)
            {
                RunInNewNetworkNamespace();
                return;
            }
            // Never search from the namespace the run was started in.
            Assert.NotEqual(outerNetns, CurrentNetns());

            var receiver = ReceiverFixture.Start(DeviceIp, Path.Combine(Environment.GetEnvironmentVariable(TempVariable), "recv"), "--ssdp", DeviceIp);
            try
            {
                using var p = new ProgramServices();
                await p.RecvSetting.SearchLiveReceiversAsync(x => { });

                Assert.NotEmpty(p.RecvSetting.LiveReceiverList);
                var data = ReceiverFixture.Data;
                Assert.All(p.RecvSetting.LiveReceiverList, r => Assert.Equal(((string)data["QualifierName"], (string)data["ModelNumber"], (string)data["SerialNumber"], IPAddress.Parse(DeviceIp)),
                    (r.RecvName, r.ModelName, r.Serial, r.IpAddr)));

                // As the receiver manager adds a found receiver: the operator gives the account.
                var found = p.RecvSetting.LiveReceiverList[0];
                found.UserId = (string)data["UserId"];
                Assert.True(await p.RecvSetting.RegisterLocalReceiver(1, found, (string)data["Password"]));
            }
            finally
            {
                receiver.Kill(true);
                receiver.WaitForExit();
            }
        }

        private static void RunInNewNetworkNamespace()
        {
            var temp = Directory.CreateTempSubdirectory().FullName;
            var setup = "mount -t sysfs sysfs /sys && ip link set lo up"
                      + " && ip link add fm0 type veth peer name fm1"
                      + " && ip addr add 192.0.2.1/24 dev fm0 && ip addr add 192.0.2.2/24 dev fm1"
                      // fm1 must take fm0's packets, whose source address is local too.
                      + " && echo 1 > /proc/sys/net/ipv4/conf/fm1/accept_local"
                      + " && ip link set fm0 up && ip link set fm1 up"
                      // Private copies of the trust store, so the CA make-cert.sh trusts stays in this run.
                      + " && mkdir \"$2/certs\" \"$2/local\" && cp -a /etc/ssl/certs/. \"$2/certs\" && cp -a /usr/local/share/ca-certificates/. \"$2/local\""
                      + " && mount --bind \"$2/certs\" /etc/ssl/certs && mount --bind \"$2/local\" /usr/local/share/ca-certificates"
                      + " && bash \"$3\" \"$2/recv\" 192.0.2.2 >/dev/null"
                      + " && exec dotnet test \"$0\" --filter \"$1\"";
            var psi = new ProcessStartInfo("unshare")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            foreach (var arg in new[] { "--net", "--mount", "--propagation", "private", "sh", "-c", setup,
                typeof(ReceiverSearchTests).Assembly.Location,
                $"FullyQualifiedName={typeof(ReceiverSearchTests).FullName}.{nameof(Search_ListsTheStandInReceiver_WhichThenRegistersAtTheFoundAddress)}",
                temp, Path.Combine(ReceiverFixture.Root, "stubs", "Receiver", "make-cert.sh") })
            {
                psi.ArgumentList.Add(arg);
            }
            psi.Environment[OuterNetnsVariable] = CurrentNetns();
            psi.Environment[TempVariable] = temp;

            try
            {
                using var child = Process.Start(psi);
                var stdout = child.StandardOutput.ReadToEndAsync();
                var stderr = child.StandardError.ReadToEndAsync();
                if (!child.WaitForExit(240_000))
                {
                    child.Kill(true);
                }
                child.WaitForExit();
                Assert.True(child.ExitCode == 0 && stdout.Result.Contains("Passed!"),
                    $"run inside the namespace failed ({child.ExitCode}):\n{stdout.Result}\n{stderr.Result}");
            }
            finally
            {
                Directory.Delete(temp, true);
            }
        }

        private static string CurrentNetns() => new FileInfo("/proc/self/ns/net").LinkTarget;
    }
}
