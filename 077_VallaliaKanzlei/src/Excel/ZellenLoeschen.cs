using System;
using System.Drawing;
using System.Windows.Forms;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace Vallalia.Kanzlei.Excel
{
    /// <summary>
    /// Deletes the cells of workbookView.RangeSelection on OK: the cells behind them move left or up
    /// into their place, or the whole rows or columns of the selection are deleted.
    /// </summary>
    internal class ZellenLoeschen : Form
    {
        private WorkbookView workbookView;

        private GroupBox groupBoxLoeschen;
        private RadioButton nachLinks;
        private RadioButton nachOben;
        private RadioButton ganzeZeile;
        private RadioButton ganzeSpalte;
        private Button buttonOK;
        private Button buttonAbbrechen;

        public ZellenLoeschen(WorkbookView workbookView)
            : base()
        {
            InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.workbookView = workbookView;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            workbookView.GetLock();
            try
            {
                IRange range = workbookView.RangeSelection;
                if (ganzeZeile.Checked)
                    range.EntireRow.Delete(DeleteShiftDirection.Up);
                else if (ganzeSpalte.Checked)
                    range.EntireColumn.Delete(DeleteShiftDirection.Left);
                else
                    range.Delete(nachLinks.Checked ? DeleteShiftDirection.Left : DeleteShiftDirection.Up);
            }
            finally
            {
                workbookView.ReleaseLock();
            }
        }

        private void InitializeComponent()
        {
            this.groupBoxLoeschen = new GroupBox();
            this.nachLinks = new RadioButton();
            this.nachOben = new RadioButton();
            this.ganzeZeile = new RadioButton();
            this.ganzeSpalte = new RadioButton();
            this.buttonOK = new Button();
            this.buttonAbbrechen = new Button();
            this.groupBoxLoeschen.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLoeschen
            // 
            this.groupBoxLoeschen.Controls.Add(this.nachLinks);
            this.groupBoxLoeschen.Controls.Add(this.nachOben);
            this.groupBoxLoeschen.Controls.Add(this.ganzeZeile);
            this.groupBoxLoeschen.Controls.Add(this.ganzeSpalte);
            this.groupBoxLoeschen.Location = new Point(12, 12);
            this.groupBoxLoeschen.Name = "groupBoxLoeschen";
            this.groupBoxLoeschen.Size = new Size(206, 118);
            this.groupBoxLoeschen.TabIndex = 0;
            this.groupBoxLoeschen.TabStop = false;
            this.groupBoxLoeschen.Text = "Löschen";
            // 
            // nachLinks
            // 
            this.nachLinks.AutoSize = true;
            this.nachLinks.Checked = true;
            this.nachLinks.Location = new Point(12, 20);
            this.nachLinks.Name = "nachLinks";
            this.nachLinks.TabIndex = 0;
            this.nachLinks.TabStop = true;
            this.nachLinks.Text = "Zellen nach links verschieben";
            // 
            // nachOben
            // 
            this.nachOben.AutoSize = true;
            this.nachOben.Location = new Point(12, 43);
            this.nachOben.Name = "nachOben";
            this.nachOben.TabIndex = 1;
            this.nachOben.Text = "Zellen nach oben verschieben";
            // 
            // ganzeZeile
            // 
            this.ganzeZeile.AutoSize = true;
            this.ganzeZeile.Location = new Point(12, 66);
            this.ganzeZeile.Name = "ganzeZeile";
            this.ganzeZeile.TabIndex = 2;
            this.ganzeZeile.Text = "Ganze Zeile";
            // 
            // ganzeSpalte
            // 
            this.ganzeSpalte.AutoSize = true;
            this.ganzeSpalte.Location = new Point(12, 89);
            this.ganzeSpalte.Name = "ganzeSpalte";
            this.ganzeSpalte.TabIndex = 3;
            this.ganzeSpalte.Text = "Ganze Spalte";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(62, 140);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.DialogResult = DialogResult.Cancel;
            this.buttonAbbrechen.Location = new Point(143, 140);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new Size(75, 23);
            this.buttonAbbrechen.TabIndex = 2;
            this.buttonAbbrechen.Text = "Abbrechen";
            this.buttonAbbrechen.UseVisualStyleBackColor = true;
            // 
            // ZellenLoeschen
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonAbbrechen;
            this.ClientSize = new Size(230, 175);
            this.Controls.Add(this.groupBoxLoeschen);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonAbbrechen);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ZellenLoeschen";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Zellen löschen";
            this.groupBoxLoeschen.ResumeLayout(false);
            this.groupBoxLoeschen.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
