// Stand-in: a small NDEF message library written for this project (none is served on NuGet).
// It encodes and decodes messages in the NFC Forum NDEF format; chunked records are not handled.
using System;
using System.Collections.Generic;
using System.IO;

namespace NdefLibrary.Ndef
{
    public enum TypeNameFormatType : byte
    {
        Empty = 0x00,
        NfcRtd = 0x01,
        Mime = 0x02,
        Uri = 0x03,
        ExternalRtd = 0x04,
        Unknown = 0x05,
        Unchanged = 0x06,
        Reserved = 0x07
    }

    public class NdefRecord
    {
        public TypeNameFormatType TypeNameFormat { get; set; }
        public byte[] Type { get; set; } = new byte[0];
        public byte[] Id { get; set; } = new byte[0];
        public byte[] Payload { get; set; } = new byte[0];
    }

    /// <summary>
    /// An NDEF message: a list of records.
    /// </summary>
    public class NdefMessage : List<NdefRecord>
    {
        private const byte MB = 0x80, ME = 0x40, SR = 0x10, IL = 0x08, TNF = 0x07;

        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            for (int i = 0; i < Count; i++)
            {
                NdefRecord record = this[i];
                bool shortRecord = record.Payload.Length < 256;
                byte header = (byte)record.TypeNameFormat;
                if (i == 0) header |= MB;
                if (i == Count - 1) header |= ME;
                if (shortRecord) header |= SR;
                if (record.Id.Length > 0) header |= IL;

                stream.WriteByte(header);
                stream.WriteByte((byte)record.Type.Length);
                if (shortRecord)
                    stream.WriteByte((byte)record.Payload.Length);
                else
                    for (int shift = 24; shift >= 0; shift -= 8)
                        stream.WriteByte((byte)(record.Payload.Length >> shift));
                if (record.Id.Length > 0)
                    stream.WriteByte((byte)record.Id.Length);
                stream.Write(record.Type, 0, record.Type.Length);
                stream.Write(record.Id, 0, record.Id.Length);
                stream.Write(record.Payload, 0, record.Payload.Length);
            }
            return stream.ToArray();
        }

        public static NdefMessage FromByteArray(byte[] data)
        {
            NdefMessage message = new NdefMessage();
            int pos = 0;
            while (pos < data.Length)
            {
                byte header = data[pos++];
                int typeLength = data[pos++];
                int payloadLength = data[pos++];
                if ((header & SR) == 0)
                {
                    for (int i = 0; i < 3; i++)
                        payloadLength = (payloadLength << 8) | data[pos++];
                }
                int idLength = (header & IL) != 0 ? data[pos++] : 0;

                NdefRecord record = new NdefRecord { TypeNameFormat = (TypeNameFormatType)(header & TNF) };
                record.Type = Take(data, ref pos, typeLength);
                record.Id = Take(data, ref pos, idLength);
                record.Payload = Take(data, ref pos, payloadLength);
                message.Add(record);
                if ((header & ME) != 0)
                    break;
            }
            return message;
        }

        private static byte[] Take(byte[] data, ref int pos, int length)
        {
            if (pos + length > data.Length)
                throw new ArgumentException("The NDEF record is longer than the data.", "data");
            byte[] part = new byte[length];
            Array.Copy(data, pos, part, 0, length);
            pos += length;
            return part;
        }
    }
}
