/*
 * Gives names to the one-byte status codes a DesFire card returns, so that
 * DesFireResponse.ToString can print a card status by name. A byte that matches no member prints
 * as its number instead.
 */
namespace TELSALIA.DesFireUtil
{
    /// <summary>
    /// The byte base type lets the nullable status byte in DesFireResponse be cast straight to this
    /// enum.
    /// </summary>
    public enum DesFireCardStatus : byte
    {
        OK = 0x00,
        NoChanges = 0x0C,
        OutOfEepromError = 0x0E,
                
        IllegalCommandCode = 0x1C,
        IntegrityError = 0x1E,
        
        NoSuchKey = 0x40,
        LengthError = 0x7E,
        PermissionDenied = 0x9D,
        ParameterError = 0x9E,
        ApplicationNotFound = 0xA0,
        ApplicationIntegrityError = 0xA1,
        AuthenticationError = 0xAE,
        AdditionalFrame = 0xAF,
        BoundaryError = 0xBE,
        CardIntegrityError = 0xC1,
        CommandAborted = 0xCA,
        CardDisabledError = 0xCD,
        CountError = 0xCE,
        DuplicateError = 0xDE,
        EepromError = 0xEE,
        FileNotFound = 0xF0,
        FileIntegrityErrorR = 0xF1
    }
}
