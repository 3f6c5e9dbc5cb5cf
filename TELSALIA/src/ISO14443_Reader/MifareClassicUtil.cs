using TELSALIA.Util.Hex;
using TELSALIA.Apdu;

namespace TELSALIA.ISO14443_Reader
{
    // Mifare key type
    public enum MFKeyType : byte
    {
        TypeA = 0x00,
        TypeB = 0x01
    };

    // Mifare key value operation type
    public enum MFValueOP : byte
    {
        /// <summary>
        /// Each member's value is the value-operation command code, so casting to byte gives the
        /// code directly.
        /// </summary>
        Decrement = 0xC0,	// Decrement a MF value (C0)
        Increment = 0xC1,	// Increment a MF value (C1)
        Restore  = 0xC2	// Restore a MF value   (C2)
    }

 }
