/*
 * Static text helpers: an MD5 digest for one-way hashing, a reversible AES round trip whose key
 * and IV come from the class's fixed password and salt, and a regex filter for unwanted
 * characters. Encript and Decript must keep identical derivation steps, or text made by one cannot
 * be read back by the other.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace DorroVio.Model.Security
{
    public static class Encrypteur
    {
        private static string ClePublic = "KEY_PLACEHOLDER";
        private static readonly byte[] SelPlaceholder = Encoding.UTF8.GetBytes("SALT_PLACEHOLDER");

        /// <summary>
        /// Hashes the UTF-16 bytes of the input, so hashing the same text as UTF-8 gives a
        /// different digest; the 16-byte result comes back as uppercase hex pairs joined by
        /// hyphens, 47 characters in all.
        /// </summary>
        public static string Encrypt(string cleanString)
        {
            Byte[] bytesToHash = new UnicodeEncoding().GetBytes(cleanString);
            byte[] hash = ((HashAlgorithm)CryptoConfig.CreateFromName("MD5")).ComputeHash(bytesToHash);
            return BitConverter.ToString(hash);
        }
        public static string Encript(string text)
        {
            byte[] array = Encoding.UTF8.GetBytes(text);

            using (Aes aesAlg = Aes.Create())
            {
                // PBKDF2 output is one continuous stream: the first 32 bytes become the AES-256
                // key and the next 16 the IV, so reordering these calls or changing their sizes
                // breaks decryption of stored values.
                Rfc2898DeriveBytes keyStuffing = new Rfc2898DeriveBytes(ClePublic, SelPlaceholder);

                aesAlg.Key = keyStuffing.GetBytes(32);
                aesAlg.IV = keyStuffing.GetBytes(16);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aesAlg.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(array, 0, array.Length);
                        // Closing flushes the final padded block into memoryStream, which must
                        // happen before ToArray or the tail is lost.
                        cryptoStream.Close();
                    }
                    return Convert.ToBase64String(memoryStream.ToArray());
                }
            }
        }
        public static string Decript(string text)
        {
            // Expects Encript output: malformed Base64 throws FormatException, and data encrypted
            // with other key material fails on padding when the stream closes.
            byte[] array = Convert.FromBase64String(text);

            using (Aes aesAlg = Aes.Create())
            {
                Rfc2898DeriveBytes keyStuffing = new Rfc2898DeriveBytes(ClePublic, SelPlaceholder);

                aesAlg.Key = keyStuffing.GetBytes(32);
                aesAlg.IV = keyStuffing.GetBytes(16);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aesAlg.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(array, 0, array.Length);
                        cryptoStream.Close();
                    }
                    return Encoding.UTF8.GetString(memoryStream.ToArray());
                }
            }
        }
        public static string CleanStringRegex(string inputText)
        {
            var options = RegexOptions.IgnoreCase;

            // Keeps backslash, period, !, ?, both quote marks, comma, hyphen, word characters,
            // whitespace and @, and removes the rest, so "a<b>#c" becomes "abc".
            string pattern = "[^\\\\\\.!?\"',\\-\\w\\s@]";
            return ReplaceRegex(inputText, pattern, options);
        }
        private static string ReplaceRegex(string inputText, string regularExpression, RegexOptions options)
        {
            var regex = new Regex(regularExpression, options);
            return regex.Replace(inputText, "");
        }
    }
}
