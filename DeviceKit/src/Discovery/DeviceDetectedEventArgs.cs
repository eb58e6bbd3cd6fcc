using System;
using DeviceKit.Port;

namespace DeviceKit.Discovery
{
    /// <summary>
    /// Argument of the detected event
    /// </summary>
    public class DeviceDetectedEventArgs : EventArgs
    {
        public DeviceDetectedEventArgs(DeviceInfo deviceInfo)
        {
            DeviceInfo = deviceInfo;
        }

        public DeviceInfo DeviceInfo { get; }
    }
}
