/*
 * Shows the letter for one account in an embedded text editor and prints it. Display keeps a
 * per-account cache of the editor content as serialized strings. Switching away from an account
 * and back therefore restores the edited letter instead of rebuilding it. A letter is generated
 * through the management object only when its account has no cache entry. Print sends the shown
 * letter to a printer and records the account id, which the host reads through PrintedKonten; both
 * steps report to the host through the StatusChanged and Printed events.
 */
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Txt;
using Vallalia.Rechnungswesen.Opos;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
    #region SaldenbriefControl

    internal class SaldenbriefControl : UserControl, INotifyStatusChanged
    {
        /// <summary>
        /// Account whose letter the editor currently holds; Display uses it to file the editor
        /// content under the right id before switching to another account.
        /// </summary>
        private OposKontoSum oposKonto = null;
        /// <summary>
        /// Serialized editor content keyed by account id; entries are written on every switch away
        /// from an account and never removed while the control lives.
        /// </summary>
        private readonly Dictionary<Int64, string> chache = null;
        /// <summary>
        /// Ids of accounts sent to the printer; an account printed twice appears twice.
        /// </summary>
        private readonly List<Int64> printedKonten = null;
        /// <summary>
        /// Set when the last Display threw; it blocks both saving the editor content into the cache
        /// and printing, so content from a failed load is neither kept nor printed.
        /// </summary>
        private Boolean errorOnDisplay = false;
        #region Events

        [Description("Ereignis wird ausgelöst wenn ein Mahnbrief gedruckt wurde.")]
        public event EventHandler Printed;

        [Description("Ereignis wird ausgelöst wenn eine Statusanzeige für den Mahnbrief ausgegeben werden kann/soll.")]
        public event StatusChangedEventHandler StatusChanged;

        #endregion

        public SaldenbriefControl()
        {
            InitializeComponent();

            chache = new Dictionary<Int64, string>();
            printedKonten = new List<Int64>();

            vallaliaTextControl20.Text = String.Empty;
        }

        public Vallalia.Kanzlei.Text20.VallaliaTextControl20 TextControl
        {
            get { return vallaliaTextControl20; }
        }

        public List<Int64> PrintedKonten
        {
            get { return printedKonten; }
        }

        internal void Display(MahnungBaseManagement management,MahnParameter mahnParameter, OposKontoSum oposKonto, DateTime stichtag)
        {
            OnStatusChanged(new StatusChangedEventArgs("Brief wird geladen " + oposKonto?.Kontobezeichnung + "...", -2));
            // The focused control is remembered before loading and refocused afterwards, so focus
            // returns to where it was.
            Control focus = null;
            Form form = FindForm();
            if (form != null)
                focus = FocusManager.FindFocusedControl(form);

            if (this.oposKonto != null && !errorOnDisplay)
            {
                // Stores the edits made to the previous account before the editor is reused for
                // the new one.
                vallaliaTextControl20.InternalControl.SaveToString(out var buffer, true);
                chache[this.oposKonto.KontoId] = buffer;
            }

            errorOnDisplay = false;
            this.oposKonto = oposKonto;

            try
            {

                // A cached letter is reloaded as is; otherwise the letter is generated into the
                // editor and the result cached, so later visits skip generation.
                if (chache.TryGetValue(oposKonto.KontoId, out string text))
                {
                    vallaliaTextControl20.InternalControl.LoadFromString(text, true);
                }
                else
                {
                    management.CalculateSaldenbrief(mahnParameter, oposKonto, stichtag, vallaliaTextControl20.InternalControl, mahnParameter.SaldenbestaetigungBriefId);
                    vallaliaTextControl20.InternalControl.SaveToString(out text, true);
                    chache.Add(oposKonto.KontoId, text);
                }

                // Puts the input position at the start of the letter after loading.
                vallaliaTextControl20.InternalControl.SetInputPosition(0);
            }
            catch (Exception ex)
            {
                // The exception is only traced; the flag stays set until the next Display, and
                // since nothing was added to the cache, the next visit to this account generates
                // the letter again.
                errorOnDisplay = true;
                Trace.TraceWarning("Display Saldenbrief: " + ex.GetType().Name + Environment.NewLine + ex.Message);
            }

            if (focus != null) focus.Focus();

            // Clears the status text set at the start of loading.
            OnStatusChanged(new StatusChangedEventArgs(string.Empty, -2));
        }

        internal void Print(PrinterSettings ps)
        {
            // Nothing is printed and no event is raised when no account is shown or its load
            // failed.
            if (errorOnDisplay || this.oposKonto == null) return;
            using (PrintDocument pd = new PrintDocument())
            {
                pd.DocumentName = "Saldenbestätigung";
                // StandardPrintController prints without showing a progress dialog.
                pd.PrintController = new StandardPrintController();
                pd.PrinterSettings = ps;
                vallaliaTextControl20.InternalControl.Print(pd);
                // The id is added once the print call returns and before Printed is raised, so
                // handlers already see it in PrintedKonten.
                this.printedKonten.Add(this.oposKonto.KontoId);
            }

            OnPrinted(EventArgs.Empty);
        }

        #region private events

        private void printStripBn_Click(object sender, EventArgs e)
        {
            using (PrintDialog dlg = new PrintDialog())
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    Print(dlg.PrinterSettings);
                }
        }

        #endregion

        #region protected event methodes
        protected virtual void OnPrinted(EventArgs e)
        {
            Printed?.Invoke(this, e);
        }

        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            StatusChanged?.Invoke(this, e);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.oposKonto = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            this.ToolStrip = new System.Windows.Forms.ToolStrip();
            this.printStripBn = new System.Windows.Forms.ToolStripButton();
            this.buttonBar20 = new Vallalia.Kanzlei.Text20.ButtonBar20();
            this.rulerBar20 = new Vallalia.Kanzlei.Text20.RulerBar20();
            this.statusBar20 = new Vallalia.Kanzlei.Text20.StatusBar20();
            this.vallaliaTextControl20 = new Vallalia.Kanzlei.Text20.VallaliaTextControl20();
            this.vallaliaTextContextMenu20 = new Vallalia.Kanzlei.Text20.VallaliaTextContextMenu20();
            this.ToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolStrip
            // 
            this.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printStripBn});
            this.ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.ToolStrip.Name = "ToolStrip";
            this.ToolStrip.Size = new System.Drawing.Size(803, 25);
            this.ToolStrip.TabIndex = 7;
            this.ToolStrip.Text = "toolStrip1";
            // 
            // printStripBn
            // 
            this.printStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printStripBn.Image = global::Vallalia.Rechnungswesen.Images.PrintHS;
            this.printStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printStripBn.Name = "printStripBn";
            this.printStripBn.Size = new System.Drawing.Size(23, 22);
            this.printStripBn.Text = "aktuellen Mahnbrief drucken";
            this.printStripBn.Click += new System.EventHandler(this.printStripBn_Click);
            // 
            // buttonBar20
            // 
            this.buttonBar20.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonBar20.Location = new System.Drawing.Point(0, 25);
            this.buttonBar20.Name = "buttonBar20";
            this.buttonBar20.Size = new System.Drawing.Size(803, 23);
            this.buttonBar20.TabIndex = 11;
            this.buttonBar20.Text = "buttonBar201";
            // 
            // rulerBar20
            // 
            this.rulerBar20.Dock = System.Windows.Forms.DockStyle.Top;
            this.rulerBar20.Location = new System.Drawing.Point(0, 48);
            this.rulerBar20.Name = "rulerBar20";
            this.rulerBar20.Size = new System.Drawing.Size(803, 23);
            this.rulerBar20.TabIndex = 12;
            this.rulerBar20.Text = "rulerBar201";
            // 
            // statusBar20
            // 
            this.statusBar20.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusBar20.Location = new System.Drawing.Point(0, 483);
            this.statusBar20.Name = "statusBar20";
            this.statusBar20.Size = new System.Drawing.Size(803, 23);
            this.statusBar20.TabIndex = 13;
            this.statusBar20.Text = "statusBar201";
            // 
            // vallaliaTextControl20
            // 
            this.vallaliaTextControl20.AllowUndo = true;
            this.vallaliaTextControl20.ButtonBar = this.buttonBar20;
            this.vallaliaTextControl20.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vallaliaTextControl20.Location = new System.Drawing.Point(0, 71);
            this.vallaliaTextControl20.Name = "vallaliaTextControl20";
            this.vallaliaTextControl20.RulerBar = this.rulerBar20;
            this.vallaliaTextControl20.Size = new System.Drawing.Size(803, 412);
            this.vallaliaTextControl20.SpellCheckerEnabled = true;
            this.vallaliaTextControl20.StatusBar = this.statusBar20;
            this.vallaliaTextControl20.TabIndex = 14;
            this.vallaliaTextControl20.Text = "vallaliaTextControl201";
            this.vallaliaTextControl20.TextFieldsDeleteable = true;
            // 
            // vallaliaTextContextMenu20
            // 
            this.vallaliaTextContextMenu20.Name = "vallaliaTextContextMenu20";
            this.vallaliaTextContextMenu20.Size = new System.Drawing.Size(61, 4);
            this.vallaliaTextContextMenu20.TextControl = this.vallaliaTextControl20;
            // 
            // SaldenBestUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vallaliaTextControl20);
            this.Controls.Add(this.statusBar20);
            this.Controls.Add(this.rulerBar20);
            this.Controls.Add(this.buttonBar20);
            this.Controls.Add(this.ToolStrip);
            this.Name = "SaldenBestUserControl";
            this.Size = new System.Drawing.Size(803, 506);
            this.ToolStrip.ResumeLayout(false);
            this.ToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Internal so the hosting form can merge its items into its own tool strip.
        /// </summary>
        internal System.Windows.Forms.ToolStrip ToolStrip;
        private System.Windows.Forms.ToolStripButton printStripBn;
        private Vallalia.Kanzlei.Text20.ButtonBar20 buttonBar20;
        private Vallalia.Kanzlei.Text20.RulerBar20 rulerBar20;
        private Vallalia.Kanzlei.Text20.StatusBar20 statusBar20;
        private Vallalia.Kanzlei.Text20.VallaliaTextControl20 vallaliaTextControl20;
        private Vallalia.Kanzlei.Text20.VallaliaTextContextMenu20 vallaliaTextContextMenu20;
    }

    #endregion
}
