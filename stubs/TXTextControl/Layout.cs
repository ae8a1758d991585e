// Stands in for TX Text Control .NET for Windows Forms: the layout objects of a document (sections with their
// page format, headers and footers, pages, lines, characters, the input position and the paragraph format).
// Pages are the stretches of text between form feeds ('\f'); lines are the RichTextBox's lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TXTextControl
{
    /// <summary>Page margins in the control's PageUnit.</summary>
    public class PageMargins
    {
        public PageMargins() { }

        public PageMargins(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }
    }

    /// <summary>A page size in the control's PageUnit; it converts to and from System.Drawing.Size.</summary>
    public class PageSize
    {
        public PageSize(int width, int height) { Width = width; Height = height; }

        public int Width { get; set; }
        public int Height { get; set; }

        public static implicit operator Size(PageSize size) => size == null ? Size.Empty : new Size(size.Width, size.Height);

        public static implicit operator PageSize(Size size) => new PageSize(size.Width, size.Height);
    }

    public class SectionFormat
    {
        public PageSize PageSize { get; set; } = new PageSize(210, 297);
        public PageMargins PageMargins { get; set; } = new PageMargins(25, 25, 25, 25);
        public bool Landscape { get; set; }
        public SectionBreakKind BreakKind { get; set; } = SectionBreakKind.BeginAtNewPage;
        public int Columns { get; set; } = 1;
        public int[] ColumnWidths { get; set; } = new int[0];
        public bool EqualColumnWidth { get; set; } = true;
        public bool RestartPageNumbering { get; set; }
    }

    public class Section
    {
        internal Section(SectionCollection owner, int start)
        {
            Owner = owner;
            Start = start;
            HeadersAndFooters = new HeaderFooterCollection(this);
        }

        internal SectionCollection Owner { get; }

        /// <summary>Number of the section, counted from 1.</summary>
        public int Number => Owner.Items.IndexOf(this) + 1;
        /// <summary>Character index where the section begins (0-based).</summary>
        public int Start { get; internal set; }
        public int Length
        {
            get
            {
                int next = Owner.Items.Where(s => s.Start > Start).Select(s => s.Start).DefaultIfEmpty(Owner.Core.Box.TextLength).Min();
                return next - Start;
            }
        }
        public SectionFormat Format { get; } = new SectionFormat();
        public HeaderFooterCollection HeadersAndFooters { get; }

        public void Select() => Owner.Core.Box.Select(Start, Length);
    }

    public class SectionCollection : IEnumerable
    {
        internal SectionCollection(TextControlCore core)
        {
            Core = core;
            Items.Add(new Section(this, 0));
        }

        internal TextControlCore Core { get; }
        internal List<Section> Items { get; } = new List<Section>();

        public int Count => Items.Count;

        /// <summary>The section with the given number, counted from 1.</summary>
        public Section this[int number] => Items[number - 1];

        /// <summary>Starts a new section at the input position; a new page begins there unless the break is a line break.</summary>
        public bool Add(SectionBreakKind kind) => Add(kind, Core.InputStart);

        /// <summary>Starts a new section at <paramref name="textPosition"/>.</summary>
        public bool Add(SectionBreakKind kind, int textPosition)
        {
            int at = System.Math.Max(0, System.Math.Min(textPosition, Core.Box.TextLength));
            var previous = Items.Last(s => s.Start <= at);
            Core.ReplaceRange(at, 0, kind == SectionBreakKind.BeginAtNewPage ? "\f" : "\n");
            var section = new Section(this, at + 1);
            section.Format.PageSize = new PageSize(previous.Format.PageSize.Width, previous.Format.PageSize.Height);
            section.Format.PageMargins = new PageMargins(previous.Format.PageMargins.Left, previous.Format.PageMargins.Top, previous.Format.PageMargins.Right, previous.Format.PageMargins.Bottom);
            section.Format.Landscape = previous.Format.Landscape;
            section.Format.BreakKind = kind;
            foreach (var s in Items.Where(s => s.Start > at)) s.Start++;
            Items.Add(section);
            Items.Sort((a, b) => a.Start.CompareTo(b.Start));
            return true;
        }

        /// <summary>The section holding the input position.</summary>
        public Section GetItem() => Items.Last(s => s.Start <= Core.InputStart);

        /// <summary>Section <paramref name="number"/>, counted from 1.</summary>
        public Section GetItem(int number) => number >= 1 && number <= Items.Count ? Items[number - 1] : null;

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    /// <summary>A header or footer of a section, with text of its own.</summary>
    public class HeaderFooter : IFormattedText
    {
        private readonly TextControlCore core = new TextControlCore(new System.Windows.Forms.RichTextBox());

        internal HeaderFooter(Section section, HeaderFooterType type) { Owner = section; Type = type; }

        internal Section Owner { get; }

        internal TextControlCore Core => core;

        /// <summary>Number of the section the header or footer belongs to.</summary>
        public int Section => Owner.Number;
        public HeaderFooterType Type { get; }
        /// <summary>Distance from the page edge in the control's PageUnit.</summary>
        public int Distance { get; set; }
        public bool ConnectedToPrevious { get; set; }
        public Selection Selection { get => core.Selection; set => core.Selection.Apply(value); }
        public TextFieldCollection TextFields => core.TextFields;
        public PageNumberFieldCollection PageNumberFields => core.PageNumberFields;
        public TableCollection Tables => core.Tables;
        public ImageCollection Images => core.Images;
        public TextFrameCollection TextFrames => core.TextFrames;
        public LineCollection Lines => new LineCollection(core);
        public TextCharCollection TextChars => new TextCharCollection(core);

        internal bool Active { get; set; }

        public bool Activate() { Active = true; return true; }

        public bool Deactivate() { Active = false; return true; }

        public int Find(string text, int start, FindOptions options) => core.Find(text, start, options);
    }

    public class HeaderFooterCollection : IEnumerable
    {
        private readonly Section section;

        internal HeaderFooterCollection(Section section) { this.section = section; }

        internal List<HeaderFooter> Items { get; } = new List<HeaderFooter>();

        public int Count => Items.Count;

        /// <summary>Adds the headers and footers named in <paramref name="types"/> that the section does not have yet.</summary>
        public bool Add(HeaderFooterType types)
        {
            bool added = false;
            foreach (HeaderFooterType t in Enum.GetValues(typeof(HeaderFooterType)))
            {
                if (t == HeaderFooterType.All || (types & t) == 0 || GetItem(t) != null) continue;
                Items.Add(new HeaderFooter(section, t));
                added = true;
            }
            return added;
        }

        public HeaderFooter GetItem(HeaderFooterType type) => Items.FirstOrDefault(h => h.Type == type);

        public bool Remove(HeaderFooterType types) => Items.RemoveAll(h => (types & h.Type) != 0) > 0;

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    /// <summary>One line of text (a line of the RichTextBox).</summary>
    public class Line
    {
        private readonly TextControlCore core;

        internal Line(TextControlCore core, int number) { this.core = core; Number = number; }

        /// <summary>Counted from 1.</summary>
        public int Number { get; }
        public int Start => core.Box.GetFirstCharIndexFromLine(Number - 1);
        public string Text => Number - 1 < core.Box.Lines.Length ? core.Box.Lines[Number - 1] : string.Empty;
        public int Length => Text.Length;
        public int Page => new PageCollection(core).GetItem(Start).Number;
        public int Baseline => TextBounds.Bottom;

        /// <summary>Where the line is shown, in pixels of its control.</summary>
        public Rectangle TextBounds
        {
            get
            {
                if (!core.Box.IsHandleCreated) return Rectangle.Empty;
                var p = core.Box.GetPositionFromCharIndex(Start);
                return new Rectangle(p, new Size(core.Box.ClientSize.Width, core.Box.Font.Height));
            }
        }

        public void Save(out string data, StringStreamType type) => data = Text;

        public void Save(out byte[] data, BinaryStreamType type) => data = System.Text.Encoding.UTF8.GetBytes(Text);
    }

    public class LineCollection : IEnumerable
    {
        private readonly TextControlCore core;

        internal LineCollection(TextControlCore core) { this.core = core; }

        public int Count => Math.Max(1, core.Box.Lines.Length);

        /// <summary>Line at 0-based index <paramref name="index"/> (its Number is index + 1).</summary>
        public Line this[int index] => new Line(core, index + 1);

        /// <summary>The line holding character index <paramref name="textPosition"/>.</summary>
        public Line GetItem(int textPosition) => new Line(core, core.Box.GetLineFromCharIndex(Math.Max(0, textPosition)) + 1);

        public Line GetItem() => GetItem(core.InputStart);

        /// <summary>The line at a point of the control.</summary>
        public Line GetItem(Point location) => core.Box.TextLength == 0 ? null : GetItem(core.Box.GetCharIndexFromPosition(location));

        public IEnumerator GetEnumerator() => Enumerable.Range(1, Count).Select(n => new Line(core, n)).ToList().GetEnumerator();
    }

    /// <summary>One page: the text up to the next form feed.</summary>
    public class Page
    {
        private readonly TextControlCore core;

        internal Page(TextControlCore core, int number, int start, int length, Section section)
        {
            this.core = core;
            Number = number;
            Start = start;
            Length = length;
            SectionObject = section;
        }

        public int Number { get; }
        public int NumberInSection => Number;
        public int Start { get; }
        public int Length { get; }
        internal Section SectionObject { get; }

        /// <summary>Number of the section the page belongs to.</summary>
        public int Section => SectionObject?.Number ?? 1;

        /// <summary>Page size in twips at 1440 per inch, from the section's millimetres.</summary>
        public Rectangle Bounds => SectionObject == null ? Rectangle.Empty
            : new Rectangle(0, 0, (int)(SectionObject.Format.PageSize.Width / 25.4 * 1440), (int)(SectionObject.Format.PageSize.Height / 25.4 * 1440));

        public Rectangle TextBounds
        {
            get
            {
                var b = Bounds;
                if (SectionObject == null) return b;
                var m = SectionObject.Format.PageMargins;
                int l = (int)(m.Left / 25.4 * 1440), t = (int)(m.Top / 25.4 * 1440), r = (int)(m.Right / 25.4 * 1440), bo = (int)(m.Bottom / 25.4 * 1440);
                return new Rectangle(l, t, b.Width - l - r, b.Height - t - bo);
            }
        }

        public void Select() => core.Box.Select(Start, Length);
    }

    public class PageCollection : IEnumerable
    {
        private readonly TextControlCore core;
        private readonly SectionCollection sections;

        internal PageCollection(TextControlCore core, SectionCollection sections = null) { this.core = core; this.sections = sections; }

        private List<Page> Pages()
        {
            var list = new List<Page>();
            string text = core.Box.Text;
            int start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || text[i] == '\f')
                {
                    list.Add(new Page(core, list.Count + 1, start, i - start, sections?.Items.Last(s => s.Start <= start)));
                    start = i + 1;
                }
            }
            return list;
        }

        public int Count => Pages().Count;

        /// <summary>Page at 0-based index <paramref name="index"/>.</summary>
        public Page this[int index] => Pages()[index];

        /// <summary>The page holding the input position.</summary>
        public Page GetItem() => GetItem(core.InputStart);

        /// <summary>The page holding character index <paramref name="textPosition"/>.</summary>
        public Page GetItem(int textPosition)
        {
            var pages = Pages();
            return pages.LastOrDefault(p => p.Start <= textPosition) ?? pages[0];
        }

        public IEnumerator GetEnumerator() => Pages().GetEnumerator();
    }

    public class TextChar
    {
        private readonly TextControlCore core;

        internal TextChar(TextControlCore core, int number) { this.core = core; Number = number; }

        /// <summary>Counted from 1.</summary>
        public int Number { get; }
        public char Char => core.Box.Text[Number - 1];

        public Rectangle Bounds
        {
            get
            {
                if (!core.Box.IsHandleCreated) return Rectangle.Empty;
                var p = core.Box.GetPositionFromCharIndex(Number - 1);
                return new Rectangle(p, new Size(core.Box.Font.Height / 2, core.Box.Font.Height));
            }
        }
    }

    public class TextCharCollection : IEnumerable<TextChar>
    {
        private readonly TextControlCore core;

        internal TextCharCollection(TextControlCore core) { this.core = core; }

        public int Count => core.Box.TextLength;

        /// <summary>The character at text position <paramref name="textPosition"/> (0-based).</summary>
        public TextChar this[int textPosition] => GetItem(textPosition);

        /// <summary>The character at <paramref name="textPosition"/> (0-based), or null past the end.</summary>
        public TextChar GetItem(int textPosition) => textPosition >= 0 && textPosition < Count ? new TextChar(core, textPosition + 1) : null;

        /// <summary>The character at a point of the control, or the nearest one when <paramref name="nearest"/> is set.</summary>
        public TextChar GetItem(Point location, bool nearest)
        {
            if (Count == 0) return null;
            return GetItem(core.Box.GetCharIndexFromPosition(location));
        }

        public TextChar GetLastTextChar() => Count == 0 ? null : new TextChar(core, Count);

        public TextCharEnumerator GetEnumerator() => new TextCharEnumerator(Enumerable.Range(1, Count).Select(n => new TextChar(core, n)).GetEnumerator());
        IEnumerator<TextChar> IEnumerable<TextChar>.GetEnumerator() => GetEnumerator();

        public sealed class TextCharEnumerator : IEnumerator<TextChar>
        {
            readonly IEnumerator<TextChar> inner;
            internal TextCharEnumerator(IEnumerator<TextChar> inner) { this.inner = inner; }
            public TextChar Current => inner.Current;
            object IEnumerator.Current => inner.Current;
            public bool MoveNext() => inner.MoveNext();
            public void Reset() => inner.Reset();
            public void Dispose() => inner.Dispose();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The parts of a document that take input: the main text, headers and footers, text frames.</summary>
    public class TextPartCollection : IEnumerable
    {
        private readonly Func<object> active;
        private readonly Func<IEnumerable<object>> all;

        internal TextPartCollection(Func<object> active, Func<IEnumerable<object>> all) { this.active = active; this.all = all; }

        /// <summary>The part being edited: a HeaderFooter, a TextFrame, or null for the main text.</summary>
        public object GetItem() => active();

        public IEnumerator GetEnumerator() => all().GetEnumerator();
    }

    /// <summary>A position in the text: page, line and column, or a character index.</summary>
    public class InputPosition
    {
        public InputPosition(int textPosition) { TextPosition = textPosition; }

        public InputPosition(int textPosition, TextFieldPosition textFieldPosition) { TextPosition = textPosition; TextFieldPosition = textFieldPosition; }

        public InputPosition(int page, int line, int column) { Page = page; Line = line; Column = column; TextPosition = -1; }

        public InputPosition(Point location) { Location = location; TextPosition = -1; }

        internal InputPosition(TextControlCore core)
        {
            TextPosition = core.InputStart;
            Line = core.Box.GetLineFromCharIndex(TextPosition) + 1;
            Column = TextPosition - core.Box.GetFirstCharIndexFromLine(Line - 1);
            Page = new PageCollection(core).GetItem(TextPosition).Number;
            PageInSection = Page;
            Section = 1;
            if (core.Box.IsHandleCreated) Location = core.Box.GetPositionFromCharIndex(TextPosition);
        }

        public int TextPosition { get; }
        public TextFieldPosition TextFieldPosition { get; } = TextFieldPosition.OutsideTextField;
        public int Page { get; }
        public int PageInSection { get; }
        public int Section { get; internal set; }
        public int Line { get; }
        public int Column { get; }
        public Point Location { get; }

        /// <summary>The character index this position stands for in <paramref name="core"/>.</summary>
        internal int Resolve(TextControlCore core)
        {
            if (TextPosition >= 0) return Math.Min(TextPosition, core.Box.TextLength);
            if (Line > 0) return Math.Min(core.Box.GetFirstCharIndexFromLine(Math.Min(Line, Math.Max(1, core.Box.Lines.Length)) - 1) + Column, core.Box.TextLength);
            return core.Box.GetCharIndexFromPosition(Location);
        }
    }

    /// <summary>The format of the paragraphs at the input position, kept as values.</summary>
    public class ParagraphFormat
    {
        public HorizontalAlignment Alignment { get; set; }
        public int LeftIndent { get; set; }
        public int RightIndent { get; set; }
        public int TopDistance { get; set; }
        public int BottomDistance { get; set; }
        public int LineSpacing { get; set; } = 100;
        public bool PageBreakBefore { get; set; }
        public Frame Frame { get; set; }
        public FrameStyle FrameStyle { get; set; }
        public int FrameLineWidth { get; set; }
        public int FrameDistance { get; set; }
        public int[] TabPositions { get; set; } = new int[0];
        public TabType[] TabTypes { get; set; } = new TabType[0];

        public void ResetTabPositions() => TabPositions = new int[0];

        public void ResetTabTypes() => TabTypes = new TabType[0];

        internal void CopyFrom(ParagraphFormat other)
        {
            if (other == null || other == this) return;
            Alignment = other.Alignment; LeftIndent = other.LeftIndent; RightIndent = other.RightIndent;
            TopDistance = other.TopDistance; BottomDistance = other.BottomDistance; LineSpacing = other.LineSpacing;
            PageBreakBefore = other.PageBreakBefore; Frame = other.Frame; FrameStyle = other.FrameStyle;
            FrameLineWidth = other.FrameLineWidth; FrameDistance = other.FrameDistance;
            TabPositions = (int[])other.TabPositions.Clone(); TabTypes = (TabType[])other.TabTypes.Clone();
        }
    }
}
