/*
 * Shows the comparison of one PackageGliederung in tabs: a grid of general settings
 * (PropertyGliederung rows with old and new values), the positions tab handled by
 * AbgleichGliederungPositionenControl, and an optional tab with a saved PDF protocol. Display and
 * DisplayEmpty decide which tab pages exist and set currentPackage, then DisplayPackage refills
 * the grid list and the child control from it. Most view state (only changes, expert mode,
 * read-only, selections) lives in the child control: the properties here forward to it, and its
 * change events make this control rebuild and set the matching button bold. While the modeless
 * diff form is open, every selection or tab change pushes the currently selected property to it.
 * Protocol PDFs are cached per saved id as temp files until ClearTempProtokollFiles, which Dispose
 * also calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DrariRia.Update.Abgleich.Objects;
using C1.Win.C1FlexGrid;
using System.Linq;
using Vallalia;
using Vallalia.Common;
using Vallalia.DALC;
using DrariRia.Update.Properties;
using Vallalia.Rechnungswesen.Xbrl;
using vallalia.RechnungswesenLib;
using Vallalia.Kanzlei;
using System.IO;
using System.Drawing;
using Vallalia.IO;
using Vallalia.Rechnungswesen;
using Vallalia.ComponentModel;

namespace DrariRia.Update.Abgleich
{
    internal partial class AbgleichGliederungControl : UserControl
    {
        #region Fields
        /// <summary>
        /// Null means the empty state; only Display and DisplayEmpty assign it, and DisplayPackage
        /// and DisplayProtokoll read it.
        /// </summary>
        Objects.PackageGliederung currentPackage;
        /// <summary>
        /// Data source of gliedPropGrid; it is filled by copying currentPackage.Properties, so
        /// changing the package's list later does not show up until DisplayPackage runs again.
        /// </summary>
        readonly Vallalia.ComponentModel.BindingListView<PropertyGliederung> gliederungProperties;
        /// <summary>
        /// Grid row style for properties whose old and new values differ; applied in
        /// gliedPropGrid_AfterDataRefresh.
        /// </summary>
        readonly CellStyle styleDifferent;
        readonly Column colValueOldSimpleDisplay;
        readonly Column colValueNewSimpleDisplay;
        /// <summary>
        /// Maps a saved protocol id to its temp PDF path; an empty string records a failed load and
        /// is retried on the next request.
        /// </summary>
        readonly Dictionary<long, string> tempProtokollFiles;
        /// <summary>
        /// Null or disposed both mean the diff form is closed, so every check tests both.
        /// </summary>
        AbgleichGliederungPropertyDiffForm propertyDiffForm;
        #endregion Fields

        #region Event
        /// <summary>
        /// Raised again from the child control's event of the same name; this control does no
        /// adjusting itself.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn die Gliederung 7 und 8 stellige Positionsnummern beinhaltet und diese Gliederung bereinigt werden soll")]
        public event EventHandler Adjust7Und8StelligeNummern;
        #endregion Event

        #region Constructors
        /// <summary>
        /// Erstellt die Standardinstanz
        /// </summary>
        public AbgleichGliederungControl()
        {
            // Must run first: the grid columns and styles read below exist only after the
            // ColumnInfo resource has been loaded into the grid.
            this.InitializeComponent();
            this.tempProtokollFiles = new Dictionary<long, string>();

            // Looked up by name, so these names must match the columns defined in the ColumnInfo
            // resource; Display later sets their captions.
            this.colValueOldSimpleDisplay = this.gliedPropGrid.Cols["ValueOldSimpleDisplay"];
            this.colValueNewSimpleDisplay = this.gliedPropGrid.Cols["ValueNewSimpleDisplay"];

            int colIdxeValueOldSimpleDisplay = this.colValueOldSimpleDisplay.Index;
            int colIdxValueNewSimpleDisplay = this.colValueNewSimpleDisplay.Index;

            // The new style starts as a copy of Normal; clearing the Font flag leaves the font
            // undefined in this style, so highlighted rows keep the grid's font and only the text
            // color turns blue.
            this.styleDifferent = this.gliedPropGrid.Styles.Add("PropStyleDifferent", this.gliedPropGrid.Styles.Normal);
            this.styleDifferent.DefinedElements &= ~StyleElementFlags.Font;
            this.styleDifferent.ForeColor = Color.Blue;

            //Ich verwende hier keinen direkten Binding zur Datenquelle, da der Indizierte Default-Zugriff über String bei LINQ Probleme bereitet
            this.gliederungProperties = new Vallalia.ComponentModel.BindingListView<PropertyGliederung>();
            // Bound once here; DisplayPackage only changes the list's contents, never the binding.
            this.gliedPropGrid.DataSource = this.gliederungProperties;

            this.BackColor = VallaliaColorTable.StammBackColor;
            // Tab pages get the same back color so the control looks uniform.
            foreach (TabPage page in this.tabControl.TabPages)
            {
                page.BackColor = this.BackColor;
            }
        }
        #endregion Constructors

        #region Properties
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal PackageGliederung CurrentPackage
        {
            get
            {
                return this.currentPackage;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Rechtsform SelectedRechtsform
        {
            get
            {
                // The value is kept only by the child control; this control stores no copy.
                return this.abgleichGliederungPositionenControl.SelectedRechtsform;
            }
            set
            {
                this.abgleichGliederungPositionenControl.SelectedRechtsform = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal XBRLBranche SelectedBranche
        {
            get
            {
                return this.abgleichGliederungPositionenControl.SelectedBranche;
            }
            set
            {
                this.abgleichGliederungPositionenControl.SelectedBranche = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Nullable<EBilanzVersionen> SelectedDoppeltePruefVersion
        {
            get
            {
                return this.abgleichGliederungPositionenControl.SelectedDoppeltePruefVersion;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal XbrlPrograms SelectedDoppeltePruefProgram
        {
            get
            {
                return this.abgleichGliederungPositionenControl.SelectedDoppeltePruefProgram;
            }
        }

        /// <summary>
        /// Liefert oder setzt den Kontenplan um erlaubte Kontonummern ausfindig zu machen.
        /// Der Kontenplan ist beim Abgleich von ZA-Gliederungen von WIGES erforderlich.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Kontenplan SelectedKontenplan
        {
            get
            {
                return this.abgleichGliederungPositionenControl.SelectedKontenplan;
            }
            set
            {
                this.abgleichGliederungPositionenControl.SelectedKontenplan = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        PropertyGliederung SelectedGliederungProperty
        {
            get
            {
                // Row is negative when nothing is selected.
                if (this.gliedPropGrid.Row < 0)
                    return null;
                // The as-cast yields null for rows without a PropertyGliederung behind them.
                return this.gliedPropGrid.Rows[this.gliedPropGrid.Row].DataSource as PropertyGliederung;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShowPropertiesAll
        {
            get
            {
                // Expert mode: when false, DisplayPackage drops properties the package marks as
                // hidden. The rebuild happens in the handler for the child's
                // ShowPropertiesAllChanged event, not in this setter.
                return this.abgleichGliederungPositionenControl.ShowPropertiesAll;
            }
            set
            {
                this.abgleichGliederungPositionenControl.ShowPropertiesAll = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShowOnlyChanged
        {
            get
            {
                return this.abgleichGliederungPositionenControl.ShowOnlyChanged;
            }
            set
            {
                this.abgleichGliederungPositionenControl.ShowOnlyChanged = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ReadOnly
        {
            get
            {
                // Grid editing follows this value through the child's ReadOnlyChanged event,
                // handled below.
                return this.abgleichGliederungPositionenControl.ReadOnly;
            }
            set
            {
                this.abgleichGliederungPositionenControl.ReadOnly = value;
            }
        }
        #endregion Properties

        #region Methods
        public void Init(string laufwerk, ManagerPool mp, Mandant mandant)
        {
            // laufwerk and mp are checked here; mandant is passed on to the child control without
            // a check.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (mp == null)
                throw new ArgumentNullException("mp");

            // Resets the view before the child control is initialised, so no earlier package stays
            // visible.
            this.DisplayEmpty();
            this.abgleichGliederungPositionenControl.Init(mp, mandant);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // The base call runs first so this.Font already holds the new font when the styled
            // controls are rebuilt from it.
            base.OnFontChanged(e);

            // Da der Font vererbt wird, aber einige Controls ihre eigene Font-Zuweisung (Font=Microsoft Sans Serif, 8.25pt)
            // im Designer enthalten, wird der Font bei allen Controls neu gesetzt um einheitlich wirke.
            // Berücksichtigt werden dabei nur Font-Eigenschaften, bei denen ein Style (Bold, Italic) gesetzt ist.
            foreach (Control ctrl in GetFlatControls(this))
            {
                if (ctrl.Font == null || ctrl.Font.Style == FontStyle.Regular)
                    continue;

                // Keeps the control's own style on the new font; e.g. a bold button gets the new
                // family and size but stays bold.
                ctrl.Font = new Font(this.Font, ctrl.Font.Style);
            }
        }

        /// <summary>
        /// Walks the control tree depth first, yielding each control before its children, and does
        /// so lazily, one level per nested iterator.
        /// </summary>
        IEnumerable<Control> GetFlatControls(Control startCtrl)
        {
            foreach (Control ctrl in startCtrl.Controls)
            {
                yield return ctrl;

                foreach (var ctrlChild in GetFlatControls(ctrl))
                    yield return ctrlChild;
            }
        }

        public void DisplayEmpty()
        {
            // Pages are added and removed with layout suspended so the tab control lays out once
            // at ResumeLayout.
            this.tabControl.SuspendLayout();

            if (!this.tabControl.TabPages.Contains(this.emptyPage))
                this.tabControl.TabPages.Add(this.emptyPage);

            if (this.tabControl.TabPages.Contains(this.positionenPage))
                this.tabControl.TabPages.Remove(this.positionenPage);

            if (this.tabControl.TabPages.Contains(this.allgemeinPage))
                this.tabControl.TabPages.Remove(this.allgemeinPage);

            if (this.tabControl.TabPages.Contains(this.protokollPage))
                this.tabControl.TabPages.Remove(this.protokollPage);

            this.tabControl.ResumeLayout();

            // Must be cleared before DisplayPackage, which then only empties the grid and the
            // child control.
            this.currentPackage = null;
            this.DisplayPackage();
            // An id of 0 makes DisplayProtokoll remove the protocol page and clear the preview.
            this.DisplayProtokoll(0);
            // Without a package nothing may be edited.
            this.ReadOnly = true;
        }

        public void Display(PackageGliederung package)
        {
            if (package == null)
                throw new ArgumentNullException("package");

            this.tabControl.SuspendLayout();

            if (!this.tabControl.TabPages.Contains(this.positionenPage))
                this.tabControl.TabPages.Add(this.positionenPage);

            if (!this.tabControl.TabPages.Contains(this.allgemeinPage))
                this.tabControl.TabPages.Add(this.allgemeinPage);

            if (this.tabControl.TabPages.Contains(this.emptyPage))
                this.tabControl.TabPages.Remove(this.emptyPage);

            // Each Display removes the protocol page; a caller that wants a protocol shown calls
            // DisplayProtokoll afterwards, which needs currentPackage to be set.
            if (this.tabControl.TabPages.Contains(this.protokollPage))
                this.tabControl.TabPages.Remove(this.protokollPage);

            this.tabControl.ResumeLayout();

            this.currentPackage = package;

            string oldCaption;
            string newCaption;
            // The captions depend on the package, so they are set again on every Display before
            // the grid is filled.
            AbgleichGliederungManagement.GetPropertyDifferenceTexte(this.currentPackage, true, out oldCaption, out newCaption);
            this.colValueOldSimpleDisplay.Caption = oldCaption;
            this.colValueNewSimpleDisplay.Caption = newCaption;

            this.DisplayPackage();
            // Editing is blocked when the properties are already assigned or the package contains
            // 7- or 8-digit position numbers.
            this.ReadOnly = package.IsAssignedProperties || package.Has7Und8StelligeNummern;
        }

        internal void DisplayProtokoll(long savedPdfProtokollId)
        {
            // An id of zero or less, or no package, removes the protocol page if it is there;
            // nothing is loaded.
            if (savedPdfProtokollId <= 0 || this.currentPackage == null)
            {
                if (this.tabControl.TabPages.Contains(this.protokollPage))
                {
                    this.protokollPreview.Clear("Kein Protokoll");
                    this.tabControl.TabPages.Remove(this.protokollPage);
                }
                return;
            }

            if (!this.tabControl.TabPages.Contains(this.protokollPage))
                this.tabControl.TabPages.Add(this.protokollPage);

            // The protocol tab is selected at once and shows a loading text until the PDF is
            // ready.
            this.tabControl.SelectedTab = this.protokollPage;
            this.protokollPreview.Clear("Protokoll wird geladen...");

            string tempProtokollFilePdf;
            // containsKey decides below between overwriting and adding, since Add on an existing
            // key would throw.
            bool containsKey = this.tempProtokollFiles.TryGetValue(savedPdfProtokollId, out tempProtokollFilePdf);
            // Reloads when there is no entry, when an earlier load failed (empty string) or when
            // the temp file is gone. Example: id 5 asked first loads and caches the file; asked
            // again while the file exists it is reused; after the file was deleted it is loaded
            // again and the entry overwritten.
            if (String.IsNullOrEmpty(tempProtokollFilePdf) || !System.IO.File.Exists(tempProtokollFilePdf))
            {
                try
                {
                    using (var dokMgr = new DokumentManager(this.currentPackage.Laufwerk))
                        tempProtokollFilePdf = dokMgr.SaveToTempFile(savedPdfProtokollId);                        
                }
                catch (Exception ex)
                {
                    // The error is shown to the user and an empty path is cached, so the preview
                    // below reports the failure instead of throwing.
                    ExceptionHandler.Show(this, ex);
                    tempProtokollFilePdf = string.Empty;
                }

                if(containsKey)
                {
                    this.tempProtokollFiles[savedPdfProtokollId] = tempProtokollFilePdf;
                }
                else
                {
                    this.tempProtokollFiles.Add(savedPdfProtokollId, tempProtokollFilePdf);
                }
            }

            // Covers both a failed load now and one recorded earlier.
            if (String.IsNullOrEmpty(tempProtokollFilePdf))
            {
                this.protokollPreview.Clear("Protokoll konnte nicht geladen werden.");
                return;
            }

            this.protokollPreview.ShowPreview(tempProtokollFilePdf);
        }

        void DisplayPackage()
        {
            // The grid list and the child control are always emptied first, so a null package
            // leaves both empty.
            this.gliederungProperties.Clear();
            this.abgleichGliederungPositionenControl.DisplayEmpty();

            if (this.currentPackage != null)
            {
                bool raiseListChangedEvents = this.gliederungProperties.RaiseListChangedEvents;
                // List notifications are switched off during the bulk add and remove; the earlier
                // setting is saved so it can be restored as it was.
                this.gliederungProperties.RaiseListChangedEvents = false;

                try
                {
                    this.gliederungProperties.AddRange(this.currentPackage.Properties);

                    if (!ShowPropertiesAll)
                    {
                        // bestimmte Einstellungen ausblenden (im Zweifelsfall sind sie nicht Konfliktrelevant)
                        this.gliederungProperties.RemoveAll(x => this.currentPackage.HideProperty(x.Property));
                    }
                }
                finally
                {
                    // Runs in finally so notifications are restored even if AddRange or
                    // HideProperty throws; the grid is refreshed once, and only if notifications
                    // were on before.
                    this.gliederungProperties.RaiseListChangedEvents = raiseListChangedEvents;
                    if (this.gliederungProperties.RaiseListChangedEvents)
                    {
                        this.gliederungProperties.ResetBindings();
                    }
                }

                // The child control gets the package only after the settings list is complete.
                this.abgleichGliederungPositionenControl.Display(this.currentPackage);
            }

            // Rows are resized after each refill, and the diff form, if open, is pointed at
            // whatever is selected now.
            this.gliedPropGrid.AutoSizeRows();
            this.ShowFormPropertyDiffCurrentProperty(true);
        }

        #region Event-Handler
        void propertyDiffBn_Click(object sender, EventArgs e)
        {
            // The button toggles: an open form is closed, otherwise a new one is opened for the
            // current selection.
            if (this.propertyDiffForm != null && !this.propertyDiffForm.IsDisposed)
            {
                this.CloseFormPropertyDiff();
                return;
            }
            this.ShowFormPropertyDiffCurrentProperty(false);
        }

        void onlyChangedPropsBn_Click(object sender, EventArgs e)
        {
            // Only flips the value in the child control; rebuild and button style follow in
            // abgleichGliederungPositionenControl_ShowOnlyChangedChanged.
            this.ShowOnlyChanged = !this.ShowOnlyChanged;
        }

        void expertModusBn_Click(object sender, EventArgs e)
        {
            this.ShowPropertiesAll = !this.ShowPropertiesAll;
        }
        #endregion Event-Handler
        #region TempProtokollFiles
        internal void ClearTempProtokollFiles()
        {
            // The preview is cleared before its files are deleted, so it no longer shows a file
            // that is about to be removed.
            this.protokollPreview.Clear("Kein Protokoll");

            foreach (string tempProtokollFilePdf in this.tempProtokollFiles.Values)
            {
                // Entries holding an empty path from a failed load are passed on as well.
                Vallalia.IO.Path.TryDeleteFile(tempProtokollFilePdf);
            }
            this.tempProtokollFiles.Clear();
        }
        #endregion TempProtokollFiles

        #region FormPropertyDiff
        /// <summary>
        /// The property comes from the active tab; on the empty or protocol tab it stays null, and
        /// that null is still passed on to the form.
        /// </summary>
        void ShowFormPropertyDiffCurrentProperty(bool onlyIfVisible)
        {
            PropertyGliederungBase property = null;
            if (this.tabControl.SelectedTab == this.allgemeinPage)
            {
                property = this.SelectedGliederungProperty;
            }
            else if (this.tabControl.SelectedTab == this.positionenPage)
            {
                property = this.abgleichGliederungPositionenControl.SelectedProperty;
            }
            this.ShowFormPropertyDiff(property, onlyIfVisible);
        }

        void CloseFormPropertyDiff()
        {
            if (this.propertyDiffForm != null && !this.propertyDiffForm.IsDisposed)
                this.propertyDiffForm.Close();
        }

        void ShowFormPropertyDiff(PropertyGliederungBase property, bool onlyIfVisible)
        {
            // With onlyIfVisible true, only an open form is updated; no new form is created.
            if (onlyIfVisible && (this.propertyDiffForm == null || this.propertyDiffForm.IsDisposed))
                return;

            if (this.propertyDiffForm == null || this.propertyDiffForm.IsDisposed)
            {
                this.propertyDiffForm = new AbgleichGliederungPropertyDiffForm();
                this.propertyDiffForm.FormClosed += this.propertyDiffForm_FormClosed;
                this.propertyDiffForm.JumpToPosition += this.propertyDiffForm_JumpToPosition;
                // The form is shown modeless with this control as owner; the button stays bold
                // until propertyDiffForm_FormClosed resets it.
                this.propertyDiffForm.Show(this);
                this.propertyDiffBn.Font = new Font(this.propertyDiffBn.Font, FontStyle.Bold);
            }
            
            // Set on every call so the form follows the current expert mode.
            this.propertyDiffForm.ShowAllKonten = this.ShowPropertiesAll;
            this.propertyDiffForm.Display(property);
        }

        void propertyDiffForm_JumpToPosition(object sender, JumpToPositionEventArgs e)
        {
            // A jump without a position is ignored.
            if (e.Position != null)
                this.abgleichGliederungPositionenControl.JumpToPosition(e.Position);
        }

        void propertyDiffForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The form can close after this control has been disposed; the button is then left
            // untouched.
            if (this.IsDisposed)
                return;

            this.propertyDiffBn.Font = new Font(this.propertyDiffBn.Font, FontStyle.Regular);
        }
        #endregion FormPropertyDiff
        #endregion Methods

        #region Ereignisse
        private void abgleichGliederungPositionenControl_ShowOnlyChangedChanged(object sender, EventArgs e)
        {
            // Rebuilds first so the button's bold state matches the list now shown.
            this.DisplayPackage();

            if (this.ShowOnlyChanged)
            {
                this.onlyChangedPropsBn.Font = new Font(this.onlyChangedPropsBn.Font, FontStyle.Bold);
            }
            else
            {
                this.onlyChangedPropsBn.Font = new Font(this.onlyChangedPropsBn.Font, FontStyle.Regular);
            }
        }

        private void abgleichGliederungPositionenControl_ShowPropertiesAllChanged(object sender, EventArgs e)
        {
            // The rebuild can hide or show properties, so the diff form is refreshed for the
            // current selection right after.
            this.DisplayPackage();
            this.ShowFormPropertyDiffCurrentProperty(true);
            if (this.ShowPropertiesAll)
            {
                this.expertModusBn.Font = new Font(this.expertModusBn.Font, FontStyle.Bold);
            }
            else
            {
                this.expertModusBn.Font = new Font(this.expertModusBn.Font, FontStyle.Regular);
            }
        }

        private void abgleichGliederungPositionenControl_SelectionChanged(object sender, EventArgs e)
        {
            this.ShowFormPropertyDiffCurrentProperty(true);
        }

        private void abgleichGliederungPositionenControl_Adjust7Und8StelligeNummern(object sender, EventArgs e)
        {
            this.OnAdjust7Und8StelligeNummern(EventArgs.Empty);
        }

        private void abgleichGliederungPositionenControl_ReadOnlyChanged(object sender, EventArgs e)
        {
            // The settings grid is editable exactly when the child control is not read-only.
            this.gliedPropGrid.AllowEditing = !this.ReadOnly;
        }

        private void gliedPropGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            this.ShowFormPropertyDiffCurrentProperty(true);
        }

        private void gliedPropGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            // Guards against a refresh arriving before the constructor has created the style, e.g.
            // while InitializeComponent sets up the grid.
            if (this.styleDifferent == null)
                return;

            // Rows are colored only on a Reset, which is when the grid has rebuilt all rows.
            if (e.ListChangedType == ListChangedType.Reset)
            {
                foreach (Row row in this.gliedPropGrid.Rows)
                {
                    PropertyGliederung propGliederung = row.DataSource as PropertyGliederung;
                    if (propGliederung != null && propGliederung.HasDifferentValues)
                    {
                        // Only differing rows get a style assigned here; other rows are not
                        // touched.
                        row.Style = this.styleDifferent;
                    }
                }
            }
        }

        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            this.ShowFormPropertyDiffCurrentProperty(true);
        }

        protected virtual void OnAdjust7Und8StelligeNummern(EventArgs e)
        {
            // Raised only if a handler is attached.
            if (this.Adjust7Und8StelligeNummern != null)
                this.Adjust7Und8StelligeNummern(this, e);
        }
        #endregion Ereignisse

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Order matters: the diff form is closed, then DisplayEmpty clears data and
                // removes the protocol page, then the temp PDFs are deleted, all before the
                // components are disposed.
                this.CloseFormPropertyDiff();
                this.DisplayEmpty();
                this.ClearTempProtokollFiles();
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion IDisposable Support
    }
}
