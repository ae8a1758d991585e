/*
 * Provides a two-page dialog for maintaining the templates of one template type, scoped to either
 * a single Mandant or an archive. The start page lists the stored templates in a grid sorted by
 * Bezeichnung. From there, buttons and the context menu can open a blank, copied, imported or
 * existing template in the embedded editor control, delete a template, or export its document to a
 * file. The editor page saves through the editor control and returns to the list with the saved
 * entry reselected. Each database action opens its own ManagerPool on the drive path and disposes
 * it afterwards, and SavedOrRemoved tells the caller whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.BusinessObjects;
using Vallalia.DALC;
using Vallalia.Security;
using Vallalia.Beratung;
using Vallalia.Rechnungswesen;
using DrariRia;
using TXTextControl;
using C1.Win.C1FlexGrid;

namespace Vallalia.Kanzlei.Text20
{
    public class ReweVorlagenTxtEditorForm : Vallalia.Common.PositionedForm
    {
        /// <summary>
        /// Central drive path used for every ManagerPool, DokumentManager and permission check; the
        /// constructor rejects null or empty values.
        /// </summary>
        private readonly string laufwerk;
        /// <summary>
        /// Not readonly so that Dispose can drop the reference.
        /// </summary>
        private BausteinKuerzelCollection kuerzel;
        /// <summary>
        /// Exactly one of mandantId (non-zero) and archiv (not None) identifies the scope; the
        /// constructor throws if both or neither are given.
        /// </summary>
        private readonly long mandantId;
        private readonly ArchivKennzeichnen archiv;
        private readonly ReweVorlagenTypen vorlageTyp;
        private readonly string vorlagenExtension;
        /// <summary>
        /// Becomes true after the first successful save or delete and is never reset, so it reports
        /// any change made during the dialog's lifetime.
        /// </summary>
        private bool savedOrRemoved;
        /// <summary>
        /// True for every authentication mode except ClassicSachbearbeiter; in that case importing
        /// from a local file is hidden and blocked.
        /// </summary>
        private bool aspMode;

        private System.ComponentModel.IContainer components;
        private TabControlWithoutTabs tabControl;
        private System.Windows.Forms.TabPage startPage;
        private VisualStylePanel panel1;
        private System.Windows.Forms.Button startNewBn;
        private System.Windows.Forms.Button startBeendenBn;
        private System.Windows.Forms.Button startLoadBn;
        private System.Windows.Forms.Button startCopyBn;
        private System.Windows.Forms.TabPage editorPage;
        private ProfessionalFlexGrid startGrid;
        private System.Windows.Forms.ContextMenuStrip startContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem removeReportStripMenu;
        private ReweVorlagenTxtEditorControl editorControl;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button editorSpeichernBn;
        private System.Windows.Forms.Button editorAbbrechenBn;
        private System.Windows.Forms.Button startFileBn;
        private System.Windows.Forms.ToolStripMenuItem saveReportStripMenu;

        /// <summary>
        /// Validation runs after InitializeComponent, so the designer controls already exist. For
        /// example, mandantId 5 with archiv Kanzlei throws, and mandantId 0 with archiv None also
        /// throws.
        /// </summary>
        internal ReweVorlagenTxtEditorForm(string laufwerk, BausteinKuerzelCollection kuerzel, long mandantId, ArchivKennzeichnen archiv, ReweVorlagenTypen vorlageTyp, string vorlagenExtension, string titleCategory)
        {
            this.InitializeComponent();

            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (mandantId == 0 && archiv == ArchivKennzeichnen.None)
                throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
            if (mandantId != 0 && archiv != ArchivKennzeichnen.None)
                throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");
            if (vorlageTyp == ReweVorlagenTypen.Unknown)
                throw new ArgumentException("Keinen Vorlagentyp angegeben.", "vorlageTyp");

            this.Font = SystemFonts.MessageBoxFont;
            this.laufwerk = laufwerk;
            this.kuerzel = kuerzel;
            this.mandantId = mandantId;
            this.archiv = archiv;
            this.vorlageTyp = vorlageTyp;
            this.vorlagenExtension = vorlagenExtension;
            this.aspMode = AuthContext.Mode != AuthenticationMode.ClassicSachbearbeiter;
            // The caller's title replaces the designer text; OnShown appends the archive or
            // Mandant suffix to it later.
            this.Text = titleCategory;
            // The button is hidden here, and startFileBn_Click repeats the aspMode check.
            this.startFileBn.Visible = !this.aspMode;
        }

        public bool SavedOrRemoved { get => this.savedOrRemoved; }

        #region Events
        public event EventHandler<Vallalia.Kanzlei.Text.BeforeBausteinEditableBaseShowedEventArgs> BeforBausteinEditableShowed;
        #endregion


        /// <summary>
        /// Performs all loading once the form is visible, so that error dialogs have a visible
        /// owner and failures can close the form.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Repaints the form before the blocking permission check and database access.
            this.Refresh();
            // Only archive templates require the EditGliederungen privilege; Mandant templates are
            // instead gated by whether the Mandant can be loaded below.
            if (this.archiv != ArchivKennzeichnen.None && !AuthContext.CheckPermission(this.laufwerk, CentralPrivilege.EditGliederungen, false))
            {
                AccessDeniedDialog.ShowDialog(this, "Sie haben keine Berechtigung die Vorlagen zu bearbeiten.");

                this.Close();
                return;
            }

            try
            {
                using (ManagerPool mp = new ManagerPool(this.laufwerk))
                {
                    switch (this.archiv)
                    {
                        case ArchivKennzeichnen.Vallalia:
                            this.Text += " - vallalia Archiv";
                            break;
                        case ArchivKennzeichnen.Kanzlei:
                            this.Text += " - Kanzleiarchiv";
                            break;
                        case ArchivKennzeichnen.None:
                            // The dictionary is requested for just this one id; a missing key is
                            // treated as lack of access rather than as an error.
                            DrariRia.Mandant man;
                            if (!mp.GetManager<MandantManager>().LoadMandantDict<DrariRia.Mandant>(new long[] { this.mandantId }).TryGetValue(this.mandantId, out man))
                            {
                                AccessDeniedDialog.ShowDialog(this, "Mandant konnte nicht geladen werden, eventuell haben Sie keine Berechtigungen auf diesen Mandanten.");

                                this.Close();
                                return;
                            }

                            // For example, title "Vorlagen" with Nummer 1001 and Bezeichnung
                            // "Test" becomes "Vorlagen - M: 1001, Test".
                            this.Text = string.Format("{0} - M: {1}, {2}", this.Text, man.Nummer, man.Bezeichnung);
                            break;
                    }
                    this.Refresh();

                    // The editor control is initialised with the scope before DisplayNew and
                    // before any button handler can call its Display or Save methods.
                    this.editorControl.Init(this.laufwerk, this.kuerzel, this.mandantId, this.archiv, this.vorlageTyp, this.vorlagenExtension);
                    this.editorControl.DisplayNew();

                    // Reuses the open pool; null means that no row is preselected.
                    this.StartReloadList(mp, null);
                }
            }
            catch (Exception ex)
            {
                // Any failure during setup shows the error and closes the dialog instead of
                // leaving a half-initialised editor.
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }

        /// <summary>
        /// KeyPreview is enabled in InitializeComponent, so the form sees Escape even when a child
        /// control has focus, unless base handling already marked the key as handled.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {

            base.OnKeyPress(e);

            if (!e.Handled)
            {
                // Escape (27) triggers the visible page's cancel action: Abbrechen on the editor
                // page, Beenden on the start page.
                if (e.KeyChar == (char)27)
                {
                    if (this.tabControl.SelectedTab== this.editorPage)
                    {
                        this.editorAbbrechenBn.PerformClick();
                        return;
                    }

                    if (this.tabControl.SelectedTab == this.startPage)
                    {
                        this.startBeendenBn.PerformClick();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the grid from the database for the current scope. When select is given, the row
        /// with the same Id becomes current and is scrolled to the top.
        /// </summary>
        private void StartReloadList(ManagerPool mp, ReweVorlagen select)
        {
            // mandantId > 0 chooses the Mandant query; otherwise the archive query is used with
            // archiv.
            List<ReweVorlagen> reports = new List<ReweVorlagen>((this.mandantId > 0 ?
                mp.GetManager<ReweVorlagenManager>().LoadVorlagenMandant(this.mandantId, this.vorlageTyp, false)
                : mp.GetManager<ReweVorlagenManager>().LoadVorlagenArchiv(this.archiv, this.vorlageTyp, false)).Values);
            // Ordinal comparison sorts by character code, so "Zins" comes before "abc" and umlauts
            // come after all ASCII letters.
            reports.Sort((x, y) => string.CompareOrdinal(x.Bezeichnung, y.Bezeichnung));

            this.startGrid.DataSource = reports;
            if (select != null)
            {
                foreach (Row r in this.startGrid.Rows)
                {
                    // The fixed header row has no ReweVorlagen as its DataSource, so the
                    // null-conditional yields null and never matches.
                    if ((r.DataSource as ReweVorlagen)?.Id == select.Id)
                    {
                        this.startGrid.Row = r.Index;
                        this.startGrid.TopRow = r.Index;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the template behind the grid's current row, or null when no row is current or
        /// the current row holds no ReweVorlagen.
        /// </summary>
        private ReweVorlagen StartSelectedVorlage
        {
            get
            {
                if (this.startGrid.Row < 0)
                    return null;

                return this.startGrid.Rows[this.startGrid.Row].DataSource as Vallalia.Rechnungswesen.ReweVorlagen;
            }
        }

        #region Events aus

        /// <summary>
        /// Resets the editor to a blank template and switches to it.
        /// </summary>
        private void startNewBn_Click(object sender, EventArgs e)
        {
            try
            {
                this.editorControl.DisplayNew();
                this.tabControl.SelectedTab = this.editorPage;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Lets the user choose a source template from both archives, plus the own Mandant when the
        /// dialog is Mandant-scoped; in archive scope the Mandant list is null.
        /// </summary>
        private void startCopyBn_Click(object sender, EventArgs e)
        {
            try
            {
                IEnumerable<long> mandanten = null;
                IEnumerable<ArchivKennzeichnen> archive = new ArchivKennzeichnen[] { ArchivKennzeichnen.Vallalia, ArchivKennzeichnen.Kanzlei };
                if (this.mandantId > 0)
                    mandanten = new long[] { this.mandantId };
                using (ReweVorlagenTxtSelectionForm dlg = new ReweVorlagenTxtSelectionForm(this.laufwerk, mandanten, archive, this.vorlageTyp, false))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        if (dlg.SelectedVorlage != null)
                        {
                            // The editor page is shown only when DisplayCopy reports success.
                            if (this.editorControl.DisplayCopy(dlg.SelectedVorlage.Id))
                                this.tabControl.SelectedTab = this.editorPage;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Imports a local file into the editor as a new template; a false result from
        /// DisplayNewFile is reported as an unreadable or invalid file.
        /// </summary>
        private void startFileBn_Click(object sender, EventArgs e)
        {
            if (this.aspMode)
                return;

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    if (this.editorControl.DisplayNewFile(ofd.FileName))
                        this.tabControl.SelectedTab = this.editorPage;
                    else
                        MessageBox.Show(this, "Datei konnte nicht geladen werden.\r\nEventuell ungültiges Format.", "Datei konnte nicht geladen werden"
                            , MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Also wired to the grid's DoubleClick, so double-clicking a row opens it for editing.
        /// </summary>
        private void startLoadBn_Click(object sender, EventArgs e)
        {
            var report = this.StartSelectedVorlage;
            if (report == null)
            {
                MessageBox.Show(this, "Bitte wählen Sie eine Vorlage zum laden aus.", "Vorlage auswählen"
                    , MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                if (this.editorControl.DisplayExisting(report.Id))
                {
                    this.tabControl.SelectedTab = this.editorPage;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        private void startBeendenBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saving requires a template in the editor. If Save returns false, the editor page stays
        /// open with its content.
        /// </summary>
        private void editorSpeichernBn_Click(object sender, EventArgs e)
        {
            if (this.editorControl.Vorlage == null)
            {
                MessageBox.Show(this, "Es befindet sich keine Vorlage in der Bearbeitung.", "Keine Vorlage in der Bearbeitung"
                    , MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                using (ManagerPool mp = new ManagerPool(this.laufwerk))
                {
                    if (this.editorControl.Save(mp))
                    {
                        this.savedOrRemoved = true;
                        // The list is reloaded with the editor's Vorlage selected, and this
                        // happens before DisplayNew resets the editor.
                        this.StartReloadList(mp, this.editorControl.Vorlage);
                        this.editorControl.DisplayNew();
                        this.tabControl.SelectedTab = this.startPage;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Discards the editor content without asking and returns to the list.
        /// </summary>
        private void editorAbbrechenBn_Click(object sender, EventArgs e)
        {
            this.editorControl.DisplayNew();
            this.tabControl.SelectedTab = this.startPage;
        }

        /// <summary>
        /// Re-raises the editor control's event with the form as sender, so subscribers of the form
        /// see it.
        /// </summary>
        private void editorControl_BeforBausteinEditableShowed(object sender, Vallalia.Kanzlei.Text.BeforeBausteinEditableBaseShowedEventArgs e)
        {
            this.BeforBausteinEditableShowed?.Invoke(this, e);
        }

        /// <summary>
        /// Only the delete entry depends on a selection; the export entry stays enabled, and its
        /// handler returns when nothing is selected.
        /// </summary>
        private void startContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            this.removeReportStripMenu.Enabled = this.StartSelectedVorlage != null;
        }

        /// <summary>
        /// Deletes the selected template after a Yes confirmation, then reloads the list without a
        /// preselection.
        /// </summary>
        private void removeReportStripMenu_Click(object sender, EventArgs e)
        {
            var vorlage = this.StartSelectedVorlage;
            if (vorlage == null)
                return;

            if (MessageBox.Show(this, "Möchten Sie wirklich die ausgewählte Vorlage '" + vorlage.Bezeichnung + "' löschen?", "Vorlage löschen?"
                    , MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
                return;

            try
            {
                using (ManagerPool mp = new ManagerPool(this.laufwerk))
                {
                    mp.GetManager<ReweVorlagenManager>().RemoveVorlagen(new ReweVorlagen[] { vorlage });

                    this.savedOrRemoved = true;
                    this.StartReloadList(mp, null);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Exports the stored document of the selected template to a file that the user chooses.
        /// </summary>
        private void saveReportStripMenu_Click(object sender, EventArgs e)
        {
            var vorlage = this.StartSelectedVorlage;
            if (vorlage == null)
                return;

            string fileName;
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                // The filter is built from the editor's extension; if the extension were ".xyz",
                // the filter would read "Vorlage (*.xyz)|*.xyz".
                sfd.Filter = $"Vorlage (*{this.editorControl.DefaultFileExtension})|*{this.editorControl.DefaultFileExtension}";
                sfd.FileName = vorlage.Bezeichnung;
                if (sfd.ShowDialog(this) != DialogResult.OK)
                    return;

                // The file name is copied out so that the dialog is disposed before the document
                // is written.
                fileName = sfd.FileName;
            }

            try
            {
                using (DokumentManager dokMgr = new DokumentManager(this.laufwerk))
                {
                    // The document is loaded by the template's VorlageId, not by its Id.
                    dokMgr.SaveToFile(dokMgr.LoadDokument(vorlage.VorlageId), fileName, null, null);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Drops the shortcut collection reference and disposes the designer components when
        /// disposing explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.kuerzel = null;
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReweVorlagenTxtEditorForm));
            this.startContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeReportStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.saveReportStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl = new TabControlWithoutTabs();
            this.startPage = new System.Windows.Forms.TabPage();
            this.panel1 = new Vallalia.Common.Controls.VisualStylePanel();
            this.startFileBn = new System.Windows.Forms.Button();
            this.startGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.startNewBn = new System.Windows.Forms.Button();
            this.startBeendenBn = new System.Windows.Forms.Button();
            this.startLoadBn = new System.Windows.Forms.Button();
            this.startCopyBn = new System.Windows.Forms.Button();
            this.editorPage = new System.Windows.Forms.TabPage();
            this.editorControl = new Vallalia.Kanzlei.Text20.ReweVorlagenTxtEditorControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.editorSpeichernBn = new System.Windows.Forms.Button();
            this.editorAbbrechenBn = new System.Windows.Forms.Button();
            this.startContextMenuStrip.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.startPage.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startGrid)).BeginInit();
            this.editorPage.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // startContextMenuStrip
            // 
            this.startContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeReportStripMenu,
            this.saveReportStripMenu});
            this.startContextMenuStrip.Name = "startContextMenuStrip";
            this.startContextMenuStrip.Size = new System.Drawing.Size(167, 48);
            this.startContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.startContextMenuStrip_Opening);
            // 
            // removeReportStripMenu
            // 
            this.removeReportStripMenu.Image = global::Vallalia.Kanzlei.Properties.Resources.DeleteHS;
            this.removeReportStripMenu.Name = "removeReportStripMenu";
            this.removeReportStripMenu.Size = new System.Drawing.Size(166, 22);
            this.removeReportStripMenu.Text = "Löschen";
            this.removeReportStripMenu.Click += new System.EventHandler(this.removeReportStripMenu_Click);
            // 
            // saveReportStripMenu
            // 
            this.saveReportStripMenu.Image = global::Vallalia.Kanzlei.Properties.Resources.saveHS;
            this.saveReportStripMenu.Name = "saveReportStripMenu";
            this.saveReportStripMenu.Size = new System.Drawing.Size(166, 22);
            this.saveReportStripMenu.Text = "Speichern unter...";
            this.saveReportStripMenu.Click += new System.EventHandler(this.saveReportStripMenu_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.startPage);
            this.tabControl.Controls.Add(this.editorPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(654, 562);
            this.tabControl.TabIndex = 1;
            // 
            // startPage
            // 
            this.startPage.Controls.Add(this.panel1);
            this.startPage.Location = new System.Drawing.Point(4, 22);
            this.startPage.Name = "startPage";
            this.startPage.Size = new System.Drawing.Size(646, 536);
            this.startPage.TabIndex = 0;
            this.startPage.Text = "[Start]";
            this.startPage.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.startFileBn);
            this.panel1.Controls.Add(this.startGrid);
            this.panel1.Controls.Add(this.startNewBn);
            this.panel1.Controls.Add(this.startBeendenBn);
            this.panel1.Controls.Add(this.startLoadBn);
            this.panel1.Controls.Add(this.startCopyBn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(646, 536);
            this.panel1.TabIndex = 1;
            // 
            // startFileBn
            // 
            this.startFileBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.startFileBn.Image = global::Vallalia.Kanzlei.Properties.Resources.Open;
            this.startFileBn.Location = new System.Drawing.Point(352, 503);
            this.startFileBn.Name = "startFileBn";
            this.startFileBn.Size = new System.Drawing.Size(139, 25);
            this.startFileBn.TabIndex = 6;
            this.startFileBn.Text = "Datei importieren";
            this.startFileBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.startFileBn.UseVisualStyleBackColor = true;
            this.startFileBn.Click += new System.EventHandler(this.startFileBn_Click);
            // 
            // startGrid
            // 
            this.startGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.startGrid.AllowEditing = false;
            this.startGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.startGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.startGrid.AutoGenerateColumns = false;
            this.startGrid.AutoResize = false;
            this.startGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.startGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Name:\"Bezeichnung\";Caption:\"Bezeichnung\";Style:\"TextAlign" +
    ":LeftCenter;\";StyleFixed:\"TextAlign:LeftCenter;\";}\t";
            this.startGrid.ContextMenuStrip = this.startContextMenuStrip;
            this.startGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.startGrid.ExtendLastCol = true;
            this.startGrid.Location = new System.Drawing.Point(8, 4);
            this.startGrid.Name = "startGrid";
            this.startGrid.ReselectWithRightMouse = true;
            this.startGrid.Rows.Count = 1;
            this.startGrid.Rows.DefaultSize = 17;
            this.startGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.startGrid.Size = new System.Drawing.Size(630, 493);
            this.startGrid.StyleInfo = resources.GetString("startGrid.StyleInfo");
            this.startGrid.TabIndex = 5;
            this.startGrid.DoubleClick += new System.EventHandler(this.startLoadBn_Click);
            // 
            // startNewBn
            // 
            this.startNewBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.startNewBn.Image = ((System.Drawing.Image)(resources.GetObject("startNewBn.Image")));
            this.startNewBn.Location = new System.Drawing.Point(8, 503);
            this.startNewBn.Name = "startNewBn";
            this.startNewBn.Size = new System.Drawing.Size(100, 25);
            this.startNewBn.TabIndex = 2;
            this.startNewBn.Text = "Neu";
            this.startNewBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.startNewBn.UseVisualStyleBackColor = true;
            this.startNewBn.Click += new System.EventHandler(this.startNewBn_Click);
            // 
            // startBeendenBn
            // 
            this.startBeendenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.startBeendenBn.Location = new System.Drawing.Point(538, 503);
            this.startBeendenBn.Name = "startBeendenBn";
            this.startBeendenBn.Size = new System.Drawing.Size(100, 25);
            this.startBeendenBn.TabIndex = 4;
            this.startBeendenBn.Text = "Beenden";
            this.startBeendenBn.UseVisualStyleBackColor = true;
            this.startBeendenBn.Click += new System.EventHandler(this.startBeendenBn_Click);
            // 
            // startLoadBn
            // 
            this.startLoadBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.startLoadBn.Image = global::Vallalia.Kanzlei.Properties.Resources.Open;
            this.startLoadBn.Location = new System.Drawing.Point(220, 503);
            this.startLoadBn.Name = "startLoadBn";
            this.startLoadBn.Size = new System.Drawing.Size(100, 25);
            this.startLoadBn.TabIndex = 3;
            this.startLoadBn.Text = "Bearbeiten";
            this.startLoadBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.startLoadBn.UseVisualStyleBackColor = true;
            this.startLoadBn.Click += new System.EventHandler(this.startLoadBn_Click);
            // 
            // startCopyBn
            // 
            this.startCopyBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.startCopyBn.Image = global::Vallalia.Kanzlei.Properties.Resources.NewDocument;
            this.startCopyBn.Location = new System.Drawing.Point(114, 503);
            this.startCopyBn.Name = "startCopyBn";
            this.startCopyBn.Size = new System.Drawing.Size(100, 25);
            this.startCopyBn.TabIndex = 2;
            this.startCopyBn.Text = "Kopieren";
            this.startCopyBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.startCopyBn.UseVisualStyleBackColor = true;
            this.startCopyBn.Click += new System.EventHandler(this.startCopyBn_Click);
            // 
            // editorPage
            // 
            this.editorPage.Controls.Add(this.editorControl);
            this.editorPage.Controls.Add(this.panel2);
            this.editorPage.Location = new System.Drawing.Point(4, 22);
            this.editorPage.Name = "editorPage";
            this.editorPage.Size = new System.Drawing.Size(646, 536);
            this.editorPage.TabIndex = 1;
            this.editorPage.Text = "[Editor]";
            this.editorPage.UseVisualStyleBackColor = true;
            // 
            // editorControl
            // 
            this.editorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editorControl.Location = new System.Drawing.Point(0, 0);
            this.editorControl.Name = "editorControl";
            this.editorControl.Size = new System.Drawing.Size(646, 497);
            this.editorControl.TabIndex = 2;
            this.editorControl.BeforBausteinEditableShowed += new System.EventHandler<Vallalia.Kanzlei.Text.BeforeBausteinEditableBaseShowedEventArgs>(this.editorControl_BeforBausteinEditableShowed);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.editorSpeichernBn);
            this.panel2.Controls.Add(this.editorAbbrechenBn);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 497);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(646, 39);
            this.panel2.TabIndex = 1;
            // 
            // editorSpeichernBn
            // 
            this.editorSpeichernBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.editorSpeichernBn.Location = new System.Drawing.Point(432, 6);
            this.editorSpeichernBn.Name = "editorSpeichernBn";
            this.editorSpeichernBn.Size = new System.Drawing.Size(100, 25);
            this.editorSpeichernBn.TabIndex = 7;
            this.editorSpeichernBn.Text = "Speichern";
            this.editorSpeichernBn.UseVisualStyleBackColor = true;
            this.editorSpeichernBn.Click += new System.EventHandler(this.editorSpeichernBn_Click);
            // 
            // editorAbbrechenBn
            // 
            this.editorAbbrechenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.editorAbbrechenBn.Location = new System.Drawing.Point(538, 6);
            this.editorAbbrechenBn.Name = "editorAbbrechenBn";
            this.editorAbbrechenBn.Size = new System.Drawing.Size(100, 25);
            this.editorAbbrechenBn.TabIndex = 5;
            this.editorAbbrechenBn.Text = "Abbrechen";
            this.editorAbbrechenBn.UseVisualStyleBackColor = true;
            this.editorAbbrechenBn.Click += new System.EventHandler(this.editorAbbrechenBn_Click);
            // 
            // ReweVorlagenTxtEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(654, 562);
            this.Controls.Add(this.tabControl);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(670, 600);
            this.Name = "ReweVorlagenTxtEditorForm";
            this.ShowIcon = false;
            this.Text = "Vorlagen einrichten";
            this.startContextMenuStrip.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.startPage.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.startGrid)).EndInit();
            this.editorPage.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
