using System;

namespace TELSALIA.Apdu
{
    /// <summary>
    /// A card's reply: the data bytes followed by the status words SW1 SW2.
    /// </summary>
    public class RespApdu
    {
        public RespApdu(byte[] response)
        {
            Data = new byte[response.Length - 2];
            Array.Copy(response, Data, Data.Length);
            SW1SW2 = (ushort)((response[response.Length - 2] << 8) | response[response.Length - 1]);
        }

        public byte[] Data { get; private set; }

        public ushort SW1SW2 { get; private set; }
    }

    public class CmdApdu
    {
    }
}
