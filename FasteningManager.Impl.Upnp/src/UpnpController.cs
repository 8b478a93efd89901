/*
 * Finds devices on the local network that answer an SSDP search for one fixed service type, and
 * passes each one's parsed description to GotDdd subscribers. SearchDevice walks the adapters that
 * are up, skipping loopback, tunnel and any whose name contains vEthernet, and searches from each
 * one's first IPv4 address. Each adapter's search is awaited before the next begins.
 */
using Rssdp;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace FasteningManager.Impl.Upnp {
    public class UpnpController {

        private IProgress<int> progress;

        public event EventHandler<DddContext> GotDdd;

        public string DeviceId { get; set; }
        /// <summary>
        /// Passed to SearchAsync as the search window for each adapter.
        /// </summary>
        public TimeSpan Timeout { get; set; }

        public UpnpController() {
            DeviceId = "upnp:rootdevice";
            Timeout  = new TimeSpan(0, 0, 20); // 20sec
        }

        public async Task SearchDevice(IProgress<int> progress) {

            this.progress = progress;

            try {
                var nics = NetworkInterface.GetAllNetworkInterfaces();

                // This is the only progress value SearchDevice reports.
                progress.Report(1);

                foreach (var nic in nics.Where(x => x.OperationalStatus == OperationalStatus.Up)
                                        .Where(x => x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                                        .Where(x => x.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                                        .Where(x => !x.Name.Contains("vEthernet"))) {
                    // An adapter with no IPv4 address makes FirstOrDefault return null, so
                    // that adapter is skipped and the search goes on.
                    var ip = nic.GetIPProperties().UnicastAddresses.Cast<UnicastIPAddressInformation>().FirstOrDefault(x => x.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)?.Address;
                    if (ip == null) continue;

                    // Binding the locator to the adapter's own address sends the search through
                    // that adapter, and disposing it ends that search before the next adapter.
                    using (var deviceLocator = new SsdpDeviceLocator(ip.ToString())) {
                        foreach (var x in await deviceLocator.SearchAsync("urn:lorvolin-com:service:p00PTQualifier:1", Timeout)) {
                            try {
                                // A description that fails to download or parse is dropped here,
                                // so one bad device does not stop the other responses or adapters.
                                GotDdd?.Invoke(this, await DddContext.GetDdd(x.DescriptionLocation));
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            catch (Exception) {
                throw;
            }
        }
    }
}
