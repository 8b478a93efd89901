using System;
using System.Threading.Tasks;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Upnp;

namespace FasteningManager.Repositories
{
    /// <summary>
    /// Finds receivers on the network through the SSDP search of UpnpController and reports each
    /// device description as a LiveReceiverInfo.
    /// </summary>
    public class LiveReceiverRepository : ILiveReceiverRepository
    {
        public TimeSpan? Timeout { get; set; }

        public event EventHandler<LiveReceiverInfo> ReceiverFound;

        public async Task StartSearchAsync(IProgress<int> progress)
        {
            var upnp = new UpnpController();
            // Without a timeout the controller keeps its own default.
            if (Timeout.HasValue) upnp.Timeout = Timeout.Value;
            upnp.GotDdd += (s, ddd) => ReceiverFound?.Invoke(this, new LiveReceiverInfo
            {
                RecvName = ddd.FriendlyName,
                ModelName = ddd.ModelNumber,
                Serial = ddd.SerialNumber,
                IpAddr = ddd.ReceiverIp,
            });
            await upnp.SearchDevice(progress);
        }
    }
}
