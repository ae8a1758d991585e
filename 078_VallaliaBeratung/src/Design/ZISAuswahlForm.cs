/*
 * Lets the user pick values from a tree of groups loaded for a given drive and returns their ids.
 * The constructor keeps the preselected ids. OnShown checks the ZIS license, loads the main groups
 * and fills the grid through the recursive AddGruppe. Übernehmen rebuilds the id list from the
 * checked value rows, while Abbrechen empties it. The same list therefore serves as the
 * preselection going in and as the result read through Selected, which is empty after a cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DrariRia;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using System.Collections.ObjectModel;

namespace Vallalia.Beratung.Design
{
    internal class ZISAuswahlForm : Form
    {
        private readonly Column colSelected;
        private readonly Column colWert;
        private readonly CellStyle styleGruppe;
        /// <summary>
        /// Giving this style the bool data type makes the Selected cells act as check boxes, which
        /// ueberBn_Click later reads with GetCellCheck.
        /// </summary>
        private readonly CellStyle styleSelected;
        private readonly string laufwerk;
        private readonly List<long> zisWerteIds;
        private Button abbrBn;
        private Button ueberBn;
        private C1FlexGrid grid;
        private System.ComponentModel.IContainer components = null;

        public ZISAuswahlForm(string laufwerk, IEnumerable<long> zisWerteIds)
        {
            InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.CancelButton = abbrBn;

            this.colSelected = this.grid.Cols["Selected"];
            this.colWert = this.grid.Cols["Wert"];

            this.styleGruppe = this.grid.Styles.Add("StyleGruppe", this.grid.Styles.Normal);
            this.styleGruppe.Font = new Font(this.styleGruppe.Font, FontStyle.Bold);
            this.styleSelected = this.grid.Styles.Add("StyleSelected", this.grid.Styles.Normal);
            this.styleSelected.DataType = typeof(bool);

            this.laufwerk = laufwerk;
            // A null argument becomes an empty selection. Copying into a new list keeps later
            // Clear and Add calls away from the caller's sequence.
            this.zisWerteIds = new List<long>(zisWerteIds ?? new long[0]);
        }

        public ReadOnlyCollection<long> Selected
        {
            // Read-only view of the live list, so it reflects whatever the buttons last left in
            // it.
            get { return this.zisWerteIds.AsReadOnly(); }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Paints the dialog before the license check and data load, so the window appears
            // before the wait cursor is shown.
            this.Refresh();

            try
            {
                if (!BausteinKuerzelAdresse.LicenseZIS(this.laufwerk))
                {
                    MessageBox.Show(this, "Keine ZIS Lizenz vorhanden.", "Keine ZIS Lizenz", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.Close();
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                List<KundeninfoGruppe> gruppen;
                using (KundeninfoGruppeManager mng = new KundeninfoGruppeManager(this.laufwerk))
                {
                    gruppen = mng.LoadHauptgruppen(true);
                }
                // Suspends painting while rows are added one by one, then restores it once the
                // whole tree is built.
                this.grid.Redraw = false;
                foreach (var gruppe in gruppen)
                    this.AddGruppe(gruppe, 0);
                this.grid.Redraw = true;
                // Sizes the tree column to fit the deepest level plus two indents. For example, a
                // MaximumLevel of 2 with an Indent of 15 gives (2 + 2) * 15 = 60.
                this.grid.Cols[0].Width = (this.grid.Tree.MaximumLevel + 2) * this.grid.Tree.Indent;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds a bold, non-editable group row at level lvl, then one editable row per value at lvl
        /// + 1, then recurses into child groups at lvl + 1. Values therefore appear above the
        /// subgroups of the same group.
        /// </summary>
        private void AddGruppe(KundeninfoGruppe gr, int lvl)
        {
            Row r = this.grid.Rows.Add();
            r.IsNode = true;
            r.Node.Level = lvl;
            r.UserData = gr;
            r.AllowMerging = true;
            r.AllowEditing = false;
            r.Height = 20;
            r.Style = this.styleGruppe;
            // Writing the name to the whole row range lets the merge-enabled group row show it
            // across all columns.
            CellRange cr = this.grid.GetCellRange(r.Index, 0, r.Index, this.grid.Cols.Count - 1);
            cr.Data = gr.Bezeichnung;

            foreach (KundeninfoWert wert in gr.Values)
            {
                r = this.grid.Rows.Add();
                r.IsNode = true;
                r.Node.Level = lvl + 1;
                r.UserData = wert;
                r.AllowMerging = false;
                r.AllowEditing = true;
                this.grid.SetCellStyle(r.Index, this.colSelected.Index, this.styleSelected);
                // A value starts checked when its id was part of the preselection.
                r[this.colSelected.Index] = this.zisWerteIds.Contains(wert.Id);
                r[this.colWert.Index] = wert.Bezeichnung;
            }

            foreach (var child in gr.Childs)
                this.AddGruppe(child, lvl + 1);
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            // Emptying the list makes Selected return no ids after a cancel, regardless of the
            // preselection.
            this.zisWerteIds.Clear();
            this.Close();
        }

        private void ueberBn_Click(object sender, EventArgs e)
        {
            this.zisWerteIds.Clear();
            // The scan also covers the header row and group rows. Their UserData is not a
            // KundeninfoWert, so the check below skips them.
            foreach (Row r in this.grid.Rows)
            {
                KundeninfoWert wert = r.UserData as KundeninfoWert;
                if (wert != null && this.grid.GetCellCheck(r.Index, this.colSelected.Index) == CheckEnum.Checked)
                    this.zisWerteIds.Add(wert.Id);
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZISAuswahlForm));
            this.abbrBn = new Button();
            this.ueberBn = new Button();
            this.grid = new C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.abbrBn.Location = new Point(327, 257);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new Size(75, 23);
            this.abbrBn.TabIndex = 2;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ueberBn.Location = new Point(222, 257);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new Size(99, 23);
            this.ueberBn.TabIndex = 1;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new EventHandler(this.ueberBn_Click);
            // 
            // grid
            // 
            this.grid.AllowDragging = AllowDraggingEnum.None;
            this.grid.AllowMerging = AllowMergingEnum.RestrictCols;
            this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.grid.ColumnInfo = "3,0,0,0,0,85,Columns:0{Width:20;Name:\"Gruppe\";AllowEditing:False;}\t1{Width:20;Name:\"Selected\";Style:\"TextAlign:GeneralCenter;ImageAlign:CenterCenter;\";}\t2{Name:\"Wert\";AllowEditing:False;}\t";
            this.grid.Cursor = Cursors.Default;
            this.grid.DrawMode = DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.Location = new Point(12, 12);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = SelectionModeEnum.ListBox;
            this.grid.Size = new Size(390, 239);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.Tree.Column = 0;
            this.grid.Tree.Style = TreeStyleFlags.CompleteLeaf;
            // 
            // ZISAuswahlForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(414, 292);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.ueberBn);
            this.Controls.Add(this.abbrBn);
            this.MinimumSize = new Size(430, 330);
            this.Name = "ZISAuswahlForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ZIS Werteauswahl";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
