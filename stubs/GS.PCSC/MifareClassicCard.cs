// Stand-in for a Mifare Classic card behind a PC/SC reader: it answers the reader's pseudo-APDUs
// (load key, authenticate, read and write a block) from memory. Access bits are not enforced.
using System;
using TELSALIA.Util.Hex;

namespace GS.PCSC
{
    public class MifareClassicCard
    {
        /// <summary>The trailer of every sector of a card as it comes from the factory.</summary>
        public const string FactoryTrailer = "FF FF FF FF FF FF FF 07 80 69 FF FF FF FF FF FF";

        private static readonly byte[] Success = { 0x90, 0x00 };
        private static readonly byte[] Failure = { 0x63, 0x00 };
        private static readonly byte[] NotSupported = { 0x6D, 0x00 };

        private readonly byte[][] blocks;
        private byte[] loadedKey;
        private int authenticatedSector = -1;

        /// <summary>
        /// A 1K card (is4K false: 16 sectors of 4 blocks) or a 4K card (32 sectors of 4 blocks,
        /// then 8 of 16), data blocks zero and every sector trailer set to trailer.
        /// </summary>
        public MifareClassicCard(bool is4K, string trailer = FactoryTrailer)
        {
            blocks = new byte[is4K ? 256 : 64][];
            byte[] trailerBytes = HexEncoding.GetBytes(trailer);
            for (int block = 0; block < blocks.Length; block++)
                blocks[block] = IsTrailer(block) ? (byte[])trailerBytes.Clone() : new byte[16];
        }

        internal void Reset()
        {
            loadedKey = null;
            authenticatedSector = -1;
        }

        internal byte[] Transmit(byte[] apdu)
        {
            if (apdu.Length < 5 || apdu[0] != 0xFF || apdu[2] != 0x00)
                return NotSupported;
            switch (apdu[1])
            {
                case 0x82: // load key: FF 82 00 00 06 <key>
                    if (apdu[4] != 6 || apdu.Length != 11)
                        return Failure;
                    loadedKey = new byte[6];
                    Array.Copy(apdu, 5, loadedKey, 0, 6);
                    return Success;
                case 0x86: // authenticate: FF 86 00 00 05 01 00 <block> <60|61> 00
                    return apdu.Length == 10 ? Authenticate(apdu[7], apdu[8]) : Failure;
                case 0xB0: // read: FF B0 00 <block> 10
                    if (!MayAccess(apdu[3]) || apdu[4] != 16)
                        return Failure;
                    byte[] reply = new byte[18];
                    Array.Copy(blocks[apdu[3]], reply, 16);
                    Array.Copy(Success, 0, reply, 16, 2);
                    return reply;
                case 0xD6: // write: FF D6 00 <block> 10 <16 bytes>
                    if (!MayAccess(apdu[3]) || apdu[4] != 16 || apdu.Length != 21)
                        return Failure;
                    Array.Copy(apdu, 5, blocks[apdu[3]], 0, 16);
                    return Success;
                default:
                    return NotSupported;
            }
        }

        private byte[] Authenticate(int block, byte keyType)
        {
            authenticatedSector = -1;
            if (block >= blocks.Length || loadedKey == null || (keyType != 0x60 && keyType != 0x61))
                return Failure;
            byte[] trailer = blocks[TrailerOf(SectorOf(block))];
            int keyOffset = keyType == 0x60 ? 0 : 10;
            for (int i = 0; i < 6; i++)
            {
                if (trailer[keyOffset + i] != loadedKey[i])
                    return Failure;
            }
            authenticatedSector = SectorOf(block);
            return Success;
        }

        private bool MayAccess(int block)
        {
            return block < blocks.Length && SectorOf(block) == authenticatedSector;
        }

        private static int SectorOf(int block)
        {
            return block < 128 ? block / 4 : 32 + (block - 128) / 16;
        }

        private static int TrailerOf(int sector)
        {
            return sector < 32 ? sector * 4 + 3 : 128 + (sector - 32) * 16 + 15;
        }

        private static bool IsTrailer(int block)
        {
            return TrailerOf(SectorOf(block)) == block;
        }
    }
}
