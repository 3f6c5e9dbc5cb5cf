using System;
using System.Text;

namespace TELSALIA.Util.Hex
{
    public enum ValueFormat
    {
        Hex
    }

    public static class HexEncoding
    {
        /// <summary>
        /// Hex text to bytes, two digits a byte; white space between bytes is ignored.
        /// </summary>
        public static byte[] GetBytes(string hexString)
        {
            StringBuilder digits = new StringBuilder();
            foreach (char c in hexString)
            {
                if (!char.IsWhiteSpace(c))
                    digits.Append(c);
            }
            if (digits.Length % 2 != 0)
                throw new FormatException("Hex text must have two digits a byte: " + hexString);

            byte[] bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)((HexValue(digits[2 * i]) << 4) | HexValue(digits[2 * i + 1]));
            return bytes;
        }

        private static int HexValue(char c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'A' && c <= 'F') return c - 'A' + 10;
            if (c >= 'a' && c <= 'f') return c - 'a' + 10;
            throw new FormatException("Not a hex digit: '" + c + "'");
        }
    }

    public static class HexFormatting
    {
        /// <summary>
        /// Upper-case two-digit hex, the bytes separated by one space when spaced is true.
        /// </summary>
        public static string ToHexString(byte[] data, bool spaced)
        {
            return ToHexString(data, 0, data.Length, spaced);
        }

        private static string ToHexString(byte[] data, int offset, int count, bool spaced)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = offset; i < offset + count; i++)
            {
                if (spaced && i > offset)
                    sb.Append(' ');
                sb.Append(data[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The title, then the first length bytes of data, bytesPerLine to a line; the following
        /// lines are indented to the width of the title.
        /// </summary>
        public static string Dump(string title, byte[] data, int length, int bytesPerLine, ValueFormat format)
        {
            StringBuilder sb = new StringBuilder(title);
            string indent = new string(' ', title.Length);
            for (int offset = 0; offset < length; offset += bytesPerLine)
            {
                if (offset > 0)
                    sb.Append(Environment.NewLine).Append(indent);
                sb.Append(ToHexString(data, offset, Math.Min(bytesPerLine, length - offset), true));
            }
            return sb.ToString();
        }
    }
}
