/*
 * Lets the user review and print letters, one account at a time, for all accounts that occur in a
 * list of open-item entries. The constructor reduces the entries to distinct accounts sorted by
 * account number. Once the form is shown, that list is bound to an owner-drawn list box, and every
 * change of the current row makes the embedded SaldenbriefControl display that account's letter.
 * The control's Printed event repaints the list so each row's print marker follows the control's
 * PrintedKonten, and its status text is shown in the status strip. Print all walks every account
 * through the same display-and-print path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Opos;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
    #region SaldenbriefPrintMultiForm

    internal class SaldenbriefPrintMultiForm : PositionedForm
    {
        #region private fields
        private MahnungBaseManagement management = null;
        private MahnParameter mahnParameter = null;
        private List<Opos.OposKontoSumBeleg> oposBelege = null;
        private List<OposKontoSum> oposKonten = null;
        /// <summary>
        /// Defaults to today but is always overwritten by the constructor.
        /// </summary>
        private readonly DateTime stichtag = DateTime.Today;
        #endregion

        public SaldenbriefPrintMultiForm(MahnungBaseManagement management, MahnParameter mahnParameter, List<OposKontoSumBeleg> oposCol, DateTime stichtag)
        {
            InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;

            this.management = management;
            this.mahnParameter = mahnParameter;
            this.oposBelege = oposCol;
            this.stichtag = stichtag;

            // Several entries can share an account; Distinct removes repeats using the accounts'
            // own equality.
            this.oposKonten = oposBelege.Select(b => b.OposKonto).Distinct().ToList();
            // Caches one comparable per account number, ignoring case, so each number is wrapped
            // once rather than on every comparison of the sort.
            Dictionary<String, TextNumberComparable> nrsComparer = new Dictionary<String, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);

            this.oposKonten.Sort((x, y) =>
            {
                TextNumberComparable x1;
                if (!nrsComparer.TryGetValue(x.Kontonummer, out x1))
                {
                    x1 = new TextNumberComparable(x.Kontonummer, true, null);
                    nrsComparer.Add(x.Kontonummer, x1);
                }

                TextNumberComparable y1;
                if (!nrsComparer.TryGetValue(y.Kontonummer, out y1))
                {
                    y1 = new TextNumberComparable(y.Kontonummer, true, null);
                    nrsComparer.Add(y.Kontonummer, y1);
                }

                // The order is decided entirely by the TextNumberComparable built from each
                // account number.
                return x1.CompareTo(y1);
            });

            SetStatus(String.Empty);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Repaints before the slower setup below, so the form is drawn while the wait cursor
            // shows.
            this.Refresh();
            Cursor = Cursors.WaitCursor;
            try
            {
                mainMenu20.TextControl = this.saldenBestUserControl.TextControl;
                // The text editor's menu and the control's tool strip are merged into the form's
                // own strips; the control's strip is then hidden so its buttons are not shown
                // twice.
                ToolStripManager.Merge(mainMenu20.MenuStrip, this.menuStrip);
                ToolStripManager.Merge(saldenBestUserControl.ToolStrip, this.toolStrip);

                saldenBestUserControl.ToolStrip.Visible = false;

                // Binding happens here rather than in the constructor; setting the data source
                // makes the first account current, and through CurrentChanged that loads its
                // letter.
                persKontoBindingSource.DataSource = this.oposKonten;
            }
            catch (Exception ex)
            {
                // Any setup failure is shown to the user, and the cursor is reset in finally
                // either way.
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }


        private void kontenList_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index >= 0)
            {
                e.DrawBackground();
                // Width in pixels of the left margin that holds the print marker; the text starts
                // after it.
                int D = 15;

                Rectangle titleRect = new Rectangle(e.Bounds.X + D, e.Bounds.Y, e.Bounds.Width - D, e.Bounds.Height);

                var item = (OposKontoSum)kontenList.Items[e.Index];

                using (SolidBrush br = new SolidBrush(e.ForeColor))
                using (StringFormat sf = new StringFormat())
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Near;

                    e.Graphics.DrawString(item.Kontonummer + "- " + item.Kontobezeichnung, e.Font, br, titleRect, sf);
                }

                Boolean allPrinted = false;
                Boolean allComplete = true;

                // allPrinted turns true once any entry of this row's account is printed. allComplete
                // stays true only if every entry of this row's account is printed.
                foreach (var o in this.oposBelege.Where(b => item.Equals(b.OposKonto)).Select(b => b.OposKonto))
                {
                    // The marker reflects the control's PrintedKonten, which only Print fills.
                    if (this.saldenBestUserControl.PrintedKonten.Contains(o.KontoId))
                        allPrinted = true;
                    else
                        allComplete = false;
                }

                Image bmp = null;
                // Both flags true gives the complete marker and only some printed gives the
                // partial one; if none are printed or no entry matches, allPrinted stays false and
                // the margin stays empty.
                if (allPrinted && allComplete)
                    bmp = Images.printedComplete;
                else if (allPrinted)
                    bmp = Images.printedMinOne;

                if (bmp != null)
                {
                    // Centres the image in the margin: with D = 15 and a 16-pixel image, x is
                    // Bounds.X + 7 - 8, one pixel left of the row edge; y is centred on the row
                    // height the same way.
                    e.Graphics.DrawImage(bmp, e.Bounds.X + D / 2 - bmp.Width / 2, e.Bounds.Y + e.Bounds.Height / 2 - bmp.Height / 2, new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                }
            }
        }

        private void persKontoBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Current is null when the list is empty, and then the shown letter stays as it is.
            var kontoSum = persKontoBindingSource.Current as OposKontoSum;
            if (kontoSum != null)
            {
                this.saldenBestUserControl.Display(management, mahnParameter, kontoSum, stichtag);
            }
        }

        private void printAllStripBn_Click(object sender, EventArgs e)
        {
            using (PrintDialog dlg = new PrintDialog())
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (var item in this.oposKonten)
                    {
                        // Selecting the row moves the binding source, whose CurrentChanged handler
                        // may already display the account; the explicit Display then finds the
                        // letter in the control's cache and makes sure the letter printed is this
                        // account's.
                        this.kontenList.SelectedItem = item;
                        this.saldenBestUserControl.Display(management, mahnParameter, item, stichtag);
                        // All accounts share the printer settings chosen once in the dialog; Print
                        // skips accounts whose display failed.
                        this.saldenBestUserControl.Print(dlg.PrinterSettings);
                    }
                }
        }

        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SetStatus(String text)
        {
            // The label is updated only when the text changes. Refresh repaints at once because
            // Display runs synchronously on the UI thread and would otherwise hold back the paint
            // until it finishes.
            if (statusStripStatusLb.Text != text)
            {
                statusStripStatusLb.Text = text;
                this.Refresh();
            }
        }

        private void saldenBestUserControl_Printed(object sender, EventArgs e)
        {
            // Repaints all rows so the print markers pick up the newly printed account.
            this.kontenList.Invalidate();
        }

        private void saldenBestUserControl_StatusChanged(object sender, StatusChangedEventArgs e)
        {
            SetStatus(e.StatusText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the references to the passed-in data when the form is disposed.
                this.management = null;
                this.mahnParameter = null;
                this.oposBelege = null;
                this.oposKonten = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.dateiMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.printAllStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.KontenGroupBox = new System.Windows.Forms.GroupBox();
            this.kontenList = new System.Windows.Forms.ListBox();
            this.persKontoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.saldenBestUserControl = new Vallalia.Rechnungswesen.Mahnwesen.SaldenbriefControl();
            this.mainMenu20 = new Vallalia.Kanzlei.Text20.MainMenu20();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusStripStatusLb = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.KontenGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.persKontoBindingSource)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiMenu});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(933, 24);
            this.menuStrip.TabIndex = 3;
            this.menuStrip.Text = "menuStrip1";
            // 
            // dateiMenu
            // 
            this.dateiMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.beendenToolStripMenuItem});
            this.dateiMenu.Name = "dateiMenu";
            this.dateiMenu.Size = new System.Drawing.Size(46, 20);
            this.dateiMenu.Text = "Datei";
            // 
            // beendenToolStripMenuItem
            // 
            this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
            this.beendenToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
            this.beendenToolStripMenuItem.Text = "Beenden";
            this.beendenToolStripMenuItem.Click += new System.EventHandler(this.beendenToolStripMenuItem_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printAllStripBn,
            this.toolStripSeparator1});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(933, 25);
            this.toolStrip.TabIndex = 4;
            this.toolStrip.Text = "toolStrip1";
            // 
            // printAllStripBn
            // 
            this.printAllStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printAllStripBn.Image = global::Vallalia.Rechnungswesen.Images.mahnbriefMultiPrint;
            this.printAllStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printAllStripBn.Name = "printAllStripBn";
            this.printAllStripBn.Size = new System.Drawing.Size(23, 22);
            this.printAllStripBn.Text = "Alle Mahnungen drucken";
            this.printAllStripBn.Click += new System.EventHandler(this.printAllStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 49);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainer.Panel1.Controls.Add(this.KontenGroupBox);
            this.splitContainer.Panel1.Padding = new System.Windows.Forms.Padding(5);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.saldenBestUserControl);
            this.splitContainer.Size = new System.Drawing.Size(933, 515);
            this.splitContainer.SplitterDistance = 251;
            this.splitContainer.TabIndex = 5;
            // 
            // KontenGroupBox
            // 
            this.KontenGroupBox.Controls.Add(this.kontenList);
            this.KontenGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KontenGroupBox.Location = new System.Drawing.Point(5, 5);
            this.KontenGroupBox.Name = "KontenGroupBox";
            this.KontenGroupBox.Size = new System.Drawing.Size(241, 505);
            this.KontenGroupBox.TabIndex = 1;
            this.KontenGroupBox.TabStop = false;
            this.KontenGroupBox.Text = "Debitoren / Kreditoren";
            // 
            // kontenList
            // 
            this.kontenList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.kontenList.DataSource = this.persKontoBindingSource;
            this.kontenList.DisplayMember = "Bezeichnung";
            this.kontenList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontenList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.kontenList.FormattingEnabled = true;
            this.kontenList.IntegralHeight = false;
            this.kontenList.Location = new System.Drawing.Point(3, 17);
            this.kontenList.Name = "kontenList";
            this.kontenList.Size = new System.Drawing.Size(235, 485);
            this.kontenList.TabIndex = 1;
            this.kontenList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.kontenList_DrawItem);
            // 
            // persKontoBindingSource
            // 
            this.persKontoBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.Opos.OposKontoSum);
            this.persKontoBindingSource.CurrentChanged += new System.EventHandler(this.persKontoBindingSource_CurrentChanged);
            // 
            // saldenBestUserControl
            // 
            this.saldenBestUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.saldenBestUserControl.Location = new System.Drawing.Point(0, 0);
            this.saldenBestUserControl.Name = "saldenBestUserControl";
            this.saldenBestUserControl.Size = new System.Drawing.Size(678, 515);
            this.saldenBestUserControl.TabIndex = 0;
            this.saldenBestUserControl.Printed += new System.EventHandler(this.saldenBestUserControl_Printed);
            this.saldenBestUserControl.StatusChanged += new Vallalia.ComponentModel.StatusChangedEventHandler(this.saldenBestUserControl_StatusChanged);
            // 
            // mainMenu20
            // 
            this.mainMenu20.Location = new System.Drawing.Point(370, 1);
            this.mainMenu20.Name = "mainMenu20";
            this.mainMenu20.Size = new System.Drawing.Size(199, 23);
            this.mainMenu20.TabIndex = 6;
            this.mainMenu20.Text = "mainMenu201";
            this.mainMenu20.TextControl = null;
            this.mainMenu20.Visible = false;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusStripStatusLb});
            this.statusStrip.Location = new System.Drawing.Point(0, 564);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(933, 22);
            this.statusStrip.TabIndex = 7;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusStripStatusLb
            // 
            this.statusStripStatusLb.Name = "statusStripStatusLb";
            this.statusStripStatusLb.Size = new System.Drawing.Size(37, 17);
            this.statusStripStatusLb.Text = "Fertig";
            // 
            // SaldenbriefPrintMultiForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(933, 586);
            this.Controls.Add(this.mainMenu20);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.statusStrip);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SaldenbriefPrintMultiForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Saldobestätigungen";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.KontenGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.persKontoBindingSource)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.BindingSource persKontoBindingSource;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.GroupBox KontenGroupBox;
        private System.Windows.Forms.ListBox kontenList;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton printAllStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem dateiMenu;
        private System.Windows.Forms.ToolStripMenuItem beendenToolStripMenuItem;
        private SaldenbriefControl saldenBestUserControl;
        private Vallalia.Kanzlei.Text20.MainMenu20 mainMenu20;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusStripStatusLb;
    }

    #endregion
}
