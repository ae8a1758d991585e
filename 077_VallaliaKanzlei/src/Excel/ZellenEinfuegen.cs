using System;
using System.Drawing;
using System.Windows.Forms;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace Vallalia.Kanzlei.Excel
{
    /// <summary>
    /// Inserts cells at workbookView.RangeSelection on OK: the selected cells and those behind them
    /// move right or down by the size of the selection, or whole rows or columns are inserted.
    /// </summary>
    internal class ZellenEinfuegen : Form
    {
        private WorkbookView workbookView;

        private GroupBox groupBoxEinfuegen;
        private RadioButton nachRechts;
        private RadioButton nachUnten;
        private RadioButton ganzeZeile;
        private RadioButton ganzeSpalte;
        private Button buttonOK;
        private Button buttonAbbrechen;

        public ZellenEinfuegen(WorkbookView workbookView)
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
                    range.EntireRow.Insert(InsertShiftDirection.Down);
                else if (ganzeSpalte.Checked)
                    range.EntireColumn.Insert(InsertShiftDirection.Right);
                else
                    range.Insert(nachRechts.Checked ? InsertShiftDirection.Right : InsertShiftDirection.Down);
            }
            finally
            {
                workbookView.ReleaseLock();
            }
        }

        private void InitializeComponent()
        {
            this.groupBoxEinfuegen = new GroupBox();
            this.nachRechts = new RadioButton();
            this.nachUnten = new RadioButton();
            this.ganzeZeile = new RadioButton();
            this.ganzeSpalte = new RadioButton();
            this.buttonOK = new Button();
            this.buttonAbbrechen = new Button();
            this.groupBoxEinfuegen.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxEinfuegen
            // 
            this.groupBoxEinfuegen.Controls.Add(this.nachRechts);
            this.groupBoxEinfuegen.Controls.Add(this.nachUnten);
            this.groupBoxEinfuegen.Controls.Add(this.ganzeZeile);
            this.groupBoxEinfuegen.Controls.Add(this.ganzeSpalte);
            this.groupBoxEinfuegen.Location = new Point(12, 12);
            this.groupBoxEinfuegen.Name = "groupBoxEinfuegen";
            this.groupBoxEinfuegen.Size = new Size(206, 118);
            this.groupBoxEinfuegen.TabIndex = 0;
            this.groupBoxEinfuegen.TabStop = false;
            this.groupBoxEinfuegen.Text = "Einfügen";
            // 
            // nachRechts
            // 
            this.nachRechts.AutoSize = true;
            this.nachRechts.Checked = true;
            this.nachRechts.Location = new Point(12, 20);
            this.nachRechts.Name = "nachRechts";
            this.nachRechts.TabIndex = 0;
            this.nachRechts.TabStop = true;
            this.nachRechts.Text = "Zellen nach rechts verschieben";
            // 
            // nachUnten
            // 
            this.nachUnten.AutoSize = true;
            this.nachUnten.Location = new Point(12, 43);
            this.nachUnten.Name = "nachUnten";
            this.nachUnten.TabIndex = 1;
            this.nachUnten.Text = "Zellen nach unten verschieben";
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
            // ZellenEinfuegen
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonAbbrechen;
            this.ClientSize = new Size(230, 175);
            this.Controls.Add(this.groupBoxEinfuegen);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonAbbrechen);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ZellenEinfuegen";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Zellen einfügen";
            this.groupBoxEinfuegen.ResumeLayout(false);
            this.groupBoxEinfuegen.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
