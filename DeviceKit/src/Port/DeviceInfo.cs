/*
 * Immutable record of a printer found during discovery, from which a port can be opened directly;
 * in the tests Address holds an IP address or a USB device path.
 */
using DeviceKit.Common;

namespace DeviceKit.Port
{
    /// <summary>
    /// Detected device
    /// </summary>
    public class DeviceInfo
    {
        public DeviceInfo(PortType portType, ProductID productID, string name, string address)
        {
            PortType = portType;
            ProductID = productID;
            Name = name;
            Address = address;
        }

        public PortType PortType { get; }

        public ProductID ProductID { get; }

        public string Name { get; }

        public string Address { get; }
    }
}
