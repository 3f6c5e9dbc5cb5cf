/*
 * Runs xUnit checks on the card-reader helpers: how DesFireResponse parses, compares and prints
 * replies, the messages DesFireException builds, hex validation in MifareClassicKey, the
 * forty-sector indexer and file round trip of MifareClassicKeys, and baud rate labels. Each test
 * builds its own objects; only the save/load test touches the file system, and it deletes its
 * temporary file in a finally block.
 */
using System;
using System.IO;
using TELSALIA.DesFireUtil;
using TELSALIA.ISO14443_Reader;
using Xunit;

namespace Tests
{
    public class DesFireResponseTests
    {
        [Fact]
        public void ParsesStatusAndDataFromHexTextAndBytes()
        {
            // The first byte of the hex text is the card status and the rest is data, while
            // RespLength counts all four bytes including the status.
            DesFireResponse fromText = new DesFireResponse("AF 01 02 03");
            Assert.Equal((byte)0xAF, fromText.CardStatus);
            Assert.Equal(new byte[] { 0x01, 0x02, 0x03 }, fromText.Data);
            Assert.Equal(4, fromText.RespLength);

            // Only the first 2 bytes of the buffer count, so status is 0x00 and Data is just 0x05;
            // 0x06 and 0x07 are ignored.
            DesFireResponse fromBytes = new DesFireResponse(0x10, new byte[] { 0x00, 0x05, 0x06, 0x07 }, 2);
            Assert.Equal((byte)0x00, fromBytes.CardStatus);
            Assert.Equal(new byte[] { 0x05 }, fromBytes.Data);
            Assert.Equal(0x10, fromBytes.ReaderStatus);
        }

        [Fact]
        public void StatusOnlyAndNullReplies()
        {
            DesFireResponse statusOnly = new DesFireResponse("0C");
            Assert.Equal((byte)0x0C, statusOnly.CardStatus);
            // A status-only reply yields null Data, not an empty array.
            Assert.Null(statusOnly.Data);

            DesFireResponse none = new DesFireResponse(0x6A, null, 0);
            // A null buffer leaves CardStatus null and RespLength 0, and ToString prints only the
            // reader status padded to eight hex digits.
            Assert.Null(none.CardStatus);
            Assert.Equal(0, none.RespLength);
            // Trim strips the line breaks only, so the trailing space stays part of the expected
            // text.
            Assert.Equal("    Reader Status: 0x0000006A ", none.ToString().Trim('\r', '\n'));
        }

        [Fact]
        public void EqualityComparesTheReplyBytes()
        {
            DesFireResponse a = new DesFireResponse("00 01 02");
            // Equality compares the reply bytes, so a reply built from hex text equals one built
            // from the same byte array.
            Assert.True(a == new DesFireResponse(new byte[] { 0x00, 0x01, 0x02 }));
            Assert.True(a.Equals(new DesFireResponse("00 01 02")));
            Assert.True(a != new DesFireResponse("00 01 03"));
            // Replies of different lengths compare unequal in either operand order.
            Assert.True(a != new DesFireResponse("00 01"));
            Assert.True(new DesFireResponse("00 01") != a);
            // Comparing with null returns false rather than throwing, and Equals with a string of
            // the same hex text is false.
            Assert.False(a == null);
            Assert.False(a.Equals("00 01 02"));
        }

        [Fact]
        public void ToStringDumpsSixteenBytesALineWithStatus()
        {
            // 18 bytes split as 16 on the first line (status 0xAE plus 15 zeros) and 2 on the
            // second (00 and 0x11), followed by a status line with the error name.
            byte[] reply = new byte[18];
            reply[0] = 0xAE;
            reply[17] = 0x11;
            string[] lines = new DesFireResponse(reply).ToString().Split(Environment.NewLine);

            Assert.Equal(3, lines.Length);
            Assert.Equal("<-- R-DesFire: 0xAE 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00", lines[0]);
            Assert.Equal("00 11", lines[1].Trim());
            Assert.Equal("    Card Status: AuthenticationError: 0xAE", lines[2]);
        }
    }

    public class DesFireExceptionTests
    {
        [Fact]
        public void MismatchMessageWithAndWithoutStatus()
        {
            string nl = Environment.NewLine;
            // The third constructor argument is the expected status and the fourth the received
            // one: 0x00 expected, 0xAE received.
            Assert.Equal("Error: Response DesFire Card Status did not match the expected value!" + nl
                + "Response Card Status: 0xAE " + nl + "Expected Card Status: 0x00 ",
                new DesFireException(false, 0, 0x00, 0xAE).Message);
            // A null received status is printed as "none".
            Assert.Contains("Response Card Status: none" + nl,
                new DesFireException(false, 0, 0xAF, null).Message);
        }

        [Fact]
        public void ReaderErrorMessage()
        {
            // A nonzero reader value produces the reader error message with four hex digits
            // instead of the card status text.
            DesFireException e = new DesFireException(false, 0x1F, 0x00, 0x00);
            Assert.Equal("Reader Error: 0x001F", e.Message);
            Assert.Equal(0x1F, e.ReaderRetValue);
        }
    }

    public class MifareKeyTests
    {
        [Fact]
        public void KeySetInHexReadsBackSpacedUpperCase()
        {
            MifareClassicKey key = new MifareClassicKey();
            // The array is taken before KeyA is set, yet it is expected to hold the new bytes, so
            // the setter writes into the same array KeyAToByteArray returns.
            byte[] bytes = key.KeyAToByteArray();
            // Lowercase hex without spaces and spaced uppercase are both accepted; both read back
            // as spaced uppercase.
            key.KeyA = "a0a1a2a3a4a5";
            key.KeyB = "FF FF 7F 7F FF FF";

            Assert.Equal("A0 A1 A2 A3 A4 A5", key.KeyA);
            Assert.Equal(new byte[] { 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5 }, bytes);
            Assert.Equal("FF FF 7F 7F FF FF", key.KeyB);
        }

        [Fact]
        public void WrongLengthOrNonHexKeyThrowsAndLeavesKeyUnchanged()
        {
            MifareClassicKey key = new MifareClassicKey();
            // Three bytes give ArgumentOutOfRangeException, non-hex digits FormatException and
            // null ArgumentNullException, and each rejected value leaves the default six FF bytes.
            Assert.Throws<ArgumentOutOfRangeException>(() => key.KeyA = "FF FF FF");
            Assert.Throws<FormatException>(() => key.KeyB = "GG GG GG GG GG GG");
            Assert.Throws<ArgumentNullException>(() => key.KeyA = null);
            Assert.Equal("FF FF FF FF FF FF", key.KeyA);
            Assert.Equal("FF FF FF FF FF FF", key.KeyB);
        }

        [Fact]
        public void IndexerAcceptsFortySectorsOnly()
        {
            MifareClassicKeys keys = new MifareClassicKeys();
            Assert.NotNull(keys[39]);
            // Assert.Throws needs the exact type, so out-of-range sectors must throw
            // ArgumentException itself, on both get and set.
            Assert.Throws<ArgumentException>(() => keys[40]);
            Assert.Throws<ArgumentException>(() => keys[-1] = new MifareClassicKey());
        }

        [Fact]
        public void SaveThenLoadRestoresTheKeys()
        {
            // GetTempFileName creates an empty file; the finally block removes it even when an
            // assertion fails.
            string path = Path.GetTempFileName();
            try
            {
                MifareClassicKeys keys = new MifareClassicKeys();
                keys[0].KeyA = "A0A1A2A3A4A5";
                keys[39].KeyB = "D3F7D3F7D3F7";
                keys.Save(path);

                MifareClassicKeys loaded = new MifareClassicKeys();
                loaded.Load(path);
                Assert.Equal("A0 A1 A2 A3 A4 A5", loaded[0].KeyA);
                Assert.Equal("D3 F7 D3 F7 D3 F7", loaded[39].KeyB);
                // Sector 20 was never changed, so after loading it still holds the default key.
                Assert.Equal("FF FF FF FF FF FF", loaded[20].KeyA);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void BaudrateText()
        {
            Assert.Equal("106 kbit/s", ISO14443_4_Util.GetBaudrateString(DivisorInteger.Baud_106K));
            Assert.Equal("848 kbit/s", ISO14443_4_Util.GetBaudrateString(DivisorInteger.Baud_848K));
            // A value that maps to no rate returns the fallback text exactly as spelled here.
            Assert.Equal("Invalide Value", ISO14443_4_Util.GetBaudrateString((DivisorInteger)7));
        }
    }
}
