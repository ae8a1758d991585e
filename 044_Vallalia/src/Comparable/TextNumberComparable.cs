/*
 * Wraps a string with optional user data and sorts it. With number checking on, empty or null text
 * sorts first, then text that parses as a decimal by value, then other text by ordinal order;
 * otherwise plain ordinal order is used.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Comparable
{
    [DebuggerDisplay("{Text}")]
    public sealed class TextNumberComparable : IComparable<TextNumberComparable>,
        IComparable
    {
        /// <summary>
        /// Stays null when checking is off or the text does not parse as a decimal in the current
        /// culture.
        /// </summary>
        private readonly decimal? _number;
        private readonly bool _checkIfNumber;

        public TextNumberComparable(string text, bool checkIfNumber, object userData )
        {
            Text = text;
            _checkIfNumber = checkIfNumber;
            UserData = userData;
            if (!checkIfNumber) return;
            decimal number;
            if (decimal.TryParse(Text, out number))
            {
                _number = number;
            }
        }

        public string Text { get; private set; }
        public object UserData { get; private set; }

        public int CompareTo(TextNumberComparable other)
        {
            // Only this instance's flag decides the mode, even if the other instance was built
            // without checking.
            if (!_checkIfNumber)
                return string.Compare(Text, other.Text, StringComparison.Ordinal);

            if (!string.IsNullOrEmpty(Text) && 
                string.IsNullOrEmpty(other.Text)) return 1;

            if (string.IsNullOrEmpty(Text) &&
                !string.IsNullOrEmpty(other.Text)) return -1;

            if (_number.HasValue && other._number.HasValue)
            {
                // Equal values such as "1" and "1.0" fall through to ordinal text order.
                var c = _number.Value.CompareTo(other._number.Value);  // returns 0 if equal, < 0 if this comes first, >0
                if (c != 0)
                    return c;
            }
            else
                if (_number.HasValue) return -1;
            else
            if (other._number.HasValue) return 1;


            return string.Compare(Text, other.Text, StringComparison.Ordinal);
        }

        public int CompareTo(object obj)
        {
            // Null sorts before any instance; other types sort after it.
            if (obj == null) return 1;
            var other = obj as TextNumberComparable;
            return other != null ? CompareTo(other) : -1;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
