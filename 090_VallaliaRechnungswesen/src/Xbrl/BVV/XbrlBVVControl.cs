/*
 * Shows one XbrlBVV as an indented tree in a flex grid. It adds a heading row for the BVV key,
 * then one row per position, and each position row carries its XbrlBVVPosition in UserData.
 * Display builds the rows, and RefreshView rewrites only the value column from each position's
 * numeric value. A user can edit only the value cells of editable positions, and AfterEdit writes
 * the parsed input back through SetNum. Clicks on the two mapping columns raise SetMapping or
 * RemoveMapping for the host to handle, then refresh the values. Hovering and owner drawing add
 * tooltips, hand cursors and icons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using Vallalia.Rechnungswesen.Xbrl;

namespace Vallalia.Rechnungswesen.Xbrl.BVV
{
    /// <summary>
    /// The host calls Display with an initialized BVV and calls Clear to empty the grid.
    /// LanguageCulture is read only while rows are built, so a change to it shows after the next
    /// Display.
    /// </summary>
    public class XbrlBVVControl : UserControl
    {
        #region Felder

        /// <summary>
        /// Holds the BVV currently shown, or null. While it is null, edits are cancelled and
        /// mapping clicks are ignored.
        /// </summary>
        private XbrlBVV bvv;
        /// <summary>
        /// The four columns are looked up by name in the constructor. They are never null once
        /// construction has finished.
        /// </summary>
        private readonly Column colPosition;
        private readonly Column colWert;
        private readonly Column colSetMapping;
        private readonly Column colRemoveMapping;
        /// <summary>
        /// Styles only the value cells of the heading row and of forbidden positions. It changes
        /// how they look but does not block editing, which BeforeEdit controls.
        /// </summary>
        private readonly CellStyle styleReadOnly;
        private readonly CellStyle styleOberPosition;
        private readonly CellStyle styleTitle;
        /// <summary>
        /// These images are assigned to cells in Grid_OwnerDrawCell.
        /// </summary>
        private readonly System.Drawing.Image imageUserEdit;
        private readonly System.Drawing.Image imageSetMapping;
        private readonly System.Drawing.Image imageRemoveMapping;
        private readonly System.Drawing.Image imageErrorRed;
        private readonly System.Drawing.Image imageErrorRedPen;

        #endregion

        #region Ereignisse

        /// <summary>
        /// Only this assembly can create these arguments, and the position is required.
        /// </summary>
        public sealed class MappingEventArgs : EventArgs
        {
            internal MappingEventArgs(XbrlBVVPosition position)
            {
                this.Position = position ?? throw new ArgumentNullException(nameof(position));
            }

            public XbrlBVVPosition Position { get; }
        }

        [Description("Das Ereignis wird ausgelöst wenn für eine BVV Position Konten/Buchungen zugeordnet werden sollen")]
        public event EventHandler<MappingEventArgs> SetMapping;

        [Description("Das Ereignis wird ausgelöst wenn für eine BVV Position Konten/Buchungen entfernt werden sollen")]
        public event EventHandler<MappingEventArgs> RemoveMapping;

        #endregion

        #region Konstruktor

        /// <summary>
        /// InitializeComponent must run first because it creates the grid that the column and style
        /// lookups below read.
        /// </summary>
        public XbrlBVVControl()
        {
            this.InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;

            //
            // Bilder initialisieren
            //
            this.imageUserEdit = Images.stift;
            this.imageSetMapping = Images._327_Options_16x16_72;
            this.imageRemoveMapping = Images.kzCancel;
            this.imageErrorRed = Images.error;
            this.imageErrorRedPen = Images.errorStift;

            //
            // Spalten die an verschiedenen Stellen im Verlauf des Codes abgefragt bzw. gesetzt werden müssen
            // Alle Spalten diese müssen im Grid enthalten sein.
            //
            this.colPosition = this.grid.Cols["Position"] ?? throw new InvalidOperationException("Column 'Position' im Grid nicht enthalten");
            // A missing column stops construction, so later code can index these columns without
            // checks.
            this.colWert = this.grid.Cols["Wert"] ?? throw new InvalidOperationException("Column 'Wert' im Grid nicht enthalten");
            this.colSetMapping = this.grid.Cols["SetMapping"] ?? throw new InvalidOperationException("Column 'SetMapping' im Grid nicht enthalten");
            this.colRemoveMapping = this.grid.Cols["RemoveMapping"] ?? throw new InvalidOperationException("Column 'RemoveMapping' im Grid nicht enthalten");

            //
            // Stiles für Grid
            //
            this.styleReadOnly = this.grid.Styles.Add("StyleBvvReadOnly", this.grid.Styles.Normal);
            // Clearing DefinedElements leaves this style defining only the properties set right
            // after, such as the colours here.
            this.styleReadOnly.DefinedElements = 0;
            this.styleReadOnly.ForeColor = Color.Black;
            this.styleReadOnly.BackColor = Color.WhiteSmoke;

            this.styleOberPosition = this.grid.Styles.Add("StyleBvvOberPosition", this.grid.Styles.Normal);
            this.styleOberPosition.DefinedElements = 0;
            // This font and the title font are created here and disposed in Dispose.
            this.styleOberPosition.Font = new Font(this.grid.Styles.Normal.Font, FontStyle.Bold);

            this.styleTitle = this.grid.Styles.Add("StyleBvvTitle", this.grid.Styles.Normal);
            this.styleTitle.DefinedElements = 0;
            // The title is two points larger than the normal font, for example 9 pt becomes 11 pt.
            this.styleTitle.Font = new Font(this.grid.Styles.Normal.Font.Name, this.grid.Styles.Normal.Font.Size + 2, FontStyle.Bold | FontStyle.Underline);

            // Größe des Grid's/Control's anpassen
            this.AdjustSize();
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Passed to GetBezeichnung for the row labels.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo LanguageCulture { get; set; }

        #endregion

        #region Methoden

        /// <summary>
        /// Löscht die Anzeige
        /// </summary>
        public void Clear()
        {
            // Display with a null BVV only removes the data rows.
            this.bvv = null;
            this.Display();
        }

        /// <summary>
        /// Zeigt den angegebenen BVV an
        /// </summary>
        public void Display(XbrlBVV bvv)
        {
            if (bvv == null)
            {
                throw new ArgumentNullException(nameof(bvv));
            }
            // An uninitialized BVV is rejected before anything is cleared, so the grid keeps its
            // current content.
            if (!bvv.IsInitialize)
            {
                throw new ArgumentException("Der BVV wurde noch nicht initialisiert.", nameof(bvv));
            }

            this.Clear();
            this.bvv = bvv;
            this.Display();
        }

        private void Display()
        {
            // Painting is suspended only if it was on, and restored only if it was changed here.
            // When Display calls RefreshView, RefreshView finds Redraw already off and leaves
            // restoring to Display.
            var redraw = this.grid.Redraw;
            if (this.grid.Redraw)
            {
                this.grid.Redraw = false;
            }
            try
            {
                //
                // Bisherige Daten entfernen
                //
                this.grid.Rows.Count = this.grid.Rows.Fixed;

                if (this.bvv == null)
                {
                    return;
                }

                // Levels are shifted so the shallowest entry sits at tree level 0. For example, a
                // key level of 2 and position levels of 3 and 4 give 0, 1 and 2. The key level is
                // always included, so the set is never empty, and negative levels are not shifted
                // up.
                var minEbene = Math.Max(0, new[] { this.bvv.KeyBVV.Ebene }.Union(this.bvv.Positionen.Select(x => x.Key.Ebene)).DefaultIfEmpty().Min());

                //
                // Zeile für den Kopfbereich des anzuzeigenden Teilbereichs
                //
                var rowKopf = this.grid.Rows.Add();
                // The heading row gets no UserData, so the edit, click, hover and draw handlers
                // all skip it.
                rowKopf.IsNode = true;
                rowKopf.AllowEditing = false;
                rowKopf.Node.Level = this.bvv.KeyBVV.Ebene - minEbene;
                rowKopf[this.colPosition.Index] = this.bvv.KeyBVV.GetBezeichnung(this.LanguageCulture);
                this.grid.SetCellStyle(rowKopf.Index, this.colPosition.Index, this.styleTitle);
                this.grid.SetCellStyle(rowKopf.Index, this.colWert.Index, this.styleReadOnly);


                //
                // Positionen hinzufügen
                //
                foreach (var pos in this.bvv.Positionen)
                {
                    var rowPos = this.grid.Rows.Add();
                    // This link lets every handler recover the position from its row.
                    rowPos.UserData = pos;
                    rowPos.IsNode = true;
                    rowPos.Node.Level = pos.Key.Ebene - minEbene;
                    rowPos[this.colPosition.Index] = pos.Key.GetBezeichnung(this.LanguageCulture);
                    if (pos.Key.Childs.Count > 0)
                    {
                        // Positions that have children are shown in bold.
                        this.grid.SetCellStyle(rowPos.Index, this.colPosition.Index, this.styleOberPosition);
                    }
                    if (pos.Key.Required == XBRLRequirements.its_forbidden)
                    {
                        this.grid.SetCellStyle(rowPos.Index, this.colWert.Index, this.styleReadOnly);
                    }
                }
                // Values are written here, inside the suspended redraw.
                this.RefreshView();

            }
            finally
            {
                if (this.grid.Redraw != redraw)
                {
                    this.grid.Redraw = redraw;
                    // The size is adjusted only by the call that switched painting back on.
                    this.AdjustSize();
                }
            }
        }

        /// <summary>
        /// Formats each non-null position value with N2 in the current culture, for example 1234.5
        /// becomes 1.234,50 under de-DE. A null value becomes an empty cell.
        /// </summary>
        private void RefreshView()
        {
            var redraw = this.grid.Redraw;
            if (this.grid.Redraw)
            {
                this.grid.Redraw = false;
            }
            try
            {
                //
                // Wert-Zeilen aktualisieren
                //
                foreach (Row row in this.grid.Rows)
                {
                    if (row.UserData is XbrlBVVPosition pos)
                    {
                        row[this.colWert.Index] = pos.ValueNum?.ToString("N2") ?? String.Empty;
                    }
                }
            }
            finally
            {
                if (this.grid.Redraw != redraw)
                {
                    this.grid.Redraw = redraw;
                }
            }
        }

        private void AdjustSize()
        {
            // A SizeChanged raised while InitializeComponent runs arrives before colPosition is
            // assigned, so only the rows are sized then.
            if (this.colPosition == null)
            {
                this.grid.AutoSizeRows();
                return;
            }

            var widths = 0;
            foreach (Column col in this.grid.Cols)
            {
                if (col.Index != this.colPosition.Index)
                {
                    widths += col.WidthDisplay;
                }
            }

            // The position column takes the width left over by the other columns, but never less
            // than 200. For example, a width of 600 with others at 250 gives 350, and a width of
            // 400 gives 200.
            if (this.grid.ClientRectangle.Width - widths >= 200)
            {
                this.colPosition.WidthDisplay = this.grid.ClientRectangle.Width - widths;
            }
            else
            {
                this.colPosition.WidthDisplay = 200;
            }

            this.grid.AutoSizeRows();
        }

        #endregion

        #region allg. Ereignisbehandlungsmethoden

        private void Grid_DoubleClick(object sender, EventArgs e)
        {
            // Re-raises a grid double click as this control's own DoubleClick.
            this.OnDoubleClick(EventArgs.Empty);
        }

        #endregion

        #region Ereignisbehandlungsmethoden für grid

        /// <summary>
        /// An edit goes ahead only in the value column of a position row whose IsEditable is true
        /// while a BVV is shown. A negative row or column is returned without cancelling.
        /// </summary>
        private void Grid_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
            {
                return;
            }

            if (this.bvv == null)
            {
                e.Cancel = true;
                return;
            }

            if (e.Col != this.colWert.Index)
            {
                e.Cancel = true;
                return;
            }

            if (!(this.grid.Rows[e.Row].UserData is XbrlBVVPosition pos))
            {
                e.Cancel = true;
                return;
            }
            if (!pos.IsEditable)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Numbers from the editor go through Convert.ToDecimal, and an empty string clears the
        /// value. Text that decimal.TryParse cannot read in the current culture, or any other value
        /// type, leaves the position unchanged.
        /// </summary>
        private void Grid_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
            {
                return;
            }
            if (e.Col != this.colWert.Index)
            {
                return;
            }
            if (!(this.grid.Rows[e.Row].UserData is XbrlBVVPosition pos))
            {
                return;
            }
            var value = this.grid.GetData(e.Row, e.Col);
            if (value == null)
            {
                pos.SetNum(null);
            }
            else if (value is decimal || value is double || value is int)
            {
                pos.SetNum(Convert.ToDecimal(value));
            }
            else
            {
                var text = value as string;
                if (text != null)
                {
                    if (String.IsNullOrEmpty(text))
                    {
                        pos.SetNum(null);
                    }
                    else
                    {
                        if (decimal.TryParse(text, out var num))
                        {
                            pos.SetNum(num);
                        }
                    }
                }
            }
            // Rewrites the cell from the position, so rejected text disappears and accepted text
            // is reformatted, for example 12,5 shows as 12,50 under de-DE.
            this.RefreshView();
        }

        private void Grid_MouseUp(object sender, MouseEventArgs e)
        {
            // The cell under the pointer is used, whatever mouse button was released.
            var row = this.grid.MouseRow;
            var col = this.grid.MouseCol;
            if (row < 0 || col < 0)
            {
                return;
            }

            // Wenn bvv = null ist abbrechen
            if (this.bvv == null)
            {
                return;
            }

            // wenn in UserData kein XbrlBVVPosition enthalte ist abbrechen
            if (!(this.grid.Rows[row].UserData is XbrlBVVPosition pos))
            {
                return;
            }

            //
            // für Setzen eines Mappings/Zuordnung von Konten/Buchungen
            //
            if (col == this.colSetMapping.Index)
            {
                if (!pos.IsMappable)
                {
                    return;
                }
                // The handler runs synchronously. The refresh and repaint that follow show any
                // values or icons it changed.
                this.OnSetMapping(new MappingEventArgs(pos));
                this.RefreshView();
                this.grid.Refresh();
                return;
            }

            //
            // für Entfernen eines Mappings/Zuordnung von Konten/Buchungen
            //
            if (col == this.colRemoveMapping.Index)
            {
                if (!pos.IsMapped)
                {
                    return;
                }
                this.OnRemoveMapping(new MappingEventArgs(pos));
                this.RefreshView();
                this.grid.Refresh();
                return;
            }

        }

        private void Grid_MouseHoverCell(object sender, EventArgs e)
        {
            // These defaults are applied in the finally block on every path, so moving off an
            // active cell clears the tooltip and restores the normal cursor.
            var toolText = String.Empty;
            var cursor = Cursors.Default;

            try
            {
                var row = this.grid.MouseRow;
                var col = this.grid.MouseCol;
                if (row < 0 || col < 0)
                {
                    return;
                }

                // wenn in UserData kein XbrlBVVPosition enthalte ist abbrechen
                if (!(this.grid.Rows[row].UserData is XbrlBVVPosition pos))
                {
                    return;
                }

                if (col == this.colWert?.Index)
                {
                    // The value cell's tooltip shows the position's error text.
                    toolText = pos.ErrorText ?? String.Empty;
                    return;
                }

                if (col == this.colSetMapping?.Index && pos.IsMappable)
                {
                    toolText = "Konten/Buchungen zuordnen";
                    cursor = Cursors.Hand;
                    return;
                }
                if (col == this.colRemoveMapping?.Index && pos.IsMapped)
                {
                    toolText = "zugeordnete Konten/Buchungen entfernen";
                    cursor = Cursors.Hand;
                    return;
                }
            }
            finally
            {
                this.toolTip.SetToolTip(this.grid, toolText);
                this.Cursor = cursor;
            }
        }
        /// <summary>
        /// A pen icon marks a value entered by the user and turns red when there is also error
        /// text. Error text alone shows the red error icon. Mapping icons appear only where the
        /// matching action is possible. The image is set before DrawCell so the default drawing
        /// includes it.
        /// </summary>
        private void Grid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
            {
                return;
            }

            // wenn in UserData kein XbrlBVVPosition enthalte ist abbrechen
            if (!(this.grid.Rows[e.Row].UserData is XbrlBVVPosition pos))
            {
                return;
            }

            if (e.Col == this.colWert?.Index)
            {
                if (pos.UserEdit)
                {
                    if (!String.IsNullOrEmpty(pos.ErrorText))
                    {
                        e.Image = this.imageErrorRedPen;
                    }
                    else
                    {
                        e.Image = this.imageUserEdit;
                    }
                }
                else if (!String.IsNullOrEmpty(pos.ErrorText))
                {
                    e.Image = this.imageErrorRed;
                }
            }
            else if (e.Col == this.colSetMapping?.Index && pos.IsMappable)
            {
                e.Image = this.imageSetMapping;
            }
            else if (e.Col == this.colRemoveMapping?.Index && pos.IsMapped)
            {
                e.Image = this.imageRemoveMapping;
            }

            if (!e.Handled)
            {
                e.DrawCell();
            }
        }

        #endregion

        #region Ereignisbehandlungsmethoden für Größenänderung

        private void Grid_SizeChanged(object sender, EventArgs e)
        {
            // Refits the position column whenever the grid is resized.
            this.AdjustSize();
        }

        #endregion

        #region Ereignisbehandlungsmethoden

        /// <summary>
        /// Both raisers can be overridden to react before or instead of the subscribers.
        /// </summary>
        protected virtual void OnSetMapping(MappingEventArgs e)
        {
            this.SetMapping?.Invoke(this, e);
        }

        protected virtual void OnRemoveMapping(MappingEventArgs e)
        {
            this.RemoveMapping?.Invoke(this, e);
        }

        #endregion

        #region Infrastruktur

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clear runs while the grid still exists, and the two fonts created in the
                // constructor are disposed after it.
                this.Clear();
                this.styleOberPosition?.Font?.Dispose();
                this.styleTitle?.Font?.Dispose();
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XbrlBVVControl));
            this.grid = new ProfessionalFlexGrid();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.grid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.ReselectWithRightMouse = true;
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.Rows.MinSize = 18;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.Size = new System.Drawing.Size(439, 208);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 1;
            this.grid.Tree.Column = 0;
            this.grid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)(((((C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines) 
            | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf) 
            | C1.Win.C1FlexGrid.TreeStyleFlags.Complete))));
            this.grid.MouseHoverCell += Grid_MouseHoverCell;
            this.grid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_BeforeEdit);
            this.grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_AfterEdit);
            this.grid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.Grid_OwnerDrawCell);
            this.grid.SizeChanged += new System.EventHandler(this.Grid_SizeChanged);
            this.grid.DoubleClick += new System.EventHandler(this.Grid_DoubleClick);
            this.grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Grid_MouseUp);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 8000;
            this.toolTip.InitialDelay = 300;
            this.toolTip.ReshowDelay = 100;
            // 
            // XbrlBVVControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Name = "XbrlBVVControl";
            this.Size = new System.Drawing.Size(439, 208);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in InitializeComponent, where all of its event handlers are attached.
        /// </summary>
        private ProfessionalFlexGrid grid;
        private ToolTip toolTip;

        #endregion
    }
}
