// Stands in for TX Text Control .NET for Windows Forms: TXTextControl.TextControl, the word-processing control.
// This stand-in is a WinForms RichTextBox (it draws what that control draws); the document's fields, targets,
// tables, images, frames, sections, headers and footers are kept as objects (see TextControlCore). Printing
// writes the plain text page by page; the format dialogs are the WinForms ones where WinForms has one.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TXTextControl
{
    [DesignerCategory("code")]
    public class TextControl : RichTextBox, IFormattedText
    {
        private readonly TextControlCore core;
        private EditMode editMode = EditMode.Edit;
        private TextField lastField;

        public TextControl()
        {
            core = new TextControlCore(this);
            Sections = new SectionCollection(core);
            MisspelledWords = new MisspelledWordCollection(core, () => SpellChecker);
            core.Changed += (s, e) => OnChanged(EventArgs.Empty);
        }

        internal TextControlCore Core => core;

        public event EventHandler Changed;
        public event EventHandler InputPositionChanged;
        public event TextFieldEventHandler TextFieldEntered;
        public event TextFieldEventHandler TextFieldLeft;
        public event TextFieldEventHandler TextFieldDeleted;
        public event HeaderFooterEventHandler HeaderFooterActivated;
        public event HeaderFooterEventHandler HeaderFooterDeactivated;
        public event TextFrameEventHandler TextFrameActivated;
        public event TextFrameEventHandler TextFrameDeactivated;
        public event DocumentLinkEventHandler DocumentLinkClicked;
        public event TextContextMenuEventHandler TextContextMenuOpening;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selection Selection { get => core.Selection; set => core.Selection.Apply(value); }

        [Browsable(false)] public TextFieldCollection TextFields => core.TextFields;
        [Browsable(false)] public DocumentTargetCollection DocumentTargets => core.DocumentTargets;
        [Browsable(false)] public DocumentLinkCollection DocumentLinks => core.DocumentLinks;
        [Browsable(false)] public PageNumberFieldCollection PageNumberFields => core.PageNumberFields;
        [Browsable(false)] public TableCollection Tables => core.Tables;
        [Browsable(false)] public ImageCollection Images => core.Images;
        [Browsable(false)] public TextFrameCollection TextFrames => core.TextFrames;
        [Browsable(false)] public SectionCollection Sections { get; }
        [Browsable(false)] public LineCollection Lines => new LineCollection(core);
        [Browsable(false)] public TextCharCollection TextChars => new TextCharCollection(core);
        [Browsable(false)] public MisspelledWordCollection MisspelledWords { get; }

        /// <summary>The headers and footers of the section at the input position.</summary>
        [Browsable(false)] public HeaderFooterCollection HeadersAndFooters => Sections.GetItem().HeadersAndFooters;

        /// <summary>The part being edited: a header or footer, a text frame, or null for the main text.</summary>
        [Browsable(false)]
        public TextPartCollection TextParts => new TextPartCollection(
            () => (object)Sections.Items.SelectMany(s => s.HeadersAndFooters.Items).FirstOrDefault(h => h.Active) ?? TextFrames.GetItem(),
            () => new object[] { this }.Concat(Sections.Items.SelectMany(s => s.HeadersAndFooters.Items)).Concat(TextFrames.Items));

        [Browsable(false)]
        public ParagraphFormat ParagraphFormat { get => core.ParagraphFormat; set => core.ParagraphFormat.CopyFrom(value); }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputPosition InputPosition
        {
            get => new InputPosition(core);
            set { if (value != null) Select(value.Resolve(core), 0); }
        }

        public EditMode EditMode
        {
            get => editMode;
            set { editMode = value; ReadOnly = value != EditMode.Edit; }
        }

        public ViewMode ViewMode { get; set; } = ViewMode.PageView;
        public bool AllowUndo { get; set; } = true;
        public bool CanCopy => SelectionLength > 0;
        public new bool CanPaste => !ReadOnly && base.CanPaste(DataFormats.GetFormat(DataFormats.Text));
        public bool DocumentTargetMarkers { get; set; }
        public bool IsSpellCheckingEnabled { get; set; }
        public bool IsHyphenationEnabled { get; set; }
        public HeaderFooterActivationStyle HeaderFooterActivationStyle { get; set; }
        public RulerBar RulerBar { get; set; }
        public RulerBar VerticalRulerBar { get; set; }
        public ButtonBar ButtonBar { get; set; }
        public StatusBar StatusBar { get; set; }
        public Proofing.TXSpellChecker SpellChecker { get; set; }
        public string FormattingPrinter { get; set; } = "Display";
        public MeasuringUnit PageUnit { get; set; } = MeasuringUnit.Twips;

        /// <summary>The page size of the section at the input position.</summary>
        [Browsable(false)]
        public PageSize PageSize { get => Sections.GetItem().Format.PageSize; set => Sections.GetItem().Format.PageSize = value; }

        [Browsable(false)]
        public PageMargins PageMargins { get => Sections.GetItem().Format.PageMargins; set => Sections.GetItem().Format.PageMargins = value; }

        [Browsable(false)]
        public bool Landscape { get => Sections.GetItem().Format.Landscape; set => Sections.GetItem().Format.Landscape = value; }

        /// <summary>The number of pages.</summary>
        [Browsable(false)] public int Pages => GetPages().Count;

        public PageCollection GetPages() => new PageCollection(core, Sections);

        /// <summary>The scroll position of the document in the control.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollLocation
        {
            get { var p = GetPositionFromCharIndex(0); return new Point(-p.X, -p.Y); }
            set
            {
                int index = GetCharIndexFromPosition(new Point(0, value.Y - ScrollLocation.Y));
                if (index >= 0) { int keep = SelectionStart, keepLength = SelectionLength; Select(index, 0); ScrollToCaret(); Select(keep, keepLength); }
            }
        }

        public int Find(string text, int start, FindOptions options) => core.Find(text, start, options);

        /// <summary>Zoom in percent (TX counts 100 for full size); kept on the RichTextBox's factor.</summary>
        public new int ZoomFactor
        {
            get => (int)Math.Round(base.ZoomFactor * 100);
            set => base.ZoomFactor = value / 100f;
        }

        /// <summary>The find dialog: asks for a text and selects its next occurrence.</summary>
        public void Find()
        {
            var text = AskText("Suchen");
            if (!string.IsNullOrEmpty(text)) core.Find(text, -1, FindOptions.None);
        }

        /// <summary>The replace dialog: asks for a text and its replacement and replaces every occurrence.</summary>
        public void Replace()
        {
            var text = AskText("Suchen");
            if (string.IsNullOrEmpty(text)) return;
            var replacement = AskText("Ersetzen durch") ?? string.Empty;
            int at = 0;
            while ((at = core.Find(text, at, FindOptions.NoMessageBox)) >= 0)
            {
                core.ReplaceRange(at, text.Length, replacement);
                at += replacement.Length;
            }
        }

        private string AskText(string caption)
        {
            using (var form = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(300, 60), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            using (var box = new TextBox { Dock = DockStyle.Top })
            using (var ok = new Button { Text = "OK", DialogResult = System.Windows.Forms.DialogResult.OK, Dock = DockStyle.Bottom })
            {
                form.Controls.Add(box);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                return form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK ? box.Text : null;
            }
        }

        public void Load(string data, StringStreamType type) => core.Load(data, type);
        public void Save(out string data, StringStreamType type) => core.Save(out data, type);
        public void Load(Stream stream, StreamType type) => core.Load(stream, type);
        public void Save(Stream stream, StreamType type) => core.Save(stream, type);
        public void Load(byte[] data, BinaryStreamType type) => core.Load(data, type);
        public void Save(out byte[] data, BinaryStreamType type) => core.Save(out data, type);
        public void Load(string fileName, StreamType type) { using (var s = File.OpenRead(fileName)) core.Load(s, type); }
        public void Save(string fileName, StreamType type) { using (var s = File.Create(fileName)) core.Save(s, type); }
        public void Save(string fileName, StreamType type, SaveSettings settings) => Save(fileName, type);
        public void Save(Stream stream, StreamType type, SaveSettings settings) => Save(stream, type);
        public void Append(string data, StringStreamType type, AppendSettings settings) => core.Append(data, type, settings);
        public void Append(byte[] data, BinaryStreamType type, AppendSettings settings) => core.Append(new MemoryStream(data), StreamType.InternalUnicodeFormat, settings);
        public void Append(string fileName, StreamType type, LoadSettings settings, AppendSettings appendSettings) { using (var s = File.OpenRead(fileName)) core.Append(s, type, appendSettings); }

        /// <summary>Prints the text through <paramref name="printDocument"/>.</summary>
        public void Print(PrintDocument printDocument) => TextPrinter.Print(core, printDocument);

        public void Print(string docName)
        {
            using (var pd = new PrintDocument { DocumentName = docName }) Print(pd);
        }

        public void PrintPreview(string docName)
        {
            using (var pd = new PrintDocument { DocumentName = docName })
            using (var dialog = new PrintPreviewDialog { Document = pd })
            {
                TextPrinter.Attach(core, pd);
                dialog.ShowDialog(this);
            }
        }

        /// <summary>Sets the selection's font with the WinForms font dialog.</summary>
        public System.Windows.Forms.DialogResult FontDialog()
        {
            using (var dialog = new System.Windows.Forms.FontDialog { Font = SelectionFont ?? Font, ShowColor = true, Color = SelectionColor })
            {
                if (dialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return System.Windows.Forms.DialogResult.Cancel;
                SelectionFont = dialog.Font;
                SelectionColor = dialog.Color;
                return System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>The spelling dialog goes through the misspelled words one by one; this stand-in has no such dialog.</summary>
        public System.Windows.Forms.DialogResult SpellCheckDialog() => System.Windows.Forms.DialogResult.Cancel;

        // The paragraph, list, table, frame, image, section, tab, language and style dialogs of the real control
        // have no WinForms counterpart; they leave the format as it is.
        public System.Windows.Forms.DialogResult ParagraphFormatDialog() => System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult ListFormatDialog() => System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult TableFormatDialog() => System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult TextFrameAttributesDialog() => System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult ImageAttributesDialog() => System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult SectionFormatDialog() => System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult SectionFormatDialog(SectionFormatDialogPages page) => System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult SectionFormatDialog(int activeTab) => System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult TabDialog() => System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult LanguageDialog() => System.Windows.Forms.DialogResult.Cancel;
        public System.Windows.Forms.DialogResult FormattingStylesDialog() => System.Windows.Forms.DialogResult.Cancel;

        protected virtual void OnChanged(EventArgs e) => Changed?.Invoke(this, e);
        protected virtual void OnInputPositionChanged(EventArgs e) => InputPositionChanged?.Invoke(this, e);
        protected virtual void OnTextFieldEntered(TextFieldEventArgs e) => TextFieldEntered?.Invoke(this, e);
        protected virtual void OnTextFieldLeft(TextFieldEventArgs e) => TextFieldLeft?.Invoke(this, e);
        protected virtual void OnTextFieldDeleted(TextFieldEventArgs e) => TextFieldDeleted?.Invoke(this, e);
        protected virtual void OnHeaderFooterActivated(HeaderFooterEventArgs e) => HeaderFooterActivated?.Invoke(this, e);
        protected virtual void OnHeaderFooterDeactivated(HeaderFooterEventArgs e) => HeaderFooterDeactivated?.Invoke(this, e);
        protected virtual void OnTextFrameActivated(TextFrameEventArgs e) => TextFrameActivated?.Invoke(this, e);
        protected virtual void OnTextFrameDeactivated(TextFrameEventArgs e) => TextFrameDeactivated?.Invoke(this, e);
        protected virtual void OnDocumentLinkClicked(DocumentLinkEventArgs e) => DocumentLinkClicked?.Invoke(this, e);
        protected virtual void OnTextContextMenuOpening(TextContextMenuEventArgs e) => TextContextMenuOpening?.Invoke(this, e);

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // A field whose text was typed over is gone from the document.
            foreach (var f in TextFields.Items.Where(f => f.Start + f.Length > TextLength).ToList())
            {
                TextFields.Remove(f);
                OnTextFieldDeleted(new TextFieldEventArgs(f));
            }
            OnChanged(EventArgs.Empty);
        }

        /// <summary>Raises InputPositionChanged, and TextFieldLeft/TextFieldEntered when the input position crosses a field.</summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            var field = TextFields.GetItem();
            if (field != lastField)
            {
                if (lastField != null) OnTextFieldLeft(new TextFieldEventArgs(lastField));
                lastField = field;
                if (field != null) OnTextFieldEntered(new TextFieldEventArgs(field));
            }
            StatusBar?.Show(InputPosition, Pages);
            OnInputPositionChanged(EventArgs.Empty);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && TextFields.GetItem() is DocumentLink link) OnDocumentLinkClicked(new DocumentLinkEventArgs(link));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var args = new TextContextMenuEventArgs();
                OnTextContextMenuOpening(args);
                if (args.Cancel) return;
            }
            base.OnMouseUp(e);
        }
    }

    /// <summary>A word the spell checker does not know, at its place in the text.</summary>
    public class MisspelledWord
    {
        internal MisspelledWord(int start, string text) { Start = start; Text = text; }

        public int Start { get; }
        public string Text { get; }
        public int Length => Text.Length;
    }

    /// <summary>The misspelled words of a document, found with the control's spell checker.</summary>
    public class MisspelledWordCollection : System.Collections.IEnumerable
    {
        private readonly TextControlCore core;
        private readonly Func<Proofing.TXSpellChecker> checker;

        internal MisspelledWordCollection(TextControlCore core, Func<Proofing.TXSpellChecker> checker) { this.core = core; this.checker = checker; }

        private System.Collections.Generic.IEnumerable<MisspelledWord> Words()
        {
            var spell = checker();
            if (spell == null) yield break;
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(core.Box.Text, @"\w+"))
                if (!spell.Check(m.Value)) yield return new MisspelledWord(m.Index, m.Value);
        }

        public int Count => Words().Count();

        /// <summary>The misspelled word at <paramref name="textPosition"/>, or null.</summary>
        public MisspelledWord GetItem(int textPosition) => Words().FirstOrDefault(w => textPosition >= w.Start && textPosition <= w.Start + w.Length);

        /// <summary>Replaces the word with <paramref name="replacement"/>.</summary>
        public bool Remove(MisspelledWord word, string replacement)
        {
            if (word == null) return false;
            core.ReplaceRange(word.Start, word.Length, replacement ?? string.Empty);
            return true;
        }

        public System.Collections.IEnumerator GetEnumerator() => Words().ToList().GetEnumerator();
    }

    /// <summary>Prints a document's plain text, one page per form feed, wrapping lines in the page's margins.</summary>
    internal static class TextPrinter
    {
        internal static void Print(TextControlCore core, PrintDocument document)
        {
            Attach(core, document);
            document.Print();
        }

        internal static void Attach(TextControlCore core, PrintDocument document)
        {
            var pages = core.Box.Text.Split('\f');
            int page = 0, offset = 0;
            document.BeginPrint += (s, e) => { page = 0; offset = 0; };
            document.PrintPage += (s, e) =>
            {
                string rest = pages[page].Substring(offset);
                e.Graphics.MeasureString(rest, core.Box.Font, e.MarginBounds.Size, StringFormat.GenericTypographic, out int fitted, out _);
                e.Graphics.DrawString(rest.Substring(0, fitted), core.Box.Font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
                offset += Math.Max(1, fitted);
                if (offset >= pages[page].Length) { page++; offset = 0; }
                e.HasMorePages = page < pages.Length;
            };
        }
    }
}
