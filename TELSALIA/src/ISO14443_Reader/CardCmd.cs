/*
 * Declares the enums and interfaces a contactless card reader stack is built on: baud-rate
 * divisors, frame sizes and ISO/IEC 14443-3 Type A command codes, then contracts for the port,
 * Type A activation, raw frame exchange and Mifare Classic and Ultralight operations. Methods of
 * these interfaces report their outcome as an int, while data comes back through out or ref
 * parameters or read-only properties.
 */
using System;

namespace TELSALIA.ISO14443_Reader
{
    #region
    /// <summary>
    /// The numeric value doubles as the divisor index; ISO14443_4_Util.GetBaudrateString maps 0 to
    /// 3 onto 106 up to 848 kbit/s.
    /// </summary>
    public enum DivisorInteger : byte
    {
        Baud_106K = 0,
        Baud_212K = 1,
        Baud_424K = 2,
        Baud_848K = 3
    }

    public enum DriEqualDsi : byte
    {
        NO  = 0,
        YES = 1
    }

    /// <summary>
    /// Each member's value is the frame size in bytes it is named after, so a cast to int gives the
    /// byte count directly, for example FS_64 gives 64.
    /// </summary>
    public enum FrameSize : int
    {
        FS_16  = 16,
        FS_24  = 24,
        FS_32  = 32,
        FS_40  = 40,
        FS_48  = 48,
        FS_64  = 64,
        FS_96  = 96,
        FS_128 = 128,
        FS_256 = 256
    }
    #endregion

    #region
    /// <summary>
    /// Values are the short-frame command codes of ISO/IEC 14443-3: REQA gets an answer only from
    /// idle cards, while WUPA also wakes cards that were halted.
    /// </summary>
    public enum RequestCmd : byte
    {
        REQA = 0x26,
        WUPA = 0x52
    }

    /// <summary>
    /// Values are the select codes ISO/IEC 14443-3 uses per cascade level; a seven-byte UID needs
    /// levels 1 and 2, a ten-byte UID all three.
    /// </summary>
    public enum Cascade : byte
    {
        Level_1 = 0x93,
        Level_2 = 0x95,
        Level_3 = 0x97
    }

    public enum Supported : byte
    {
        NO  = 0,
        YES = 1
    }
    #endregion

    #region
    internal interface ISCReader
    {
        void OpenPort();
        void ClosePort();
        int ActivateCard();
        /// <summary>
        /// recLength is passed by ref, so the implementation can report through it how many bytes
        /// it placed in the caller-supplied recBuffer.
        /// </summary>
        int Exchange(byte[] sndBuffer, int sndLength, byte[] recBuffer, ref int recLength);
    }

    public interface I_ISO14443_3_TypeA
    {
        // Property
        Byte[] ATQA             { get; }
        Byte[] UID              { get; }
        Byte? SAK               { get; }
        Boolean ACNotSupported  { get; }
        Boolean UidNotComplete  { get; }
        Boolean IsTCLCard       { get; }

        // Activation
        int RFReset(byte ms);
        int REQA();
        int WUPA();
        int Request(RequestCmd reqCmd);
        int AntiCollision(Cascade cascadeLevel);
        int Select(Cascade cascadeLevel);
        int HaltA();
        int ActivateCard(RequestCmd reqCmd);

    }

    public interface I_RAWCardExchange
    {
        int SetPCDBaudrate(DivisorInteger dri, DivisorInteger dsi); 
        int SetFWT(Byte fwti, Byte fwtm);
        /// <summary>
        /// Unlike ISCReader.Exchange, the response buffer is created by the implementation and
        /// handed back through out parameters together with its length.
        /// </summary>
        int ExchangeFrame(byte[] cmdData, int cmdLength, out byte[] respData, out int respLength);
        
    }

    public interface IMifareClassic
    {
        int ClassicAuth(byte block, byte[] key, MFKeyType mfKeyType);
        int ClassicAuth(byte block, string key, MFKeyType mfKeyType);

        int Read(byte block, out byte[] data);
        int ReadBlocks(byte block, string key, MFKeyType mfKeyType, out byte[] data, int numberOfBlocks);
        int ReadBlocks(byte block, byte[] key, MFKeyType mfKeyType, out byte[] data, int numberOfBlocks);
        
        int Write(byte block, byte[] data);
        int Write(byte block, string data);
        int Write(byte block, int mfIntValue);
        int WriteBlocks(byte block, string key, MFKeyType mfKeyType, byte[] data, int numberOfBlocks);
        int WriteBlocks(byte block, byte[] key, MFKeyType mfKeyType, byte[] data, int numberOfBlocks);

        int Decrement(byte sourceBlock, int mfIntValue, byte destinationBlock);
        int Decrement(byte sourceBlock, byte[] mfValue, byte destinationBlock);

        int Increment(byte sourceBlock, int mfIntValue, byte destinationBlock);
	    int Increment(byte sourceBlock, byte[] mfValue, byte destinationBlock);

        int Restore(byte sourceBlock, byte destinationBlock);
    }

    public interface IMifareUltraLight
    {
        int Read(byte block, out byte[] data);
        int ULWrite(byte block, string data);
        int ULWrite(byte block, byte[] data);
    }

    public interface IMifareUltraLightC : IMifareUltraLight
    {
        int ULCAuth(byte[] desKeyA, byte[] desKeyB);
        int ULCAuth(string desKeyA, string desKeyB);
    }

    #endregion
}
