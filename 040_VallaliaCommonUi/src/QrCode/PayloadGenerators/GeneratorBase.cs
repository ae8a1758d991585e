using System;
using System.Text;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    /// <summary>
    /// Basis der Nutzdaten eines QR-Codes: <see cref="ToString"/> liefert den Text, den der QR-Code kodiert.
    /// </summary>
    public abstract class GeneratorBase
    {
        private static readonly DateTime Epoch2000 = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public abstract override string ToString();

        /// <summary>
        /// Sekunden seit dem 1.1.2000 (UTC); die Vallalia-Nutzdaten tragen damit ihren Erstellungszeitpunkt.
        /// </summary>
        protected static long CurrentTimeInSecsSince2000 => (long)(DateTime.UtcNow - Epoch2000).TotalSeconds;

        /// <summary>
        /// Maskiert die Zeichen, die in MECARD/MEBKM-Feldern Trennzeichen sind, mit einem Backslash:
        /// \ ; , : (simple: nur das Feldende ;).
        /// </summary>
        protected static string EscapeInput(string input, bool simple = false)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }
            var reserved = simple ? ";" : "\\;,:";
            var result = new StringBuilder(input.Length);
            foreach (var c in input)
            {
                if (reserved.IndexOf(c) >= 0)
                {
                    result.Append('\\');
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
