/*
 * Edits, for one Mandant, a list of date-bound natural persons, each valid from 1 January of an
 * assessment year until the day before the next entry starts. Once the form is shown, a background
 * worker loads the list. The list is then wrapped in EstPersonenViewModel and bound to the grid
 * and to the edit fields below it, which work on the selected EstPersonViewModel. Changes stay in
 * memory: new or altered entries are found through their Changed flag and removed stored entries
 * are queued. A save worker then writes both inside one transaction. Load, import and save each
 * run on their own worker, and CheckBusy turns down new work while any of them is running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Stamm;
using DrariRia.Import;

namespace DrariRia.Design
{
    public sealed class AbweichendeEstPersonForm : PositionedForm
    {
        /// <summary>
        /// Bindable list of the entries plus the bookkeeping that saving needs: it queues removed
        /// stored entries and keeps end dates consistent after each add, removal or year change.
        /// </summary>
        public class EstPersonenViewModel : Vallalia.ComponentModel.BindingListView<EstPersonViewModel>
        {
            private readonly Mandant _mandant;
            /// <summary>
            /// Stored entries (Id greater than 0) taken out of the list, kept until the save worker
            /// deletes them and its completed handler clears this list.
            /// </summary>
            private readonly List<StichtagZuordnung<NatuerlichePerson>> _toRemove;

            /// <summary>
            /// Wraps each entry of the loaded collection whose Geloescht flag is not set; a null
            /// collection gives an empty list. Loaded entries keep their stored GueltigBis, since
            /// RedateEndedatum is not run here.
            /// </summary>
            public EstPersonenViewModel(Mandant mandant, StichtagZuordnungCollection<NatuerlichePerson> personen)
            {
                // A null mandant is rejected, since MandantId and IsMandantPersonNatuerlichePerson
                // read through it.
                if (mandant == null)
                {
                    throw new ArgumentException("mandant");
                }

                _mandant = mandant;
                _toRemove = new List<StichtagZuordnung<NatuerlichePerson>>();
                if (personen != null)
                {
                    foreach (var personBase in personen)
                    {
                        if (!personBase.Geloescht)
                        {
                            base.Add(new EstPersonViewModel(personBase, this));
                        }
                    }
                }
            }

            public long MandantId { get { return _mandant.Id; } }
            public bool IsMandantPersonNatuerlichePerson { get { return _mandant.Person is NatuerlichePerson; } }

            /// <summary>
            /// True when any entry reports Changed or any stored entry waits for deletion;
            /// OnClosing uses it to decide whether to offer saving.
            /// </summary>
            public bool Changed
            {
                get { return GetSaveItems.Count > 0 || RemoveItems.Count > 0; }
            }

            /// <summary>
            /// Runs just before saving and asks for confirmation in one case only: the list holds
            /// exactly one entry, that entry is new (Id 0), and the first year in the list returned
            /// for the Mandant is earlier than the entry's year. Example: a list starting with 2015
            /// and a new entry for 2018 shows the question, and answering No returns false so Save
            /// stops. Every other case returns true without opening a ManagerPool.
            /// </summary>
            public bool PrecheckEstData(string laufwerk, IWin32Window owner)
            {
                // An empty or null path throws before any check, even when no lookup would be
                // needed.
                if (String.IsNullOrEmpty(laufwerk))
                {
                    throw new ArgumentNullException("laufwerk");
                }

                if (Count == 1)
                {
                    var est = this[0];
                    if (est.StichtagZuordnung.Id == 0)
                    {
                        var vorhandeneSteuerberechnungen = new List<short>();
                        using (var pool = new ManagerPool(laufwerk))
                        {
                            vorhandeneSteuerberechnungen = pool.GetManager<MandantManager>().LoadAvailableSteuerberechnungsjahre(MandantId);
                        }

                        if (vorhandeneSteuerberechnungen.Count > 0)
                        {
                            var erstesJahr = vorhandeneSteuerberechnungen[0];
                            if (erstesJahr < est.Veranlagungsjahr)
                            {
                                string meldung = String.Format("Ihre erste Steuerberechnung wurde für das Veranlagungsjahr {0} erstellt.{1}", erstesJahr, Environment.NewLine) +
                                        String.Format("Jedoch möchten Sie eine ESt-Person mit dem Veranlagungsjahr ab {0} anlegen.{1}{2}", est.Veranlagungsjahr, Environment.NewLine, Environment.NewLine) +
                                        "Möchten Sie trotzdem die ESt-Person anlegen?";
                                if (MessageBox.Show(owner, meldung, "Es existieren ältere Steuerberechnungen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Builds a new list on every read, holding the underlying StichtagZuordnung of each
            /// entry whose Changed flag is set; Changed and the save worker each call it afresh.
            /// </summary>
            public List<StichtagZuordnung<NatuerlichePerson>> GetSaveItems
            {
                get
                {
                    var items = new List<StichtagZuordnung<NatuerlichePerson>>();
                    foreach (var est in this)
                    {
                        if (est.StichtagZuordnung.Changed)
                        {
                            items.Add(est.StichtagZuordnung);
                        }
                    }
                    return items;
                }
            }

            /// <summary>
            /// Collects each entry's Error prefixed with its year, e.g. "2012: Bitte hinterlegen
            /// Sie eine Person." followed by a line break. It returns null, not an empty string,
            /// when no entry has an error, so callers test with IsNullOrEmpty.
            /// </summary>
            public string Error
            {
                get
                {
                    string error = null;
                    foreach (var est in this)
                    {
                        if (!String.IsNullOrEmpty(est.Error))
                        {
                            error += String.Format("{0}: {1}{2}", est.Veranlagungsjahr, est.Error, Environment.NewLine);
                        }
                    }
                    return error;
                }
            }

            public List<StichtagZuordnung<NatuerlichePerson>> RemoveItems
            {
                get { return _toRemove; }
            }

            /// <summary>
            /// Proposes the year for a new entry: one past the highest year in the list. Because
            /// the running maximum starts at 2009, it never goes below 2010 once the list has
            /// entries. Examples: an empty list gives 2009, years 2011 and 2014 give 2015, and only
            /// 2005 gives 2010.
            /// </summary>
            public int GetNextYear()
            {
                var begin = 2009;
                if (Count == 0)
                {
                    return begin;
                }

                foreach (var abweicheneEstPerson in this)
                {
                    if (abweicheneEstPerson.Veranlagungsjahr > begin)
                    {
                        begin = abweicheneEstPerson.Veranlagungsjahr;
                    }
                }
                return begin + 1;
            }

            /// <summary>
            /// Creates an entry holding a fresh NatuerlichePerson, valid from 1 January of
            /// GetNextYear, then appends it and recomputes end dates. The person is written into
            /// Eigenschaft through reflection on that property name; the ?. makes the call do
            /// nothing if no such property is found.
            /// </summary>
            public EstPersonViewModel Add()
            {
                var person = new NatuerlichePerson();
                var personBase = new StichtagZuordnung<NatuerlichePerson>();
                typeof(StichtagZuordnung<NatuerlichePerson>).GetProperty("Eigenschaft")?.SetValue(personBase, person, null);
                personBase.GueltigAb = new DateTime(GetNextYear(), 1, 1);
                var item = new EstPersonViewModel(personBase, this);
                // Resolves to the collection's Add(item) overload, not back to this parameterless
                // method.
                this.Add(item);
                RedateEndedatum();
                return item;
            }

            /// <summary>
            /// Removal hook of the list. Entries with Id greater than 0 are queued for deletion on
            /// the next save; new ones (Id 0) are simply dropped because nothing is stored for them
            /// yet.
            /// </summary>
            protected override void RemoveItem(int index)
            {
                // The item is read before base removal shifts the indexes.
                var item = this[index];
                base.RemoveItem(index);
                if (item?.StichtagZuordnung.Id > 0)
                {
                    _toRemove.Add(item.StichtagZuordnung);
                }
                // End dates are recomputed, so the entry before the removed one now runs until the
                // next remaining one, or becomes open-ended if it is now the last.
                RedateEndedatum();
            }

            /// <summary>
            /// Sets each entry's GueltigBis from a copy of the list sorted by year, walking from
            /// the latest year down. The latest entry gets DateTime.MaxValue; every other entry
            /// gets the day before the next entry's GueltigAb, with the time part dropped. Example:
            /// years 2010, 2013 and 2016 give 2012-12-31, 2015-12-31 and MaxValue. When two entries
            /// share a year, the earlier of the pair keeps its old GueltigBis.
            /// </summary>
            public void RedateEndedatum()
            {
                // Sorting a copy leaves the bound list and the grid's row order untouched.
                var states = new List<EstPersonViewModel>(this);
                states.Sort((x, y) => x.Veranlagungsjahr.CompareTo(y.Veranlagungsjahr));
                for (int i = this.Count - 1; i > -1; i--)
                {
                    var state = states[i];
                    if (i == this.Count - 1)
                    {
                        state.GueltigBis = DateTime.MaxValue;
                        continue;
                    }

                    var next = states[i + 1];
                    state.GueltigBis = state.Veranlagungsjahr != next.Veranlagungsjahr
                                           ? new DateTime(next.GueltigAb.Year, next.GueltigAb.Month, next.GueltigAb.Day).AddDays(-1)
                                           : state.GueltigBis;
                }
            }
        }

        /// <summary>
        /// Grid row and edit-field source for one entry. It reads and writes straight through to
        /// the wrapped StichtagZuordnung and reports validation through IDataErrorInfo, which the
        /// grid (ShowErrors) and the ErrorProvider on the same BindingSource display.
        /// </summary>
        [DebuggerDisplay("Gültig ab: {GueltigAb} - Gültig bis: {GueltigBis}")]
        public class EstPersonViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            private readonly StichtagZuordnung<NatuerlichePerson> _personBase;
            /// <summary>
            /// Owning list, needed for the duplicate-year check and to recompute every entry's end
            /// date when a year changes.
            /// </summary>
            private readonly EstPersonenViewModel _personen;

            public EstPersonViewModel(StichtagZuordnung<NatuerlichePerson> personBase, EstPersonenViewModel personen)
            {
                _personBase = personBase;
                _personen = personen;
            }

            /// <summary>
            /// The year of GueltigAb; setting it moves GueltigAb to 1 January of that year,
            /// discarding any other day.
            /// </summary>
            public int Veranlagungsjahr
            {
                get { return _personBase.GueltigAb.Year; }
                set
                {
                    if (_personBase.GueltigAb.Year == value)
                    {
                        return;
                    }
                    _personBase.GueltigAb = new DateTime(value, 1, 1);
                    // End dates are only recomputed for years 2008 through 2099. A partly typed
                    // year such as 20, which the text box writes on each keystroke, still becomes
                    // GueltigAb but leaves the other entries' GueltigBis unchanged.
                    if (value >= 2008 && value <= 2099)
                    {
                        _personen.RedateEndedatum();
                    }
                    OnPropertyChanged("Veranlagungsjahr");
                    // Refreshes every row, since the duplicate-year errors and end dates of other
                    // entries may have changed too.
                    _personen.ResetBindings();
                }
            }

            public DateTime GueltigAb
            {
                get { return _personBase.GueltigAb; }
                set
                {
                    if (_personBase.GueltigAb == value)
                    {
                        return;
                    }
                    _personBase.GueltigAb = value;
                }
            }

            public DateTime GueltigBis
            {
                get { return _personBase.GueltigBis; }
                set
                {
                    if (_personBase.GueltigBis == value)
                    {
                        return;
                    }
                    _personBase.GueltigBis = value;
                }
            }

            public string Person
            {
                get { return _personBase?.Eigenschaft?.GetFullName(); }
            }

            /// <summary>
            /// A person with the same Id as the current one is ignored. Otherwise it is written to
            /// Eigenschaft by reflection and Person is raised, so the read-only text box and the
            /// grid show the new name.
            /// </summary>
            public NatuerlichePerson PersonBase
            {
                get { return _personBase?.Eigenschaft; }
                set
                {
                    if (_personBase.Eigenschaft?.Id == value.Id)
                    {
                        return;
                    }

                    typeof(StichtagZuordnung<NatuerlichePerson>).GetProperty("Eigenschaft")?.SetValue(_personBase, value, null);
                    OnPropertyChanged("Person");
                }
            }

            /// <summary>
            /// Address code from the person's import information, or null when the person or that
            /// information is missing; the import worker receives it as the code currently linked.
            /// </summary>
            public string AdresscodeMandant
            {
                get { return _personBase.Eigenschaft?.ImportInformation?.Adresscode; }
            }

            public StichtagZuordnung<NatuerlichePerson> StichtagZuordnung { get { return _personBase; } }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Per-column validation: Veranlagungsjahr fails when the year occurs more than once in
            /// the owning list, and Person fails when no person is set or its Id is 0. Any other
            /// column, and a valid one, yields null.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "Veranlagungsjahr":
                            // FindAll includes this entry itself, hence the test for more than one
                            // match.
                            if (_personen.FindAll(x => x.Veranlagungsjahr == Veranlagungsjahr).Count > 1)
                            {
                                return "Das Veranlagungsjahr ist mehrfach vergeben, darf jedoch nur einmal existieren.";
                            }
                            break;
                        case "Person":
                            if (_personBase?.Eigenschaft == null || _personBase.Eigenschaft?.Id == 0)
                            {
                                return "Bitte hinterlegen Sie eine Person.";
                            }
                            break;
                    }
                    return null;
                }
            }

            /// <summary>
            /// Joins both column checks into newline-separated text; with no errors it is the empty
            /// string, which the list-level Error treats as valid.
            /// </summary>
            public string Error
            {
                get
                {
                    var error = new StringBuilder();
                    foreach (var proporty in new[] {"Veranlagungsjahr", "Person"})
                    {
                        var result = ((IDataErrorInfo) this)[proporty];
                        if (!String.IsNullOrEmpty(result))
                        {
                            error.AppendLine(result);
                        }
                    }
                    return error.ToString().Trim();
                }
            }
        }

        private readonly string _laufwerk;
        private readonly Mandant _mandant;
        /// <summary>
        /// Null until the load worker completes with a result; validation, adding and saving all go
        /// through it.
        /// </summary>
        private EstPersonenViewModel _estPersonen;

        private IContainer components;
        private ProfessionalFlexGrid estpersonGrid;
        private BindingSource bindingSource;
        private ToolStripEx toolStripEx;
        private ToolStripButton addEstPersonToolStripButton;
        private ToolStripButton removeEstPersonToolStripButton;
        private ErrorProvider errorProvider;
        private VisualStylePanel editVisualStylePanel;
        private SplitButton splitButton;
        private TextBox personTextBox;
        private TextBox abveranlagungsjahrTextBox;
        private Label label2;
        private Label abveranlagungsjahrLabel;
        private StatusStrip statusStrip;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem selectPersonToolStripMenuItem;
        private ToolStripMenuItem importAdresseToolStripMenuItem;
        private BackgroundWorker importBackgroundWorker;
        private ToolStripProgressBar progressBar;
        private ToolStripStatusLabel statusLabel;
        private BackgroundWorker loadBackgroundWorker;
        private BackgroundWorker saveBackgroundWorker;
        private ToolStripButton saveToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton copyFromMandantPersonToolStripButton;
        private ToolStripMenuItem createNewPersonToolStripMenuItem;
        private VisualStylePanel visualStylePanel1;
        private Button okButton;
        private ToolStripButton createAcccessAdresseToolStripButton;

        public AbweichendeEstPersonForm(string laufwerk, Mandant mandant)
        {
            this.InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            _laufwerk = laufwerk;
            _mandant = mandant ?? throw new ArgumentNullException("mandant");
        }

        /// <summary>
        /// Maps the grid's current row to its bound entry, or null when no row is current. Setting
        /// null clears the selection; setting an entry selects the first row bound to it.
        /// </summary>
        private EstPersonViewModel SelectedEstPerson
        {
            get
            {
                if (estpersonGrid.Row >= 0)
                {
                    return estpersonGrid.Rows[estpersonGrid.Row].DataSource as EstPersonViewModel;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    estpersonGrid.Select(-1, 0, false);
                }

                foreach (Row row in estpersonGrid.Rows)
                {
                    var estPerson = row.DataSource as EstPersonViewModel;
                    if (estPerson != null && estPerson == value)
                    {
                        estpersonGrid.Select(row.Index, 0, true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// True while any of the three workers runs; CheckBusy uses it to turn down new work.
        /// </summary>
        private bool IsBusy { get { return loadBackgroundWorker.IsBusy || importBackgroundWorker.IsBusy || saveBackgroundWorker.IsBusy; } }

        /// <summary>
        /// Loading starts only once the form is visible, so its progress text can appear in the
        /// status strip.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            loadBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// With unsaved changes and the answer Yes, closing is cancelled and Save(true) runs
        /// instead. The save worker's completed handler calls Close again after success, which
        /// passes through here once more. If validation or the precheck stops the save, the form
        /// stays open. Answering No lets the form close and discards the changes.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (_estPersonen != null && _estPersonen.Changed)
            {
                if (MessageBox.Show(this, "Möchten Sie die Änderungen Speichern?", "Speichern", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.Yes)
                {
                    e.Cancel = true;
                    Save(true);
                }
            }
        }

        /// <summary>
        /// Adds an entry with the proposed year, selects its row and selects the text in the year
        /// box so the year can be typed over at once.
        /// </summary>
        private void addEstPersonToolStripButton_Click(object sender, EventArgs e)
        {
            if (_estPersonen == null || CheckBusy())
            {
                return;
            }
            var item = _estPersonen.Add();
            SelectedEstPerson = item;
            abveranlagungsjahrTextBox.SelectAll();
            abveranlagungsjahrTextBox.Focus();
        }

        /// <summary>
        /// Asks before removing. The list's RemoveItem only queues stored entries, so nothing
        /// leaves the database until the next save.
        /// </summary>
        private void removeEstPersonToolStripButton_Click(object sender, EventArgs e)
        {
            var selected = SelectedEstPerson;
            if (selected == null)
            {
                return;
            }

            if (CheckBusy())
            {
                return;
            }

            string question = String.Format("Möchten Sie die ESt-Person {0} wirklich löschen?", selected.Person);
            if (MessageBox.Show(question, "ESt-Person löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                DialogResult.Yes)
            {
                return;
            }
            _estPersonen.Remove(selected);
        }

        /// <summary>
        /// Creates an address in the Vorprogramm for the selected person and links it to the
        /// Mandant's address. It requires that the Mandant person has import information and the
        /// selected person has none, loading both first if they are not yet loaded. The purpose
        /// Steuerpflichtiger is always in the list; Rechnungsempfänger and Korrespondenz are added
        /// when chosen in the dialog. This runs on the UI thread and does not go through CheckBusy.
        /// </summary>
        [ReadWriteDbAccess]
        private void createAcccessAdresseToolStripButton_Click(object sender, EventArgs e)
        {
            var selected = SelectedEstPerson;
            if (selected == null)
            {
                return;
            }

            using (var pool = new ManagerPool(_laufwerk))
            {
                if (!_mandant.Person.ImportInformationLoaded)
                {
                    pool.GetManager<PersonManager>().LoadImportinformation(_mandant.Person, false);
                }

                if (!((Person)selected.StichtagZuordnung.Eigenschaft).ImportInformationLoaded)
                {
                    pool.GetManager<PersonManager>().LoadImportinformation((Person)selected.StichtagZuordnung.Eigenschaft, false);
                }
            }

            if (_mandant.Person.ImportInformation == null)
            {
                MessageBox.Show(this, "Der hinterlegte Mandantkontakt hat keine Verknüpfung zum Vorprogramm.", "Fehlende Verknüpfung vom Mandant", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (((Person)selected.StichtagZuordnung.Eigenschaft).ImportInformation != null)
            {
                MessageBox.Show(this, String.Format("Es existiert bereits eine Adressverknüpfung zu dem Adresscode '{0}'.",
                                                   ((Person)selected.StichtagZuordnung.Eigenschaft).ImportInformation.Adresscode),
                                    "Es existiert bereits eine Adresse zu dieser Person", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            bool rechnugsempfaenger = false;
            bool korrespondenz = false;
            // Cancelling the dialog leaves both flags false, and the address is still created with
            // only the Steuerpflichtiger purpose.
            using (var dialog = new EstPersonAdressenverknuepfungDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    rechnugsempfaenger = dialog.RechnungsempfaengerSelected;
                    korrespondenz = dialog.KorrespondenzSelected;
                }
            }

            string adresscode = null;
            using (var pool = new ManagerPool(_laufwerk))
            {
                using (var personSyncManager = new PersonSyncManager(pool))
                {
                    if (_mandant.Person.ImportInformation != null && selected.StichtagZuordnung.Eigenschaft != null)
                    {
                        Vallalia.Stamm.Adresse adresse;
                        // Hands back through the out parameter the address whose code becomes the
                        // target of the links below.
                        personSyncManager.UpdateAdresse(selected.StichtagZuordnung.Eigenschaft, true, out adresse);
                        adresscode = adresse.Adresscode;

                        using (var connectionPool = new VallaliaConnectionPool(_laufwerk))
                        {
                            var adresszweck = new List<string>() { "Steuerpflichtiger" };
                            if (rechnugsempfaenger)
                            {
                                adresszweck.Add("Rechnungsempfänger");
                            }

                            if (korrespondenz)
                            {
                                adresszweck.Add("Korrespondenz");
                            }
                            // Links run from the Mandant's address code to the new code with the
                            // purposes collected above; GetAdr(0) supplies the connection.
                            AdressenManager.CreateAdressverknuepfungen(connectionPool.GetAdr(0), _mandant.Person.ImportInformation.Adresscode, adresscode, adresszweck);
                        }
                    }
                    MessageBox.Show(this, String.Format("Person wurde im Vorprogramm mit dem Adresscode '{0}' angelegt.", adresscode),
                                    "Adresse angelegt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Lets the user pick an existing natural person. The current person is passed by ref, and
        /// the result replaces it only when the dialog returns true.
        /// </summary>
        private void selectPersonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var selected = SelectedEstPerson;
            if (selected == null)
            {
                return;
            }
            Person personBase = selected.PersonBase;
            if (Selector.ShowDialogPersonen(this, _laufwerk, PersonExtendedTypes.NatuerlichePerson, false, false, ref personBase))
            {
                selected.PersonBase = (NatuerlichePerson)personBase;
            }
        }

        /// <summary>
        /// Opens the editor for a new natural person and assigns it when one is returned; null
        /// means nothing was created.
        /// </summary>
        private void createNewPersonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var selected = SelectedEstPerson;
            if (selected == null)
            {
                return;
            }

            var person = PersonEditor.CreateNewNatuerlichePerson(this, _laufwerk, null, null, DateTime.Now);
            if (person != null)
            {
                selected.PersonBase = person;
            }
        }

        /// <summary>
        /// Lets the user choose an address, then passes the chosen code, the code currently linked
        /// to the entry and the entry itself to the import worker. That worker loads the matching
        /// person for the code in the background.
        /// </summary>
        private void importAdresseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var selected = SelectedEstPerson;
            if (selected == null)
            {
                return;
            }

            if (CheckBusy())
            {
                return;
            }

            MandantenAdresse importAdresse;
            if (AdressenSelector.ShowDialog(this, _laufwerk, 0, AdressLoaderFlags.None, null, out importAdresse))
            {
                string adresscode = importAdresse?.Adresscode;
                importBackgroundWorker.RunWorkerAsync(new Tuple<string, string, EstPersonViewModel>(adresscode, selected.AdresscodeMandant, selected));
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void splitButton_Click(object sender, EventArgs e)
        {
            contextMenuStrip.Show(splitButton, splitButton.SplitHeight, splitButton.SplitWidth + splitButton.Height);
        }

        /// <summary>
        /// The edit panel follows the selection and is enabled only while a row is current.
        /// </summary>
        private void estpersonGrid_SelChange(object sender, EventArgs e)
        {
            CheckEdit();
        }

        private void CheckEdit()
        {
            var selected = SelectedEstPerson;
            editVisualStylePanel.Enabled = selected != null;
        }

        /// <summary>
        /// Runs off the UI thread, so it does not touch the entry. Instead it passes through
        /// e.Result the loaded person, the entry to update and the chosen code for a possible
        /// message.
        /// </summary>
        private void importBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var workArgs = (Tuple<string, string, EstPersonViewModel>)e.Argument;
            importBackgroundWorker.ReportProgress(0, @"Adresscode " + workArgs.Item1 + " wird geprüft und ggf importiert...");

            var personResult = PersonImporter.LoadEstPerson(_laufwerk, workArgs.Item1, workArgs.Item2);

            e.Result = new Tuple<NatuerlichePerson, EstPersonViewModel, string>(personResult, workArgs.Item3, workArgs.Item1);
        }

        /// <summary>
        /// Hides the progress display, then on success puts the loaded person into the entry on the
        /// UI thread. A null person leads to the message that the code is keyed as a company.
        /// </summary>
        private void importBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pg_ProgressChanged(this, new ProgressChangedEventArgs(-1, null));
            if (e.Error != null)
            {
                ExceptionHandler.Show(this, e.Error);
                return;
            }

            var result = (Tuple<NatuerlichePerson, EstPersonViewModel, string>)e.Result;
            if (result != null)
            {
                if (result.Item1 != null)
                {
                    result.Item2.PersonBase = result.Item1;
                    return;
                }
                MessageBox.Show(string.Format("Der Adresscode '{0}' existiert bereits, ist jedoch als Unternehmen geschlüsselt und kann somit nicht als ESt-Person hinterlegt werden.", result.Item3), @"ESt Person", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shared progress handler of the three workers. A negative percentage hides the bar and
        /// the label, which is how the completed handlers reset them by passing -1. The bar is a
        /// marquee, so the percentage value itself is never drawn.
        /// </summary>
        private void pg_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Visible = e.ProgressPercentage >= 0;
            statusLabel.Visible = e.ProgressPercentage >= 0;
            statusLabel.Text = (string)e.UserState;
        }

        /// <summary>
        /// Loads the Mandant's person and its import information if they are not yet loaded, then
        /// all of the Mandant's entries with DateTime.MaxValue as the date argument.
        /// </summary>
        private void loadBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            loadBackgroundWorker.ReportProgress(0, @"Notwendige Daten werden geladen...");

            using (var pool = new ManagerPool(_laufwerk))
            {
                if (!_mandant.PersonLoaded)
                {
                    pool.GetManager<MandantManager>().LoadPerson(_mandant, false);
                }

                if (!_mandant.Person.ImportInformationLoaded)
                {
                    pool.GetManager<PersonManager>().LoadImportinformation(_mandant.Person, false);
                }

                e.Result = pool.GetManager<MandantManager>().LoadAllEstPerson(_mandant.Id, DateTime.MaxValue);
            }
        }

        /// <summary>
        /// Builds the view model from the result and binds it. With no result, the binding source
        /// gets only the row type, so the grid shows columns but no rows and _estPersonen stays
        /// null.
        /// </summary>
        private void loadBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pg_ProgressChanged(this, new ProgressChangedEventArgs(-1, null));
            if (e.Error != null)
            {
                ExceptionHandler.Show(this, e.Error);
                return;
            }

            var personen = (StichtagZuordnungCollection<NatuerlichePerson>)e.Result;
            if (personen != null)
            {
                _estPersonen = new EstPersonenViewModel(_mandant, personen);
                bindingSource.DataSource = _estPersonen;
                return;
            }
            bindingSource.DataSource = typeof(EstPersonenViewModel);
        }

        /// <summary>
        /// Deletes the queued entries first, then saves the changed ones, all inside one
        /// transaction. That transaction is committed only after both steps finish; an exception
        /// skips the commit and reaches the completed handler as e.Error. The close flag passed by
        /// Save comes back through e.Result.
        /// </summary>
        private void saveBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            saveBackgroundWorker.ReportProgress(1, @"Es wird geprüft ob Einstellungen gespeichert werden müssen...");

            using (var pool = new ManagerPool(_laufwerk))
            {
                using (DbTransaction transaction = pool.StartTransaction())
                {
                    var remove = _estPersonen.RemoveItems;
                    if (remove.Count > 0)
                    {
                        saveBackgroundWorker.ReportProgress(1, @"ESt-Person werden entfernt...");
                        foreach (var personBase in remove)
                        {
                            pool.GetManager<MandantManager>().RemoveEstPerson(personBase.Id);
                        }
                    }

                    var save = _estPersonen.GetSaveItems;
                    if (save.Count > 0)
                    {
                        saveBackgroundWorker.ReportProgress(1, @"ESt-Person Einstellungen werden gespeichert...");
                        pool.GetManager<MandantManager>().SaveEstPersonen(_estPersonen.MandantId, save);
                    }

                    if (transaction != null)
                    {
                        transaction.Commit();
                    }
                }
            }
            e.Result = (bool)e.Argument;
        }

        private void saveBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pg_ProgressChanged(this, new ProgressChangedEventArgs(-1, null));
            if (e.Error != null)
            {
                ExceptionHandler.Show(this, e.Error);
                return;
            }
            // The queue is cleared only after success, so after a failure the same deletions are
            // attempted on the next save.
            _estPersonen.RemoveItems.Clear();
            if ((bool)e.Result)
            {
                Close();
            }
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            Save(false);
        }

        /// <summary>
        /// Saving is refused while a worker runs, when any entry has a validation error, or when
        /// PrecheckEstData declines. closeAfterSave travels through the worker and decides whether
        /// the form closes afterwards.
        /// </summary>
        private void Save(bool closeAfterSave)
        {
            if (CheckBusy())
            {
                return;
            }

            var error = _estPersonen.Error;
            if (!String.IsNullOrEmpty(error))
            {
                MessageBox.Show(this, @"Bitte korrigieren Sie folgende Eingaben: " + Environment.NewLine + error, @"Fehlerhafte Eingaben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!_estPersonen.PrecheckEstData(_laufwerk, this))
            {
                return;
            }

            saveBackgroundWorker.RunWorkerAsync(closeAfterSave);
        }

        /// <summary>
        /// Returns true, after telling the user, when any worker is running; callers then abort
        /// their action.
        /// </summary>
        private bool CheckBusy()
        {
            if (IsBusy)
            {
                MessageBox.Show(this, "Es läuft bereits ein Prozess, bitte warten Sie diesen ab und versuchen es erneut.", "Prozess läuft bereits", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens a comparison between the Mandant's own person and the selected entry's person.
        /// This happens only when the Mandant person is a natural person and no entry has a
        /// validation error.
        /// </summary>
        private void copyFromMandantPersonToolStripButton_Click(object sender, EventArgs e)
        {
            var selected = SelectedEstPerson;
            if (selected == null)
            {
                return;
            }
            var person = _mandant.Person as NatuerlichePerson;
            if (person == null)
            {
                return;
            }

            var error = _estPersonen.Error;
            if (!String.IsNullOrEmpty(error))
            {
                MessageBox.Show(this, @"Bitte korrigieren Sie folgende Eingaben: " + Environment.NewLine + error, @"Fehlerhafte Eingaben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (var form = new PersonenAbgleichForm(_laufwerk, "Abgleich von Mandant-Person zu ESt-Person", person, "Mandant-Person", selected.PersonBase, "ESt-Person"))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Double-clicking a row opens that entry's person in the person editor; persons with an Id
        /// of 0 or less are ignored.
        /// </summary>
        private void estpersonGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (estpersonGrid.Row < 0)
            {
                return;
            }

            var selected = SelectedEstPerson;
            if (selected == null || selected.PersonBase.Id <= 0)
            {
                return;
            }

            Editor.ShowDialogPerson(this, _laufwerk, selected.PersonBase.Id);
        }

        /// <summary>
        /// Disposing components also disposes the BindingSource, ErrorProvider and context menu,
        /// which were created with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: toolbar, grid, edit panel with year and person fields, OK bar and
        /// status strip. The year box binds with null shown as 0 and the format ####. Both boxes
        /// write to the source on every change, so typing runs the Veranlagungsjahr setter per
        /// keystroke. The ErrorProvider shares the BindingSource and shows the IDataErrorInfo
        /// messages beside the boxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(AbweichendeEstPersonForm));
            this.estpersonGrid = new ProfessionalFlexGrid();
            this.bindingSource = new BindingSource(this.components);
            this.toolStripEx = new ToolStripEx();
            this.saveToolStripButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.addEstPersonToolStripButton = new ToolStripButton();
            this.removeEstPersonToolStripButton = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.copyFromMandantPersonToolStripButton = new ToolStripButton();
            this.errorProvider = new ErrorProvider(this.components);
            this.personTextBox = new TextBox();
            this.abveranlagungsjahrTextBox = new TextBox();
            this.statusStrip = new StatusStrip();
            this.progressBar = new ToolStripProgressBar();
            this.statusLabel = new ToolStripStatusLabel();
            this.editVisualStylePanel = new VisualStylePanel();
            this.splitButton = new SplitButton();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.selectPersonToolStripMenuItem = new ToolStripMenuItem();
            this.createNewPersonToolStripMenuItem = new ToolStripMenuItem();
            this.importAdresseToolStripMenuItem = new ToolStripMenuItem();
            this.label2 = new Label();
            this.abveranlagungsjahrLabel = new Label();
            this.importBackgroundWorker = new BackgroundWorker();
            this.loadBackgroundWorker = new BackgroundWorker();
            this.saveBackgroundWorker = new BackgroundWorker();
            this.visualStylePanel1 = new VisualStylePanel();
            this.okButton = new Button();
            this.createAcccessAdresseToolStripButton = new ToolStripButton();
            ((ISupportInitialize)this.estpersonGrid).BeginInit();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            this.toolStripEx.SuspendLayout();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            this.statusStrip.SuspendLayout();
            this.editVisualStylePanel.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.visualStylePanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // estpersonGrid
            // 
            this.estpersonGrid.AllowDragging = AllowDraggingEnum.None;
            this.estpersonGrid.AutoGenerateColumns = false;
            this.estpersonGrid.AutoResize = false;
            this.estpersonGrid.AutoSearch = AutoSearchEnum.FromCursor;
            this.estpersonGrid.ColumnInfo = resources.GetString("estpersonGrid.ColumnInfo");
            this.estpersonGrid.DataSource = this.bindingSource;
            this.estpersonGrid.Dock = DockStyle.Fill;
            this.estpersonGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.estpersonGrid.ExtendLastCol = true;
            this.estpersonGrid.Location = new Point(0, 25);
            this.estpersonGrid.MinimumSize = new Size(200, 200);
            this.estpersonGrid.Name = "estpersonGrid";
            this.estpersonGrid.Rows.Count = 1;
            this.estpersonGrid.Rows.DefaultSize = 17;
            this.estpersonGrid.SelectionMode = SelectionModeEnum.Row;
            this.estpersonGrid.ShowButtons = ShowButtonsEnum.Always;
            this.estpersonGrid.ShowErrors = true;
            this.estpersonGrid.Size = new Size(672, 246);
            this.estpersonGrid.StyleInfo = resources.GetString("estpersonGrid.StyleInfo");
            this.estpersonGrid.TabIndex = 1;
            this.estpersonGrid.SelChange += new EventHandler(this.estpersonGrid_SelChange);
            this.estpersonGrid.MouseDoubleClick += new MouseEventHandler(this.estpersonGrid_MouseDoubleClick);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(EstPersonViewModel);
            // 
            // toolStripEx
            // 
            this.toolStripEx.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripEx.Items.AddRange(new ToolStripItem[] {
                this.saveToolStripButton,
                this.toolStripSeparator1,
                this.addEstPersonToolStripButton,
                this.removeEstPersonToolStripButton,
                this.toolStripSeparator2,
                this.createAcccessAdresseToolStripButton,
                this.copyFromMandantPersonToolStripButton});
            this.toolStripEx.Location = new Point(0, 0);
            this.toolStripEx.Name = "toolStripEx";
            this.toolStripEx.Size = new Size(672, 25);
            this.toolStripEx.TabIndex = 2;
            this.toolStripEx.Text = "toolStripEx1";
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = Vallalia.Properties.Resources.doc_save;
            this.saveToolStripButton.ImageTransparentColor = Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new Size(23, 22);
            this.saveToolStripButton.Text = "Speichern";
            this.saveToolStripButton.Click += new EventHandler(this.saveToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // addEstPersonToolStripButton
            // 
            this.addEstPersonToolStripButton.Image = Vallalia.Properties.Resources.cp_add;
            this.addEstPersonToolStripButton.ImageTransparentColor = Color.Magenta;
            this.addEstPersonToolStripButton.Name = "addEstPersonToolStripButton";
            this.addEstPersonToolStripButton.Size = new Size(145, 22);
            this.addEstPersonToolStripButton.Text = "ESt Person hinzufügen";
            this.addEstPersonToolStripButton.Click += new EventHandler(this.addEstPersonToolStripButton_Click);
            // 
            // removeEstPersonToolStripButton
            // 
            this.removeEstPersonToolStripButton.Image = Vallalia.Properties.Resources.cp_delete;
            this.removeEstPersonToolStripButton.ImageTransparentColor = Color.Magenta;
            this.removeEstPersonToolStripButton.Name = "removeEstPersonToolStripButton";
            this.removeEstPersonToolStripButton.Size = new Size(136, 22);
            this.removeEstPersonToolStripButton.Text = "ESt Person entfernen";
            this.removeEstPersonToolStripButton.Click += new EventHandler(this.removeEstPersonToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // copyFromMandantPersonToolStripButton
            // 
            this.copyFromMandantPersonToolStripButton.Enabled = false;
            this.copyFromMandantPersonToolStripButton.Image = Vallalia.Properties.Resources.ConvertPerson;
            this.copyFromMandantPersonToolStripButton.ImageTransparentColor = Color.Magenta;
            this.copyFromMandantPersonToolStripButton.Name = "copyFromMandantPersonToolStripButton";
            this.copyFromMandantPersonToolStripButton.Size = new Size(285, 20);
            this.copyFromMandantPersonToolStripButton.Text = "Eigenschaften aus Mandant-Person übernehmen";
            this.copyFromMandantPersonToolStripButton.Visible = false;
            this.copyFromMandantPersonToolStripButton.Click += new EventHandler(this.copyFromMandantPersonToolStripButton_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.DataSource = this.bindingSource;
            // 
            // personTextBox
            // 
            this.personTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "Person", true, DataSourceUpdateMode.OnPropertyChanged));
            this.errorProvider.SetIconAlignment(this.personTextBox, ErrorIconAlignment.MiddleLeft);
            this.personTextBox.Location = new Point(143, 29);
            this.personTextBox.Name = "personTextBox";
            this.personTextBox.ReadOnly = true;
            this.personTextBox.Size = new Size(234, 20);
            this.personTextBox.TabIndex = 3;
            // 
            // abveranlagungsjahrTextBox
            // 
            this.abveranlagungsjahrTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "Veranlagungsjahr", true, DataSourceUpdateMode.OnPropertyChanged, "0", "####"));
            this.errorProvider.SetIconAlignment(this.abveranlagungsjahrTextBox, ErrorIconAlignment.MiddleLeft);
            this.abveranlagungsjahrTextBox.Location = new Point(143, 3);
            this.abveranlagungsjahrTextBox.MaxLength = 4;
            this.abveranlagungsjahrTextBox.Name = "abveranlagungsjahrTextBox";
            this.abveranlagungsjahrTextBox.Size = new Size(100, 20);
            this.abveranlagungsjahrTextBox.TabIndex = 1;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
                this.progressBar,
                this.statusLabel});
            this.statusStrip.Location = new Point(0, 356);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new Size(672, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(100, 16);
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.Visible = false;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(0, 17);
            this.statusLabel.Visible = false;
            // 
            // editVisualStylePanel
            // 
            this.editVisualStylePanel.Controls.Add(this.splitButton);
            this.editVisualStylePanel.Controls.Add(this.personTextBox);
            this.editVisualStylePanel.Controls.Add(this.abveranlagungsjahrTextBox);
            this.editVisualStylePanel.Controls.Add(this.label2);
            this.editVisualStylePanel.Controls.Add(this.abveranlagungsjahrLabel);
            this.editVisualStylePanel.Dock = DockStyle.Bottom;
            this.editVisualStylePanel.Enabled = false;
            this.editVisualStylePanel.Location = new Point(0, 271);
            this.editVisualStylePanel.Name = "editVisualStylePanel";
            this.editVisualStylePanel.Size = new Size(672, 53);
            this.editVisualStylePanel.TabIndex = 4;
            // 
            // splitButton
            // 
            this.splitButton.ClickedImage = "Clicked";
            this.splitButton.ContextMenuStrip = this.contextMenuStrip;
            this.splitButton.DisabledImage = "Disabled";
            this.splitButton.FocusedImage = "Focused";
            this.splitButton.HoverImage = "Hover";
            this.splitButton.ImageKey = "Normal";
            this.splitButton.Location = new Point(383, 27);
            this.splitButton.Name = "splitButton";
            this.splitButton.NormalImage = "Normal";
            this.splitButton.Size = new Size(77, 23);
            this.splitButton.TabIndex = 4;
            this.splitButton.Text = "Auswahl";
            this.splitButton.TextAlign = ContentAlignment.MiddleLeft;
            this.splitButton.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.splitButton.UseVisualStyleBackColor = true;
            this.splitButton.Click += new EventHandler(this.splitButton_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.selectPersonToolStripMenuItem,
                this.createNewPersonToolStripMenuItem,
                this.importAdresseToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new Size(511, 70);
            // 
            // selectPersonToolStripMenuItem
            // 
            this.selectPersonToolStripMenuItem.Name = "selectPersonToolStripMenuItem";
            this.selectPersonToolStripMenuItem.Size = new Size(510, 22);
            this.selectPersonToolStripMenuItem.Text = "Person aus vallalia.stammdaten auswählen";
            this.selectPersonToolStripMenuItem.Click += new EventHandler(this.selectPersonToolStripMenuItem_Click);
            // 
            // createNewPersonToolStripMenuItem
            // 
            this.createNewPersonToolStripMenuItem.Name = "createNewPersonToolStripMenuItem";
            this.createNewPersonToolStripMenuItem.Size = new Size(510, 22);
            this.createNewPersonToolStripMenuItem.Text = "Person in vallalia.stammdaten anlegen";
            this.createNewPersonToolStripMenuItem.Click += new EventHandler(this.createNewPersonToolStripMenuItem_Click);
            // 
            // importAdresseToolStripMenuItem
            // 
            this.importAdresseToolStripMenuItem.Name = "importAdresseToolStripMenuItem";
            this.importAdresseToolStripMenuItem.Size = new Size(510, 22);
            this.importAdresseToolStripMenuItem.Text = "Adresse aus dem Vorprogramm auswählen, importieren und als Person verknüpfen";
            this.importAdresseToolStripMenuItem.Click += new EventHandler(this.importAdresseToolStripMenuItem_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 32);
            this.label2.Name = "label2";
            this.label2.Size = new Size(40, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Person";
            // 
            // abveranlagungsjahrLabel
            // 
            this.abveranlagungsjahrLabel.AutoSize = true;
            this.abveranlagungsjahrLabel.Location = new Point(12, 6);
            this.abveranlagungsjahrLabel.Name = "abveranlagungsjahrLabel";
            this.abveranlagungsjahrLabel.Size = new Size(104, 13);
            this.abveranlagungsjahrLabel.TabIndex = 0;
            this.abveranlagungsjahrLabel.Text = "ab Veranlagungsjahr";
            // 
            // importBackgroundWorker
            // 
            this.importBackgroundWorker.WorkerReportsProgress = true;
            this.importBackgroundWorker.DoWork += new DoWorkEventHandler(this.importBackgroundWorker_DoWork);
            this.importBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.pg_ProgressChanged);
            this.importBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.importBackgroundWorker_RunWorkerCompleted);
            // 
            // loadBackgroundWorker
            // 
            this.loadBackgroundWorker.WorkerReportsProgress = true;
            this.loadBackgroundWorker.DoWork += new DoWorkEventHandler(this.loadBackgroundWorker_DoWork);
            this.loadBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.pg_ProgressChanged);
            this.loadBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.loadBackgroundWorker_RunWorkerCompleted);
            // 
            // saveBackgroundWorker
            // 
            this.saveBackgroundWorker.WorkerReportsProgress = true;
            this.saveBackgroundWorker.DoWork += new DoWorkEventHandler(this.saveBackgroundWorker_DoWork);
            this.saveBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.pg_ProgressChanged);
            this.saveBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.saveBackgroundWorker_RunWorkerCompleted);
            // 
            // visualStylePanel1
            // 
            this.visualStylePanel1.BorderSides = ToolStripStatusLabelBorderSides.Top;
            this.visualStylePanel1.BorderStyle = BorderStyle.FixedSingle;
            this.visualStylePanel1.Controls.Add(this.okButton);
            this.visualStylePanel1.Dock = DockStyle.Bottom;
            this.visualStylePanel1.Location = new Point(0, 324);
            this.visualStylePanel1.Name = "visualStylePanel1";
            this.visualStylePanel1.Size = new Size(672, 32);
            this.visualStylePanel1.TabIndex = 5;
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.None;
            this.okButton.Location = new Point(299, 5);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // createAcccessAdresseToolStripButton
            // 
            this.createAcccessAdresseToolStripButton.Image = Vallalia.Properties.Resources.user_vk;
            this.createAcccessAdresseToolStripButton.ImageTransparentColor = Color.Magenta;
            this.createAcccessAdresseToolStripButton.Name = "createAcccessAdresseToolStripButton";
            this.createAcccessAdresseToolStripButton.Size = new Size(289, 22);
            this.createAcccessAdresseToolStripButton.Text = "Person im Vorprogramm anlegen und verknüpfen";
            this.createAcccessAdresseToolStripButton.Click += new EventHandler(this.createAcccessAdresseToolStripButton_Click);
            // 
            // AbweichendeEstPersonForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(672, 378);
            this.Controls.Add(this.estpersonGrid);
            this.Controls.Add(this.editVisualStylePanel);
            this.Controls.Add(this.visualStylePanel1);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStripEx);
            this.MinimumSize = new Size(490, 400);
            this.Name = "AbweichendeEstPersonForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Abweichende ESt Person";
            ((ISupportInitialize)this.estpersonGrid).EndInit();
            ((ISupportInitialize)this.bindingSource).EndInit();
            this.toolStripEx.ResumeLayout(false);
            this.toolStripEx.PerformLayout();
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.editVisualStylePanel.ResumeLayout(false);
            this.editVisualStylePanel.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.visualStylePanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
