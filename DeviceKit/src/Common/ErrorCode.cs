/*
 * Integer result codes for the library: Success is zero and every other code is a distinct
 * negative value.
 */
using DeviceKit.Port;

namespace DeviceKit.Common
{
    public static class ErrorCode
    {
        public const int Success = 0;

        public const int AccessDenied = -1;

        public const int SharingViolation = -11;

        public const int PortNotOpened = -12;

        public const int DeviceNotConnected = -21;

        /// <summary>
        /// Timeout, cancellation and unknown failures share the -2xx band.
        /// </summary>
        public const int Timedout = -201;

        public const int Cancelled = -202;

        public const int Unknown = -299;

        public const int InvalidParameter = -9999;

        public const int ReadFailed = -2;
        public const int WriteFailed = -3;

        /// <summary>
        /// Separate from Cancelled (-202), so checking for one code does not match the other.
        /// </summary>
        public const int OperationCancelled = -10001;
        public const int InvalidOperation = -10002;
        public const int AlreadyStarted = -10003;
        public const int NotSupported = -10004;
    }
}
