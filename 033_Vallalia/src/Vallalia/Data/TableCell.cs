/*
 * Holds one styled table cell: its place in a table, row and column, its text and its formatting,
 * with stored values kept in the TableCellBase base and read back with defaults. Each style setter
 * writes to the base only when the value actually differs, then raises StyleChanged, so listeners
 * react once per real change. Assign copies a whole style from another cell and raises a single
 * event at the end. Colors are stored as ARGB integers and font settings as separate flags, which
 * CreateFont and AssignFont turn into a System.Drawing Font and back. Cells sort by row order
 * first and column order second.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;

namespace Vallalia.Data
{
    [Serializable]
    public class TableCell : TableCellBase, ITableCell, IComparable, IComparable<TableCell>
    {
        /// <summary>
        /// Each cell gets a new Guid as its id, and Changed is then set false so a freshly built
        /// cell starts out unchanged.
        /// </summary>
        public TableCell()
        {
            CellId = Guid.NewGuid();
            Changed = false;
        }


        #region -- Properties --
        /// <summary>
        /// The position properties pass straight through to the base and raise no StyleChanged, and
        /// Browsable(false) keeps them out of the property grid.
        /// </summary>
        [Browsable(false)]
        public override TableBase Tabelle
        {
            get { return base.Tabelle; }
            set { base.Tabelle = value; }
        }

        [Browsable(false)]
        public override TableRowBase Zeile
        {
            get { return base.Zeile; }
            set { base.Zeile = value; }
        }

        [Browsable(false)]
        public override TableColumnBase Spalte
        {
            get { return base.Spalte; }
            set { base.Spalte = value; }
        }

        [Category("Allgemein")]
        public override string Displaytext
        {
            get { return base.Displaytext; }
            set { base.Displaytext = value; }
        }

        /// <summary>
        /// Only a real change of the flag set is stored and announced, so setting the same borders
        /// again raises no event.
        /// </summary>
        [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
        [Category("Allgemein")]
        [DisplayName("Rahmen")]
        public override TableBorder Border
        {
            get { return base.Border; }
            set
            {
                if (base.Border != value)
                {
                    base.Border = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Each Border* property reads or toggles one flag and writes the whole set back through
        /// Border, so an event fires only if that bit really changes. For example, with Border set
        /// to Top|Left, setting BorderTop to false leaves Left and raises StyleChanged, while
        /// setting BorderTop to true when Top is already set raises nothing.
        /// </summary>
        public bool BorderTop
        {
            get { return (Border & TableBorder.Top) != 0; }
            set
            {
                if (value == true)
                    Border |= TableBorder.Top;
                else
                    Border &= ~TableBorder.Top;
            }
        }

        public bool BorderBottom
        {
            get { return (Border & TableBorder.Bottom) != 0; }
            set
            {
                if (value == true)
                    Border |= TableBorder.Bottom;
                else
                    Border &= ~TableBorder.Bottom;
            }
        }

        public bool BorderLeft
        {
            get { return (Border & TableBorder.Left) != 0; }
            set
            {
                if (value == true)
                    Border |= TableBorder.Left;
                else
                    Border &= ~TableBorder.Left;
            }
        }

        public bool BorderRight
        {
            get { return (Border & TableBorder.Right) != 0; }
            set
            {
                if (value == true)
                    Border |= TableBorder.Right;
                else
                    Border &= ~TableBorder.Right;
            }
        }

        /// <summary>
        /// These are the merged-cell spans, and like the other style setters they raise
        /// StyleChanged only when the stored value differs.
        /// </summary>
        [Category("Allgemein")]
        [DisplayName("Verbund Spalten")]
        public override int ColSpan
        {
            get { return base.ColSpan; }
            set
            {
                if (base.ColSpan != value)
                {
                    base.ColSpan = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Allgemein")]
        [DisplayName("Verbund Zeilen")]
        public override int RowSpan
        {
            get { return base.RowSpan; }
            set
            {
                if (base.RowSpan != value)
                {
                    base.RowSpan = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region -- Allgemeine Methoden --
        /// <summary>
        /// Copies text, colors, alignment, borders, font and spans from cell, but not its position
        /// or id. The writes go to the base setters directly and bypass this class's change checks,
        /// so exactly one StyleChanged is raised at the end, even when nothing differed. Values are
        /// read through the defaulting getters, so a source whose stored fore color is 0 gives the
        /// target Black's explicit ARGB value, and an empty font name becomes "Tahoma".
        /// </summary>
        public virtual void Assign(TableCell cell)
        {
            if (cell == null) throw new ArgumentNullException(nameof(cell));
            base.Displaytext = cell.Displaytext;

            base.BackColor = cell.BackColor.ToArgb();
            base.ForeColor = cell.ForeColor.ToArgb();

            base.TextAlignment = cell.TextAlignment;
            base.Border = cell.Border;

            base.FontName = cell.FontName;
            base.FontSize = cell.FontSize;
            base.FontBold = cell.FontBold;
            base.FontItalic = cell.FontItalic;
            base.FontUnderline = cell.FontUnderline;

            base.ColSpan = cell.ColSpan;
            base.RowSpan = cell.RowSpan;
            OnStyleChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The base keeps the color as an ARGB integer in which 0 means unset and reads back as
        /// Black. Any color whose ARGB value is 0 therefore also reads back as Black, while
        /// Color.Black itself (ARGB 0xFF000000) is stored as a nonzero value. The setter compares
        /// ARGB values, so a named color and an equal unnamed one count as no change.
        /// </summary>
        [Category("Farben")]
        [DisplayName("Schriftfarbe")]
        [Editor("Vallalia.Drawing.Design.ColorEditor, Vallalia.Common.Controls, Version=1.0.0.0, Culture=neutral, PublicKeyToken=c2a3f16698084010", typeof(UITypeEditor))]
        public virtual Color ForeColor
        {
            get
            {
                if (base.ForeColor == 0)
                    return Color.Black;
                return Color.FromArgb(base.ForeColor);
            }
            set
            {
                if (base.ForeColor != value.ToArgb())
                {
                    base.ForeColor = value.ToArgb();
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Uses the same scheme as ForeColor, except that a stored 0 reads back as White.
        /// </summary>
        [Category("Farben")]
        [DisplayName("Hintergrundfarbe")]
        [Editor("Vallalia.Drawing.Design.ColorEditor, Vallalia.Common.Controls, Version=1.0.0.0, Culture=neutral, PublicKeyToken=c2a3f16698084010", typeof(UITypeEditor))]
        public virtual Color BackColor
        {
            get
            {
                if (base.BackColor == 0)
                    return Color.White;
                return Color.FromArgb(base.BackColor);
            }
            set
            {
                if (base.BackColor != value.ToArgb())
                {
                    base.BackColor = value.ToArgb();
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Builds a Font from the effective name and size, so the defaults Tahoma and 8 apply, and
        /// from the three style flags combined into one FontStyle; for example, bold plus underline
        /// gives Bold|Underline. A new Font is created on every call, and since Font is disposable
        /// the caller owns it.
        /// </summary>
        public Font CreateFont()
        {
            FontStyle fontStyle = FontStyle.Regular;
            if (FontBold)
                fontStyle |= FontStyle.Bold;
            if (FontItalic)
                fontStyle |= FontStyle.Italic;
            if (FontUnderline)
                fontStyle |= FontStyle.Underline;
            return new Font(FontName, (float)FontSize, fontStyle);
        }

        /// <summary>
        /// Splits a Font back into the separate properties. Each one goes through its overriding
        /// setter, so StyleChanged can fire up to five times, once for each property that actually
        /// changes.
        /// </summary>
        public void AssignFont(Font font)
        {
            if (font == null) throw new ArgumentNullException(nameof(font));
            FontBold = (font.Style & FontStyle.Bold) == FontStyle.Bold;
            FontItalic = (font.Style & FontStyle.Italic) == FontStyle.Italic;
            FontUnderline = (font.Style & FontStyle.Underline) == FontStyle.Underline;
            FontName = font.Name;
            FontSize = font.Size;
        }

        /// <summary>
        /// An empty or null stored name reads as "Tahoma". The setter compares against the stored
        /// name, not the effective one, so setting "Tahoma" on a cell with no stored name stores it
        /// and raises StyleChanged.
        /// </summary>
        [Category("Schrift")]
        [DisplayName("Schriftart")]
        [TypeConverter(typeof(System.Drawing.FontConverter.FontNameConverter))]
        public override string FontName
        {
            get
            {
                if (String.IsNullOrEmpty(base.FontName))
                    return "Tahoma";
                return base.FontName;
            }
            set
            {
                if (base.FontName != value)
                {
                    base.FontName = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A stored size of 0 reads as 8, and like FontName the setter compares against the stored
        /// value, so setting 8 on an unset size stores it and raises an event.
        /// </summary>
        [Category("Schrift")]
        [DisplayName("Schriftgröße")]
        public override double FontSize
        {
            get
            {
                if (base.FontSize == 0)
                    return 8;
                return base.FontSize;
            }
            set
            {
                if (base.FontSize != value)
                {
                    base.FontSize = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Schrift")]
        [DisplayName("Fettdruck")]
        public override bool FontBold
        {
            get { return base.FontBold; }
            set
            {
                if (base.FontBold != value)
                {
                    base.FontBold = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Schrift")]
        [DisplayName("Kursiv")]
        public override bool FontItalic
        {
            get { return base.FontItalic; }
            set
            {
                if (base.FontItalic != value)
                {
                    base.FontItalic = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Schrift")]
        [DisplayName("Unterstrichen")]
        public override bool FontUnderline
        {
            get { return base.FontUnderline; }
            set
            {
                if (base.FontUnderline != value)
                {
                    base.FontUnderline = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Schrift")]
        [DisplayName("Textausrichtung")]
        public override TableTextAlignment TextAlignment
        {
            get { return base.TextAlignment; }
            set
            {
                if (base.TextAlignment != value)
                {
                    base.TextAlignment = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }
        #endregion


        // -- Ereignisse --
        [field: NonSerialized]
        public event EventHandler StyleChanged;



        #region ITableCell Member
        /// <summary>
        /// The explicit interface members cast the base-typed references; the cast throws if the
        /// assigned object does not implement the interface, and a null reference stays null.
        /// </summary>
        ITable ITableCell.Tabelle
        {
            get { return (ITable)Tabelle; }
        }

        ITableRow ITableCell.Zeile
        {
            get { return (ITableRow)Zeile; }
        }

        ITableColumn ITableCell.Spalte
        {
            get { return (ITableColumn)Spalte; }
        }
        #endregion


        #region IComparable Member
        /// <summary>
        /// Anything that is not a TableCell, null included, returns -1, so this cell sorts before
        /// it.
        /// </summary>
        public int CompareTo(object obj)
        {
            TableCell other = obj as TableCell;
            if (other == null)
                return -1;
            return CompareTo(other);
        }

        /// <summary>
        /// Orders by the row's Reihenfolge, then by the column's when the rows tie. For example,
        /// row 2/column 5 against row 2/column 3 ties on the rows and gives a positive result from
        /// 5 versus 3. Both cells need Zeile and Spalte set, and other must not be null.
        /// </summary>
        public int CompareTo(TableCell other)
        {
            int result = Zeile.Reihenfolge.CompareTo(other.Zeile.Reihenfolge);
            if (result == 0)
                return Spalte.Reihenfolge.CompareTo(other.Spalte.Reihenfolge);
            return result;
        }
        #endregion


        #region Ereignismethoden
        /// <summary>
        /// Wird ausgelöst, wenn der Stil der Zelle geändert wurde.
        /// </summary>
        /// <param name="e">Ein EventArgs-Objekt mit Daten des Ereignisses.</param>
        protected virtual void OnStyleChanged(EventArgs e)
        {
            // With no subscribers this call does nothing. The event's backing field is
            // NonSerialized, so handlers are not written out and a deserialized cell starts with
            // none. Overrides should call the base method so the event still fires.
            StyleChanged?.Invoke(this, e);
        }
        #endregion
    }
}
