using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Vallalia.Text
{
    /// <summary>
    /// Decodes the encoded words of mail headers (RFC 2047), such as
    /// "=?iso-8859-1?Q?Gr=FC=DFe?=" or "=?utf-8?B?R3LDvMOfZQ==?=".
    /// </summary>
    public static class MimeDecoder
    {
        private static readonly Regex EncodedWord = new Regex(@"=\?(?<charset>[^?*]+)(\*[^?]*)?\?(?<encoding>[BbQq])\?(?<text>[^?]*)\?=", RegexOptions.Compiled);

        /// <summary>
        /// Returns <paramref name="text"/> with its encoded words decoded.
        /// </summary>
        public static string Decode(string text)
        {
            Encoding encoding;
            return Decode(text, out encoding);
        }

        /// <summary>
        /// Returns <paramref name="text"/> with its encoded words decoded; <paramref name="encoding"/> is the
        /// charset of the first encoded word, or null when the text has none. White space between two
        /// encoded words is dropped; a word in an unknown charset stays as it is.
        /// </summary>
        public static string Decode(string text, out Encoding encoding)
        {
            encoding = null;
            if (string.IsNullOrEmpty(text)) return text;

            var result = new StringBuilder(text.Length);
            int position = 0;
            bool lastWasEncoded = false;
            foreach (Match match in EncodedWord.Matches(text))
            {
                string between = text.Substring(position, match.Index - position);
                string decoded = DecodeWord(match, ref encoding);
                if (!(lastWasEncoded && decoded != null && between.Trim().Length == 0))
                    result.Append(between);
                result.Append(decoded ?? match.Value);
                lastWasEncoded = decoded != null;
                position = match.Index + match.Length;
            }
            result.Append(text, position, text.Length - position);
            return result.ToString();
        }

        private static string DecodeWord(Match match, ref Encoding firstEncoding)
        {
            Encoding charset;
            try
            {
                charset = Encoding.GetEncoding(match.Groups["charset"].Value);
            }
            catch (ArgumentException)
            {
                return null;
            }

            byte[] bytes;
            string encodedText = match.Groups["text"].Value;
            if (char.ToUpperInvariant(match.Groups["encoding"].Value[0]) == 'B')
            {
                try
                {
                    bytes = Convert.FromBase64String(encodedText);
                }
                catch (FormatException)
                {
                    return null;
                }
            }
            else
            {
                using (var stream = new MemoryStream())
                {
                    QuotedPrintable.DecodeLine(encodedText.Replace('_', ' '), stream);
                    bytes = stream.ToArray();
                }
            }

            if (firstEncoding == null) firstEncoding = charset;
            return charset.GetString(bytes);
        }
    }
}
