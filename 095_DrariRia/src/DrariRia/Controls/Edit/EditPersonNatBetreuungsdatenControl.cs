/*
 * Edits the care data of one natural person: legal representation with the patient and
 * advance-directive documents, custody, and cost coverage by up to four funding bodies. SetPerson
 * loads all three record lists through the managers, picks for each the record in force on the
 * Stichtag, and binds it to one of three BindingSources. From then on, bound controls and the
 * button handlers write straight into those current records. A change to a valid-from date clones
 * the current record into a new one held under key 0. Save later writes each section whose record
 * reports Changed, using a manager pool from the caller. The person field and the text captured on
 * entering a valid-from box are the state shared by all handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.Kanzlei;
using DrariRia.Design;

using Data = global::Vallalia.Data;
namespace DrariRia.Controls.Edit {
    /// <summary>
    /// Steuerelement zur Anzeige der Betreuungsdaten einer Person in den Stammdaten
    /// </summary>

    [System.ComponentModel.DesignerCategory("UserControl")]
    [System.ComponentModel.Description("Steuerelement zur Anzeige der Betreuungsdaten einer Person in den Stammdaten")]
    internal class EditPersonNatBetreuungsdatenControl : EditBaseControl {

        #region Felder

        /// <summary>
        /// Personendaten
        /// </summary>

        private NatuerlichePerson person;

        #endregion

        #region Standard

        /// <summary>
        /// InitializeComponent must run first, because CreateBindings and SetTooltips use the
        /// controls and the components container it creates. The bindings are made once here,
        /// against the record types, so they exist before any person is set.
        /// </summary>
        public EditPersonNatBetreuungsdatenControl() {
            InitializeComponent();

            // Bindings anlegen

            CreateBindings();

            // Tooltips anlegen

            SetTooltips();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Anzeige der Überschrift
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Headline {
            // Always reports false, and the setter drops its value, so the assignment of Headline
            // in InitializeComponent has no effect on this control.
            get { return false; }
            set {}
        }

        /// <summary>
        /// Readonly-Status setzen/lesen
        /// </summary>
        public override bool ReadOnly {
            get {
                return base.ReadOnly;
            }
            set {
                base.ReadOnly = value;
            }
        }

        /// <summary>
        /// Initialisierung der Klasse
        /// </summary>
        /// <param name="laufwerk">Laufwerk, auf dem die Daten liegen</param>
        /// <param name="stichtag">Stichtag der Anwendung</param>
        /// <param name="connection">Datenbankverbindung</param>
        public override void Init(string laufwerk, DateTime? stichtag, Data.VallaliaDbConnection connection) {
            // Adds nothing to the base initialisation. The loaders and dialogs below read the
            // Laufwerk and Stichtag properties of the base class, not fields of their own.
            base.Init(laufwerk, stichtag, connection);

        }

        /// <summary>
        /// Daten ist im Steuerelement geändert wurden
        /// </summary>
        public override bool Changed {
            get {
                // Because && binds tighter than ||, each null check guards only its own record's
                // flag. With no person the result is false. Otherwise it is true as soon as any
                // one of the three current records exists and has Changed set; for example, only
                // Kostenuebernahme changed gives true.
                if (person != null && (person.Vertretungsberechtigung != null && person.Vertretungsberechtigung.Changed || person.Erziehungsberechtigung != null 
                    && person.Erziehungsberechtigung.Changed || person.Kostenuebernahme != null && person.Kostenuebernahme.Changed))
                    return true;
                else
                    return false;
            }
            // The setter ignores its value. Changed is always recomputed from the flags of the
            // three records, so assigning it changes nothing.
            set {
            }
        }
      
        #endregion

        #region Steuerelement

        /// <summary>
        /// Erzeugen der Bindungen und Verknüpfungen mit den Steuerelementen
        /// </summary>
        /// 
        private void CreateBindings() {

            // Datenbindung  Vertretungsberechtigung 

            vertretungsBerBindingSource.DataSource = typeof(Vertretungsberechtigung);

            ((ISupportInitialize)vertretungsBerBindingSource).BeginInit();
            // The DataSource was set to the type just above, so the binding can resolve property
            // names while no record is bound yet. OnPropertyChanged writes every edit into the
            // current record at once, so its Changed flag can turn true while the user is still
            // typing.
            vertretungsBerTxt.DataBindings.Add("Text", vertretungsBerBindingSource, "Vetretungsberechtigter", false, DataSourceUpdateMode.OnPropertyChanged);
            // Date boxes update only on validation, so a half-typed date is not parsed on each
            // keystroke. bindingGueltig_Format turns the stored DateTime into the displayed text.
            vertretungsBerGueltigAbTxt.DataBindings.Add("Text", vertretungsBerBindingSource, "GueltigAb", false, DataSourceUpdateMode.OnValidation).Format += new ConvertEventHandler(bindingGueltig_Format);
            patientenVerfuegungChk.DataBindings.Add("Checked", vertretungsBerBindingSource, "Patientenverfuegung", false, DataSourceUpdateMode.OnPropertyChanged);
            // A navigation path: the box shows the Dateiname of the nested document object, not a
            // property of the Vertretungsberechtigung itself.
            dokumentPatientenVerfügungTxt.DataBindings.Add("Text", vertretungsBerBindingSource, "DokumentPatientenVerfuegung.Dateiname", false, DataSourceUpdateMode.OnPropertyChanged);
            vorsorgeVerfuegungChk.DataBindings.Add("Checked", vertretungsBerBindingSource, "Vorsorgeverfuegung", false, DataSourceUpdateMode.OnPropertyChanged);
            dokumentVorsorgeVerfügungTxt.DataBindings.Add("Text", vertretungsBerBindingSource, "DokumentVorsorgeVerfuegung.Dateiname", false, DataSourceUpdateMode.OnPropertyChanged);
            ((ISupportInitialize)vertretungsBerBindingSource).EndInit();

            // Datenbindung Erziehungsberechtigung

            erziehungsBerBindingSource.DataSource = typeof(Erziehungsberechtigung);

            ((ISupportInitialize)erziehungsBerBindingSource).BeginInit();
            // Five custody flags on the Erziehungsberechtigung. The CheckedChanged handlers below
            // keep them mutually exclusive in the UI, and the binding writes each toggle straight
            // back.
            erziehungsBerLeiblVaterChk.DataBindings.Add("Checked", erziehungsBerBindingSource, "ErziehungsberechtigungLeiblVater", false, DataSourceUpdateMode.OnPropertyChanged);
            erziehungsBerLeiblMutterChk.DataBindings.Add("Checked", erziehungsBerBindingSource, "ErziehungsberechtigungLeiblMutter", false, DataSourceUpdateMode.OnPropertyChanged);
            erziehungsBerAdoptivElternChk.DataBindings.Add("Checked", erziehungsBerBindingSource, "ErziehungsberechtigungAdoptiveltern", false, DataSourceUpdateMode.OnPropertyChanged);
            erziehungsBerBehoerdeChk.DataBindings.Add("Checked", erziehungsBerBindingSource, "ErziehungsberechtigungBehoerde", false, DataSourceUpdateMode.OnPropertyChanged);
            erziehungsBerVormundChk.DataBindings.Add("Checked", erziehungsBerBindingSource, "ErziehungsberechtigungVormund", false, DataSourceUpdateMode.OnPropertyChanged);

            // These boxes are disabled in the designer. They only display the linked person or
            // authority; changing the link goes through the "..." and remove buttons.
            leiblicherVaterTxt.DataBindings.Add("Text", erziehungsBerBindingSource, "LeiblicherVater", false, DataSourceUpdateMode.OnPropertyChanged);
            leiblicheMutterTxt.DataBindings.Add("Text", erziehungsBerBindingSource, "LeiblicheMutter", false, DataSourceUpdateMode.OnPropertyChanged);
            adoptivElternTxt.DataBindings.Add("Text", erziehungsBerBindingSource, "Adoptiveltern", false, DataSourceUpdateMode.OnPropertyChanged);
            behoerdeTxt.DataBindings.Add("Text", erziehungsBerBindingSource, "Behoerde", false, DataSourceUpdateMode.OnPropertyChanged);
            vormundTxt.DataBindings.Add("Text", erziehungsBerBindingSource, "Vormund", false, DataSourceUpdateMode.OnPropertyChanged);

            // Same validation-time binding and formatting as the other two Gültig-ab boxes. Its
            // Validated handler may replace the bound record with a new one.
            erziehungsBerGueltigAbTxt.DataBindings.Add("Text", erziehungsBerBindingSource, "GueltigAb", false, DataSourceUpdateMode.OnValidation).Format += new ConvertEventHandler(bindingGueltig_Format);
            ((ISupportInitialize)erziehungsBerBindingSource).EndInit();

            // Datenbindungen Kostenübernahme

            kostenUenBindingSource.DataSource = typeof(Kostenuebernahme);

            ((ISupportInitialize)kostenUenBindingSource).BeginInit();
            // The funding-body names are display-only; the four pairs of buttons set or clear
            // them.
            kostentraeger1Txt.DataBindings.Add("Text", kostenUenBindingSource, "Kostentraeger1", false, DataSourceUpdateMode.OnPropertyChanged);
            kostentraeger2Txt.DataBindings.Add("Text", kostenUenBindingSource, "Kostentraeger2", false, DataSourceUpdateMode.OnPropertyChanged);
            kostentraeger3Txt.DataBindings.Add("Text", kostenUenBindingSource, "Kostentraeger3", false, DataSourceUpdateMode.OnPropertyChanged);
            kostentraeger4Txt.DataBindings.Add("Text", kostenUenBindingSource, "Kostentraeger4", false, DataSourceUpdateMode.OnPropertyChanged);

            // Percent boxes are editable and write on each change. The remove buttons for the
            // funding bodies set them to "0" through this binding.
            prozent1Txt.DataBindings.Add("Text", kostenUenBindingSource, "Prozent1", false, DataSourceUpdateMode.OnPropertyChanged);
            prozent2Txt.DataBindings.Add("Text", kostenUenBindingSource, "Prozent2", false, DataSourceUpdateMode.OnPropertyChanged);
            prozent3Txt.DataBindings.Add("Text", kostenUenBindingSource, "Prozent3", false, DataSourceUpdateMode.OnPropertyChanged);
            prozent4Txt.DataBindings.Add("Text", kostenUenBindingSource, "Prozent4", false, DataSourceUpdateMode.OnPropertyChanged);

            // Third valid-from box; the same Enter and Validated handling as the other two
            // applies.
            kostenUenBerGueltigAbTxt.DataBindings.Add("Text", kostenUenBindingSource, "GueltigAb", false, DataSourceUpdateMode.OnValidation).Format += new ConvertEventHandler(bindingGueltig_Format);
            ((ISupportInitialize)kostenUenBindingSource).EndInit();
        }

        /// <summary>
        /// Person setzen und anzeigen
        /// </summary>
        /// <param name="pers">Natürliche Person</param>
        internal void SetPerson(NatuerlichePerson pers, Data.VallaliaDbConnection connection, bool reload) {
            // The field is stored before the null branch, so after SetPerson(null) the handlers'
            // null checks see no person.
            person = pers;

            // Clears the error mark left from the last check before other data is shown.
            ClearErrors();

            // Putting the types back as DataSource empties the bound controls but keeps all
            // bindings in place. Dispose uses this path to detach the business objects.
            if (person == null) {
                vertretungsBerBindingSource.DataSource = typeof(Vertretungsberechtigung);
                erziehungsBerBindingSource.DataSource = typeof(Erziehungsberechtigung);
                kostenUenBindingSource.DataSource = typeof(Kostenuebernahme);
                return;
            }

            // Personendaten laden

            if (reload) {
                // With reload set, the cached record collections are dropped before the loaders
                // run. The same flag is also passed to each manager call below.
                person.Vertretungsberechtigungen = null;
                person.Erziehungsberechtigungen = null;
                person.Kostenuebernahmen = null;
            }
            // The three sections load one after another, each in its own ManagerPool on the same
            // connection. Each loader also binds its section and resets its Changed flag.
            LoadVertretungsberechtigung(connection, reload);
            LoadErziehungsberechtigung(connection, reload);
            LoadKostenuebernahme(connection, reload);
        }

        /// <summary>
        /// Person setzen und anzeigen
        /// </summary>
        /// <param name="pers">Natürliche Person</param>
        internal void SetPerson(NatuerlichePerson pers, Data.VallaliaDbConnection connection) {
            // Shortcut for the common case: uses the collections already held by the person and
            // does not force a reload.
            SetPerson(pers, connection, false);
        }

        /// <summary>
        /// Vertretungsberechtigungen der Person zum Stichtag laden
        /// </summary>
        private void LoadVertretungsberechtigung(Data.VallaliaDbConnection connection, bool reload) {

            // The pool and the managers taken from it live only for this block. Binding and the
            // Changed reset happen after it closes.
            using (var pool = new ManagerPool(Laufwerk, connection)) {
                // One manager loads the linked objects of the chosen record, the other fills the
                // person's collection of records.
                VertretungsberechtigungManager vertretungsBerMgr = pool.GetManager<VertretungsberechtigungManager>();
                NatuerlichePersonManager personMgr = pool.GetManager<NatuerlichePersonManager>();

                // Vertretungsberechtigungen der Person holen

                personMgr.LoadVertretungsberechtigungen(this.person, reload);

                // passende Daten holen

                person.Vertretungsberechtigung = GetVertretungsberechtigung(new List<Vertretungsberechtigung>(person.Vertretungsberechtigungen.Values), Stichtag);
  
                // Vertretungsberechtigter laden

                vertretungsBerMgr.LoadPerson(person.Vertretungsberechtigung, reload);

                // After GetVertretungsberechtigung has picked the record valid on the Stichtag,
                // its linked person and both documents are loaded so the bindings have something
                // to show. Its Changed flag is cleared after binding, so the Changed getter
                // reports only edits made after loading.
                vertretungsBerMgr.LoadVetretungsberechtigter(person.Vertretungsberechtigung, reload);
                // Loads the document object that the nested Dateiname binding reads.
                vertretungsBerMgr.LoadDokumentPatientenVerfuegung(person.Vertretungsberechtigung, reload);
                // Loads the second document object; this one is read by the Vorsorgeverfügung
                // binding.
                vertretungsBerMgr.LoadDokumentVorsorgeVerfuegung(person.Vertretungsberechtigung, reload);
            }

            // anzeigen

            vertretungsBerBindingSource.DataSource = person.Vertretungsberechtigung;

            // Flag Changed zurück setzen

            person.Vertretungsberechtigung.Changed = false;
        }

        /// <summary>
        /// Erziehungsberechtigung der Person zum Stichtag laden
        /// </summary>
        private void LoadErziehungsberechtigung(Data.VallaliaDbConnection connection, bool reload) {

            // Same pattern as the representation loader, with an extra pass over all custody
            // records before the current one is chosen.
            using (var pool = new ManagerPool(Laufwerk, connection)) {
                ErziehungsberechtigungManager erziehungsBerMgr = pool.GetManager<ErziehungsberechtigungManager>();
                NatuerlichePersonManager personMgr = pool.GetManager<NatuerlichePersonManager>();

                // Erziehungsberechtigungen der Person holen

                personMgr.LoadErziehungsberechtigungen(this.person, reload);

                // Bei existierender Verwandtschaft die Flags an den Personen setzen.
                // Unabhaengig von den Datenbankwerten

                foreach (Erziehungsberechtigung eb in person.Erziehungsberechtigungen.Values) {
                    // Muss neu gesetzt werden
                    if (personMgr.SetLeiblicheEltern(eb)) {
                        // Only records that SetLeiblicheEltern reports as updated and that still
                        // have Id 0 are inserted here. This happens during loading and
                        // independently of Save.
                        if (eb.Id == 0)
                            erziehungsBerMgr.InsertNew(eb);
                    }
                }

                // passende Daten holen

                person.Erziehungsberechtigung = GetErziehungsberechtigung(new List<Erziehungsberechtigung>(person.Erziehungsberechtigungen.Values), Stichtag);

                // Erziehungsberechtigte holen

                erziehungsBerMgr.LoadPerson(person.Erziehungsberechtigung, reload);

                // Loads all five possible custodians of the chosen record, so every display box
                // has its object before binding.
                erziehungsBerMgr.LoadLeiblicherVater(person.Erziehungsberechtigung, reload);
                erziehungsBerMgr.LoadLeiblicheMutter(person.Erziehungsberechtigung, reload);
                erziehungsBerMgr.LoadAdoptivEltern(person.Erziehungsberechtigung, reload);
                erziehungsBerMgr.LoadBehoerde(person.Erziehungsberechtigung, reload);
                erziehungsBerMgr.LoadVormund(person.Erziehungsberechtigung, reload);

            }

            // anzeigen

            erziehungsBerBindingSource.DataSource = person.Erziehungsberechtigung;

            // Cleared after binding, so the load and the binding do not count as a user edit.
            person.Erziehungsberechtigung.Changed = false;
        }

        /// <summary>
        /// Kostenübernahme der Person zum Stichtag laden
        /// </summary>
        private void LoadKostenuebernahme(Data.VallaliaDbConnection connection, bool reload) {

            // Same pattern again for cost coverage, with no pre-pass over the records.
            using (var pool = new ManagerPool(Laufwerk, connection)) {
                KostenuebernahmeManager kostenUebMgr = pool.GetManager<KostenuebernahmeManager>();
                NatuerlichePersonManager personMgr = pool.GetManager<NatuerlichePersonManager>();

                // Kostenübernahmen der Person holen

                personMgr.LoadKostenuebernahmen(this.person, reload);

                // passende Daten holen

                person.Kostenuebernahme = GetKostenuebernahme(new List<Kostenuebernahme>(person.Kostenuebernahmen.Values), Stichtag);

                // Kostenübernahmedaten holen

                kostenUebMgr.LoadPerson(person.Kostenuebernahme, reload);
                // The four funding-body slots are loaded one by one. Each slot has its own text
                // box, percent box and pair of buttons.
                kostenUebMgr.LoadKostentraeger1(person.Kostenuebernahme, reload);
                kostenUebMgr.LoadKostentraeger2(person.Kostenuebernahme, reload);
                kostenUebMgr.LoadKostentraeger3(person.Kostenuebernahme, reload);
                kostenUebMgr.LoadKostentraeger4(person.Kostenuebernahme, reload);

            }

            // anzeigen

            kostenUenBindingSource.DataSource = person.Kostenuebernahme;

            // Reset last, so the Changed getter starts false for this section after a load.
            person.Kostenuebernahme.Changed = false;
        }


        /// <summary>
        /// Daten in die Datenbank speichern
        /// </summary>
        /// <param name="pool">Manager-Pool, über den die Daten gespeichert werden</param>
        internal void Save(ManagerPool pool) {
            // An unchanged control returns before any check, so Save never throws while nothing
            // was edited. With no person, Changed is false and Save returns here as well.
            if (!Changed)
                return;

            // Every save needs the central drive, and an empty or null value is refused with an
            // exception.
            if (string.IsNullOrEmpty(Laufwerk))
                throw new InvalidOperationException("Zentrallaufwerk unbekannt.");
            if (person == null)
                throw new InvalidOperationException("Keine Person angegeben.");

            // The manager comes from the caller's pool, and the caller owns and disposes that
            // pool.
            NatuerlichePersonManager mgr = pool.GetManager<NatuerlichePersonManager>();

            // Vertretungsberecht  speichern

            if (person.Vertretungsberechtigung.Changed) {
                // Each section is saved only if its own current record is flagged. After a date
                // change only the clone at key 0 carries the flag, because the handlers clear the
                // flags of all stored records. The save methods receive the whole person, not just
                // the record.
                mgr.SaveVertretungsberechtigungen(person);
            }
            // Erziehungsberechtigung  speichern

            if (person.Erziehungsberechtigung.Changed) {
                mgr.SaveErziehungsberechtigung(person);
            }
            // Kostenübernahme speichern

            if (person.Kostenuebernahme.Changed) {
                mgr.SaveKostenuebernahme(person);
            }

            Changed = false;
        }

        #endregion

        #region Ereignisbehandlung

        #region Gemeinsame Ereignisse

        /// <summary>
        /// Bindinig-Handler zum Gültigkeitsdatum
        /// </summary>
        /// <param name="sender">Sender des Events</param>
        /// <param name="e">Ereignisparameter</param>
        void bindingGueltig_Format(object sender, ConvertEventArgs e) {
            // Values that are not a DateTime, such as null, pass through unchanged.
            if (e.Value is DateTime) {
                DateTime dt = (DateTime)e.Value;

                // DateTime.MinValue stands for "no date" and shows as an empty box. Any other
                // value is shown as a short date in the current culture with its time part
                // dropped.
                if (dt.Date == DateTime.MinValue.Date)
                    e.Value = "";
                else
                    e.Value = ((DateTime)e.Value).Date.ToShortDateString();
            }
        }

        #endregion

        #region Erziehungsberechtigung

        /// <summary>
        /// Bei Aufruf des Dialogs zur Auswahl eines leiblichen Vaters
        /// den leiblichen Vater zuweisen
        /// </summary>
        private void leiblicherVaterBn_Click(object sender, EventArgs e) {
            // The buttons can be clicked before a person is set; without this check the custody
            // record would be dereferenced.
            if (person == null)
                return;

            // RUFE DEN DIALOG AUF

            Person selPerson = null;
            // The picker starts with nothing selected and asks for natural persons, so the result
            // is cast to NatuerlichePerson. The link is changed only when the dialog returns true.
            if (Selector.ShowDialogPersonen(this, this.Laufwerk, PersonExtendedTypes.Natuerliche, false, ref selPerson)) {
                person.Erziehungsberechtigung.LeiblicherVater = (NatuerlichePerson)selPerson;
            }
        }

        /// <summary>
        /// Bei Aufruf des Dialogs zur Auswahl einer leiblichen Mutter
        /// die leibliche Mutter zuweisen
        /// </summary>
        private void leiblicheMutterBn_Click(object sender, EventArgs e) {
            if (person == null)
                return;

            // RUFE DEN DIALOG AUF

            Person selPerson = null;
            // Same flow as for the father; only the LeiblicheMutter link is replaced.
            if (Selector.ShowDialogPersonen(this, this.Laufwerk, PersonExtendedTypes.Natuerliche, false, ref selPerson)) {
                person.Erziehungsberechtigung.LeiblicheMutter = (NatuerlichePerson)selPerson;
            }
        }

        /// <summary>
        /// Bei Aufruf des Dialogs zur Auswahl eines Elternteils
        /// die Adoptiveltern zuweisen
        /// </summary>
        private void adoptivElternBn_Click(object sender, EventArgs e) {
            if (person == null)
                return;

            // RUFE DEN DIALOG AUF

            Person selPerson = null;
            // Same flow; the chosen person goes into the AdoptivEltern slot.
            if (Selector.ShowDialogPersonen(this, this.Laufwerk, PersonExtendedTypes.Natuerliche, false, ref selPerson)) {
                person.Erziehungsberechtigung.AdoptivEltern = (NatuerlichePerson)selPerson;
            }
        }

        /// <summary>
        /// Behörde übernehmen
        /// </summary>
        private void behoerdeBn_Click(object sender, EventArgs e) {
            // Same null guard as the other custody pickers.
            if (person == null)
                return;

            // RUFE DEN DIALOG AUF

            OeffEinrichtung oeffE = null;
            // Authorities come from the public-body dialog filtered to Behörde, not from the
            // person dialog.
            if (Selector.ShowDialogOeffEinrichtungen(this, this.Laufwerk, OeffEinrichtungExtendedTypes.Behörde, ref oeffE)) {
                // The chosen public body replaces the Behoerde link of the current custody record.
                person.Erziehungsberechtigung.Behoerde = oeffE;
            }
        }

        /// <summary>
        /// Bei Aufruf des Dialogs
        /// den Vormund zuweisen
        /// </summary>
        private void vormundBn_Click(object sender, EventArgs e) {
            if (person == null)
                return;

            // RUFE DEN DIALOG AUF

            Person selPerson = null;
            // Same flow as the other person pickers; fills the Vormund link.
            if (Selector.ShowDialogPersonen(this, this.Laufwerk, PersonExtendedTypes.Natuerliche, false, ref selPerson)) {
                person.Erziehungsberechtigung.Vormund = (NatuerlichePerson)selPerson;
            }
        }

        /// <summary>
        /// Leiblichen Vater entfernen
        /// </summary>
        private void leiblicherVaterEntfernenBn_Click(object sender, EventArgs e) {
            // Only the linked person is cleared; the matching custody checkbox flag stays as it
            // is. There is no null check on the person here.
            person.Erziehungsberechtigung.LeiblicherVater = null;
        }

        /// <summary>
        /// Leibliche Mutter entfernen
        /// </summary>
        private void leiblicheMutterEntfernenBn_Click(object sender, EventArgs e) {
            // Clears the mother link only; the flag remains.
            person.Erziehungsberechtigung.LeiblicheMutter = null;
        }

        /// <summary>
        /// Adoptiveltern entfernen
        /// </summary>
        private void adoptivElternEntfernenBn_Click(object sender, EventArgs e) {
            // Clears the adoptive-parent link only; the flag remains.
            person.Erziehungsberechtigung.AdoptivEltern = null;
        }

        /// <summary>
        /// Behörde entfernen
        /// </summary>
        private void behoerdeEntfernenBn_Click(object sender, EventArgs e) {
            // Clears the authority link only; the flag remains.
            person.Erziehungsberechtigung.Behoerde = null;
        }

        /// <summary>
        /// Vormund entfernen
        /// </summary>
        private void vormundEntfernenBn_Click(object sender, EventArgs e) {
            // Clears the guardian link only; the flag remains.
            person.Erziehungsberechtigung.Vormund = null;
        }

        /// <summary>
        /// Bei Änderung des der Erziehungsberechtigung leibliche Eltern 
        /// den Adoptiveltern, der Behörde oder Vormund zurücksetzen
        /// </summary>
        private void erziehungsBerLeiblVaterChk_CheckedChanged(object sender, EventArgs e) {
            // Ticking the father box unticks authority, adoption and guardian, but leaves the
            // mother box alone. Father and mother can therefore both be custodians, while any of
            // the other three excludes every other choice. Unticking a box runs no clearing.
            if (((CheckBox)sender).Checked) {
                erziehungsBerBehoerdeChk.Checked = false;
                erziehungsBerAdoptivElternChk.Checked = false;
                erziehungsBerVormundChk.Checked = false;
                ((CheckBox)sender).Checked = true;
            }
        }

        /// <summary>
        /// Bei Änderung des der Erziehungsberechtigung leibliche Eltern 
        /// den Adoptiveltern, der Behörde oder Vormund zurücksetzen
        /// </summary>
        private void erziehungsBerLeiblMutterChk_CheckedChanged(object sender, EventArgs e) {
            // Mirror of the father handler: the father box is not touched, so both biological
            // parents can stay ticked together.
            if (((CheckBox)sender).Checked) {
                erziehungsBerBehoerdeChk.Checked = false;
                erziehungsBerAdoptivElternChk.Checked = false;
                erziehungsBerVormundChk.Checked = false;
                ((CheckBox)sender).Checked = true;
            }
        }

        /// <summary>
        /// Bei Änderung der Erziehungsberechtigung Adoptiveltern
        /// die leiblichen Eltern, die Behörde oder den Vormund zurücksetzen
        /// </summary>
        private void erziehungsBerAdoptivElternChk_CheckedChanged(object sender, EventArgs e) {
            // Adoption excludes all four other choices, including both biological parents.
            if (((CheckBox)sender).Checked) {
                erziehungsBerBehoerdeChk.Checked = false;
                erziehungsBerLeiblVaterChk.Checked = false;
                erziehungsBerLeiblMutterChk.Checked = false;
                erziehungsBerVormundChk.Checked = false;
                ((CheckBox)sender).Checked = true;
            }
        }

        /// <summary>
        /// Bei Änderung der Erziehungsberechtigung Behörde
        /// die leiblichen Eltern, die Adoptiveltern oder den Vormund zurücksetzen
        /// </summary>
        private void erziehungsBerBehoerdeChk_CheckedChanged(object sender, EventArgs e) {
            // Authority also excludes every other choice; each box it unticks fires its own
            // handler, which does nothing for an unticked box.
            if (((CheckBox)sender).Checked) {
                erziehungsBerAdoptivElternChk.Checked = false;
                erziehungsBerLeiblVaterChk.Checked = false;
                erziehungsBerLeiblMutterChk.Checked = false;
                erziehungsBerVormundChk.Checked = false;
                ((CheckBox)sender).Checked = true;
            }
        }

        /// <summary>
        /// Bei Änderung der Erziehungsberechtigung Vormund
        /// die leiblichen Eltern, die Adoptiveltern oder die Behörde zurücksetzen
        /// </summary>
        private void erziehungsBerVormundChk_CheckedChanged(object sender, EventArgs e) {
            // Guardian excludes the other four choices in the same way.
            if (((CheckBox)sender).Checked) {
                erziehungsBerBehoerdeChk.Checked = false;
                erziehungsBerLeiblVaterChk.Checked = false;
                erziehungsBerLeiblMutterChk.Checked = false;
                erziehungsBerAdoptivElternChk.Checked = false;
                ((CheckBox)sender).Checked = true;
            }
        }

        // Text of the valid-from box when it got the focus. The Validated handlers make a new
        // record only when the date shown on leaving differs from it, so merely passing through
        // the box changes nothing. The binding reformats the text, so a date typed in another
        // form still compares by its value.
        private string gueltigAbTextBeimBetreten;

        /// <summary>
        /// One handler for all three Gültig-ab boxes, so the stored text is always that of the box
        /// entered last. Each Validated handler compares its own box against it.
        /// </summary>
        private void gueltigAbTxt_Enter(object sender, EventArgs e) {
            gueltigAbTextBeimBetreten = ((TextBox)sender).Text;
        }

        /// <summary>
        /// Bei Änderung des Gültig-ab-Datums einen neuen Datensatz
        /// der Erziehungsberechtigung anlegen.
        /// </summary>
        private void erziehungsBerGueltigAbTxt_Validated(object sender, EventArgs e) {
            // Without a person there is no current record to clone.
            if (person == null)
                return;

            // Wenn kein neuer Datensatz ist das Datum geändert.
            // Es darf kein Datensatz existieren mit dem Datum des aktuellen Datensatzes

            if (((TextBox)sender).Text != gueltigAbTextBeimBetreten && person.Erziehungsberechtigung.Id != 0 && !person.Erziehungsberechtigungen.ContainsKey(0)) {
                // A new record is made only if the text differs from the one on entering, the
                // current record is already stored (Id not 0), and no unsaved new record is
                // waiting under key 0. By this point the binding has already written the typed
                // date into the current record during validation, so the clone carries the new
                // date.
                Erziehungsberechtigung erziehungsB = (Erziehungsberechtigung)person.Erziehungsberechtigung.Clone();

                // Id 0 marks the clone as new, and 0 is also the key it gets in the collection
                // below. This is why a second date change before saving edits the same clone
                // instead of adding another record.
                erziehungsB.Id = 0;
                // Flagged so that Save writes this section.
                erziehungsB.Changed = true;
                // The clone becomes the current record; the stored record it came from stays in
                // the collection.
                person.Erziehungsberechtigung = erziehungsB;

                // The controls are rebound to the clone, so later edits go into the new record.
                erziehungsBerBindingSource.DataSource = person.Erziehungsberechtigung;

                // Alle Flags in den Objekten zurücksetzen.
                // Nur der der neu angelegte Datensatz soll gespeichert werden.

                foreach (Erziehungsberechtigung eb in person.Erziehungsberechtigungen.Values) {
                    // This runs before the clone is added, so the clone keeps its flag. It also
                    // drops the flag of the stored record, which already took the new date through
                    // the binding, so that record is not saved with it.
                    eb.Changed = false;
                }

                // Dictionary.Add would throw on a second key 0; the ContainsKey(0) check in the
                // condition rules that out.
                person.Erziehungsberechtigungen.Add(0, erziehungsB);
            }
        }

        #endregion

        #region Vertretungsberechtigung

        /// <summary>
        /// Bei Änderung des Gültig-ab-Datums einen neuen Datensatz
        /// anlegen.
        /// </summary>
        private void vertretungsBerGueltigAbTxt_Validated(object sender, EventArgs e) {
            // Same steps as for custody, applied to the representation records and their binding
            // source.
            if (person == null)
                return;

            // Wenn kein neuer Datensatz ist das Datum geändert.
            // Es darf kein Datensatz existieren mit dem Datum des aktuellen Datensatzes

            if (((TextBox)sender).Text != gueltigAbTextBeimBetreten && person.Vertretungsberechtigung.Id != 0 && !person.Vertretungsberechtigungen.ContainsKey(0)) {
                // Built only under the same three conditions: text changed since entering, current
                // record stored, no clone yet under key 0.
                var vertretungsB = (Vertretungsberechtigung)person.Vertretungsberechtigung.Clone();

                // Id 0 marks the record as new and is its key in the collection.
                vertretungsB.Id = 0;
                // The flag makes Save write the representation section.
                vertretungsB.Changed = true;
                // The clone becomes the current representation record.
                person.Vertretungsberechtigung = vertretungsB;

                // Rebinding points every representation control at the clone.
                vertretungsBerBindingSource.DataSource = person.Vertretungsberechtigung;

                // Alle Flags in den Objekten zurücksetzen.
                // Nur der der neu angelegte Datensatz soll gespeichert werden.

                foreach (Vertretungsberechtigung v in person.Vertretungsberechtigungen.Values) {
                    // Clears the flags of the stored records before the clone is added, so only
                    // the clone is flagged for saving.
                    v.Changed = false;
                }
                // Added under key 0; the condition above guarantees the key is free.
                person.Vertretungsberechtigungen.Add(0, vertretungsB);
            }         
        }

        /// <summary>
        /// Bei Aufruf des Dialogs zur Auswahl eines Vertretungsberechtigten
        /// den Vertretungsberechtiger zuweisen
        /// </summary>
        private void vetretungsBerBn_Click(object sender, EventArgs e) {
            // Unlike the other pickers, this one opens with the current representative
            // preselected.
            if (person == null)
                return;

            // RUFE DEN DIALOG AUF

            Person selPerson = person.Vertretungsberechtigung.Vetretungsberechtigter;
            // A confirmed dialog may return null. A null result on a record already stored (Id >
            // 0) marks the record as deleted instead of only clearing the link.
            if (Selector.ShowDialogPersonen(this, this.Laufwerk, PersonExtendedTypes.Natuerliche, false, ref selPerson)) {
                // A null result on an unsaved record (Id 0) goes to the else branch instead: the
                // link becomes null and Geloescht stays false.
                if (selPerson == null && person.Vertretungsberechtigung.Id > 0) {
                    person.Vertretungsberechtigung.Vetretungsberechtigter = null;
                    person.Vertretungsberechtigung.Geloescht = true;
                } else {
                    // Choosing a person also clears any earlier deletion mark, so the record is
                    // kept.
                    person.Vertretungsberechtigung.Vetretungsberechtigter = (NatuerlichePerson)selPerson;
                    person.Vertretungsberechtigung.Geloescht = false;
                }
            }
        }

        /// <summary>
        /// Dokument zur Patientenverfügung auswählen und
        /// den Dateinamen im Edit-Feld anzeigen.
        /// </summary>
        private void dokumentPatientenVerfuegungBn_Click(object sender, EventArgs e) {
            ///  SUCHDIALOG
            dokumentFd.InitialDirectory = Path.GetTempPath();
            // The picker starts in the temp folder. Its filter and title are set in
            // InitializeComponent, and the dialog is shared with the Vorsorgeverfügung picker.
            if (dokumentFd.ShowDialog(this) == DialogResult.OK) {
                // Set by hand, because the chosen path reaches the record through these properties
                // and not through a bound control.
                person.Vertretungsberechtigung.Changed = true;
                // Id 0 makes the preview button use the path from the text box instead of the
                // stored document.
                person.Vertretungsberechtigung.DokumentPatientenVerfuegungId = 0;
                person.Vertretungsberechtigung.DokumentPatientenverfuegungFullName = dokumentFd.FileName;
                // The box shows the full path until the record is reloaded; after that the binding
                // shows the stored Dateiname.
                dokumentPatientenVerfügungTxt.Text = dokumentFd.FileName;
            }
        }

        /// <summary>
        /// Wenn die Patientenverfügung vorhanden ist,
        /// alle Steuerelemente aktivieren.
        /// </summary>
        private void patientenVerfuegungChk_CheckedChanged(object sender, EventArgs e) {
            // The attach and remove buttons work only while the box is both ticked and enabled.
            // The enabled part is why EnabledChanged runs the same check.
            var checkb = (CheckBox)sender;
            var enable = checkb.Checked;
            var enable2 = checkb.Enabled;

            SetPatientenVerfuegungsButtons(enable && enable2);

        }

        /// <summary>
        /// Patientenverfügung enabled? - Anzeige Knöpfe.
        /// </summary>
        private void patientenVerfuegungChk_EnabledChanged(object sender, EventArgs e) {
            // Runs whenever the effective enabled state of the checkbox changes, for example
            // through its parent. A disabled control then also disables the document buttons.
            var checkb = (CheckBox)sender;
            var enable = checkb.Checked;
            var enable2 = checkb.Enabled;

            SetPatientenVerfuegungsButtons(enable && enable2);
        }

        /// <summary>
        /// Patientenverfügung entfernen. 
        /// </summary>
        private void dokumentPatientenVerfuegungEntfernenBn_Click(object sender, EventArgs e) {
            // Clears the document object and flags the record. The Id and the path set by the
            // picker are left as they are, so the preview can still find a document.
            person.Vertretungsberechtigung.DokumentPatientenVerfuegung = null;
            person.Vertretungsberechtigung.Changed = true;
        }

        /// <summary>
        /// Patientenverfügung anzeigen
        /// </summary>
        private void dokumentPatientenVerfuegungPreViewBn_Click(object sender, EventArgs e) {
            // A stored document (Id > 0) is copied to a temp file by the DokumentManager and
            // previewed from there. A document chosen but not yet saved is previewed straight from
            // the path in the text box. With neither, nothing happens.
            if (person.Vertretungsberechtigung.DokumentPatientenVerfuegungId > 0) {
                using (DokumentManager mgr = new DokumentManager(this.Laufwerk)) {
                    CreatePreview(mgr.SaveToTempFile(person.Vertretungsberechtigung.DokumentPatientenVerfuegungId));
                }
            } else if (dokumentPatientenVerfügungTxt.Text != "") {
                CreatePreview(dokumentPatientenVerfügungTxt.Text);
            }
        }

        /// <summary>
        /// Anzeigeknopf des Dokuments sperren, falls kein Dateiname vorhaden ist
        /// </summary>
        private void dokumentPatientenVerfuegungTxt_TextChanged(object sender, EventArgs e) {
            // The preview button is enabled only while the box shows a file name.
            dokumentPatientenVerfuegungPreViewBn.Enabled = ((TextBox)sender).Text != "";
        }

        /// <summary>
        /// Anzeigeknopf des Dokuments sperren, falls kein Dateiname vorhaden ist
        /// </summary>
        private void dokumentPatientenVerfuegungPreViewBn_EnabledChanged(object sender, EventArgs e) {
            // Whatever enables or disables the button, it is forced back to match the text box.
            // When the value is already equal, setting it raises no further event, so this does
            // not loop.
            dokumentPatientenVerfuegungPreViewBn.Enabled = dokumentPatientenVerfügungTxt.Text != "";
        }

        /// <summary>
        /// Vertretungsberechtigten entfernen
        /// </summary>
        private void vertretungsBerEntfernenBn_Click(object sender, EventArgs e) {

            // Falls der Datensatz existiert den Ändover-Status auf gelöscht setzen

            if (person.Vertretungsberechtigung.Vetretungsberechtigter != null)
                person.Vertretungsberechtigung.Geloescht = true;

            // The deletion mark is set only when a representative was linked; the link is then
            // cleared either way. There is no null check on the person here.
            person.Vertretungsberechtigung.Vetretungsberechtigter = null;
        }

        /// <summary>
        /// Wenn die Vorsorgeverfügung vorhanden ist,
        /// alle Steuerelemente aktivieren.
        /// </summary>
        private void vorsorgeVerfuegungChk_CheckedChanged(object sender, EventArgs e) {
            // Same rule as for the patient directive: the buttons are enabled only while the box
            // is ticked and enabled.
            var checkb = (CheckBox)sender;
            var enable = checkb.Checked;
            var enable2 = checkb.Enabled;

            SetVorsorgeVerfuegungsButtons(enable && enable2);

        }

        /// <summary>
        /// Vorsorgeverfügung enabled? - Anzeige Knöpfe.
        /// </summary>
        private void vorsorgeVerfuegungChk_EnabledChanged(object sender, EventArgs e) {
            // Keeps the Vorsorgeverfügung buttons in step when the checkbox's effective enabled
            // state changes.
            var checkb = (CheckBox)sender;
            var enable = checkb.Checked;
            var enable2 = checkb.Enabled;

            SetVorsorgeVerfuegungsButtons(enable && enable2);
        }

        /// <summary>
        /// Anzeigeknopf des Dokuments sperren, falls kein Dateiname vorhaden ist.
        /// </summary>
        private void dokumentVorsorgeVerfügungTxt_TextChanged(object sender, EventArgs e) {
            // Enables the preview button only while a file name is shown.
            dokumentVorsorgeVerfuegungPreViewBn.Enabled = ((TextBox)sender).Text != "";
        }

        /// <summary>
        /// Dokument zur Vorsorgeverfügung auswählen
        /// </summary>
        private void dokumentVorsorgeVerfügungBn_Click(object sender, EventArgs e) {
            ///  SUCHDIALOG
            dokumentFd.InitialDirectory = Path.GetTempPath();
            // Uses the same OpenFileDialog as the patient directive, so its title and filter are
            // shared.
            if (dokumentFd.ShowDialog(this) == DialogResult.OK) {
                person.Vertretungsberechtigung.Changed = true;
                // Id 0 sends the preview to the chosen path until the record is saved.
                person.Vertretungsberechtigung.DokumentVorsorgeVerfuegungId = 0;
                // Hands the full path to the record as the document to store; the Changed flag was
                // set just before.
                person.Vertretungsberechtigung.DokumentVorsorgeverfuegungFullName = dokumentFd.FileName;
                dokumentVorsorgeVerfügungTxt.Text = dokumentFd.FileName;
            }
        }

        /// <summary>
        /// Vorsorgeverfügung entfernen. 
        /// </summary>
        private void dokumentVorsorgeVerfuegungEntfernenBn_Click(object sender, EventArgs e) {
            // Clears the document object and flags the record. The Id and path are left as they
            // are.
            person.Vertretungsberechtigung.DokumentVorsorgeVerfuegung = null;
            person.Vertretungsberechtigung.Changed = true;
        }

        /// <summary>
        /// Vorsorgeverfügung anzeigen
        /// </summary>
        private void dokumentVorsorgeVerfuegungPreViewBn_Click(object sender, EventArgs e) {
            // Same two-way preview: a stored document through a temp file, an unsaved one from the
            // path in the text box.
            if (person.Vertretungsberechtigung.DokumentVorsorgeVerfuegungId > 0) {
                using (DokumentManager mgr = new DokumentManager(this.Laufwerk)) {
                    CreatePreview(mgr.SaveToTempFile(person.Vertretungsberechtigung.DokumentVorsorgeVerfuegungId));
                }
            } else if (dokumentVorsorgeVerfügungTxt.Text != "") {
                CreatePreview(dokumentVorsorgeVerfügungTxt.Text);
            }
        }

        /// <summary>
        /// Anzeigeknopf des Dokuments sperren, falls kein Dateiname vorhaden ist
        /// </summary>
        private void dokumentVorsorgeVerfuegungPreViewBn_EnabledChanged(object sender, EventArgs e) {
            // Forces the button's Enabled back to "file name present" after any outside change.
            dokumentVorsorgeVerfuegungPreViewBn.Enabled = dokumentVorsorgeVerfügungTxt.Text != "";
        }

        #endregion

        #region Kostenübernahme

        /// <summary>
        /// Bei Aufruf des Dialogs zur Auswahl eines Kostenträgers
        /// den Kostenträger zuweisen
        /// </summary>
        private void kostentraeger1Bn_Click(object sender, EventArgs e) {
            // The four funding-body slots behave the same; without a person the click does
            // nothing.
            if (person == null)
                return;

            // RUFE DEN DIALOG AUF

            OeffEinrichtung oeffe = null;
            // The picker starts empty and is filtered to Behörde. Cancelling leaves the slot
            // unchanged.
            if (Selector.ShowDialogOeffEinrichtungen(this, this.Laufwerk, OeffEinrichtungExtendedTypes.Behörde, ref oeffe)) {
                person.Kostenuebernahme.Kostentraeger1 = oeffe;
            }
        }

        /// <summary>
        /// Bei Aufruf des Dialogs zur Auswahl eines Kostenträgers
        /// den Kostenträger zuweisen
        /// </summary>
        private void kostentraeger2Bn_Click(object sender, EventArgs e) {
            if (person == null)
                return;

            // RUFE DEN DIALOG AUF

            OeffEinrichtung oeffe = null;
            // The second slot uses the same dialog and filter.
            if (Selector.ShowDialogOeffEinrichtungen(this, this.Laufwerk, OeffEinrichtungExtendedTypes.Behörde, ref oeffe)) {
                person.Kostenuebernahme.Kostentraeger2 = oeffe;
            }
        }

        /// <summary>
        /// Bei Aufruf des Dialogs zur Auswahl eines Kostenträgers
        /// den Kostenträger zuweisen
        /// </summary>
        private void kostentraeger3Bn_Click(object sender, EventArgs e) {
            if (person == null)
                return;

            // RUFE DEN DIALOG AUF

            OeffEinrichtung oeffe = null;
            // Same dialog and filter as the other slots; only Kostentraeger3 changes.
            if (Selector.ShowDialogOeffEinrichtungen(this, this.Laufwerk, OeffEinrichtungExtendedTypes.Behörde, ref oeffe)) {
                person.Kostenuebernahme.Kostentraeger3 = oeffe;
            }
        }

        /// <summary>
        /// Bei Aufruf des Dialogs zur Auswahl eines Kostenträgers
        /// den Kostenträger zuweisen
        /// </summary>
        private void kostentraeger4Bn_Click(object sender, EventArgs e) {
            if (person == null)
                return;

            // RUFE DEN DIALOG AUF

            OeffEinrichtung oeffe = null;
            // Same dialog and filter; only the fourth slot is assigned.
            if (Selector.ShowDialogOeffEinrichtungen(this, this.Laufwerk, OeffEinrichtungExtendedTypes.Behörde, ref oeffe)) {
                person.Kostenuebernahme.Kostentraeger4 = oeffe;
            }
        }


        /// <summary>
        /// Kostenträger entfernen
        /// </summary>
        private void kostentraeger1EntfernenBn_Click(object sender, EventArgs e) {
            // The slot is cleared and its share set to "0" through the bound percent box, so the
            // share does not stay with an empty slot. There is no null check on the person here.
            person.Kostenuebernahme.Kostentraeger1 = null;
            prozent1Txt.Text = "0";
           
        }

        /// <summary>
        /// Kostenträger entfernen
        /// </summary>
        private void kostentraeger2EntfernenBn_Click(object sender, EventArgs e) {
            // Same pairing of link and percent for slot 2.
            person.Kostenuebernahme.Kostentraeger2 = null;
            prozent2Txt.Text = "0";
        }

        /// <summary>
        /// Kostenträger entfernen
        /// </summary>
        private void kostentraeger3EntfernenBn_Click(object sender, EventArgs e) {
            // Same pairing of link and percent for slot 3.
            person.Kostenuebernahme.Kostentraeger3 = null;
            prozent3Txt.Text = "0";
        }

        /// <summary>
        /// Kostenträger entfernen
        /// </summary>
        private void kostentraeger4EntfernenBn_Click(object sender, EventArgs e) {
            // Same pairing of link and percent for slot 4.
            person.Kostenuebernahme.Kostentraeger4 = null;
            prozent4Txt.Text = "0";

           
        }

        /// <summary>
        /// Bei Änderung des Datums neuen Datensatz der Kostenübernahme anlegen.
        /// </summary>
        private void kostenUenBerGueltigAbTxt_Validated(object sender, EventArgs e) {
            // Same steps as the other two date handlers: the cost coverage record is cloned when
            // its date changes.
            if (person == null)
                return;

            // Wenn kein neuer Datensatz ist das Datum geändert.
            // Es darf kein Datensatz existieren mit dem Datum des aktuellen Datensatzes

            if (((TextBox)sender).Text != gueltigAbTextBeimBetreten && person.Kostenuebernahme.Id != 0 && !person.Kostenuebernahmen.ContainsKey(0)) {
                // Built only if the text changed since entering, the current record is stored, and
                // no clone is waiting under key 0.
                Kostenuebernahme kostenU = (Kostenuebernahme)person.Kostenuebernahme.Clone();

                // Id 0 marks the clone as new and is the key it is stored under.
                kostenU.Id = 0;
                // The flag makes Save write the cost coverage section.
                kostenU.Changed = true;
                // The clone becomes the current record, and the rebinding below points the
                // controls at it.
                person.Kostenuebernahme = kostenU;

                // Rebinds the cost coverage controls to the clone.
                kostenUenBindingSource.DataSource = person.Kostenuebernahme;

                // Alle Flags in den Objekten zurücksetzen.
                // Nur der der neu angelegte Datensatz soll gespeichert werden.

                foreach (Kostenuebernahme k in person.Kostenuebernahmen.Values) {
                    // Clears all stored flags before the clone is added, so only the new record is
                    // saved.
                    k.Changed = false;
                }
                // The ContainsKey(0) check in the condition keeps this Add from meeting a
                // duplicate key.
                person.Kostenuebernahmen.Add(0, kostenU);
            }
        }
        #endregion

        #endregion

        #region Prüfungen

        /// <summary>
        /// Prüfung auf gültige Eictragungen
        /// </summary>
        /// <returns>True=gültig</returns>
        internal bool ValidSettings() {
            // Removes old error marks first. The only check is that a person is set; no percent or
            // date values are checked.
            ClearErrors();

            // Prüfen, ob eine Person vorhanden ist

            if (person == null)
                return false;


            // With a person set, the settings count as valid even if no record was changed.
            return true;
        }

        /// <summary>
        /// Anzeige- und Symbolfehler löschen 
        /// </summary>
        private void ClearErrors() {
            // Anzeigetexte 
            errorProvider.SetError(prozent1Txt, string.Empty);
           
        }

        #endregion

        #region Hilfsmethoden

        /// <summary>
        /// Tooltips für einzelne Steuerelemente anlegen
        /// </summary>
        private void SetTooltips() {
            // One tooltip component serves all buttons. It is added to components, so Dispose
            // releases it.
            ToolTip tt = new System.Windows.Forms.ToolTip(this.components);

            // Patientenverfuegung
            tt.SetToolTip(this.dokumentPatientenVerfügungBn, "Dokument auswählen");
            tt.SetToolTip(this.dokumentPatientenVerfuegungPreViewBn, "Dokumentvorschau");
            tt.SetToolTip(this.dokumentPatientenVerfuegungEntfernenBn, "Dokument entfernen");

            // Vorsorgeverfuegung
            tt.SetToolTip(this.dokumentVorsorgeVerfügungBn, "Dokument auswählen");
            tt.SetToolTip(this.dokumentVorsorgeVerfuegungPreViewBn, "Dokumentvorschau");
            tt.SetToolTip(this.dokumentVorsorgeVerfuegungEntfernenBn, "Dokument entfernen");

            // Vertretungsberechtigte
            tt.SetToolTip(this.vertretungsBerEntfernenBn, "Vertretungsberechtigten entfernen");
            tt.SetToolTip(this.vertretungsBerBn, "Vertretungsberechtigten wählen");

            // leibliche Väter/Mütter, Adoptiveltern
            tt.SetToolTip(this.leiblicherVaterBn, "leiblichen Vater wählen");
            tt.SetToolTip(this.leiblicheMutterBn, "leibliche Mutter wählen");
            tt.SetToolTip(this.adoptivElternBn, "Adoptivelternteil wählen");
            tt.SetToolTip(this.behoerdeBn, "Behörde wählen");
            tt.SetToolTip(this.vormundBn, "Vormund wählen");

            tt.SetToolTip(this.leiblicherVaterEntfernenBn, "leiblichen Vater entfernen");
            tt.SetToolTip(this.leiblicheMutterEntfernenBn, "leibliche Mutter entfernen");
            tt.SetToolTip(this.adoptivElternEntfernenBn, "Adoptivelternteil entfernen");
            tt.SetToolTip(this.behoerdeEntfernenBn, "Behörde entfernen");
            tt.SetToolTip(this.vormundEntfernenBn, "Vormund entfernen");


            // Kostenübernahme
            tt.SetToolTip(this.kostentraeger1Bn, "Kostenträger wählen");
            tt.SetToolTip(this.kostentraeger2Bn, "Kostenträger wählen");
            tt.SetToolTip(this.kostentraeger3Bn, "Kostenträger wählen");
            tt.SetToolTip(this.kostentraeger4Bn, "Kostenträger wählen");

            tt.SetToolTip(this.kostentraeger1EntfernenBn, "Kostenträger entfernen");
            tt.SetToolTip(this.kostentraeger2EntfernenBn, "Kostenträger entfernen");
            tt.SetToolTip(this.kostentraeger3EntfernenBn, "Kostenträger entfernen");
            tt.SetToolTip(this.kostentraeger4EntfernenBn, "Kostenträger entfernen");
        }

        /// <summary>
        /// Dokumentvorschau auf temporäre Datei anlegen und auf Vorschau darstellen
        /// </summary>
        /// <param name="fileName">Dateiname</param>
        private void CreatePreview(string fileName) {
            // FindForm may return null while the control is not on a form; every cursor change is
            // guarded for that case.
            Form frm = FindForm();

            try {
                // Shows the wait cursor for the time the preview form takes to load.
                if (frm != null)
                    frm.Cursor = Cursors.WaitCursor;

                // An empty or null file name opens no preview and only resets the cursor.
                if (!string.IsNullOrEmpty(fileName)) {
                    // The preview is modal, with the host form as owner, and is disposed when it
                    // closes.
                    using (PreviewDokumentForm docFrm = new PreviewDokumentForm(fileName))
                        docFrm.ShowDialog(frm);
                }

                if (frm != null)
                    frm.Cursor = Cursors.Default;
            } catch (Exception ex) {
                // Any error is rethrown as InvalidOperationException; the original message is part
                // of the new message text.
                throw new InvalidOperationException("Fehler beim Erstellen der Dokumentvorschau: " + ex.Message);
            } finally {
                // Resets the cursor on every path, including the rethrow.
                if (frm != null)
                    frm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The attach and remove buttons of the patient directive are switched together. The
        /// preview button follows the text box instead.
        /// </summary>
        private void SetPatientenVerfuegungsButtons(bool enable) {
            dokumentPatientenVerfügungBn.Enabled = enable;
            dokumentPatientenVerfuegungEntfernenBn.Enabled = enable;
        }

        /// <summary>
        /// Same pairing of attach and remove for the Vorsorgeverfügung.
        /// </summary>
        private void SetVorsorgeVerfuegungsButtons(bool enable) {
            dokumentVorsorgeVerfügungBn.Enabled = enable;
            dokumentVorsorgeVerfuegungEntfernenBn.Enabled = enable;
        }

        /// <summary>
        /// Ermittelt die Vertretungsberechtigung anhand des Datums aus einer Liste.
        /// </summary>
        /// <param name="vertretungsberechtigungen">Liste der Mehrfachbestände</param>
        /// <param name="datum">Datum</param>
        /// <returns>gültiger Datensatz</returns>
        private Vertretungsberechtigung GetVertretungsberechtigung(IList<Vertretungsberechtigung> vertretungsberechtigungen, DateTime datum) {
            // Stays null when no record is valid on the date, including for an empty list.
            Vertretungsberechtigung vb = null;

            // Picks the record with the latest GueltigAb that is not after datum. Example:
            // valid-from days 10, 20 and 30 with datum day 25 give day 20, and day 30 is skipped.
            // The comparison is strict, so on equal dates the record met first in the list wins.
            foreach (Vertretungsberechtigung vBer in vertretungsberechtigungen) {
                // Prüfen, ob das Datum gesetzt ist und der eingehende Datensatz gültig ist.

                if (vBer.GueltigAb <= datum) {
                    // Wird der aktuelle Datensatz verarbeitet: erste Passage im Loop
                    // Oder das Gültigkeitsdatum eines gespeicherten Datensatzes vor dem eingehenden Datensatz liegt

                    if (vb == null || vb.GueltigAb < vBer.GueltigAb) {
                        vb = vBer;
                    }
                }
            }

            // The caller makes this the current record and binds it.
            return vb;
        }

        /// <summary>
        /// Ermittelt die Erziehungsberechtigung anhand des Datums aus einer Liste.
        /// </summary>
        /// <param name="erziehungsberechtigungen">Liste der Mehrfachbestände</param>
        /// <param name="datum">Datum</param>
        /// <returns>gültiger Datensatz</returns>
        private Erziehungsberechtigung GetErziehungsberechtigung(IList<Erziehungsberechtigung> erziehungsberechtigungen, DateTime datum) {
            // The same selection rule applied to custody records; null when none qualifies.
            Erziehungsberechtigung eB = null;

            foreach (Erziehungsberechtigung erzBer in erziehungsberechtigungen) {
                // Prüfen, ob das Datum gesetzt ist und der eingehende Datensatz gültig ist.

                if (erzBer.GueltigAb <= datum) {
                    // Wird der aktuelle Datensatz verarbeitet: erste Passage im Loop
                    // Oder das Gültigkeitsdatum eines gespeicherten Datensatzes vor dem eingehenden Datensatz liegt

                    if (eB == null || eB.GueltigAb < erzBer.GueltigAb) {
                        eB = erzBer;
                    }
                }
            }

            return eB;
        }

        /// <summary>
        /// Ermittelt die Kostenübernahme anhand des Datums aus einer Liste.
        /// </summary>
        /// <param name="kostenuebernahmen">Liste der Mehrfachbestände</param>
        /// <param name="datum">Datum</param>
        /// <returns>gültiger Datensatz</returns>
        private Kostenuebernahme GetKostenuebernahme(IList<Kostenuebernahme> kostenuebernahmen, DateTime datum) {
            // The same selection rule for cost coverage; for example, days 5 and 15 with datum day
            // 15 give day 15, because <= includes the date itself.
            Kostenuebernahme kU = null;

            foreach (Kostenuebernahme kosten in kostenuebernahmen) {
                // Prüfen, ob das Datum gesetzt ist und der eingehende Datensatz gültig ist.

                if (kosten.GueltigAb <= datum) {
                    // Wird der aktuelle Datensatz verarbeitet: erste Passage im Loop
                    // Oder das Gültigkeitsdatum eines gespeicherten Datensatzes vor dem eingehenden Datensatz liegt

                    if (kU == null || kU.GueltigAb < kosten.GueltigAb) {
                        kU = kosten;
                    }
                }
            }

            return kU;
        }
       
        /// <summary>
        /// Felder freigeben
        /// </summary>
        /// <param name="disposing">Freigabe aktiv</param>
        protected override void Dispose(bool disposing) {
            // bei Beendigung des Controls Verknüpfungen lösen
            if (disposing) {
                // Detaches all three binding sources from the business objects before the
                // components are disposed. The null person means the connection argument is never
                // used.
                SetPerson(null, null);
            }

            if (disposing && (components != null))
            {
                // Disposes everything registered in the container: the error provider, the three
                // binding sources, and the tooltip added in SetTooltips.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// The container owns the error provider, the three binding sources and the tooltip;
        /// Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel natVertretungsBerPanel;
        private EditBaseControl vertretungsBerBaseControl;
        private System.Windows.Forms.Label vertretungsBerLb;
        private System.Windows.Forms.TextBox vertretungsBerTxt;
        private System.Windows.Forms.Button vertretungsBerBn;
        private System.Windows.Forms.TextBox vertretungsBerGueltigAbTxt;
        private System.Windows.Forms.Label vetretungsBerGueltigAbLb;
        private System.Windows.Forms.Label patientenVerfuegungLb;
        private System.Windows.Forms.CheckBox patientenVerfuegungChk;
        /// <summary>
        /// Bound first to the type Vertretungsberechtigung, later to the current record, and
        /// swapped to a clone when the date changes. The other two binding sources follow the same
        /// cycle.
        /// </summary>
        private System.Windows.Forms.BindingSource vertretungsBerBindingSource;
        private System.Windows.Forms.Button dokumentPatientenVerfügungBn;
        private System.Windows.Forms.TextBox dokumentPatientenVerfügungTxt;
        /// <summary>
        /// One dialog serves both document pickers, so its title and filter apply to both.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog dokumentFd;
        private System.Windows.Forms.Button dokumentPatientenVerfuegungEntfernenBn;
        private System.Windows.Forms.Panel natErziehungsBerPanel;
        private EditBaseControl erziehungsBerBaseControl;
        private System.Windows.Forms.Button dokumentPatientenVerfuegungPreViewBn;
        private System.Windows.Forms.Button vertretungsBerEntfernenBn;
        private System.Windows.Forms.Button leiblicherVaterEntfernenBn;
        private System.Windows.Forms.Button leiblicherVaterBn;
        private System.Windows.Forms.TextBox leiblicherVaterTxt;
        private System.Windows.Forms.Label leiblicherVaterLb;
        private System.Windows.Forms.Button vormundEntfernenBn;
        private System.Windows.Forms.Button vormundBn;
        private System.Windows.Forms.TextBox vormundTxt;
        private System.Windows.Forms.Label vormundLb;
        private System.Windows.Forms.Button behoerdeEntfernenBn;
        private System.Windows.Forms.Button behoerdeBn;
        private System.Windows.Forms.TextBox behoerdeTxt;
        private System.Windows.Forms.Label behoerdeLb;
        private System.Windows.Forms.Button leiblicheMutterEntfernenBn;
        private System.Windows.Forms.Button leiblicheMutterBn;
        private System.Windows.Forms.TextBox leiblicheMutterTxt;
        private System.Windows.Forms.Label leiblicheMutterLb;
        private System.Windows.Forms.TextBox erziehungsBerGueltigAbTxt;
        private System.Windows.Forms.Label erziehungsBerGueltigAbLb;
        private System.Windows.Forms.BindingSource erziehungsBerBindingSource;
        private System.Windows.Forms.Button dokumentVorsorgeVerfuegungPreViewBn;
        private System.Windows.Forms.Button dokumentVorsorgeVerfuegungEntfernenBn;
        private System.Windows.Forms.Button dokumentVorsorgeVerfügungBn;
        private System.Windows.Forms.TextBox dokumentVorsorgeVerfügungTxt;
        private System.Windows.Forms.Label vorsorgeVerfuegungLb;
        private System.Windows.Forms.CheckBox vorsorgeVerfuegungChk;
        private System.Windows.Forms.TextBox adoptivElternTxt;
        private System.Windows.Forms.Label adoptivElternLb;
        private System.Windows.Forms.Label erziehungsBerLb;
        private System.Windows.Forms.CheckBox erziehungsBerVormundChk;
        private System.Windows.Forms.CheckBox erziehungsBerBehoerdeChk;
        private System.Windows.Forms.CheckBox erziehungsBerAdoptivElternChk;
        private System.Windows.Forms.CheckBox erziehungsBerLeiblMutterChk;
        private System.Windows.Forms.CheckBox erziehungsBerLeiblVaterChk;
        private System.Windows.Forms.Panel natKostenUebernahmePanel;
        private EditBaseControl kostenUebernahmeBaseControl;
        private System.Windows.Forms.Button kostentraeger1EntfernenBn;
        private System.Windows.Forms.Button kostentraeger1Bn;
        private System.Windows.Forms.TextBox kostentraeger1Txt;
        private System.Windows.Forms.Label kostenUebernahme1Lb;
        private System.Windows.Forms.TextBox prozent1Txt;
        private System.Windows.Forms.TextBox prozent4Txt;
        private System.Windows.Forms.Button kostentraeger4EntfernenBn;
        private System.Windows.Forms.Button kostentraeger4Bn;
        private System.Windows.Forms.TextBox kostentraeger4Txt;
        private System.Windows.Forms.Label kostenUebernahme4Lb;
        private System.Windows.Forms.TextBox prozent3Txt;
        private System.Windows.Forms.Button kostentraeger3EntfernenBn;
        private System.Windows.Forms.Button kostentraeger3Bn;
        private System.Windows.Forms.TextBox kostentraeger3Txt;
        private System.Windows.Forms.Label kostenUebernahme3Lb;
        private System.Windows.Forms.TextBox prozent2Txt;
        private System.Windows.Forms.Button kostentraeger2EntfernenBn;
        private System.Windows.Forms.Button kostentraeger2Bn;
        private System.Windows.Forms.TextBox kostentraeger2Txt;
        private System.Windows.Forms.Label kostenUebernahme2Lb;
        private System.Windows.Forms.BindingSource kostenUenBindingSource;
        private System.Windows.Forms.TextBox kostenUenBerGueltigAbTxt;
        private System.Windows.Forms.Label kostenUenGueltigAbLb;
        private System.Windows.Forms.Label prozent4Lb;
        private System.Windows.Forms.Label prozent3Lb;
        private System.Windows.Forms.Label prozent2Lb;
        private System.Windows.Forms.Label prozent1Lb;
        private System.Windows.Forms.Button adoptivElternEntfernenBn;
        private System.Windows.Forms.Button adoptivElternBn;
        /// <summary>
        /// Its container control is this control. ClearErrors resets only the mark on the first
        /// percent box.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.dokumentFd = new System.Windows.Forms.OpenFileDialog();
            this.natErziehungsBerPanel = new System.Windows.Forms.Panel();
            this.erziehungsBerBaseControl = new EditBaseControl();
            this.adoptivElternEntfernenBn = new System.Windows.Forms.Button();
            this.adoptivElternBn = new System.Windows.Forms.Button();
            this.erziehungsBerVormundChk = new System.Windows.Forms.CheckBox();
            this.erziehungsBerBehoerdeChk = new System.Windows.Forms.CheckBox();
            this.erziehungsBerAdoptivElternChk = new System.Windows.Forms.CheckBox();
            this.erziehungsBerLeiblMutterChk = new System.Windows.Forms.CheckBox();
            this.erziehungsBerLeiblVaterChk = new System.Windows.Forms.CheckBox();
            this.erziehungsBerLb = new System.Windows.Forms.Label();
            this.adoptivElternTxt = new System.Windows.Forms.TextBox();
            this.adoptivElternLb = new System.Windows.Forms.Label();
            this.erziehungsBerGueltigAbTxt = new System.Windows.Forms.TextBox();
            this.erziehungsBerGueltigAbLb = new System.Windows.Forms.Label();
            this.vormundEntfernenBn = new System.Windows.Forms.Button();
            this.vormundBn = new System.Windows.Forms.Button();
            this.vormundTxt = new System.Windows.Forms.TextBox();
            this.vormundLb = new System.Windows.Forms.Label();
            this.behoerdeEntfernenBn = new System.Windows.Forms.Button();
            this.behoerdeBn = new System.Windows.Forms.Button();
            this.behoerdeTxt = new System.Windows.Forms.TextBox();
            this.behoerdeLb = new System.Windows.Forms.Label();
            this.leiblicheMutterEntfernenBn = new System.Windows.Forms.Button();
            this.leiblicheMutterBn = new System.Windows.Forms.Button();
            this.leiblicheMutterTxt = new System.Windows.Forms.TextBox();
            this.leiblicheMutterLb = new System.Windows.Forms.Label();
            this.leiblicherVaterEntfernenBn = new System.Windows.Forms.Button();
            this.leiblicherVaterBn = new System.Windows.Forms.Button();
            this.leiblicherVaterTxt = new System.Windows.Forms.TextBox();
            this.leiblicherVaterLb = new System.Windows.Forms.Label();
            this.natVertretungsBerPanel = new System.Windows.Forms.Panel();
            this.vertretungsBerBaseControl = new EditBaseControl();
            this.dokumentVorsorgeVerfuegungPreViewBn = new System.Windows.Forms.Button();
            this.vertretungsBerEntfernenBn = new System.Windows.Forms.Button();
            this.dokumentPatientenVerfuegungPreViewBn = new System.Windows.Forms.Button();
            this.dokumentVorsorgeVerfuegungEntfernenBn = new System.Windows.Forms.Button();
            this.dokumentPatientenVerfuegungEntfernenBn = new System.Windows.Forms.Button();
            this.dokumentPatientenVerfügungBn = new System.Windows.Forms.Button();
            this.dokumentVorsorgeVerfügungBn = new System.Windows.Forms.Button();
            this.dokumentPatientenVerfügungTxt = new System.Windows.Forms.TextBox();
            this.dokumentVorsorgeVerfügungTxt = new System.Windows.Forms.TextBox();
            this.vorsorgeVerfuegungLb = new System.Windows.Forms.Label();
            this.patientenVerfuegungChk = new System.Windows.Forms.CheckBox();
            this.vorsorgeVerfuegungChk = new System.Windows.Forms.CheckBox();
            this.patientenVerfuegungLb = new System.Windows.Forms.Label();
            this.vertretungsBerGueltigAbTxt = new System.Windows.Forms.TextBox();
            this.vetretungsBerGueltigAbLb = new System.Windows.Forms.Label();
            this.vertretungsBerBn = new System.Windows.Forms.Button();
            this.vertretungsBerTxt = new System.Windows.Forms.TextBox();
            this.vertretungsBerLb = new System.Windows.Forms.Label();
            this.natKostenUebernahmePanel = new System.Windows.Forms.Panel();
            this.kostenUebernahmeBaseControl = new EditBaseControl();
            this.prozent4Lb = new System.Windows.Forms.Label();
            this.prozent3Lb = new System.Windows.Forms.Label();
            this.prozent2Lb = new System.Windows.Forms.Label();
            this.prozent1Lb = new System.Windows.Forms.Label();
            this.kostenUenBerGueltigAbTxt = new System.Windows.Forms.TextBox();
            this.kostenUenGueltigAbLb = new System.Windows.Forms.Label();
            this.prozent4Txt = new System.Windows.Forms.TextBox();
            this.kostentraeger4EntfernenBn = new System.Windows.Forms.Button();
            this.kostentraeger4Bn = new System.Windows.Forms.Button();
            this.kostentraeger4Txt = new System.Windows.Forms.TextBox();
            this.kostenUebernahme4Lb = new System.Windows.Forms.Label();
            this.prozent3Txt = new System.Windows.Forms.TextBox();
            this.kostentraeger3EntfernenBn = new System.Windows.Forms.Button();
            this.kostentraeger3Bn = new System.Windows.Forms.Button();
            this.kostentraeger3Txt = new System.Windows.Forms.TextBox();
            this.kostenUebernahme3Lb = new System.Windows.Forms.Label();
            this.prozent2Txt = new System.Windows.Forms.TextBox();
            this.kostentraeger2EntfernenBn = new System.Windows.Forms.Button();
            this.kostentraeger2Bn = new System.Windows.Forms.Button();
            this.kostentraeger2Txt = new System.Windows.Forms.TextBox();
            this.kostenUebernahme2Lb = new System.Windows.Forms.Label();
            this.prozent1Txt = new System.Windows.Forms.TextBox();
            this.kostentraeger1EntfernenBn = new System.Windows.Forms.Button();
            this.kostentraeger1Bn = new System.Windows.Forms.Button();
            this.kostentraeger1Txt = new System.Windows.Forms.TextBox();
            this.kostenUebernahme1Lb = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.vertretungsBerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.erziehungsBerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kostenUenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.natErziehungsBerPanel.SuspendLayout();
            this.erziehungsBerBaseControl.SuspendLayout();
            this.natVertretungsBerPanel.SuspendLayout();
            this.vertretungsBerBaseControl.SuspendLayout();
            this.natKostenUebernahmePanel.SuspendLayout();
            this.kostenUebernahmeBaseControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vertretungsBerBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.erziehungsBerBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kostenUenBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // dokumentFd
            // 
            this.dokumentFd.Filter = "pdf-Dateien|*.pdf|Bilddateien|*.bmp;*.jpg;*.jpeg;*.tif|Alle Dateien|*.*";
            this.dokumentFd.Title = "Vertretungsberechtigung - Dokument";
            // 
            // natErziehungsBerPanel
            // 
            this.natErziehungsBerPanel.Controls.Add(this.erziehungsBerBaseControl);
            this.natErziehungsBerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natErziehungsBerPanel.Location = new System.Drawing.Point(0, 0);
            this.natErziehungsBerPanel.Name = "natErziehungsBerPanel";
            this.natErziehungsBerPanel.Size = new System.Drawing.Size(665, 200);
            this.natErziehungsBerPanel.TabIndex = 2;
            // 
            // erziehungsBerBaseControl
            // 
            this.erziehungsBerBaseControl.Controls.Add(this.adoptivElternEntfernenBn);
            this.erziehungsBerBaseControl.Controls.Add(this.adoptivElternBn);
            this.erziehungsBerBaseControl.Controls.Add(this.erziehungsBerVormundChk);
            this.erziehungsBerBaseControl.Controls.Add(this.erziehungsBerBehoerdeChk);
            this.erziehungsBerBaseControl.Controls.Add(this.erziehungsBerAdoptivElternChk);
            this.erziehungsBerBaseControl.Controls.Add(this.erziehungsBerLeiblMutterChk);
            this.erziehungsBerBaseControl.Controls.Add(this.erziehungsBerLeiblVaterChk);
            this.erziehungsBerBaseControl.Controls.Add(this.erziehungsBerLb);
            this.erziehungsBerBaseControl.Controls.Add(this.adoptivElternTxt);
            this.erziehungsBerBaseControl.Controls.Add(this.adoptivElternLb);
            this.erziehungsBerBaseControl.Controls.Add(this.erziehungsBerGueltigAbTxt);
            this.erziehungsBerBaseControl.Controls.Add(this.erziehungsBerGueltigAbLb);
            this.erziehungsBerBaseControl.Controls.Add(this.vormundEntfernenBn);
            this.erziehungsBerBaseControl.Controls.Add(this.vormundBn);
            this.erziehungsBerBaseControl.Controls.Add(this.vormundTxt);
            this.erziehungsBerBaseControl.Controls.Add(this.vormundLb);
            this.erziehungsBerBaseControl.Controls.Add(this.behoerdeEntfernenBn);
            this.erziehungsBerBaseControl.Controls.Add(this.behoerdeBn);
            this.erziehungsBerBaseControl.Controls.Add(this.behoerdeTxt);
            this.erziehungsBerBaseControl.Controls.Add(this.behoerdeLb);
            this.erziehungsBerBaseControl.Controls.Add(this.leiblicheMutterEntfernenBn);
            this.erziehungsBerBaseControl.Controls.Add(this.leiblicheMutterBn);
            this.erziehungsBerBaseControl.Controls.Add(this.leiblicheMutterTxt);
            this.erziehungsBerBaseControl.Controls.Add(this.leiblicheMutterLb);
            this.erziehungsBerBaseControl.Controls.Add(this.leiblicherVaterEntfernenBn);
            this.erziehungsBerBaseControl.Controls.Add(this.leiblicherVaterBn);
            this.erziehungsBerBaseControl.Controls.Add(this.leiblicherVaterTxt);
            this.erziehungsBerBaseControl.Controls.Add(this.leiblicherVaterLb);
            this.erziehungsBerBaseControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.erziehungsBerBaseControl.Location = new System.Drawing.Point(0, 0);
            this.erziehungsBerBaseControl.Name = "erziehungsBerBaseControl";
            this.erziehungsBerBaseControl.Size = new System.Drawing.Size(665, 200);
            this.erziehungsBerBaseControl.TabIndex = 0;
            this.erziehungsBerBaseControl.Text = "Erziehungsberechtigung";
            // 
            // adoptivElternEntfernenBn
            // 
            this.adoptivElternEntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.adoptivElternEntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.adoptivElternEntfernenBn.Location = new System.Drawing.Point(596, 91);
            this.adoptivElternEntfernenBn.Name = "adoptivElternEntfernenBn";
            this.adoptivElternEntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.adoptivElternEntfernenBn.TabIndex = 45;
            this.adoptivElternEntfernenBn.UseVisualStyleBackColor = true;
            this.adoptivElternEntfernenBn.Click += new System.EventHandler(this.adoptivElternEntfernenBn_Click);
            // 
            // adoptivElternBn
            // 
            this.adoptivElternBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.adoptivElternBn.Location = new System.Drawing.Point(560, 91);
            this.adoptivElternBn.Name = "adoptivElternBn";
            this.adoptivElternBn.Size = new System.Drawing.Size(30, 23);
            this.adoptivElternBn.TabIndex = 5;
            this.adoptivElternBn.Text = "...";
            this.adoptivElternBn.UseVisualStyleBackColor = true;
            this.adoptivElternBn.Click += new System.EventHandler(this.adoptivElternBn_Click);
            // 
            // erziehungsBerVormundChk
            // 
            this.erziehungsBerVormundChk.AutoSize = true;
            this.erziehungsBerVormundChk.Location = new System.Drawing.Point(196, 149);
            this.erziehungsBerVormundChk.Name = "erziehungsBerVormundChk";
            this.erziehungsBerVormundChk.Size = new System.Drawing.Size(15, 14);
            this.erziehungsBerVormundChk.TabIndex = 4;
            this.erziehungsBerVormundChk.UseVisualStyleBackColor = true;
            this.erziehungsBerVormundChk.CheckedChanged += new System.EventHandler(this.erziehungsBerVormundChk_CheckedChanged);
            // 
            // erziehungsBerBehoerdeChk
            // 
            this.erziehungsBerBehoerdeChk.AutoSize = true;
            this.erziehungsBerBehoerdeChk.Location = new System.Drawing.Point(196, 123);
            this.erziehungsBerBehoerdeChk.Name = "erziehungsBerBehoerdeChk";
            this.erziehungsBerBehoerdeChk.Size = new System.Drawing.Size(15, 14);
            this.erziehungsBerBehoerdeChk.TabIndex = 3;
            this.erziehungsBerBehoerdeChk.UseVisualStyleBackColor = true;
            this.erziehungsBerBehoerdeChk.CheckedChanged += new System.EventHandler(this.erziehungsBerBehoerdeChk_CheckedChanged);
            // 
            // erziehungsBerAdoptivElternChk
            // 
            this.erziehungsBerAdoptivElternChk.AutoSize = true;
            this.erziehungsBerAdoptivElternChk.Location = new System.Drawing.Point(196, 96);
            this.erziehungsBerAdoptivElternChk.Name = "erziehungsBerAdoptivElternChk";
            this.erziehungsBerAdoptivElternChk.Size = new System.Drawing.Size(15, 14);
            this.erziehungsBerAdoptivElternChk.TabIndex = 2;
            this.erziehungsBerAdoptivElternChk.UseVisualStyleBackColor = true;
            this.erziehungsBerAdoptivElternChk.CheckedChanged += new System.EventHandler(this.erziehungsBerAdoptivElternChk_CheckedChanged);
            // 
            // erziehungsBerLeiblMutterChk
            // 
            this.erziehungsBerLeiblMutterChk.AutoSize = true;
            this.erziehungsBerLeiblMutterChk.Location = new System.Drawing.Point(196, 71);
            this.erziehungsBerLeiblMutterChk.Name = "erziehungsBerLeiblMutterChk";
            this.erziehungsBerLeiblMutterChk.Size = new System.Drawing.Size(15, 14);
            this.erziehungsBerLeiblMutterChk.TabIndex = 1;
            this.erziehungsBerLeiblMutterChk.UseVisualStyleBackColor = true;
            this.erziehungsBerLeiblMutterChk.CheckedChanged += new System.EventHandler(this.erziehungsBerLeiblMutterChk_CheckedChanged);
            // 
            // erziehungsBerLeiblVaterChk
            // 
            this.erziehungsBerLeiblVaterChk.AutoSize = true;
            this.erziehungsBerLeiblVaterChk.Location = new System.Drawing.Point(196, 48);
            this.erziehungsBerLeiblVaterChk.Name = "erziehungsBerLeiblVaterChk";
            this.erziehungsBerLeiblVaterChk.Size = new System.Drawing.Size(15, 14);
            this.erziehungsBerLeiblVaterChk.TabIndex = 0;
            this.erziehungsBerLeiblVaterChk.UseVisualStyleBackColor = true;
            this.erziehungsBerLeiblVaterChk.CheckedChanged += new System.EventHandler(this.erziehungsBerLeiblVaterChk_CheckedChanged);
            // 
            // erziehungsBerLb
            // 
            this.erziehungsBerLb.AutoSize = true;
            this.erziehungsBerLb.Location = new System.Drawing.Point(150, 26);
            this.erziehungsBerLb.Name = "erziehungsBerLb";
            this.erziehungsBerLb.Size = new System.Drawing.Size(105, 13);
            this.erziehungsBerLb.TabIndex = 43;
            this.erziehungsBerLb.Text = "erziehungsberechtigt";
            // 
            // adoptivElternTxt
            // 
            this.adoptivElternTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.adoptivElternTxt.Enabled = false;
            this.adoptivElternTxt.Location = new System.Drawing.Point(260, 94);
            this.adoptivElternTxt.Name = "adoptivElternTxt";
            this.adoptivElternTxt.Size = new System.Drawing.Size(294, 20);
            this.adoptivElternTxt.TabIndex = 5;
            // 
            // adoptivElternLb
            // 
            this.adoptivElternLb.AutoSize = true;
            this.adoptivElternLb.Location = new System.Drawing.Point(3, 97);
            this.adoptivElternLb.Name = "adoptivElternLb";
            this.adoptivElternLb.Size = new System.Drawing.Size(69, 13);
            this.adoptivElternLb.TabIndex = 41;
            this.adoptivElternLb.Text = "Adoptiveltern";
            // 
            // erziehungsBerGueltigAbTxt
            // 
            this.erziehungsBerGueltigAbTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.erziehungsBerGueltigAbTxt.Location = new System.Drawing.Point(260, 172);
            this.erziehungsBerGueltigAbTxt.Name = "erziehungsBerGueltigAbTxt";
            this.erziehungsBerGueltigAbTxt.Size = new System.Drawing.Size(294, 20);
            this.erziehungsBerGueltigAbTxt.TabIndex = 5;
            this.erziehungsBerGueltigAbTxt.Validated += new System.EventHandler(this.erziehungsBerGueltigAbTxt_Validated);
            this.erziehungsBerGueltigAbTxt.Enter += new System.EventHandler(this.gueltigAbTxt_Enter);
            // 
            // erziehungsBerGueltigAbLb
            // 
            this.erziehungsBerGueltigAbLb.AutoSize = true;
            this.erziehungsBerGueltigAbLb.Location = new System.Drawing.Point(3, 175);
            this.erziehungsBerGueltigAbLb.Name = "erziehungsBerGueltigAbLb";
            this.erziehungsBerGueltigAbLb.Size = new System.Drawing.Size(49, 13);
            this.erziehungsBerGueltigAbLb.TabIndex = 39;
            this.erziehungsBerGueltigAbLb.Text = "Gültig ab";
            // 
            // vormundEntfernenBn
            // 
            this.vormundEntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vormundEntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.vormundEntfernenBn.Location = new System.Drawing.Point(596, 144);
            this.vormundEntfernenBn.Name = "vormundEntfernenBn";
            this.vormundEntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.vormundEntfernenBn.TabIndex = 38;
            this.vormundEntfernenBn.UseVisualStyleBackColor = true;
            this.vormundEntfernenBn.Click += new System.EventHandler(this.vormundEntfernenBn_Click);
            // 
            // vormundBn
            // 
            this.vormundBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vormundBn.Location = new System.Drawing.Point(560, 144);
            this.vormundBn.Name = "vormundBn";
            this.vormundBn.Size = new System.Drawing.Size(30, 23);
            this.vormundBn.TabIndex = 9;
            this.vormundBn.Text = "...";
            this.vormundBn.UseVisualStyleBackColor = true;
            this.vormundBn.Click += new System.EventHandler(this.vormundBn_Click);
            // 
            // vormundTxt
            // 
            this.vormundTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vormundTxt.Enabled = false;
            this.vormundTxt.Location = new System.Drawing.Point(260, 146);
            this.vormundTxt.Name = "vormundTxt";
            this.vormundTxt.Size = new System.Drawing.Size(294, 20);
            this.vormundTxt.TabIndex = 9;
            // 
            // vormundLb
            // 
            this.vormundLb.AutoSize = true;
            this.vormundLb.Location = new System.Drawing.Point(3, 149);
            this.vormundLb.Name = "vormundLb";
            this.vormundLb.Size = new System.Drawing.Size(75, 13);
            this.vormundLb.TabIndex = 35;
            this.vormundLb.Text = "freier Vormund";
            // 
            // behoerdeEntfernenBn
            // 
            this.behoerdeEntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.behoerdeEntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.behoerdeEntfernenBn.Location = new System.Drawing.Point(596, 118);
            this.behoerdeEntfernenBn.Name = "behoerdeEntfernenBn";
            this.behoerdeEntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.behoerdeEntfernenBn.TabIndex = 34;
            this.behoerdeEntfernenBn.UseVisualStyleBackColor = true;
            this.behoerdeEntfernenBn.Click += new System.EventHandler(this.behoerdeEntfernenBn_Click);
            // 
            // behoerdeBn
            // 
            this.behoerdeBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.behoerdeBn.Location = new System.Drawing.Point(560, 118);
            this.behoerdeBn.Name = "behoerdeBn";
            this.behoerdeBn.Size = new System.Drawing.Size(30, 23);
            this.behoerdeBn.TabIndex = 7;
            this.behoerdeBn.Text = "...";
            this.behoerdeBn.UseVisualStyleBackColor = true;
            this.behoerdeBn.Click += new System.EventHandler(this.behoerdeBn_Click);
            // 
            // behoerdeTxt
            // 
            this.behoerdeTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.behoerdeTxt.Enabled = false;
            this.behoerdeTxt.Location = new System.Drawing.Point(260, 120);
            this.behoerdeTxt.Name = "behoerdeTxt";
            this.behoerdeTxt.Size = new System.Drawing.Size(294, 20);
            this.behoerdeTxt.TabIndex = 7;
            // 
            // behoerdeLb
            // 
            this.behoerdeLb.AutoSize = true;
            this.behoerdeLb.Location = new System.Drawing.Point(3, 123);
            this.behoerdeLb.Name = "behoerdeLb";
            this.behoerdeLb.Size = new System.Drawing.Size(47, 13);
            this.behoerdeLb.TabIndex = 31;
            this.behoerdeLb.Text = "Behörde";
            // 
            // leiblicheMutterEntfernenBn
            // 
            this.leiblicheMutterEntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.leiblicheMutterEntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.leiblicheMutterEntfernenBn.Location = new System.Drawing.Point(596, 66);
            this.leiblicheMutterEntfernenBn.Name = "leiblicheMutterEntfernenBn";
            this.leiblicheMutterEntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.leiblicheMutterEntfernenBn.TabIndex = 30;
            this.leiblicheMutterEntfernenBn.UseVisualStyleBackColor = true;
            this.leiblicheMutterEntfernenBn.Click += new System.EventHandler(this.leiblicheMutterEntfernenBn_Click);
            // 
            // leiblicheMutterBn
            // 
            this.leiblicheMutterBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.leiblicheMutterBn.Location = new System.Drawing.Point(560, 66);
            this.leiblicheMutterBn.Name = "leiblicheMutterBn";
            this.leiblicheMutterBn.Size = new System.Drawing.Size(30, 23);
            this.leiblicheMutterBn.TabIndex = 3;
            this.leiblicheMutterBn.Text = "...";
            this.leiblicheMutterBn.UseVisualStyleBackColor = true;
            this.leiblicheMutterBn.Click += new System.EventHandler(this.leiblicheMutterBn_Click);
            // 
            // leiblicheMutterTxt
            // 
            this.leiblicheMutterTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.leiblicheMutterTxt.Enabled = false;
            this.leiblicheMutterTxt.Location = new System.Drawing.Point(260, 68);
            this.leiblicheMutterTxt.Name = "leiblicheMutterTxt";
            this.leiblicheMutterTxt.Size = new System.Drawing.Size(294, 20);
            this.leiblicheMutterTxt.TabIndex = 3;
            // 
            // leiblicheMutterLb
            // 
            this.leiblicheMutterLb.AutoSize = true;
            this.leiblicheMutterLb.Location = new System.Drawing.Point(3, 71);
            this.leiblicheMutterLb.Name = "leiblicheMutterLb";
            this.leiblicheMutterLb.Size = new System.Drawing.Size(78, 13);
            this.leiblicheMutterLb.TabIndex = 27;
            this.leiblicheMutterLb.Text = "leibliche Mutter";
            // 
            // leiblicherVaterEntfernenBn
            // 
            this.leiblicherVaterEntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.leiblicherVaterEntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.leiblicherVaterEntfernenBn.Location = new System.Drawing.Point(596, 40);
            this.leiblicherVaterEntfernenBn.Name = "leiblicherVaterEntfernenBn";
            this.leiblicherVaterEntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.leiblicherVaterEntfernenBn.TabIndex = 26;
            this.leiblicherVaterEntfernenBn.UseVisualStyleBackColor = true;
            this.leiblicherVaterEntfernenBn.Click += new System.EventHandler(this.leiblicherVaterEntfernenBn_Click);
            // 
            // leiblicherVaterBn
            // 
            this.leiblicherVaterBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.leiblicherVaterBn.Location = new System.Drawing.Point(560, 40);
            this.leiblicherVaterBn.Name = "leiblicherVaterBn";
            this.leiblicherVaterBn.Size = new System.Drawing.Size(30, 23);
            this.leiblicherVaterBn.TabIndex = 1;
            this.leiblicherVaterBn.Text = "...";
            this.leiblicherVaterBn.UseVisualStyleBackColor = true;
            this.leiblicherVaterBn.Click += new System.EventHandler(this.leiblicherVaterBn_Click);
            // 
            // leiblicherVaterTxt
            // 
            this.leiblicherVaterTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.leiblicherVaterTxt.Enabled = false;
            this.leiblicherVaterTxt.Location = new System.Drawing.Point(260, 42);
            this.leiblicherVaterTxt.Name = "leiblicherVaterTxt";
            this.leiblicherVaterTxt.Size = new System.Drawing.Size(294, 20);
            this.leiblicherVaterTxt.TabIndex = 1;
            // 
            // leiblicherVaterLb
            // 
            this.leiblicherVaterLb.AutoSize = true;
            this.leiblicherVaterLb.Location = new System.Drawing.Point(3, 45);
            this.leiblicherVaterLb.Name = "leiblicherVaterLb";
            this.leiblicherVaterLb.Size = new System.Drawing.Size(76, 13);
            this.leiblicherVaterLb.TabIndex = 23;
            this.leiblicherVaterLb.Text = "leiblicher Vater";
            // 
            // natVertretungsBerPanel
            // 
            this.natVertretungsBerPanel.Controls.Add(this.vertretungsBerBaseControl);
            this.natVertretungsBerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natVertretungsBerPanel.Location = new System.Drawing.Point(0, 200);
            this.natVertretungsBerPanel.Name = "natVertretungsBerPanel";
            this.natVertretungsBerPanel.Size = new System.Drawing.Size(665, 127);
            this.natVertretungsBerPanel.TabIndex = 1;
            // 
            // vertretungsBerBaseControl
            // 
            this.vertretungsBerBaseControl.Controls.Add(this.dokumentVorsorgeVerfuegungPreViewBn);
            this.vertretungsBerBaseControl.Controls.Add(this.vertretungsBerEntfernenBn);
            this.vertretungsBerBaseControl.Controls.Add(this.dokumentPatientenVerfuegungPreViewBn);
            this.vertretungsBerBaseControl.Controls.Add(this.dokumentVorsorgeVerfuegungEntfernenBn);
            this.vertretungsBerBaseControl.Controls.Add(this.dokumentPatientenVerfuegungEntfernenBn);
            this.vertretungsBerBaseControl.Controls.Add(this.dokumentPatientenVerfügungBn);
            this.vertretungsBerBaseControl.Controls.Add(this.dokumentVorsorgeVerfügungBn);
            this.vertretungsBerBaseControl.Controls.Add(this.dokumentPatientenVerfügungTxt);
            this.vertretungsBerBaseControl.Controls.Add(this.dokumentVorsorgeVerfügungTxt);
            this.vertretungsBerBaseControl.Controls.Add(this.vorsorgeVerfuegungLb);
            this.vertretungsBerBaseControl.Controls.Add(this.patientenVerfuegungChk);
            this.vertretungsBerBaseControl.Controls.Add(this.vorsorgeVerfuegungChk);
            this.vertretungsBerBaseControl.Controls.Add(this.patientenVerfuegungLb);
            this.vertretungsBerBaseControl.Controls.Add(this.vertretungsBerGueltigAbTxt);
            this.vertretungsBerBaseControl.Controls.Add(this.vetretungsBerGueltigAbLb);
            this.vertretungsBerBaseControl.Controls.Add(this.vertretungsBerBn);
            this.vertretungsBerBaseControl.Controls.Add(this.vertretungsBerTxt);
            this.vertretungsBerBaseControl.Controls.Add(this.vertretungsBerLb);
            this.vertretungsBerBaseControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vertretungsBerBaseControl.Location = new System.Drawing.Point(0, 0);
            this.vertretungsBerBaseControl.Name = "vertretungsBerBaseControl";
            this.vertretungsBerBaseControl.Size = new System.Drawing.Size(665, 127);
            this.vertretungsBerBaseControl.TabIndex = 0;
            this.vertretungsBerBaseControl.Text = "Vertretungsberechtigung";
            // 
            // dokumentVorsorgeVerfuegungPreViewBn
            // 
            this.dokumentVorsorgeVerfuegungPreViewBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dokumentVorsorgeVerfuegungPreViewBn.Image = global::Vallalia.Properties.Resources.PrintPreviewHS;
            this.dokumentVorsorgeVerfuegungPreViewBn.Location = new System.Drawing.Point(632, 97);
            this.dokumentVorsorgeVerfuegungPreViewBn.Name = "dokumentVorsorgeVerfuegungPreViewBn";
            this.dokumentVorsorgeVerfuegungPreViewBn.Size = new System.Drawing.Size(30, 23);
            this.dokumentVorsorgeVerfuegungPreViewBn.TabIndex = 28;
            this.dokumentVorsorgeVerfuegungPreViewBn.UseVisualStyleBackColor = true;
            this.dokumentVorsorgeVerfuegungPreViewBn.EnabledChanged += new System.EventHandler(this.dokumentVorsorgeVerfuegungPreViewBn_EnabledChanged);
            this.dokumentVorsorgeVerfuegungPreViewBn.Click += new System.EventHandler(this.dokumentVorsorgeVerfuegungPreViewBn_Click);
            // 
            // vertretungsBerEntfernenBn
            // 
            this.vertretungsBerEntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vertretungsBerEntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.vertretungsBerEntfernenBn.Location = new System.Drawing.Point(596, 20);
            this.vertretungsBerEntfernenBn.Name = "vertretungsBerEntfernenBn";
            this.vertretungsBerEntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.vertretungsBerEntfernenBn.TabIndex = 22;
            this.vertretungsBerEntfernenBn.UseVisualStyleBackColor = true;
            this.vertretungsBerEntfernenBn.Click += new System.EventHandler(this.vertretungsBerEntfernenBn_Click);
            // 
            // dokumentPatientenVerfuegungPreViewBn
            // 
            this.dokumentPatientenVerfuegungPreViewBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dokumentPatientenVerfuegungPreViewBn.Image = global::Vallalia.Properties.Resources.PrintPreviewHS;
            this.dokumentPatientenVerfuegungPreViewBn.Location = new System.Drawing.Point(632, 71);
            this.dokumentPatientenVerfuegungPreViewBn.Name = "dokumentPatientenVerfuegungPreViewBn";
            this.dokumentPatientenVerfuegungPreViewBn.Size = new System.Drawing.Size(30, 23);
            this.dokumentPatientenVerfuegungPreViewBn.TabIndex = 21;
            this.dokumentPatientenVerfuegungPreViewBn.UseVisualStyleBackColor = true;
            this.dokumentPatientenVerfuegungPreViewBn.EnabledChanged += new System.EventHandler(this.dokumentPatientenVerfuegungPreViewBn_EnabledChanged);
            this.dokumentPatientenVerfuegungPreViewBn.Click += new System.EventHandler(this.dokumentPatientenVerfuegungPreViewBn_Click);
            // 
            // dokumentVorsorgeVerfuegungEntfernenBn
            // 
            this.dokumentVorsorgeVerfuegungEntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dokumentVorsorgeVerfuegungEntfernenBn.Enabled = false;
            this.dokumentVorsorgeVerfuegungEntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.dokumentVorsorgeVerfuegungEntfernenBn.Location = new System.Drawing.Point(596, 96);
            this.dokumentVorsorgeVerfuegungEntfernenBn.Name = "dokumentVorsorgeVerfuegungEntfernenBn";
            this.dokumentVorsorgeVerfuegungEntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.dokumentVorsorgeVerfuegungEntfernenBn.TabIndex = 27;
            this.dokumentVorsorgeVerfuegungEntfernenBn.UseVisualStyleBackColor = true;
            this.dokumentVorsorgeVerfuegungEntfernenBn.Click += new System.EventHandler(this.dokumentVorsorgeVerfuegungEntfernenBn_Click);
            // 
            // dokumentPatientenVerfuegungEntfernenBn
            // 
            this.dokumentPatientenVerfuegungEntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dokumentPatientenVerfuegungEntfernenBn.Enabled = false;
            this.dokumentPatientenVerfuegungEntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.dokumentPatientenVerfuegungEntfernenBn.Location = new System.Drawing.Point(596, 70);
            this.dokumentPatientenVerfuegungEntfernenBn.Name = "dokumentPatientenVerfuegungEntfernenBn";
            this.dokumentPatientenVerfuegungEntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.dokumentPatientenVerfuegungEntfernenBn.TabIndex = 19;
            this.dokumentPatientenVerfuegungEntfernenBn.UseVisualStyleBackColor = true;
            this.dokumentPatientenVerfuegungEntfernenBn.Click += new System.EventHandler(this.dokumentPatientenVerfuegungEntfernenBn_Click);
            // 
            // dokumentPatientenVerfügungBn
            // 
            this.dokumentPatientenVerfügungBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dokumentPatientenVerfügungBn.Enabled = false;
            this.dokumentPatientenVerfügungBn.Image = global::Vallalia.Properties.Resources.AttachmentHS;
            this.dokumentPatientenVerfügungBn.Location = new System.Drawing.Point(560, 71);
            this.dokumentPatientenVerfügungBn.Name = "dokumentPatientenVerfügungBn";
            this.dokumentPatientenVerfügungBn.Size = new System.Drawing.Size(30, 23);
            this.dokumentPatientenVerfügungBn.TabIndex = 16;
            this.dokumentPatientenVerfügungBn.UseVisualStyleBackColor = true;
            this.dokumentPatientenVerfügungBn.Click += new System.EventHandler(this.dokumentPatientenVerfuegungBn_Click);
            // 
            // dokumentVorsorgeVerfügungBn
            // 
            this.dokumentVorsorgeVerfügungBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dokumentVorsorgeVerfügungBn.Enabled = false;
            this.dokumentVorsorgeVerfügungBn.Image = global::Vallalia.Properties.Resources.AttachmentHS;
            this.dokumentVorsorgeVerfügungBn.Location = new System.Drawing.Point(560, 97);
            this.dokumentVorsorgeVerfügungBn.Name = "dokumentVorsorgeVerfügungBn";
            this.dokumentVorsorgeVerfügungBn.Size = new System.Drawing.Size(30, 23);
            this.dokumentVorsorgeVerfügungBn.TabIndex = 26;
            this.dokumentVorsorgeVerfügungBn.UseVisualStyleBackColor = true;
            this.dokumentVorsorgeVerfügungBn.Click += new System.EventHandler(this.dokumentVorsorgeVerfügungBn_Click);
            // 
            // dokumentPatientenVerfügungTxt
            // 
            this.dokumentPatientenVerfügungTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dokumentPatientenVerfügungTxt.Enabled = false;
            this.dokumentPatientenVerfügungTxt.Location = new System.Drawing.Point(286, 73);
            this.dokumentPatientenVerfügungTxt.Name = "dokumentPatientenVerfügungTxt";
            this.dokumentPatientenVerfügungTxt.Size = new System.Drawing.Size(268, 20);
            this.dokumentPatientenVerfügungTxt.TabIndex = 3;
            this.dokumentPatientenVerfügungTxt.TextChanged += new System.EventHandler(this.dokumentPatientenVerfuegungTxt_TextChanged);
            // 
            // dokumentVorsorgeVerfügungTxt
            // 
            this.dokumentVorsorgeVerfügungTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dokumentVorsorgeVerfügungTxt.Enabled = false;
            this.dokumentVorsorgeVerfügungTxt.Location = new System.Drawing.Point(286, 99);
            this.dokumentVorsorgeVerfügungTxt.Name = "dokumentVorsorgeVerfügungTxt";
            this.dokumentVorsorgeVerfügungTxt.Size = new System.Drawing.Size(268, 20);
            this.dokumentVorsorgeVerfügungTxt.TabIndex = 5;
            this.dokumentVorsorgeVerfügungTxt.TextChanged += new System.EventHandler(this.dokumentVorsorgeVerfügungTxt_TextChanged);
            // 
            // vorsorgeVerfuegungLb
            // 
            this.vorsorgeVerfuegungLb.AutoSize = true;
            this.vorsorgeVerfuegungLb.Location = new System.Drawing.Point(3, 102);
            this.vorsorgeVerfuegungLb.Name = "vorsorgeVerfuegungLb";
            this.vorsorgeVerfuegungLb.Size = new System.Drawing.Size(97, 13);
            this.vorsorgeVerfuegungLb.TabIndex = 23;
            this.vorsorgeVerfuegungLb.Text = "Vorsorgeverfügung";
            // 
            // patientenVerfuegungChk
            // 
            this.patientenVerfuegungChk.AutoSize = true;
            this.patientenVerfuegungChk.Location = new System.Drawing.Point(260, 76);
            this.patientenVerfuegungChk.Name = "patientenVerfuegungChk";
            this.patientenVerfuegungChk.Size = new System.Drawing.Size(15, 14);
            this.patientenVerfuegungChk.TabIndex = 1;
            this.patientenVerfuegungChk.UseVisualStyleBackColor = true;
            this.patientenVerfuegungChk.CheckedChanged += new System.EventHandler(this.patientenVerfuegungChk_CheckedChanged);
            this.patientenVerfuegungChk.EnabledChanged += new System.EventHandler(this.patientenVerfuegungChk_EnabledChanged);
            // 
            // vorsorgeVerfuegungChk
            // 
            this.vorsorgeVerfuegungChk.AutoSize = true;
            this.vorsorgeVerfuegungChk.Location = new System.Drawing.Point(260, 101);
            this.vorsorgeVerfuegungChk.Name = "vorsorgeVerfuegungChk";
            this.vorsorgeVerfuegungChk.Size = new System.Drawing.Size(15, 14);
            this.vorsorgeVerfuegungChk.TabIndex = 2;
            this.vorsorgeVerfuegungChk.UseVisualStyleBackColor = true;
            this.vorsorgeVerfuegungChk.CheckedChanged += new System.EventHandler(this.vorsorgeVerfuegungChk_CheckedChanged);
            this.vorsorgeVerfuegungChk.EnabledChanged += new System.EventHandler(this.vorsorgeVerfuegungChk_EnabledChanged);
            // 
            // patientenVerfuegungLb
            // 
            this.patientenVerfuegungLb.AutoSize = true;
            this.patientenVerfuegungLb.Location = new System.Drawing.Point(3, 76);
            this.patientenVerfuegungLb.Name = "patientenVerfuegungLb";
            this.patientenVerfuegungLb.Size = new System.Drawing.Size(100, 13);
            this.patientenVerfuegungLb.TabIndex = 12;
            this.patientenVerfuegungLb.Text = "Patientenverfügung";
            // 
            // vertretungsBerGueltigAbTxt
            // 
            this.vertretungsBerGueltigAbTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vertretungsBerGueltigAbTxt.Location = new System.Drawing.Point(260, 48);
            this.vertretungsBerGueltigAbTxt.Name = "vertretungsBerGueltigAbTxt";
            this.vertretungsBerGueltigAbTxt.Size = new System.Drawing.Size(294, 20);
            this.vertretungsBerGueltigAbTxt.TabIndex = 0;
            this.vertretungsBerGueltigAbTxt.Validated += new System.EventHandler(this.vertretungsBerGueltigAbTxt_Validated);
            this.vertretungsBerGueltigAbTxt.Enter += new System.EventHandler(this.gueltigAbTxt_Enter);
            // 
            // vetretungsBerGueltigAbLb
            // 
            this.vetretungsBerGueltigAbLb.AutoSize = true;
            this.vetretungsBerGueltigAbLb.Location = new System.Drawing.Point(3, 51);
            this.vetretungsBerGueltigAbLb.Name = "vetretungsBerGueltigAbLb";
            this.vetretungsBerGueltigAbLb.Size = new System.Drawing.Size(49, 13);
            this.vetretungsBerGueltigAbLb.TabIndex = 10;
            this.vetretungsBerGueltigAbLb.Text = "Gültig ab";
            // 
            // vertretungsBerBn
            // 
            this.vertretungsBerBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vertretungsBerBn.Location = new System.Drawing.Point(560, 20);
            this.vertretungsBerBn.Name = "vertretungsBerBn";
            this.vertretungsBerBn.Size = new System.Drawing.Size(30, 23);
            this.vertretungsBerBn.TabIndex = 0;
            this.vertretungsBerBn.Text = "...";
            this.vertretungsBerBn.UseVisualStyleBackColor = true;
            this.vertretungsBerBn.Click += new System.EventHandler(this.vetretungsBerBn_Click);
            // 
            // vertretungsBerTxt
            // 
            this.vertretungsBerTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vertretungsBerTxt.Enabled = false;
            this.vertretungsBerTxt.Location = new System.Drawing.Point(260, 22);
            this.vertretungsBerTxt.Name = "vertretungsBerTxt";
            this.vertretungsBerTxt.Size = new System.Drawing.Size(294, 20);
            this.vertretungsBerTxt.TabIndex = 0;
            // 
            // vertretungsBerLb
            // 
            this.vertretungsBerLb.AutoSize = true;
            this.vertretungsBerLb.Location = new System.Drawing.Point(3, 25);
            this.vertretungsBerLb.Name = "vertretungsBerLb";
            this.vertretungsBerLb.Size = new System.Drawing.Size(117, 13);
            this.vertretungsBerLb.TabIndex = 2;
            this.vertretungsBerLb.Text = "Vertretungsberechtigter";
            // 
            // natKostenUebernahmePanel
            // 
            this.natKostenUebernahmePanel.Controls.Add(this.kostenUebernahmeBaseControl);
            this.natKostenUebernahmePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.natKostenUebernahmePanel.Location = new System.Drawing.Point(0, 327);
            this.natKostenUebernahmePanel.Name = "natKostenUebernahmePanel";
            this.natKostenUebernahmePanel.Size = new System.Drawing.Size(665, 163);
            this.natKostenUebernahmePanel.TabIndex = 3;
            // 
            // kostenUebernahmeBaseControl
            // 
            this.kostenUebernahmeBaseControl.Controls.Add(this.prozent4Lb);
            this.kostenUebernahmeBaseControl.Controls.Add(this.prozent3Lb);
            this.kostenUebernahmeBaseControl.Controls.Add(this.prozent2Lb);
            this.kostenUebernahmeBaseControl.Controls.Add(this.prozent1Lb);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostenUenBerGueltigAbTxt);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostenUenGueltigAbLb);
            this.kostenUebernahmeBaseControl.Controls.Add(this.prozent4Txt);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger4EntfernenBn);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger4Bn);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger4Txt);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostenUebernahme4Lb);
            this.kostenUebernahmeBaseControl.Controls.Add(this.prozent3Txt);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger3EntfernenBn);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger3Bn);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger3Txt);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostenUebernahme3Lb);
            this.kostenUebernahmeBaseControl.Controls.Add(this.prozent2Txt);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger2EntfernenBn);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger2Bn);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger2Txt);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostenUebernahme2Lb);
            this.kostenUebernahmeBaseControl.Controls.Add(this.prozent1Txt);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger1EntfernenBn);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger1Bn);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostentraeger1Txt);
            this.kostenUebernahmeBaseControl.Controls.Add(this.kostenUebernahme1Lb);
            this.kostenUebernahmeBaseControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kostenUebernahmeBaseControl.Location = new System.Drawing.Point(0, 0);
            this.kostenUebernahmeBaseControl.Name = "kostenUebernahmeBaseControl";
            this.kostenUebernahmeBaseControl.Size = new System.Drawing.Size(665, 163);
            this.kostenUebernahmeBaseControl.TabIndex = 0;
            this.kostenUebernahmeBaseControl.Text = "Kostenübernahme";
            // 
            // prozent4Lb
            // 
            this.prozent4Lb.AutoSize = true;
            this.prozent4Lb.Location = new System.Drawing.Point(217, 103);
            this.prozent4Lb.Name = "prozent4Lb";
            this.prozent4Lb.Size = new System.Drawing.Size(15, 13);
            this.prozent4Lb.TabIndex = 51;
            this.prozent4Lb.Text = "%";
            // 
            // prozent3Lb
            // 
            this.prozent3Lb.AutoSize = true;
            this.prozent3Lb.Location = new System.Drawing.Point(217, 77);
            this.prozent3Lb.Name = "prozent3Lb";
            this.prozent3Lb.Size = new System.Drawing.Size(15, 13);
            this.prozent3Lb.TabIndex = 50;
            this.prozent3Lb.Text = "%";
            // 
            // prozent2Lb
            // 
            this.prozent2Lb.AutoSize = true;
            this.prozent2Lb.Location = new System.Drawing.Point(217, 51);
            this.prozent2Lb.Name = "prozent2Lb";
            this.prozent2Lb.Size = new System.Drawing.Size(15, 13);
            this.prozent2Lb.TabIndex = 49;
            this.prozent2Lb.Text = "%";
            // 
            // prozent1Lb
            // 
            this.prozent1Lb.AutoSize = true;
            this.prozent1Lb.Location = new System.Drawing.Point(217, 25);
            this.prozent1Lb.Name = "prozent1Lb";
            this.prozent1Lb.Size = new System.Drawing.Size(15, 13);
            this.prozent1Lb.TabIndex = 48;
            this.prozent1Lb.Text = "%";
            // 
            // kostenUenBerGueltigAbTxt
            // 
            this.kostenUenBerGueltigAbTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kostenUenBerGueltigAbTxt.Location = new System.Drawing.Point(260, 126);
            this.kostenUenBerGueltigAbTxt.Name = "kostenUenBerGueltigAbTxt";
            this.kostenUenBerGueltigAbTxt.Size = new System.Drawing.Size(294, 20);
            this.kostenUenBerGueltigAbTxt.TabIndex = 4;
            this.kostenUenBerGueltigAbTxt.Validated += new System.EventHandler(this.kostenUenBerGueltigAbTxt_Validated);
            this.kostenUenBerGueltigAbTxt.Enter += new System.EventHandler(this.gueltigAbTxt_Enter);
            // 
            // kostenUenGueltigAbLb
            // 
            this.kostenUenGueltigAbLb.AutoSize = true;
            this.kostenUenGueltigAbLb.Location = new System.Drawing.Point(3, 129);
            this.kostenUenGueltigAbLb.Name = "kostenUenGueltigAbLb";
            this.kostenUenGueltigAbLb.Size = new System.Drawing.Size(49, 13);
            this.kostenUenGueltigAbLb.TabIndex = 47;
            this.kostenUenGueltigAbLb.Text = "Gültig ab";
            // 
            // prozent4Txt
            // 
            this.prozent4Txt.Location = new System.Drawing.Point(139, 100);
            this.prozent4Txt.Name = "prozent4Txt";
            this.prozent4Txt.Size = new System.Drawing.Size(72, 20);
            this.prozent4Txt.TabIndex = 3;
            this.prozent4Txt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // kostentraeger4EntfernenBn
            // 
            this.kostentraeger4EntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger4EntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.kostentraeger4EntfernenBn.Location = new System.Drawing.Point(596, 98);
            this.kostentraeger4EntfernenBn.Name = "kostentraeger4EntfernenBn";
            this.kostentraeger4EntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.kostentraeger4EntfernenBn.TabIndex = 44;
            this.kostentraeger4EntfernenBn.UseVisualStyleBackColor = true;
            this.kostentraeger4EntfernenBn.Click += new System.EventHandler(this.kostentraeger4EntfernenBn_Click);
            // 
            // kostentraeger4Bn
            // 
            this.kostentraeger4Bn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger4Bn.Location = new System.Drawing.Point(560, 98);
            this.kostentraeger4Bn.Name = "kostentraeger4Bn";
            this.kostentraeger4Bn.Size = new System.Drawing.Size(30, 23);
            this.kostentraeger4Bn.TabIndex = 43;
            this.kostentraeger4Bn.Text = "...";
            this.kostentraeger4Bn.UseVisualStyleBackColor = true;
            this.kostentraeger4Bn.Click += new System.EventHandler(this.kostentraeger4Bn_Click);
            // 
            // kostentraeger4Txt
            // 
            this.kostentraeger4Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger4Txt.Enabled = false;
            this.kostentraeger4Txt.Location = new System.Drawing.Point(260, 100);
            this.kostentraeger4Txt.Name = "kostentraeger4Txt";
            this.kostentraeger4Txt.Size = new System.Drawing.Size(294, 20);
            this.kostentraeger4Txt.TabIndex = 7;
            // 
            // kostenUebernahme4Lb
            // 
            this.kostenUebernahme4Lb.AutoSize = true;
            this.kostenUebernahme4Lb.Location = new System.Drawing.Point(3, 103);
            this.kostenUebernahme4Lb.Name = "kostenUebernahme4Lb";
            this.kostenUebernahme4Lb.Size = new System.Drawing.Size(93, 13);
            this.kostenUebernahme4Lb.TabIndex = 41;
            this.kostenUebernahme4Lb.Text = "Kostenübernahme";
            // 
            // prozent3Txt
            // 
            this.prozent3Txt.Location = new System.Drawing.Point(139, 74);
            this.prozent3Txt.Name = "prozent3Txt";
            this.prozent3Txt.Size = new System.Drawing.Size(72, 20);
            this.prozent3Txt.TabIndex = 2;
            this.prozent3Txt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // kostentraeger3EntfernenBn
            // 
            this.kostentraeger3EntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger3EntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.kostentraeger3EntfernenBn.Location = new System.Drawing.Point(596, 72);
            this.kostentraeger3EntfernenBn.Name = "kostentraeger3EntfernenBn";
            this.kostentraeger3EntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.kostentraeger3EntfernenBn.TabIndex = 38;
            this.kostentraeger3EntfernenBn.UseVisualStyleBackColor = true;
            this.kostentraeger3EntfernenBn.Click += new System.EventHandler(this.kostentraeger3EntfernenBn_Click);
            // 
            // kostentraeger3Bn
            // 
            this.kostentraeger3Bn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger3Bn.Location = new System.Drawing.Point(560, 72);
            this.kostentraeger3Bn.Name = "kostentraeger3Bn";
            this.kostentraeger3Bn.Size = new System.Drawing.Size(30, 23);
            this.kostentraeger3Bn.TabIndex = 37;
            this.kostentraeger3Bn.Text = "...";
            this.kostentraeger3Bn.UseVisualStyleBackColor = true;
            this.kostentraeger3Bn.Click += new System.EventHandler(this.kostentraeger3Bn_Click);
            // 
            // kostentraeger3Txt
            // 
            this.kostentraeger3Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger3Txt.Enabled = false;
            this.kostentraeger3Txt.Location = new System.Drawing.Point(260, 74);
            this.kostentraeger3Txt.Name = "kostentraeger3Txt";
            this.kostentraeger3Txt.Size = new System.Drawing.Size(294, 20);
            this.kostentraeger3Txt.TabIndex = 5;
            // 
            // kostenUebernahme3Lb
            // 
            this.kostenUebernahme3Lb.AutoSize = true;
            this.kostenUebernahme3Lb.Location = new System.Drawing.Point(3, 77);
            this.kostenUebernahme3Lb.Name = "kostenUebernahme3Lb";
            this.kostenUebernahme3Lb.Size = new System.Drawing.Size(93, 13);
            this.kostenUebernahme3Lb.TabIndex = 35;
            this.kostenUebernahme3Lb.Text = "Kostenübernahme";
            // 
            // prozent2Txt
            // 
            this.prozent2Txt.Location = new System.Drawing.Point(139, 48);
            this.prozent2Txt.Name = "prozent2Txt";
            this.prozent2Txt.Size = new System.Drawing.Size(72, 20);
            this.prozent2Txt.TabIndex = 1;
            this.prozent2Txt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // kostentraeger2EntfernenBn
            // 
            this.kostentraeger2EntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger2EntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.kostentraeger2EntfernenBn.Location = new System.Drawing.Point(596, 46);
            this.kostentraeger2EntfernenBn.Name = "kostentraeger2EntfernenBn";
            this.kostentraeger2EntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.kostentraeger2EntfernenBn.TabIndex = 32;
            this.kostentraeger2EntfernenBn.UseVisualStyleBackColor = true;
            this.kostentraeger2EntfernenBn.Click += new System.EventHandler(this.kostentraeger2EntfernenBn_Click);
            // 
            // kostentraeger2Bn
            // 
            this.kostentraeger2Bn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger2Bn.Location = new System.Drawing.Point(560, 46);
            this.kostentraeger2Bn.Name = "kostentraeger2Bn";
            this.kostentraeger2Bn.Size = new System.Drawing.Size(30, 23);
            this.kostentraeger2Bn.TabIndex = 31;
            this.kostentraeger2Bn.Text = "...";
            this.kostentraeger2Bn.UseVisualStyleBackColor = true;
            this.kostentraeger2Bn.Click += new System.EventHandler(this.kostentraeger2Bn_Click);
            // 
            // kostentraeger2Txt
            // 
            this.kostentraeger2Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger2Txt.Enabled = false;
            this.kostentraeger2Txt.Location = new System.Drawing.Point(260, 48);
            this.kostentraeger2Txt.Name = "kostentraeger2Txt";
            this.kostentraeger2Txt.Size = new System.Drawing.Size(294, 20);
            this.kostentraeger2Txt.TabIndex = 3;
            // 
            // kostenUebernahme2Lb
            // 
            this.kostenUebernahme2Lb.AutoSize = true;
            this.kostenUebernahme2Lb.Location = new System.Drawing.Point(3, 51);
            this.kostenUebernahme2Lb.Name = "kostenUebernahme2Lb";
            this.kostenUebernahme2Lb.Size = new System.Drawing.Size(93, 13);
            this.kostenUebernahme2Lb.TabIndex = 29;
            this.kostenUebernahme2Lb.Text = "Kostenübernahme";
            // 
            // prozent1Txt
            // 
            this.prozent1Txt.Location = new System.Drawing.Point(139, 22);
            this.prozent1Txt.Name = "prozent1Txt";
            this.prozent1Txt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.prozent1Txt.Size = new System.Drawing.Size(72, 20);
            this.prozent1Txt.TabIndex = 0;
            this.prozent1Txt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // kostentraeger1EntfernenBn
            // 
            this.kostentraeger1EntfernenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger1EntfernenBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.kostentraeger1EntfernenBn.Location = new System.Drawing.Point(596, 20);
            this.kostentraeger1EntfernenBn.Name = "kostentraeger1EntfernenBn";
            this.kostentraeger1EntfernenBn.Size = new System.Drawing.Size(30, 23);
            this.kostentraeger1EntfernenBn.TabIndex = 26;
            this.kostentraeger1EntfernenBn.UseVisualStyleBackColor = true;
            this.kostentraeger1EntfernenBn.Click += new System.EventHandler(this.kostentraeger1EntfernenBn_Click);
            // 
            // kostentraeger1Bn
            // 
            this.kostentraeger1Bn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger1Bn.Location = new System.Drawing.Point(560, 20);
            this.kostentraeger1Bn.Name = "kostentraeger1Bn";
            this.kostentraeger1Bn.Size = new System.Drawing.Size(30, 23);
            this.kostentraeger1Bn.TabIndex = 25;
            this.kostentraeger1Bn.Text = "...";
            this.kostentraeger1Bn.UseVisualStyleBackColor = true;
            this.kostentraeger1Bn.Click += new System.EventHandler(this.kostentraeger1Bn_Click);
            // 
            // kostentraeger1Txt
            // 
            this.kostentraeger1Txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kostentraeger1Txt.Enabled = false;
            this.kostentraeger1Txt.Location = new System.Drawing.Point(260, 22);
            this.kostentraeger1Txt.Name = "kostentraeger1Txt";
            this.kostentraeger1Txt.Size = new System.Drawing.Size(294, 20);
            this.kostentraeger1Txt.TabIndex = 1;
            // 
            // kostenUebernahme1Lb
            // 
            this.kostenUebernahme1Lb.AutoSize = true;
            this.kostenUebernahme1Lb.Location = new System.Drawing.Point(3, 25);
            this.kostenUebernahme1Lb.Name = "kostenUebernahme1Lb";
            this.kostenUebernahme1Lb.Size = new System.Drawing.Size(93, 13);
            this.kostenUebernahme1Lb.TabIndex = 23;
            this.kostenUebernahme1Lb.Text = "Kostenübernahme";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // EditPersonNatBetreuungsdatenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.natKostenUebernahmePanel);
            this.Controls.Add(this.natVertretungsBerPanel);
            this.Controls.Add(this.natErziehungsBerPanel);
            this.Headline = false;
            this.Name = "EditPersonNatBetreuungsdatenControl";
            this.Size = new System.Drawing.Size(665, 516);
            this.natErziehungsBerPanel.ResumeLayout(false);
            this.erziehungsBerBaseControl.ResumeLayout(false);
            this.erziehungsBerBaseControl.PerformLayout();
            this.natVertretungsBerPanel.ResumeLayout(false);
            this.vertretungsBerBaseControl.ResumeLayout(false);
            this.vertretungsBerBaseControl.PerformLayout();
            this.natKostenUebernahmePanel.ResumeLayout(false);
            this.kostenUebernahmeBaseControl.ResumeLayout(false);
            this.kostenUebernahmeBaseControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vertretungsBerBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.erziehungsBerBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kostenUenBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
