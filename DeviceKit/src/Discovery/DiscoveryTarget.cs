using System;

namespace DeviceKit.Discovery
{
    /// <summary>
	/// target for search device.
	/// </summary>
    [Flags]
    public enum DiscoveryTarget
    {
        /// <summary>
        /// Bluetooth
        /// </summary>
        Bluetooth = 0x1,

        /// <summary>
        /// BluetoothLE
        /// </summary>
        BluetoothLE = 0x2,

        /// <summary>
        /// TCP
        /// </summary>
        Tcp = 0x4,

        /// <summary>
        /// USB
        /// </summary>
        Usb = 0x8,

        /// <summary>
        /// Serial (RS-232C)
        /// </summary>
        Serial = 0x10,

        /// <summary>
        /// All of connection supported device
        /// </summary>
        All = 0x1F
    }
}
