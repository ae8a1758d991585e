/*
 * Wraps a text and caller data and orders instances for sorting: with number checking on, empty
 * texts come first, texts that parse as decimals sort by value ahead of other texts, and ordinal
 * text comparison breaks every remaining tie.
 */
using System.Diagnostics;
using System;


namespace Vallalia.Data.Faktura.Comparable
{
    [DebuggerDisplay("{Text}")]
    public sealed class TextNumberComparable : IComparable<TextNumberComparable>, IComparable
    {
        public string Text { get; }
        public object UserData { get; }
        private readonly decimal? _number;
        private readonly bool _checkIfNumber;

        public TextNumberComparable(string text, bool checkIfNumber, object userData)
        {
            Text = text;
            _checkIfNumber = checkIfNumber;
            UserData = userData;

            // Parsing uses decimal.TryParse with the current culture; text that fails to parse
            // leaves _number null, so it ranks as non-numeric.
            if (checkIfNumber)
            {
                decimal result;
                if (decimal.TryParse(Text, out result))
                    _number = result;
            }
        }

        /// <summary>
        /// Only this instance's flag picks the mode. With checking on, "9" against "10" compares 9
        /// with 10 and returns negative, where ordinal order would put "10" first; "01" against "1"
        /// ties numerically and falls through to the ordinal compare.
        /// </summary>
        public int CompareTo(TextNumberComparable other)
        {
            if (!_checkIfNumber)
                return string.Compare(Text, other.Text, StringComparison.Ordinal);

            if (!string.IsNullOrEmpty(Text) && string.IsNullOrEmpty(other.Text))
                return 1;

            if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(other.Text))
                return -1;

            if (_number != null && other._number != null)
            {
                var v = _number.Value.CompareTo(other._number.Value);

                if (v != 0)
                    return v;
            }
            else
            {
                if (_number != null)
                    return -1;

                if (other._number != null)
                    return 1;
            }

            return string.Compare(Text, other.Text, StringComparison.Ordinal);
        }

        /// <summary>
        /// Null sorts before this instance; any other object that is not a TextNumberComparable
        /// sorts after it.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            var temp = obj as TextNumberComparable;

            if (temp == null)
                return -1;

            return CompareTo(temp);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
