/*
 * Create picks the TCP or USB implementation for a PortType, or returns null for any other type,
 * and subclasses supply open, close, read, write and reset. Listing printers is optional: the base
 * answers NotSupported, and DeviceDiscovery reaches the protected method through the internal
 * static bridge.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DeviceKit.Common;

namespace DeviceKit.Port
{
    /// <summary>
    /// Base of the printer ports
    /// </summary>
    public abstract class Port
    {
        /// <summary>
        /// Matches four dotted parts, each from 0 to 255, so "192.168.1" fails because it has only
        /// three parts.
        /// </summary>
        protected static readonly Regex IP_ADDRESS_REGEX = new Regex(@"^((25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(25[0-5]|2[0-4]\d|1?\d?\d)$");

        protected const int TCP_CONNECT_TIMEOUT = 5000;

        protected const int MAX_READ_SIZE = 4096;

        /// <summary>
        /// Create a port for the port type
        /// </summary>
        public static Port Create(PortType portType)
        {
            switch (portType)
            {
                case PortType.Tcp:
                    return Tcp.TcpPort.Create();
                case PortType.Usb:
                    return Usb.UsbPort.CreateDefault();
                default:
                    return null;
            }
        }

        public abstract int Open(string address);

        public abstract int Open(DeviceInfo deviceInfo);

        public abstract void Close();

        public abstract int Read(out byte[] bytes, int timeout);

        public abstract int Write(byte[] bytes, int timeout);

        public abstract int Reset();

        /// <summary>
        /// Ports that don't override this are skipped by DeviceDiscovery, which moves on after any
        /// code other than Success.
        /// </summary>
        protected virtual int GetPrinters(ref List<DeviceInfo> printers)
        {
            return ErrorCode.NotSupported;
        }

        internal static int GetPrinters(Port port, ref List<DeviceInfo> printers)
        {
            return port.GetPrinters(ref printers);
        }
    }
}
