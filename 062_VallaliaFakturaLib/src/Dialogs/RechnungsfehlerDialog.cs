/*
 * Lists Rechnungsfehler entries in a read-only grid, with one row per dictionary entry holding an
 * error icon and all of that entry's messages in one cell. The constructor stores the dictionary
 * and finds the two grid columns that InitializeComponent defines. When the form is shown, a null
 * or empty dictionary gives only a message box; otherwise DisplayBuchungsfehler fills the grid.
 */
namespace Vallalia.FakturaLib.Dialogs
{
    using Data.Faktura.Models;
    using Vallalia.Common;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    internal sealed class RechnungsfehlerDialog : PositionedForm
    {
        readonly Dictionary<int, Rechnungsfehler> _error;
        readonly int _iconCol;
        readonly int _hinweisCol;
        readonly Image _errorIcon;

        private System.ComponentModel.IContainer components;
        private C1.Win.C1FlexGrid.C1FlexGrid errorGrid;
        private System.Windows.Forms.Button okButton;
        private Vallalia.Common.Controls.VisualStylePanel infoVisualStylePanel;
        private Vallalia.Common.Controls.VisualStylePanel visualStylePanel2;
        private System.Windows.Forms.PictureBox infoPictureBox;
        private System.Windows.Forms.Label infoLabel;


        public RechnungsfehlerDialog(Dictionary<int, Rechnungsfehler> error, string infotext, string kopftext)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            Icon = Properties.Resources.error;
            Text = kopftext;
            infoLabel.Text = infotext;
            _error = error;
            // These lookups need the named columns from ColumnInfo in InitializeComponent, which
            // gives Icon index 0 and Hinweis index 1.
            _iconCol = errorGrid.Cols["Icon"].Index;
            _hinweisCol = errorGrid.Cols["Hinweis"].Index;
            _errorIcon = Properties.Resources.ErrorX;
        }


        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The message box opens over this dialog, and the dialog stays open afterwards with
            // only its header row.
            if ((_error == null) || (_error.Count == 0))
            {
                MessageBox.Show(this, "Es bestehen keine Buchungsfehler.", "Buchungsfehler", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                DisplayBuchungsfehler();
            }
        }


        private void DisplayBuchungsfehler()
        {
            errorGrid.Redraw = false;
            // Cutting the count back to the fixed rows removes earlier data rows and keeps the
            // header, so a second fill does not duplicate rows.
            errorGrid.Rows.Count = errorGrid.Rows.Fixed;

            // Keys are ignored, and rows follow the dictionary's enumeration order.
            foreach (var error in _error.Values)
            {
                var newRow = errorGrid.Rows.Add();

                errorGrid.SetCellImage(newRow.Index, _iconCol, _errorIcon);

                foreach (var errortext in error.Fehler)
                {
                    // The new cell starts empty, so messages ["A", "B"] build "A", newline, "B",
                    // newline, which leaves a trailing line break.
                    newRow[_hinweisCol] = newRow[_hinweisCol] + errortext + Environment.NewLine;
                }
            }

            // Rows grow to fit their multi-line text while drawing is still off, and the grid
            // repaints once afterwards.
            errorGrid.AutoSizeRows();
            errorGrid.Redraw = true;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RechnungsfehlerDialog));
            this.errorGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.okButton = new System.Windows.Forms.Button();
            this.infoVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.infoLabel = new System.Windows.Forms.Label();
            this.visualStylePanel2 = new Vallalia.Common.Controls.VisualStylePanel();
            this.infoPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorGrid)).BeginInit();
            this.infoVisualStylePanel.SuspendLayout();
            this.visualStylePanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // errorGrid
            // 
            this.errorGrid.AllowEditing = false;
            this.errorGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.errorGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.errorGrid.AutoGenerateColumns = false;
            this.errorGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.errorGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.errorGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:21;Name:\"Icon\";Style:\"TextAlign:RightCenter;\";StyleFixed:\"TextAlign:LeftCenter;\";}\t1{Name:\"Hinweis\";Caption:\"Hinweis\";StyleFixed:\"TextAlign:LeftCenter;\";}\t";
            this.errorGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.errorGrid.ExtendLastCol = true;
            this.errorGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.errorGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.errorGrid.Location = new System.Drawing.Point(12, 62);
            this.errorGrid.Name = "errorGrid";
            this.errorGrid.Rows.Count = 1;
            this.errorGrid.Rows.DefaultSize = 17;
            this.errorGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.errorGrid.Size = new System.Drawing.Size(403, 184);
            this.errorGrid.StyleInfo = resources.GetString("errorGrid.StyleInfo");
            this.errorGrid.TabIndex = 3;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(341, 252);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // infoVisualStylePanel
            // 
            this.infoVisualStylePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.infoVisualStylePanel.BackColor = System.Drawing.Color.White;
            this.infoVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.infoVisualStylePanel.Controls.Add(this.infoLabel);
            this.infoVisualStylePanel.Controls.Add(this.visualStylePanel2);
            this.infoVisualStylePanel.Location = new System.Drawing.Point(12, 12);
            this.infoVisualStylePanel.Name = "infoVisualStylePanel";
            this.infoVisualStylePanel.Size = new System.Drawing.Size(404, 44);
            this.infoVisualStylePanel.TabIndex = 5;
            // 
            // infoLabel
            // 
            this.infoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoLabel.Location = new System.Drawing.Point(46, 1);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(357, 42);
            this.infoLabel.TabIndex = 1;
            this.infoLabel.Text = "Informationstext";
            this.infoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // visualStylePanel2
            // 
            this.visualStylePanel2.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.visualStylePanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.visualStylePanel2.Controls.Add(this.infoPictureBox);
            this.visualStylePanel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.visualStylePanel2.Location = new System.Drawing.Point(1, 1);
            this.visualStylePanel2.Name = "visualStylePanel2";
            this.visualStylePanel2.Size = new System.Drawing.Size(45, 42);
            this.visualStylePanel2.TabIndex = 0;
            // 
            // infoPictureBox
            // 
            this.infoPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoPictureBox.Image = Properties.Resources.info;
            this.infoPictureBox.Location = new System.Drawing.Point(0, 0);
            this.infoPictureBox.Name = "infoPictureBox";
            this.infoPictureBox.Size = new System.Drawing.Size(44, 42);
            this.infoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.infoPictureBox.TabIndex = 1;
            this.infoPictureBox.TabStop = false;
            // 
            // RechnungsfehlerDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(428, 287);
            this.Controls.Add(this.infoVisualStylePanel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.errorGrid);
            this.MinimumSize = new System.Drawing.Size(420, 230);
            this.Name = "BuchungsfehlerDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Buchungsfehler";
            ((System.ComponentModel.ISupportInitialize)(this.errorGrid)).EndInit();
            this.infoVisualStylePanel.ResumeLayout(false);
            this.visualStylePanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
