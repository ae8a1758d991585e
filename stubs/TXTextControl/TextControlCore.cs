// Stands in for TX Text Control .NET for Windows Forms: the document behind TextControl and ServerTextControl.
// The text and its formatting live in a WinForms RichTextBox; the text fields are kept beside it.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TXTextControl
{
    internal sealed class TextControlCore
    {
        internal TextControlCore(RichTextBox box)
        {
            Box = box;
            TextFields = new TextFieldCollection(this);
        }

        internal RichTextBox Box { get; }
        internal TextFieldCollection TextFields { get; }
        internal int InputStart => Box.SelectionStart;

        internal void ReplaceRange(int start, int length, string text)
        {
            int keepStart = Box.SelectionStart, keepLength = Box.SelectionLength;
            Box.Select(start, length);
            Box.SelectedText = text;
            if (keepStart <= start) Box.Select(keepStart, keepLength);
        }

        /// <summary>Moves the fields after <paramref name="field"/> by <paramref name="delta"/> characters.</summary>
        internal void Shift(TextField field, int delta)
        {
            foreach (var f in TextFields.Items.Where(f => f != field && f.Start > field.Start)) f.Start += delta;
        }

        /// <summary>Finds text from <paramref name="start"/> (-1: from the input position); selects it unless NoHighlight is set.</summary>
        internal int Find(string text, int start, FindOptions options)
        {
            if (string.IsNullOrEmpty(text)) return -1;
            if (start < 0) start = Box.SelectionStart + Box.SelectionLength;
            var finds = RichTextBoxFinds.None;
            if ((options & FindOptions.MatchCase) != 0) finds |= RichTextBoxFinds.MatchCase;
            if ((options & FindOptions.FindWholeWordsOnly) != 0) finds |= RichTextBoxFinds.WholeWord;
            string all = Box.Text;
            if (start > all.Length) return -1;
            var comparison = (options & FindOptions.MatchCase) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int found = all.IndexOf(text, start, comparison);
            while (found >= 0 && (finds & RichTextBoxFinds.WholeWord) != 0 && !IsWholeWord(all, found, text.Length))
                found = all.IndexOf(text, found + 1, comparison);
            if (found >= 0 && (options & FindOptions.NoHighlight) == 0) Box.Select(found, text.Length);
            else if (found < 0 && (options & FindOptions.NoMessageBox) == 0 && Box.IsHandleCreated)
                MessageBox.Show(Box, "Der Suchtext wurde nicht gefunden.");
            return found;
        }

        private static bool IsWholeWord(string all, int at, int length)
            => (at == 0 || !char.IsLetterOrDigit(all[at - 1])) && (at + length >= all.Length || !char.IsLetterOrDigit(all[at + length]));

        internal void Load(string data, StringStreamType type)
        {
            TextFields.Items.Clear();
            if (type == StringStreamType.RichTextFormat) Box.Rtf = data;
            else Box.Text = data ?? string.Empty;
        }

        internal void Save(out string data, StringStreamType type)
            => data = type == StringStreamType.RichTextFormat ? Box.Rtf : Box.Text;

        internal void Load(Stream stream, StreamType type)
        {
            using (var reader = new StreamReader(stream))
                Load(reader.ReadToEnd(), ToStringType(type));
        }

        internal void Save(Stream stream, StreamType type)
        {
            Save(out string data, ToStringType(type));
            var writer = new StreamWriter(stream);
            writer.Write(data);
            writer.Flush();
        }

        /// <summary>Only plain text and RTF are read and written here; every other format is taken as RTF.</summary>
        private static StringStreamType ToStringType(StreamType type)
            => type == StreamType.PlainText ? StringStreamType.PlainText : StringStreamType.RichTextFormat;
    }
}
