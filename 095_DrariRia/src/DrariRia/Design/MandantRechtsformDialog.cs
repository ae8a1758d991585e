/*
 * Edits a working copy of a Mandant's MandantRechtsform periods and writes it back only on
 * confirmation. OnShown loads the periods through a ManagerPool, clones each into rechtsformList
 * and wraps the non-deleted ones in RechtsformItem objects. Those objects fill bindingList, which
 * feeds the grid and, through rechtsformBindingSource, the edit controls wired up in
 * CreateBindings. Adding and removing change rechtsformList and bindingList together. okBn_Click
 * checks the copy and, if it passes, replaces the Mandant's Rechtsformen with it. Closing by any
 * other path never reaches that replacement.
 */
using Vallalia;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace DrariRia.Design
{
    /// <summary>
    /// Zeigt den Dialog zum Ändern der Mandantenrechtsform.
    /// </summary>
    partial class MandantRechtsformDialog : Form
    {
        /// <summary>
        /// Drive passed to ManagerPool, MandantenManager.GetMandant and the takeover form.
        /// </summary>
        private readonly string laufwerk;
        private readonly Mandant mandant;
        /// <summary>
        /// Working copies of all periods, including entries flagged Geloescht and newly added ones.
        /// It is null until OnShown runs and becomes the Mandant's list on OK.
        /// </summary>
        private List<MandantRechtsform> rechtsformList;
        /// <summary>
        /// Holds only the non-deleted entries as RechtsformItem wrappers, sorted newest GueltigAb
        /// first; it is the grid's data source.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<RechtsformItem> bindingList;
        /// <summary>
        /// Rechtsform choices for rechtsFormCb, filtered by Mandant type and sorted by Bezeichnung
        /// in OnShown.
        /// </summary>
        private List<Rechtsform> rechtsformSelection;
        /// <summary>
        /// Index of the GueltigAb grid column, cached for rechtsformGrid_OwnerDrawCell.
        /// </summary>
        private readonly int colDatumAb;
        private readonly Dictionary<long, string> files;
        /// <summary>
        /// Starts with NullBranche so a period can be set to a neutral entry, followed by all
        /// entries from GetXbrlBranchen.
        /// </summary>
        private readonly List<Vallalia.Rechnungswesen.Xbrl.XBRLBranche> branchenList; 

        /// <summary>
        /// Old number from the MandImport record, kept only if a Mandant with that number exists on
        /// laufwerk; 0 disables the takeover button.
        /// </summary>
        private int oldMdNr = 0;

        private System.ComponentModel.IContainer components;
        private Vallalia.Common.Controls.ToolStripEx rechtsformToolStripEx;
        private System.Windows.Forms.ToolStripButton rechtsformAddStripBn;
        private System.Windows.Forms.ToolStripButton rechtsformRemoveStripBn;
        private Vallalia.Common.Controls.ProfessionalFlexGrid rechtsformGrid;
        private DrariRia.Controls.Edit.EditBaseControl rechtsformEditBaseControl;
        private System.Windows.Forms.Label wjBeginnLb;
        private System.Windows.Forms.TextBox rechtsformBeginnTxt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox rechtsFormCb;
        private System.Windows.Forms.Button okBn;
        private System.Windows.Forms.Button cancelBn;
        private System.Windows.Forms.BindingSource rechtsformBindingSource;
        private System.Windows.Forms.OpenFileDialog docOFD;
        private System.Windows.Forms.TextBox datumDerEintragungTxt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox registergerichtTxt;
        private System.Windows.Forms.Label registergerichtLb;
        private System.Windows.Forms.TextBox registernummerTxt;
        private System.Windows.Forms.Label registerNrLb;
        private System.Windows.Forms.ComboBox registerartCb;
        private System.Windows.Forms.Label registerArtLb;
        private System.Windows.Forms.Button solmerexGewstUebernahmeBn;
        private ComboBox xbrlBrancheComboBox;
        private Label brancheLabel;
        private ComboBox zuordnungZurEinkunftsartComboBox;
        private Label label3;

        /// <summary>
        /// Hauptkonstruktor.
        /// </summary>
        /// <param name="laufwerk">Laufwerk.</param>
        /// <param name="md">Das zu bearbeitende Mandant.</param>
        public MandantRechtsformDialog(string laufwerk, Mandant md)
        {
            // Must run first: the column lookup below relies on ColumnInfo, which
            // InitializeComponent loads from the resources.
            InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.laufwerk = laufwerk;
            this.mandant = md;
            // Throws if the resource column layout has no column named GueltigAb.
            this.colDatumAb = rechtsformGrid.Cols["GueltigAb"].Index;

            // Runs before any data exists, so the bindings resolve property names against the
            // RechtsformItem type rather than a list.
            this.CreateBindings();
            this.registerartCb.DataSource = Enum.GetValues(typeof(Registerart));
            this.bindingList = new Vallalia.ComponentModel.BindingListView<RechtsformItem>();
            this.files = new Dictionary<long, string>();
            this.branchenList = new List<Vallalia.Rechnungswesen.Xbrl.XBRLBranche>();
            this.branchenList.Add( Vallalia.Rechnungswesen.Xbrl.XBRLBranche.NullBranche);
            this.branchenList.AddRange( Vallalia.Rechnungswesen.Xbrl.XBRLBranche.GetXbrlBranchen().Values);

            // Fixed set and order of the five selectable values; any other enum value cannot be
            // chosen in the combo.
            this.zuordnungZurEinkunftsartComboBox.DataSource = new List<ZuordnungZurEinkunftsart>() { ZuordnungZurEinkunftsart.Steuerart_Bestimmen, ZuordnungZurEinkunftsart.Einkunftsart_Bestimmen,
                ZuordnungZurEinkunftsart.Vermietung_Verpachtung, ZuordnungZurEinkunftsart.Keine_Zuordnung, ZuordnungZurEinkunftsart.EinkuenfteAusLandUndForstwirtschaft };

        }

        /// <summary>
        /// Returns the dialog's own dictionary instance, so callers see later changes to it.
        /// </summary>
        internal Dictionary<long, string> EditedDocuments
        {
            get
            {
                    return this.files;
            }
        }

        /// <summary>
        /// Für Datenübergabe an das Übernahmeformular.
        /// </summary>
        public MandantRechtsform SelectedMandantRechtsform
        {
            // Grid row 0 is the header row, so only rows above 0 can hold an item. Returns null
            // when no data row is selected or the row is not bound to a RechtsformItem.
            get
            {
            if (this.rechtsformGrid.Row > 0)
                {
                    RechtsformItem ri = this.rechtsformGrid.Rows[this.rechtsformGrid.Row].DataSource as RechtsformItem;
                    if (ri != null)
                        return ri.MandantRechtsform;
            }
            return null;
            }
        }

        /// <summary>
        /// Data is loaded here, after the form is visible, so a failure can be reported over the
        /// dialog before it closes.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                // ValueMember Nummer makes SelectedValue the branch number, which the binding
                // writes into the string XbrlBranche.
                this.xbrlBrancheComboBox.DataSource = this.branchenList;
                this.xbrlBrancheComboBox.ValueMember = "Nummer";
                this.xbrlBrancheComboBox.DisplayMember = "Bezeichnung";

                RechtsformItem bindingItem = null;

                using (ManagerPool mp = new ManagerPool(this.laufwerk))
                {
                    // Loads the periods from storage only if the Mandant does not hold them yet.
                    if (!this.mandant.MandantRechtsformLoaded)
                        mp.GetManager<MandantManager>().LoadRechtsform(this.mandant);

                    // The grid edits these clones, so the Mandant's own list changes only when OK
                    // replaces it.
                    this.rechtsformList = new List<MandantRechtsform>();
                    foreach (MandantRechtsform mdrf in this.mandant.Rechtsformen)
                        this.rechtsformList.Add((MandantRechtsform)mdrf.Clone());

                    RechtsformManager rm = mp.GetManager<RechtsformManager>();
                    this.rechtsformSelection = new List<Rechtsform>(rm.LoadRechtsformen().Values);
                    List<Rechtsform> rem = new List<Rechtsform>();
                    foreach (Rechtsform rechtsform in this.rechtsformSelection)
                    {
                        // A Rechtsform is dropped from the choices only if no non-deleted period
                        // of the Mandant already uses it and it does not fit the Mandant's Typ. A
                        // form already in use therefore stays selectable even if it no longer
                        // fits.
                        MandantRechtsform mdrf = this.mandant.Rechtsformen.Find(x => !x.Geloescht && x.Rechtsform.RF == rechtsform.RF);
                        if (mdrf == null)
                        {
                            // Prüfen ob Rechtsform und Mandant zusammenpassen
                            if (!MandantRechtsformManager.IsMandantentypWithRechtsformValid(this.mandant.Typ, rechtsform.RF))
                                rem.Add(rechtsform);
                        }
                    }
                    // Removal happens after the loop because removing from a list during foreach
                    // over it throws.
                    if (rem.Count > 0)
                        this.rechtsformSelection.RemoveAll(x => rem.Contains(x));

                    this.rechtsformSelection.Sort(RechtsformComparer.Bezeichnung);
                    this.rechtsFormCb.DataSource = this.rechtsformSelection;

                    foreach (MandantRechtsform mdrf in this.rechtsformList)
                    {
                        if (mdrf.Geloescht)
                            continue;

                        RechtsformItem mri = new RechtsformItem(mdrf);
                        this.bindingList.Add(mri);
                        
                        // Preselects the period in force today, i.e. the latest GueltigAb not
                        // after today. With periods starting two years ago, one year ago and next
                        // month, the one from a year ago is chosen.
                        if ((mri.GueltigAb <= DateTime.Today))
                        {
                      
                            if (bindingItem == null || bindingItem.GueltigAb < mri.GueltigAb)
                                bindingItem = mri;
                        }
                    }

                    // Sorted descending before IndexOf below, so the position is looked up in the
                    // final order.
                    this.bindingList.Sort((x, y) => (-1 * x.GueltigAb.CompareTo(y.GueltigAb)));

                    this.rechtsformBindingSource.DataSource = this.bindingList;

                    // With no periods there is nothing to edit; rechtsformGrid_AfterSelChange
                    // enables the panel again once a data row is selected.
                    if(this.bindingList.Count<1)
                        this.rechtsformEditBaseControl.Enabled = false;
                   
                    if (bindingItem != null)
                        this.rechtsformBindingSource.Position = this.bindingList.IndexOf(bindingItem);

                    // Enables the takeover button only when an import record exists and its old
                    // number still resolves to a Mandant on laufwerk.
                    MandImport mdImp = mp.GetManager<MandImportManager>().FindMandImport(this.mandant.Id, false);
                    if (mdImp != null)
                    {
                        this.oldMdNr = mdImp.OldNummer;
                        if (Vallalia.Stamm.MandantenManager.GetMandant(laufwerk, (uint)this.oldMdNr) == null)
                            this.oldMdNr = 0;

                        if (this.oldMdNr == 0)
                            this.solmerexGewstUebernahmeBn.Enabled = false;
                    }
                    else
                        this.solmerexGewstUebernahmeBn.Enabled = false;
                }
            }
            catch (Exception x)
            {
                // Any load error is shown and the dialog closes, because the lists may be half
                // filled.
                Vallalia.Common.ExceptionHandler.Show(this, x);
                this.Close();
            }

        }

        /// <summary>
        /// Bindet das Mandanten-Objekt im UI.
        /// </summary>
        private void CreateBindings()
        {
            // Setting the type first lets bindings be created before a real list is assigned.
            this.rechtsformBindingSource.DataSource = typeof(RechtsformItem);
            ((System.ComponentModel.ISupportInitialize)this.rechtsformBindingSource).BeginInit();

            // GueltigAb is written back on validation, that is when the text box loses focus,
            // rather than on each keystroke. The other fields write back on every change.
            this.rechtsformBeginnTxt.DataBindings.Add("Text", this.rechtsformBindingSource, "GueltigAb", true, DataSourceUpdateMode.OnValidation).Format += new ConvertEventHandler(this.bindingDate_Format);
            // The Rechtsform combo binds its Text. bindingRF_Parse then puts the selected
            // Rechtsform object into the current item.
            Binding rfBndg = this.rechtsFormCb.DataBindings.Add("Text", this.rechtsformBindingSource, "Rechtsform", false, DataSourceUpdateMode.OnPropertyChanged);
            this.registerartCb.DataBindings.Add("SelectedItem", this.rechtsformBindingSource, "Register", false, DataSourceUpdateMode.OnPropertyChanged);
            this.registernummerTxt.DataBindings.Add("Text", this.rechtsformBindingSource, "Registernummer", false, DataSourceUpdateMode.OnPropertyChanged);
            this.registergerichtTxt.DataBindings.Add("Text", this.rechtsformBindingSource, "Registergericht", false, DataSourceUpdateMode.OnPropertyChanged);
            this.datumDerEintragungTxt.DataBindings.Add("Text", this.rechtsformBindingSource, "DatumDerEintragung", true, DataSourceUpdateMode.OnPropertyChanged).Format += new ConvertEventHandler(this.bindingDate_Format);
            this.xbrlBrancheComboBox.DataBindings.Add("SelectedValue", this.rechtsformBindingSource, "XbrlBranche", true, DataSourceUpdateMode.OnPropertyChanged);
            this.zuordnungZurEinkunftsartComboBox.DataBindings.Add("SelectedItem", this.rechtsformBindingSource, "ZuordnungZurEinkunftsart", true, DataSourceUpdateMode.OnPropertyChanged);
            rfBndg.Parse +=new ConvertEventHandler(this.bindingRF_Parse);

            ((System.ComponentModel.ISupportInitialize)this.rechtsformBindingSource).EndInit();
        }

        /// <summary>
        /// Shows an empty text box instead of DateTime.MaxValue. The time part is ignored, so
        /// MaxValue.Date at midnight is blanked too.
        /// </summary>
        private void bindingDate_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is DateTime)
            {
                DateTime dt = (DateTime)e.Value;
                if (dt.Date == DateTime.MaxValue.Date)
                {
                    e.Value = null;
                }
            }
        }

        /// <summary>
        /// Reads the Rechtsform object from the combo's SelectedItem instead of parsing the text.
        /// Setting it through RechtsformItem raises PropertyChanged for the grid.
        /// </summary>
        private void bindingRF_Parse(object sender, ConvertEventArgs e)
        {
            Binding bnd = (Binding)sender;
            ComboBox cb = (ComboBox)bnd.Control;
            Rechtsform rf = (Rechtsform)cb.SelectedItem;
            RechtsformItem ri = this.rechtsformBindingSource.Current as RechtsformItem;
            ri.Rechtsform = rf;
        }

        /// <summary>
        /// Blanks the GueltigAb cell when the date equals MinValue or MaxValue. Only the displayed
        /// text changes, not the stored value.
        /// </summary>
        private void rechtsformGrid_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            if (e.Col == this.colDatumAb)
            {
                RechtsformItem ri = this.rechtsformGrid.Rows[e.Row].DataSource as RechtsformItem;
                if (ri != null)
                {
                    if (ri.GueltigAb.Date == DateTime.MinValue.Date ||ri.GueltigAb.Date == DateTime.MaxValue.Date)
                        e.Text  =string.Empty;
                }
            }
        }

        private void rechtsformAddStripBn_Click(object sender, EventArgs e)
        {
            this.AddRechtsform();
        }

        private void rechtsformRemoveStripBn_Click(object sender, EventArgs e)
        {
            this.RemoveRechtsform();
        }

        /// <summary>
        /// Stored periods (Id &gt; 0) stay in rechtsformList flagged Geloescht, so the deletion
        /// reaches the Mandant on OK. Unsaved periods are simply dropped. Either way the item
        /// leaves the grid.
        /// </summary>
        private void RemoveRechtsform()
        {
            RechtsformItem mi = this.rechtsformBindingSource.Current as RechtsformItem;
            if (mi == null)
                return;

            if (mi.MandantRechtsform.Id > 0)
                mi.MandantRechtsform.Geloescht = true;
            else
                this.rechtsformList.Remove(mi.MandantRechtsform);
            this.bindingList.Remove(mi);

            rechtsformGrid.Invalidate();
        }

        /// <summary>
        /// A new period defaults to the first Rechtsform in the choices, which is sorted by
        /// Bezeichnung. If the choices are empty it has no Rechtsform.
        /// </summary>
        private void AddRechtsform()
        {
            MandantRechtsform mri = new MandantRechtsform();
            mri.Mandant = this.mandant;

            if (this.rechtsformSelection.Count > 0)
            {
                mri.Rechtsform = this.rechtsformSelection[0];
            }
            this.rechtsformList.Add(mri);
            this.bindingList.Add(new RechtsformItem(mri));

            // Rows.Count > 1 means at least one data row below the header; the new item is the
            // last row.
            if (rechtsformGrid.Rows.Count > 1)
                rechtsformGrid.Select(rechtsformGrid.Rows.Count - 1, 0);
            rechtsformGrid.Invalidate();

            // Focus moves to the start-date box because the date is usually entered first.
            this.rechtsformBeginnTxt.Focus();

        }

        /// <summary>
        /// Shows a modal preview of the file on the parent form with a wait cursor, skipping empty
        /// names. The finally block restores the cursor even on failure. Any error is rethrown as
        /// InvalidOperationException carrying only the original message.
        /// </summary>
        private void CreatePreview(string fileName)
        {
            Form parentForm = this.FindForm();
            try
            {
                if (parentForm != null)
                    parentForm.Cursor = Cursors.WaitCursor;

                if (!String.IsNullOrEmpty(fileName))
                {
                    using (PreviewDokumentForm dokForm = new PreviewDokumentForm(fileName))
                        dokForm.ShowDialog(parentForm);
                }

                if (parentForm != null)
                    parentForm.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Fehler beim Erstellen der Dokumentvorschau: " + ex.Message);
            }
            finally
            {
                if (parentForm != null)
                    parentForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Validates the working copy before writing it back. Returning early keeps the dialog open
        /// with the Mandant unchanged.
        /// </summary>
        private void okBn_Click(object sender, EventArgs e)
        {
            foreach (MandantRechtsform mrf in this.rechtsformList)
            {
                if (mrf.Geloescht)
                    continue;

                // Compares every pair of non-deleted periods, skipping self by reference. Only the
                // date parts are compared, so two periods on the same day at different times are
                // still rejected.
                foreach (MandantRechtsform mrf2 in this.rechtsformList)
                {
                    if (mrf2.Geloescht)
                        continue;

                    if (mrf == mrf2)
                        continue;

                    if (mrf.GueltigAb.Date == mrf2.GueltigAb.Date)
                    {
                        MessageBox.Show(this, "Es wurden mindestens 2 Rechtsformen mit dem gleichen Stichtag angelegt.\r\nEs darf pro Stichtag nur eine Rechtsform gesetzt werden.", 
                            "Mandantenrechtsformen", MessageBoxButtons.OK, MessageBoxIcon.Information);  
                        return;
                    }
                }
                // A missing XbrlBranche is allowed only for the two Kapitalgesellschaft forms.
                // Periods without a Rechtsform skip this check.
                if(mrf.Rechtsform!=null && mrf.Rechtsform.RF != Rechtsformen.Kapitalgesellschaft && mrf.Rechtsform.RF != Rechtsformen.KapitalgesellschaftCo && string.IsNullOrEmpty(mrf.XbrlBranche))
                {
                    MessageBox.Show(this, "Bitte überprüfen Sie die Taxonomie Branche.\r\nBei einem Zeitraum wurde keine Branche hinterlegt.",
                            "Mandantenrechtsformen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            // Written back in ascending date order, the reverse of the grid's order.
            this.rechtsformList.Sort((x, y) => x.GueltigAb.CompareTo(y.GueltigAb));
            this.mandant.Rechtsformen.Clear();
            this.mandant.Rechtsformen.AddRange(this.rechtsformList);
            // Setting DialogResult closes the modal dialog with OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The edit panel is usable only while a data row bound to a RechtsformItem is selected,
        /// not the header.
        /// </summary>
        private void rechtsformGrid_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            if (this.rechtsformGrid.Row > 0 && this.rechtsformGrid.Rows[this.rechtsformGrid.Row].DataSource is RechtsformItem)
                this.rechtsformEditBaseControl.Enabled = true;
            else
                this.rechtsformEditBaseControl.Enabled = false;
        }

        /// <summary>
        /// Passes the old Mandant number and the selected period, which may be null, to the
        /// takeover form.
        /// </summary>
        private void solmerexGewstUebernahmeBn_Click(object sender, EventArgs e)
        {
            if (this.oldMdNr > 0)
            {

                using (Import.MdRechtsformUebernahmeForm frm = new Import.MdRechtsformUebernahmeForm(this.laufwerk, this.oldMdNr, this.SelectedMandantRechtsform))
                {
                    frm.ShowDialog(this);
                }
            }

            // Runs even when no form was shown. Makes the bound controls re-read the current item
            // and repaints the grid, since the takeover form may have changed the period directly.
            this.rechtsformBindingSource.ResetCurrentItem();
            this.rechtsformGrid.Invalidate();
        }
    }
}
