using System;
using System.IO;

namespace Vallalia.Text
{
    /// <summary>
    /// Decodes the quoted-printable content transfer encoding (RFC 2045).
    /// </summary>
    public static class QuotedPrintable
    {
        /// <summary>
        /// Writes the bytes of one encoded line (without its soft line break) to <paramref name="output"/>:
        /// "=XX" gives the byte XX, every other character its own code. An "=" not followed by two
        /// hex digits is kept as it is.
        /// </summary>
        public static void DecodeLine(string line, Stream output)
        {
            if (output == null) throw new ArgumentNullException(nameof(output));
            if (string.IsNullOrEmpty(line)) return;

            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                int high, low;
                if (c == '=' && i + 2 < line.Length && (high = HexValue(line[i + 1])) >= 0 && (low = HexValue(line[i + 2])) >= 0)
                {
                    output.WriteByte((byte)((high << 4) | low));
                    i += 2;
                }
                else
                {
                    output.WriteByte(c <= '\u00FF' ? (byte)c : (byte)'?');
                }
            }
        }

        private static int HexValue(char c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'A' && c <= 'F') return c - 'A' + 10;
            if (c >= 'a' && c <= 'f') return c - 'a' + 10;
            return -1;
        }
    }
}
