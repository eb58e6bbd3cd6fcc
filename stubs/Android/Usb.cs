// Stand-in for Android.Hardware.Usb (Android's USB host API can't be had here): only the
// members that UsbPort calls. The device is a stand-in too: its connection keeps what
// BulkTransfer sends out and returns the bytes it was given to read.
using System;
using System.Collections.Generic;
using Android.App;

namespace Android.Hardware.Usb
{
    public enum UsbAddressing
    {
        Out = 0,
        XferBulk = 2,
        In = 128,
    }

    public class UsbEndpoint
    {
        public UsbEndpoint(UsbAddressing type, UsbAddressing direction)
        {
            Type = type;
            Direction = direction;
        }

        public UsbAddressing Type { get; }

        public UsbAddressing Direction { get; }
    }

    public class UsbInterface
    {
        private readonly List<UsbEndpoint> endpoints;

        public UsbInterface(params UsbEndpoint[] endpoints)
        {
            this.endpoints = new List<UsbEndpoint>(endpoints);
        }

        public int EndpointCount => endpoints.Count;

        public UsbEndpoint GetEndpoint(int index) => endpoints[index];
    }

    public class UsbDevice
    {
        private readonly UsbInterface usbInterface;

        public UsbDevice(string deviceName, int vendorId, int productId, string productName, UsbInterface usbInterface)
        {
            DeviceName = deviceName;
            VendorId = vendorId;
            ProductId = productId;
            ProductName = productName;
            this.usbInterface = usbInterface;
        }

        public string DeviceName { get; }

        public int VendorId { get; }

        public int ProductId { get; }

        public string ProductName { get; }

        public UsbInterface GetInterface(int index) => usbInterface;

        /// <summary>Bytes that the device sent out, in the chunks of each bulk transfer</summary>
        public List<byte[]> Received { get; } = new List<byte[]>();

        /// <summary>Bytes that the device answers to the next reads</summary>
        public Queue<byte> Reply { get; } = new Queue<byte>();

        /// <summary>Control transfers that the device was sent (request type, request)</summary>
        public List<(int RequestType, int Request)> ControlRequests { get; } = new List<(int, int)>();
    }

    public class UsbDeviceConnection
    {
        private readonly UsbDevice device;
        private bool claimed;

        internal UsbDeviceConnection(UsbDevice device)
        {
            this.device = device;
        }

        /// <summary>
        /// Always succeeds in this stub, unlike Android, where claiming an interface can fail and
        /// return false.
        /// </summary>
        public bool ClaimInterface(UsbInterface usbInterface, bool force)
        {
            claimed = true;
            return true;
        }

        public bool ReleaseInterface(UsbInterface usbInterface)
        {
            claimed = false;
            return true;
        }

        public bool IsClosed { get; private set; }

        public int BulkTransfer(UsbEndpoint endpoint, byte[] buffer, int length, int timeout)
        {
            if (IsClosed || !claimed) return -1;
            lock (device)
            {
                // The timeout is ignored here: an In transfer returns at once with the queued
                // bytes, 0 if none, whereas Android waits up to the timeout and returns -1 if
                // nothing arrives.
                if (endpoint.Direction == UsbAddressing.In)
                {
                    int count = 0;
                    while (count < length && device.Reply.Count > 0) buffer[count++] = device.Reply.Dequeue();
                    return count;
                }
                byte[] chunk = new byte[length];
                Array.Copy(buffer, chunk, length);
                device.Received.Add(chunk);
                return length;
            }
        }

        public int ControlTransfer(UsbAddressing requestType, int request, int value, int index, byte[] buffer, int length, int timeout)
        {
            if (IsClosed) return -1;
            lock (device) device.ControlRequests.Add(((int)requestType, request));
            return length;
        }

        public void Close()
        {
            IsClosed = true;
        }
    }

    public class UsbManager
    {
        private readonly HashSet<UsbDevice> permitted = new HashSet<UsbDevice>();

        /// <summary>Name of the intent's extra that tells whether permission was granted</summary>
        public static string ExtraPermissionGranted { get; set; }

        public IDictionary<string, UsbDevice> DeviceList { get; } = new Dictionary<string, UsbDevice>();

        /// <summary>What the user answers to a permission request</summary>
        public bool GrantPermission { get; set; } = true;

        public void Attach(UsbDevice device)
        {
            DeviceList[device.DeviceName] = device;
        }

        public bool HasPermission(UsbDevice device) => permitted.Contains(device);

        /// <summary>
        /// Answers at once from GrantPermission and sends the intent before returning, whereas
        /// Android asks the user and delivers the answer later.
        /// </summary>
        public void RequestPermission(UsbDevice device, PendingIntent pendingIntent)
        {
            if (GrantPermission) permitted.Add(device);
            pendingIntent.Intent.PutExtra(ExtraPermissionGranted, GrantPermission);
            pendingIntent.Send();
        }

        public UsbDeviceConnection OpenDevice(UsbDevice device)
        {
            if (!permitted.Contains(device)) throw new Java.Lang.SecurityException("User has not given permission to device " + device.DeviceName);
            return DeviceList.ContainsKey(device.DeviceName) ? new UsbDeviceConnection(device) : null;
        }
    }
}
