// Stand-in for ComponentOne C1PrintDocument (C1.C1Preview): the render objects a document is built from, written from
// the callers. They keep their content, size, position, style and children; measuring uses plain GDI+ text sizes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.C1Preview
{
    public enum BreakEnum { None, Page, Column, Line }
    public enum SplitBehaviorEnum { Never, Split, SplitIfNeeded, SplitIfLarge, SplitNewPageIfLarge }
    public enum PageBreakBehaviorEnum { Auto, Before, After, BeforeAndAfter, MustBreak }
    public enum TableHeaderEnum { None, Page, Column, All }

    public class LayoutChangeBase
    {
        public LayoutChangeBase() { }
        public LayoutChangeBase(PageLayout pageLayout) { PageLayout = pageLayout; }
        public PageLayout PageLayout { get; set; }
    }

    public class LayoutChangeNewPage : LayoutChangeBase
    {
        public LayoutChangeNewPage() { }
        public LayoutChangeNewPage(PageLayout pageLayout) : base(pageLayout) { }
    }

    public class LayoutChangeNoBreak : LayoutChangeBase
    {
        public LayoutChangeNoBreak() { }
        public LayoutChangeNoBreak(PageLayout pageLayout) : base(pageLayout) { }
    }

    public class RenderObjectCollection : IEnumerable<RenderObject>
    {
        readonly List<RenderObject> items = new List<RenderObject>();
        readonly RenderObject owner;

        internal RenderObjectCollection(RenderObject owner) { this.owner = owner; }

        public int Count => items.Count;
        public RenderObject this[int index] => items[index];

        public RenderObject Add(RenderObject ro)
        {
            ro.Attach(owner);
            items.Add(ro);
            return ro;
        }

        public void AddRange(IEnumerable<RenderObject> ros) { foreach (var r in ros) Add(r); }

        public void Insert(int index, RenderObject ro)
        {
            ro.Attach(owner);
            items.Insert(index, ro);
        }

        public bool Remove(RenderObject ro) => items.Remove(ro);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void Clear() => items.Clear();
        public int IndexOf(RenderObject ro) => items.IndexOf(ro);
        public bool Contains(RenderObject ro) => items.Contains(ro);

        public IEnumerator<RenderObject> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RenderObject
    {
        C1PrintDocument document;

        public RenderObject()
        {
            Style = new Style();
            Children = new RenderObjectCollection(this);
        }

        public RenderObject(C1PrintDocument document) : this() { Document = document; }

        public string Name { get; set; }
        public Style Style { get; }
        public RenderObjectCollection Children { get; }
        public RenderObject Parent { get; private set; }
        public C1PrintDocument Document
        {
            get => document ?? Parent?.Document;
            internal set
            {
                document = value;
                if (Parent == null && value != null) Style.Parent = value.Style;
            }
        }
        public Unit X { get; set; } = Unit.Auto;
        public Unit Y { get; set; } = Unit.Auto;
        public Unit Width { get; set; } = new Unit(100, UnitTypeEnum.Percent);
        public Unit Height { get; set; } = Unit.Auto;
        public object Tag { get; set; }
        public C1Hyperlink Hyperlink { get; set; }
        public LayoutChangeBase LayoutChangeBefore { get; set; }
        public LayoutChangeBase LayoutChangeAfter { get; set; }
        public BreakEnum BreakBefore { get; set; }
        public BreakEnum BreakAfter { get; set; }
        public SplitBehaviorEnum SplitHorzBehavior { get; set; }
        public SplitBehaviorEnum SplitVertBehavior { get; set; }
        public bool CanSplitHorz { get; set; } = true;
        public bool CanSplitVert { get; set; } = true;
        public bool Visible { get; set; } = true;
        public List<C1Anchor> Anchors { get; } = new List<C1Anchor>();

        /// <summary>A copy of the object with its own style values; children are not copied.</summary>
        public RenderObject Clone()
        {
            var copy = (RenderObject)MemberwiseClone();
            copy.GetType().GetField("<Style>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(copy, Style.Copy());
            copy.GetType().GetField("<Children>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(copy, new RenderObjectCollection(copy));
            copy.Parent = null;
            return copy;
        }

        internal void Attach(RenderObject parent)
        {
            Parent = parent;
            Style.Parent = parent.Style;
        }

        /// <summary>The text the object shows, used to measure it and for text output.</summary>
        internal string ContentTextForExport() => ContentText();

        internal virtual string ContentText()
        {
            var parts = new List<string>();
            foreach (var c in Children) parts.Add(c.ContentText());
            return string.Join(Environment.NewLine, parts);
        }

        /// <summary>The size of the object in document units (inches/100), from its set size or its text.</summary>
        public SizeD CalcSize(Unit width, Unit height)
        {
            double w = width.IsAuto || width.IsEmpty || width.UnitType == UnitTypeEnum.Percent ? -1 : width.ConvertUnit(UnitTypeEnum.Document);
            double h = height.IsAuto || height.IsEmpty || height.UnitType == UnitTypeEnum.Percent ? -1 : height.ConvertUnit(UnitTypeEnum.Document);
            var text = ContentText() ?? "";
            var measured = TextRenderer.MeasureText(text.Length == 0 ? " " : text, Style.Font,
                new Size(w > 0 ? (int)(w * 0.96) : int.MaxValue, int.MaxValue), TextFormatFlags.WordBreak);
            return new SizeD(w > 0 ? w : measured.Width / 0.96, h > 0 ? h : measured.Height / 0.96);
        }
    }

    public class C1Anchor
    {
        public C1Anchor(string name) { Name = name; }
        public string Name { get; }
    }

    public class C1Hyperlink
    {
        public C1Hyperlink() { }
        public C1Hyperlink(string url) { Url = url; }
        public string Url { get; set; }
    }

    public class RenderArea : RenderObject
    {
        public RenderArea() { }
        public RenderArea(C1PrintDocument document) : base(document) { }
    }

    public class RenderEmpty : RenderObject
    {
        public RenderEmpty() { }
        public RenderEmpty(Unit height) { Height = height; }
    }

    public class RenderText : RenderObject
    {
        public RenderText() { }
        public RenderText(C1PrintDocument document) : base(document) { }
        public RenderText(string text) { Text = text; }
        public RenderText(string text, AlignHorzEnum align) : this(text) { Style.TextAlignHorz = align; }
        // the font is copied: callers dispose theirs before the document is generated
        public RenderText(string text, Font font) : this(text) { if (font != null) Style.Font = (Font)font.Clone(); }
        public RenderText(string text, Font font, AlignHorzEnum align) : this(text, font) { Style.TextAlignHorz = align; }
        public RenderText(string text, Font font, Color color) : this(text, font) { Style.TextColor = color; }
        public RenderText(string text, Font font, Color color, AlignHorzEnum align) : this(text, font, color) { Style.TextAlignHorz = align; }
        public RenderText(C1PrintDocument document, string text) : base(document) { Text = text; }

        public string Text { get; set; }
        internal override string ContentText() => Text;
    }

    /// <summary>A paragraph of text runs, each with its own style (written from 077's DifferenceControl).</summary>
    public class RenderParagraph : RenderObject
    {
        public RenderParagraph() { Content = new ParagraphObjectCollection(this); }

        public ParagraphObjectCollection Content { get; }
        internal override string ContentText() => string.Concat(Content.Select(t => t.Text));
    }

    /// <summary>The runs of a <see cref="RenderParagraph"/>.</summary>
    public class ParagraphObjectCollection : List<ParagraphText>
    {
        readonly RenderParagraph owner;

        internal ParagraphObjectCollection(RenderParagraph owner) { this.owner = owner; }

        public ParagraphText AddText(string text)
        {
            var run = new ParagraphText(text);
            run.Style.Parent = owner.Style;
            Add(run);
            return run;
        }
    }

    /// <summary>One text run of a paragraph.</summary>
    public class ParagraphText
    {
        public ParagraphText(string text) { Text = text; }

        public string Text { get; set; }
        public Style Style { get; } = new Style();
    }

    public class RenderRichText : RenderObject
    {
        public RenderRichText() { }
        public RenderRichText(string rtf) { Rtf = rtf; }
        public RenderRichText(C1PrintDocument document) : base(document) { }

        public string Rtf { get; set; }

        /// <summary>The plain text of the RTF, read with a WinForms RichTextBox.</summary>
        internal override string ContentText()
        {
            if (string.IsNullOrEmpty(Rtf)) return "";
            if (!Rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal)) return Rtf;
            using (var box = new RichTextBox())
            {
                try { box.Rtf = Rtf; } catch (ArgumentException) { return Rtf; }
                return box.Text;
            }
        }
    }

    public class RenderImage : RenderObject
    {
        public RenderImage() { }
        public RenderImage(Image image) { Image = image; }
        // 113 Formular names the form image file and then sets Image itself; the name is not kept.
        public RenderImage(string fileName) { }
        public RenderImage(C1PrintDocument document, Image image) : base(document) { Image = image; }

        public Image Image { get; set; }
        internal override string ContentText() => "";
    }

    public class LineCoords
    {
        public Unit X1 { get; set; }
        public Unit Y1 { get; set; }
        public Unit X2 { get; set; }
        public Unit Y2 { get; set; }
    }

    public class RenderLine : RenderObject
    {
        public RenderLine() { }
        public RenderLine(Unit x1, Unit y1, Unit x2, Unit y2) { Line.X1 = x1; Line.Y1 = y1; Line.X2 = x2; Line.Y2 = y2; }
        public RenderLine(Unit x1, Unit y1, Unit x2, Unit y2, LineDef lineDef) : this(x1, y1, x2, y2) { Style.Borders.Top = lineDef; }

        public LineCoords Line { get; } = new LineCoords();
        internal override string ContentText() => "";
    }

    /// <summary>A picture drawn by the caller: Graphics paints on a metafile kept by the object.</summary>
    public class RenderGraphics : RenderObject
    {
        Graphics graphics;
        Bitmap reference;

        public RenderGraphics() { }
        public RenderGraphics(C1PrintDocument document) : base(document) { }

        public Metafile Metafile { get; private set; }

        public Graphics Graphics
        {
            get
            {
                if (graphics == null)
                {
                    reference = new Bitmap(1, 1);
                    using (var g = Graphics.FromImage(reference))
                    {
                        var hdc = g.GetHdc();
                        try { Metafile = new Metafile(hdc, EmfType.EmfPlusDual); }
                        finally { g.ReleaseHdc(hdc); }
                    }
                    graphics = Graphics.FromImage(Metafile);
                }
                return graphics;
            }
        }

        internal override string ContentText() => "";
    }
}
