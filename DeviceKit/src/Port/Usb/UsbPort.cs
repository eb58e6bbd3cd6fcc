/*
 * Gives Android USB access to printers from one vendor ID whose product ID is listed in the
 * ProductID enum: GetUsbDevices filters the attached devices and prepares the UsbManager and
 * permission PendingIntent, GetPrinters turns matches into DeviceInfo entries, and Open picks one
 * by device name. Open registers a BroadcastReceiver, asks for permission if needed and blocks
 * while the receiver updates shared static flags, then claims interface 0 and keeps its bulk
 * endpoints for Read and Write. Results come back as ErrorCode values rather than exceptions, and
 * Close releases the connection and unregisters the receiver.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Hardware.Usb;
using DeviceKit.Common;
using Java.IO;
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Essentials;

namespace DeviceKit.Port.Usb
{
    /// <summary>
    /// Each public operation returns an ErrorCode value; Read instead returns the byte count on
    /// success.
    /// </summary>
    public class UsbPort : Port
    {
        /// <summary>
        /// The same action string names the PendingIntent built in GetUsbDevices and the action the
        /// receiver matches, so the permission reply reaches OnReceive.
        /// </summary>
        private static readonly string ACTION_USB_PERMISSION = StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(-522353378 ^ -522353200);
        /// <summary>
        /// GetUsbDevices keeps only devices reporting this vendor ID.
        /// </summary>
        private static int VENDOR_ID = 1561;
        /// <summary>
        /// Largest number of bytes Write hands to one bulk transfer; for example, 40000 bytes go
        /// out as chunks of 16384, 16384 and 7232.
        /// </summary>
        private static int depth = 16384;
        /// <summary>
        /// Static, so every UsbPort shares it: OnReceive sets it and Open polls it while waiting
        /// for the permission reply.
        /// </summary>
        private static bool permissionRequested = false;
        /// <summary>
        /// Screen orientation recorded when permission is requested, compared in OnReceive when a
        /// reply does not grant permission.
        /// </summary>
        private static Orientation _orientation;

        /// <summary>
        /// In USB bmRequestType terms this means host-to-device, class-specific request, interface
        /// recipient.
        /// </summary>
        private const int RequestTypeClassInterface = 0x21;

        /// <summary>
        /// _usbManager and _permissionIntent are assigned in GetUsbDevices, so Open and GetPrinters
        /// call it before using them.
        /// </summary>
        private UsbManager _usbManager;
        private UsbInterface _usbInterface;
        private UsbEndpoint _usbEndpointIn;
        private UsbEndpoint _usbEndpointOut;
        private UsbDevice _usbDevice;
        /// <summary>
        /// Non-null only between a successful Open and Close; Read, Write and Reset treat null as
        /// "not opened".
        /// </summary>
        private UsbDeviceConnection _deviceConnection;
        private PendingIntent _permissionIntent;
        private Context _context;

        /// <summary>
        /// Open registers it, and Close or Open's finally block unregisters it.
        /// </summary>
        public DeviceDetachedReceiver _deviceDetachedReceiver;

        internal static Port CreateDefault()
        {
            return new UsbPort(Application.Context);
        }
        /// <summary>
        /// Handles broadcasts for the owning port: one action closes it, and the permission action
        /// decides when Open's wait ends.
        /// </summary>
        public class DeviceDetachedReceiver : BroadcastReceiver
        {
            public UsbPort _usbPort;

            public DeviceDetachedReceiver(UsbPort androidUsbPort)
            {
                this._usbPort = androidUsbPort;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // Actions are compared with strings from StringLookup; an intent matching this
                // first one is ignored entirely.
                if (!intent.Action.Equals(StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(796793630 ^ 796793630)))
                {
                    if (intent.Action.Equals(StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(370596012 ^ 370596046)))
                    {
                        _usbPort.Close();

                        return;
                    }

                    if (intent.Action.Equals(ACTION_USB_PERMISSION))
                    {
                        // A reply whose boolean extra is true ends Open's wait at once.
                        if (intent.GetBooleanExtra(StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(928300426 ^ 928300188), false))
                        {
                            permissionRequested = true;
                        }
                        else
                        {
                            // A reply that does not grant permission ends the wait only if
                            // orientation is unchanged since the request; if it changed, the new
                            // orientation is stored and Open keeps waiting, so a second such reply
                            // at that orientation would end it.
                            Orientation orientation = Resources.System.Configuration.Orientation;

                            if (_orientation == orientation)
                            {
                                permissionRequested = true;   
                            }
                            else
                            {
                                _orientation = orientation;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GetPrinters replaces this list on each successful scan rather than appending to it.
        /// </summary>
        public List<DeviceInfo> _printerList = new List<DeviceInfo>();

        public UsbPort(Context context)
        {
            _context = context;

            _deviceDetachedReceiver = new DeviceDetachedReceiver(this);
        }

        /// <summary>
        /// Same as the other constructor but takes the application context from Xamarin.Essentials.
        /// </summary>
        public UsbPort()
        {
            _context = Platform.AppContext;

            _deviceDetachedReceiver = new DeviceDetachedReceiver(this);
        }

        /// <summary>
        /// Exceptions from release or close are swallowed, so callers cannot tell whether teardown
        /// succeeded.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (_deviceConnection != null)
                {
                    if (_usbInterface != null)
                    {
                        _deviceConnection.ReleaseInterface(_usbInterface);
                    }

                    _deviceConnection.Close();
                    // Unregistering happens only when a connection existed, matching Open, which
                    // leaves the receiver registered only after OpenDevice succeeds.
                    _context.UnregisterReceiver(_deviceDetachedReceiver);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleared even when teardown threw, so later Read, Write and Reset calls report
                // PortNotOpened; _usbDevice is kept.
                _deviceConnection = null;
                _usbInterface = null;
                _usbEndpointIn = null;
                _usbEndpointOut = null;
            }
        }
        /// <summary>
        /// The address must equal a UsbDevice.DeviceName from the filtered list; an empty or null
        /// address is rejected before any scanning.
        /// </summary>
        public override int Open(string address)
        {
            bool registered = false;

            try
            {
                if (string.IsNullOrEmpty(address))
                {
                    return ErrorCode.InvalidParameter;
                }

                // Besides listing devices, this refreshes _usbManager and _permissionIntent used
                // further down.
                int result = GetUsbDevices(out List<UsbDevice> usbDeviceList);
                if (!result.Equals(ErrorCode.Success))
                {
                    return result;
                }

                IntentFilter filter = new IntentFilter();
                filter.AddAction(StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(928300426 ^ 928300426));
                filter.AddAction(StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(-211708193 ^ -211708227));
                filter.AddAction(ACTION_USB_PERMISSION);
                // Registered before RequestPermission so the permission broadcast can reach the
                // receiver; the flag lets finally undo it on every failing path.
                _context.RegisterReceiver(_deviceDetachedReceiver, filter);
                registered = true;

                _usbDevice = null;
                foreach (UsbDevice usbDevice in usbDeviceList)
                {
                    if (!address.Equals(usbDevice.DeviceName)) continue;
                    // Only interface 0 is examined; _usbInterface is set for a name match even if
                    // it has no bulk endpoint, in which case _usbDevice stays null.
                    _usbInterface = usbDevice.GetInterface(0);

                    for (int index = 0; index < _usbInterface.EndpointCount; index++)
                    {
                        // Every bulk endpoint is taken, and when several share a direction the
                        // last one seen wins.
                        if (_usbInterface.GetEndpoint(index).Type.Equals(UsbAddressing.XferBulk))
                        {
                            _usbDevice = usbDevice;

                            if (_usbInterface.GetEndpoint(index).Direction.Equals(UsbAddressing.In))
                            {
                                _usbEndpointIn = _usbInterface.GetEndpoint(index);
                            }
                            else
                            {
                                _usbEndpointOut = _usbInterface.GetEndpoint(index);
                            }
                        }
                    }
                }

                if (_usbDevice == null)
                {
                    return ErrorCode.PortNotOpened;
                }

                // Blocks the calling thread for up to 30000 ms, checking the shared flag every 50
                // ms; OpenDevice is attempted afterwards whether or not the flag was set.
                if (!_usbManager.HasPermission(_usbDevice))
                {
                    _orientation = Resources.System.Configuration.Orientation;

                    permissionRequested = false;
                    _usbManager.RequestPermission(_usbDevice, _permissionIntent);
                    DateTime now = DateTime.Now;
                    while ((DateTime.Now - now).TotalMilliseconds <= 30 * 1000)
                    {
                        if (permissionRequested)
                        {
                            break;
                        }
                        else
                        {
                            Thread.Sleep(50);
                        }
                    }
                }

                try
                {
                    _deviceConnection = _usbManager.OpenDevice(_usbDevice);
                    if (_deviceConnection == null)
                    {
                        return ErrorCode.PortNotOpened;
                    }

                    // Passing true asks Android to detach any kernel driver holding the interface.
                    _deviceConnection.ClaimInterface(_usbInterface, true);

                    return ErrorCode.Success;
                }
                catch (Java.Lang.SecurityException)
                {
                    return ErrorCode.AccessDenied;
                }

            }
            catch (IOException)
            {
                return ErrorCode.PortNotOpened;
            }
            catch (Java.Lang.SecurityException)
            {
                return ErrorCode.AccessDenied;
            }
            catch (Exception)
            {
                return ErrorCode.DeviceNotConnected;
            }
            finally
            {
                // Leaves no receiver registered when no connection was made, covering early
                // returns and exceptions alike.
                if (registered && _deviceConnection == null)
                {
                    _context.UnregisterReceiver(_deviceDetachedReceiver);
                }
            }
        }
        public override int Open(DeviceInfo deviceInfo)
        {
            return Open(deviceInfo.Address);
        }
        /// <summary>
        /// Collects data in reads of up to 1024 bytes until a read returns nothing after some data
        /// has arrived; for example, reads of 1024, 476 and then 0 bytes return 1500 with bytes
        /// holding all 1500.
        /// </summary>
        public override int Read(out byte[] bytes, int timeout)
        {            
            bytes = null;
            List<byte> allData = new List<byte>();

            try
            {
                DateTime startTime = DateTime.Now;
                while ((DateTime.Now - startTime).TotalMilliseconds < timeout)
                {
                    if (_deviceConnection == null)
                    {
                        return ErrorCode.PortNotOpened;
                    }

                    byte[] buffer = new byte[1024];
                    // Each transfer gets the full timeout, so one call can outlast the overall
                    // loop deadline.
                    int result = _deviceConnection.BulkTransfer(_usbEndpointIn, buffer, buffer.Length, timeout);
                    if (result > 0)
                    {
                        byte[] temp = new byte[result];
                        Array.Copy(buffer, temp, result);

                        allData.AddRange(temp);
                    }
                    else
                    {
                        // An empty read before any data arrives does not end the loop; it keeps
                        // polling until the deadline.
                        if (allData.Count > 0)
                        {
                            bytes = allData.ToArray();

                            return bytes.Length;
                        }
                    }

                    Thread.Sleep(100);
                }

                // On timeout, bytes still holds whatever arrived (possibly an empty array)
                // alongside the Timedout code.
                bytes = allData.ToArray();

                return ErrorCode.Timedout;
            }
            catch (Exception)
            {
                return ErrorCode.PortNotOpened;
            }
        }
        /// <summary>
        /// An empty array skips the loop and returns Success; the timeout bounds the whole write,
        /// not each chunk.
        /// </summary>
        public override int Write(byte[] bytes, int timeout)
        {
            DateTime startTime = DateTime.Now;

            if (bytes == null)
            {
                return ErrorCode.InvalidParameter;
            }

            if (_deviceConnection == null)
            {
                return ErrorCode.PortNotOpened;
            }

            try
            {
                int bytesWrite = 0;
                int dataLength = bytes.Length;

                // A transfer returning 0 leaves bytesWrite unchanged, so the same chunk is retried
                // until the deadline check below returns Timedout.
                while (bytesWrite != dataLength)
                {
                    int length = ((dataLength - bytesWrite) < UsbPort.depth ? (dataLength - bytesWrite) : UsbPort.depth);
                    byte[] temp = new byte[length];

                    Array.Copy(bytes, bytesWrite, temp, 0, length);
                    int result = _deviceConnection.BulkTransfer(_usbEndpointOut, temp, length, timeout);
                    if (result < 0)
                    {
                        // A negative transfer result is passed back unchanged, and earlier chunks
                        // have already been sent.
                        return result;
                    }

                    bytesWrite += result;

                    // Checked only after a chunk completes, so a Timedout result can follow a
                    // partly sent buffer.
                    if ((DateTime.Now - startTime).TotalMilliseconds >= timeout)
                    {
                        return ErrorCode.Timedout;
                    }
                }

                return ErrorCode.Success;
            }
            catch (Exception)
            {
                return ErrorCode.PortNotOpened;
            }
        }
        /// <summary>
        /// Sends a class control request to interface 0 with no data stage and a 1000 ms timeout; a
        /// negative result is returned as is.
        /// </summary>
        public override int Reset()
        {
            if (_deviceConnection == null)
            {
                return ErrorCode.PortNotOpened;
            }

            try
            {
                int result = _deviceConnection.ControlTransfer((UsbAddressing)RequestTypeClassInterface, 2, 0, 0, null, 0, 1000);
                if (result < 0)
                {
                    return result;
                }
                else
                {
                    return ErrorCode.Success;
                }
            }
            catch (Exception)
            {
                return ErrorCode.PortNotOpened;
            }
        }

        /// <summary>
        /// On success printers points to the same list stored in _printerList, so a later scan
        /// replaces rather than changes what the caller holds.
        /// </summary>
        protected override int GetPrinters(ref List<DeviceInfo> printers)
        {
            try
            {
                int result = GetUsbDevices(out List<UsbDevice> usbDeviceList);
                if (!result.Equals(ErrorCode.Success))
                {
                    return result;
                }

                _printerList = new List<DeviceInfo>();
                foreach (UsbDevice usbDevice in usbDeviceList)
                {
                    // Devices without a DeviceName are left out because Open matches on that name.
                    if (usbDevice.DeviceName != null)
                    {
                        _printerList.Add(new DeviceInfo(PortType.Usb, usbDevice.ProductId.ConvertToProductID(), usbDevice.ProductName, usbDevice.DeviceName));
                    }
                }

                printers = _printerList;

                return ErrorCode.Success;
            }
            catch (IOException)
            {
                return ErrorCode.PortNotOpened;
            }
            catch (Java.Lang.SecurityException)
            {
                return ErrorCode.AccessDenied;
            }
            catch (Exception)
            {
                return ErrorCode.DeviceNotConnected;
            }
        }
        /// <summary>
        /// Fills usbDeviceList with matching devices and caches the UsbManager and permission
        /// PendingIntent; on an early failure the list is empty, not null.
        /// </summary>
        private int GetUsbDevices(out List<UsbDevice> usbDeviceList)
        {
            usbDeviceList = new List<UsbDevice>();

            try
            {
                if (_context == null)
                {
                    return ErrorCode.InvalidParameter;
                }

                _usbManager = (UsbManager)_context.GetSystemService(StringLookup.CUW4Eg6Nuyskt1y3Wa.JkN712kS8(-2018819499 ^ -2018819439));
                if (_usbManager == null)
                {
                    return ErrorCode.AccessDenied;
                }

                // Mutable lets the system add the device and grant result as extras to the
                // broadcast the receiver reads.
                _permissionIntent = PendingIntent.GetBroadcast(_context, 0, new Intent(ACTION_USB_PERMISSION), PendingIntentFlags.Mutable);
                if (_permissionIntent == null)
                {
                    return ErrorCode.AccessDenied;
                }

                IDictionary<string, UsbDevice> deviceList = _usbManager.DeviceList;
                foreach (string key in deviceList.Keys)
                {
                    if (deviceList.TryGetValue(key, out UsbDevice usbDevice))
                    {
                        if (usbDevice.VendorId.Equals(UsbPort.VENDOR_ID))
                        {
                            // A device is kept only if its product ID equals a ProductID value
                            // other than Unknown; the break prevents adding the same device twice.
                            foreach (ProductID productID in Enum.GetValues(typeof(ProductID)))
                            {
                                if ((productID != ProductID.Unknown) && ((int)productID == usbDevice.ProductId))
                                {
                                    usbDeviceList.Add(usbDevice);

                                    break;
                                }
                            }
                        }
                    }
                }

                return ErrorCode.Success;
            }
            catch (IOException)
            {
                return ErrorCode.PortNotOpened;
            }
            catch (Java.Lang.SecurityException)
            {
                return ErrorCode.AccessDenied;
            }
            catch (Exception)
            {
                return ErrorCode.DeviceNotConnected;
            }
        }
    }
}
