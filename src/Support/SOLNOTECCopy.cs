/*
 * Converts between strings and bytes one character per byte, and expands \xHH escapes in text into
 * single characters.
 */
using System;
using System.Text;

namespace SOLNOTEC.Support
{
    public static class SOLNOTECCopy
    {
        public static string BytesToString(byte[] data)
        {
            if (data == null)
            {
                return String.Empty;
            }
            //
            char[] chars = new char[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte becomes the character with the same code 0..255.
                chars[i] = (char)data[i];
            }
            return new string(chars);
        }

        public static byte[] StringToBytes(string data)
        {
            if (data == null)
            {
                return new byte[0];
            }
            byte[] bytes = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                // Keeps only the low 8 bits: U+0141 becomes 0x41.
                bytes[i] = (byte)data[i];
            }
            return bytes;
        }

        public static string ToBinaryString(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            //
            var builder = new StringBuilder(input.Length);
            for (var i = 0; i < input.Length; ++i)
            {
                // Needs two characters after "x": "\x0d" becomes character 13; non-hex digits are
                // copied literally.
                if (input[i] == '\\' && i + 3 < input.Length && input[i + 1] == 'x')
                {
                    var high = FromHexChar(input[i + 2]);
                    var low = FromHexChar(input[i + 3]);
                    if (high >= 0 && low >= 0)
                    {
                        builder.Append((char)((high << 4) | low));
                        i += 3;
                        continue;
                    }
                }
                builder.Append(input[i]);
            }
            return builder.ToString();
        }

        private static int FromHexChar(char c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'a' && c <= 'f') return c - 'a' + 0xa;
            if (c >= 'A' && c <= 'F') return c - 'A' + 0xa;
            // Returns -1 for non-hex characters so the caller keeps the text.
            return -1;
        }
    }
}
