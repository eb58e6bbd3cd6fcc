using System;
using DeviceKit.Port;

namespace DeviceKit.Discovery
{
    /// <summary>
	/// Delegate for detected event
	/// </summary>
    public delegate void DeviceDetectedEventHandler(object sender, DeviceDetectedEventArgs e);
}
