/*
 * Shows a tree of template groups beside a read-only preview so the user can pick a template file.
 * OnShown loads the groups once through a FachbereichManager, and DisplayList fills the grid
 * recursively. Each group appears as a bold node, followed by its templates whose files exist and
 * then by its subgroups. Every selection change reloads the preview from the selected template's
 * file. Übernehmen or a double click closes with OK only when a template is selected and its file
 * still exists; callers then read SelectedDokumentFile.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DrariRia;
using System.IO;

using C1.Win.C1FlexGrid;

namespace Vallalia.Kanzlei.Text
{
    internal class TemplateSelectorForm : Vallalia.Common.PositionedForm
    {
        private System.ComponentModel.IContainer components = null;

        private SplitContainer splitContainer1;
        private Vallalia.Common.Controls.ProfessionalFlexGrid dokGrid;
        private TXTextControl.TextControl textControl;
        private Panel panel1;
        private Button ueberBn;
        private Button abbrBn;

        private readonly string laufwerk;
        private readonly List<FBVorlagenGruppeDokument> dokumente;
        /// <summary>
        /// Bold copy of the grid's Normal style, applied to group rows only.
        /// </summary>
        private readonly CellStyle styleGruppe;

        public TemplateSelectorForm(string laufwerk)
        {
            InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            // Esc triggers the cancel button, which closes the form.
            this.CancelButton = abbrBn;
            this.laufwerk = laufwerk;
            this.styleGruppe = dokGrid.Styles.Add("StyleGruppe", dokGrid.Styles.Normal);
            this.styleGruppe.Font = new System.Drawing.Font(this.styleGruppe.Font, System.Drawing.FontStyle.Bold);
            this.dokumente = new List<FBVorlagenGruppeDokument>();
        }

        private FBDokumentVorlage SelectedDokumentObject
        {
            get
            {
                // Row is negative when nothing is selected.
                if (dokGrid.Row < 0)
                {
                    return null;
                }
                // Yields null for the fixed header row and for any row whose UserData is not an
                // FBDokumentVorlage.
                return dokGrid.Rows[dokGrid.Row].UserData as FBDokumentVorlage;
            }
        }

        internal string SelectedDokumentFile
        {
            get
            {
                var dokument = this.SelectedDokumentObject;
                if (dokument != null)
                {
                    return dokument.GetFile(this.laufwerk);
                }
                // The empty string stands for no template selected; Display and ueberBn_Click test
                // for it.
                return string.Empty;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                // The manager is disposed right after loading; the loaded list stays in dokumente
                // for every later rebuild.
                using (var mgr = new FachbereichManager(this.laufwerk))
                {
                    this.dokumente.AddRange(mgr.LoadVorlagenDokumente());
                }
                this.DisplayList();
            }
            catch (Exception ex)
            {
                // On any load failure the error is shown and the form closes without an OK result.
                Vallalia.Common.ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }

        private void DisplayList()
        {
            // collect collapsed folders
            var expandedFolders = new List<object>();
            // Records the UserData of every collapsed node so the rebuilt tree can collapse the
            // same groups and templates again.
            foreach (Row row in dokGrid.Rows)
            {
                if (row.IsNode && row.Node.Collapsed && row.UserData != null)
                {
                    expandedFolders.Add(row.UserData);
                }
            }
            // Redrawing is off while rows are rebuilt so the grid is not repainted after each
            // added row.
            dokGrid.Redraw = false;
            // Trimming to the fixed row count keeps the header row and drops everything else.
            dokGrid.Rows.Count = dokGrid.Rows.Fixed;
            DisplayList(this.dokumente, 0);
            // restore collapse state
            for (int rowIndex = dokGrid.Rows.Count - 1; rowIndex >= 0; --rowIndex)
            {
                var row = dokGrid.Rows[rowIndex];
                // Contains compares UserData objects, so the collapse state returns only for
                // entries equal to those recorded before.
                if (row.IsNode && row.UserData != null && expandedFolders.Contains(row.UserData))
                {
                    row.Node.Collapsed = true;
                }
            }
            dokGrid.Redraw = true;
            // Refreshes the preview for whatever row is selected after the rebuild.
            this.Display();
        }

        private void DisplayList(IEnumerable<FBVorlagenGruppeDokument> dokListe, int lvl)
        {
            foreach (var gruppe in dokListe)
            {
                var row = dokGrid.Rows.Add();
                row.UserData = gruppe;
                row.IsNode = true;
                // Level drives tree indentation: groups sit at lvl, their templates and subgroups
                // at lvl+1, and the subgroups' templates at lvl+2.
                row.Node.Level = lvl;
                row.Style = this.styleGruppe;
                row[0] = gruppe.Bezeichnung;
                foreach (var vorlage in gruppe.DokumentVorlagen)
                {
                    // Templates whose file does not exist under this drive path are left out of
                    // the tree.
                    if (File.Exists(vorlage.GetFile(this.laufwerk)))
                    {
                        var childRow = dokGrid.Rows.Add();
                        childRow.UserData = vorlage;
                        childRow.IsNode = true;
                        childRow.Node.Level = lvl+1;
                        childRow[0] = vorlage.Name;
                    }
                }
                this.DisplayList(gruppe.Untergruppen, lvl + 1);
            }
        }

        private void Display()
        {
            // Cleared first, so a group row or a missing file leaves an empty preview.
            textControl.Text = string.Empty;
            var dokFile = this.SelectedDokumentFile;
            if (!string.IsNullOrEmpty(dokFile) && File.Exists(dokFile))
            {
                // FileShare.ReadWrite lets the file be read even while another process has it open
                // for writing.
                using (var st = new System.IO.FileStream(dokFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    this.textControl.Load(st, TXTextControl.StreamType.InternalUnicodeFormat);
                }
            }
        }

        private void abbrBn_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void ueberBn_Click(object sender, System.EventArgs e)
        {
            var dokFile = this.SelectedDokumentFile;
            if (string.IsNullOrEmpty(dokFile))
            {
                MessageBox.Show(this, "Keine Vorlage ausgewählt", "Keine Vorlage ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Checked again because the file can disappear after the tree was built.
            if (!File.Exists(dokFile))
            {
                MessageBox.Show(this, "Die Vorlage existiert nicht eventuell wurde diese zwischenzeitlich gelöscht.", "Vorlage existiert nicht", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void dokGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            Display();
        }

        #region Vom Designer generierter Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateSelectorForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dokGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.textControl = new TXTextControl.TextControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ueberBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dokGrid)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.dokGrid);
            this.splitContainer1.Panel2.Controls.Add(this.textControl);
            this.splitContainer1.Size = new System.Drawing.Size(642, 325);
            this.splitContainer1.SplitterDistance = 228;
            this.splitContainer1.TabIndex = 0;
            // 
            // dokGrid
            // 
            this.dokGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.dokGrid.AllowEditing = false;
            this.dokGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.dokGrid.AutoGenerateColumns = false;
            this.dokGrid.AutoResize = false;
            this.dokGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.dokGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Name:\"Bezeichnung\";}\t";
            this.dokGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.dokGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dokGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.dokGrid.ExtendLastCol = true;
            this.dokGrid.Location = new System.Drawing.Point(0, 0);
            this.dokGrid.Name = "dokGrid";
            this.dokGrid.Rows.Count = 1;
            this.dokGrid.Rows.DefaultSize = 17;
            this.dokGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.dokGrid.Size = new System.Drawing.Size(228, 325);
            this.dokGrid.StyleInfo = resources.GetString("dokGrid.StyleInfo");
            this.dokGrid.TabIndex = 0;
            this.dokGrid.Tree.Column = 0;
            this.dokGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.dokGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.dokGrid_AfterSelChange);
            this.dokGrid.DoubleClick += new System.EventHandler(this.ueberBn_Click);
            // 
            // textControl
            // 
            this.textControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textControl.EditMode = TXTextControl.EditMode.ReadAndSelect;
            this.textControl.Font = new System.Drawing.Font("Arial", 10F);
            this.textControl.Location = new System.Drawing.Point(0, 0);
            this.textControl.Name = "textControl";
            this.textControl.PageMargins.Bottom = 79;
            this.textControl.PageMargins.Left = 79;
            this.textControl.PageMargins.Right = 79;
            this.textControl.PageMargins.Top = 79;
            this.textControl.Size = new System.Drawing.Size(410, 325);
            this.textControl.TabIndex = 0;
            this.textControl.ViewMode = TXTextControl.ViewMode.PageView;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ueberBn);
            this.panel1.Controls.Add(this.abbrBn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 325);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(642, 41);
            this.panel1.TabIndex = 1;
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(454, 6);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(95, 23);
            this.ueberBn.TabIndex = 1;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(555, 6);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // TemplateSelectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 366);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(650, 400);
            this.Name = "TemplateSelectorForm";
            this.ShowIcon = false;
            this.Text = "Vorlagenauswahl";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dokGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
