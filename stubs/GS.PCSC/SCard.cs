// Stand-in for the PC/SC (WinSCard) layer: no reader device is reached. A simulated reader is
// attached, and a simulated card put on it, through GS.PCSC.SimulatedReader.
using System;

namespace GS.SCard
{
    public class WinSCard
    {
        public WinSCard(string[] readerNames)
        {
            ReaderNames = readerNames;
        }

        public string[] ReaderNames { get; private set; }
    }

    public class WinSCardException : Exception
    {
        public WinSCardException(int status, string message) : base(message)
        {
            Status = status;
        }

        public int Status { get; private set; }
    }
}

namespace GS.SCard.Const
{
    public enum SCARD_SHARE_MODE
    {
        Direct = 3
    }

    public enum SCARD_PROTOCOL
    {
        T0orT1 = 3
    }
}
