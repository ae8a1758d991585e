/*
 * Shows the dunning letter for one account in an embedded text editor, with a list for choosing
 * among the account's dunning levels when there is more than one. Each account-and-level pair has
 * a MahnbriefPrinted entry in briefe. The entry holds the edited text, whether the letter must be
 * recalculated, and the PDF bytes once it has been printed. Callers start with the six-argument
 * Display; after that, level changes come from the list or from DisplayStufe. Before the account
 * or level changes, the editor's current text is written back to the entry of the old pair, so
 * switching away and back keeps the user's edits. Printing sends the editor content to a printer,
 * stores a PDF copy in the entry and raises Printed.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Kanzlei.Text;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
    /// <summary>
    /// Summary description for MahnbriefControl.
    /// </summary>
    internal class MahnbriefControl : System.Windows.Forms.UserControl, INotifyStatusChanged
	{
		#region Ereignisse

        /// <summary>
        /// DiePrinted-Ereignismethode repräsentiert die Ereignismethode
        /// für das Printed-Ereignis.
        /// </summary>
        [System.ComponentModel.Description("Ereignis wird ausgelöst wenn ein Mahnbrief gedruckt wurde.")]
        public event EventHandler Printed;

        /// <summary>
        /// Die StatusChanged-Ereignismethode repräsentiert die Ereignismethode
        /// für das StatusChanged-Ereignis.
        /// </summary>
        [System.ComponentModel.Description("Ereignis wird ausgelöst wenn eine Statusanzeige für den Mahnbrief ausgegeben werden kann/soll.")]
        public event StatusChangedEventHandler StatusChanged;
		#endregion

        #region Private Member

        private MahnungBaseManagement management;
        private MahnParameter mahnParameter;
        private MahnungKonto mahnungKonto;
        private DateTime beruecksichtigtBis;
        private DateTime zahlbarBis;
        /// <summary>
        /// Null means no single level is chosen; a MahnbriefPrinted created for null collects the
        /// receipts of every level.
        /// </summary>
        private int? currentMahnstufe;
        private readonly MahnbriefPrintedCollection briefe;
        /// <summary>
        /// False while Display sets up a new account, so the setters and list selection that fire
        /// during setup do not write editor text into the cache.
        /// </summary>
        private bool saveToCache;
        /// <summary>
        /// True during the same setup, which makes Display() return at once so the letter is loaded
        /// only once, after all fields are set.
        /// </summary>
        private bool doNotDisplayDokument;
        #endregion

        #region Komponenten
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripButton printStripBn;
        internal System.Windows.Forms.ToolStrip ToolStrip;
        private System.Windows.Forms.GroupBox mahnstufenGroup;
        private System.Windows.Forms.ListBox mahnstufenList;
        private Vallalia.Kanzlei.Text20.ButtonBar20 buttonBar20;
        private Vallalia.Kanzlei.Text20.RulerBar20 rulerBar20;
        private Vallalia.Kanzlei.Text20.StatusBar20 statusBar20;
        private Vallalia.Kanzlei.Text20.VallaliaTextControl20 vallaliaTextControl20;
        private Vallalia.Kanzlei.Text20.VallaliaTextContextMenu20 vallaliaTextContextMenu20;
        #endregion

        public MahnbriefControl()
		{
			InitializeComponent();
            Font = SystemFonts.MessageBoxFont;

            briefe = new MahnbriefPrintedCollection();
            vallaliaTextControl20.Text = string.Empty;
        }

        internal MahnbriefPrintedCollection Briefe
        {
            get
            {
                return briefe;
            }
        }

        private MahnungKonto MahnungKonto
        {
            get
            {
                return mahnungKonto;
            }
            set
            {
                // Saves before assigning, so the text still in the editor goes to the old
                // account's entry, not to the new one.
                if (!ReferenceEquals(mahnungKonto, value))
                {
                    SaveTxtToCache();
                    mahnungKonto = value;
                }
            }
        }

        private int? CurrentMahnstufe
        {
            get
            {
                return currentMahnstufe;
            }
            set
            {
                // Same order as MahnungKonto: the editor text is filed under the old level before
                // the level changes.
                if (currentMahnstufe != value)
                {
                    SaveTxtToCache();
                    currentMahnstufe = value;
                }
            }
        }

		public Vallalia.Kanzlei.Text20.VallaliaTextControl20 TextControl
		{
			get { return vallaliaTextControl20; }
		}

        /// <summary>
        /// Must run before DisplayStufe or any list selection, because management and mahnParameter
        /// are set only here and Display() uses both.
        /// </summary>
        internal void Display(MahnungBaseManagement management, MahnParameter mahnParameter, MahnungKonto mahnungKonto, bool clearMahnbriefeCache, DateTime beruecksichtigtBis, DateTime zahlbarBis)
        {
            // Flushes the edits of the previous account while saveToCache still has its old value.
            SaveTxtToCache();

            saveToCache = false;
            doNotDisplayDokument = true;
            this.management = management;
            this.mahnParameter = mahnParameter;
            MahnungKonto = mahnungKonto;
            this.beruecksichtigtBis = beruecksichtigtBis;
            this.zahlbarBis = zahlbarBis;
            if (clearMahnbriefeCache)
            {
                briefe.Clear();
            }
            mahnstufenList.Items.Clear();
            // Null levels are skipped because the selection and draw handlers cast every list item
            // to int.
            foreach (int? stufe in MahnungKonto.ValidMahnstufen(mahnParameter))
            {
                if (stufe != null)
                {
                    mahnstufenList.Items.Add(stufe.Value);
                }
            }
            // With a single level there is nothing to choose, so the group is shown only for two
            // or more.
            mahnstufenGroup.Visible = mahnstufenList.Items.Count > 1;

            if (mahnstufenList.Items.Count > 0)
            {
                // Selecting raises SelectedIndexChanged, which sets CurrentMahnstufe; its save and
                // display are no-ops here because both flags are still set. With an empty list,
                // CurrentMahnstufe keeps its earlier value.
                mahnstufenList.SelectedItem = mahnstufenList.Items[0];
            }

            saveToCache = true;
            doNotDisplayDokument = false;
            // Loads the letter once, now that the state is complete.
            Display();
        }

        internal void DisplayStufe(int? mahnstufe)
        {
            CurrentMahnstufe = mahnstufe;
            Display();
        }

        private void SaveTxtToCache()
        {
            // During setup, or when no account is set, there is no entry to write to.
            if (!saveToCache || MahnungKonto == null)
            {
                return;
            }
            MahnbriefPrinted brief = briefe.GetCreateBrief(MahnungKonto, CurrentMahnstufe);
            // After a failed load the editor does not hold this letter's text, so the entry is not
            // overwritten.
            if (brief.ErrorOnDisplay)
            {
                return;
            }
            string text;
            vallaliaTextControl20.InternalControl.SaveToString(out text, true);
            brief.Text = text;
            // Once the text is stored, the next Display loads it instead of recalculating, which
            // keeps the user's edits.
            brief.ReCalc = false;
        }

        private void Display()
        {
            if (doNotDisplayDokument)
            {
                return;
            }

            OnStatusChanged(new StatusChangedEventArgs("Brief wird geladen " + (MahnungKonto?.Kontobezeichnung ?? string.Empty) + "...", -2));

            Control ctrl = null;
            // The focused control is remembered and refocused at the end, so focus returns to
            // where it was after the letter is loaded.
            Form form = FindForm();
            if (form != null)
            {
                ctrl = Vallalia.Common.FocusManager.FindFocusedControl(form);
            }
            int? curMahnstufe = CurrentMahnstufe;
            // With MahnbriefHoechsterStufe set and no level chosen, the letter template comes from
            // the highest level among the account's receipts. For example, receipts at levels 1, 3
            // and 2 give 3. If no receipt is above 0, the level stays null.
            if (mahnParameter.MahnbriefHoechsterStufe)
            {
                if (!CurrentMahnstufe.HasValue)
                {
                    int maxStufe = 0;
                    foreach (MahnungBeleg beleg in MahnungKonto.Belege.Values)
                    {
                        if (beleg.Mahnstufe > maxStufe)
                        {
                            maxStufe = beleg.Mahnstufe;
                        }
                    }
                    if (maxStufe != 0)
                    {
                        curMahnstufe = maxStufe;
                    }
                }
            }

            // Only mahnbriefId uses the derived level. The cache key is CurrentMahnstufe, as in
            // SaveTxtToCache and Print, and CalculateMahnbrief receives it too.
            MahnbriefPrinted brief = briefe.GetCreateBrief(MahnungKonto, CurrentMahnstufe);
            // Reset before each attempt, so a letter that failed earlier can succeed now and then
            // be saved and printed again.
            brief.ErrorOnDisplay = false;
            try
            {
                // An entry flagged for recalculation is computed into the editor and then stored,
                // which clears ReCalc; otherwise the cached text is loaded.
                if (brief.ReCalc)
                {
                    long mahnbriefId = mahnParameter.GetMahnbriefId(curMahnstufe);
                    management.CalculateMahnbrief(mahnParameter, MahnungKonto, vallaliaTextControl20.InternalControl, beruecksichtigtBis, zahlbarBis, mahnbriefId, CurrentMahnstufe);

                    SaveTxtToCache();
                }
                else
                {
                    vallaliaTextControl20.InternalControl.LoadFromString(brief.Text, true);
                }
                // Moves the caret to the start of the document.
                vallaliaTextControl20.InternalControl.SetInputPosition(0);
            }
            catch (Exception exception)
            {
                // The failure is kept on the entry so that SaveTxtToCache and Print skip it; the
                // exception is only traced, not rethrown.
                brief.ErrorOnDisplay = true;
                System.Diagnostics.Trace.TraceWarning("Display Mahnbrief: " + exception.GetType().Name + Environment.NewLine + exception.Message);
            }

            if (ctrl != null)
            {
                ctrl.Focus();
            }
            
            // An empty message clears the loading status.
            OnStatusChanged(new StatusChangedEventArgs(string.Empty, -2));
        }

        /// <summary>
        /// Prints whatever the editor currently shows, which is the letter of the current account
        /// and level.
        /// </summary>
        internal void Print(PrinterSettings ps)
        {
            MahnbriefPrinted brief = Briefe.GetCreateBrief(MahnungKonto, CurrentMahnstufe);
            if (brief.ErrorOnDisplay)
            {
                return;
            }
            using (PrintDocument printDoc = new PrintDocument())
            {
                printDoc.DocumentName = "Mahnbrief";
                // StandardPrintController prints without the progress dialog that WinForms shows
                // by default.
                printDoc.PrintController = new StandardPrintController();
                printDoc.PrinterSettings = ps;
                vallaliaTextControl20.InternalControl.Print(printDoc);

                byte[] printedFileBytes;
                // The PDF is written to a temporary file, read back as bytes and the file deleted,
                // so the entry keeps the copy in memory.
                string fileName = Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), "file", "tmp");
                using (System.IO.FileStream stream = System.IO.File.Create(fileName))
                {
                    vallaliaTextControl20.InternalControl.SaveToStreamPdf(stream, false);
                }
                printedFileBytes = System.IO.File.ReadAllBytes(fileName);
                Vallalia.IO.Path.TryDeleteFile(fileName);
                brief.SetPrinted(printedFileBytes);
            }
            // Redraws the list so the printed mark appears next to the level.
            mahnstufenList.Invalidate();
            OnPrinted(EventArgs.Empty);
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // Drops the references to the account data when the control is disposed.
                management = null;
                mahnParameter = null;
                mahnungKonto = null;
			}
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
            base.Dispose(disposing);
        }

		#region Component Designer erzeugter Code
		private void InitializeComponent()
		{
            this.ToolStrip = new System.Windows.Forms.ToolStrip();
            this.printStripBn = new System.Windows.Forms.ToolStripButton();
            this.mahnstufenGroup = new System.Windows.Forms.GroupBox();
            this.mahnstufenList = new System.Windows.Forms.ListBox();
            this.buttonBar20 = new Vallalia.Kanzlei.Text20.ButtonBar20();
            this.rulerBar20 = new Vallalia.Kanzlei.Text20.RulerBar20();
            this.statusBar20 = new Vallalia.Kanzlei.Text20.StatusBar20();
            this.vallaliaTextControl20 = new Vallalia.Kanzlei.Text20.VallaliaTextControl20();
            this.vallaliaTextContextMenu20 = new Vallalia.Kanzlei.Text20.VallaliaTextContextMenu20();
            this.ToolStrip.SuspendLayout();
            this.mahnstufenGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolStrip
            // 
            this.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printStripBn
            });
            this.ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.ToolStrip.Name = "ToolStrip";
            this.ToolStrip.Size = new System.Drawing.Size(700, 25);
            this.ToolStrip.TabIndex = 1;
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
            // mahnstufenGroup
            // 
            this.mahnstufenGroup.BackColor = System.Drawing.SystemColors.Window;
            this.mahnstufenGroup.Controls.Add(this.mahnstufenList);
            this.mahnstufenGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.mahnstufenGroup.Location = new System.Drawing.Point(0, 48);
            this.mahnstufenGroup.Name = "mahnstufenGroup";
            this.mahnstufenGroup.Size = new System.Drawing.Size(700, 57);
            this.mahnstufenGroup.TabIndex = 5;
            this.mahnstufenGroup.TabStop = false;
            this.mahnstufenGroup.Text = "Mahnstufen";
            // 
            // mahnstufenList
            // 
            this.mahnstufenList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mahnstufenList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mahnstufenList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mahnstufenList.FormattingEnabled = true;
            this.mahnstufenList.IntegralHeight = false;
            this.mahnstufenList.Location = new System.Drawing.Point(3, 16);
            this.mahnstufenList.Name = "mahnstufenList";
            this.mahnstufenList.Size = new System.Drawing.Size(694, 38);
            this.mahnstufenList.TabIndex = 0;
            this.mahnstufenList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.mahnstufenList_DrawItem);
            this.mahnstufenList.SelectedIndexChanged += new System.EventHandler(this.mahnstufenList_SelectedIndexChanged);
            // 
            // buttonBar20
            // 
            this.buttonBar20.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonBar20.Location = new System.Drawing.Point(0, 25);
            this.buttonBar20.Name = "buttonBar20";
            this.buttonBar20.Size = new System.Drawing.Size(700, 23);
            this.buttonBar20.TabIndex = 6;
            this.buttonBar20.Text = "buttonBar201";
            // 
            // rulerBar20
            // 
            this.rulerBar20.Dock = System.Windows.Forms.DockStyle.Top;
            this.rulerBar20.Location = new System.Drawing.Point(0, 105);
            this.rulerBar20.Name = "rulerBar20";
            this.rulerBar20.Size = new System.Drawing.Size(700, 23);
            this.rulerBar20.TabIndex = 7;
            this.rulerBar20.Text = "rulerBar201";
            // 
            // statusBar20
            // 
            this.statusBar20.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusBar20.Location = new System.Drawing.Point(0, 442);
            this.statusBar20.Name = "statusBar20";
            this.statusBar20.Size = new System.Drawing.Size(700, 23);
            this.statusBar20.TabIndex = 8;
            this.statusBar20.Text = "statusBar201";
            // 
            // vallaliaTextControl20
            // 
            this.vallaliaTextControl20.AllowUndo = true;
            this.vallaliaTextControl20.ButtonBar = this.buttonBar20;
            this.vallaliaTextControl20.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vallaliaTextControl20.Location = new System.Drawing.Point(0, 128);
            this.vallaliaTextControl20.Name = "vallaliaTextControl20";
            this.vallaliaTextControl20.RulerBar = this.rulerBar20;
            this.vallaliaTextControl20.Size = new System.Drawing.Size(700, 314);
            this.vallaliaTextControl20.SpellCheckerEnabled = true;
            this.vallaliaTextControl20.StatusBar = this.statusBar20;
            this.vallaliaTextControl20.TabIndex = 9;
            this.vallaliaTextControl20.Text = "vallaliaTextControl201";
            this.vallaliaTextControl20.TextFieldsDeleteable = true;
            // 
            // vallaliaTextContextMenu20
            // 
            this.vallaliaTextContextMenu20.Name = "vallaliaTextContextMenu20";
            this.vallaliaTextContextMenu20.Size = new System.Drawing.Size(153, 26);
            this.vallaliaTextContextMenu20.TextControl = this.vallaliaTextControl20;
            // 
            // MahnbriefControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vallaliaTextControl20);
            this.Controls.Add(this.statusBar20);
            this.Controls.Add(this.rulerBar20);
            this.Controls.Add(this.mahnstufenGroup);
            this.Controls.Add(this.buttonBar20);
            this.Controls.Add(this.ToolStrip);
            this.Name = "MahnbriefControl";
            this.Size = new System.Drawing.Size(700, 465);
            this.ToolStrip.ResumeLayout(false);
            this.ToolStrip.PerformLayout();
            this.mahnstufenGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void printStripBn_Click(object sender, EventArgs e)
        {
            using (PrintDialog printDlg = new PrintDialog())
            {
                // Prints only if the user confirms the dialog.
                if (printDlg.ShowDialog(this) == DialogResult.OK)
                {
                    Print(printDlg.PrinterSettings);
                }
            }
        }

        private void mahnstufenList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mahnstufenList.SelectedItem is int)
            {
                // The setter files the editor text under the previous level before switching.
                CurrentMahnstufe = (int)mahnstufenList.SelectedItem;
                Display();
                // Stores the text just shown under the new level; after a cached load this writes
                // the same text back.
                SaveTxtToCache();
            }
        }

        private void mahnstufenList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1, for example when the list is empty, draws nothing.
            if (e.Index >= 0)
            {
                e.DrawBackground();
                // The left 15 pixels are kept for the printed mark, and the level number is drawn
                // to their right.
                int checkBreite = 15;
                Rectangle strBounds = new Rectangle(e.Bounds.X + checkBreite, e.Bounds.Y, e.Bounds.Width - checkBreite, e.Bounds.Height);

                using (SolidBrush br = new SolidBrush(e.ForeColor))
                using (StringFormat format = new StringFormat())
                {
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Near;
                    e.Graphics.DrawString(((int)mahnstufenList.Items[e.Index]).ToString(), e.Font, br, strBounds, format);
                }
                // Each listed level's cache entry is looked up to decide whether to draw the
                // printed mark.
                MahnbriefPrinted brief = Briefe.GetCreateBrief(MahnungKonto, (int)mahnstufenList.Items[e.Index]);
                if (brief.IsPrinted)
                {
                    Image img = Vallalia.Rechnungswesen.Images.printedComplete;
                    // Centres the image in that column: with an image 12 pixels wide, x is
                    // Bounds.X + 15/2 - 6 = Bounds.X + 7 - 6 = Bounds.X + 1.
                    e.Graphics.DrawImage(img, e.Bounds.X + (checkBreite / 2) - img.Width / 2, e.Bounds.Y + (e.Bounds.Height / 2) - img.Height / 2,
                        new Rectangle(0, 0, img.Width, img.Height),
                        GraphicsUnit.Pixel);
                }
            }
        }
        /// <summary>
        /// Printed
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPrinted(EventArgs e)
        {
            // Raised only when there are subscribers.
            if (Printed != null)
            {
                Printed(this, e);
            }
        }

        /// <summary>
        /// OnStatusChanged löst das StatusChanged-Ereignis aus.
        /// </summary>
        /// <param name="e">A StatusChangedEventArgs that contains the event data.</param>
        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, e);
            }
        }
    }
}
