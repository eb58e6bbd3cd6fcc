/*
 * Runs a one-shot background search over the port types chosen in a DiscoveryTarget, raising
 * DeviceDetected for each printer a port lists. Status moves from Running to Finished, or to
 * Canceled when Cancel comes first. A new Start is refused only while Running, and events arrive
 * on a thread-pool thread.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DeviceKit.Common;
using DeviceKit.Port;

namespace DeviceKit.Discovery
{
    /// <summary>
    /// Searches the devices of a discovery target
    /// </summary>
    public class DeviceDiscovery
    {
        /// <summary>
        /// Only these two targets are searched, and any other flag in the target is ignored.
        /// </summary>
        private static readonly Dictionary<DiscoveryTarget, PortType> portTypes = new Dictionary<DiscoveryTarget, PortType>
        {
            { DiscoveryTarget.Tcp, PortType.Tcp },
            { DiscoveryTarget.Usb, PortType.Usb },
        };

        public event DeviceDetectedEventHandler DeviceDetected;

        public DiscoveryStatus Status { get; private set; } = DiscoveryStatus.None;

        public int Start(DiscoveryTarget target)
        {
            if (Status == DiscoveryStatus.Running) return ErrorCode.AlreadyStarted;
            Status = DiscoveryStatus.Running;
            Task.Run(() => Search(target));
            return ErrorCode.Success;
        }

        public void Cancel()
        {
            if (Status == DiscoveryStatus.Running) Status = DiscoveryStatus.Canceled;
        }

        private void Search(DiscoveryTarget target)
        {
            foreach (KeyValuePair<DiscoveryTarget, PortType> portType in portTypes)
            {
                if (!target.HasFlag(portType.Key)) continue;
                List<DeviceInfo> printers = new List<DeviceInfo>();
                if (Port.Port.GetPrinters(Port.Port.Create(portType.Value), ref printers) != ErrorCode.Success) continue;
                foreach (DeviceInfo printer in printers)
                {
                    // This is checked before each event, so a Cancel made inside a handler stops
                    // the remaining events.
                    if (Status != DiscoveryStatus.Running) return;
                    DeviceDetected?.Invoke(this, new DeviceDetectedEventArgs(printer));
                }
            }
            // Status stays Canceled if Cancel came in during the search.
            if (Status == DiscoveryStatus.Running) Status = DiscoveryStatus.Finished;
        }
    }
}
