/*
 * A dialog that lets the user pick one building block from a tree grouped by department and nested
 * template groups, with a read-only text preview beside the tree. The constructor prepares grid
 * styles and the preview control. OnShown then fills the grid: it walks each department's groups
 * through the recursive ShowGr and removes any department or group row that ends up with no listed
 * block. Selection changes reload the preview through Display, and after an OK result the caller
 * reads SelectedBaustein.
 */
using C1.Win.C1FlexGrid;

using Vallalia.Common;
using Vallalia.Common.Controls;
using DrariRia;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TXTextControl;

namespace Vallalia.Beratung
{
    internal class FormTextbausteine : PositionedForm
    {
        /// <summary>
        /// Maps each department to the blocks allowed for it. Only these blocks get rows; the
        /// department's template groups decide where and in what order they appear.
        /// </summary>
        private readonly Dictionary<Fachbereich, List<FBKorrBaustein>> fachbereichBausteine;
        private readonly DateTime stichtag;
        /// <summary>
        /// Index of the single "Bezeichnung" column from the designer layout; every row, whether
        /// department, group or block, writes its label here.
        /// </summary>
        private readonly int colBezeichnung;
        private readonly CellStyle styleFb;
        private readonly CellStyle styleFbGr;
        /// <summary>
        /// Italic style for blocks whose IsOutOfDate reports true for stichtag; such rows stay
        /// listed and selectable.
        /// </summary>
        private readonly CellStyle styleUngültig;
        /// <summary>
        /// Light-green background that marks the row of the preselected block.
        /// </summary>
        private readonly CellStyle styleCurrent;
        private FBKorrBaustein firstSelected;
        private InternalTextControl internalControl;
        /// <summary>
        /// Set while OnShown rebuilds the grid, so AfterSelChange does not load a preview for each
        /// intermediate selection; Display runs once at the end instead.
        /// </summary>
        private bool displayingList;
        private Panel panel1;
        private Button ueberBn;
        private Button abbrBn;
        private SplitContainer splitContainer;
        private ProfessionalFlexGrid bausteineGrid;
        private Label label1;
        private IContainer components = null;

        #region Initialisierung

        public FormTextbausteine(Baustein baustein,
            Dictionary<Fachbereich, List<FBKorrBaustein>> fachbereichBausteine,
            DateTime stichtag, FBKorrBaustein selected)
        {
            this.InitializeComponent();

            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.AcceptButton = this.ueberBn;
            this.CancelButton = this.abbrBn;

            this.styleFb = this.bausteineGrid.Styles.Add("StyleFb", this.bausteineGrid.Styles.Normal);
            this.styleFb.Font = new Font(this.styleFb.Font, FontStyle.Bold | FontStyle.Underline);

            this.styleFbGr = this.bausteineGrid.Styles.Add("StyleFbGr", this.bausteineGrid.Styles.Normal);
            this.styleFbGr.Font = new Font(this.styleFbGr.Font, FontStyle.Bold);

            this.styleUngültig = this.bausteineGrid.Styles.Add("StyleUngültig", this.bausteineGrid.Styles.Normal);
            this.styleUngültig.Font = new Font(this.styleUngültig.Font, FontStyle.Italic);

            this.styleCurrent = this.bausteineGrid.Styles.Add("StyleCurrent", this.bausteineGrid.Styles.Normal);
            this.styleCurrent.BackColor = Color.LightGreen;

            colBezeichnung = this.bausteineGrid.Cols["Bezeichnung"].Index;

            this.fachbereichBausteine = fachbereichBausteine;
            this.stichtag = stichtag;
            this.firstSelected = selected;

            // The preview is created from the passed block's current text control and made
            // read-only; its Control is docked into the right split panel at runtime.
            this.internalControl = InternalTextControl.CreateTx(baustein.GetCurrentTextControl(), true);
            this.internalControl.ReadOnly = true;

            Control tsc = this.internalControl.TextControl as Control;
            this.splitContainer.Panel2.Controls.Add(tsc);
            tsc.Dock = DockStyle.Fill;
        }

        #endregion // Initialisierung

        internal FBKorrBaustein SelectedBaustein
        {
            get 
            {
                // Row is negative when nothing is selected. Department and group rows also yield
                // null, because their UserData is not an FBKorrBaustein.
                if (this.bausteineGrid.Row < 0)
                    return null;

                return this.bausteineGrid.Rows[this.bausteineGrid.Row].UserData as FBKorrBaustein;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Paints the form once before the grid is filled.
            this.Refresh();

            try
            {
                this.displayingList = true;
                this.bausteineGrid.Redraw = false;
                // Cutting the count back to Rows.Fixed keeps the header rows and drops all data
                // rows, so the tree is always built from scratch.
                this.bausteineGrid.Rows.Count = this.bausteineGrid.Rows.Fixed;

                // fachbereichBausteine enthält alle FB, zu denen Baustein-Einträge eingetragen sind
                foreach (Fachbereich fb in this.fachbereichBausteine.Keys)
                {
                    bool foundFirst = false;

                    // Fachbereiche
                    Row fbRow = this.bausteineGrid.Rows.Add();
                    fbRow.IsNode = true;
                    fbRow.Node.Level = 0;

                    fbRow.AllowEditing = false;
                    fbRow.Style = this.styleFb;
                    fbRow.UserData = fb;
                    fbRow[this.colBezeichnung] = fb.Bezeichnung;

                    // Lookup set of this department's blocks, with duplicates collapsed; the
                    // values are unused. Matching in ShowGr depends on how FBKorrBaustein defines
                    // equality.
                    Dictionary<FBKorrBaustein, object> dict = new Dictionary<FBKorrBaustein, object>();
                    foreach (FBKorrBaustein fbb in this.fachbereichBausteine[fb])
                    {
                        if (!dict.ContainsKey(fbb))
                            dict.Add(fbb, null);
                    }

                    // BerBausteingruppen
                    foreach (FBVorlagenGruppeBerBaustein fbvg in fb.VorlagenBerBausteine)
                    {
                        // ShowGr is called before the || so that every group is rendered even
                        // after an earlier group already kept a block.
                        foundFirst = this.ShowGr(fbvg, dict, 1) || foundFirst;
                    }

                    // KorrBausteingruppen
                    foreach (FBVorlagenGruppeKorrBaustein fbvg in fb.VorlagenKorrBausteine)
                    {
                        foundFirst = this.ShowGr(fbvg, dict, 1) || foundFirst;
                    }

                    // Drops the department row when none of its groups kept a block; group rows
                    // without blocks have already removed themselves.
                    if (!foundFirst)
                        this.bausteineGrid.Rows.Remove(fbRow);
                }

                this.bausteineGrid.Redraw = true;
                if (this.firstSelected != null)
                {
                    // Matches by Id rather than by reference. EnsureVisible expands collapsed
                    // parents, and break stops at the first match.
                    foreach (Row r in this.bausteineGrid.Rows)
                    {
                        FBKorrBaustein fbk = r.UserData as FBKorrBaustein;
                        if (fbk != null && fbk.Id == this.firstSelected.Id)
                        {
                            if (r.IsNode)
                                r.Node.EnsureVisible();

                            this.bausteineGrid.Rows[r.Index].Style = this.styleCurrent;
                            this.bausteineGrid.Select(r.Index, this.bausteineGrid.Col, true);
                            break;
                        }
                    }
                }

                // The flag is cleared before Display so that later clicks refresh the preview.
                this.displayingList = false;
                this.Display();
            }
            catch (Exception ex)
            {
                // On any failure the error is shown and the dialog closes without DialogResult.OK.
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }
        /// <summary>
        /// Adds the group row at lvl, then its subgroups recursively, then one row at lvl + 1 for
        /// each template block found in dict. It returns whether anything below was kept and
        /// otherwise removes its own row. Example: a level-1 group with one empty subgroup and two
        /// listed blocks adds and then removes the subgroup row, adds two block rows at level 2 and
        /// returns true.
        /// </summary>
        private bool ShowGr(IFBVorlagenGruppeBausteine fbGr,
            Dictionary<FBKorrBaustein, object> dict, int lvl)
        {
            Row row = this.bausteineGrid.Rows.Add();
            row.IsNode = true;
            row.Node.Level = lvl;

            row.AllowEditing = false;
            row.Style = this.styleFbGr;
            row.UserData = fbGr;
            row[this.colBezeichnung] = fbGr.Bezeichnung;

            bool containsBaustein = false;
            foreach (IFBVorlagenGruppeBausteine v in fbGr.Untergruppen)
            {
                containsBaustein = this.ShowGr(v, dict, lvl + 1) || containsBaustein;
            }

            // VorlagenBausteine
            foreach (FBKorrBaustein fbb in fbGr.VorlagenBausteine)
            {
                if (!dict.ContainsKey(fbb))
                    continue;

                Row r = this.bausteineGrid.Rows.Add();
                // Block rows are nodes with no children, so a double-click on one reaches the
                // accept path in bausteineGrid_MouseDoubleClick.
                r.IsNode = true;
                r.Node.Level = lvl + 1;

                r.AllowEditing = true;
                r.UserData = fbb;
                r[this.colBezeichnung] = fbb.Baustein.Bezeichnung;

                if (fbb.Baustein.IsOutOfDate(stichtag))
                    r.Style = this.styleUngültig;

                containsBaustein = true;
            }

            if (!containsBaustein)
                this.bausteineGrid.Rows.Remove(row);

            return containsBaustein;
        }

        private void Display()
        {
            // Clearing first leaves the preview blank when a group row or a block with empty
            // content is selected.
            this.internalControl.Text = String.Empty;
            FBKorrBaustein fbb = this.SelectedBaustein;
            if (fbb != null && !String.IsNullOrEmpty(fbb.Baustein.Inhalt))
                this.internalControl.LoadFromString(fbb.Baustein.Inhalt, true);
        }

        #region Eventhandler

        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ueberBn_Click(object sender, EventArgs e)
        {
            // Only a block row counts as a selection; a department or group row gets the
            // information message and the dialog stays open.
            if (this.SelectedBaustein == null)
                MessageBox.Show(this, "Bitte wählen Sie einen Baustein aus.",
                    "Keinen Baustein ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void bausteineGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            if (this.displayingList)
                return;

            this.Display();
        }

        private void bausteineGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // Indices below Rows.Fixed are header rows and are ignored.
            int row = this.bausteineGrid.Row;
            if (row < this.bausteineGrid.Rows.Fixed)
                return;

            Row r = this.bausteineGrid.Rows[row];
            if (!r.IsNode)
                return;

            // A node with children toggles its expansion. A node without children, such as a block
            // row, clicks Übernehmen programmatically.
            if (r.Node.Children > 0)
                r.Node.Expanded = !r.Node.Expanded;
            else
                this.ueberBn.PerformClick();
        }

        #endregion // Eventhandler

        #region Dispose

        /// <summary>
        /// Disposes the designer's component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormTextbausteine));
            this.panel1 = new Panel();
            this.ueberBn = new Button();
            this.abbrBn = new Button();
            this.splitContainer = new SplitContainer();
            this.bausteineGrid = new ProfessionalFlexGrid();
            this.label1 = new Label();
            this.panel1.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((ISupportInitialize)(this.bausteineGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ueberBn);
            this.panel1.Controls.Add(this.abbrBn);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 425);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(790, 37);
            this.panel1.TabIndex = 1;
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ueberBn.Location = new Point(614, 3);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new Size(83, 23);
            this.ueberBn.TabIndex = 0;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.abbrBn.Location = new Point(703, 3);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new Size(75, 23);
            this.abbrBn.TabIndex = 1;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.bausteineGrid);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.label1);
            this.splitContainer.Size = new Size(790, 425);
            this.splitContainer.SplitterDistance = 325;
            this.splitContainer.TabIndex = 0;
            // 
            // bausteineGrid
            // 
            this.bausteineGrid.AllowDragging = AllowDraggingEnum.None;
            this.bausteineGrid.AllowEditing = false;
            this.bausteineGrid.AutoGenerateColumns = false;
            this.bausteineGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:26;Name:\"Bezeichnung\";}\t";
            this.bausteineGrid.Dock = DockStyle.Fill;
            this.bausteineGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.bausteineGrid.ExtendLastCol = true;
            this.bausteineGrid.Location = new Point(0, 0);
            this.bausteineGrid.Name = "bausteineGrid";
            this.bausteineGrid.Rows.Count = 1;
            this.bausteineGrid.Rows.DefaultSize = 17;
            this.bausteineGrid.SelectionMode = SelectionModeEnum.Row;
            this.bausteineGrid.Size = new Size(325, 425);
            this.bausteineGrid.StyleInfo = resources.GetString("bausteineGrid.StyleInfo");
            this.bausteineGrid.TabIndex = 3;
            this.bausteineGrid.Tree.Column = 0;
            this.bausteineGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
            this.bausteineGrid.AfterSelChange += new RangeEventHandler(this.bausteineGrid_AfterSelChange);
            this.bausteineGrid.MouseDoubleClick += new MouseEventHandler(this.bausteineGrid_MouseDoubleClick);
            // 
            // label1
            // 
            this.label1.Location = new Point(20, 34);
            this.label1.Name = "label1";
            this.label1.Size = new Size(232, 63);
            this.label1.TabIndex = 0;
            this.label1.Text = "Achtung, \r\nTXT wird zur Laufzeit erstellt, jenachdem ob mit TX15 oder TX20 gearbei" +
                "tet wird.";
            this.label1.Visible = false;
            // 
            // FormTextbausteine
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(790, 462);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.panel1);
            this.Name = "FormTextbausteine";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Korrespondenz Bausteine";
            this.panel1.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((ISupportInitialize)(this.bausteineGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion // Windows Form Designer generated code
    }
}
