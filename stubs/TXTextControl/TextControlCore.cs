// Stands in for TX Text Control .NET for Windows Forms: the document behind TextControl, ServerTextControl and the
// text parts (headers, footers, text frames). The text and its character format live in a WinForms RichTextBox;
// fields, targets, links, tables, images and frames are kept beside it as objects with their positions. The text fields
// are saved into the RTF as an ignorable group {\*\txfields ...} before its closing brace and read back from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace TXTextControl
{
    internal sealed class TextControlCore
    {
        internal TextControlCore(RichTextBox box)
        {
            Box = box;
            TextFields = new TextFieldCollection(this);
            DocumentTargets = new DocumentTargetCollection(this);
            DocumentLinks = new DocumentLinkCollection(this);
            PageNumberFields = new PageNumberFieldCollection(this);
            Tables = new TableCollection(this);
            Images = new ImageCollection(this);
            TextFrames = new TextFrameCollection(this);
            Selection = new Selection(this);
            ParagraphFormat = new ParagraphFormat();
        }

        internal RichTextBox Box { get; }
        internal Selection Selection { get; }
        internal TextFieldCollection TextFields { get; }
        internal DocumentTargetCollection DocumentTargets { get; }
        internal DocumentLinkCollection DocumentLinks { get; }
        internal PageNumberFieldCollection PageNumberFields { get; }
        internal TableCollection Tables { get; }
        internal ImageCollection Images { get; }
        internal TextFrameCollection TextFrames { get; }
        internal ParagraphFormat ParagraphFormat { get; }
        internal int InputStart => Box.SelectionStart;

        /// <summary>Raised after the text changed through this document.</summary>
        internal event EventHandler Changed;

        internal void ReplaceRange(int start, int length, string text)
        {
            int keepStart = Box.SelectionStart, keepLength = Box.SelectionLength;
            start = Math.Max(0, Math.Min(start, Box.TextLength));
            length = Math.Max(0, Math.Min(length, Box.TextLength - start));
            Box.Select(start, length);
            Box.SelectedText = text ?? string.Empty;
            if (keepStart <= start) Box.Select(keepStart, keepLength);
            Changed?.Invoke(this, EventArgs.Empty);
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
            string all = Box.Text;
            if (start > all.Length) return -1;
            var comparison = (options & FindOptions.MatchCase) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            bool whole = (options & FindOptions.FindWholeWordsOnly) != 0;
            int found = (options & FindOptions.Reverse) != 0 ? all.LastIndexOf(text, Math.Max(0, Math.Min(start, all.Length - 1)), comparison) : all.IndexOf(text, start, comparison);
            while (found >= 0 && whole && !IsWholeWord(all, found, text.Length))
                found = found + 1 < all.Length ? all.IndexOf(text, found + 1, comparison) : -1;
            if (found >= 0 && (options & FindOptions.NoHighlight) == 0) Box.Select(found, text.Length);
            else if (found < 0 && (options & FindOptions.NoMessageBox) == 0 && Box.IsHandleCreated)
                MessageBox.Show(Box, "Der Suchtext wurde nicht gefunden.");
            return found;
        }

        private static bool IsWholeWord(string all, int at, int length)
            => (at == 0 || !char.IsLetterOrDigit(all[at - 1])) && (at + length >= all.Length || !char.IsLetterOrDigit(all[at + length]));

        internal void Clear()
        {
            TextFields.Items.Clear();
            DocumentTargets.Items.Clear();
            DocumentLinks.Items.Clear();
            PageNumberFields.Items.Clear();
            Tables.Items.Clear();
            Images.Items.Clear();
            TextFrames.Items.Clear();
        }

        internal void Load(string data, StringStreamType type)
        {
            Clear();
            SetText(data, type);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void SetText(string data, StringStreamType type)
        {
            if (type == StringStreamType.RichTextFormat && data != null && data.TrimStart().StartsWith("{\\rtf"))
            {
                var saved = TakeFields(ref data);
                Box.Rtf = data;
                AddFields(saved, 0);
            }
            else Box.Text = data ?? string.Empty;
        }

        internal void Save(out string data, StringStreamType type)
            => data = type == StringStreamType.RichTextFormat ? WithFields(Box.Rtf) : Box.Text;

        private const string FieldsGroup = "{\\*\\txfields";

        /// <summary>The RTF with the text fields written before its closing brace: {\txfield id start length editable deleteable name}.</summary>
        private string WithFields(string rtf)
        {
            int end = rtf.LastIndexOf('}');
            if (TextFields.Items.Count == 0 || end < 0) return rtf;
            var sb = new StringBuilder(FieldsGroup);
            foreach (var f in TextFields.Items)
                sb.Append("{\\txfield ").Append(f.ID).Append(' ').Append(f.Start).Append(' ').Append(f.Length).Append(' ')
                  .Append(f.Editable ? 1 : 0).Append(' ').Append(f.Deleteable ? 1 : 0).Append(' ')
                  .Append((f.Name ?? string.Empty).Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}")).Append('}');
            return rtf.Substring(0, end) + sb.Append('}') + rtf.Substring(end);
        }

        /// <summary>Takes the text-field group out of the RTF and gives its entries (id, start, length, editable, deleteable, name).</summary>
        private static List<string[]> TakeFields(ref string rtf)
        {
            var fields = new List<string[]>();
            int at = rtf.IndexOf(FieldsGroup, StringComparison.Ordinal);
            if (at < 0) return fields;
            int i = at + FieldsGroup.Length, depth = 1;
            var entry = new StringBuilder();
            for (; i < rtf.Length && depth > 0; i++)
            {
                char c = rtf[i];
                if (c == '\\' && i + 1 < rtf.Length && (rtf[i + 1] == '\\' || rtf[i + 1] == '{' || rtf[i + 1] == '}')) entry.Append(rtf[++i]);
                else if (c == '{') { depth++; entry.Clear(); }
                else if (c == '}')
                {
                    if (--depth == 1 && entry.ToString().StartsWith("\\txfield ", StringComparison.Ordinal))
                        fields.Add(entry.ToString().Substring(9).Split(new[] { ' ' }, 6));
                }
                else entry.Append(c);
            }
            rtf = rtf.Remove(at, i - at);
            return fields;
        }

        /// <summary>Adds the saved fields over the document's text, their positions moved by <paramref name="offset"/>.</summary>
        private void AddFields(List<string[]> saved, int offset)
        {
            string text = Box.Text;
            foreach (var s in saved)
            {
                if (s.Length < 6 || !int.TryParse(s[1], out int start) || !int.TryParse(s[2], out int length)) continue;
                start += offset;
                if (start < 0 || start + length > text.Length) continue;
                int.TryParse(s[0], out int id);
                if (id == 0 || TextFields.GetItem(id) != null) id = TextFields.Items.Count == 0 ? 1 : TextFields.Items.Max(f => f.ID) + 1;
                TextFields.Items.Add(new TextField(text.Substring(start, length)) { Name = s[5], ID = id, Editable = s[3] == "1", Deleteable = s[4] == "1", Start = start, Owner = this });
            }
        }

        internal void Load(Stream stream, StreamType type) => Load(Read(stream, type), ToStringType(type));

        internal void Save(Stream stream, StreamType type)
        {
            if (PdfText.IsPdf(type))
            {
                PdfText.Write(stream, Box.Text);
                return;
            }
            var bytes = Save(ToStringType(type));
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        internal void Load(byte[] data, BinaryStreamType type) => Load(new MemoryStream(data), StreamType.InternalUnicodeFormat);

        internal void Save(out byte[] data, BinaryStreamType type)
        {
            if (type != BinaryStreamType.AdobePDF)
            {
                data = Save(StringStreamType.RichTextFormat);
                return;
            }
            var pdf = new MemoryStream();
            PdfText.Write(pdf, Box.Text);
            data = pdf.ToArray();
        }

        /// <summary>Adds a document at the end, after a new paragraph when asked.</summary>
        internal void Append(string text, StringStreamType type, AppendSettings settings)
        {
            var keepStart = Box.SelectionStart;
            Box.Select(Box.TextLength, 0);
            if ((settings & (AppendSettings.StartWithNewParagraph | AppendSettings.StartWithNewSection)) != 0 && Box.TextLength > 0) Box.SelectedText = "\n";
            if (type == StringStreamType.RichTextFormat && text != null && text.TrimStart().StartsWith("{\\rtf"))
            {
                int at = Box.SelectionStart;
                var saved = TakeFields(ref text);
                Box.SelectedRtf = text;
                AddFields(saved, at);
            }
            else Box.SelectedText = text ?? string.Empty;
            Box.Select(keepStart, 0);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        internal void Append(Stream stream, StreamType type, AppendSettings settings) => Append(Read(stream, type), ToStringType(type), settings);

        private byte[] Save(StringStreamType type)
        {
            Save(out string text, type);
            return System.Text.Encoding.UTF8.GetBytes(text);
        }

        private static string Read(Stream stream, StreamType type)
        {
            using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8, true))
                return reader.ReadToEnd();
        }

        /// <summary>Only plain text and RTF are read and written here (PDF only written); every other format is kept as RTF.</summary>
        private static StringStreamType ToStringType(StreamType type)
            => type == StreamType.PlainText ? StringStreamType.PlainText : StringStreamType.RichTextFormat;
    }
}
