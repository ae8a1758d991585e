/*
 * Shows a Mandant's KKEWertFremdkapital value developments in two stacked C1FlexGrids inside a
 * horizontal split container. The upper sharedGrid lists the Mandant total and one collapsible
 * node per Gesellschafter with that Gesellschafter's entries below it; the lower spreadGrid lists
 * the Unverteilt total and its entries. Display(mandant) fills both grids after Clear, which
 * detaches each row's DisplayFremdkapital (held in Row.UserData) from the value object it listens
 * to. Cells are owner-drawn from GetData on every paint, and edits in the amount columns go
 * through SetData into the value object and raise UserEdit. Selection and focus changes raise
 * SelectionChanged, while column widths and horizontal scrolling are mirrored from one grid to the
 * other.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace Vallalia.Rechnungswesen.KKE
{
    [Description("Steuerelement für die Fremdkapitalkontenentwicklung der Gesellschafter")]
    internal partial class KKEFremdkapitalControl : UserControl
    {
        /// <summary>
        /// Mandant currently shown: set by Display, reset to null by Clear, and null before the
        /// first Display.
        /// </summary>
        private KKEMandant mandant;

        /// <summary>
        /// Marker images drawn into amount cells: the first marks a value flagged in UserChanges,
        /// the second one flagged in BetraegeAusStammdaten; when both flags are set, the
        /// BetraegeAusStammdaten image is drawn.
        /// </summary>
        private Image imageUserEdit = Images.stift;
        private Image imageImportStammdatenEur = Images.si_eur_blau;

        /// <summary>
        /// Column names in sharedGrid's column layout; the constructor dereferences Cols[name] for
        /// each, so all five must exist there. GetArt maps the last three to KKEEntwicklungsarten,
        /// and GetData handles Bezeichnung and Endbestand by name.
        /// </summary>
        private const string colBezeichnung = "Bezeichnung";
        private const string colEndbestand = "Endbestand";
        private const string colAnfangsbestand = "Anfangsbestand";
        private const string colErhoehung = "Erhoehung";
        private const string colVerminderung = "Verminderung";

        /// <summary>
        /// Names of custom styles added to both grids in the constructor: bold and underlined for
        /// the Mandant total, bold for Gesellschafter header rows, and a white background marking
        /// editable cells against the WhiteSmoke Normal style.
        /// </summary>
        private readonly string styleMandant = "StyleMandant";
        private readonly string styleGesellschafter = "StyleGesellschafter";
        private readonly string styleEditable = "StyleEditable";

        /// <summary>
        /// Raised through OnSelectionChanged when either grid gains focus, or when its selected top
        /// row changes while Redraw is on.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn eine Fremdkapitalkontenentwicklung selektiert wurde")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised by SetData after an amount is stored or handed to RecalcValue.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn ein Nutzer eine Betragseingabe tätigte")]
        public event EventHandler UserEdit;

        #region ---------------------------------------- KONSTRUKTOR ----------------------------------------

        /// <summary>
        /// Styles must be set up before the column copy and the custom styles. spreadGrid's columns
        /// are cloned from sharedGrid index by index, so both grids share column names and indexes,
        /// which the draw, resize and scroll handlers rely on.
        /// </summary>
        public KKEFremdkapitalControl()
        {
            InitializeComponent();

            splitContainer.ForeColor = Color.Black;
            splitContainer.BackColor = Color.White;

            // Clearing these flags on the Frozen style lets frozen cells take their colors from
            // the parent style, so the frozen top rows look like the rest of the grid.
            sharedGrid.Styles.Frozen.DefinedElements &= ~StyleElementFlags.ForeColor;
            sharedGrid.Styles.Frozen.DefinedElements &= ~StyleElementFlags.BackColor;

            sharedGrid.Styles.Normal.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.Dotted;
            sharedGrid.Styles.Normal.ForeColor = Color.Black;
            sharedGrid.Styles.Normal.BackColor = Color.WhiteSmoke;

            sharedGrid.Styles.EmptyArea.BackColor = Color.White;

            // Only sharedGrid shows tree symbols, because only its rows are built as nodes;
            // spreadGrid's rows are plain rows.
            sharedGrid.Tree.Style = TreeStyleFlags.Symbols;
            sharedGrid.Tree.Indent = 16;

            spreadGrid.Styles.Frozen.DefinedElements &= ~StyleElementFlags.ForeColor;
            spreadGrid.Styles.Frozen.DefinedElements &= ~StyleElementFlags.BackColor;

            spreadGrid.Styles.Normal.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.Dotted;
            spreadGrid.Styles.Normal.ForeColor = Color.Black;
            spreadGrid.Styles.Normal.BackColor = Color.WhiteSmoke;

            spreadGrid.Styles.EmptyArea.BackColor = Color.White;

            spreadGrid.Tree.Style = TreeStyleFlags.None;
            spreadGrid.Tree.Indent = 16;

            int colIndSpreadBezeichnung = sharedGrid.Cols[colBezeichnung].Index;
            int colIndSpreadEndbestand = sharedGrid.Cols[colEndbestand].Index;
            int colIndSpreadAnfangsbestand = sharedGrid.Cols[colAnfangsbestand].Index;
            int colIndSpreaderhoehung = sharedGrid.Cols[colErhoehung].Index;
            int colIndSpreadVerminderung = sharedGrid.Cols[colVerminderung].Index;

            // spreadGrid has no header row of its own; sharedGrid's header serves both grids
            // because their columns line up.
            spreadGrid.Rows.Count = 0;
            spreadGrid.Rows.Fixed = 0;

            // Matching column count and frozen column count keep both grids' horizontal layouts
            // aligned.
            spreadGrid.Cols.Count = sharedGrid.Cols.Count;
            spreadGrid.Cols.Frozen = sharedGrid.Cols.Frozen;

            for (int ind = 0; ind < sharedGrid.Cols.Count; ind++)
            {
                Column column = sharedGrid.Cols[ind];
                Column spreadcolumn = spreadGrid.Cols[ind];
                spreadcolumn.Name = column.Name;
                spreadcolumn.AllowEditing = column.AllowEditing;
                spreadcolumn.Width = column.Width;
                spreadcolumn.DataType = column.DataType;
                spreadcolumn.Format = column.Format;
                spreadcolumn.TextAlign = column.TextAlign;
                spreadcolumn.TextAlignFixed = column.TextAlignFixed;
                // Word wrap is turned on for sharedGrid's header cells; together with
                // AutoSizeRow(0), this lets long headers take several lines.
                column.StyleFixedNew.WordWrap = true;
            }

            // Each custom style is based on that grid's Normal style after the changes above, so
            // it inherits the dotted border and colors and changes only font or background.
            foreach (C1FlexGrid grid in new C1FlexGrid[] { sharedGrid, spreadGrid })
            {
                grid.Styles.Add(styleMandant, grid.Styles.Normal).Font = new Font(grid.Styles.Normal.Font, FontStyle.Bold | FontStyle.Underline);
                grid.Styles.Add(styleGesellschafter, grid.Styles.Normal).Font = new Font(grid.Styles.Normal.Font, FontStyle.Bold);
                grid.Styles.Add(styleEditable, grid.Styles.Normal).BackColor = Color.White;
            }

            // Fits header row 0 to its wrapped text.
            sharedGrid.AutoSizeRow(0);
        }

        #endregion

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public KKEMandant Mandant
        {
            get { return mandant; }
        }

        /// <summary>
        /// Gives the value development of the selected row in whichever grid has focus. Returns
        /// null when neither grid is focused, when no row is selected (Row is -1 after Display) or
        /// when the row is a spacer without a DisplayFremdkapital.
        /// </summary>
        internal KKEWertFremdkapital CurrentFremdkapital
        {
            get
            {
                // Focus decides which grid is asked, which is why both MouseDown handlers focus
                // their grid on a right click.
                if (sharedGrid.Focused)
                {
                    if (sharedGrid.Row < 0)
                        return null;

                    DisplayFremdkapital display = sharedGrid.Rows[sharedGrid.Row].UserData as DisplayFremdkapital;
                    if (display == null)
                        return null;

                    return display.Wertentwicklung;
                }

                if (spreadGrid.Focused)
                {
                    if (spreadGrid.Row < 0)
                        return null;

                    DisplayFremdkapital display = spreadGrid.Rows[spreadGrid.Row].UserData as DisplayFremdkapital;
                    if (display == null)
                        return null;

                    return display.Wertentwicklung;
                }
                return null;
            }
        }

        /// <summary>
        /// Always reads sharedGrid's current column; gives None for Bezeichnung, Endbestand and any
        /// other non-amount column.
        /// </summary>
        internal KKEEntwicklungsarten SelectedColumn
        {
            get { return GetArt(sharedGrid.Cols[sharedGrid.Col].Name); }
        }

        /// <summary>
        /// When the font family changes, each style that defines its own font is rebuilt with the
        /// new family but keeps its size and style, so the bold and underlined custom styles
        /// survive.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            foreach (C1FlexGrid grid in new C1FlexGrid[] { sharedGrid, spreadGrid })
            {
                foreach (CellStyle style in grid.Styles)
                {
                    if ((style.DefinedElements & StyleElementFlags.Font) != 0 && this.Font.Name != style.Font.Name)
                    {
                        style.Font = new System.Drawing.Font(this.Font.Name, style.Font.Size, style.Font.Style);
                    }
                }
            }
            // The header row is resized only while the grid is alive and still has its one fixed
            // row, because the new font changes the wrapped header height.
            if (!sharedGrid.IsDisposed && sharedGrid.Rows.Fixed == 1)
            {
                sharedGrid.AutoSizeRow(0);
            }
        }

        /// <summary>
        /// Inhalt löschen
        /// </summary>
        public void Clear()
        {
            // Every display is detached before the rows are dropped, so the value objects no
            // longer hold handlers pointing at the discarded displays.
            foreach (C1FlexGrid grid in new C1FlexGrid[] { sharedGrid, spreadGrid })
            {
                foreach (Row gridRow in grid.Rows)
                {
                    DisplayFremdkapital display = gridRow.UserData as DisplayFremdkapital;
                    if (display != null)
                        display.Detach();
                }
            }
            // Rows are cut back to the fixed rows: sharedGrid keeps its header and spreadGrid ends
            // up empty, since it has no fixed rows.
            sharedGrid.Rows.Count = sharedGrid.Rows.Fixed;
            spreadGrid.Rows.Count = spreadGrid.Rows.Fixed;
            mandant = null;
        }

        /// <summary>
        /// Inhalt anzeigen
        /// </summary>
        /// <param name="mandant">Mandant</param>
        public void Display(KKEMandant mandant)
        {
            // Clear runs before the field is set, and the field must be set before DisplayShared
            // and DisplaySpread, because both read this.mandant.
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            Clear();

            this.mandant = mandant;

            DisplayShared();
            DisplaySpread();
        }

        private void DisplayShared()
        {
            // Redraw stays off while rows are added; the AfterSelChange handlers check Redraw, so
            // no SelectionChanged fires during filling.
            sharedGrid.Redraw = false;

            DisplayFremdkapital field;
            Row row;

            // Data rows are 22 pixels high; 3-pixel spacer rows with the EmptyArea style leave
            // visible gaps between the framed blocks.
            int tableHeight = 22;
            int borderHeight = 3;

            // The top block is spacer, Mandant total and spacer, all level-0 nodes. The total's
            // display has no Gesellschafter, so DrawBorder frames it alone.
            field = new DisplayFremdkapital(mandant, "Gesamtergebnis verteilt");

            row = sharedGrid.Rows.Add();
            row.AllowEditing = false;
            row.IsNode = true;
            row.Node.Level = 0;
            row.Height = borderHeight;
            row.Style = spreadGrid.Styles.EmptyArea;

            row = sharedGrid.Rows.Add();
            row.AllowEditing = false;
            row.UserData = field;
            row.IsNode = true;
            row.Node.Level = 0;
            row.Style = sharedGrid.Styles[styleMandant];

            row = sharedGrid.Rows.Add();
            row.AllowEditing = false;
            row.IsNode = true;
            row.Node.Level = 0;
            row.Height = borderHeight;
            row.Style = spreadGrid.Styles.EmptyArea;

            // With one fixed header row, the spacer, total and spacer sit at indexes 1 to 3, so
            // Frozen becomes 3 and these three rows stay in view while the Gesellschafter rows
            // scroll.
            sharedGrid.Rows.Frozen = row.Index;

            // Each Gesellschafter gets a level-0 header row with its own sum, then one level-1 row
            // per entry, then a spacer. All of these except the spacer share the Gesellschafter,
            // so DrawBorder frames them as one block.
            foreach (KKEWertContainerGesellschafter gesellschafter in mandant.Gesellschafter)
            {
                field = new DisplayFremdkapital(gesellschafter, gesellschafter.Name);

                Row gesellschafterRow = sharedGrid.Rows.Add();
                gesellschafterRow.AllowEditing = false;
                gesellschafterRow.UserData = field;
                gesellschafterRow.IsNode = true;
                gesellschafterRow.Node.Level = 0;
                gesellschafterRow.Height = tableHeight;
                gesellschafterRow.Style = sharedGrid.Styles[styleGesellschafter];

                foreach (KKEWertFremdkapital fremdkapital in (gesellschafter as KKEWertContainer).AllEntwicklungFremdkapital())
                {
                    field = new DisplayFremdkapital(gesellschafter, fremdkapital, fremdkapital.Kontenart.Bezeichnung);

                    row = sharedGrid.Rows.Add();
                    // Editability comes from the value object; in editable rows, only the cells of
                    // editable columns get the white style, so Bezeichnung and Endbestand keep the
                    // normal background.
                    row.AllowEditing = fremdkapital.IsEditable;
                    row.UserData = field;
                    row.IsNode = true;
                    row.Node.Level = 1;
                    row.Height = tableHeight;
                    if (row.AllowEditing)
                    {
                        foreach (Column column in sharedGrid.Cols)
                        {
                            if (column.AllowEditing)
                            {
                                sharedGrid.SetCellStyle(row.Index, column.Index, sharedGrid.Styles[styleEditable]);
                            }
                        }
                    }
                }

                // Collapsing happens after the children are added, so at first only the header row
                // is visible; a double click toggles it.
                gesellschafterRow.Node.Collapsed = true;

                // Abstand //
                row = sharedGrid.Rows.Add();
                row.AllowEditing = false;
                row.IsNode = true;
                row.Node.Level = 0;
                row.Height = borderHeight;
                row.Style = spreadGrid.Styles.EmptyArea;
            }

            sharedGrid.Redraw = true;
            // Leaves no row selected while keeping the current column, so CurrentFremdkapital
            // returns null until the user picks a row.
            sharedGrid.Select(-1, sharedGrid.Col);
        }

        private void DisplaySpread()
        {
            spreadGrid.Redraw = false;

            DisplayFremdkapital field;

            int tableHeight = 22;
            int borderHeight = 3;

            // The three-argument constructor is used with a null Gesellschafter because the
            // two-argument one rejects null; every entry row in spreadGrid then shares that null
            // Gesellschafter.
            field = new DisplayFremdkapital(default(KKEWertContainerGesellschafter), mandant.Unverteilt.SummeFremdkapital, "Gesamtergebnis unverteilt");

            Row row;

            // spreadGrid rows are plain rows, not nodes: spacer, Unverteilt total, spacer, then
            // one row per entry.
            row = spreadGrid.Rows.Add();
            row.AllowEditing = false;
            row.Height = borderHeight;
            row.Style = spreadGrid.Styles.EmptyArea;

            row = spreadGrid.Rows.Add();
            row.AllowEditing = false;
            row.UserData = field;
            row.Height = tableHeight;
            row.Style = spreadGrid.Styles[styleMandant];

            row = spreadGrid.Rows.Add();
            row.AllowEditing = false;
            row.Height = borderHeight;
            row.Style = spreadGrid.Styles.EmptyArea;

            foreach (KKEWertFremdkapital fremdkapital in((KKEWertContainer)mandant.Unverteilt).AllEntwicklungFremdkapital())
            {
                field = new DisplayFremdkapital(default(KKEWertContainerGesellschafter), fremdkapital, fremdkapital.Kontenart.Bezeichnung);

                row = spreadGrid.Rows.Add();
                row.AllowEditing = false;
                row.UserData = field;
                row.Height = tableHeight;
            }

            spreadGrid.Redraw = true;
            spreadGrid.Select(-1, spreadGrid.Col);

            // For 1 to 10 rows, the splitter is moved so the lower pane fits its rows. For
            // example, with two entries the rows sum to 3+22+3+22+22 = 72; with the control 403
            // high and spreadGrid.Top 0, the distance becomes 403-(72+0+25) = 306. A result of
            // zero or less leaves the splitter where it is.
            if (spreadGrid.Rows.Count > 0 && spreadGrid.Rows.Count < 11)
            {
                int totalHeight = 0;

                foreach (Row readerRow in spreadGrid.Rows)
                {
                    totalHeight += readerRow.HeightDisplay;
                }

                totalHeight = this.Height - (totalHeight + spreadGrid.Top + 25);

                if (totalHeight > 0)
                {
                    splitContainer.SplitterDistance = totalHeight;
                }
            }
        }

        /// <summary>
        /// SelectionChange-Ereignis ausgelöst
        /// </summary>
        private void sharedGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            // Fires only when the selected top row changes, so moving between columns in the same
            // row does not notify; the Redraw check suppresses events while Display fills the
            // grid.
            if (sharedGrid.Redraw && e.NewRange.TopRow != e.OldRange.TopRow)
            {
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// SelectionChange-Ereignis ausgelöst
        /// </summary>
        private void spreadGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            if (spreadGrid.Redraw && e.NewRange.TopRow != e.OldRange.TopRow)
            {
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Betragsspalte selektiert
        /// </summary>
        private void sharedGrid_Enter(object sender, EventArgs e)
        {
            // Entering a grid changes which grid CurrentFremdkapital reads, so listeners are told
            // even when the row stays the same.
            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Betragsspalte selektiert
        /// </summary>
        private void spreadGrid_Enter(object sender, EventArgs e)
        {
            OnSelectionChanged(EventArgs.Empty);
        }

        private void sharedGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click focuses the grid first, so anything reacting to it sees this grid's
            // row through CurrentFremdkapital.
            if (!sharedGrid.Focused && e.Button == MouseButtons.Right)
            {
                sharedGrid.Focus();
            }

            if (sharedGrid.ReselectWithRightMouse && e.Button == MouseButtons.Right)
            {
                int colInd = sharedGrid.MouseCol;
                // The current column follows a right click only onto a non-fixed column, and only
                // when the selection spans a single column (ColSel equals Col), so a multi-column
                // selection is kept.
                if (colInd > sharedGrid.Cols.Fixed - 1 && sharedGrid.Col != colInd && sharedGrid.ColSel == sharedGrid.Col)
                {
                    sharedGrid.Col = colInd;
                }
            }
        }

        private void spreadGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (!spreadGrid.Focused && e.Button == MouseButtons.Right)
            {
                spreadGrid.Focus();
            }
        }

        private void sharedGrid_DoubleClick(object sender, EventArgs e)
        {
            int rowInd = sharedGrid.MouseRow;
            int colInd = sharedGrid.MouseCol;

            if (rowInd < 0 || colInd < 0)
                return;

            Row row = sharedGrid.Rows[rowInd];
            // Level 0 covers Gesellschafter headers as well as the total and spacer rows; toggling
            // on any of them flips Collapsed, which hides or shows the level-1 rows below a
            // header.
            if (row.IsNode && row.Node.Level == 0)
            {
                row.Node.Collapsed = !row.Node.Collapsed;
            }
        }

        private void sharedGrid_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            // Reads sharedGrid's displayed width and writes it to the same index in spreadGrid;
            // this relies on the column copy in the constructor.
            spreadGrid.Cols[e.Col].Width = sharedGrid.Cols[e.Col].WidthDisplay;
        }

        /// <summary>
        /// Ereignis ausgelöst
        /// </summary>
        private void spreadGrid_AfterScroll(object sender, RangeEventArgs e)
        {
            // Only X is copied, so vertical positions stay independent. sharedGrid shows only a
            // vertical scrollbar, so spreadGrid drives horizontal scrolling for both grids.
            sharedGrid.ScrollPosition = new Point(spreadGrid.ScrollPosition.X, sharedGrid.ScrollPosition.Y);
        }

        /// <summary>
        /// Ereignis ausgelöst
        /// </summary>
        private void sharedGrid_BeforeEdit(object sender, RowColEventArgs e)
        {
            // Cells hold no data because their text comes from owner drawing, so the raw value is
            // put into the cell right before editing; otherwise the editor would open empty.
            if (e.Row < 0 || e.Col < 0)
                return;

            DisplayFremdkapital display = sharedGrid.Rows[e.Row].UserData as DisplayFremdkapital;
            if (display == null)
                return;

            object data;
            string format;
            bool userEdit;
            bool importStammdatenBetrag;

            // For amount columns this is the unformatted decimal? from GetValue, not the N2 text.
            if (GetData(display, sharedGrid.Cols[e.Col].Name, out data, out format, out userEdit, out importStammdatenBetrag))
            {
                sharedGrid.SetData(e.Row, e.Col, data);
            }
        }

        /// <summary>
        /// Ereignis ausgelöst
        /// </summary>
        private void sharedGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            // The edited cell value goes through SetData; both grids are then invalidated because
            // every cell's text is read live from the value objects on each paint.
            if (e.Row < 0 || e.Col < 0)
                return;

            DisplayFremdkapital display = sharedGrid.Rows[e.Row].UserData as DisplayFremdkapital;
            if (display == null)
                return;

            if (SetData(display, sharedGrid.Cols[e.Col].Name, sharedGrid.GetData(e.Row, e.Col)))
            {
                sharedGrid.Invalidate();
                spreadGrid.Invalidate();
            }
        }

        /// <summary>
        /// Ereignis ausgelöst
        /// </summary>
        private void spreadGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // Spacer rows have no display and return before DrawCell, so the grid draws them
            // itself with no frame.
            C1FlexGrid grid = (C1FlexGrid)sender;
            if (e.Row < 0 || e.Col < 0 )
                return;

            DisplayFremdkapital display = grid.Rows[e.Row].UserData as DisplayFremdkapital;
            if (display == null)
                return;

            object data;
            string format;
            bool userEdit;
            bool importStammdatenBetrag;

            // Column names are looked up in sharedGrid; this works because spreadGrid's columns
            // carry the same names at the same indexes.
            if (GetData(display, sharedGrid.Cols[e.Col].Name, out data, out format, out userEdit, out importStammdatenBetrag))
            {
                e.Text = format;

                if (importStammdatenBetrag)
                {
                    e.Image = imageImportStammdatenEur;
                }
                else if (userEdit)
                {
                    e.Image = imageUserEdit;
                }
            }

            // The cell is drawn first and the frame lines are drawn on top of it.
            e.DrawCell();
            DrawBorder(grid, e, display);
        }

        private void sharedGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            C1FlexGrid grid = (C1FlexGrid)sender;
            if (e.Row < 0 || e.Col < 0 )
                return;

            // Spacer rows return here, before DrawCell, so the grid's default drawing applies to
            // them.
            DisplayFremdkapital display = grid.Rows[e.Row].UserData as DisplayFremdkapital;
            if (display == null)
                return;

            object data;
            string format;
            bool userEdit;
            bool importStammdatenBetrag;

            if (GetData(display, grid.Cols[e.Col].Name, out data, out format, out userEdit, out importStammdatenBetrag))
            {
                e.Text = format;

                if (importStammdatenBetrag)
                {
                    e.Image = imageImportStammdatenEur;
                }
                else if (userEdit)
                {
                    e.Image = imageUserEdit;
                }
            }

            e.DrawCell();
            DrawBorder(grid, e, display);
        }

        /// <summary>
        /// Frames each run of adjacent visible rows that share a Gesellschafter. It draws a top
        /// line when the nearest visible row above differs or has no display, a bottom line
        /// likewise for the row below, and side lines only in the first and last columns. Lines are
        /// inset one pixel at the left, right and bottom. For example, a collapsed header has
        /// spacers on both sides (its children are hidden), so it gets a full frame; an expanded
        /// header shares its frame with its children.
        /// </summary>
        private void DrawBorder(C1FlexGrid grid, OwnerDrawCellEventArgs e, DisplayFremdkapital current)
        {
            Color colorBorder = Color.DarkGray;
            Color colorLine = Color.Gray;

            int offSetLeft = 1;
            int offSetRight = 1;
            int offSetTop = 0;
            int offSetBottom = 1;

            DisplayFremdkapital prev = null;

            // Searches upward to the nearest visible row but stops before index 0, so sharedGrid's
            // header row is never treated as a neighbour.
            for (int row = e.Row - 1; row > 0; row--)
            {
                if (grid.Rows[row].Visible)
                {
                    prev = grid.Rows[row].UserData as DisplayFremdkapital;
                    break;
                }
            }

            DisplayFremdkapital next = null;
            for (int row = e.Row + 1; row < grid.Rows.Count; row++)
            {
                if (grid.Rows[row].Visible)
                {
                    next = grid.Rows[row].UserData as DisplayFremdkapital;
                    break;
                }
            }

            bool prevNull = false;
            bool nextNull = false;

            if (prev == null || prev.Gesellschafter != current.Gesellschafter)
            {
                prevNull = true;
                using (Pen pen = new Pen(colorBorder))
                {
                    Point pt1 = new Point((e.Col != 0) ? e.Bounds.X : (e.Bounds.X + offSetLeft), e.Bounds.Y + offSetTop);
                    Point pt2 = new Point((e.Col != grid.Cols.Count - 1) ? e.Bounds.Right : (e.Bounds.Right - offSetRight), e.Bounds.Y + offSetTop);
                    e.Graphics.DrawLine(pen, pt1, pt2);
                }
            }

            if (next == null || next.Gesellschafter != current.Gesellschafter)
            {
                nextNull = true;
                using (Pen pen = new Pen(colorBorder))
                {
                    Point pt1 = new Point((e.Col != 0) ? e.Bounds.X : (e.Bounds.X + offSetLeft),
                                          e.Bounds.Bottom - offSetBottom);
                    Point pt2 = new Point((e.Col != grid.Cols.Count - 1) ? e.Bounds.Right : (e.Bounds.Right - offSetRight),
                                          e.Bounds.Bottom - offSetBottom);
                    e.Graphics.DrawLine(pen, pt1, pt2);
                }
            }

            if (e.Col == 0)
            {
                using (Pen pen = new Pen(colorBorder))
                {
                    Point pt1 = new Point(e.Bounds.X + offSetLeft, (!prevNull) ? e.Bounds.Y : (e.Bounds.Y + offSetTop));
                    Point pt2 = new Point(e.Bounds.X + offSetLeft, (!nextNull) ? e.Bounds.Bottom : (e.Bounds.Bottom - offSetBottom));
                    e.Graphics.DrawLine(pen, pt1, pt2);
                }
            }

            if (e.Col == grid.Cols.Count - 1)
            {
                using (Pen pen = new Pen(colorBorder))
                {
                    Point pt1 = new Point(e.Bounds.Right - offSetRight, (!prevNull) ? e.Bounds.Y : (e.Bounds.Y + offSetTop));
                    Point pt2 = new Point(e.Bounds.Right - offSetRight, (!nextNull) ? e.Bounds.Bottom : (e.Bounds.Bottom - offSetBottom));
                    e.Graphics.DrawLine(pen, pt1, pt2);
                }
            }
        }

        /// <summary>
        /// Amount columns are read through GetValue. When GetValue returns false, the name checks
        /// below do not match either, so the result is false. N2 uses the current culture, for
        /// example 1234.5 shows as 1,234.50 under en-US and 1.234,50 under de-DE; null shows as
        /// empty text.
        /// </summary>
        private bool GetData(DisplayFremdkapital de, string propertyName, out object data, out string formatted, out bool userEdit, out bool importStammdatenBetrag)
        {
            KKEEntwicklungsarten art = GetArt(propertyName);
            decimal? value;

            if (art != KKEEntwicklungsarten.None && de.Wertentwicklung.GetValue(art, out value))
            {
                data = value;
                formatted = (!value.HasValue) ? string.Empty : ((decimal)value).ToString("N2");
                // The flags are bit masks; a cell is marked when its art's bit is set.
                userEdit = (de.Wertentwicklung.UserChanges & art) != 0;
                importStammdatenBetrag = (de.Wertentwicklung.BetraegeAusStammdaten & art) != 0;
                return true;
            }

            if (propertyName == colBezeichnung)
            {
                data = de.Bezeichnung;
                formatted = de.Bezeichnung;
                userEdit = false;
                importStammdatenBetrag = false;
                return true;
            }

            if (propertyName == colEndbestand)
            {
                data = de.Endbestand;
                formatted = (!de.Endbestand.HasValue) ? string.Empty : ((decimal)de.Endbestand).ToString("N2");
                userEdit = false;
                importStammdatenBetrag = false;
                return true;
            }

            data = null;
            formatted = null;
            userEdit = false;
            importStammdatenBetrag = false;
            return false;
        }

        /// <summary>
        /// Accepts a decimal, or a string that parses after trimming with the current culture; for
        /// example, " 12,5 " becomes 12.5 under de-DE. Null, an unparsable string or any other type
        /// counts as no value. For a non-amount column it returns false before anything changes.
        /// </summary>
        private bool SetData(DisplayFremdkapital de, string propertyName, object data)
        {
            decimal? value = null;

            if (data is decimal)
            {
                value = (decimal)data;
            }
            else if (data is decimal?)
            {
                value = (decimal?)data;
            }
            else
            {
                decimal result;
                if ((data is string) && decimal.TryParse(((string)data).Trim(), out result))
                {
                    value = result;
                }
            }

            KKEEntwicklungsarten art = GetArt(propertyName);
            if (art == KKEEntwicklungsarten.None)
            {
                return false;
            }

            // An empty entry is not stored: the art is handed to RecalcValue instead, its
            // BetraegeAusStammdaten bit is cleared, and UserEdit is raised.
            if (!value.HasValue)
            {
                de.Wertentwicklung.RecalcValue(art);
                de.Wertentwicklung.BetraegeAusStammdaten &= ~art;
                OnUserEdit(EventArgs.Empty);
                return true;
            }

            // The Stammdaten bit is cleared and UserEdit raised only when SetValue returns true;
            // otherwise the edit reports no change and no repaint follows.
            if (value.HasValue && de.Wertentwicklung.SetValue(art, value))
            {
                de.Wertentwicklung.BetraegeAusStammdaten &= ~art;
                OnUserEdit(EventArgs.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only these three column names map to an art; all others, including Bezeichnung and
        /// Endbestand, give None.
        /// </summary>
        private KKEEntwicklungsarten GetArt(string propertyName)
        {
            switch (propertyName)
            {
                case colAnfangsbestand: return KKEEntwicklungsarten.Anfangsbestand;
                case colErhoehung: return KKEEntwicklungsarten.EinlagenErhoehung;
                case colVerminderung: return KKEEntwicklungsarten.EntnahmenVerminderung;
            }

            return KKEEntwicklungsarten.None;
        }

        #region ---------------------------------------- EREIGNISSE ----------------------------------------

        /// <summary>
        /// Ereignis SelectionChanged auslösen
        /// </summary>
        /// <param name="e">Ereignis-Argumente</param>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        protected virtual void OnUserEdit(EventArgs e)
        {
            if (UserEdit != null)
            {
                UserEdit(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Clear runs before the components are disposed, so every display unsubscribes from its
        /// value object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Clear();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ---------------------------------------- DISPLAY KLASSE ----------------------------------------

        /// <summary>
        /// Row payload for both grids. It wraps one KKEWertFremdkapital, subscribes to its
        /// PropertyChanged in each constructor and re-raises the event with itself as the sender.
        /// The subscription lasts until Detach, which Clear calls for every row.
        /// </summary>
        private sealed class DisplayFremdkapital : INotifyPropertyChanged
        {
            private readonly KKEMandant mandant;
            private readonly KKEWertContainerGesellschafter gesellschafter;
            private readonly KKEWertFremdkapital wertentwicklung;
            private readonly string bezeichnung;

            /// <summary>
            /// Used for the Mandant total: it shows the Mandant's SummeFremdkapital and leaves
            /// Gesellschafter null.
            /// </summary>
            internal DisplayFremdkapital(KKEMandant mandant, string bezeichnung)
            {
                if (mandant == null)
                    throw new ArgumentNullException("mandant");

                this.mandant = mandant;
                this.wertentwicklung = mandant.SummeFremdkapital;
                this.wertentwicklung.PropertyChanged += new PropertyChangedEventHandler(wertentwicklung_PropertyChanged);
                this.bezeichnung = bezeichnung;
            }

            /// <summary>
            /// Used for a Gesellschafter header row: it shows that Gesellschafter's
            /// SummeFremdkapital.
            /// </summary>
            internal DisplayFremdkapital(KKEWertContainerGesellschafter gesellschafter, string bezeichnung)
            {
                if (gesellschafter == null)
                    throw new ArgumentNullException("gesellschafter");

                this.gesellschafter = gesellschafter;
                this.wertentwicklung = gesellschafter.SummeFremdkapital;
                this.wertentwicklung.PropertyChanged += new PropertyChangedEventHandler(wertentwicklung_PropertyChanged);
                this.bezeichnung = bezeichnung;
            }

            /// <summary>
            /// Only the value object is required; Gesellschafter may be null, as for spreadGrid's
            /// rows, where all such rows then group together in DrawBorder.
            /// </summary>
            internal DisplayFremdkapital(KKEWertContainerGesellschafter gesellschafter, KKEWertFremdkapital wertentwicklung, string bezeichnung)
            {
                if (wertentwicklung == null)
                    throw new ArgumentNullException("wertentwicklung");

                this.gesellschafter = gesellschafter;
                this.wertentwicklung = wertentwicklung;
                this.wertentwicklung.PropertyChanged += new PropertyChangedEventHandler(wertentwicklung_PropertyChanged);
                this.bezeichnung = bezeichnung;
            }

            public string Bezeichnung
            {
                get { return bezeichnung; }
            }

            public KKEMandant Mandant
            {
                get { return mandant; }
            }

            public KKEWertContainerGesellschafter Gesellschafter
            {
                get { return gesellschafter; }
            }

            public KKEWertFremdkapital Wertentwicklung
            {
                get { return wertentwicklung; }
            }

            /// <summary>
            /// Read live from the value object each time, so a repaint after an edit shows the
            /// current end balance.
            /// </summary>
            public decimal? Endbestand
            {
                get { return wertentwicklung.Endbestand; }
            }

            internal void Detach()
            {
                // Removing a new delegate instance works because delegate equality compares target
                // and method, so this removes the handler added in the constructor.
                this.wertentwicklung.PropertyChanged -= new PropertyChangedEventHandler(wertentwicklung_PropertyChanged);
            }

            private void wertentwicklung_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                this.OnPropertyChanged(e.PropertyName);
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        #endregion
    }
}
