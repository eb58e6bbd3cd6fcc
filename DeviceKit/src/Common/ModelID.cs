/*
 * Device model codes are stored as one byte, so values stay within 0–255, and Unknown (0) is the
 * default value.
 */
namespace DeviceKit.Common
{
    public enum ModelID : byte
    {
        /// <summary>
        /// Unknown model
        /// </summary>
        Unknown = 0x00,

        RP_E10 = 0x1A,

        RP_D10 = 0x1C,

        RP_D10_BT = 0x1E,

        MP_A40 = 0x1F,

        MP_B20 = 0x21,

        MP_B30 = 0x24,

        RP_FG10 = 0x25,

        DSP_A01 = 0x26,

        MP_B30L = 0x27,
    }
}
