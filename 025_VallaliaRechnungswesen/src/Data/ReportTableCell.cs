#region Using directives

using System;
using System.Drawing;
using System.Linq;

using Vallalia.Rechnungswesen.Design;

#endregion

namespace Vallalia.Rechnungswesen.Data
{
    /// <summary>
    /// Repräsentiert eine einzelne Zelle in einer <see cref="ReportTable"/> - Sammlung .
    /// </summary>
    [Serializable()]
    public class ReportTableCell
    {
        /// <summary>
        /// What the cell shows (an account, a booking, an asset), set by the ReportDataManager calculators
        /// for the views that open it. Written from its callers (not in the first commit).
        /// </summary>
        public object Userdata { get; set; }

        #region Felder

        /// <summary>
        /// Enthält auch weitgehend Normal-Lese-/Schreibeigenschaften als Bit-Felder für den Speicherbedarf.
        /// </summary>
        private RepCellBooleanProperties booleanProperty;

        /// <summary>
        /// Cell text. AddRowEmpty sets it to an empty string, and AddCells sets it to the column
        /// type's default.
        /// </summary>
        private string _value;

        private int colSpan;

        /// <summary>
        /// These fields are only meaningful while the matching IsDefined flag is set. Reading them
        /// directly ignores that flag.
        /// </summary>
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private ReportAlignmentHorz alignmentHorz;

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private ReportAlignmentVert alignmentVert;

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private bool cutText;

        private ReportTable innerTable;

        /// <summary>
        /// Border widths, indexed by the IdxBorder constants. Stays null while all borders are 0,
        /// to save memory per cell.
        /// </summary>
        private int[] borders;

        /// <summary>
        /// ARGB values indexed by IdxBackColor and IdxForeColor. Stays null while both are 0.
        /// Whether a colour is set is tracked by a flag, not by this array.
        /// </summary>
        private int[] colorArgbs;

        private const int IdxBorderBottom = 0;
        private const int IdxBorderTop = 1;
        private const int IdxBorderLeft = 2;
        private const int IdxBorderRight = 3;

        private const int IdxBackColor = 0;
        private const int IdxForeColor = 1;

        private readonly ReportTableRow row;

        private readonly ReportTableColumn column;

        private ReportTableCell mergeStartCell;

        private Tuple<Image, ReportAlignmentHorz, ReportAlignmentVert> imageTuple;


        #endregion

        /// <summary>
        /// Erzeugt eine neue ReportTableCell .
        /// </summary>
        /// <param name="row">Zeile, zu der die Zelle gehört.</param>
        /// <param name="column">Spalte, zu der die Zelle gehört.</param>
        internal ReportTableCell(ReportTableRow row, ReportTableColumn column)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            this.row = row;
            this.column = column;
        }

        #region Öffentliche Eigenschaften

        /// <summary>
        /// Repräsentierende <see cref="ReportTable"/> - Tabelle .
        /// </summary>
        public ReportTable Table
        {
            get
            {
                return this.row.Table;
            }
        }

        /// <summary>
        /// Repräsentierende <see cref="ReportTableRow"/> - Zeile .
        /// </summary>
        public ReportTableRow Row
        {
            get
            {
                return this.row;
            }
        }

        /// <summary>
        /// Repräsentierende <see cref="ReportTableColumn"/> - Spalte .
        /// </summary>
        public ReportTableColumn Column
        {
            get
            {
                return this.column;
            }
        }

        /// <summary>
        /// Gibt den Wert der Zelle an.
        /// </summary>
        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }


        /// <summary>
        /// Name der Schreibart.
        /// </summary>
        public string FontName
        {
            get
            {
                // Falls back to the row's font name when no name is stored for this cell in the
                // parent list.
                if (!this.Table.ParentList.GetFontName(this, out string ret))
                {
                    return this.Row.FontName;
                }

                return ret;
            }

            set
            {
                this.Table.ParentList.SetFontName(this, value);
            }
        }

        /// <summary>
        /// Größe der Schrift.
        /// </summary>
        public float FontSize
        {
            get
            {
                // Falls back to the row's font size when no size is stored for this cell.
                if (!this.Table.ParentList.GetFontSize(this, out float ret))
                {
                    return this.Row.FontSize;
                }

                return ret;
            }

            set
            {
                this.Table.ParentList.SetFontSize(this, value);
            }
        }

        /// <summary>
        /// Stil der Schrift.
        /// </summary>
        public FontStyle FontStyle
        {
            get
            {
                // Unlike font name and size, there is no fallback to the row. Without a stored
                // value the style is Regular.
                if (!this.Table.ParentList.GetFontStyle(this, out FontStyle ret))
                {
                    return FontStyle.Regular;
                }

                return ret;
            }

            set
            {
                this.Table.ParentList.SetFontStyle(this, value);
            }
        }

        /// <summary>
        /// Linke Rand.
        /// </summary>
        public int BorderLeft
        {
            get { return this.GetBorder(IdxBorderLeft); }
            set { this.SetBorder(IdxBorderLeft, value); }
        }

        /// <summary>
        /// Rechter Rand.
        /// </summary>
        public int BorderRight
        {
            get { return this.GetBorder(IdxBorderRight); }
            set { this.SetBorder(IdxBorderRight, value); }
        }

        /// <summary>
        /// Oberer Rand.
        /// </summary>
        public int BorderTop
        {
            get { return this.GetBorder(IdxBorderTop); }
            set { this.SetBorder(IdxBorderTop, value); }
        }

        /// <summary>
        /// Unterer Rand.
        /// </summary>
        public int BorderBottom
        {
            get { return this.GetBorder(IdxBorderBottom); }
            set { this.SetBorder(IdxBorderBottom, value); }
        }

        /// <summary>
        /// Ruft einen Wert ab der angibt, ob der untere Rand der Zelle doppelt gezeichnet werden soll <c>true</c> oder einfach oder einfach <c>false</c> .
        /// </summary>
        public bool BorderBottomDoubleLine
        {
            get { return (this.booleanProperty & RepCellBooleanProperties.BorderBottomDoubleLine) != 0; }
            set
            {
                if (value)
                {
                    this.booleanProperty |= RepCellBooleanProperties.BorderBottomDoubleLine;
                }
                else
                {
                    this.booleanProperty &= ~RepCellBooleanProperties.BorderBottomDoubleLine;
                }
            }
        }

        /// <summary>
        /// Ruft einen Wert ab der angibt, ob die Rahmenlinien im Textbereich gezeichnet werden .
        /// </summary>
        public bool BorderHorzOnlyText
        {
            get { return (this.booleanProperty & RepCellBooleanProperties.BorderHorzOnlyText) != 0; }
            set
            {
                if (value)
                {
                    this.booleanProperty |= RepCellBooleanProperties.BorderHorzOnlyText;
                }
                else
                {
                    this.booleanProperty &= ~RepCellBooleanProperties.BorderHorzOnlyText;
                }
            }
        }


        /// <summary>
        /// Gibt die Anzahl der Spalten in denen die Zelle liegen soll an.
        /// Negativer Wert gibt an das die Zelle ausgeblendet wird, die nächsten linken Spalten überlappt.
        /// </summary>
        public int ColSpan
        {
            // A positive value is the span of a merge start cell. MergeStartCell only treats cells
            // with ColSpan greater than 0 as starts, so 0 and negative values are never merge
            // starts.
            get { return this.colSpan; }
            set { this.colSpan = value; }
        }

        /// <summary>
        /// Ausrichtung des Zellinhalts in horizonaler Richtung.
        /// </summary>
        /// <returns>Mögliche Werte sind in <see cref="ReportAlignmentHorz"/> definiert .</returns>
        /// <value>Setzt einen Eigenschaftenwert.</value>
        public ReportAlignmentHorz? AlignmentHorz
        {
            get
            {
                return this.GetFieldValue(RepCellBooleanProperties.IsDefinedAlignmentHorz, this.alignmentHorz);
            }
            set
            {
                this.SetFieldValue(RepCellBooleanProperties.IsDefinedAlignmentHorz, ref this.alignmentHorz, value);
            }
        }

        /// <summary>
        /// Ausrichtung des Zellinhalts in vertikaler Richtung.
        /// </summary>
        /// <returns>Mögliche Werte sind in <see cref="ReportAlignmentVert"/> definiert .</returns>
        /// <value>Setzt einen Eigenschaftenwert.</value>
        public ReportAlignmentVert? AlignmentVert
        {
            get
            {
                return this.GetFieldValue(RepCellBooleanProperties.IsDefinedAlignmentVert, this.alignmentVert);
            }
            set
            {
                this.SetFieldValue(RepCellBooleanProperties.IsDefinedAlignmentVert, ref this.alignmentVert, value);
            }
        }

        /// <summary>
        /// Ruft einen Wert ab der angibt, ob <see cref="Value"/> gekürzt wird, falls der anzuzeigende Wert nicht in die Zelle passt. Wenn der Wert <c>null</c> ist, wird der Eigenschaftswert von
        /// das übergeordnete <see cref="ReportTableColumn"/> in das sich die Zelle befindet. <para/>Wenn <c>true</c>, wird der angezeigte Text gekürzt und mit Auslassungspunkten (...) gekennzeichnet. <para/>Wenn <c>false</c>, wird nur der Teil des Strings angezeigt, der in die Zelle passt.
        /// </summary>
        public bool? CutText
        {
            get
            {
                return this.GetFieldValue(RepCellBooleanProperties.IsDefinedCutText, this.cutText);
            }
            set
            {
                this.SetFieldValue(RepCellBooleanProperties.IsDefinedCutText, ref this.cutText, value);
            }
        }

        /// <summary>
        /// Ruft einen Wert ab, ob die Hintergrundfarbe definiert wurde.
        /// .
        /// </summary>
        private bool IsDefinedBackColor
        {
            get { return (this.booleanProperty & RepCellBooleanProperties.IsDefinedBackColor) != 0; }
            set
            {
                if (value)
                {
                    this.booleanProperty |= RepCellBooleanProperties.IsDefinedBackColor;
                }
                else
                {
                    this.booleanProperty &= ~RepCellBooleanProperties.IsDefinedBackColor;
                }
            }
        }

        /// <summary>
        /// Ruft die Hintergrundfarbe ab oder legt sie fest .
        /// </summary>
        public Color BackColor
        {
            get
            {
                if (!this.IsDefinedBackColor)
                {
                    return Color.Empty;
                }
                else
                {
                    return Color.FromArgb(this.GetColor(IdxBackColor));
                }
            }

            set
            {
                // An empty colour clears the flag, and getters then return Color.Empty. A defined
                // colour whose ARGB is 0 still reads back as a colour through the flag, even
                // though the array slot is 0.
                if (value.IsEmpty)
                {
                    this.SetColor(IdxBackColor, 0);
                    this.IsDefinedBackColor = false;
                }
                else
                {
                    this.SetColor(IdxBackColor, value.ToArgb());
                    this.IsDefinedBackColor = true;
                }
            }
        }

        /// <summary>
        /// Ruft einen Wert ab, ob die Vordergrund-Farbe definiert wurde.
        /// .
        /// </summary>
        private bool IsDefinedForeColor
        {
            get { return (this.booleanProperty & RepCellBooleanProperties.IsDefinedForeColor) != 0; }
            set
            {
                if (value)
                {
                    this.booleanProperty |= RepCellBooleanProperties.IsDefinedForeColor;
                }
                else
                {
                    this.booleanProperty &= ~RepCellBooleanProperties.IsDefinedForeColor;
                }
            }
        }

        /// <summary>
        /// Ruft die Vordergrund-Farbe ab oder legt sie fest .
        /// </summary>
        public Color ForeColor
        {
            get
            {
                if (!this.IsDefinedForeColor)
                {
                    return Color.Empty;
                }
                else
                {
                    return Color.FromArgb(this.GetColor(IdxForeColor));
                }
            }

            set
            {
                if (value.IsEmpty)
                {
                    this.SetColor(IdxForeColor, 0);
                    this.IsDefinedForeColor = false;
                }
                else
                {
                    this.SetColor(IdxForeColor, value.ToArgb());
                    this.IsDefinedForeColor = true;
                }
            }
        }

        public ReportActionKey ActionKey { get; internal set; }

        private bool MergeStartCellChecked
        {
            get { return (this.booleanProperty & RepCellBooleanProperties.MergeStartCellChecked) != 0; }
            set
            {
                if (value)
                {
                    this.booleanProperty |= RepCellBooleanProperties.MergeStartCellChecked;
                }
                else
                {
                    this.booleanProperty &= ~RepCellBooleanProperties.MergeStartCellChecked;
                }
            }
        }

        public ReportTableCell MergeStartCell
        {
            get
            {
                if (!this.MergeStartCellChecked)
                {
                    // The flag is set before the search, so the result, including null, is
                    // computed once and then cached for this cell.
                    this.MergeStartCellChecked = true;
                    // Walks left from this cell's own column. The first cell with a positive
                    // ColSpan decides the result. A cell with ColSpan greater than 0 finds itself.
                    for (int i = this.Column.Index; i >= 0; i--)
                    {
                        ReportTableColumn tryCol = this.Table.Columns[i];
                        ReportTableCell tryCell = this.Table.GetCell(this.Row, tryCol);
                        if (tryCell.ColSpan > 0)
                        {
                            // Example: the start is at column 1 with ColSpan 2. A cell at column 3
                            // has distance 2, which is not greater than 2, so column 1 is its
                            // start. A cell at column 4 has distance 3, so it gets no start.
                            if (this.Column.Index - tryCol.Index > tryCell.ColSpan)
                            {
                                break;
                            }

                            this.mergeStartCell = tryCell;
                            break;
                        }
                    }
                }

                return this.mergeStartCell;
            }
        }

        /// <summary>
        /// Findet die innere Tabelle der Zelle.
        /// </summary>
        public ReportTable InnerTable
        {
            get
            {
                return this.innerTable;
            }
            set
            {
                // Only a table whose OuterCell is this cell can be assigned. Null is allowed and
                // removes the inner table.
                if (value != null && value.OuterCell != this)
                {
                    throw new ArgumentException("Tabelle wurde nicht für diese Zelle erstellt.");
                }

                this.innerTable = value;
            }
        }

        /// <summary>
        /// Zellbild. <para />
        /// Wird das Zellbild auf null gesetzt, so werden die Ausrichtungs-Eigenschaften ebenfalls zurückgesetzt.
        /// </summary>
        public Image Image
        {
            // Without an image tuple, the alignments read as Left and Top.
            get { return this.imageTuple?.Item1; }

            set
            {
                // Keeps the current alignments when only the image changes. A null image also
                // resets the alignments.
                if (value == null)
                {
                    this.imageTuple = null;
                    return;
                }

                this.SetImageTuple(value, this.ImageAlignmentHort, this.ImageAlignmentVert);
            }
        }

        public ReportAlignmentHorz ImageAlignmentHort
        {
            get { return this.imageTuple != null ? this.imageTuple.Item2 : ReportAlignmentHorz.Left; }
            set
            {
                this.SetImageTuple(this.Image, value, this.ImageAlignmentVert);
            }
        }

        public ReportAlignmentVert ImageAlignmentVert
        {
            get { return this.imageTuple != null ? this.imageTuple.Item3 : ReportAlignmentVert.Top; }
            set
            {
                this.SetImageTuple(this.Image, this.ImageAlignmentHort, value);
            }
        }
        #endregion

        private void SetImageTuple(Image img, ReportAlignmentHorz horz, ReportAlignmentVert vert)
        {
            // The tuple is dropped only when there is no image and both alignments have enum value
            // 0. Any non-zero alignment keeps a tuple even without an image.
            if (img == null && horz == 0 && vert == 0)
            {
                this.imageTuple = null;
            }
            else
            {
                this.imageTuple = new Tuple<Image, ReportAlignmentHorz, ReportAlignmentVert>(img, horz, vert);
            }
        }

        /// <summary>
        /// Weist die Eigenschaften des angegebenen Zellobjekts dieser Zelle zu.
        /// </summary>
        /// <param name="cell">
        /// <see cref="ReportTableCell"/>, dessen Eigenschaften formatiert sind, die der Zuweisung einer Umgebungszelle sehr ähnlich ist.
        /// </param>
        public void Assign(ReportTableCell cell)
        {
            this.Assign(cell, false, false);
        }

        /// <summary>
        /// Weist die Eigenschaften des angegebenen Zellobjekts dieser Zelle zu.
        /// </summary>
        /// <param name="cell">
        /// <see cref="ReportTableCell"/>, dessen Eigenschaften den Wert der aktuellen Instanz haben.
        /// </param>
        /// <param name="onlyStyle">true, wenn nur Styleeigenschaften zugewiesen werden sollen, sonst false </param>
        /// <param name="styleWithBorder">true, wenn auch Eigenschaften zugewiesen werden sollen, welche die Rahmenlinien einer Zelle betreffen, sonst false</param>
        public void Assign(ReportTableCell cell, bool onlyStyle, bool styleWithBorder)
        {
            if (cell == null)
            {
                throw new ArgumentNullException(nameof(cell));
            }

            // Reads through the source's getters, so font fallbacks from the source's row are
            // copied as explicit values of this cell.
            this.FontName = cell.FontName;
            this.FontSize = cell.FontSize;
            this.FontStyle = cell.FontStyle;
            // Copies nullable values, so alignments and CutText that are undefined on the source
            // become undefined here too.
            this.AlignmentHorz = cell.AlignmentHorz;
            this.AlignmentVert = cell.AlignmentVert;
            this.CutText = cell.CutText;
            this.ForeColor = cell.ForeColor;
            this.BackColor = cell.BackColor;
            // Non-bitwise OR: borders are copied for a full assign, or for a style assign when
            // styleWithBorder is set.
            if (!onlyStyle | styleWithBorder)
            {
                // The border array is copied, not shared with the source.
                this.borders = (int[])cell.borders?.Clone();
                this.BorderBottomDoubleLine = cell.BorderBottomDoubleLine;
                this.BorderHorzOnlyText = cell.BorderHorzOnlyText;
            }

            if (onlyStyle)
            {
                return;
            }

            // ColSpan is copied without updating the cached merge start of this cell or of
            // neighbouring cells.
            this.colSpan = cell.colSpan;
            this._value = cell._value;
            this.ActionKey = cell.ActionKey;
            this.Image = cell.Image;
            this.ImageAlignmentHort = cell.ImageAlignmentHort;
            this.ImageAlignmentVert = cell.ImageAlignmentVert;
            // The nested table is rebuilt for this cell and its content is copied. If the source
            // has no inner table, this cell's existing inner table is kept.
            if (cell.InnerTable != null)
            {
                this.innerTable = new ReportTable(this);
                ReportTableList.AssignTable(this.innerTable, cell.InnerTable, true);
            }
        }

        /// <summary>
        /// Returns null when the flag is not set, whatever the stored field holds.
        /// </summary>
        private T? GetFieldValue<T>(RepCellBooleanProperties fieldFlag, T fieldValue) where T : struct
        {
            if ((this.booleanProperty & fieldFlag) != 0)
            {
                return fieldValue;
            }

            return null;
        }

        private void SetFieldValue<T>(RepCellBooleanProperties fieldFlag, ref T fieldValue, T? value) where T : struct
        {
            if (value != null)
            {
                this.booleanProperty |= fieldFlag;
            }
            else
            {
                // Clears only fieldFlag and keeps all other bits. The byte casts apply the
                // complement to the underlying byte value.
                this.booleanProperty &= (RepCellBooleanProperties)((byte)this.booleanProperty & ~(byte)fieldFlag);
            }

            // When cleared, the field is reset to the type's default so no stale value remains.
            fieldValue = value.GetValueOrDefault();
        }

        private bool SetBorder(int borderNr, int value)
        {
            return SetArrayValue(borderNr, value, ref this.borders);
        }

        private int GetBorder(int borderNr)
        {
            return GetArrayValue(borderNr, this.borders);
        }

        private int GetColor(int colorNr)
        {
            return GetArrayValue(colorNr, this.colorArgbs);
        }

        private bool SetColor(int colorNr, int value)
        {
            return SetArrayValue(colorNr, value, ref this.colorArgbs);
        }

        private static bool SetArrayValue(int idx, int value, ref int[] arrayValues)
        {
            // Writing 0 to a slot that already reads 0 is a no-op and returns false. This keeps
            // the array null for cells without borders or colours.
            if (value == 0 && GetArrayValue(idx, arrayValues) == 0)
            {
                return false;
            }

            if (arrayValues == null)
            {
                // The array is only as long as the highest index written so far. Example: setting
                // BorderRight (index 3) first creates a length-4 array.
                arrayValues = new int[idx + 1];
            }

            // Grows the array to idx + 1 and keeps the existing values. Missing slots read as 0 in
            // GetArrayValue.
            if (arrayValues.Length < idx + 1)
            {
                var oldArrayValues = arrayValues;
                arrayValues = new int[idx + 1];
                for (int i = 0; i < oldArrayValues.Length; i++)
                {
                    arrayValues[i] = oldArrayValues[i];
                }
            }

            arrayValues[idx] = value;

            if (value == 0)
            {
                // When every slot returns to 0, the array is released, so the getter again takes
                // the null path.
                if (arrayValues.All(x => x == 0))
                {
                    arrayValues = null;
                }
            }

            return true;
        }

        private static int GetArrayValue(int idx, int[] arrayValues)
        {
            if (arrayValues == null)
            {
                return 0;
            }

            // Indexes beyond the array read as 0, so a short array is equivalent to trailing
            // zeros.
            if (arrayValues.Length < idx + 1)
            {
                return 0;
            }

            return arrayValues[idx];
        }

        /// <summary>
        /// Definiert die Bits, die für die Zellentabelle verwendet werden.
        /// </summary>
        [Serializable()]
        [Flags()]
        private enum RepCellBooleanProperties : byte
        {
            #region Felder

            /// <summary>
            /// Es sind keine <see cref="ReportTableCell"/> - Werte festgelegt.
            /// </summary>
            None = 0,

            /// <summary>
            /// Angabe ob unterer Rand doppelt gezeichnet werden soll.
            /// </summary>
            BorderBottomDoubleLine = 1,

            /// <summary>
            /// Angabe ob Rahmenlinien nur im Textbereich gezeichnet werden sollen.
            /// </summary>
            BorderHorzOnlyText = 2,


            /// <summary>
            /// Ob die Anfangsspalte zu einem Spaltenbereich oder jemals berechnet wurde (wenn dieses Flag nicht definiert ist).
            /// </summary>
            MergeStartCellChecked = 4,


            /// <summary>
            /// Gibt an, ob <see cref="ReportTableCell.ForeColor"/> eine Wert gesetzt ist.
            /// </summary>
            IsDefinedForeColor = 8,

            /// <summary>
            /// Gibt an, ob <see cref="ReportTableCell.BackColor"/> eine Wert gesetzt ist.
            /// </summary>
            IsDefinedBackColor = 16,

            /// <summary>
            /// Gibt an, ob <see cref="ReportTableCell.AlignmentHorz"/> eine Wert gesetzt ist.
            /// </summary>
            IsDefinedAlignmentHorz = 32,

            /// <summary>
            /// Gibt an, ob <see cref="ReportTableCell.AlignmentVert"/> eine Wert gesetzt ist.
            /// </summary>
            IsDefinedAlignmentVert = 64,

            /// <summary>
            /// Gibt an, ob <see cref="ReportTableCell.CutText"/> eine Wert gesetzt ist.
            /// </summary>
            IsDefinedCutText = 128,

            #endregion
        }
    }
}
