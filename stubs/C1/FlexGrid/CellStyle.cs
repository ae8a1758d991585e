// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): CellStyle and the grid's style collection.
// A style holds the elements set on it and falls back to the style it is based on (Normal for the grid's own styles).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class CellStyle
    {
        readonly Dictionary<StyleElementFlags, object> values = new Dictionary<StyleElementFlags, object>();

        internal CellStyle(string name, CellStyle basedOn)
        {
            Name = name;
            BasedOn = basedOn;
        }

        public string Name { get; internal set; }
        internal CellStyle BasedOn { get; set; }

        T Get<T>(StyleElementFlags e, T fallback)
        {
            for (var s = this; s != null; s = s.BasedOn)
                if (s.values.TryGetValue(e, out var v)) return (T)v;
            return fallback;
        }

        void Set(StyleElementFlags e, object v) { values[e] = v; }

        public Font Font { get => Get(StyleElementFlags.Font, Control.DefaultFont); set => Set(StyleElementFlags.Font, value); }
        public Color BackColor { get => Get(StyleElementFlags.BackColor, SystemColors.Window); set => Set(StyleElementFlags.BackColor, value); }
        public Color ForeColor { get => Get(StyleElementFlags.ForeColor, SystemColors.WindowText); set => Set(StyleElementFlags.ForeColor, value); }
        public Margins Margins { get => Get(StyleElementFlags.Margins, new Margins(1, 1, 1, 1)); set => Set(StyleElementFlags.Margins, value); }
        public TextAlignEnum TextAlign { get => Get(StyleElementFlags.TextAlign, TextAlignEnum.GeneralCenter); set => Set(StyleElementFlags.TextAlign, value); }
        public ImageAlignEnum ImageAlign { get => Get(StyleElementFlags.ImageAlign, ImageAlignEnum.LeftCenter); set => Set(StyleElementFlags.ImageAlign, value); }
        public bool WordWrap { get => Get(StyleElementFlags.WordWrap, false); set => Set(StyleElementFlags.WordWrap, value); }
        public string Format { get => Get<string>(StyleElementFlags.Format, null); set => Set(StyleElementFlags.Format, value); }
        public Type DataType { get => Get<Type>(StyleElementFlags.DataType, null); set => Set(StyleElementFlags.DataType, value); }
        public string ComboList { get => Get<string>(StyleElementFlags.ComboList, null); set => Set(StyleElementFlags.ComboList, value); }
        public IDictionary DataMap { get => Get<IDictionary>(StyleElementFlags.DataMap, null); set => Set(StyleElementFlags.DataMap, value); }
        public Control Editor { get => Get<Control>(StyleElementFlags.Editor, null); set => Set(StyleElementFlags.Editor, value); }
        public TextDirectionEnum TextDirection { get => Get(StyleElementFlags.TextDirection, TextDirectionEnum.Normal); set => Set(StyleElementFlags.TextDirection, value); }

        /// <summary>The cell border of this style (its own object, created on first use).</summary>
        public CellBorder Border => border ?? (border = new CellBorder());
        CellBorder border;

        /// <summary>The elements set on this style itself.</summary>
        public StyleElementFlags DefinedElements
        {
            get
            {
                StyleElementFlags f = StyleElementFlags.None;
                foreach (var k in values.Keys) f |= k;
                return f;
            }
            set
            {
                foreach (var k in new List<StyleElementFlags>(values.Keys))
                    if ((value & k) == 0) values.Remove(k);
            }
        }

        public void Clear() { values.Clear(); }

        public void Clear(StyleElementFlags elements)
        {
            foreach (var k in new List<StyleElementFlags>(values.Keys))
                if ((elements & k) != 0) values.Remove(k);
        }

        public void MergeWith(CellStyle other)
        {
            foreach (var kv in other.values) if (!values.ContainsKey(kv.Key)) values[kv.Key] = kv.Value;
        }

        internal CellStyle CopyAs(string name)
        {
            var c = new CellStyle(name, BasedOn);
            foreach (var kv in values) c.values[kv.Key] = kv.Value;
            return c;
        }
    }

    public class CellBorder
    {
        public Color Color { get; set; } = SystemColors.ControlDark;
        public int Width { get; set; } = 1;
        public BorderDirEnum Direction { get; set; } = BorderDirEnum.Both;
        public BorderStyleEnum Style { get; set; } = BorderStyleEnum.Flat;
    }

    public class CellStyleCollection : IEnumerable<CellStyle>
    {
        readonly Dictionary<string, CellStyle> styles = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);

        internal CellStyleCollection()
        {
            Normal = Put(new CellStyle("Normal", null));
            foreach (var n in new[] { "Alternate", "Fixed", "Highlight", "Focus", "Editor", "Search", "Frozen", "NewRow", "EmptyArea", "GrandTotal", "Subtotal0", "Subtotal1", "Subtotal2", "Subtotal3", "Subtotal4", "Subtotal5" })
                Put(new CellStyle(n, Normal));
            Fixed.BackColor = SystemColors.Control;
            Fixed.ForeColor = SystemColors.ControlText;
            Highlight.BackColor = SystemColors.Highlight;
            Highlight.ForeColor = SystemColors.HighlightText;
            EmptyArea.BackColor = SystemColors.AppWorkspace;
        }

        CellStyle Put(CellStyle s) { styles[s.Name] = s; return s; }

        public CellStyle this[string name] => name != null && styles.TryGetValue(name, out var s) ? s : null;
        public int Count => styles.Count;
        public CellStyle Normal { get; }
        public CellStyle Alternate => this["Alternate"];
        public CellStyle Fixed => this["Fixed"];
        public CellStyle Highlight => this["Highlight"];
        public CellStyle Focus => this["Focus"];
        public CellStyle Editor => this["Editor"];
        public CellStyle Search => this["Search"];
        public CellStyle Frozen => this["Frozen"];
        public CellStyle NewRow => this["NewRow"];
        public CellStyle EmptyArea => this["EmptyArea"];

        public CellStyle Add(string name) => Add(name, Normal);

        public CellStyle Add(string name, CellStyle basedOn)
        {
            if (styles.TryGetValue(name, out var s)) return s;
            return Put(new CellStyle(name, basedOn ?? Normal));
        }

        public CellStyle Add(string name, string basedOn) => Add(name, this[basedOn]);

        public bool Contains(string name) => styles.ContainsKey(name);

        public void Remove(string name) { if (name != "Normal") styles.Remove(name); }

        public void Remove(CellStyle style) { if (style != null) Remove(style.Name); }

        public IEnumerator<CellStyle> GetEnumerator() => styles.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
