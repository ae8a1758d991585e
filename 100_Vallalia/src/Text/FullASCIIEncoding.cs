using System;
using System.Text;

namespace Vallalia.Text
{
    /// <summary>
    /// A single-byte encoding that maps every byte 0-255 to the character with the same code and
    /// back, so text read with it gives the original bytes again, whatever charset they are in.
    /// </summary>
    public sealed class FullASCIIEncoding : Encoding
    {
        /// <summary>The one instance.</summary>
        public static readonly FullASCIIEncoding Instance = new FullASCIIEncoding();

        private FullASCIIEncoding()
        {
        }

        public override bool IsSingleByte => true;

        public override int GetByteCount(char[] chars, int index, int count)
        {
            return count;
        }

        /// <summary>
        /// Characters above 255 cannot be written and become '?'.
        /// </summary>
        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            for (int i = 0; i < charCount; i++)
            {
                char c = chars[charIndex + i];
                bytes[byteIndex + i] = c <= '\u00FF' ? (byte)c : (byte)'?';
            }
            return charCount;
        }

        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            return count;
        }

        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            for (int i = 0; i < byteCount; i++)
            {
                chars[charIndex + i] = (char)bytes[byteIndex + i];
            }
            return byteCount;
        }

        public override int GetMaxByteCount(int charCount)
        {
            return charCount;
        }

        public override int GetMaxCharCount(int byteCount)
        {
            return byteCount;
        }
    }
}
