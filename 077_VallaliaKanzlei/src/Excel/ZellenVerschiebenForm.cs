using System;
using System.Drawing;
using System.Windows.Forms;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace Vallalia.Kanzlei.Excel
{
    /// <summary>
    /// The layout shared by ZellenEinfuegen and ZellenLoeschen: two shift directions, whole row, whole column; on OK
    /// the derived dialog applies the choice to workbookView.RangeSelection under the view's lock.
    /// </summary>
    internal abstract class ZellenVerschiebenForm : Form
    {
        private readonly WorkbookView workbookView;

        private GroupBox groupBox;
        private RadioButton richtung1;
        private RadioButton richtung2;
        private RadioButton ganzeZeile;
        private RadioButton ganzeSpalte;
        private Button buttonOK;
        private Button buttonAbbrechen;

        protected ZellenVerschiebenForm(WorkbookView workbookView, string titel, string gruppe, string name1, string text1, string name2, string text2)
        {
            InitializeComponent(titel, gruppe, name1, text1, name2, text2);
            this.Font = SystemFonts.MessageBoxFont;
            this.workbookView = workbookView;
        }

        /// <summary>Applies the choice: whole rows, whole columns, or the cells shifted in the first or the second direction.</summary>
        protected abstract void Ausfuehren(IRange range, bool ganzeZeile, bool ganzeSpalte, bool ersteRichtung);

        private void buttonOK_Click(object sender, EventArgs e)
        {
            workbookView.GetLock();
            try
            {
                Ausfuehren(workbookView.RangeSelection, ganzeZeile.Checked, ganzeSpalte.Checked, richtung1.Checked);
            }
            finally
            {
                workbookView.ReleaseLock();
            }
        }

        private void InitializeComponent(string titel, string gruppe, string name1, string text1, string name2, string text2)
        {
            this.groupBox = new GroupBox();
            this.richtung1 = new RadioButton();
            this.richtung2 = new RadioButton();
            this.ganzeZeile = new RadioButton();
            this.ganzeSpalte = new RadioButton();
            this.buttonOK = new Button();
            this.buttonAbbrechen = new Button();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.richtung1);
            this.groupBox.Controls.Add(this.richtung2);
            this.groupBox.Controls.Add(this.ganzeZeile);
            this.groupBox.Controls.Add(this.ganzeSpalte);
            this.groupBox.Location = new Point(12, 12);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new Size(206, 118);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = gruppe;
            // 
            // richtung1
            // 
            this.richtung1.AutoSize = true;
            this.richtung1.Checked = true;
            this.richtung1.Location = new Point(12, 20);
            this.richtung1.Name = name1;
            this.richtung1.TabIndex = 0;
            this.richtung1.TabStop = true;
            this.richtung1.Text = text1;
            // 
            // richtung2
            // 
            this.richtung2.AutoSize = true;
            this.richtung2.Location = new Point(12, 43);
            this.richtung2.Name = name2;
            this.richtung2.TabIndex = 1;
            this.richtung2.Text = text2;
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
            // ZellenVerschiebenForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonAbbrechen;
            this.ClientSize = new Size(230, 175);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonAbbrechen);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = GetType().Name;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = titel;
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
