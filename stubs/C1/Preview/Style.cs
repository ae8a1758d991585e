// Stand-in for ComponentOne C1PrintDocument (C1.C1Preview): the style of a render object. Values not set on a style
// come from its parent style (the style of the containing object, up to the document's style).
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace C1.C1Preview
{
    public class Style
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal Style Parent { get; set; }

        T Get<T>(T fallback, [CallerMemberName] string name = null)
        {
            for (var s = this; s != null; s = s.Parent)
                if (s.values.TryGetValue(name, out var v)) return (T)v;
            return fallback;
        }

        void Set(object value, [CallerMemberName] string name = null) { values[name] = value; }

        public Font Font
        {
            get => Get(new Font("Arial", 10));
            set => Set(value);
        }
        public float FontSize { get => Font.Size; set => Font = new Font(Font.FontFamily, value, Font.Style); }
        public string FontName { get => Font.Name; set => Font = new Font(value, Font.Size, Font.Style); }
        public bool FontBold { get => Font.Bold; set => Font = new Font(Font, value ? Font.Style | FontStyle.Bold : Font.Style & ~FontStyle.Bold); }
        public bool FontItalic { get => Font.Italic; set => Font = new Font(Font, value ? Font.Style | FontStyle.Italic : Font.Style & ~FontStyle.Italic); }
        public bool FontUnderline { get => Font.Underline; set => Font = new Font(Font, value ? Font.Style | FontStyle.Underline : Font.Style & ~FontStyle.Underline); }
        public Color TextColor { get => Get(Color.Black); set => Set(value); }
        public Color BackColor { get => Get(Color.Transparent); set => Set(value); }
        public AlignHorzEnum TextAlignHorz { get => Get(AlignHorzEnum.Left); set => Set(value); }
        public AlignVertEnum TextAlignVert { get => Get(AlignVertEnum.Top); set => Set(value); }
        public AlignHorzEnum FlowAlign { get => Get(AlignHorzEnum.Left); set => Set(value); }
        public bool WordWrap { get => Get(true); set => Set(value); }
        public double LineSpacing { get => Get(100.0); set => Set(value); }
        public bool FontStrikeout { get => Font.Strikeout; set => Font = new Font(Font, value ? Font.Style | FontStyle.Strikeout : Font.Style & ~FontStyle.Strikeout); }
        public float TextAngle { get => Get(0f); set => Set(value); }
        public LineDef ShapeLine { get => Get<LineDef>(null); set => Set(value); }
        public C1HyperlinkTextAttrs HyperlinkAttrs { get => Get<C1HyperlinkTextAttrs>(null); set => Set(value); }
        public ImageAlignDef ImageAlign => Own(() => new ImageAlignDef());
        public Unit MinHeight { get => Get(Unit.Auto); set => Set(value); }

        /// <summary>Borders, padding, spacing and grid lines are the style's own objects, created on first use.</summary>
        public Borders Borders { get => Own(() => new Borders()); set => Set(value); }
        public Offsets Padding { get => Own(() => new Offsets()); set => Set(value); }
        public Offsets Spacing { get => Own(() => new Offsets()); set => Set(value); }
        public TableBorders GridLines => Own(() => new TableBorders());

        T Own<T>(System.Func<T> create, [CallerMemberName] string name = null)
        {
            if (!values.TryGetValue(name, out var v)) values[name] = v = create();
            return (T)v;
        }

        public void Clear() => values.Clear();

        internal Style Copy()
        {
            var s = new Style { Parent = Parent };
            foreach (var kv in values) s.values[kv.Key] = kv.Value;
            return s;
        }
    }

    public class C1HyperlinkTextAttrs
    {
        public C1HyperlinkTextAttrs(Color backColor, Color foreColor, bool underline) { BackColor = backColor; ForeColor = foreColor; Underline = underline; }
        public Color BackColor { get; }
        public Color ForeColor { get; }
        public bool Underline { get; }
    }

    public enum ImageAlignHorzEnum { Left, Center, Right }
    public enum ImageAlignVertEnum { Top, Center, Bottom }

    public class ImageAlignDef
    {
        public ImageAlignHorzEnum AlignHorz { get; set; }
        public ImageAlignVertEnum AlignVert { get; set; }
        public bool KeepAspectRatio { get; set; } = true;
        public bool StretchHorz { get; set; }
        public bool StretchVert { get; set; }
    }

    public class Borders
    {
        public LineDef Left { get; set; }
        public LineDef Top { get; set; }
        public LineDef Right { get; set; }
        public LineDef Bottom { get; set; }
        public LineDef All { set { Left = Top = Right = Bottom = value; } }
    }

    public class TableBorders : Borders
    {
        public LineDef Horz { get; set; }
        public LineDef Vert { get; set; }
        public new LineDef All { set { Left = Top = Right = Bottom = Horz = Vert = value; } }
    }
}
