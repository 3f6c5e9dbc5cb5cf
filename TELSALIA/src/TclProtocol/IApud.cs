/*
 * Declares APDU exchange with a card, as raw buffers or as string or CmdApdu commands returning a
 * RespApdu; expectedSW1SW2 holds both status bytes in one ushort, and null leaves it unspecified.
 */
using TELSALIA.Apdu;

namespace TELSALIA.TclProtocol
{
    public interface IApud
    {
        int Exchange(byte[] sndBuffer, int sndLength, byte[] recBuffer, ref int recLength);

        RespApdu ExchangeDesFireNative(string cmdApdu);
        RespApdu Exchange(string cmdApdu,  ushort? expectedSW1SW2);
        RespApdu Exchange(CmdApdu cmdApdu);
        RespApdu Exchange(CmdApdu cmdApdu, ushort? expectedSW1SW2);
    }
}
