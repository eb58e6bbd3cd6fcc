/*
 * Runs a TCP port session and then a USB discovery and port session, printing the return value of
 * each call to the console. RunTcp opens a Port to a local TcpPrinter, writes, reads, resets and
 * closes it, then prints what the printer received and how Open answers a malformed address.
 * RunUsb registers a UsbManager on the application context, attaches three devices to it, and
 * waits until discovery stops running. It then opens a USB Port on the first device that discovery
 * reported and repeats the write, read, reset and close steps.
 */
using System;
using System.Threading;
using Android.Hardware.Usb;
using DeviceKit.Common;
using DeviceKit.Discovery;
using DeviceKit.Port;
using Printer;

namespace DeviceKitExample
{
    /// <summary>
    /// Drives the TCP port against the loopback printer stand-in, then the USB port and
    /// discovery against the USB host stand-in.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            RunTcp();
            RunUsb();
        }

        private static void RunTcp()
        {
            // Reply is set before any port call, so the Read below has bytes to expect, and the
            // using block disposes the printer only after the last Open attempt.
            using (TcpPrinter printer = new TcpPrinter { Reply = new byte[] { 0x10, 0x20, 0x30 } })
            {
                Port port = Port.Create(PortType.Tcp);
                Console.WriteLine($"TCP Open: {port.Open("127.0.0.1")}");
                Console.WriteLine($"TCP Write: {port.Write(new byte[] { 0x1b, 0x40, 0x41 }, 1000)}");
                // A failed Read can leave reply null, and BitConverter.ToString throws on null, so
                // an empty array is printed in its place.
                Console.WriteLine($"TCP Read: {port.Read(out byte[] reply, 3000)} [{BitConverter.ToString(reply ?? new byte[0])}]");
                Console.WriteLine($"TCP Reset: {port.Reset()} (notifies sent: {printer.ResetCount})");
                port.Close();
                Console.WriteLine($"TCP printer received: [{BitConverter.ToString(printer.Received)}]");
                // The address has three parts and an octet above 255, so it is no valid IPv4
                // address; a fresh port is used because the first one is already closed.
                Console.WriteLine($"TCP Open invalid address: {Port.Create(PortType.Tcp).Open("300.1.2")}");
            }
        }

        private static void RunUsb()
        {
            UsbManager usbManager = new UsbManager();
            UsbManager.ExtraPermissionGranted = StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(278);
            // The port and discovery code are given no manager, so registering it as a system
            // service on the application context is how they can reach the attached devices.
            Android.App.Application.Context.AddSystemService(StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(196), usbManager);
            UsbDevice first = NewDevice("/dev/bus/usb/001/002", 1561, (int)ProductID.MP_B20, "MP-B20");
            usbManager.Attach(first);
            usbManager.Attach(NewDevice("/dev/bus/usb/001/003", 1561, (int)ProductID.RP_E10, "RP-E10"));
            // This device has another vendor and product ID than the two before it, so the
            // DeviceDetected output shows whether discovery reports it too.
            usbManager.Attach(NewDevice("/dev/bus/usb/001/004", 0x046d, 0xc077, "Mouse"));

            DeviceDiscovery discovery = new DeviceDiscovery();
            DeviceInfo found = null;
            discovery.DeviceDetected += (sender, e) =>
            {
                Console.WriteLine($"USB detected: {e.DeviceInfo.Name} {e.DeviceInfo.ProductID} {e.DeviceInfo.Address}");
                // Only the first detected device is kept; later detections leave found unchanged,
                // and it stays null if nothing is detected.
                found = found ?? e.DeviceInfo;
            };
            Console.WriteLine($"USB discovery Start: {discovery.Start(DiscoveryTarget.Usb)}");
            while (discovery.Status == DiscoveryStatus.Running) Thread.Sleep(10);
            Console.WriteLine($"USB discovery: {discovery.Status}");

            Port port = Port.Create(PortType.Usb);
            Console.WriteLine($"USB Open: {port.Open(found)}");
            // Interpolation holes are evaluated left to right, so Write has finished before
            // first.Received is read, and the chunk lengths show how the 40000 bytes were split.
            Console.WriteLine($"USB Write 40000 bytes: {port.Write(new byte[40000], 1000)} (chunks: {string.Join(", ", first.Received.ConvertAll(chunk => chunk.Length))})");
            // The reply bytes are queued on the device before Read, so Read has data waiting.
            foreach (byte b in new byte[] { 0x01, 0x02, 0x03 }) first.Reply.Enqueue(b);
            Console.WriteLine($"USB Read: {port.Read(out byte[] reply, 1000)} [{BitConverter.ToString(reply ?? new byte[0])}]");
            Console.WriteLine($"USB Reset: {port.Reset()}");
            port.Close();
            // No attached device has this path, so the Open result shows how a missing address is
            // handled.
            Console.WriteLine($"USB Open missing address: {Port.Create(PortType.Usb).Open("/dev/bus/usb/009/009")}");
        }

        /// <summary>
        /// Each device gets one interface with a bulk IN and a bulk OUT endpoint.
        /// </summary>
        private static UsbDevice NewDevice(string name, int vendorId, int productId, string productName)
        {
            return new UsbDevice(name, vendorId, productId, productName,
                new UsbInterface(new UsbEndpoint(UsbAddressing.XferBulk, UsbAddressing.In), new UsbEndpoint(UsbAddressing.XferBulk, UsbAddressing.Out)));
        }
    }
}
