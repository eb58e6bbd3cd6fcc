using System;

namespace DeviceKit.Port
{
    /// <summary>
	/// Port Type
	/// </summary>
    public enum PortType
    {
        /// <summary>
        /// Unknown the port type
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Bluetooth
        /// </summary>
        Bluetooth,

        /// <summary>
        /// BluetootLE
        /// </summary>
        BluetoothLE,

        /// <summary>
        /// TCP
        /// </summary>
        Tcp,

        /// <summary>
        /// USB Bulk transfer
        /// </summary>
        Usb,

        /// <summary>
        /// Serial port (RS-232C)
        /// </summary>
        Serial,
    }
}
