// Stand-in for a PC/SC reader: it talks to the simulated card of SimulatedReader, not to a device.
using GS.SCard;
using GS.SCard.Const;
using TELSALIA.Apdu;
using TELSALIA.Util.Hex;

namespace GS.PCSC
{
    /// <summary>
    /// What stands on the simulated reader: whether a reader is attached, and the card on it.
    /// </summary>
    public static class SimulatedReader
    {
        public static bool Attached { get; set; }
        public static MifareClassicCard Card { get; set; }
    }

    public class PCSCReader
    {
        private const int SCARD_E_NO_READERS_AVAILABLE = unchecked((int)0x8010002E);
        private const int SCARD_W_REMOVED_CARD = unchecked((int)0x80100069);

        private MifareClassicCard card;

        public WinSCard SCard { get; private set; }

        public void Connect()
        {
            if (!SimulatedReader.Attached)
                throw new WinSCardException(SCARD_E_NO_READERS_AVAILABLE, "Cannot find a smart card reader.");
            SCard = new WinSCard(new[] { "Simulated PC/SC reader 0" });
        }

        public void Disconnect()
        {
            card = null;
            SCard = null;
        }

        public void ActivateCard(SCARD_SHARE_MODE shareMode, SCARD_PROTOCOL protocol)
        {
            card = SimulatedReader.Card;
            if (card == null)
                throw CardRemoved();
            card.Reset();
        }

        private static WinSCardException CardRemoved()
        {
            return new WinSCardException(SCARD_W_REMOVED_CARD,
                "The smart card has been removed, so that further communication is not possible.");
        }

        public RespApdu Exchange(string cmdApdu)
        {
            if (card == null)
                throw CardRemoved();
            return new RespApdu(card.Transmit(HexEncoding.GetBytes(cmdApdu)));
        }

        /// <summary>
        /// The card's reply as for Exchange(string); the caller compares the status itself.
        /// </summary>
        public RespApdu Exchange(string cmdApdu, ushort? expectedSW1SW2)
        {
            return Exchange(cmdApdu);
        }
    }
}
