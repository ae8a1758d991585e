/*
 * Shows, for each fiscal year checked in the list, how many standing bookings were activated in
 * each month, grouped per booking interval. OnShown loads all years, checks the one matching the
 * management's current year and calls LoadAndDisplay. LoadAndDisplay fetches bookings for every
 * year in wirtschaftsjahre and rebuilds the tree grid as one level-0 row per year with level-1
 * rows for its months. FillRow colours month cells and records hover texts in aktivierungToolTips,
 * which grid_MouseHoverCell reads back. Checking or unchecking a year in the list triggers a full
 * reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace Vallalia.Rechnungswesen.Dauerbuchungen
{
    public class DauerbuchungenAktiviertDialog : Common.PositionedForm
    {
        /// <summary>
        /// Set in the constructor and used for every load; Dispose drops the reference.
        /// </summary>
        private BuchungBaseManagement management;
        /// <summary>
        /// Indices of the two fixed header rows and of the named grid columns, resolved once in the
        /// constructor from the column layout in the resources.
        /// </summary>
        private readonly int rowHeader1, rowHeader2, colBezeichnung, colJaehrlich, colHalbjaehrlich, colVierteljaehrlich, colMonatlich, colGesamt;
        /// <summary>
        /// Years currently checked in the list, kept sorted newest first; this is the set
        /// LoadAndDisplay loads.
        /// </summary>
        private readonly List<Stammdaten.Wirtschaftsjahr> wirtschaftsjahre;
        /// <summary>
        /// Bookings per loaded year, refilled by every LoadAndDisplay call in the order of
        /// wirtschaftsjahre.
        /// </summary>
        private readonly Dictionary<Stammdaten.Wirtschaftsjahr, List<DauerbuchungBilanz>> dauerbuchungen;
        /// <summary>
        /// Hover texts keyed by grid row index, then column index. Row indices restart on every
        /// rebuild, so the map is cleared together with the rows.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, string>> aktivierungToolTips;

        private IContainer components;
        private SplitContainer splitContainer;
        private CheckedListBox wjsListBox;
        private Label label1;
        private Common.Controls.ProfessionalFlexGrid grid;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private Common.Controls.VisualStylePanel visualStylePanel2;
        private Label label2;
        private ToolTip infoToolTip;
        private Label label4;
        private Label label3;
        
        public DauerbuchungenAktiviertDialog(BuchungBaseManagement management)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;

            if (management == null)
                throw new ArgumentNullException(nameof(management));

            this.management = management;
            this.wirtschaftsjahre = new List<Stammdaten.Wirtschaftsjahr>();
            this.dauerbuchungen = new Dictionary<Stammdaten.Wirtschaftsjahr, List<DauerbuchungBilanz>>();
            this.aktivierungToolTips = new Dictionary<int, Dictionary<int, string>>();
            // The grid is created with exactly two fixed rows, which serve as a two-line header.
            this.rowHeader1 = grid.Rows[0].Index;
            this.rowHeader2 = grid.Rows[1].Index;
            this.colBezeichnung = grid.Cols["Bezeichnung"].Index;
            this.colJaehrlich = grid.Cols["Jaehrlich"].Index;
            this.colHalbjaehrlich = grid.Cols["Halbjaehrlich"].Index;
            this.colVierteljaehrlich = grid.Cols["Vierteljaehrlich"].Index;
            this.colMonatlich = grid.Cols["Monatlich"].Index;
            this.colGesamt = grid.Cols["Gesamt"].Index;
            // Setting the same text in both header rows lets the fixed-only merging join the
            // Gesamt cells vertically, and the four "Intervall" cells horizontally above J/H/V/M.
            grid[rowHeader1, colGesamt] = grid[rowHeader2, colGesamt] = "Gesamt";
            grid[rowHeader1, colJaehrlich] = grid[rowHeader1, colHalbjaehrlich] = 
                grid[rowHeader1, colVierteljaehrlich] = grid[rowHeader1, colMonatlich] = "Intervall";
            grid[rowHeader2, colJaehrlich] = "J";
            grid[rowHeader2, colHalbjaehrlich] = "H";
            grid[rowHeader2, colVierteljaehrlich] = "V";
            grid[rowHeader2, colMonatlich] = "M";
            grid.Rows[rowHeader1].AllowMerging = grid.Rows[rowHeader2].AllowMerging = true;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Paints the form before the blocking load below, so the dialog is visible while the
            // status text shows.
            this.Refresh();

            List<Stammdaten.Wirtschaftsjahr> wjs;
            try
            {
                using(Common.WorkerStatus status = new Common.WorkerStatus(statusLabel, this, null))
                {
                    status.Cursor = Cursors.WaitCursor;
                    status.Text = "Wirtschaftsjahre werden geladen...";
                    wjs = new List<Stammdaten.Wirtschaftsjahr>(management.CheckLoadWirtschaftsjahre(management.Mandant));
                }
            }
            catch (Exception ex)
            {
                // If the years can't be loaded, the error is shown and the dialog closes, since
                // there is nothing to select.
                Common.ExceptionHandler.Show(this, ex);
                base.Close();
                return;
            }

            // Newest fiscal year first, so the list and the grid show the same order.
            wjs.Sort((x, y) => y.Beginndatum.CompareTo(x.Beginndatum));
            
            foreach(var wj in wjs)
            {
                // Matches by reference or by Id, so a separately loaded instance of the current
                // year is still recognised. Only that year starts checked; the Contains check in
                // wjsListBox_ItemCheck keeps it from being added twice.
                if (wj == management.Wirtschaftsjahr || wj.Id == management.Wirtschaftsjahr.Id)
                {
                    this.wirtschaftsjahre.Add(wj);
                    wjsListBox.Items.Add(new WirtschaftsjahrListItem(wj), true);
                }
                else
                    wjsListBox.Items.Add(new WirtschaftsjahrListItem(wj), false);
            }
           
            LoadAndDisplay();
        }

        /// <summary>
        /// Sets every given key to zero, adding keys that are missing, so one dictionary can be
        /// reused per year or month.
        /// </summary>
        private void ResetDictionary(Dictionary<DauerbuchungIntervall,int> d, IEnumerable<DauerbuchungIntervall> keys)
        {
            foreach(var k in keys)
            {
                d[k] = 0;
            }
        }

        /// <summary>
        /// Empties the list under every given key; a missing key makes the indexer throw.
        /// </summary>
        private void ResetDictionary(Dictionary<DauerbuchungIntervall, List<DauerbuchungBilanz>> d, IEnumerable<DauerbuchungIntervall> keys)
        {
            foreach (var k in keys)
            {
                d[k].Clear();
            }
        }

        private void LoadAndDisplay()
        {
            // On a load failure the method returns before the rows are touched, so the grid keeps
            // its previous content.
            dauerbuchungen.Clear();
            try
            {
                using (Common.WorkerStatus status = new Common.WorkerStatus(statusLabel, this, null))
                {
                    status.Cursor = Cursors.WaitCursor;
                    status.Text = "Dauerbuchungen werden geladen...";
                    foreach (var wj in wirtschaftsjahre)
                    {
                        dauerbuchungen.Add(wj, new List<DauerbuchungBilanz>(management.LoadDauerbuchungen(wj).Values));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ExceptionHandler.Show(this, ex);
                return;
            }

            // Drawing is suspended while rows are rebuilt; setting the count back to the fixed
            // rows removes all data rows but keeps the header.
            grid.Redraw = false;
            grid.Rows.Count = grid.Rows.Fixed;
            aktivierungToolTips.Clear();
            var countJaehrlic = new Dictionary<DauerbuchungIntervall, int>();
            var countMonat = new Dictionary<DauerbuchungIntervall, int>();
            var countAkiviert = new Dictionary<DauerbuchungIntervall, int>();
            var keys = new List<DauerbuchungIntervall>();
            // One counter per enum value, so FillRow can look up each interval without checking
            // for missing keys.
            foreach (DauerbuchungIntervall di in Enum.GetValues(typeof(DauerbuchungIntervall)))
            {
                keys.Add(di);
                countJaehrlic.Add(di, 0);
                countMonat.Add(di, 0);
                countAkiviert.Add(di, 0);
            }
            foreach (var dfp in dauerbuchungen)
            {
                // The year row is added before its month rows so it sits above them in the tree,
                // but it is filled only after all months are counted.
                var rowJaehrlich = AddRow(0);
                ResetDictionary(countJaehrlic, keys);

                foreach (var monat in dfp.Key.GetMonate())
                {
                    ResetDictionary(countMonat, keys);
                    ResetDictionary(countAkiviert, keys);

                    foreach (var db in dfp.Value)
                    {
                        // A booking counts as activated in this month if any of its activations
                        // has a date inside the month's range. It then raises the month's count,
                        // the year's running count and the month's total of activatable bookings.
                        // Because FindIndex stops at the first hit, a booking counts at most once
                        // per month, but once in each month where it was activated.
                        if (db.Aktivierungen.FindIndex(i => i.Item2 >= monat.Item1 && i.Item2 <= monat.Item2) >= 0)
                        {
                            ++countJaehrlic[db.Intervall];
                            ++countMonat[db.Intervall];
                            ++countAkiviert[db.Intervall];
                        }
                        else if (db.CheckAktivierung(dfp.Key, monat.Item2) && !db.Aktiviert)
                        {
                            ++countAkiviert[db.Intervall];
                        }
                    }
     
                    var row = AddRow(1);
                    // The month label uses the end date of the month's range. countAkiviert is
                    // passed as the total, not as the activated count.
                    FillRow(row, monat.Item2.ToString("MMMM yyyy"), countMonat, countAkiviert);
                }

                // Passing null for the total makes the year row show plain sums without colours or
                // hover texts.
                FillRow(rowJaehrlich, dfp.Key.Beginndatum.ToShortDateString() + "-" + dfp.Key.Endedatum.ToShortDateString(), countJaehrlic, null);
            }
            grid.Redraw = true;
            grid.AutoSizeCol(0);
        }

        /// <summary>
        /// Every data row is a tree node; level 0 is a fiscal year and level 1 is a month under it.
        /// </summary>
        private Row AddRow(int level)
        {
            var row =  grid.Rows.Add();
            row.IsNode = true;
            row.Node.Level = level;
            return row;
        }

        /// <summary>
        /// Without a total, each interval cell gets its raw count and Gesamt gets the sum over all
        /// intervals. With a total, a cell is filled only if that interval has activatable
        /// bookings, otherwise it stays blank.
        /// </summary>
        private void FillRow(Row r, string bezeichnung, 
            Dictionary<DauerbuchungIntervall, int> aktiviert,
            Dictionary<DauerbuchungIntervall, int> gesamt)
        {
            r[colBezeichnung] = bezeichnung;
            if (gesamt == null)
            {
                r[colJaehrlich] = aktiviert[DauerbuchungIntervall.Jaehrlich].ToString();
                r[colHalbjaehrlich] = aktiviert[DauerbuchungIntervall.Halbjaehrlich].ToString();
                r[colVierteljaehrlich] = aktiviert[DauerbuchungIntervall.Vierteljaehrlich].ToString();
                r[colMonatlich] = aktiviert[DauerbuchungIntervall.Monatlich].ToString();
                r[colGesamt] = aktiviert.Sum(i => i.Value).ToString();
                return;
            }

            // For example, a total of 5 monthly bookings with 3 activated shows "3" in red, with
            // the hover text that 2 bookings can be activated. A total of 3 with 3 activated shows
            // "3" in green.
            if (gesamt[DauerbuchungIntervall.Jaehrlich] > 0)
            {
                r[colJaehrlich] = aktiviert[DauerbuchungIntervall.Jaehrlich].ToString();
                var c = grid.GetCellRange(r.Index, colJaehrlich);
                var nicht_aktiviert = gesamt[DauerbuchungIntervall.Jaehrlich] - aktiviert[DauerbuchungIntervall.Jaehrlich];
                if (nicht_aktiviert == 0)
                    c.StyleNew.ForeColor = Color.Green;
                else
                {
                    c.StyleNew.ForeColor = Color.Red;
                    AddAktivierungToolTip(r.Index, colJaehrlich, nicht_aktiviert);
                }
            }

            if (gesamt[DauerbuchungIntervall.Halbjaehrlich] > 0)
            {
                r[colHalbjaehrlich] = aktiviert[DauerbuchungIntervall.Halbjaehrlich].ToString();
                var c = grid.GetCellRange(r.Index, colHalbjaehrlich);
                var nicht_aktiviert = gesamt[DauerbuchungIntervall.Halbjaehrlich] - aktiviert[DauerbuchungIntervall.Halbjaehrlich];
                if (nicht_aktiviert == 0)
                    c.StyleNew.ForeColor = Color.Green;
                else
                {
                    c.StyleNew.ForeColor = Color.Red;
                    AddAktivierungToolTip(r.Index, colHalbjaehrlich, nicht_aktiviert);
                }
            }

            if (gesamt[DauerbuchungIntervall.Vierteljaehrlich] > 0)
            {
                r[colVierteljaehrlich] = aktiviert[DauerbuchungIntervall.Vierteljaehrlich].ToString();
                var c = grid.GetCellRange(r.Index, colVierteljaehrlich);
                var nicht_aktiviert = gesamt[DauerbuchungIntervall.Vierteljaehrlich] - aktiviert[DauerbuchungIntervall.Vierteljaehrlich];
                if (nicht_aktiviert == 0)
                    c.StyleNew.ForeColor = Color.Green;
                else
                {
                    c.StyleNew.ForeColor = Color.Red;
                    AddAktivierungToolTip(r.Index, colVierteljaehrlich, nicht_aktiviert);
                }
            }

            if (gesamt[DauerbuchungIntervall.Monatlich] > 0)
            {
                r[colMonatlich] = aktiviert[DauerbuchungIntervall.Monatlich].ToString();
                var c = grid.GetCellRange(r.Index, colMonatlich);
                var nicht_aktiviert = gesamt[DauerbuchungIntervall.Monatlich] - aktiviert[DauerbuchungIntervall.Monatlich];
                if (nicht_aktiviert == 0)
                    c.StyleNew.ForeColor = Color.Green;
                else
                {
                    c.StyleNew.ForeColor = Color.Red;
                    AddAktivierungToolTip(r.Index, colMonatlich, nicht_aktiviert);
                }
            }

            // The Gesamt cell applies the same rule to the sums over all intervals, so it turns
            // red if any interval has a gap.
            int g = gesamt.Sum(i => i.Value);
            if (g > 0)
            {
                int a = aktiviert.Sum(i => i.Value);
                r[colGesamt] = a.ToString();
                var c = grid.GetCellRange(r.Index, colGesamt);
                var nicht_aktiviert = g - a;
                if (nicht_aktiviert == 0)
                    c.StyleNew.ForeColor = Color.Green;
                else
                {
                    c.StyleNew.ForeColor = Color.Red;
                    AddAktivierungToolTip(r.Index, colGesamt, nicht_aktiviert);
                }
            }
        }

        /// <summary>
        /// Creates the row's column map on first use and replaces any earlier text for the same
        /// cell. The text uses a singular wording for a count of 1 and the number otherwise.
        /// </summary>
        private void AddAktivierungToolTip(int row, int col, int count)
        {
            Dictionary<int, string> l;
            if (!aktivierungToolTips.TryGetValue(row, out l))
            {
                l = new Dictionary<int, string>();
                aktivierungToolTips.Add(row, l);
            }
            string text = count == 1 ? "Eine Dauerbuchung kann aktiviert werden" : $"{count} Dauerbuchungen können aktiviert werden";
            if (l.ContainsKey(col))
                l[col] = text;
            else
                l.Add(col, text);
        }

        /// <summary>
        /// ItemCheck fires before the check state changes, so e.NewValue holds the new state. The
        /// grid reloads only when the set of years actually changed.
        /// </summary>
        private void wjsListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var wji = wjsListBox.Items[e.Index] as WirtschaftsjahrListItem;
            if (wji == null)
                return;

            bool changed = false;
            if (e.NewValue == CheckState.Checked)
            {
                if (!wirtschaftsjahre.Contains(wji.WJ))
                {
                    wirtschaftsjahre.Add(wji.WJ);
                    changed = true;
                }
            }
            else if (e.NewValue == CheckState.Unchecked)
                changed = this.wirtschaftsjahre.Remove(wji.WJ);

            if (changed)
            {
                // Re-sorted newest first, because an added year is appended at the end.
                wirtschaftsjahre.Sort((x, y) => y.Beginndatum.CompareTo(x.Beginndatum));
                LoadAndDisplay();
            }
        }

        private void grid_MouseHoverCell(object sender, EventArgs e)
        {
            int row = grid.MouseRow;
            int col = grid.MouseCol;
            var s = string.Empty;
            // The second header row only holds the letters J/H/V/M, so hovering there shows the
            // full interval name.
            if (row == rowHeader2)
            {
                if (col == colMonatlich)
                    s = "Monatlich";
                else if (col == colVierteljaehrlich)
                    s = "Vierteljährlich";
                else if (col == colHalbjaehrlich)
                    s = "Halbjährlich";
                else if(col == colJaehrlich)
                    s = "Jährlich";
            }
            else
            {
                Dictionary<int, string> l;
                // Any other cell shows its recorded hover text, if FillRow stored one for that row
                // and column.
                if (aktivierungToolTips != null && aktivierungToolTips.TryGetValue(row, out l))
                    l.TryGetValue(col, out s);
            }
            infoToolTip.SetToolTip(grid, s);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Drops the reference so the dialog no longer holds the management object after
            // disposal.
            if(disposing && management != null)
            {
                management = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DauerbuchungenAktiviertDialog));
            this.splitContainer = new SplitContainer();
            this.wjsListBox = new CheckedListBox();
            this.label1 = new Label();
            this.visualStylePanel2 = new Common.Controls.VisualStylePanel();
            this.grid = new Common.Controls.ProfessionalFlexGrid();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.statusStrip = new StatusStrip();
            this.statusLabel = new ToolStripStatusLabel();
            this.infoToolTip = new ToolTip(this.components);
            ((ISupportInitialize)this.splitContainer).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.visualStylePanel2.SuspendLayout();
            ((ISupportInitialize)this.grid).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.wjsListBox);
            this.splitContainer.Panel1.Controls.Add(this.label1);
            this.splitContainer.Panel2.Controls.Add(this.visualStylePanel2);
            this.splitContainer.Panel2.Controls.Add(this.label4);
            this.splitContainer.Panel2.Controls.Add(this.label3);
            this.splitContainer.Panel2.Controls.Add(this.label2);
            this.splitContainer.Size = new Size(320, 440);
            this.splitContainer.SplitterDistance = 121;
            this.splitContainer.TabIndex = 0;
            // 
            // wjsListBox
            // 
            this.wjsListBox.CheckOnClick = true;
            this.wjsListBox.Dock = DockStyle.Fill;
            this.wjsListBox.FormattingEnabled = true;
            this.wjsListBox.IntegralHeight = false;
            this.wjsListBox.Location = new Point(0, 19);
            this.wjsListBox.Name = "wjsListBox";
            this.wjsListBox.Size = new Size(320, 102);
            this.wjsListBox.TabIndex = 1;
            this.wjsListBox.ItemCheck += new ItemCheckEventHandler(this.wjsListBox_ItemCheck);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = DockStyle.Top;
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new Padding(3, 3, 0, 3);
            this.label1.Size = new Size(89, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "Wirtschaftsjahre:";
            // 
            // visualStylePanel2
            // 
            this.visualStylePanel2.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right | ToolStripStatusLabelBorderSides.Top;
            this.visualStylePanel2.BorderStyle = BorderStyle.FixedSingle;
            this.visualStylePanel2.Controls.Add(this.grid);
            this.visualStylePanel2.Dock = DockStyle.Fill;
            this.visualStylePanel2.Location = new Point(0, 48);
            this.visualStylePanel2.Name = "visualStylePanel2";
            this.visualStylePanel2.Size = new Size(320, 267);
            this.visualStylePanel2.TabIndex = 1;
            // 
            // grid
            // 
            this.grid.AllowDragging = AllowDraggingEnum.None;
            this.grid.AllowEditing = false;
            this.grid.AllowMerging = AllowMergingEnum.FixedOnly;
            this.grid.AllowSorting = AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.Dock = DockStyle.Fill;
            this.grid.DrawMode = DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.HighLight = HighLightEnum.WithFocus;
            this.grid.Location = new Point(1, 1);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 2;
            this.grid.Rows.DefaultSize = 17;
            this.grid.Rows.Fixed = 2;
            this.grid.Size = new Size(318, 266);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.Tree.Column = 0;
            this.grid.Tree.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.grid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar | TreeStyleFlags.Leaf;
            this.grid.MouseHoverCell += new EventHandler(this.grid_MouseHoverCell);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = DockStyle.Top;
            this.label4.ForeColor = Color.Red;
            this.label4.Location = new Point(0, 29);
            this.label4.Name = "label4";
            this.label4.Padding = new Padding(3, 0, 0, 6);
            this.label4.Size = new Size(230, 19);
            this.label4.TabIndex = 3;
            this.label4.Text = "(nicht alle Dauerbuchungen im Monat aktiviert)";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = DockStyle.Top;
            this.label3.ForeColor = Color.Green;
            this.label3.Location = new Point(0, 16);
            this.label3.Name = "label3";
            this.label3.Padding = new Padding(3, 0, 0, 0);
            this.label3.Size = new Size(204, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "(alle Dauerbuchungen im Monat aktiviert)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = DockStyle.Top;
            this.label2.Location = new Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Padding = new Padding(3, 3, 0, 0);
            this.label2.Size = new Size(143, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Aktivierte Dauerbuchungen:";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel });
            this.statusStrip.Location = new Point(0, 440);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new Size(320, 22);
            this.statusStrip.TabIndex = 1;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(0, 17);
            // 
            // infoToolTip
            // 
            this.infoToolTip.AutomaticDelay = 300;
            this.infoToolTip.AutoPopDelay = 5000;
            this.infoToolTip.InitialDelay = 300;
            this.infoToolTip.ReshowDelay = 60;
            // 
            // DauerbuchungenAktiviertDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(320, 462);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.statusStrip);
            this.MinimumSize = new Size(300, 500);
            this.Name = "DauerbuchungenAktiviertDialog";
            this.SaveLocation = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Übersicht Dauerbuchungen";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainer).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.visualStylePanel2.ResumeLayout(false);
            ((ISupportInitialize)this.grid).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// List entry that keeps the fiscal year and displays its date range in the CheckedListBox.
        /// </summary>
        class WirtschaftsjahrListItem
        {
            public WirtschaftsjahrListItem(Stammdaten.Wirtschaftsjahr wj)
            {
                WJ = wj;
                // The display text is built once from the dates at construction, because the list
                // calls ToString for every entry it draws.
                this.toString = wj.Beginndatum.ToShortDateString() + " - " + wj.Endedatum.ToShortDateString();
            }

            public Stammdaten.Wirtschaftsjahr WJ { get; private set; }

            private readonly string toString;
            public override string ToString() { return toString; }
        }
    }
}
