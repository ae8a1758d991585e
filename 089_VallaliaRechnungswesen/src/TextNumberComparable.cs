using System.Diagnostics;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Beim Vergleich von Texten werden Zahlen richtig behandelt (nach ihrer Wertigkeit).
    /// </summary>
    [DebuggerDisplay("{" + nameof(Text) + "}")]
    public sealed class TextNumberComparable : System.IComparable<TextNumberComparable>, System.IComparable
    {
        private readonly string text;
        private readonly decimal? number;
        private readonly bool checkIfNumber;
        private readonly object userData;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="TextNumberComparable"/> Klasse.
        /// </summary>
        /// <param name="text">Der Text.</param>
        /// <param name="checkIfNumber">true wenn es sich um eine Zahl handelt, ansonsten false.</param>
        /// <param name="userData">Die optionalen Benutzerdaten.</param>
        public TextNumberComparable(string text, bool checkIfNumber = true, object userData = null)
        {
            // Interpolating turns a null text into an empty string, so text is never null and the
            // comparisons below need no null check.
            this.text = $"{text}";
            this.checkIfNumber = checkIfNumber;
            this.userData = userData;

            // The number is only parsed when checkIfNumber is set, using the current culture; text
            // that does not parse leaves number null and is then ordered as text.
            if (checkIfNumber && decimal.TryParse(this.text, out decimal number))
            {
                this.number = number;
            }
        }

        /// <summary>
        /// Der Text.
        /// </summary>
        public string Text => text;

        /// <summary>
        /// Die Zahl.
        /// </summary>
        public decimal? Number => number;

        /// <summary>
        /// Die userdefinierten Daten.
        /// </summary>
        public object UserData => userData;

        /// <summary>
        /// Vergleicht den aktuellen Wert mit einem anderen Wert. Zahlen werden nach ihrem Wert verglichen und nicht nach Textreihenfolge.
        /// </summary>
        /// <param name="other">Ein Objekt, das mit diesem Objekt verglichen werden soll.</param>
        /// <returns>Ein Wert, der die relative Reihenfolge der verglichenen Objekte angibt.</returns>
        public int CompareTo(TextNumberComparable other)
        {
            // Numeric ordering only applies when this instance was created with checkIfNumber; the
            // other instance's flag is not consulted.
            if (checkIfNumber)
            {
                // Empty text sorts before any non-empty text.
                if (!string.IsNullOrEmpty(text) && string.IsNullOrEmpty(other.text))
                {
                    return 1;
                }

                if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(other.text))
                {
                    return -1;
                }

                // Two numbers are ordered by value, so "9" comes before "10"; equal values such as
                // "1.0" and "1" fall through to the text comparison.
                if (number != null && other.number != null)
                {
                    var nr = number.Value.CompareTo(other.number.Value);
                    if (nr != 0)
                    {
                        return nr;
                    }
                }
                else
                {
                    // When only one side is a number, the number sorts before the text.
                    if (number != null)
                    {
                        return -1;
                    }

                    if (other.number != null)
                    {
                        return 1;
                    }
                }
            }

            // Culture-sensitive string comparison; a null other throws here or above.
            return text.CompareTo(other.text);
        }

        /// <summary>
        /// Vergleicht den aktuellen Wert mit einem anderen Wert. Zahlen werden nach ihrem Wert verglichen und nicht nach Textreihenfolge.
        /// </summary>
        /// <param name="obj">Ein Objekt, das mit diesem Objekt verglichen werden soll.</param>
        /// <returns>Ein Wert, der die relative Reihenfolge der verglichenen Objekte angibt.</returns>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            if (obj is TextNumberComparable comparable)
            {
                return CompareTo(comparable);
            }

            // Any other object that is not a TextNumberComparable is treated as larger than this one.
            return -1;
        }

        /// <summary>
        /// Gibt eine Zeichenfolge zurueck, die dieses Objekt darstellt.
        /// </summary>
        /// <returns>Eine Zeichenfolge, die diese Instanz repraesentiert.</returns>
        public override string ToString()
        {
            return text;
        }
    }
}
