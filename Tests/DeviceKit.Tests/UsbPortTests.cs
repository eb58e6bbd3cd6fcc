/*
 * Drives the USB port and USB discovery against fake Android USB classes. Each test starts from a
 * fresh context holding a fake UsbManager with three attached devices: two from vendor 1561, which
 * discovery and Open accept, and one from vendor 0x046d, which they turn away. The tests cover
 * chunked bulk writes, reads, the reset control request, permission and service failures, detach
 * broadcasts, and cancelling discovery from inside its event.
 */
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Hardware.Usb;
using DeviceKit.Common;
using DeviceKit.Discovery;
using DeviceKit.Port;
using DeviceKit.Port.Usb;
using Xunit;

namespace DeviceKit.Tests
{
    public class UsbPortTests
    {
        private readonly UsbManager usbManager = new UsbManager();
        /// <summary>
        /// The fake device records writes and control requests, and the tests queue reply bytes on
        /// it.
        /// </summary>
        private readonly UsbDevice printer = NewDevice("/dev/bus/usb/001/002", 1561, (int)ProductID.MP_B20);

        public UsbPortTests()
        {
            Android.App.Application.Context = new Context();
            // The permission extra key and the USB service name both come from StringLookup;
            // without the service in the context, Open answers AccessDenied.
            UsbManager.ExtraPermissionGranted = StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(278);
            Android.App.Application.Context.AddSystemService(StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(196), usbManager);
            usbManager.Attach(printer);
            usbManager.Attach(NewDevice("/dev/bus/usb/001/003", 1561, (int)ProductID.RP_E10));
            usbManager.Attach(NewDevice("/dev/bus/usb/001/004", 0x046d, (int)ProductID.MP_B30));
        }

        private static UsbDevice NewDevice(string name, int vendorId, int productId)
        {
            // Every fake device has one interface with a bulk IN endpoint and a bulk OUT endpoint.
            return new UsbDevice(name, vendorId, productId, "device",
                new UsbInterface(new UsbEndpoint(UsbAddressing.XferBulk, UsbAddressing.In), new UsbEndpoint(UsbAddressing.XferBulk, UsbAddressing.Out)));
        }

        /// <summary>
        /// Subclass that exposes the protected GetPrinters so its list can be checked directly.
        /// </summary>
        private class ListingPort : UsbPort
        {
            public ListingPort() : base(Android.App.Application.Context) { }

            public List<DeviceInfo> List()
            {
                // Starts as null because GetPrinters replaces the list through the ref parameter.
                List<DeviceInfo> printers = null;
                GetPrinters(ref printers);
                return printers;
            }
        }

        /// <summary>
        /// Runs a discovery to its end by polling Status every 10 ms, and fails the test unless the
        /// search finished rather than being canceled.
        /// </summary>
        private static List<DeviceInfo> Discover(DiscoveryTarget target)
        {
            List<DeviceInfo> found = new List<DeviceInfo>();
            DeviceDiscovery discovery = new DeviceDiscovery();
            discovery.DeviceDetected += (sender, e) => found.Add(e.DeviceInfo);
            discovery.Start(target);
            while (discovery.Status == DiscoveryStatus.Running) Thread.Sleep(10);
            Assert.Equal(DiscoveryStatus.Finished, discovery.Status);
            return found;
        }

        [Fact]
        public void Discovered_printer_opens_writes_reads_and_resets()
        {
            List<DeviceInfo> found = Discover(DiscoveryTarget.All);
            // Only the two vendor-1561 devices are found, in the order they were attached.
            Assert.Equal(new[] { "/dev/bus/usb/001/002", "/dev/bus/usb/001/003" }, found.ConvertAll(info => info.Address));
            Assert.Equal(ProductID.MP_B20, found[0].ProductID);
            ListingPort listing = new ListingPort();
            listing.List();
            // Listing twice still gives two entries, so the list does not build up across calls.
            Assert.Equal(2, listing.List().Count);

            Port.Port port = Port.Port.Create(PortType.Usb);
            Assert.Equal(ErrorCode.Success, port.Open(found[0]));
            Assert.Equal(ErrorCode.Success, port.Write(new byte[40000], 1000));
            // Writes go out in chunks of at most 16384 bytes: 40000 = 16384 + 16384 + 7232.
            Assert.Equal(new[] { 16384, 16384, 7232 }, printer.Received.ConvertAll(chunk => chunk.Length));
            printer.Reply.Enqueue(0x42);
            Assert.Equal(1, port.Read(out byte[] reply, 1000));
            Assert.Equal(new byte[] { 0x42 }, reply);
            Assert.Equal(ErrorCode.Success, port.Reset());
            // Reset first sends the control request (0x21, 2) to the device.
            Assert.Equal((0x21, 2), printer.ControlRequests[0]);
            port.Close();
            Assert.Equal(ErrorCode.PortNotOpened, port.Write(new byte[1], 1000));
        }

        [Fact]
        public void Open_fails_without_address_device_or_usb_service()
        {
            Assert.Equal(ErrorCode.InvalidParameter, Port.Port.Create(PortType.Usb).Open(""));
            // A path with no attached device and a device from the other vendor both give
            // PortNotOpened.
            Assert.Equal(ErrorCode.PortNotOpened, Port.Port.Create(PortType.Usb).Open("/dev/bus/usb/009/009"));
            Assert.Equal(ErrorCode.PortNotOpened, Port.Port.Create(PortType.Usb).Open("/dev/bus/usb/001/004"));
            // A fresh context without the USB service makes Open answer AccessDenied, and
            // discovery finds nothing but still finishes.
            Android.App.Application.Context = new Context();
            Assert.Equal(ErrorCode.AccessDenied, Port.Port.Create(PortType.Usb).Open("/dev/bus/usb/001/002"));
            Assert.Empty(Discover(DiscoveryTarget.Usb));
        }

        [Fact]
        public void Open_is_denied_when_permission_is_refused()
        {
            usbManager.GrantPermission = false;
            Assert.Equal(ErrorCode.AccessDenied, Port.Port.Create(PortType.Usb).Open("/dev/bus/usb/001/002"));
        }

        [Fact]
        public void Read_write_and_reset_need_an_open_port()
        {
            Port.Port port = Port.Port.Create(PortType.Usb);
            // A null buffer is rejected before the open state is checked.
            Assert.Equal(ErrorCode.InvalidParameter, port.Write(null, 1000));
            Assert.Equal(ErrorCode.PortNotOpened, port.Write(new byte[1], 1000));
            Assert.Equal(ErrorCode.PortNotOpened, port.Read(out _, 1000));
            Assert.Equal(ErrorCode.PortNotOpened, port.Reset());
            port.Open("/dev/bus/usb/001/002");
            // Once the port is open, a read with no queued reply times out and returns an empty
            // array.
            Assert.Equal(ErrorCode.Timedout, port.Read(out byte[] reply, 300));
            Assert.Empty(reply);
        }

        [Fact]
        public void Detach_broadcast_closes_the_port()
        {
            UsbPort port = (UsbPort)Port.Port.Create(PortType.Usb);
            Assert.Equal(ErrorCode.Success, port.Open("/dev/bus/usb/001/002"));
            // Calling the detach receiver directly closes the port, and the port can be opened
            // again afterwards.
            port._deviceDetachedReceiver.OnReceive(Android.App.Application.Context, new Intent(StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(98)));
            Assert.Equal(ErrorCode.PortNotOpened, port.Write(new byte[1], 1000));
            Assert.Equal(ErrorCode.Success, port.Open("/dev/bus/usb/001/002"));
            // The receiver also gets detach broadcasts sent through the context, so it is
            // registered when the port opens.
            Android.App.Application.Context.SendBroadcast(new Intent(StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(98)));
            Assert.Equal(ErrorCode.PortNotOpened, port.Write(new byte[1], 1000));
        }

        [Fact]
        public void Discovery_cancel_stops_detection_and_restart_while_running_is_refused()
        {
            List<DeviceInfo> found = new List<DeviceInfo>();
            DeviceDiscovery discovery = new DeviceDiscovery();
            int restart = 0;
            // The handler tries to restart while the search is still Running and then cancels it,
            // so Search stops before the next device.
            discovery.DeviceDetected += (sender, e) =>
            {
                found.Add(e.DeviceInfo);
                restart = discovery.Start(DiscoveryTarget.Usb);
                discovery.Cancel();
            };
            discovery.Start(DiscoveryTarget.Usb);
            while (discovery.Status == DiscoveryStatus.Running) Thread.Sleep(10);
            // Search does not overwrite Canceled with Finished.
            Assert.Equal(DiscoveryStatus.Canceled, discovery.Status);
            Assert.Single(found);
            Assert.Equal(ErrorCode.AlreadyStarted, restart);
        }
    }
}
