/*
 * Product codes are held as int and numbered apart from ModelID, though many names overlap.
 */
namespace DeviceKit.Common
{
    public enum ProductID
    {
        /// <summary>
        /// Unknown product
        /// </summary>
        Unknown = 0x0,

        RP_E10 = 0x123,

        RP_D10 = 0x127,

        MP_A40 = 0x129,

        MP_B20 = 0x12A,

        MP_B30 = 0x12E,

        /// <summary>
        /// Declared after MP_B30 though its value is lower.
        /// </summary>
        RP_FG10 = 0x12D,

        DSP_A01 = 0x12F,

        MP_B30L = 0x130,

        SLP720RT = 0x131,

        SLP750 = 0x132

    }
}
