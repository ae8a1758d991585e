/*
 * Lets the user edit the bank accounts of one person, and also of that person's spouse when the
 * person is a natural person with one, using a grid with a detail editor below it. SetPerson loads
 * the accounts, standard banks and banks through the managers. Display then wraps each distinct
 * account in a BankverbindungDisplay row, and SetBindingsAndControl binds the selected row to the
 * detail editor and the standard-use combo box. Edits change only the person objects in memory,
 * where assignments are flagged deleted or added as unsaved. ValidSettings fills per-row error
 * texts, and Save writes changed, new and deleted assignments back, together with any cached DiFin
 * participation declarations when a Mandant was passed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Vallalia;

using Vallalia.Data;

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// Steuerelement für Bankverbindungen einer Person
    /// </summary>
    [DesignerCategory("UserControl")]
    [Description("Steuerelement für Bearbeitung der Bankverbindungen einer Person")]
    public class EditPersonBankverbindungenControl : EditBaseControl
    {
        /// <summary>
        /// Person being edited; null until SetPerson is called, and most methods return early or
        /// throw while it is null.
        /// </summary>
        private Person person;
        /// <summary>
        /// Decides whether the DiFin panel is shown and whether Save writes participation
        /// declarations; null hides the panel and skips that part.
        /// </summary>
        private Mandant mandantOfThePersonOptional; // beim NatPerson edit übergeben.

        /// <summary>
        /// Rows bound to the grid, one per distinct account across person and spouse; each row
        /// keeps a reference back to this list so it can take a standard use away from the other
        /// rows.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<BankverbindungDisplay> bindList;

        /// <summary>
        /// Set while SetBindingsAndControl swaps the binding source, so
        /// bindingSource_CurrentItemChanged does not count the rebinding as a user edit.
        /// </summary>
        private bool changingBinding;

        /// <summary>
        /// Validation texts per row, filled by ValidSettings and read by the grid's error callback;
        /// a row without an entry shows no error.
        /// </summary>
        private readonly Dictionary<BankverbindungDisplay, string> errList;
        /// <summary>
        /// Participation declarations already loaded or created for accounts of the Mandant;
        /// cleared whenever SetPerson sets the Mandant again.
        /// </summary>
        private readonly List<Vallalia.Rechnungswesen.DiFinTeilnahme> mandantOfThePersonTeilnahmen;

        /// <summary>
        /// Column indexes are looked up once by column name in the constructor, so they depend on
        /// the column layout applied from resources.
        /// </summary>
        private readonly int colError;
        private readonly int colStandardbankVerwendung;
        private readonly int colZuordnung;
        /// <summary>
        /// Designed width of the Zuordnung column, restored when VisibleZuordnung is switched back
        /// on after the column was hidden with width zero.
        /// </summary>
        private readonly int widthColZuordnung;

        private System.ComponentModel.IContainer components;
        private Vallalia.Common.Controls.ProfessionalFlexGrid bankverbindungenGrid;
        private EditBaseControl bankverbindungenControl;
        private EditBaseControl bankStdControl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox stdBankverwendungCb;
        private EditBankverbindungControl editBankverbindungControl;
        private Vallalia.Common.Controls.ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton addStripBn;
        private System.Windows.Forms.ToolStripButton removeStripBn;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem neueBankverbindungAufnehmenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem bankverbindungEntfernenToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer;
        private Vallalia.Common.Controls.BoundGridColumnToolTip bvGridColumnToolTip;
        private EditBaseControl mandantDifinTveEditControl;
        private System.Windows.Forms.Button mandantDifinTveBn;
        private System.Windows.Forms.Label label2;

        public EditPersonBankverbindungenControl()
        {
            InitializeComponent();

            errList = new Dictionary<BankverbindungDisplay, string>();
            mandantOfThePersonTeilnahmen = new List<Vallalia.Rechnungswesen.DiFinTeilnahme>();

            // These lookups must follow InitializeComponent, because the columns only exist once
            // the ColumnInfo resource has been applied there.
            colError = bankverbindungenGrid.Cols["Error"].Index;
            colStandardbankVerwendung = bankverbindungenGrid.Cols["StandardbankVerwendung"].Index;
            colZuordnung = bankverbindungenGrid.Cols["Zuordnung"].Index;
            widthColZuordnung = bankverbindungenGrid.Cols[colZuordnung].Width;

            // The grid is bound to the still empty list once; Display later refills this same
            // list, so the grid binding never has to be replaced.
            bindList = new Vallalia.ComponentModel.BindingListView<BankverbindungDisplay>();
            bankverbindungenGrid.DataSource = bindList;
            // CreateBindings ties the combo box to the binding source and CreateDataMap gives the
            // standard-use column its texts; the Zuordnung map depends on the person and is built
            // later in Display.
            CreateBindings();
            CreateDataMap();

            this.bvGridColumnToolTip.AddGrid(this.bankverbindungenGrid);

            // The combo box lists the raw enum values, and its SelectedItem is bound to
            // StandardbankVerwendung of the selected row.
            stdBankverwendungCb.DataSource = Enum.GetValues(typeof(Bankverwendung));
        }

        /// <summary>
        /// Unterdrückt Überschriften-Steuerung da diese hier nicht gebraucht wird.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Headline
        {
            // Always false; the setter ignores any value, so neither the designer nor callers can
            // switch the headline on.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Hides the column by setting its width to zero instead of removing it, so colZuordnung
        /// stays valid; any width other than zero counts as visible.
        /// </summary>
        private bool VisibleZuordnung
        {
            get { return bankverbindungenGrid.Cols[colZuordnung].Width != 0; }
            set { bankverbindungenGrid.Cols[colZuordnung].Width = value ? widthColZuordnung : 0; }
        }

        /// <summary>
        /// The getter returns the item bound to the grid's current row, or null when no row is
        /// current or that row has no display item. The setter selects the first row bound to the
        /// very same instance and leaves the selection unchanged when none matches.
        /// </summary>
        private BankverbindungDisplay SelectedBankverbindungDisplay
        {
            get
            {
                if (bankverbindungenGrid.Row > -1)
                {
                    return bankverbindungenGrid.Rows[bankverbindungenGrid.Row].DataSource as BankverbindungDisplay;
                }
                return null;
            }
            set
            {
                foreach (C1.Win.C1FlexGrid.Row row in bankverbindungenGrid.Rows)
                {
                    if (object.ReferenceEquals(row.DataSource, value))
                    {
                        bankverbindungenGrid.Select(row.Index, bankverbindungenGrid.Col, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Unwraps the selected row to its account; null when nothing is selected.
        /// </summary>
        internal Bankverbindung SelectedBankverbindung
        {
            get
            {
                if (SelectedBankverbindungDisplay == null)
                    return null;
                else
                    return SelectedBankverbindungDisplay.Bankverbindung;
            }
        }

        /// <summary>
        /// The getter returns 0 when nothing is selected. The setter selects the first row whose
        /// account has the given id, and unsaved accounts carry id 0, so passing 0 may select one
        /// of them.
        /// </summary>
        public long SelectedBankverbindungId
        {
            get
            {
                if (SelectedBankverbindung == null)
                    return 0;
                else
                    return SelectedBankverbindung.Id;
            }
            set
            {
                foreach (C1.Win.C1FlexGrid.Row row in bankverbindungenGrid.Rows)
                {
                    if (row.DataSource is BankverbindungDisplay && ((BankverbindungDisplay)row.DataSource).Bankverbindung.Id == value)
                    {
                        bankverbindungenGrid.Select(row.Index, bankverbindungenGrid.Col, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Spouse of the edited person; null for any person that is not a natural person or has no
        /// recorded spouse. Loading, display and saving treat this spouse as a second owner of
        /// accounts.
        /// </summary>
        private NatuerlichePerson Ehegatte
        {
            get
            {
                NatuerlichePerson np = person as NatuerlichePerson;
                if (np != null)
                    return np.Daten.Eigenschaft.Ehegatte;
                else
                    return null;
            }
        }

        /// <summary>
        /// Passes the same drive, reference date and connection on to the detail editor, so both
        /// work against the same data source.
        /// </summary>
        public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
        {
            base.Init(laufwerk, stichtag, connection);
            editBankverbindungControl.Init(laufwerk, stichtag, connection);
        }

        /// <summary>
        /// The source is first typed to BankverbindungDisplay so the combo box binding can be
        /// created before any row exists; SetBindingsAndControl later points DataSource at the
        /// selected row.
        /// </summary>
        private void CreateBindings()
        {
            bindingSource.DataSource = typeof(BankverbindungDisplay);
            bindingSource.BeginInit();
            {
                stdBankverwendungCb.DataBindings.Add("SelectedItem", bindingSource, "StandardbankVerwendung");
            }
            bindingSource.EndInit();
        }

        /// <summary>
        /// Maps each Bankverwendung value to the text from DescriptiveEnumConverter, so the grid
        /// shows readable names instead of enum identifiers.
        /// </summary>
        private void CreateDataMap()
        {
            // Data map for standardbank verwendung
            C1.Win.C1FlexGrid.Column stdBankVerwendungColumn = bankverbindungenGrid.Cols[colStandardbankVerwendung];
            stdBankVerwendungColumn.DataMap = new Dictionary<Bankverwendung, string>();
            Vallalia.ComponentModel.DescriptiveEnumConverter deconv = new Vallalia.ComponentModel.DescriptiveEnumConverter(typeof(Bankverwendung));
            foreach (Bankverwendung item in Enum.GetValues(typeof(Bankverwendung)))
            {
                stdBankVerwendungColumn.DataMap.Add(item, deconv.ConvertToString(item));
            }
        }

        /// <summary>
        /// Public entry without a Mandant, which hides the DiFin panel.
        /// </summary>
        public void SetPerson(Person pers, VallaliaDbConnection connection)
        {
            SetPerson(pers, connection, null);
        }

        /// <summary>
        /// Makes two independent checks. The Mandant part runs when the Mandant instance changes or
        /// is null: it shows or hides the DiFin panel and drops the cached declarations. The person
        /// part runs only for a different person instance. Example: calling SetPerson(p, c) twice
        /// with the same p reloads nothing the second time and keeps unsaved edits and the Changed
        /// flag.
        /// </summary>
        internal void SetPerson(Person pers, VallaliaDbConnection connection, Mandant mandantOfThePersonOptional)
        {
            if (!Object.ReferenceEquals(this.mandantOfThePersonOptional, mandantOfThePersonOptional)
                || mandantOfThePersonOptional == null)
            {
                this.mandantOfThePersonOptional = mandantOfThePersonOptional;
                mandantDifinTveEditControl.Visible = (mandantOfThePersonOptional != null);
                this.mandantOfThePersonTeilnahmen.Clear();
                this.Refresh();
            }

            if (!object.ReferenceEquals(person, pers))
            {
                // The Zuordnung column only matters where a spouse can exist, so it is shown for
                // natural persons only.
                VisibleZuordnung = pers is NatuerlichePerson;

                // Old errors refer to rows of the previous person and are dropped.
                errList.Clear();
                person = pers;
                LoadBankverbindungen(connection);
                // Detaches the detail editor from any previous account before Display rebuilds the
                // rows and binds the current selection.
                editBankverbindungControl.SetBankverbindung(null, null);

                Display();
                // Loading and rebinding can raise change notifications; resetting here makes a
                // freshly loaded person count as unchanged.
                Changed = false;
            }

            this.Refresh();
        }

        /// <summary>
        /// Rebuilds the rows from the person objects and restores the Changed flag as it was
        /// before. Collections already marked as loaded are not fetched again, so edits held in
        /// memory stay in place.
        /// </summary>
        internal void ReloadBankverbindungen(VallaliaDbConnection connection)
        {
            bool changed = Changed;

            LoadBankverbindungen(connection); // neu laden - gab es schon mal, evtl auch noch geändert
            Display();

            Changed = changed;
        }

        /// <summary>
        /// Builds the Zuordnung column's map: None shows as empty, Person and Ehegatte show the
        /// person objects, and Beide exists only with a spouse. Example: a legal entity gets only
        /// None and Person.
        /// </summary>
        private void CreateDataMapEx()
        {
            Dictionary<BvZuordnung, object> dataMap = new Dictionary<BvZuordnung, object>();
            dataMap.Add(BvZuordnung.None, string.Empty);
            if (person != null)
            {
                dataMap.Add(BvZuordnung.Person, person);
                if (Ehegatte != null)
                {
                    dataMap.Add(BvZuordnung.Ehegatte, Ehegatte);
                    dataMap.Add(BvZuordnung.Beide, "Beide");
                }
            }

            bankverbindungenGrid.Cols[colZuordnung].DataMap = dataMap;
        }

        /// <summary>
        /// Loads the person and the spouse, but only those with an id above 0, since unsaved
        /// persons have nothing stored. With a reference date the date-based overloads are used,
        /// otherwise the undated ones with false. Each collection is fetched only if it is not yet
        /// marked as loaded.
        /// </summary>
        private void LoadBankverbindungen(VallaliaDbConnection connection)
        {
            if (person == null)
                return;

            List<Person> persons = new List<Person>();
            persons.Add(person);
            if (Ehegatte != null)
                persons.Add(Ehegatte);

            using (ManagerPool pool = new ManagerPool(Laufwerk, connection))
            {
                PersonManager pMgr = pool.GetManager<PersonManager>();
                foreach (Person p in persons)
                {
                    if (p.Id > 0)
                    {
                        if (StichtagInit.HasValue)
                        {
                            if (!p.BankverbindungenLoaded)
                                pMgr.LoadBankverbindungen(new Person[] { p }, StichtagInit.Value);
                            if (!p.StandardbankenLoaded)
                                pMgr.LoadStandardbanken(new Person[] { p }, StichtagInit.Value);
                        }
                        else
                        {
                            if (!p.BankverbindungenLoaded)
                                pMgr.LoadBankverbindungen(p, false);
                            if (!p.StandardbankenLoaded)
                                pMgr.LoadStandardbanken(p, false);
                        }

                        // muss nach den Bankverbindungen geladen werden (diese werden immer geladen)
                        if (p.Standardbanken.Count > 0)
                        {
                            // Collects each standard bank that points to an account not yet
                            // loaded, each object once, so the manager fetches them all in one
                            // call.
                            List<Standardbank> sbToLoad = new List<Standardbank>();
                            foreach (StichtagZuordnung<Standardbank> item in p.Standardbanken)
                            {
                                if (item.Eigenschaft.BankverbindungId > 0 &&
                                    !item.Eigenschaft.BankverbindungLoaded && !sbToLoad.Contains(item.Eigenschaft))
                                {
                                    sbToLoad.Add(item.Eigenschaft);
                                }
                            }
                            if (sbToLoad.Count > 0)
                            {
                                StandardbankManager sbMgr = pool.GetManager<StandardbankManager>();
                                if (StichtagInit.HasValue)
                                    sbMgr.LoadBankverbindung(sbToLoad, StichtagInit.Value);
                                else
                                    sbMgr.LoadBankverbindung<Bankverbindung>(sbToLoad, null);
                            }

                            // Links each freshly loaded standard bank to the account instance
                            // already in the person's list, so both collections share one object.
                            // The finally block runs EndInit on both objects even if the linking
                            // throws.
                            foreach (Standardbank sb in sbToLoad)
                            {
                                try
                                {
                                    p.BeginInit();
                                    sb.BeginInit();

                                    StichtagZuordnung<Bankverbindung> bvItem = p.Bankverbindungen.Find(delegate (StichtagZuordnung<Bankverbindung> item)
                                    {
                                        return item.EigenschaftId == sb.BankverbindungId;
                                    });
                                    // When the person has no assignment for that account, the
                                    // account loaded with the standard bank is added to the person
                                    // with an unlimited validity range, so it still appears as a
                                    // row.
                                    if (bvItem != null)
                                    {
                                        sb.Bankverbindung = bvItem.Eigenschaft;
                                    }
                                    else
                                    {
                                        // hier ist ein anderer Sachverhalt aufgetreten: Person hat keine Bankverbindungszuordnung zu der Standardbank
                                        p.AddBankverbindungen(sb.Bankverbindung, DateTime.MinValue, DateTime.MaxValue);
                                    }
                                }
                                finally
                                {
                                    p.EndInit();
                                    sb.EndInit();
                                }
                            }
                        }

                        // Collects accounts whose bank is not yet loaded, each once, so bank data
                        // is available to the grid and to validation.
                        List<Bankverbindung> bvsToLoad = new List<Bankverbindung>();
                        foreach (StichtagZuordnung<Bankverbindung> item in p.Bankverbindungen)
                        {
                            if (item.Eigenschaft.BankId > 0 && !item.Eigenschaft.BankLoaded &&
                                !bvsToLoad.Contains(item.Eigenschaft))
                            {
                                bvsToLoad.Add(item.Eigenschaft);
                            }
                        }
                        if (bvsToLoad.Count > 0)
                        {
                            BankverbindungManager bvMgr = pool.GetManager<BankverbindungManager>();
                            if (StichtagInit.HasValue)
                                bvMgr.LoadBank(bvsToLoad, StichtagInit.Value);
                            else
                                bvMgr.LoadBank<Bank>(bvsToLoad, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid rows from the assignment lists of person and spouse, then rebuilds the
        /// Zuordnung map and rebinds the detail editor.
        /// </summary>
        private void Display()
        {
            // Old rows are unsubscribed from their accounts before clearing, so they stop
            // forwarding change events once they leave the list.
            foreach (BankverbindungDisplay old in bindList)
                old.Detach();
            bindList.Clear();

            if (person != null)
            {
                List<BankverbindungDisplay> list = new List<BankverbindungDisplay>();

                List<Person> persons = new List<Person>();
                persons.Add(person);
                if (Ehegatte != null)
                    persons.Add(Ehegatte);

                // Ids already turned into rows, so an account assigned to both person and spouse
                // becomes a single row.
                List<long> ids = new List<long>();

                foreach (Person p in persons)
                {
                    foreach (StichtagZuordnung<Bankverbindung> bv in p.Bankverbindungen)
                    {
                        // alle Bankverbindungen in Liste bringen
                        if (!bv.Geloescht && !bv.Eigenschaft.Geloescht && !ids.Contains(bv.Eigenschaft.Id))
                        {
                            // Every row is created for the edited person, even when the account
                            // was found under the spouse; the row works out its owner from both
                            // lists itself.
                            BankverbindungDisplay bvd = new BankverbindungDisplay(person, bv.Eigenschaft);
                            // The standard bank is looked up only in the list of the person whose
                            // assignment is being visited; a standard bank whose assignment is
                            // flagged deleted is not attached to the row.
                            StichtagZuordnung<Standardbank> stdb = p.Standardbanken.Find(
                                delegate (StichtagZuordnung<Standardbank> item) { return item.Eigenschaft.BankverbindungId == bv.EigenschaftId; });
                            if (stdb != null && !stdb.Geloescht)
                                bvd.Standardbank = stdb.Eigenschaft;
                            list.Add(bvd);
                            ids.Add(bv.Eigenschaft.Id);
                        }
                    }
                }

                // Sorts with CompareTo: Person rows first, then Beide rows, then the rest by enum
                // value.
                list.Sort();
                bindList.AddRange(list);
                // Each row needs the list so that ResetOtherStandards can reach the other rows.
                foreach (BankverbindungDisplay bv in list)
                    bv.List = bindList;
            }

            // Built after the rows, since it depends on the current person and spouse.
            CreateDataMapEx();

            SetBindingsAndControl();
        }

        /// <summary>
        /// Binds the detail editor and the combo box to the selected row, or clears and locks them
        /// when no row is selected; the control's ReadOnly state is applied only while a row is
        /// bound.
        /// </summary>
        private void SetBindingsAndControl()
        {
            // hier kann Changed gesetzt werden, da bei erstem Durchgang editBankverbindungControl noch nicht
            // gesetzt ist, wird so etwaige Änderungen aufgefangen
            if (!Changed && editBankverbindungControl.Changed)
                SetChanged();

            // Guards the binding swap below, so CurrentItemChanged does not set Changed.
            changingBinding = true;

            // rausschmeissen der Bindings sonst schmiert die Anzeige ab
            bindingSource.DataSource = typeof(BankverbindungDisplay);

            BankverbindungDisplay bvd = SelectedBankverbindungDisplay;
            if (bvd == null)
            {
                editBankverbindungControl.SetBankverbindung(null, null);
                editBankverbindungControl.ReadOnly = true;
                bankStdControl.ReadOnly = true;
            }
            else
            {
                editBankverbindungControl.SetBankverbindung(bvd.Bankverbindung, null);
                // Pointing the source at this row makes the combo box show and edit the row's
                // standard use.
                bindingSource.DataSource = bvd;
                editBankverbindungControl.ReadOnly = ReadOnly;
                bankStdControl.ReadOnly = ReadOnly;
            }

            changingBinding = false;
        }

        /// <summary>
        /// Applies the new ReadOnly state to the detail editors only while an account is bound;
        /// with no account they stay locked.
        /// </summary>
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);

            if (editBankverbindungControl.Bankverbindung != null)
            {
                editBankverbindungControl.ReadOnly = ReadOnly;
                bankStdControl.ReadOnly = ReadOnly;
            }
        }

        /// <summary>
        /// Tries this control's own bindings first, then the detail editor with its bound account;
        /// returns false when neither matches or no account is bound.
        /// </summary>
        public override bool SelectBindingField(object instance, string propertyName)
        {
            if (base.SelectBindingField(instance, propertyName))
                return true;
            else
            {
                if (editBankverbindungControl.Bankverbindung != null)
                    return editBankverbindungControl.SelectBindingField(editBankverbindungControl.Bankverbindung, propertyName);
                else
                    return false;
            }
        }

        /// <summary>
        /// Rebuilds errList from scratch and returns true only when no row has an error; without a
        /// person it returns false and checks nothing. Checks run in order: required fields of
        /// account and standard bank, missing owner, duplicate IBAN, then duplicate account number
        /// with bank code. Texts for one row are joined with commas and finally wrapped in
        /// parentheses.
        /// </summary>
        public bool ValidSettings()
        {
            if (person == null)
                return false;

            errList.Clear();

            // Required properties come from the types' metadata; if neither type declares any, the
            // required-field pass is skipped.
            Dictionary<string, System.Reflection.PropertyInfo> required = EditManager.RequiredProperties(typeof(Bankverbindung));
            Dictionary<string, System.Reflection.PropertyInfo> requiredStd = EditManager.RequiredProperties(typeof(Standardbank));
            if (required.Count > 0 || requiredStd.Count > 0)
            {
                foreach (BankverbindungDisplay bvd in bindList)
                {
                    // Names of missing fields, each followed by ", ". The last two characters are
                    // cut when the text is stored, so "A, B, " becomes "A, B".
                    string errorMsg = string.Empty;
                    // Required fields are checked only for accounts not flagged deleted, and only
                    // for standard banks that exist and are not flagged deleted.
                    if (!bvd.Bankverbindung.Geloescht)
                    {
                        foreach (System.Reflection.PropertyInfo item in required.Values)
                        {
                            if (!EditManager.ValidRequiredPropertyEx(bvd.Bankverbindung, item))
                                errorMsg += item.Name + ", ";
                        }
                    }

                    if (bvd.Standardbank != null && !bvd.Standardbank.Geloescht)
                    {
                        foreach (System.Reflection.PropertyInfo item in requiredStd.Values)
                        {
                            if (!EditManager.ValidRequiredPropertyEx(bvd.Standardbank, item))
                                errorMsg += item.Name + ", ";
                        }
                    }

                    // prüfen ob sich Meldung ergeben hat die in die Liste muss
                    if (!string.IsNullOrEmpty(errorMsg))
                        errList.Add(bvd, errorMsg.Remove(errorMsg.Length - 2));
                }
            }

            // prüfen ob alle Bankverbindungen (Display) zugeordnet sind
            foreach (BankverbindungDisplay bvd in bindList)
            {
                // A row without any owner is an error; the text is appended when the row already
                // has one.
                if (bvd.Zuordnung == BvZuordnung.None)
                {
                    string errorMsg;
                    if (errList.TryGetValue(bvd, out errorMsg))
                        errList[bvd] += ", Zuordnung";
                    else
                        errList.Add(bvd, "Zuordnung");
                }
            }

            // prüfen ob IBAN-doppelt vorkommt.
            var ibanDuplicates = bindList.Where(x => !string.IsNullOrEmpty(x.IBAN))
                .SelectMany(x => x.Zuordnung == BvZuordnung.Beide ? new[] { (x, BvZuordnung.Person), (x, BvZuordnung.Ehegatte) } : new[] { (x, x.Zuordnung) })
                .GroupBy(x => new { x.Item2, IBAN = x.Item1.IBAN.ToLower() }).Where(x => x.Count() > 1)
                .SelectMany(x => x).Select(x => x.Item1).Distinct();
            // A Beide row is counted once for the person and once for the spouse, and IBANs are
            // compared per owner, ignoring case. Example: a Person row and a Beide row with the
            // same IBAN both land in the Person group, so both are flagged, and Distinct flags
            // each row only once. Rows with an empty IBAN are not compared.
            foreach (BankverbindungDisplay bv in ibanDuplicates)
            {
                if (errList.ContainsKey(bv))
                    errList[bv] += ", IBAN wird bereits verwendet";
                else
                    errList.Add(bv, "IBAN wird bereits verwendet");
            }

            // prüfen ob KtoNummer+BLZ-doppelt vorkommt.
            var accountDuplicates = bindList.Where(x => !string.IsNullOrEmpty(x.Kontonummer))
                .SelectMany(x => x.Zuordnung == BvZuordnung.Beide ? new[] { (x, BvZuordnung.Person), (x, BvZuordnung.Ehegatte) } : new[] { (x, x.Zuordnung) })
                .GroupBy(x => new { x.Item2, Kto = x.Item1.Kontonummer.ToLower(), Blz = !string.IsNullOrEmpty(x.Item1.Bankverbindung.BankBLZ) ? x.Item1.Bankverbindung.BankBLZ : x.Item1.Bankverbindung.BankBIC })
                .Where(x => x.Count() > 1).SelectMany(x => x);
            // Account numbers are grouped the same way, by owner, lower-cased number, and the BLZ,
            // or the BIC when the BLZ is empty. Rows with an empty account number are not
            // compared.
            foreach (var item in accountDuplicates)
            {
                if (errList.ContainsKey(item.Item1))
                    errList[item.Item1] += ", Kontonummer wird bereits verwendet";
                else
                    errList.Add(item.Item1, "Kontonummer wird bereits verwendet");
            }

            // Loops over a copy of the keys, since the values are rewritten during the loop.
            foreach (BankverbindungDisplay item in new List<BankverbindungDisplay>(errList.Keys))
                errList[item] = "(" + errList[item] + ")";

            // Repaints the grid so that GetRowErrorInfo supplies the new texts.
            bankverbindungenGrid.Invalidate();
            return errList.Count == 0;
        }

        /// <summary>
        /// Changes are ignored while no person is loaded.
        /// </summary>
        private void SetChanged()
        {
            if (person != null)
                Changed = true;
        }

        /// <summary>
        /// Saves with a connection that the pool manages itself.
        /// </summary>
        internal void Save()
        {
            if (string.IsNullOrEmpty(this.Laufwerk))
                throw new InvalidOperationException("Zentrallaufwerk unbekannt.");

            Save((VallaliaDbConnection)null);
        }

        /// <summary>
        /// An account still counts as in use if a not-deleted assignment of the person or spouse
        /// refers to it, by instance or by saved id; otherwise EditManager.ObjectInUse decides.
        /// Save deletes the account record only when this returns false.
        /// </summary>
        private bool InUse(Bankverbindung bv, EditManager em)
        {
            StichtagZuordnung<Bankverbindung> found = person.Bankverbindungen.Find(
                delegate (StichtagZuordnung<Bankverbindung> item)
                {
                    return ReferenceEquals(item.Eigenschaft, bv) || (item.Eigenschaft.Id > 0 && item.Eigenschaft.Id == bv.Id);
                });
            if (found != null && !found.Geloescht)
                return true;

            if (Ehegatte != null)
            {
                found = Ehegatte.Bankverbindungen.Find(
                    delegate (StichtagZuordnung<Bankverbindung> item)
                    {
                        return ReferenceEquals(item.Eigenschaft, bv) || (item.Eigenschaft.Id > 0 && item.Eigenschaft.Id == bv.Id);
                    });
                if (found != null && !found.Geloescht)
                    return true;
            }

            return em.ObjectInUse(bv, person, "Bankverbindungen");
        }

        /// <summary>
        /// Same check as for accounts, applied to standard banks and their assignment lists.
        /// </summary>
        private bool InUse(Standardbank stdb, EditManager em)
        {
            StichtagZuordnung<Standardbank> found = person.Standardbanken.Find(
                delegate (StichtagZuordnung<Standardbank> item)
                {
                    return ReferenceEquals(item.Eigenschaft, stdb) || (item.Eigenschaft.Id > 0 && item.Eigenschaft.Id == stdb.Id);
                });
            if (found != null && !found.Geloescht)
                return true;

            if (Ehegatte != null)
            {
                found = Ehegatte.Standardbanken.Find(
                    delegate (StichtagZuordnung<Standardbank> item)
                    {
                        return ReferenceEquals(item.Eigenschaft, stdb) || (item.Eigenschaft.Id > 0 && item.Eigenschaft.Id == stdb.Id);
                    });
                if (found != null && !found.Geloescht)
                    return true;
            }

            return em.ObjectInUse(stdb, person, "Standardbanken");
        }

        /// <param name="connection">kann null sein, in diesem Fall wird Verbindung verwaltet</param>
        internal void Save(VallaliaDbConnection connection)
        {
            if (string.IsNullOrEmpty(this.Laufwerk))
                throw new InvalidOperationException("Zentrallaufwerk unbekannt.");

            if (person == null)
                throw new InvalidOperationException("Keine Person angegeben.");

            using (ManagerPool pool = new ManagerPool(Laufwerk, connection))
            {
                EditManager edit = pool.GetManager<EditManager>();

                // The person manager is picked by the person's runtime type.
                PersonManager psMgr = (PersonManager)pool.GetManager(person.GetType());
                BankverbindungManager bvMgr = pool.GetManager<BankverbindungManager>();
                StandardbankManager stdMgr = pool.GetManager<StandardbankManager>();

                List<Person> persons = new List<Person>();
                persons.Add(person);
                if (Ehegatte != null)
                    persons.Add(Ehegatte);

                foreach (Person p in persons)
                {
                    foreach (StichtagZuordnung<Bankverbindung> bv in p.Bankverbindungen)
                    {
                        if (bv.Changed || bv.Id == 0 || bv.Eigenschaft.Changed)
                        {
                            // A deleted assignment that was never saved needs no database work; a
                            // saved one is removed, and so is its account when nothing else uses
                            // it.
                            if (bv.Geloescht)
                            {
                                if (bv.Id != 0)
                                {
                                    psMgr.RemoveBankverbindungen(bv.Id);

                                    // Runs after the assignment was removed; the deleted entry is
                                    // still in the list, but InUse skips it because it is flagged
                                    // deleted.
                                    if (!InUse(bv.Eigenschaft, edit))
                                        bvMgr.RemoveExisting(bv.Eigenschaft);
                                }
                            }
                            else
                            {
                                // The account is written before the assignment is added, because
                                // the assignment is created with the account's id.
                                if (bv.Eigenschaft.Id == 0)
                                    bvMgr.InsertNew(bv.Eigenschaft);
                                else
                                {
                                    if (bv.Eigenschaft.Changed)
                                        bvMgr.UpdateExisting(bv.Eigenschaft);
                                }

                                // Storing the returned id keeps a later save from adding the same
                                // assignment again.
                                if (bv.Id == 0)
                                    bv.Id = psMgr.AddBankverbindungen(bv.GueltigAb, bv.GueltigBis, p.Id, bv.Eigenschaft.Id);
                            }

                            // Flags are cleared for every handled entry, including deleted ones.
                            bv.Changed = false;
                            bv.Eigenschaft.Changed = false;
                        }
                    }

                    // Standard banks follow the same rules, except that an existing standard bank
                    // is updated whenever its entry is handled, not only when its own flag is set.
                    foreach (StichtagZuordnung<Standardbank> stdb in p.Standardbanken)
                    {
                        if (stdb.Changed || stdb.Id == 0 || stdb.Eigenschaft.Changed)
                        {
                            if (stdb.Geloescht)
                            {
                                if (stdb.Id != 0)
                                {
                                    psMgr.RemoveStandardbanken(stdb.Id);

                                    if (!InUse(stdb.Eigenschaft, edit))
                                        stdMgr.RemoveExisting(stdb.Eigenschaft);
                                }
                            }
                            else
                            {
                                if (stdb.Eigenschaft.Id == 0)
                                    stdMgr.InsertNew(stdb.Eigenschaft);
                                else
                                    stdMgr.UpdateExisting(stdb.Eigenschaft);

                                if (stdb.Id == 0)
                                    stdb.Id = psMgr.AddStandardbanken(stdb.GueltigAb, stdb.GueltigBis, p.Id, stdb.Eigenschaft.Id);
                            }

                            stdb.Changed = false;
                            stdb.Eigenschaft.Changed = false;
                        }
                    }
                }

                // With onlyCheck set, CheckOrCreateTeilnahme never loads or creates anything, so
                // only declarations already in the cache are considered. Of those, only changed
                // ones with BankverbindungId above 0 are written.
                if (mandantOfThePersonOptional != null)
                {
                    var mgr = pool.GetManager<Vallalia.Rechnungswesen.DiFinTeilnahmeManager>();
                    foreach (var item in mandantOfThePersonTeilnahmen.Select(x => CheckOrCreateTeilnahme(x.Bankverbindung, true)).Where(x => x != null))
                    {
                        if (item != null && item.Changed && item.BankverbindungId > 0)
                            mgr.SaveTeilnahme(item);
                    }
                }
            }

            // Reached only when every write above succeeded; an exception leaves Changed set.
            Changed = false;
        }

        /// <summary>
        /// Opens the declaration dialog for the selected account after loading or creating its
        /// declaration; only a confirmed dialog that changed the declaration marks the control
        /// changed. Does nothing without a Mandant or a selection.
        /// </summary>
        private void mandantDifinTveBn_Click(object sender, EventArgs e)
        {
            if (mandantOfThePersonOptional == null)
                return;
            var bv = this.SelectedBankverbindung;
            if (bv == null)
                return;

            var teilnahme = CheckOrCreateTeilnahme(bv, false);
            if (teilnahme != null)
            {
                using (var form = new DrariRia.Design.DiFinTeilnahmeErklaerungForm(Laufwerk, teilnahme, false))
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        if (teilnahme.Changed)
                            SetChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the cached declaration whose account matches, by instance or saved id, one of
        /// the edited person's non-deleted assignments for bv. With onlyCheck it returns that match
        /// or null. Otherwise a saved account without a cached match is searched among the
        /// Mandant's stored declarations, and if none is found an unchanged new one is created and
        /// cached. Returns null without a person or Mandant.
        /// </summary>
        private Vallalia.Rechnungswesen.DiFinTeilnahme CheckOrCreateTeilnahme(Bankverbindung bv, bool onlyCheck)
        {
            if (this.person == null || mandantOfThePersonOptional == null)
                return null;

            // Only the edited person's own assignments are searched; if bv is not among them the
            // list is empty and no cached declaration can match.
            List<Bankverbindung> bvs = this.person.Bankverbindungen.OfType<StichtagZuordnung<Bankverbindung>>()
                .Where(x => !x.Geloescht && x.Eigenschaft != null).Select(x => x.Eigenschaft)
                .Where(x => object.ReferenceEquals(x, bv) || (bv.Id > 0 && bv.Id == x.Id)).ToList();

            var teilnahme =
                this.mandantOfThePersonTeilnahmen.FirstOrDefault(x => bvs.Any(y => object.ReferenceEquals(y, x.Bankverbindung) || (y.Id > 0 && y.Id == x.BankverbindungId)));

            if (onlyCheck)
                return teilnahme;

            if (teilnahme == null && bv.Id > 0)
            {
                using (var pool = new ManagerPool(Laufwerk))
                {
                    var mgr = pool.GetManager<Vallalia.Rechnungswesen.DiFinTeilnahmeManager>();
                    teilnahme = mgr.LoadTeilnahmen(this.mandantOfThePersonOptional.Id, new long[] { }, false)
                        .FirstOrDefault(x => x.BankverbindungId == bv.Id);
                }
                if (teilnahme != null)
                {
                    // Attaches the account instance the control already holds inside BeginInit and
                    // EndInit, so the declaration refers to the same object as the grid row.
                    teilnahme.BeginInit();
                    teilnahme.Bankverbindung = bv;
                    teilnahme.EndInit();
                    this.mandantOfThePersonTeilnahmen.Add(teilnahme);
                }
            }

            if (teilnahme == null)
            {
                // Created as unchanged, so Save writes it only after the dialog has edited it.
                teilnahme = new Vallalia.Rechnungswesen.DiFinTeilnahme()
                {
                    MandantId = this.mandantOfThePersonOptional.Id,
                    Bankverbindung = bv,
                    Changed = false
                };
                this.mandantOfThePersonTeilnahmen.Add(teilnahme);
            }

            return teilnahme;
        }

        /// <summary>
        /// Adds an empty account owned by both persons when a spouse exists, otherwise by the
        /// person. Setting Zuordnung creates the assignments in the person lists, and selecting the
        /// row binds the detail editor to it.
        /// </summary>
        private void BankverbindungAdd()
        {
            if (person == null)
                return;

            BankverbindungDisplay bvd = new BankverbindungDisplay(person, new Bankverbindung());
            bvd.List = bindList;
            if (Ehegatte != null)
                bvd.Zuordnung = BvZuordnung.Beide;
            else
                bvd.Zuordnung = BvZuordnung.Person;
            bindList.Add(bvd);

            SelectedBankverbindungDisplay = bvd;

            editBankverbindungControl.Focus();
            SetChanged();
        }

        /// <summary>
        /// Removes the selected row's assignments and standard bank from both persons (unsaved
        /// entries are dropped, saved ones flagged deleted), then removes the row; the database is
        /// changed only by Save.
        /// </summary>
        private void BankverbindungRemove()
        {
            if (person == null)
                return;

            BankverbindungDisplay bvd = SelectedBankverbindungDisplay;
            if (bvd != null)
            {
                bvd.RemoveBv();
                bindList.Remove(bvd);

                SetChanged();
            }
        }

        #region control events

        private void addStripBn_Click(object sender, EventArgs e)
        {
            BankverbindungAdd();
        }

        private void removeStripBn_Click(object sender, EventArgs e)
        {
            BankverbindungRemove();
        }

        /// <summary>
        /// Every selection change rebinds the detail editor and the combo box to the new row.
        /// </summary>
        private void bankverbindungenGrid_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            SetBindingsAndControl();
        }

        /// <summary>
        /// Supplies the validation text for the Error column of a bound row; rows without an entry
        /// in errList show nothing.
        /// </summary>
        private void bankverbindungenGrid_GetRowErrorInfo(object sender, C1.Win.C1FlexGrid.GetErrorInfoEventArgs e)
        {
            if (e.Row > -1 && e.Col == colError)
            {
                BankverbindungDisplay bvd = bankverbindungenGrid.Rows[e.Row].DataSource as BankverbindungDisplay;
                if (bvd != null)
                {
                    string error;
                    if (errList.TryGetValue(bvd, out error))
                        e.ErrorText = "Angaben fehlen. " + error;
                }
            }
        }

        private void bankverbindungenGrid_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
        }

        /// <summary>
        /// Any grid edit counts as a change once a person is loaded.
        /// </summary>
        private void bankverbindungenGrid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (person != null)
                Changed = true;
        }

        /// <summary>
        /// Edits through the bound combo box count as changes, except while SetBindingsAndControl
        /// is rebinding.
        /// </summary>
        private void bindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            if (person != null && !changingBinding)
                Changed = true;
        }

        #endregion

        #region Designer

        /// <summary>
        /// The components container owns the context menu, binding source and tooltip, so disposing
        /// it releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: grid above a horizontal split container, with the detail editor, the
        /// DiFin panel and the standard-bank panel docked below; both context menu items reuse the
        /// tool strip click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPersonBankverbindungenControl));
            this.bankverbindungenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.neueBankverbindungAufnehmenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bankverbindungEntfernenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bankverbindungenControl = new EditBaseControl();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.mandantDifinTveEditControl = new EditBaseControl();
            this.mandantDifinTveBn = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.bankStdControl = new EditBaseControl();
            this.label1 = new System.Windows.Forms.Label();
            this.stdBankverwendungCb = new System.Windows.Forms.ComboBox();
            this.editBankverbindungControl = new EditBankverbindungControl();
            this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.addStripBn = new System.Windows.Forms.ToolStripButton();
            this.removeStripBn = new System.Windows.Forms.ToolStripButton();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.bvGridColumnToolTip = new Vallalia.Common.Controls.BoundGridColumnToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bankverbindungenGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.bankverbindungenControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.mandantDifinTveEditControl.SuspendLayout();
            this.bankStdControl.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // bankverbindungenGrid
            // 
            this.bankverbindungenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.bankverbindungenGrid.AutoGenerateColumns = false;
            this.bankverbindungenGrid.AutoResize = false;
            this.bankverbindungenGrid.ColumnInfo = resources.GetString("bankverbindungenGrid.ColumnInfo");
            this.bankverbindungenGrid.ContextMenuStrip = this.contextMenuStrip;
            this.bankverbindungenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bankverbindungenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.bankverbindungenGrid.ExtendLastCol = true;
            this.bankverbindungenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.bankverbindungenGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.bankverbindungenGrid.Location = new System.Drawing.Point(0, 0);
            this.bankverbindungenGrid.Name = "bankverbindungenGrid";
            this.bankverbindungenGrid.ReselectWithRightMouse = true;
            this.bankverbindungenGrid.Rows.Count = 1;
            this.bankverbindungenGrid.Rows.DefaultSize = 17;
            this.bankverbindungenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.bankverbindungenGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.bankverbindungenGrid.ShowErrors = true;
            this.bankverbindungenGrid.Size = new System.Drawing.Size(531, 161);
            this.bankverbindungenGrid.StyleInfo = resources.GetString("bankverbindungenGrid.StyleInfo");
            this.bankverbindungenGrid.TabIndex = 0;
            this.bankverbindungenGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.bankverbindungenGrid_AfterSelChange);
            this.bankverbindungenGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.bankverbindungenGrid_AfterEdit);
            this.bankverbindungenGrid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.bankverbindungenGrid_CellButtonClick);
            this.bankverbindungenGrid.GetRowErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.bankverbindungenGrid_GetRowErrorInfo);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neueBankverbindungAufnehmenToolStripMenuItem,
            this.toolStripSeparator1,
            this.bankverbindungEntfernenToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(257, 54);
            // 
            // neueBankverbindungAufnehmenToolStripMenuItem
            // 
            this.neueBankverbindungAufnehmenToolStripMenuItem.Image = Vallalia.Properties.Resources.NewDocument;
            this.neueBankverbindungAufnehmenToolStripMenuItem.Name = "neueBankverbindungAufnehmenToolStripMenuItem";
            this.neueBankverbindungAufnehmenToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.neueBankverbindungAufnehmenToolStripMenuItem.Text = "Neue Bankverbindung aufnehmen";
            this.neueBankverbindungAufnehmenToolStripMenuItem.Click += new System.EventHandler(this.addStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(253, 6);
            // 
            // bankverbindungEntfernenToolStripMenuItem
            // 
            this.bankverbindungEntfernenToolStripMenuItem.Image = Vallalia.Properties.Resources.Delete;
            this.bankverbindungEntfernenToolStripMenuItem.Name = "bankverbindungEntfernenToolStripMenuItem";
            this.bankverbindungEntfernenToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.bankverbindungEntfernenToolStripMenuItem.Text = "Bankverbindung entfernen";
            this.bankverbindungEntfernenToolStripMenuItem.Click += new System.EventHandler(this.removeStripBn_Click);
            // 
            // bankverbindungenControl
            // 
            this.bankverbindungenControl.Controls.Add(this.splitContainer);
            this.bankverbindungenControl.Controls.Add(this.toolStrip);
            this.bankverbindungenControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bankverbindungenControl.Location = new System.Drawing.Point(0, 19);
            this.bankverbindungenControl.Name = "bankverbindungenControl";
            this.bankverbindungenControl.Size = new System.Drawing.Size(531, 615);
            this.bankverbindungenControl.TabIndex = 14;
            this.bankverbindungenControl.Text = "Bankverbindungen";
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 44);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.bankverbindungenGrid);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.AutoScroll = true;
            this.splitContainer.Panel2.Controls.Add(this.bankStdControl);
            this.splitContainer.Panel2.Controls.Add(this.mandantDifinTveEditControl);
            this.splitContainer.Panel2.Controls.Add(this.editBankverbindungControl);
            this.splitContainer.Size = new System.Drawing.Size(531, 571);
            this.splitContainer.SplitterDistance = 161;
            this.splitContainer.TabIndex = 2;
            // 
            // mandantDifinTveEditControl
            // 
            this.mandantDifinTveEditControl.Controls.Add(this.mandantDifinTveBn);
            this.mandantDifinTveEditControl.Controls.Add(this.label2);
            this.mandantDifinTveEditControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.mandantDifinTveEditControl.Headline = false;
            this.mandantDifinTveEditControl.Location = new System.Drawing.Point(0, 317);
            this.mandantDifinTveEditControl.Name = "mandantDifinTveEditControl";
            this.mandantDifinTveEditControl.Size = new System.Drawing.Size(531, 32);
            this.mandantDifinTveEditControl.TabIndex = 17;
            this.mandantDifinTveEditControl.Text = "Standardbankeinstellungen";
            // 
            // mandantDifinTveBn
            // 
            this.mandantDifinTveBn.Image = Vallalia.Properties.Resources.AttachmentHS;
            this.mandantDifinTveBn.Location = new System.Drawing.Point(200, 4);
            this.mandantDifinTveBn.Name = "mandantDifinTveBn";
            this.mandantDifinTveBn.Size = new System.Drawing.Size(25, 23);
            this.mandantDifinTveBn.TabIndex = 2;
            this.mandantDifinTveBn.UseVisualStyleBackColor = true;
            this.mandantDifinTveBn.Click += new System.EventHandler(this.mandantDifinTveBn_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(157, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "DiFin Teilnahmeerklärung (TVE)";
            this.bvGridColumnToolTip.SetToolTip(this.label2, "Teilnahme- und Verbindlichkeitserklärung Digitaler Finanzbericht");
            // 
            // bankStdControl
            // 
            this.bankStdControl.Controls.Add(this.label1);
            this.bankStdControl.Controls.Add(this.stdBankverwendungCb);
            this.bankStdControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.bankStdControl.Headline = false;
            this.bankStdControl.Location = new System.Drawing.Point(0, 349);
            this.bankStdControl.Name = "bankStdControl";
            this.bankStdControl.Size = new System.Drawing.Size(531, 32);
            this.bankStdControl.TabIndex = 16;
            this.bankStdControl.Text = "Standardbankeinstellungen";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Standardbank";
            // 
            // stdBankverwendungCb
            // 
            this.stdBankverwendungCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stdBankverwendungCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stdBankverwendungCb.FormattingEnabled = true;
            this.stdBankverwendungCb.Location = new System.Drawing.Point(200, 6);
            this.stdBankverwendungCb.Name = "stdBankverwendungCb";
            this.stdBankverwendungCb.Size = new System.Drawing.Size(328, 21);
            this.stdBankverwendungCb.TabIndex = 0;
            // 
            // editBankverbindungControl
            // 
            this.editBankverbindungControl.AutoSize = true;
            this.editBankverbindungControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editBankverbindungControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.editBankverbindungControl.Location = new System.Drawing.Point(0, 0);
            this.editBankverbindungControl.MinimumSize = new System.Drawing.Size(254, 0);
            this.editBankverbindungControl.Name = "editBankverbindungControl";
            this.editBankverbindungControl.Size = new System.Drawing.Size(531, 317);
            this.editBankverbindungControl.TabIndex = 15;
            this.editBankverbindungControl.Text = "Bankverbindung bearbeiten";
            this.editBankverbindungControl.VisibleAnsprechpartner = true;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addStripBn,
            this.removeStripBn});
            this.toolStrip.Location = new System.Drawing.Point(0, 19);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(531, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // addStripBn
            // 
            this.addStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addStripBn.Image = Vallalia.Properties.Resources.NewDocument;
            this.addStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addStripBn.Name = "addStripBn";
            this.addStripBn.Size = new System.Drawing.Size(23, 22);
            this.addStripBn.Text = "Eine neue Bankverbindung aufnehmen";
            this.addStripBn.Click += new System.EventHandler(this.addStripBn_Click);
            // 
            // removeStripBn
            // 
            this.removeStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeStripBn.Image = Vallalia.Properties.Resources.Delete;
            this.removeStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeStripBn.Name = "removeStripBn";
            this.removeStripBn.Size = new System.Drawing.Size(23, 22);
            this.removeStripBn.Text = "Bankverbindung entfernen";
            this.removeStripBn.Click += new System.EventHandler(this.removeStripBn_Click);
            // 
            // bindingSource
            // 
            this.bindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSource_CurrentItemChanged);
            // 
            // bvGridColumnToolTip
            // 
            this.bvGridColumnToolTip.UseDisplayNames = true;
            // 
            // EditPersonBankverbindungenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bankverbindungenControl);
            this.Name = "EditPersonBankverbindungenControl";
            this.Size = new System.Drawing.Size(531, 634);
            ((System.ComponentModel.ISupportInitialize)(this.bankverbindungenGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.bankverbindungenControl.ResumeLayout(false);
            this.bankverbindungenControl.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.mandantDifinTveEditControl.ResumeLayout(false);
            this.mandantDifinTveEditControl.PerformLayout();
            this.bankStdControl.ResumeLayout(false);
            this.bankStdControl.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region class BankverbindungDisplay

        /// <summary>
        /// Owner of a row's account; None means neither person holds a live assignment. The numeric
        /// values also decide the last step of CompareTo.
        /// </summary>
        private enum BvZuordnung : int
        {
            None = 0,
            Person = 1,
            Ehegatte = 2,
            Beide = 3
        }

        /// <summary>
        /// Grid row for one account. It reads and writes the account's fields, works out the owner
        /// from the assignment lists of person and spouse, and turns changes of owner or standard
        /// use into changes of those lists. It forwards the account's PropertyChanged events so the
        /// grid refreshes.
        /// </summary>
        private sealed class BankverbindungDisplay : INotifyPropertyChanged, IComparable<BankverbindungDisplay>
        {
            /// <summary>
            /// The person being edited; the spouse is always reached through this person.
            /// </summary>
            private readonly Person _personAkt;
            private readonly Bankverbindung _bankverbindung;
            /// <summary>
            /// Standard bank of this account, or null; kept here so it can be found again in the
            /// person lists.
            /// </summary>
            private Standardbank _standardbank;

            internal BankverbindungDisplay(Person personAkt, Bankverbindung bankverbindung)
            {
                _personAkt = personAkt;
                _bankverbindung = bankverbindung;
                // Undone by Detach, which Display calls before dropping the row.
                _bankverbindung.PropertyChanged += new PropertyChangedEventHandler(bankverbindung_PropertyChanged);
            }

            private void bankverbindung_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(e.PropertyName);
            }

            internal void Detach()
            {
                _bankverbindung.PropertyChanged -= bankverbindung_PropertyChanged;
            }

            private NatuerlichePerson Ehegatte
            {
                get
                {
                    NatuerlichePerson np = _personAkt as NatuerlichePerson;
                    if (np != null)
                        return np.Daten.Eigenschaft.Ehegatte;
                    else
                        return null;
                }
            }

            /// <summary>
            /// Lists who holds a not-deleted assignment to this account: the person, the spouse,
            /// both or neither.
            /// </summary>
            private List<Person> Zuordnungen
            {
                get
                {
                    List<Person> zuord = new List<Person>();
                    if (FindBv(false, _personAkt) != null)
                        zuord.Add(_personAkt);
                    if (Ehegatte != null && FindBv(false, Ehegatte) != null)
                        zuord.Add(Ehegatte);

                    return zuord;
                }
            }

            [DisplayName("Zuordnung")]
            [Description("Zu wem die Bankverbindung gehört.")]
            public BvZuordnung Zuordnung
            {
                // Example: live assignments in both lists give Beide, only in the spouse's list
                // give Ehegatte, in neither list give None. Without a spouse, only Person or None
                // can result.
                get
                {
                    List<Person> zuordnungen = Zuordnungen;
                    if (Ehegatte != null)
                    {
                        if (zuordnungen.Contains(Ehegatte) && zuordnungen.Contains(_personAkt))
                            return BvZuordnung.Beide;
                        else if (zuordnungen.Contains(Ehegatte))
                            return BvZuordnung.Ehegatte;
                    }

                    if (zuordnungen.Contains(_personAkt))
                        return BvZuordnung.Person;

                    return BvZuordnung.None;
                }
                // Rewrites the assignments to match the new owner and does nothing when the value
                // is unchanged. Person adds to the person and removes from the spouse, Ehegatte
                // does the reverse, Beide adds to both, and None removes both and clears the
                // standard use.
                set
                {
                    if (Zuordnung != value)
                    {
                        switch (value)
                        {
                            case BvZuordnung.None:
                                RemoveBv();
                                break;
                            case BvZuordnung.Person:
                                SetBv(_personAkt, Ehegatte);
                                break;
                            case BvZuordnung.Ehegatte:
                                SetBv(Ehegatte, _personAkt);
                                break;
                            case BvZuordnung.Beide:
                                // Passing null as the removal target keeps the other owner's
                                // assignment.
                                SetBv(_personAkt, null);
                                SetBv(Ehegatte, null);
                                break;
                        }
                    }
                }
            }

            public string Kontonummer
            {
                get { return this.Bankverbindung.Kontonummer; }
                // Raises its own notification in addition to any the account raises and this row
                // forwards.
                set { this.Bankverbindung.Kontonummer = value; OnPropertyChanged("Kontonummer"); }
            }

            public string IBAN
            {
                get { return this.Bankverbindung.IBAN; }
                set { this.Bankverbindung.IBAN = value; OnPropertyChanged("IBAN"); }
            }

            public string BankName
            {
                get { return this.Bankverbindung.BankName; }
            }

            public string Kontoinhaber
            {
                get { return this.Bankverbindung.Kontoinhaber; }
                set { this.Bankverbindung.Kontoinhaber = value; OnPropertyChanged("Kontoinhaber"); }
            }

            public Bankverbindung Bankverbindung
            {
                get { return _bankverbindung; }
            }

            /// <summary>
            /// Set by the control after the row is created; ResetOtherStandards enumerates it, so
            /// it must be set before the standard use is changed.
            /// </summary>
            [Browsable(false)]
            public Vallalia.ComponentModel.BindingListView<BankverbindungDisplay> List { get; internal set; }

            [DisplayName("Standardbank")]
            [Description("Verwendungszweck für eine Standardbankverbindung")]
            public Bankverwendung StandardbankVerwendung
            {
                // Unbekannt stands for "no standard bank".
                get
                {
                    if (this.Standardbank == null)
                        return Bankverwendung.Unbekannt;
                    else
                        return this.Standardbank.Art;
                }
                // Unbekannt removes the standard bank from both persons' lists (unsaved entries
                // dropped, saved ones flagged deleted) and detaches it. Any other value updates or
                // creates the standard bank and then takes the same use away from every other row.
                // Example: giving row A the use held by row B turns B back to Unbekannt.
                set
                {
                    if (this.StandardbankVerwendung == value)
                        return;

                    if (value == Bankverwendung.Unbekannt)
                    {
                        if (this.Standardbank != null)
                        {
                            List<Person> persons = new List<Person>() { _personAkt };
                            if (Ehegatte != null)
                                persons.Add(Ehegatte);

                            foreach (Person person in persons)
                            {
                                StichtagZuordnung<Standardbank> stdBank = FindStdBank(person);
                                if (stdBank != null)
                                {
                                    stdBank.Geloescht = true;
                                    if (stdBank.Id == 0)
                                        person.Standardbanken.Remove(stdBank);
                                }
                            }

                            this.Standardbank = null;
                        }
                    }
                    else
                    {
                        if (this.Standardbank != null)
                            this.Standardbank.Art = value;
                        else
                        {
                            // A new standard bank points to this row's account and is added to the
                            // lists of the current owners.
                            this.Standardbank = new Standardbank() { Art = value, Bankverbindung = this.Bankverbindung };
                            SetStandardbank();
                        }

                        ResetOtherStandards();
                    }

                    OnPropertyChanged("Standardbank");
                    OnPropertyChanged("StandardbankVerwendung");
                    OnPropertyChanged("IstStandardbank");
                }
            }

            /// <summary>
            /// The recursion ends because each row it resets takes the Unbekannt branch, which does
            /// not call this method.
            /// </summary>
            private void ResetOtherStandards()
            {
                foreach (var item in this.List)
                {
                    if (!object.ReferenceEquals(item, this) && item.StandardbankVerwendung == this.StandardbankVerwendung)
                        item.StandardbankVerwendung = Bankverwendung.Unbekannt;
                }
            }

            [Browsable(false)]
            public Standardbank Standardbank
            {
                get { return _standardbank; }
                internal set { _standardbank = value; }
            }

            /// <summary>
            /// Adds the standard bank to the person's and/or the spouse's list according to the
            /// current owner, skipping lists that already hold it; a row owned by nobody adds none.
            /// </summary>
            private void SetStandardbank()
            {
                if (this.Standardbank != null)
                {
                    BvZuordnung zuordnung = this.Zuordnung;
                    if (zuordnung == BvZuordnung.Beide || zuordnung == BvZuordnung.Person)
                    {
                        if (FindStdBank(_personAkt) == null)
                            _personAkt.AddStandardbanken(this.Standardbank, DateTime.MinValue, DateTime.MaxValue);
                    }
                    if (zuordnung == BvZuordnung.Beide || zuordnung == BvZuordnung.Ehegatte)
                    {
                        if (Ehegatte != null && FindStdBank(Ehegatte) == null)
                            Ehegatte.AddStandardbanken(this.Standardbank, DateTime.MinValue, DateTime.MaxValue);
                    }
                }
            }

            /// <summary>
            /// Removes the account from both persons, then clears the standard use, which also
            /// detaches the standard bank.
            /// </summary>
            internal void RemoveBv()
            {
                SetBv(null, _personAkt);
                SetBv(null, Ehegatte);
                this.StandardbankVerwendung = Bankverwendung.Unbekannt;
            }

            /// <summary>
            /// Removal runs first: an unsaved assignment is dropped from the list and a saved one
            /// is flagged deleted, and the standard bank is treated the same way. Adding then
            /// revives an assignment flagged deleted, which is why FindBv includes deleted ones, or
            /// creates a new one with unlimited validity, and adds the standard bank to the owners.
            /// </summary>
            private void SetBv(Person pAdd, Person pRemove)
            {
                if (pRemove != null)
                {
                    StichtagZuordnung<Bankverbindung> bv = FindBv(false, pRemove);
                    if (bv != null)
                    {
                        if (bv.Id == 0)
                            pRemove.Bankverbindungen.Remove(bv);
                        else
                            bv.Geloescht = true;
                    }

                    StichtagZuordnung<Standardbank> stdBank = FindStdBank(pRemove);
                    if (stdBank != null)
                    {
                        if (stdBank.Id == 0)
                            pRemove.Standardbanken.Remove(stdBank);
                        else
                            stdBank.Geloescht = true;
                    }
                }

                if (pAdd != null)
                {
                    StichtagZuordnung<Bankverbindung> bv = FindBv(true, pAdd);
                    if (bv == null)
                        pAdd.AddBankverbindungen(_bankverbindung, DateTime.MinValue, DateTime.MaxValue);
                    else
                        bv.Geloescht = false;

                    SetStandardbank();
                }
            }

            /// <summary>
            /// Matches by instance or, for saved accounts, by id, so a separately loaded copy of
            /// the same account still matches. With withGeloescht false, deleted assignments and
            /// deleted accounts are ignored.
            /// </summary>
            internal StichtagZuordnung<Bankverbindung> FindBv(bool withGeloescht, Person person)
            {
                Predicate<StichtagZuordnung<Bankverbindung>> match = delegate (StichtagZuordnung<Bankverbindung> item)
                {
                    if (!withGeloescht)
                    {
                        if (item.Geloescht || item.Eigenschaft.Geloescht)
                            return false;
                    }

                    if (ReferenceEquals(item.Eigenschaft, _bankverbindung))
                        return true;
                    if (_bankverbindung.Id > 0 && item.Eigenschaft.Id == _bankverbindung.Id)
                        return true;

                    return false;
                };

                return person.Bankverbindungen.Find(match);
            }

            /// <summary>
            /// Null when the row has no standard bank; otherwise the entry is matched by instance
            /// or saved id.
            /// </summary>
            private StichtagZuordnung<Standardbank> FindStdBank(Person person)
            {
                if (this.Standardbank == null)
                    return null;

                return person.Standardbanken.Find(delegate (StichtagZuordnung<Standardbank> item)
                {
                    return ReferenceEquals(item.Eigenschaft, this.Standardbank) || (item.Eigenschaft.Id > 0 &&
                        item.Eigenschaft.Id == this.Standardbank.Id);
                });
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Orders rows by owner: Person first, then Beide, then the rest by numeric value, so
            /// Person &lt; Beide &lt; None &lt; Ehegatte. Each call works out both owners afresh by
            /// searching the lists.
            /// </summary>
            public int CompareTo(BankverbindungDisplay other)
            {
                BvZuordnung zt = this.Zuordnung;
                BvZuordnung ot = other.Zuordnung;

                if (zt == ot)
                    return 0;

                if (zt == BvZuordnung.Person)
                    return -1;
                else if (ot == BvZuordnung.Person)
                    return 1;

                if (zt == BvZuordnung.Beide)
                    return -1;
                else if (ot == BvZuordnung.Beide)
                    return 1;

                return zt.CompareTo(ot);
            }
        }

        #endregion
    }
}
