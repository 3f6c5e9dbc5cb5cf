/*
 * Tests CardOperation through the simulated PC/SC reader and Mifare Classic card of GS.PCSC. Each
 * test sets SimulatedReader's static Attached and Card, then calls CardOperation's static methods
 * in session order: initialize, ActivateCard, testCard or a formatting call, WriteTag and Read,
 * and finaliser. Round trips compare the encoded bytes of the written and the read NDEF messages,
 * not just their record count.
 */
using System.Linq;
using System.Text;
using GS.PCSC;
using NdefLibrary.Ndef;
using WeldaVan;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests of one xUnit collection never run in parallel. These tests all change the static state
    /// of SimulatedReader and CardOperation.
    /// </summary>
    [Collection("CardOperation")]
    public class CardOperationTests
    {
        /// <summary>
        /// On activation the simulated reader takes SimulatedReader.Card and resets its loaded key
        /// and authenticated sector, so every test starts its card unauthenticated.
        /// </summary>
        private static void PutOnReader(MifareClassicCard card)
        {
            SimulatedReader.Attached = true;
            SimulatedReader.Card = card;
            bool isError;
            Assert.Equal("", CardOperation.initialize(out isError));
            Assert.False(isError);
            Assert.Equal("", CardOperation.ActivateCard(out isError));
            Assert.False(isError);
        }

        [Fact]
        public void NoReaderGivesItsMessage()
        {
            // With no reader attached, Connect throws WinSCardException. initialize is expected to
            // turn that into this message with isError set, not to let it escape.
            SimulatedReader.Attached = false;
            bool isError;
            Assert.Equal("Aucun lecteur de carte connecté à l'ordinateur", CardOperation.initialize(out isError));
            Assert.True(isError);
        }

        [Fact]
        public void NoCardGivesActivateCardMessage()
        {
            SimulatedReader.Attached = true;
            // initialize still succeeds without a card. Only ActivateCard meets the missing card,
            // through the removed-card exception.
            SimulatedReader.Card = null;
            bool isError;
            Assert.Equal("", CardOperation.initialize(out isError));
            Assert.True(CardOperation.isInitialized);
            Assert.Equal("Aucune carte détectée dans le lecteur", CardOperation.ActivateCard(out isError));
            Assert.True(isError);
        }

        [Fact]
        public void BlankCardNeedsFormattingThenAuthenticates()
        {
            PutOnReader(new MifareClassicCard(false));
            // A card with the factory trailer is expected to need formatting before the keys
            // CardOperation authenticates with succeed.
            Assert.Equal(Reponse.BesoinDeFormattage, CardOperation.testCard());
            Assert.Equal(Reponse.SuccesFormattage, CardOperation.Formattage());
            Assert.Equal(Reponse.SuccesAuthentification, CardOperation.testCard());
            CardOperation.finaliser();
            Assert.False(CardOperation.isInitialized);
        }

        [Fact]
        public void WriteTagThenReadGivesTheMessageBack()
        {
            PutOnReader(new MifareClassicCard(false));
            // The card must be formatted first, or WriteTag would meet the same need for
            // formatting that testCard reports.
            Assert.Equal(Reponse.SuccesFormattage, CardOperation.Formattage());

            // 104 bytes with the TLV header and terminator: three sector steps, skipping the trailers.
            NdefMessage message = new NdefMessage();
            // Encoded as the first record: TNF 0x01 with MB 0x80 and SR 0x10 gives header 0x91,
            // and the one-byte payload length fits because it is under 256.
            message.Add(new NdefRecord
            {
                TypeNameFormat = TypeNameFormatType.NfcRtd,
                Type = Encoding.ASCII.GetBytes("T"),
                Payload = Encoding.UTF8.GetBytes("\u0002frOrdonnance 42 livrée au patient, site de dispensation principal du réseau")
            });
            // As the last record with an Id, the header is 0x01 | ME 0x40 | SR 0x10 | IL 0x08 =
            // 0x59. An Id-length byte follows the payload length.
            message.Add(new NdefRecord
            {
                TypeNameFormat = TypeNameFormatType.NfcRtd,
                Type = Encoding.ASCII.GetBytes("U"),
                Id = new byte[] { 0x01 },
                Payload = Encoding.UTF8.GetBytes("\u0004example.org")
            });

            Assert.Equal(Reponse.SuccesEcriture, CardOperation.WriteTag(message));
            NdefMessage readBack;
            Assert.Equal(Reponse.SuccesLecture, CardOperation.Read(out readBack));

            // Comparing the encoded bytes checks flags, lengths, Id and payload together, so any
            // change in the record layout across the sector steps shows here.
            Assert.Equal(message.ToByteArray(), readBack.ToByteArray());
            Assert.Equal(new[] { "T", "U" }, readBack.Select(r => Encoding.ASCII.GetString(r.Type)));
            Assert.Equal(new byte[] { 0x01 }, readBack[1].Id);
        }

        [Fact]
        public void CardWithUnknownKeysIsRefused()
        {
            // The simulated card compares the loaded key with trailer bytes 0 to 5 for key type
            // 0x60 and 10 to 15 for 0x61. The test expects none of the keys CardOperation tries to
            // match these trailer keys.
            PutOnReader(new MifareClassicCard(false, "11 22 33 44 55 66 FF 07 80 69 66 55 44 33 22 11"));
            Assert.Equal(Reponse.CarteInconnue, CardOperation.testCard());
            Assert.Equal(Reponse.EchecAuthentification, CardOperation.Formattage());
        }

        [Fact]
        public void Blank4KCardFormattedThenLongMessageWrittenAndReadBack()
        {
            // The 4K card has 32 sectors of 4 blocks (blocks 0 to 127) and then 8 of 16. Sector
            // 32's trailer is block 128 + 15 = 143, and it is formatted with Formattage4K.
            PutOnReader(new MifareClassicCard(true));
            Assert.Equal(Reponse.BesoinDeFormattage, CardOperation.testCard());
            Assert.Equal(Reponse.SuccesFormattage, CardOperation.Formattage4K());
            Assert.Equal(Reponse.SuccesAuthentification, CardOperation.testCard());

            // 2000 bytes: the three-byte TLV length, and steps past the 31 small sectors.
            NdefMessage message = new NdefMessage();
            // A 2000-byte payload is not a short record, so the header is 0x02 | MB | ME = 0xC2
            // with a four-byte length 00 00 07 D0. The encoded message is 1 + 1 + 4 + 24 + 2000 =
            // 2030 bytes.
            message.Add(new NdefRecord
            {
                TypeNameFormat = TypeNameFormatType.Mime,
                Type = Encoding.ASCII.GetBytes("application/octet-stream"),
                Payload = Enumerable.Range(0, 2000).Select(i => (byte)(i * 7)).ToArray()
            });
            Assert.Equal(Reponse.SuccesEcriture, CardOperation.WriteTag(message));
            NdefMessage readBack;
            Assert.Equal(Reponse.SuccesLecture, CardOperation.Read(out readBack));
            Assert.Equal(message.ToByteArray(), readBack.ToByteArray());
        }
    }
}
