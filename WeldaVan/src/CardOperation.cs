/*
 * Drives a PC/SC contactless reader to format cards and to store and read one NDEF message on
 * them. The cards are laid out in sectors of four blocks, and of sixteen blocks from block 128 on
 * the larger layout; each sector ends in a trailer block. All methods share the static reader, so
 * initialize must run before any other call, and ActivateCard before card access. Each block read
 * or write is preceded by a call to Authentification (key load, then authenticate). testCard tells
 * a prepared card from a blank one, Formattage or Formattage4K prepares it, and WriteTag and Read
 * move the message through the same data blocks, located by DataBlock. Card errors come back as
 * Reponse codes rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SCard = GS.SCard;
using PCSC = GS.PCSC;
using Util = TELSALIA.Util.Hex;
using TELSALIA.ISO14443_Reader;
using TELSALIA.Apdu;
using NdefLibrary.Ndef;

namespace WeldaVan
{
    public static class CardOperation
    {
        #region properties & attributes
        /// <summary>
        /// Null until initialize runs; each call to initialize replaces it with a new reader
        /// object.
        /// </summary>
        private static PCSC.PCSCReader reader;
        /// <summary>
        /// Set only after Connect succeeds, even when no reader name is listed; failed connects
        /// leave it unchanged, and finaliser clears it.
        /// </summary>
        public static bool isInitialized { get; set; }

        #endregion
        #region public methods
        /// <summary>
        /// Returns a French message for the user, or the empty string. An empty string does not
        /// mean success: when Connect works but lists no reader names, isError is true and the text
        /// is still empty.
        /// </summary>
        public static string initialize(out bool isError)
        {
            isError = false;
            reader = new PCSC.PCSCReader();
            try
            {
                reader.Connect();
                if (reader.SCard.ReaderNames.Length < 1)
                {
                    isError = true;
                }
                else
                {
                    isError = false;
                }
                isInitialized = true;
            }
            catch (SCard.WinSCardException e)
            {
                isError = true;
                reader.Disconnect();
                    // Only this one status code gets the no-reader message; any other
                    // WinSCardException gets the re-plug message.
                    if (e.Status == -2146435026) return "Aucun lecteur de carte connecté à l'ordinateur";
                    return "Problème avec le lecteur, Veuillez le rebrancher";
            }
            catch (Exception)
            {
                isError = true;
                reader.Disconnect();
                return "Erreur Inconnue";
            }
            return "";

        }


        /// <summary>
        /// Makes two exchanges, a key load and then an authenticate. Each must answer 9000, and the
        /// first failure decides which code comes back. key must be six space-separated hex bytes,
        /// because it is appended directly after the length byte 06.
        /// </summary>
        public static Reponse Authentification(byte block,string key,MFKeyType mfKeyType)
        {
            byte keytypeByte;
            if (mfKeyType == MFKeyType.TypeA)
            {
                keytypeByte = 0x60;
            }
            else
            {
                keytypeByte = 0x61;
            }
            string AuthKeyApdu, AuthenticationCommand;
            AuthKeyApdu = string.Format("FF 82 00 00 06 " + key, keytypeByte);
            if (reader.Exchange(AuthKeyApdu).SW1SW2 != 0x9000) return Reponse.EchecChargementCle;
            // Authenticates with the key stored in slot 00 by the load just before, so the two
            // exchanges must stay in this order. Example: block 7 with TypeB gives "FF 86 00 00 05
            // 01 00 07 61 00".
            AuthenticationCommand = string.Format("FF 86 00 00 05 01 00 {0:X2} {1:X2} 00", block, keytypeByte);
            if (reader.Exchange(AuthenticationCommand).SW1SW2 != 0x9000) return Reponse.EchecAuthentification;

            return Reponse.SuccesAuthentification;
        }
        /// <summary>
        /// Writes blocks 1 and 2 and trailer 3 of sector 0, then the trailers of sectors 1 to 15.
        /// Every block is opened with the all-FF type B key. Any failure returns at once and leaves
        /// the earlier writes on the card.
        /// </summary>
        public static Reponse Formattage()
        {
           
            Reponse resp = Authentification(1, "FF FF FF FF FF FF", MFKeyType.TypeB);
            if (resp == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
            if (resp == Reponse.EchecChargementCle) return Reponse.EchecChargementCle;
            //Blocs types de NFC mobile
            string prefixCommand = "FF D6 00";
            string blockIndex = string.Format("{0:X2}", 1);
            string blockLength = "10";
            string data = "14 01 03 E1 03 E1 03 E1 03 E1 03 E1 03 E1 03 E1";
            // The command is FF D6 00, then the block as two hex digits, then length 10 (sixteen
            // bytes), then the sixteen data bytes.
            string command = prefixCommand + " " + blockIndex + " " + blockLength + " " + data;
            if (reader.Exchange(command).SW1SW2 != 0x9000) return Reponse.EchecEcriture;
            resp = Authentification(2, "FF FF FF FF FF FF", MFKeyType.TypeB);
            if (resp == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
            if (resp == Reponse.EchecChargementCle) return Reponse.EchecChargementCle;


            prefixCommand = "FF D6 00";
            blockIndex = string.Format("{0:X2}", 2);
            blockLength = "10";
            data = "03 E1 03 E1 03 E1 03 E1 03 E1 03 E1 03 E1 03 E1";
            command = prefixCommand + " " + blockIndex + " " + blockLength + " " + data;
            if (reader.Exchange(command, 0x9000).SW1SW2 != 0x9000) return Reponse.EchecEcriture;
            resp = Authentification(3, "FF FF FF FF FF FF", MFKeyType.TypeB);
            if (resp == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
            if (resp == Reponse.EchecChargementCle) return Reponse.EchecChargementCle;

            prefixCommand = "FF D6 00";
            blockIndex = string.Format("{0:X2}", 3);
            blockLength = "10";
            data = "A0 A1 A2 A3 A4 A5 78 77 88 C1 FF FF 7F 7F FF FF";
            command = prefixCommand + " " + blockIndex + " " + blockLength + " " + data;
            if (reader.Exchange(command, 0x9000).SW1SW2 != 0x9000) return Reponse.EchecEcriture;
            ///Sectors 1 to 15
            int trailerBlock = 7;
            // trailerBlock runs 7, 11, 15 and on up to 63 (7 + 4 × 14), the last block of each
            // sector from 1 to 15.
            for (int i = 1; i <= 15; i++)
            {
                blockIndex = string.Format("{0:X2}", trailerBlock);
                // The block number is formatted as two hex digits and parsed back into a single
                // byte, so it must stay at or below 255.
                resp = Authentification(Util.HexEncoding.GetBytes(blockIndex).First(), "FF FF FF FF FF FF", MFKeyType.TypeB);
                if (resp == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
                if (resp == Reponse.EchecChargementCle) return Reponse.EchecChargementCle;

                prefixCommand = "FF D6 00";
                blockLength = "10";
                // The last six bytes of this trailer are the same FF FF 7F 7F FF FF that WriteTag,
                // Read and testCard authenticate with.
                data = "D3 F7 D3 F7 D3 F7 7F 07 88 40 FF FF 7F 7F FF FF";
                command = prefixCommand + " " + blockIndex + " " + blockLength + " " + data;
                if (reader.Exchange(command, 0x9000).SW1SW2 != 0x9000) return Reponse.EchecEcriture;

                trailerBlock+=4;
            }   
            return Reponse.SuccesFormattage;
        }

        /// <summary>
        /// Does the same as Formattage for sector 0, then writes the same trailer data to 39 more
        /// sectors. These are the four-block sectors up to block 127 and then the sixteen-block
        /// sectors.
        /// </summary>
        public static Reponse Formattage4K()
        {

            // Like Formattage, a blank card answers to the all-FF key that testCard tries.
            Reponse resp = Authentification(1, "FF FF FF FF FF FF", MFKeyType.TypeB);
            if (resp == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
            if (resp == Reponse.EchecChargementCle) return Reponse.EchecChargementCle;
            //Blocs types de NFC mobile
            string prefixCommand = "FF D6 00";
            string blockIndex = string.Format("{0:X2}", 1);
            string blockLength = "10";
            string data = "14 01 03 E1 03 E1 03 E1 03 E1 03 E1 03 E1 03 E1";
            string command = prefixCommand + " " + blockIndex + " " + blockLength + " " + data;
            if (reader.Exchange(command).SW1SW2 != 0x9000 )return Reponse.EchecEcriture;
            resp = Authentification(2, "FF FF FF FF FF FF", MFKeyType.TypeB);
            if (resp == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
            if (resp == Reponse.EchecChargementCle) return Reponse.EchecChargementCle;


            prefixCommand = "FF D6 00";
            blockIndex = string.Format("{0:X2}", 2);
            blockLength = "10";
            data = "03 E1 03 E1 03 E1 03 E1 03 E1 03 E1 03 E1 03 E1";
            command = prefixCommand + " " + blockIndex + " " + blockLength + " " + data;
            if (reader.Exchange(command, 0x9000).SW1SW2 != 0x9000) return Reponse.EchecEcriture;
            resp = Authentification(3, "FF FF FF FF FF FF", MFKeyType.TypeB);
            if (resp == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
            if (resp == Reponse.EchecChargementCle) return Reponse.EchecChargementCle;

            prefixCommand = "FF D6 00";
            blockIndex = string.Format("{0:X2}", 3);
            blockLength = "10";
            data = "A0 A1 A2 A3 A4 A5 78 77 88 C1 FF FF 7F 7F FF FF";
            command = prefixCommand + " " + blockIndex + " " + blockLength + " " + data;
            if (reader.Exchange(command, 0x9000).SW1SW2 != 0x9000) return Reponse.EchecEcriture;
            ///Sectors 1 to 39
            int trailerBlock = 7;
            for (int i = 1; i <= 39; i++)
            {
                blockIndex = string.Format("{0:X2}", trailerBlock);
                resp = Authentification(Util.HexEncoding.GetBytes(blockIndex).First(), "FF FF FF FF FF FF", MFKeyType.TypeB);
                if (resp == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
                if (resp == Reponse.EchecChargementCle) return Reponse.EchecChargementCle;

                prefixCommand = "FF D6 00";
                blockLength = "10";
                data = "D3 F7 D3 F7 D3 F7 7F 07 88 40 FF FF 7F 7F FF FF";
                command = prefixCommand + " " + blockIndex + " " + blockLength + " " + data;
                if (reader.Exchange(command, 0x9000).SW1SW2 != 0x9000) return Reponse.EchecEcriture;

                // Trace: i = 31 handles trailer 127, the last four-block sector. Step 32 then
                // moves to 143, and i = 39 ends on 255, the largest block the one-byte conversion
                // on the line before the authentication call can carry.
                if (i < 31) trailerBlock += 4;
                else trailerBlock += 16;
            }
            return Reponse.SuccesFormattage;
        }

        /// <summary>
        /// Builds header, message and the FE terminator into one array. It writes the array sixteen
        /// bytes at a time into the data blocks that DataBlock gives, and authenticates each block
        /// with the key the format methods put in the trailers.
        /// </summary>
        public static Reponse WriteTag(NdefMessage msg)
        {
            int length = msg.ToByteArray().Length;
            // Example: a 100-byte message gets header 00 00 03 64. A 300-byte message gets 00 00
            // 03 FF 01 2C, with the length big-endian in the last two bytes.
            byte[] lengthBytes = new byte[length < 255 ? 4 : 6];
            if (length < 255)
            {
                lengthBytes[0] = 0x00;
                lengthBytes[1] = 0x00;
                lengthBytes[2] = 0x03;
                lengthBytes[3] = (byte)length;

            }
            else
            {
                lengthBytes[0] = 0x00;
                lengthBytes[1] = 0x00;
                lengthBytes[2] = 0x03;
                lengthBytes[3] = 0xff;
                lengthBytes[4] = (byte)(length >> 8 & 0xff);
                lengthBytes[5] = (byte)(length & 0xff);

            }
            //Terminator TLV block

            byte[] TLVBytes = { 0xfe };

            List<byte> allData = new List<byte>();
            allData.AddRange(lengthBytes);
            allData.AddRange(msg.ToByteArray());
            allData.AddRange(TLVBytes);
            byte[] allDataArray = allData.ToArray();

            string prefixCommand = "FF D6 00";
            string blockIndex = "";
            string blockLength = "10";
            string data = "";
            string command = "";
            // Each of the first 31 steps holds 3 × 16 = 48 bytes (1488 = 31 × 48), and later steps
            // hold 15 × 16 = 240 bytes. Example: a 100-byte message gives 4 + 100 + 1 = 105 bytes,
            // so ceil(105 / 48) = 3 steps.
            int nbrBlocs = (allDataArray.Length < 1488) ? (int)Math.Ceiling((double)allDataArray.Length / 48) : 31 + (int)Math.Ceiling((double)(allDataArray.Length - 1488) / 240);
            int j = 0;
            int counter = 0;
            
            for (int i = 1; i <= nbrBlocs; i++)
            {
                // Steps below 32 have three data blocks before their trailer; later steps have
                // fifteen.
                int dataBlocks = (i < 32) ? 3 : 15;
                for (int k = 0; k < dataBlocks; k++)
                {
                    blockIndex = string.Format("{0:X2}", DataBlock(i, k));
                    Reponse resp = Authentification(Util.HexEncoding.GetBytes(blockIndex).First(), "FF FF 7F 7F FF FF", MFKeyType.TypeB);
                    if (resp == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
                    if (resp == Reponse.EchecChargementCle) return Reponse.EchecChargementCle;
                    // start and j both grow by 16 per block written, so they always hold the same
                    // offset.
                    int start = counter * 16;
                    // Full block when sixteen bytes remain, including the case of exactly sixteen.
                    // Otherwise the rest of the array is written, padded with 00.
                    if (j + 16 <= allDataArray.Length)
                    {

                        data = Util.HexFormatting.ToHexString(allDataArray.Skip(start).Take(16).ToArray(), true);
                        command = prefixCommand + " " + (blockIndex) + " " + blockLength + " " + data;
                        if (reader.Exchange(command, 0x9000).SW1SW2 != 0x9000) return Reponse.EchecEcriture;

                    }
                    else
                    {
                        // Example: with 105 bytes, the block at offset 96 gets 9 data bytes and 7
                        // filler zeros. When the array length is a multiple of 16 but the step is
                        // not full, the next block gets sixteen zeros.
                        data = Util.HexFormatting.ToHexString(allDataArray.Skip(start).Take(allDataArray.Length - j).ToArray(), true);
                        string filler = "";
                        for (int l = 0; l < 16 - (allDataArray.Length - j); l++)
                        {
                            filler += " 00";
                        }
                        command = prefixCommand + " " + (blockIndex) + " " + blockLength + " " + data + filler;
                        Console.WriteLine(command);
                        if (reader.Exchange(command, 0x9000).SW1SW2 != 0x9000) return Reponse.EchecEcriture;
                        // Leaves only the inner loop. Because nbrBlocs is rounded up, the short
                        // block always falls in the last step, so the write ends here.
                        break;
                    }
                    j += 16;
                    counter++;
                }
            }
            return Reponse.SuccesEcriture;
        }

        /// <summary>
        /// Reads the length from block 4, the first data block, and works out how many steps to
        /// read. It then reads every data block of those steps, cuts the message out and parses it.
        /// msg stays null on any failure.
        /// </summary>
        public static Reponse Read(out NdefMessage msg)
        {
            msg = null;  
            Reponse resp = Authentification(4, "FF FF 7F 7F FF FF", MFKeyType.TypeB);
            if (resp == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
            string prefixCommand = "FF B0 00";
            string blockIndex = string.Format("{0:X2}", 4);
            string blockLength = "10";
            string command = prefixCommand + " " + blockIndex + " " + blockLength;
            RespApdu res = reader.Exchange(command);
            if (res.SW1SW2 != 0x9000) return Reponse.EchecLecture;
            // Byte 3 of block 4 is the one-byte TLV length; FF there announces the three-byte form
            // that WriteTag uses from 255 bytes on, with the length in bytes 4 and 5.
            int payloadLength = res.Data.ElementAt(3);
            int headerLength = 4;
            if (payloadLength == 0xff)
            {
                payloadLength = res.Data.ElementAt(4) << 8 | res.Data.ElementAt(5);
                headerLength = 6;
            }
            int nbrBlocs;
            // Same step formula as WriteTag, but without the terminator byte. Example: payload 100
            // with header 4 gives 104, so ceil(104 / 48) = 3 steps, or nine blocks of 144 bytes.
            // This can be one step fewer than WriteTag wrote, when that last step held only the
            // FE.
            if (payloadLength + headerLength < 1488)
            {
                nbrBlocs = (int)Math.Ceiling((double)(payloadLength + headerLength) / 48);
            }
            else
            {
                nbrBlocs = 31 + (int)Math.Ceiling((double)(payloadLength + headerLength - 1488) / 240);
            }
            List<byte> allData = new List<byte>();
            // Reads nbrBlocs steps of blocks, the same blocks that WriteTag writes.
            for (int i = 1; i <= nbrBlocs; i++)
            {
                int lastBlock = (i < 32) ? 2 : 14;
                // j runs 0 to 2 or 0 to 14, the same block ranges that WriteTag walks.
                for (int j = 0; j <= lastBlock; j++)
                {
                    blockIndex = string.Format("{0:X2}", DataBlock(i, j));
                    if (Authentification(Util.HexEncoding.GetBytes(blockIndex).First(), "FF FF 7F 7F FF FF", MFKeyType.TypeB) == Reponse.EchecAuthentification) return Reponse.EchecAuthentification;
                    command = "FF B0 00 " + blockIndex + " 10";
                    res = reader.Exchange(command);
                    if (res.SW1SW2 != 0x9000)return Reponse.EchecLecture;
                    // Whole sixteen-byte blocks are appended, so any padding and the FE end up in
                    // the list; the Take after the header skip drops them.
                    allData.AddRange(res.Data);
                }
            }
            // The length header that WriteTag puts in front of the message (00 00 03 and the
            // length) is skipped before taking payloadLength bytes.
            msg = NdefMessage.FromByteArray(allData.Skip(headerLength).Take(payloadLength).ToArray());
            return Reponse.SuccesLecture;
        }
        /// <summary>
        /// Checks block 4 with the key the format methods write, then with the all-FF key. Three
        /// results: SuccesAuthentification means the card is ready, BesoinDeFormattage means only
        /// the all-FF key opens it, and CarteInconnue means neither key does.
        /// </summary>
        public static Reponse testCard() 
        {
            // Any result other than success, including a failed key load, falls through to the
            // all-FF try.
            if (Authentification(4, "FF FF 7F 7F FF FF", MFKeyType.TypeB) != Reponse.SuccesAuthentification)
            {
                if(Authentification(4, "FF FF FF FF FF FF", MFKeyType.TypeB) == Reponse.SuccesAuthentification)
                {
                    return Reponse.BesoinDeFormattage;
                }
                else
                {
                    return Reponse.CarteInconnue;
                }
            }
            else
            {
                return Reponse.SuccesAuthentification;
            }
        }

        /// <summary>
        /// isError is set on every path. When the exception text lacks the removal message, isError
        /// is true but the return is empty, so callers must check isError rather than the text.
        /// </summary>
        public static string ActivateCard(out bool isError)
        {
            try
            {
                reader.ActivateCard(SCard.Const.SCARD_SHARE_MODE.Direct, SCard.Const.SCARD_PROTOCOL.T0orT1);
                isError = false;
            }
            catch(SCard.WinSCardException e)
            {
                isError = true;
                if(e.Message.Contains("The smart card has been removed"))return "Aucune carte détectée dans le lecteur";

            }
            return "";
        }

        public static void finaliser()
        {
            // Disconnects the shared reader object; only a new initialize call replaces it.
            reader.Disconnect();
            isInitialized = false;
        }
        #endregion

        /// <summary>
        /// The card block that WriteTag and Read use for data block k of sector step i. Block
        /// number is k + 4 * i, so step 1 uses blocks 4, 5 and 6, step 2 uses 8, 9 and 10, skipping
        /// every fourth block. From step 32 on, the 16-block sectors of a 4K card start at block 128.
        /// </summary>
        private static int DataBlock(int i, int k)
        {
            // Example: step 33 with k = 0 gives 128 + 16 + 0 = 144, the block after trailer 143
            // that Formattage4K writes.
            return (i < 32) ? k + 4 * i : 128 + 16 * (i - 32) + k;
        }
    }
}
