using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia;

namespace DrariRia.Design
{
    internal sealed partial class MandantKontenzuordnungenForm : Vallalia.Common.PositionedForm
	{
		#region Fields
        /// <summary>
        /// Der Mandant, zu dem die Kontenzuordnungen gehören.
        /// </summary>
		private readonly Mandant _mandant;
        /// <summary>
        /// Das aktuelle Wirtschaftsjahr im Mandantenkontext.
        /// </summary>
        private readonly DrariRia.Wirtschaftsjahr _wj;
        /// <summary>
        /// Das Laufwerk, in dem die Daten zu finden sind.
        /// </summary>
		private readonly string _laufwerk;
        /// <summary>
        /// Anzeige und Editieren der Kontenzuordnungen.
        /// </summary>
        private KontenzuordnungDisplay _kd;
        /// <summary>
        /// Die für den Mandanten erkannten Sachkonten.
        /// </summary>
        private Vallalia.Rechnungswesen.Sachkonten _sachkonten;
		#endregion

		#region Constructors
        /// <summary>
        /// Initialisiert eine neue Instanz der MandantKontenzuordnungenForm-Klasse.
        /// </summary>
        /// <param name="mandant">Der Mandant, zu dem die Kontenzuordnungen gehören.</param>
        /// <param name="wj">Das Wirtschaftsjahr, für das die Kontenzuordnungen angelegt werden.</param>
        /// <param name="laufwerk">Das Laufwerk, in dem die Daten zu finden sind.</param>
        public MandantKontenzuordnungenForm(Mandant mandant, DrariRia.Wirtschaftsjahr wj, string laufwerk)
        {
			InitializeComponent();
			// This is set after InitializeComponent, and the form scales by font
			// (AutoScaleMode.Font). The designer layout is built for 6x13 units and is rescaled to
			// the system message box font.
			Font = System.Drawing.SystemFonts.MessageBoxFont;
			// The controls already exist when these checks throw. wj is stored without a check of
			// its own.
			if (mandant == null) throw new ArgumentNullException("mandant");
			if (laufwerk == null) throw new ArgumentNullException("laufwerk");
			_mandant = mandant;
            _wj = wj;
			_laufwerk = laufwerk;
            // This replaces the designer title with one that names the fiscal year's start and end
            // dates. The dots in dd.MM.yyyy are literal, so the separator does not follow the
            // culture.
            Text = string.Format("Kontenzuordnung für die Kapitalkontenentwicklung ({0:dd.MM.yyyy}-{1:dd.MM.yyyy})", wj.Beginndatum, wj.Endedatum); 
			// Bindings are created now, before any data is loaded. They resolve against the
			// KontenzuordnungDisplay type until OnShown supplies the instance.
			CreateBindings();
		}
		#endregion

		#region Letzte Aktion OK/Cancel
		private void okButton_Click(object sender, EventArgs e)
        {
            // The display works on a separate collection built in OnShown. Only here are its
            // entries taken over into the fiscal year; closing any other way leaves
            // _wj.MandantKontenzuordnungen as it was.
            _wj.MandantKontenzuordnungen.AssignFrom(_kd.Kontenzuordnungen);
            // Callers can rely on OK meaning that the assignments were taken over.
            DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
		#endregion
		#region Private Methods
        /// <summary>
        /// Lädt die Kontenzuordnungen und Sachkonten, sobald das Formular angezeigt wird.
        /// </summary>
        /// <param name="e">Das Ereignis.</param>
        protected override void OnShown(EventArgs e)
        {
            // Loading runs in Shown rather than in the constructor so the dialog is already open.
            // Refresh paints it before the blocking load below, so the user sees the form and not
            // an empty frame.
            base.OnShown(e);
            Refresh();
            // Cursor.Current only holds while the UI thread stays busy. It is reset at the end of
            // this method.
            Cursor.Current = Cursors.WaitCursor;
            // One pool serves every load below and is disposed when the block ends.
            using (Vallalia.ManagerPool mp = new Vallalia.ManagerPool(this._laufwerk))
            {
                // Loads only run for a fiscal year with a positive Id. Each step is skipped when
                // its part is already loaded, so reopening the dialog does not load again.
                if (_wj.Id > 0 && !_wj.MandantKontenzuordnungenLoaded)
                {
                    mp.GetManager<DrariRia.WirtschaftsjahrManager>().LoadMandantKontenzuordnungen(new DrariRia.Wirtschaftsjahr[] { _wj }, false, true);
                }
                // GetKontenString and GetKontenIds read Sachkonto on every assignment. Accounts
                // are loaded for entries that refer to one (SachkontoId > 0) and do not have it
                // yet.
                if (_wj.Id > 0 && _wj.MandantKontenzuordnungen.Any(x => x.SachkontoId > 0 && !x.SachkontoLoaded))
                {
                    mp.GetManager<Vallalia.MandantKontozuordnungManager>().LoadSachkonten(_wj.MandantKontenzuordnungen, false);
                }
                // The chart of accounts is needed for _wj.Kontenplan.Nummer, which is used below
                // and in KontenSelector.
                if (_wj.Id > 0 && !_wj.KontenplanLoaded)
                {
                    mp.GetManager<DrariRia.WirtschaftsjahrManager>().LoadKontenplan(_wj, false);
                }
                // This is the working copy that all edits go into. _wj is only updated from it in
                // okButton_Click.
                DrariRia.MandantKontenzuordnungen kontenzuordnungen = new DrariRia.MandantKontenzuordnungen(_wj);
                kontenzuordnungen.AssignFrom(_wj.MandantKontenzuordnungen);
                Vallalia.Rechnungswesen.SachkontenManager skm = mp.GetManager<Vallalia.Rechnungswesen.SachkontenManager>();
                // The first time, the client's accounts are imported. After that, a re-import runs
                // only when ReImportSachkontenPossible reports a type other than
                // ReImportNichtMoeglich, and that type is passed on.
                if (!skm.ExistsSachkontenMandant(_mandant.Id))
                {
                    skm.ImportSachkontenMandant(_mandant.Id);
                }
                else
                {
                    Vallalia.Rechnungswesen.SachkontenManager.ReImportPossibleTypes rip = skm.ReImportSachkontenPossible(_mandant.Id);
                    if (rip != Vallalia.Rechnungswesen.SachkontenManager.ReImportPossibleTypes.None)
                    {
                        skm.ReImportSachkonten(_mandant.Id, rip);
                    }
                }
                // Loaded after any import so the list includes the imported accounts. The same
                // list is handed to the account selector.
                _sachkonten = skm.LoadSachkontenMandant(_mandant.Id);
                skm.LoadKontenzuordnungen(_sachkonten);
                // _kd exists only from here on. Account numbers are formatted for the fiscal
                // year's chart of accounts.
                _kd = new KontenzuordnungDisplay(kontenzuordnungen, _wj.Kontenplan.Nummer);
                // Replacing the type with the instance makes the bound text boxes show the current
                // assignments.
                kontenBindingSource.DataSource = _kd;
            }
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Erstellt die notwendigen DataBindings.
        /// </summary>
        private void CreateBindings()
        {
            // A type as DataSource lets the bindings below be added before any instance exists.
            kontenBindingSource.DataSource = typeof(KontenzuordnungDisplay);
			((System.ComponentModel.ISupportInitialize)(this.kontenBindingSource)).BeginInit();
            // eigenkapitalkontenGroupBox
            festkapitalTxt.DataBindings.Add("Text", kontenBindingSource, "Festkapital", true, DataSourceUpdateMode.OnPropertyChanged);
            // Each property name must match a KontenzuordnungDisplay property exactly, or adding
            // the binding fails. The properties are read-only, so data flows only into the text
            // boxes.
            kommanditkapitalTxt.DataBindings.Add("Text", kontenBindingSource, "Kommanditkapital", true, DataSourceUpdateMode.OnPropertyChanged);
            variablesKapitalTxt.DataBindings.Add("Text", kontenBindingSource, "VariablesKapital", true, DataSourceUpdateMode.OnPropertyChanged);
            verlustvortragskontoTxt.DataBindings.Add("Text", kontenBindingSource, "Verlustvortragskonto", true, DataSourceUpdateMode.OnPropertyChanged);
            entnahmenTxt.DataBindings.Add("Text", kontenBindingSource, "Entnahmen", true, DataSourceUpdateMode.OnPropertyChanged);
            einlagenTxt.DataBindings.Add("Text", kontenBindingSource, "Einlagen", true, DataSourceUpdateMode.OnPropertyChanged);
            gesellschafterAlsEigenkapitalTxt.DataBindings.Add("Text", kontenBindingSource, "GesellschafterAlsEigenkapital", true, DataSourceUpdateMode.OnPropertyChanged);
            steuerlicherAusgleichspostenTxt.DataBindings.Add("Text", kontenBindingSource, "SteuerlicherAusgleichsposten", true, DataSourceUpdateMode.OnPropertyChanged);
            jahresueberschussTxt.DataBindings.Add("Text", kontenBindingSource, "Jahresueberschuss", true, DataSourceUpdateMode.OnPropertyChanged);
            jahresfehlbetragTxt.DataBindings.Add("Text", kontenBindingSource, "Jahresfehlbetrag", true, DataSourceUpdateMode.OnPropertyChanged);
            gewinnVerlustvortragTxt.DataBindings.Add("Text", kontenBindingSource, "GewinnVerlustvortrag", true, DataSourceUpdateMode.OnPropertyChanged);
            genussrechtskapitalTxt.DataBindings.Add("Text", kontenBindingSource, "Genussrechtskapital", true, DataSourceUpdateMode.OnPropertyChanged);
            nachrangigesKapitalTxt.DataBindings.Add("Text", kontenBindingSource, "NachrangigesKapital", true, DataSourceUpdateMode.OnPropertyChanged);
            einlagenStillerGesellschafterTxt.DataBindings.Add("Text", kontenBindingSource, "EinlagenStillerGesellschafter", true, DataSourceUpdateMode.OnPropertyChanged);
            gewinnErgebnisRuecklagenTxt.DataBindings.Add("Text", kontenBindingSource, "GewinnErgebnisRuecklagen", true, DataSourceUpdateMode.OnPropertyChanged);
            nichtEingeforderteAustehendeEinlagenTxt.DataBindings.Add("Text", kontenBindingSource, "NichtEingeforderteAustehendeEinlagen", true, DataSourceUpdateMode.OnPropertyChanged);
            anteileAnDenRuecklagenTxt.DataBindings.Add("Text", kontenBindingSource, "AnteileAnDenRuecklagen", true, DataSourceUpdateMode.OnPropertyChanged);
            waehrungsumrechnungsdifferenzTxt.DataBindings.Add("Text", kontenBindingSource, "Waehrungsumrechnungsdifferenz", true, DataSourceUpdateMode.OnPropertyChanged);
            nachrangigesKapitalAktivTxt.DataBindings.Add("Text", kontenBindingSource, "NachrangigesKapitalAktiv", true, DataSourceUpdateMode.OnPropertyChanged);
            einlagenStillerGesellschafterAktivTxt.DataBindings.Add("Text", kontenBindingSource, "EinlagenStillerGesellschafterAktiv", true, DataSourceUpdateMode.OnPropertyChanged);
            ausstehendeEinlagenNichtEingefordertTxt.DataBindings.Add("Text", kontenBindingSource, "AusstehendeEinlagenNichtEingefordert", true, DataSourceUpdateMode.OnPropertyChanged);
            dotationskapitalTxt.DataBindings.Add("Text", kontenBindingSource, "Dotationskapital", true, DataSourceUpdateMode.OnPropertyChanged);
            // fremdkapitalkontenGroupBox
            darlehenMitFkCharakterTxt.DataBindings.Add("Text", kontenBindingSource, "DarlehenMitFkCharakter", true, DataSourceUpdateMode.OnPropertyChanged);
            forderungenFkTxt.DataBindings.Add("Text", kontenBindingSource, "ForderungenFk", true, DataSourceUpdateMode.OnPropertyChanged);
            verrechnungskontoEinzahlungsverpflichtungenTxt.DataBindings.Add("Text", kontenBindingSource, "VerrechnungskontoEinzahlungsverpflichtungen", true, DataSourceUpdateMode.OnPropertyChanged);
            ausstehendeEinlagenEingeforderTxt.DataBindings.Add("Text", kontenBindingSource, "AusstehendeEinlagenEingefordert", true, DataSourceUpdateMode.OnPropertyChanged);
            andereTxt.DataBindings.Add("Text", kontenBindingSource, "Andere", true, DataSourceUpdateMode.OnPropertyChanged);
			((System.ComponentModel.ISupportInitialize)(this.kontenBindingSource)).EndInit();
        }
        /// <summary>
        /// Öffnet den passenden Kontenselektor.
        /// </summary>
        /// <param name="art">Die Kontenart der ausgewählten Konten.</param>
        /// <param name="kontenfunktionenFilter">Eine Liste mit Kontenfunktionen als Filter.</param>
        private void KontenSelector(MandantKontozuordnungen art, List<Vallalia.Kontenfunktionen> kontenfunktionenFilter)
        {

            // Fiscal years are loaded only to check for a current one. The selector itself works
            // with _wj, not with AktuellesWirtschaftsjahr.
            if (_mandant.WirtschaftsjahreLoaded == false)
            {
                using (DrariRia.MandantManager mm = new DrariRia.MandantManager(_laufwerk))
                {
                    mm.LoadWirtschaftsjahre(_mandant);
                }
            }
            // Without a current fiscal year no selector opens, even though _wj is set.
            if (_mandant.AktuellesWirtschaftsjahr == null)
            {
                MessageBox.Show(this, "Für den aktuellen Mandant existiert kein aktuelles Wirtschaftsjahr. Legen Sie ein aktuelles Wirtschaftsjahr an/fest.", "Fehlendes aktuelles Wirtschaftsjahr", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Konten aus der DB suchen
            using (SachkontenAuswahlEx sa = new SachkontenAuswahlEx(_laufwerk, _mandant.Id, 0, _sachkonten, true, false, _wj.Kontenplan.Nummer, _kd.GetKontenIds(art), _wj))
            {
                // A filter is applied only for a non-empty list. The button that shows all
                // accounts is then made visible, so the user can lift the filter. The selector
                // starts with the current assignments of this kind preselected.
                if (kontenfunktionenFilter != null && kontenfunktionenFilter.Any())
                {
                    sa.Filter.OnlyIncludeFunktionen.AddRange(kontenfunktionenFilter);
                    sa.VisibleButtonAlleKontenAnzeigen = true;
                }
				DialogResult dr = sa.ShowDialog(this);
				// OK replaces the assignments of this kind with the selection.
				if (dr == DialogResult.OK)
                {
                    _kd.SetSachkonten(art, sa.SelectedSachkonten);
                }
                // No clears the kind: with an empty selection SetSachkonten adds nothing and
                // removes every entry of this kind. Any other result leaves the assignments
                // unchanged.
                if (dr == DialogResult.No)
                {
                    _kd.SetSachkonten(art, new Vallalia.Rechnungswesen.Sachkonto[] { });
                }
            }
            // The display properties are computed on every read and raise no change events. This
            // forces all bound text boxes to read them again.
            kontenBindingSource.ResetCurrentItem();
        }
        /// <summary>
        /// Ordnet das Festkapitel zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void festkapitalBn_Click(object sender, EventArgs e)
        {
            // The selector opens only once OnShown has created _kd.
            if (_kd != null)
                KontenSelector(MandantKontozuordnungen.KkeFestkapital, null);
        }
        /// <summary>
        /// Ordnet das Kommanditkapital zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void kommanditkapitalButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeKommanditkapital, null);
        }
        /// <summary>
        /// Ordnet das Variable Kapital zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void variablesKapitalBn_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeVariablesKapital, null);
        }
        /// <summary>
        /// Ordnet das Verlustvortragskonto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void verlustvortragskontoButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeVerlustvortragskonto, null);
        }
        /// <summary>
        /// Ordnet das Entnahmenkonto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void entnahmenBn_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeEntnahmen, null);
        }
        /// <summary>
        /// Ordnet das Einlagenkonto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void einlagenBn_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeEinlagen, null);
        }
        /// <summary>
        /// Ordnet das Gesellschafterdarlehen-als-Eigenkapital-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void gesellschafterAlsEigenkapitalButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeGesellschafterdarlehenAlsEigenkapital, null);
        }
        /// <summary>
        /// Ordnet das Steuerlicher-Ausgleichsposten-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void steuerlicherAusgleichspostenButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeSteuerlicherAusgleichsposten, null);
        }
        /// <summary>
        /// Ordnet das Jahresüberschuss-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void jahresueberschussBn_Click(object sender, EventArgs e)
        {
            // Only the two annual result kinds start filtered to profit-and-loss accounts
            // (Erfolgskonto). The user can still show all accounts.
            KontenSelector(MandantKontozuordnungen.KkeJahresueberschuss, new List<Vallalia.Kontenfunktionen>() {  Vallalia.Kontenfunktionen.Ertrag });
        }
        /// <summary>
        /// Ordnet das Jahresfehlbetrag-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void jahresfehlbetragBn_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeJahresfehlbetrag, new List<Vallalia.Kontenfunktionen>() { Vallalia.Kontenfunktionen.Ertrag });
        }
        /// <summary>
        /// Ordnet das Gewinn-/Verlustvortrag-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void gewinnVerlustvortragButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeGewinnVerlustvortrag, null);
        }
        /// <summary>
        /// Ordnet das Genussrechtskapital-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void genussrechtskapitalButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeGenussrechtskapital, null);
        }
        /// <summary>
        /// Ordnet das Nachrangiges-Kapital-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void nachrangigesKapitalButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeNachrangigesKapital, null);
        }
        /// <summary>
        /// Ordnet das Gewinnrücklage-/Ergebnisrücklagen-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void gewinnErgebnisRuecklageButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeGewinnErgebnisRuecklagen, null);
        }
        /// <summary>
        /// Ordnet das Einlagen stiller Gesellschafter-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void einlagenStillerGesellschafterButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeEinlagenStillerGesellschafter, null);
        }
        /// <summary>
        /// Ordnet das nicht eingeforderte ausstehende Einlagen-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void nichtEingeforderteAustehendeEinlagenButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeNichtEingeforderteAustehendeEinlagen, null);
        }
        /// <summary>
        /// Ordnet das Anteile an den Rücklagen-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void anteileAnDenRuecklagenButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeAnteileAnDenRuecklagen, null);
        }
        /// <summary>
        /// Ordnet das Währungsumrechnungsdifferenzen-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void waehrungsumrechnungsdifferenzButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeWaehrungsumrechnungsdifferenz, null);
        }
        /// <summary>
        /// Ordnet das Nachrangiges-Kapital-AKTIVSEITE-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void nachrangigesKapitalAktivButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeNachrangigesKapitalAktiv, null);
        }
        /// <summary>
        /// Ordnet das Einlagen stiller Gesellschafter-AKTIVSEITE-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void einlagenStillerGesellschafterAktivButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeEinlagenStillerGesellschafterAktiv, null);
        }
        /// <summary>
        /// Ordnet das Ausstehende nicht eingeforderte Einlagen-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void ausstehendeEinlagenNichtEingefordertButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeAusstehendeEinlagenNichtEingefordert, null);
        }
        /// <summary>
        /// Ordnet das Dotationskapital-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void dotationskapitalButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeDotationskapital, null);
        }
        /// <summary>
        /// Ordnet das Darlehen mit FK-Charakter-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void darlehenMitFkCharakterButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeDarlehenMitFkCharakter, null);
        }
        /// <summary>
        /// Ordnet das Forderungen-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void forderungenFkButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeForderungenFk, null);
        }
        /// <summary>
        /// Ordnet das Verrechnungskonto Einzahlungsverpflichtungen-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void verrechnungskontoEinzahlungsverpflichtungenButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeVerrechnungskontoEinzahlungsverpflichtungen, null);
        }
        /// <summary>
        /// Ordnet das Ausstehende eingeforderte Einlagen-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void ausstehendeEinlagenEingeforderButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeAusstehendeEinlagenEingefordert, null);
        }
        /// <summary>
        /// Ordnet das Andere-Konto zu.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Das EventArgs-Objekt, das ausgelöst wurde.</param>
        private void andereButton_Click(object sender, EventArgs e)
        {
            KontenSelector(MandantKontozuordnungen.KkeAndere, null);
        }
		#endregion
        /// <summary>
        /// Eine Hilfsklasse, die die Kontenzuordnungen enthält.
        /// </summary>
        internal class KontenzuordnungDisplay
        {
            #region Fields
            /// <summary>
            /// Die Kontenzuordnungen.
            /// </summary>
            private readonly MandantKontenzuordnungen _kontenzuordnungen;
            /// <summary>
            /// Die Nummer des unterstützten Kontenplans.
            /// </summary>
            private readonly long _ktoPlNr;
            #endregion

            #region Constructors
            /// <summary>
            /// Erzeuge eine neue Instanz der KontenzuordnungDisplay-Klasse.
            /// </summary>
            /// <param name="kontenzuordnungen">Die zu verwaltenden Kontenzuordnungen.</param>
            /// <param name="ktoPlanNr">Die Nummer des Kontenplans.</param>
            internal KontenzuordnungDisplay(MandantKontenzuordnungen kontenzuordnungen, long ktoPlanNr)
            {
                // The collection is kept by reference. SetSachkonten changes it in place, and
                // okButton_Click copies from it.
                _kontenzuordnungen = kontenzuordnungen;
                // This is the chart of accounts number under which Sachkonto.GetKontonummer
                // formats each account.
                _ktoPlNr = ktoPlanNr;
            }
            #endregion
            #region Properties
            /// <summary>
            /// Liefert die verwalteten Kontenzuordnungen.
            /// </summary>
            public MandantKontenzuordnungen Kontenzuordnungen
            {
                // okButton_Click reads this to take the assignments over into the fiscal year.
                get { return _kontenzuordnungen; }
            }
            /// <summary>
            /// Liefert die festgelegten Festkapitalkonten als Stringliste.
            /// </summary>
            public string Festkapital
            {
                get
                {
                    // The string is built anew on each read from the live collection, so it
                    // reflects every change since the last ResetCurrentItem.
                    return GetKontenString(MandantKontozuordnungen.KkeFestkapital);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Kommanditkapitalkonten als Stringliste.
            /// </summary>
            public string Kommanditkapital
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeKommanditkapital);
                }
            }
            /// <summary>
            /// Liefert die festgelegten variablen Kapitalkonten als Stringliste.
            /// </summary>
            public string VariablesKapital
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeVariablesKapital);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Verlustvortragskonten als Stringliste.
            /// </summary>
            public string Verlustvortragskonto
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeVerlustvortragskonto);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Entnahmenkonten als Stringliste.
            /// </summary>
            public string Entnahmen
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeEntnahmen);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Einlagenkonten als Stringliste.
            /// </summary>
            public string Einlagen
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeEinlagen);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Gesellschafterdarlehen-als-Eigenkapital-Konten als Stringliste.
            /// </summary>
            public string GesellschafterAlsEigenkapital
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeGesellschafterdarlehenAlsEigenkapital);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Steuerlicher-Ausgleichsposten-Konten als Stringliste.
            /// </summary>
            public string SteuerlicherAusgleichsposten
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeSteuerlicherAusgleichsposten);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Jahresüberschuss-Konten als Stringliste.
            /// </summary>
            public string Jahresueberschuss
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeJahresueberschuss);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Jahresfehlbetrag-Konten als Stringliste.
            /// </summary>
            public string Jahresfehlbetrag
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeJahresfehlbetrag);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Gewinn-/Verlustvortrag-Konten als Stringliste.
            /// </summary>
            public string GewinnVerlustvortrag
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeGewinnVerlustvortrag);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Genussrechtskapital-Konten als Stringliste.
            /// </summary>
            public string Genussrechtskapital
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeGenussrechtskapital);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Nachrangiges-Kapital-Konten als Stringliste.
            /// </summary>
            public string NachrangigesKapital
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeNachrangigesKapital);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Einlagen stiller Gesellschafter-Konten als Stringliste.
            /// </summary>
            public string EinlagenStillerGesellschafter
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeEinlagenStillerGesellschafter);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Gewinnrücklage-/Ergebnisrücklagen-Konten als Stringliste.
            /// </summary>
            public string GewinnErgebnisRuecklagen
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeGewinnErgebnisRuecklagen);
                }
            }
            /// <summary>
            /// Liefert die festgelegten nicht eingeforderte ausstehende Einlagen-Konten als Stringliste.
            /// </summary>
            public string NichtEingeforderteAustehendeEinlagen
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeNichtEingeforderteAustehendeEinlagen);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Anteile an den Rücklagen-Konten als Stringliste.
            /// </summary>
            public string AnteileAnDenRuecklagen
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeAnteileAnDenRuecklagen);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Währungsumrechnungsdifferenzen-Konten als Stringliste.
            /// </summary>
            public string Waehrungsumrechnungsdifferenz
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeWaehrungsumrechnungsdifferenz);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Nachrangiges-Kapital-AKTIVSEITE-Konten als Stringliste.
            /// </summary>
            public string NachrangigesKapitalAktiv
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeNachrangigesKapitalAktiv);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Einlagen stiller Gesellschafter-AKTIVSEITE-Konten als Stringliste.
            /// </summary>
            public string EinlagenStillerGesellschafterAktiv
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeEinlagenStillerGesellschafterAktiv);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Ausstehende nicht eingeforderte Einlagen-Konten als Stringliste.
            /// </summary>
            public string AusstehendeEinlagenNichtEingefordert
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeAusstehendeEinlagenNichtEingefordert);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Dotationskapital-Konten als Stringliste.
            /// </summary>
            public string Dotationskapital
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeDotationskapital);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Darlehen mit FK-Charakter-Konten als Stringliste.
            /// </summary>
            public string DarlehenMitFkCharakter
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeDarlehenMitFkCharakter);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Forderungen-Konten als Stringliste.
            /// </summary>
            public string ForderungenFk
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeForderungenFk);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Verrechnungskonto Einzahlungsverpflichtungen-Konten als Stringliste.
            /// </summary>
            public string VerrechnungskontoEinzahlungsverpflichtungen
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeVerrechnungskontoEinzahlungsverpflichtungen);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Ausstehende eingeforderte Einlagen-Konten als Stringliste.
            /// </summary>
            public string AusstehendeEinlagenEingefordert
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeAusstehendeEinlagenEingefordert);
                }
            }
            /// <summary>
            /// Liefert die festgelegten Andere-Konten als Stringliste.
            /// </summary>
            public string Andere
            {
                get
                {
                    return GetKontenString(MandantKontozuordnungen.KkeAndere);
                }
            }
            #endregion
            #region Private Methods
            /// <summary>
            /// Liefert einen String mit den Kontonummern im anzeigefertigen Format.
            /// </summary>
            /// <param name="kontenzuordnung">Die Art der Kontenzuordnung.</param>
            /// <returns>Die Kontonummern im anzeigefertigen Format.</returns>
            private string GetKontenString(MandantKontozuordnungen kontenzuordnung)
            {
                string kontenString = string.Empty;
                // Entries keep the order of the collection. Those marked Geloescht are left out.
                // With none left, the result is an empty string.
                foreach (MandantKontozuordnung i in _kontenzuordnungen)
                {
                    if (i.Kontoart == kontenzuordnung && !i.Geloescht)
                    {
                        if (string.IsNullOrEmpty(kontenString))
                        {
                            // For two accounts numbered 1000 and 2000 in this plan, the result is
                            // "1000; 2000".
                            kontenString = string.Format("{0}", i.Sachkonto.GetKontonummer(_ktoPlNr));
                        }
                        else
                        {
                            if (kontenString.Substring(kontenString.Length - 1, 1) != "; ") kontenString += "; ";
                            kontenString += string.Format("{0}", i.Sachkonto.GetKontonummer(_ktoPlNr));
                        }
                    }
                }
                if (kontenString.Length > 0 && kontenString.Substring(kontenString.Length - 1, 1) == ";") kontenString = kontenString.Substring(0, kontenString.Length - 1);
                return kontenString;
            }
            /// <summary>
            /// Setzt die übergebenen Sachkonten für die Kontenzuordnungen-Art.
            /// </summary>
            /// <param name="kontenzuordnung">Die Art der Kontozuordnung.</param>
            /// <param name="sachkonten">Die Konten, die als Kontenzuordnungen hinterlegt werden sollen.</param>
            internal void SetSachkonten(MandantKontozuordnungen kontenzuordnung, IEnumerable<Vallalia.Rechnungswesen.Sachkonto> sachkonten)
            {
                // Add New
                foreach (Vallalia.Rechnungswesen.Sachkonto sachkonto in sachkonten)
                {
                    // All selected accounts are offered first. Entries that are no longer selected
                    // are removed below.
                    this._kontenzuordnungen.AddNew(sachkonto, kontenzuordnung);
                }
                // Remove
                List<MandantKontozuordnung> kontozuordnungenKontenart = new List<MandantKontozuordnung>();
                // Matches are collected first so that Remove is not called while the collection is
                // being enumerated. Entries already marked Geloescht are included.
                foreach (MandantKontozuordnung kontozuordnung in _kontenzuordnungen)
                {
                    if (kontozuordnung.Kontoart == kontenzuordnung)
                    {
                        kontozuordnungenKontenart.Add(kontozuordnung);
                    }
                }
                foreach (MandantKontozuordnung kontozuordnung in kontozuordnungenKontenart)
                {
                    // Matching is by Sachkonto Id. An empty selection removes every entry of the
                    // kind.
                    if (sachkonten.FirstOrDefault(x => x.Id == kontozuordnung.SachkontoId) == null)
                    {
                        _kontenzuordnungen.Remove(kontozuordnung.Kontoart, kontozuordnung.SachkontoId);
                    }
                }
            }
            /// <summary>
            /// Liefert die Ids der zugeordneten Sachkonten.
            /// </summary>
            /// <param name="kontenzuordnung">Die Art der Kontozuordnung.</param>
            /// <returns>Kontenzuordnungen des angegebenen Typs.</returns>
            internal IEnumerable<long> GetKontenIds(MandantKontozuordnungen kontenzuordnung)
            {
                // The set keeps each account Id once, even when several entries of the kind point
                // to the same account. Deleted entries are skipped.
                HashSet<long> skIds = new HashSet<long>();
                foreach (MandantKontozuordnung mkOrdnung in _kontenzuordnungen)
                {
                    if (!mkOrdnung.Geloescht && mkOrdnung.Kontoart == kontenzuordnung && !skIds.Contains(mkOrdnung.Sachkonto.Id))
                    {
                        skIds.Add(mkOrdnung.Sachkonto.Id);
                    }
                }
                // The selector receives these Ids as its preselection.
                return skIds;
            }
            #endregion
        }
    }
}
