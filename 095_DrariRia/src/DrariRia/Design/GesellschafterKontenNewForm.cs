/*
 * Runs a dialog that assigns ledger accounts (Sachkonten) to one partner (Gesellschafter) of a
 * client (Mandant), grouped into categories across three tabs. Categories are stored in two ways.
 * Older ones are semicolon-separated index strings held in the partner's KontenIndizes* properties
 * and edited through KontenindeziesSelector. The rest are GesellschafterKonto entries in the
 * partner's Konten list, tagged by Kontoart and edited through KontenSelector. The nested Helper
 * turns both into display text of account numbers, and the read-only text boxes bind to its
 * properties through kontenBindingSource. The constructor only creates the bindings; OnShown loads
 * data, migrates legacy single-account fields, then installs the Helper, after which each
 * selection edits the partner directly and refreshes the bindings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Stamm;
using Vallalia.BusinessObjects.Torderel;
using Vallalia.BusinessObjects.Docs;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using DrariRia;
using Stamm = Vallalia.Stamm;

namespace DrariRia.Design
{
    internal sealed partial class GesellschafterKontenNewForm : Form
    {
        #region Helper

        /// <summary>
        /// Read-only view over one partner, used as the binding source object. It caches nothing,
        /// so every getter recomputes its text from the current state of the partner each time the
        /// binding reads it.
        /// </summary>
        internal class Helper
        {
            #region Fields

            private readonly Gesellschafter _gs;
            /// <summary>
            /// May be null; in that case every index-string property below yields an empty string.
            /// </summary>
            private readonly Sachkonten _skos;
            /// <summary>
            /// Number of the chart of accounts handed to GetKontonummer, which picks the account
            /// number that is displayed.
            /// </summary>
            private readonly long _ktoPlNr;

            #endregion // Fields

            #region Initialize

            /// <summary>
            /// Keeps the three arguments as given, so later edits the form makes to the same
            /// partner object show up the next time a property is read.
            /// </summary>
            internal Helper(Gesellschafter ges, Sachkonten sk, long ktoPlanNr)
            {
                _gs = ges;
                _skos = sk;
                _ktoPlNr = ktoPlanNr;
            }

            #endregion // Initialize

            #region Properties

            /// <summary>
            /// The index-string properties all follow this pattern: a null or empty stored string
            /// gives an empty result, anything else is passed to TranslateKontenIndizes.
            /// </summary>
            public string Beteiligung
            {
                get
                {
                    if (!string.IsNullOrEmpty(_gs.KontenIndizesBeteiligung))
                        return TranslateKontenIndizes(_gs.KontenIndizesBeteiligung);

                    return string.Empty;
                }
            }
            /// <summary>
            /// Shown on the capital-accounts tab, although it is read from an index string and not
            /// from the Konten list like its neighbours there.
            /// </summary>
            public string Einlagen
            {
                get
                {
                    if (!string.IsNullOrEmpty(_gs.KontenIndizesEinlagen))
                        return TranslateKontenIndizes(_gs.KontenIndizesEinlagen);

                    return string.Empty;
                }
            }
            public string Entnahmen
            {
                get
                {
                    if (!string.IsNullOrEmpty(_gs.KontenIndizesEntnahmen))
                        return TranslateKontenIndizes(_gs.KontenIndizesEntnahmen);

                    return string.Empty;
                }
            }
            public string Festkapital
            {
                get
                {
                    if (!string.IsNullOrEmpty(_gs.KontenIndizesFestkapital))
                        return TranslateKontenIndizes(_gs.KontenIndizesFestkapital);

                    return string.Empty;
                }
            }
            /// <summary>
            /// Backed by KontenIndizesGesellschafterDarlehen, which GetAndSetOldKonto may fill from
            /// a legacy single account number before this is first read.
            /// </summary>
            public string GesellschafterDarlehen
            {
                get
                {
                    if (!string.IsNullOrEmpty(_gs.KontenIndizesGesellschafterDarlehen))
                        return TranslateKontenIndizes(_gs.KontenIndizesGesellschafterDarlehen);

                    return string.Empty;
                }
            }
            public string Sonderbetriebsausgaben
            {
                get
                {
                    if (!string.IsNullOrEmpty(_gs.KontenIndizesSonderbetriebsausgaben))
                        return TranslateKontenIndizes(_gs.KontenIndizesSonderbetriebsausgaben);

                    return string.Empty;
                }
            }
            public string Sonderbetriebseinnahmen
            {
                get
                {
                    if (!string.IsNullOrEmpty(_gs.KontenIndizesSonderbetriebseinnahmen))
                        return TranslateKontenIndizes(_gs.KontenIndizesSonderbetriebseinnahmen);

                    return string.Empty;
                }
            }
            public string VariablesKapital
            {
                get
                {
                    if (!string.IsNullOrEmpty(_gs.KontenIndizesVariablesKapital))
                        return TranslateKontenIndizes(_gs.KontenIndizesVariablesKapital);

                    return string.Empty;
                }
            }
            /// <summary>
            /// Backed by the same index field that datenKontoVerrechnungForderungenBn_Click
            /// rewrites through KontenindeziesSelector.
            /// </summary>
            public string VerrechnungForderung
            {
                get
                {
                    if (!string.IsNullOrEmpty(_gs.KontenIndizesVerrechnungForderung))
                        return TranslateKontenIndizes(_gs.KontenIndizesVerrechnungForderung);

                    return string.Empty;
                }
            }
            public string VerrechnungVerbindlichkeiten
            {
                get
                {
                    if (!string.IsNullOrEmpty(_gs.KontenIndizesVerrechnungVerbindlichkeiten))
                        return TranslateKontenIndizes(_gs.KontenIndizesVerrechnungVerbindlichkeiten);

                    return string.Empty;
                }
            }

            #region Konten Gewinnverteilung

            /// <summary>
            /// The profit-distribution properties read from the Konten list by Kontoart instead of
            /// from index strings, so they only change through KontenSelector or the account
            /// transfer dialog.
            /// </summary>
            public string Taetigkeitsverguetung
            {
                get { return GetKontenString(GesellschafterKontoart.Taetigkeitsverguetung); }
            }
            public string Darlehensverzinsung
            {
                get { return GetKontenString(GesellschafterKontoart.Darlehensverzinsung); }
            }
            public string Gebrauchsueberlassung
            {
                get { return GetKontenString(GesellschafterKontoart.Gebrauchsueberlassung); }
            }
            public string SonstigeVerguetungen
            {
                get { return GetKontenString(GesellschafterKontoart.SonstigeVerguetungen); }
            }
            public string Restanteil
            {
                get { return GetKontenString(GesellschafterKontoart.Restanteil); }
            }
            /// <summary>
            /// The binding for jahresueberschussTxt relies on this name.
            /// </summary>
            public string Jahresueberschuss
            {
                get { return GetKontenString(GesellschafterKontoart.Jahresueberschuss); }
            }
            /// <summary>
            /// Like Jahresueberschuss, this kind is edited with single selection in KontenSelector,
            /// so it usually shows at most one account number.
            /// </summary>
            public string Jahresfehlbetrag
            {
                get { return GetKontenString(GesellschafterKontoart.Jahresfehlbetrag); }
            }
            public string Tantieme
            {
                get { return GetKontenString(GesellschafterKontoart.Tantieme); }
            }
            public string AnteileAnRuecklVeraend
            {
                get { return GetKontenString(GesellschafterKontoart.AnteileAnRuecklVeraend); }
            }
            public string AnteilAmRestlJahresBilanzErg
            {
                get { return GetKontenString(GesellschafterKontoart.AnteilAmRestlJahresBilanzErg); }
            }

            #endregion // Konten Gewinnverteilung

            #region Konten Kapitalkonten

            /// <summary>
            /// Kinds prefixed Kke belong to the capital-accounts tab; each property maps one text
            /// box to one Kontoart through GetKontenString.
            /// </summary>
            public string Kommanditkapital
            {
                get { return GetKontenString(GesellschafterKontoart.KkeKommanditkapital); }
            }
            public string Verlustvortragskonto
            {
                get { return GetKontenString(GesellschafterKontoart.KkeVerlustvortragskonto); }
            }
            public string Genussrechtskapital
            {
                get { return GetKontenString(GesellschafterKontoart.KkeGenussrechtskapital); }
            }
            public string GesellschafterAlsEigenkapital
            {
                get { return GetKontenString(GesellschafterKontoart.KkeGesellschafterAlsEigenkapital); }
            }
            public string SteuerlicherAusgleichsposten
            {
                get { return GetKontenString(GesellschafterKontoart.KkeSteuerlicherAusgleichsposten); }
            }
            public string GewinnVerlustvortrag
            {
                get { return GetKontenString(GesellschafterKontoart.KkeGewinnVerlustvortrag); }
            }
            public string BilanzgewinnVerlust
            {
                get { return GetKontenString(GesellschafterKontoart.KkeBilanzgewinnVerlust); }
            }
            public string NachrangigesKapital
            {
                get { return GetKontenString(GesellschafterKontoart.KkeNachrangigesKapital); }
            }

            public string EinlagenStillerGesellschafter
            {
                get { return GetKontenString(GesellschafterKontoart.KkeEinlagenStillerGesellschafter); }
            }

            public string GewinnErgebnisruecklagen
            {
                get { return GetKontenString(GesellschafterKontoart.KkeGewinnErgebnisruecklagen); }
            }
            public string NichtEingeforderteAustehendeEinlagen
            {
                get { return GetKontenString(GesellschafterKontoart.KkeNichtEingeforderteAustehendeEinlagen); }
            }
            public string AnteileAnDenRuecklagen
            {
                get { return GetKontenString(GesellschafterKontoart.KkeAnteileAnDenRuecklagen); }
            }
            public string Waehrungsumrechnungsdifferenz
            {
                get { return GetKontenString(GesellschafterKontoart.KkeWaehrungsumrechnungsdifferenz); }
            }
            public string NachrangigesKapitalAktiv
            {
                get { return GetKontenString(GesellschafterKontoart.KkeNachrangigesKapitalAktiv); }
            }
            public string Dotationskapital
            {
                get { return GetKontenString(GesellschafterKontoart.KkeDotationskapital); }
            }
            /// <summary>
            /// This and the following three kinds feed the Fremdkapitalkonten group on the
            /// capital-accounts tab.
            /// </summary>
            public string DarlehenMitFkCharakter
            {
                get { return GetKontenString(GesellschafterKontoart.KkeDarlehenMitFkCharakter); }
            }
            public string ForderungenFk
            {
                get { return GetKontenString(GesellschafterKontoart.KkeForderungenFk); }
            }
            public string VerrechnungskontoEinzahlungsverpflichtungen
            {
                get { return GetKontenString(GesellschafterKontoart.KkeVerrechnungskontoEinzahlungsverpflichtungen); }
            }
            public string AusstehendeEinlagenEingefordert
            {
                get { return GetKontenString(GesellschafterKontoart.KkeAusstehendeEinlagenEingefordert); }
            }
            public string Andere
            {
                get { return GetKontenString(GesellschafterKontoart.KkeAndere); }
            }
            public string EinlagenStillerGesellschafterAktiv
            {
                get { return GetKontenString(GesellschafterKontoart.KkeEinlagenStillerGesellschafterAktiv); }
            }
            public string AusstehendeEinlagenNichtEingefordert
            {
                get { return GetKontenString(GesellschafterKontoart.KkeAusstehendeEinlagenNichtEingefordert); }
            }

            #endregion // Konten Kapitalkonten

            #endregion // Properties

            #region Methods

            /// <summary>
            /// Turns a stored index string into account numbers for the current chart. Entries are
            /// separated by ';'; an entry containing '-' is a range. Example: "3;5-8" looks up
            /// index 3, then indices 5 and 8, and joins the resulting numbers, writing the range
            /// with its two end numbers around a '-'. The first item is taken as is; each later one
            /// is appended through Strings.PrependText with "; ".
            /// </summary>
            private string TranslateKontenIndizes(string kontenindizes)
            {
                if (_skos == null)
                    return string.Empty;

                var newKontonummernListe = string.Empty;
                // Consecutive or trailing ';' produce empty parts here; the single-entry branch
                // skips them after trimming.
                var indizesToKontonummern = kontenindizes.Split(';');
                foreach (var indizeorbereich in indizesToKontonummern)
                {
                    if (indizeorbereich.Contains("-"))
                    {
                        var bereichsKonten = indizeorbereich.Split('-');
                        // A part that splits into anything other than two pieces, such as "1-2-3",
                        // is left out of the result.
                        if (bereichsKonten.Length == 2)
                        {
                            // von
                            var sk1 = _skos.FindKontoByIdxNr(bereichsKonten[0].Trim());
                            var sk2 = _skos.FindKontoByIdxNr(bereichsKonten[1].Trim());
                            var kontonummer1 = sk1?.GetKontonummer(_ktoPlNr) ?? string.Empty;
                            var kontonummer2 = sk2?.GetKontonummer(_ktoPlNr) ?? string.Empty;
                            // A range is kept only when both ends resolve to a non-empty number;
                            // if one end is unknown, the whole range is dropped rather than shown
                            // half.
                            if ((!string.IsNullOrEmpty(kontonummer1)) && (!string.IsNullOrEmpty(kontonummer2)))
                            {
                                if (string.IsNullOrEmpty(newKontonummernListe))
                                {
                                    newKontonummernListe = $"{kontonummer1}-{kontonummer2}";
                                }
                                else
                                {
                                    newKontonummernListe += Strings.PrependText($"{kontonummer1}-{kontonummer2}", "; ");
                                }
                            }
                        }
                    }
                    else
                    {
                        var einzelKonto = indizeorbereich.Trim();
                        if (!string.IsNullOrEmpty(einzelKonto))
                        {
                            var sk = _skos.FindKontoByIdxNr(einzelKonto);

                            // Indices that no longer match a Sachkonto are skipped without a
                            // message, so the display can hold fewer entries than the stored
                            // string.
                            if (sk == null) continue;

                            var kontonummer = sk.GetKontonummer(_ktoPlNr);
                            if (!string.IsNullOrEmpty(kontonummer))
                                if (string.IsNullOrEmpty(newKontonummernListe))
                                {
                                    newKontonummernListe = kontonummer;
                                }
                                else
                                {
                                    newKontonummernListe += Strings.PrependText(kontonummer, "; ");
                                }
                        }
                    }
                }
                return newKontonummernListe;
            }

            /// <summary>
            /// Joins the numbers of every entry in the partner's Konten list that has the given
            /// kind, is not flagged Geloescht and has a Sachkonto. Example: live entries numbered
            /// "4100" and "4110" plus a deleted "4120" give "4100" after the first pass, then
            /// "4100; 4110"; the deleted one never appears.
            /// </summary>
            private string GetKontenString(GesellschafterKontoart kontenart)
            {
                var kontenString = string.Empty;
                foreach (var sk in _gs.Konten)
                {
                    if (sk.Kontoart != kontenart) continue;
                    if (sk.Geloescht) continue;
                    if (sk.Sachkonto == null) continue;

                    if (string.IsNullOrEmpty(kontenString))
                    {
                        // Numbers come from GetKontonummer for the current chart, whereas
                        // KontenSelector builds its preselection from Sachkonto.Nummer.
                        kontenString = $"{sk.Sachkonto.GetKontonummer(_ktoPlNr)}";
                    }
                    else
                    {
                        if (kontenString.Substring(kontenString.Length - 1, 1) != "; ")
                        {
                            kontenString += "; ";
                        }
                        kontenString += $"{sk.Sachkonto.GetKontonummer(_ktoPlNr)}";
                    }
                }

                // Drops one trailing ';' from the joined text; an empty result stays empty.
                if (kontenString.Length > 0)
                {
                    if (kontenString.Substring(kontenString.Length-1,1) == ";")
                    {
                        kontenString = kontenString.Substring(0,kontenString.Length-1);
                    }
                }

                return kontenString;
            }
            #endregion // Methods
        }

        #endregion // Helper

        #region Fields

        /// <summary>
        /// Data location passed to every manager pool and database connection the form opens.
        /// </summary>
        private readonly string _laufwerk;
        private readonly Gesellschafter _gesellschafter;
        private readonly Mandant _mandant;
        /// <summary>
        /// Loaded once by LoadSachkonten and shared with the Helper, both selection dialogs and the
        /// account transfer dialog.
        /// </summary>
        private Sachkonten _sachkonten;
        /// <summary>
        /// Chart (Kontenrahmen) of the mandant this client was imported from. A value below 1 means
        /// it is not known yet, so GetNewKontoindex retries the lookup on each call until one is
        /// found.
        /// </summary>
        private long _alterKtoNr;
        /// <summary>
        /// Created in OnShown; null until then.
        /// </summary>
        private Helper _helper;
        /// <summary>
        /// Partner record from the import source, found by GetVbGesellschafterData; only when it is
        /// set is ktoabgleichBn enabled.
        /// </summary>
        private Stamm.Gesellschafter _vbGesellschafter;
        /// <summary>
        /// Number of the source mandant from the import record; 0 until GetVbGesellschafterData
        /// finds one.
        /// </summary>
        private int _oldMdNr;

        #endregion // Fields

        #region Initialize

        /// <summary>
        /// Only builds the controls and bindings. All loading waits for OnShown, so the window can
        /// appear first.
        /// </summary>
        public GesellschafterKontenNewForm(Gesellschafter gesellschafter, Mandant mandant, string laufwerk)
        {
            InitializeComponent();
            // The info icons sit beside the Entnahmen and Einlagen rows and carry the tooltips set
            // in the designer.
            entnahmenInfoPictureBox.Image = global::Vallalia.Properties.Resources.info16x16;
            einlagenInfoPictureBox.Image = global::Vallalia.Properties.Resources.info16x16;
            // Applied after InitializeComponent; with the designer's AutoScaleMode.Font the layout
            // is scaled to the new font.
            Font = SystemFonts.MessageBoxFont;

            _gesellschafter = gesellschafter;
            _mandant = mandant;
            _laufwerk = laufwerk;
            var gesName = gesellschafter.Person;
            // Text starts as the designer's caption holding a {0} placeholder, which is filled
            // with the partner's Person value.
            Text = string.Format(Text, gesName);

            // databindings
            CreateBindings();
        }

        #endregion // Initialize

        #region Overrides of Form

        /// <summary>
        /// Loading order matters here. The partner's accounts and the Sachkonten must be present
        /// before legacy fields are migrated, and everything must be in place before the Helper is
        /// created, because assigning it makes every binding read every property.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Ensure that everything is visible befor everything gets populated.
            Refresh();
            // Wait cursor for the loading below; it is set back at the end of the method.
            Cursor.Current = Cursors.WaitCursor;

            // For fully liable partners the rows for limited-partner capital and for both
            // silent-partner contributions are hidden. Their accounts stay in the data; only the
            // panels disappear, and the Dock Top layout closes the gaps.
            if (_gesellschafter.HaftendArt == GesellschafterHaftungsart.Vollhafter)
            {
                panel2.Visible = false;       // Kommanditkapital
                panel4.Visible = false;       // Einlagen stiller Gesellschafter mit EK-Charakter
                panel6.Visible = false;       // Einlagen stiller Gesellschafter mit EK-Charakter [Aktivseite]
            }

            // One pool serves every load below and is disposed when the block ends.
            using (var pool = new ManagerPool(_laufwerk))
            {
                // Skips the load when the accounts are already present, so opening the dialog
                // again for the same object keeps unsaved changes in Konten.
                if (!_gesellschafter.KontenLoaded)
                {
                    pool.GetManager<GesellschafterManager>().LoadGesellschafterKonten(_gesellschafter);
                }

                LoadSachkonten(pool);
                // Has to run before the Helper is created, so migrated index strings are shown
                // from the start.
                GetAndSetOldKonto(pool);
                GetVbGesellschafterData(pool);
            }

            // Uses the chart number of the client's current fiscal year, which is fixed for the
            // Helper's lifetime.
            _helper = new Helper(_gesellschafter, _sachkonten, _mandant.AktuellesWirtschaftsjahr.Kontenplan.Nummer);
            // Replaces the typeof(Helper) placeholder from CreateBindings with the real object,
            // which fills all text boxes.
            kontenBindingSource.DataSource = _helper;

            Cursor.Current = Cursors.Default;
        }

        #endregion // Overrides of Form

        #region Selectors

        /// <summary>
        /// Returns the new index string for one index-based category. OK returns the dialog's
        /// Selection, No returns an empty string (clear the category), and any other result returns
        /// the input unchanged. Callers assign the return value straight back to the partner. When
        /// there is no current fiscal year the user is told, and the empty string returned ends up
        /// stored by the caller.
        /// </summary>
        private string KontenindeziesSelector(string kontenindizies, bool multiselection, List<Kontenfunktionen> kontenfuntkionenFilter)
        {
            // Fiscal years are loaded on demand because the check below and the dialog both need
            // AktuellesWirtschaftsjahr.
            if (!_mandant.WirtschaftsjahreLoaded)
            {
                using (var mandantPool = new MandantManager(_laufwerk))
                {
                    mandantPool.LoadWirtschaftsjahre(_mandant);
                }
            }

            if (_mandant.AktuellesWirtschaftsjahr == null)
            {
                MessageBox.Show(this, "Für den aktuellen Mandant existiert kein aktuelles Wirtschaftsjahr. Legen Sie ein aktuelles Wirtschaftsjahr an/fest.", "Fehlendes aktuelles Wirtschaftsjahr", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return string.Empty;
            }

            // The dialog gets the already loaded Sachkonten, so it does not read them again; the
            // using block disposes it once the result has been taken.
            using (var skfrm = new SachkontenAuswahl(_laufwerk, _mandant.Id, _mandant.AktuellesWirtschaftsjahr.Kontenplan.Nummer, kontenindizies, _sachkonten, multiselection, kontenfuntkionenFilter))
            {
                var dr = skfrm.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                    return skfrm.Selection;
                }

                if (dr == DialogResult.No)
                {
                    return string.Empty;
                }

                return kontenindizies;
            }
        }

        /// <summary>
        /// Edits the entries of one kind in the partner's Konten list through the selection dialog.
        /// It builds the current numbers as a ';'-joined preselection, shows the dialog, then adds
        /// accounts newly picked and drops those no longer picked. On No it flags every entry of
        /// the kind as deleted. In both of these cases the partner is marked Changed, and the
        /// bindings are refreshed before returning.
        /// </summary>
        private void KontenSelector(Vallalia.ComponentModel.BindingListView<GesellschafterKonto> konten, GesellschafterKontoart art, List<Kontenfunktionen> kontenfunktionenFilter)
        {
            if (!_mandant.WirtschaftsjahreLoaded)
            {
                using (var mandantPool = new MandantManager(_laufwerk))
                {
                    mandantPool.LoadWirtschaftsjahre(_mandant);
                }
            }

            if (_mandant.AktuellesWirtschaftsjahr == null)
            {
                MessageBox.Show(this, "Für den aktuellen Mandant existiert kein aktuelles Wirtschaftsjahr. Legen Sie ein aktuelles Wirtschaftsjahr an/fest.", "Fehlendes aktuelles Wirtschaftsjahr", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var kontonummern = string.Empty;
            // Deleted entries, entries of other kinds and entries without a Sachkonto are left out
            // of the preselection.
            foreach (var gk in konten)
            {
                if (gk.Geloescht) continue;
                if (gk.Kontoart != art) continue;
                if (gk.Sachkonto == null) continue;

                if (string.IsNullOrEmpty(kontonummern))
                {
                    kontonummern = gk.Sachkonto.Nummer;
                }
                else
                {
                    if (kontonummern.Substring(kontonummern.Length - 1, 1) != ";")
                    {
                        kontonummern += ";";
                    }
                    // Each later number is added with a trailing ';'. Example: "1200", "1300",
                    // "1400" build "1200", then "1200;1300;", then "1200;1300;1400;"; the check
                    // below removes the final ';' to give "1200;1300;1400".
                    kontonummern += $"{gk.Sachkonto.Nummer};";
                }
            }

            if ((kontonummern.Length > 0) && (kontonummern.Substring(kontonummern.Length - 1, 1) == ";"))
            {
                kontonummern = kontonummern.Substring(0, kontonummern.Length - 1);
            }

            // Jahresueberschuss and Jahresfehlbetrag are picked with single selection; every other
            // kind allows several accounts.
            var multiSelection = art != GesellschafterKontoart.Jahresueberschuss && art != GesellschafterKontoart.Jahresfehlbetrag;
            using (var skfrm = new SachkontenAuswahl(_laufwerk, _mandant.Id, _mandant.AktuellesWirtschaftsjahr.Kontenplan.Nummer, kontonummern, _sachkonten, multiSelection, kontenfunktionenFilter))
            {
                var dr = skfrm.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                    // Creates a new entry for each selected Sachkonto that has no entry of the
                    // same kind with the same Nummer yet, linked to this partner.
                    foreach (var gk in from Sachkonto sk in skfrm.SelectedSachkonten let sk1 = sk where konten.Find(gsk => gsk != null && sk1 != null && gsk.Sachkonto != null && gsk.Sachkonto.Nummer == sk1.Nummer && gsk.Kontoart == art) == null select new GesellschafterKonto { Gesellschafter = _gesellschafter, Kontoart = art, Sachkonto = sk })
                    {
                        konten.Add(gk);
                    }

                    // Entries to drop are collected first and removed after the loop, so the list
                    // is not changed while it is being enumerated.
                    var entfernen = new List<GesellschafterKonto>();
                    foreach (var sk in konten)
                    {
                        if (sk.Kontoart != art) continue;
                        // Entries still present in the dialog's selection are kept as they are.
                        if (skfrm.SelectedSachkonten.Find(sko => sko != null && sk.Sachkonto != null && sko.Nummer == sk.Sachkonto.Nummer && sk.Kontoart == art) != null) continue;
                        // Entries with a positive Id are flagged Geloescht rather than removed;
                        // entries with no positive Id are taken out of the list entirely.
                        if (sk.Id > 0)
                        {
                            sk.Geloescht = true;
                        }
                        else
                        {
                            entfernen.Add(sk);
                        }
                    }

                    foreach (var gk in entfernen)
                    {
                        if (konten.Contains(gk))
                        {
                            konten.Remove(gk);
                        }
                    }
                    // Marks the partner as changed after an OK, even if the selection ended up the
                    // same as before.
                    _gesellschafter.Changed = true;
                }
                else
                {
                    if (dr == DialogResult.No)
                    {
                        // No clears the kind by flagging every entry of it, including ones added
                        // in this session that have no positive Id.
                        foreach (var sk in from GesellschafterKonto sk in konten where sk.Kontoart == art select sk)
                        {
                            sk.Geloescht = true;
                        }

                        _gesellschafter.Changed = true;
                    }
                }
                // Makes the bindings re-read every Helper property, so the edited category's text
                // box shows the new numbers. A Cancel result also passes through here, without any
                // change.
                kontenBindingSource.ResetCurrentItem();
            }
        }

        #endregion // Selectors

        #region Privates

        /// <summary>
        /// Binds each read-only text box to the Helper property with the same name as the string
        /// argument; renaming a Helper property breaks its binding without a compiler error. Using
        /// typeof(Helper) as the first data source lets the bindings resolve property names before
        /// any real object exists. Values only flow from the Helper to the boxes, since the
        /// properties have no setters.
        /// </summary>
        private void CreateBindings()
        {
            kontenBindingSource.DataSource = typeof(Helper);
            kontenBindingSource.BeginInit();
            // The only binding created with formattingEnabled set to false; for a string property
            // the shown text is the same.
            beteiligungTxt.DataBindings.Add("Text", kontenBindingSource, "Beteiligung", false, DataSourceUpdateMode.OnPropertyChanged);
            festkapitalTxt.DataBindings.Add("Text", kontenBindingSource, "Festkapital", true, DataSourceUpdateMode.OnPropertyChanged);
            variablesKapitalTxt.DataBindings.Add("Text", kontenBindingSource, "VariablesKapital", true, DataSourceUpdateMode.OnPropertyChanged);
            entnahmenTxt.DataBindings.Add("Text", kontenBindingSource, "Entnahmen", true, DataSourceUpdateMode.OnPropertyChanged);
            einlagenTxt.DataBindings.Add("Text", kontenBindingSource, "Einlagen", true, DataSourceUpdateMode.OnPropertyChanged);
            datenKontoVerrechnungForderungenTxt.DataBindings.Add("Text", kontenBindingSource, "VerrechnungForderung", true, DataSourceUpdateMode.OnPropertyChanged);
            datenKontoVerrechnungVerbindlichkeitenTxt.DataBindings.Add("Text", kontenBindingSource, "VerrechnungVerbindlichkeiten", true, DataSourceUpdateMode.OnPropertyChanged);
            datenKontoSonderbetriebseinnahmenTxt.DataBindings.Add("Text", kontenBindingSource, "Sonderbetriebseinnahmen", true, DataSourceUpdateMode.OnPropertyChanged);
            datenKontoSonderbetriebsausgabenTxt.DataBindings.Add("Text", kontenBindingSource, "Sonderbetriebsausgaben", true, DataSourceUpdateMode.OnPropertyChanged);
            datenKontoGesellschafterDarlehenTxt.DataBindings.Add("Text", kontenBindingSource, "GesellschafterDarlehen", true, DataSourceUpdateMode.OnPropertyChanged);

            tantiemeTxt.DataBindings.Add("Text", kontenBindingSource, "Tantieme", true, DataSourceUpdateMode.OnPropertyChanged);
            anteileAnRuecklVeraendTxt.DataBindings.Add("Text", kontenBindingSource, "AnteileAnRuecklVeraend", true, DataSourceUpdateMode.OnPropertyChanged);
            anteilAmRestlJahresBilanzErgTxt.DataBindings.Add("Text", kontenBindingSource, "AnteilAmRestlJahresBilanzErg", true, DataSourceUpdateMode.OnPropertyChanged);
            taetigkeitsverguetungTxt.DataBindings.Add("Text", kontenBindingSource, "Taetigkeitsverguetung", true, DataSourceUpdateMode.OnPropertyChanged);
            darlehensverzinsungTxt.DataBindings.Add("Text", kontenBindingSource, "Darlehensverzinsung", true, DataSourceUpdateMode.OnPropertyChanged);
            gebrauchsueberlassungTxt.DataBindings.Add("Text", kontenBindingSource, "Gebrauchsueberlassung", true, DataSourceUpdateMode.OnPropertyChanged);
            sonstigeVerguetungenTxt.DataBindings.Add("Text", kontenBindingSource, "SonstigeVerguetungen", true, DataSourceUpdateMode.OnPropertyChanged);
            restanteilTxt.DataBindings.Add("Text", kontenBindingSource, "Restanteil", true, DataSourceUpdateMode.OnPropertyChanged);
            jahresueberschussTxt.DataBindings.Add("Text", kontenBindingSource, "Jahresueberschuss", true, DataSourceUpdateMode.OnPropertyChanged);
            jahresfehlbetragTxt.DataBindings.Add("Text", kontenBindingSource, "Jahresfehlbetrag", true, DataSourceUpdateMode.OnPropertyChanged);

            kommanditkapitalTxt.DataBindings.Add("Text", kontenBindingSource, "Kommanditkapital", true, DataSourceUpdateMode.OnPropertyChanged);
            verlustvortragskontoTxt.DataBindings.Add("Text", kontenBindingSource, "Verlustvortragskonto", true, DataSourceUpdateMode.OnPropertyChanged);
            gesellschafterAlsEigenkapitalTxt.DataBindings.Add("Text", kontenBindingSource, "GesellschafterAlsEigenkapital", true, DataSourceUpdateMode.OnPropertyChanged);
            steuerlicherAusgleichspostenTxt.DataBindings.Add("Text", kontenBindingSource, "SteuerlicherAusgleichsposten", true, DataSourceUpdateMode.OnPropertyChanged);
            gewinnVerlustvortragTxt.DataBindings.Add("Text", kontenBindingSource, "GewinnVerlustvortrag", true, DataSourceUpdateMode.OnPropertyChanged);
            bilanzgewinnVerlustTxt.DataBindings.Add("Text", kontenBindingSource, "BilanzgewinnVerlust", true, DataSourceUpdateMode.OnPropertyChanged);
            genussrechtskapitalTxt.DataBindings.Add("Text", kontenBindingSource, "Genussrechtskapital", true, DataSourceUpdateMode.OnPropertyChanged);
            nachrangigesKapitalTxt.DataBindings.Add("Text", kontenBindingSource, "NachrangigesKapital", true, DataSourceUpdateMode.OnPropertyChanged);
            einlagenStillerGesellschafterTxt.DataBindings.Add("Text", kontenBindingSource, "EinlagenStillerGesellschafter", true, DataSourceUpdateMode.OnPropertyChanged);
            gewinnErgebnisRuecklagenTxt.DataBindings.Add("Text", kontenBindingSource, "GewinnErgebnisruecklagen", true, DataSourceUpdateMode.OnPropertyChanged);
            nichtEingeforderteAustehendeEinlagenTxt.DataBindings.Add("Text", kontenBindingSource, "NichtEingeforderteAustehendeEinlagen", true, DataSourceUpdateMode.OnPropertyChanged);
            anteileAnDenRuecklagenTxt.DataBindings.Add("Text", kontenBindingSource, "AnteileAnDenRuecklagen", true, DataSourceUpdateMode.OnPropertyChanged);
            waehrungsumrechnungsdifferenzTxt.DataBindings.Add("Text", kontenBindingSource, "Waehrungsumrechnungsdifferenz", true, DataSourceUpdateMode.OnPropertyChanged);
            nachrangigesKapitalAktivTxt.DataBindings.Add("Text", kontenBindingSource, "NachrangigesKapitalAktiv", true, DataSourceUpdateMode.OnPropertyChanged);
            dotationskapitalTxt.DataBindings.Add("Text", kontenBindingSource, "Dotationskapital", true, DataSourceUpdateMode.OnPropertyChanged);
            darlehenMitFkCharakterTxt.DataBindings.Add("Text", kontenBindingSource, "DarlehenMitFkCharakter", true, DataSourceUpdateMode.OnPropertyChanged);
            forderungenFkTxt.DataBindings.Add("Text", kontenBindingSource, "ForderungenFk", true, DataSourceUpdateMode.OnPropertyChanged);
            verrechnungskontoEinzahlungsverpflichtungenTxt.DataBindings.Add("Text", kontenBindingSource, "VerrechnungskontoEinzahlungsverpflichtungen", true, DataSourceUpdateMode.OnPropertyChanged);
            ausstehendeEinlagenEingeforderTxt.DataBindings.Add("Text", kontenBindingSource, "AusstehendeEinlagenEingefordert", true, DataSourceUpdateMode.OnPropertyChanged);
            andereTxt.DataBindings.Add("Text", kontenBindingSource, "Andere", true, DataSourceUpdateMode.OnPropertyChanged);
            einlagenStillerGesellschafterAktivTxt.DataBindings.Add("Text", kontenBindingSource, "EinlagenStillerGesellschafterAktiv", true, DataSourceUpdateMode.OnPropertyChanged);
            ausstehendeEinlagenNichtEingefordertTxt.DataBindings.Add("Text", kontenBindingSource, "AusstehendeEinlagenNichtEingefordert", true, DataSourceUpdateMode.OnPropertyChanged);
            kontenBindingSource.EndInit();
        }

        /// <summary>
        /// Moves legacy single-account fields into the index-string fields. A category is migrated
        /// only when its old number is positive and its index string is still empty; the old number
        /// is then set to 0, so a later opening leaves it alone. All ten pairs follow this same
        /// rule.
        /// </summary>
        private void GetAndSetOldKonto(ManagerPool pool)
        {
            if ((_gesellschafter.KontoVerrechnungForderungen > 0) && (string.IsNullOrEmpty(_gesellschafter.KontenIndizesVerrechnungForderung)))
            {
                _gesellschafter.KontenIndizesVerrechnungForderung = GetNewKontoindex(pool, _gesellschafter.KontoVerrechnungForderungen);
                _gesellschafter.KontoVerrechnungForderungen = 0;
            }

            if ((_gesellschafter.KontoVerrechnungVerbindlichkeiten > 0) && (string.IsNullOrEmpty(_gesellschafter.KontenIndizesVerrechnungVerbindlichkeiten)))
            {
                _gesellschafter.KontenIndizesVerrechnungVerbindlichkeiten = GetNewKontoindex(pool, _gesellschafter.KontoVerrechnungVerbindlichkeiten);
                _gesellschafter.KontoVerrechnungVerbindlichkeiten = 0;
            }

            if ((_gesellschafter.KontoSonderbetriebseinnahmen > 0) && (string.IsNullOrEmpty(_gesellschafter.KontenIndizesSonderbetriebseinnahmen)))
            {
                _gesellschafter.KontenIndizesSonderbetriebseinnahmen = GetNewKontoindex(pool, _gesellschafter.KontoSonderbetriebseinnahmen);
                _gesellschafter.KontoSonderbetriebseinnahmen = 0;
            }

            if ((_gesellschafter.KontoSonderbetriebsausgaben > 0) && (string.IsNullOrEmpty(_gesellschafter.KontenIndizesSonderbetriebsausgaben)))
            {
                _gesellschafter.KontenIndizesSonderbetriebsausgaben = GetNewKontoindex(pool, _gesellschafter.KontoSonderbetriebsausgaben);
                _gesellschafter.KontoSonderbetriebsausgaben = 0;
            }

            if ((_gesellschafter.KontoGesellschafterDarlehen > 0) && (string.IsNullOrEmpty(_gesellschafter.KontenIndizesGesellschafterDarlehen)))
            {
                _gesellschafter.KontenIndizesGesellschafterDarlehen = GetNewKontoindex(pool, _gesellschafter.KontoGesellschafterDarlehen);
                _gesellschafter.KontoGesellschafterDarlehen = 0;
            }

            if ((_gesellschafter.KontoBeteiligung > 0) && (string.IsNullOrEmpty(_gesellschafter.KontenIndizesBeteiligung)))
            {
                _gesellschafter.KontenIndizesBeteiligung = GetNewKontoindex(pool, _gesellschafter.KontoBeteiligung);
                _gesellschafter.KontoBeteiligung = 0;
            }

            if ((_gesellschafter.KontoFestkapital > 0) && (string.IsNullOrEmpty(_gesellschafter.KontenIndizesFestkapital)))
            {
                _gesellschafter.KontenIndizesFestkapital = GetNewKontoindex(pool, _gesellschafter.KontoFestkapital);
                _gesellschafter.KontoFestkapital = 0;
            }

            if ((_gesellschafter.KontoVariablesKapital > 0) && (string.IsNullOrEmpty(_gesellschafter.KontenIndizesVariablesKapital)))
            {
                _gesellschafter.KontenIndizesVariablesKapital = GetNewKontoindex(pool, _gesellschafter.KontoVariablesKapital);
                _gesellschafter.KontoVariablesKapital = 0;
            }

            if ((_gesellschafter.KontoEntnahmen > 0) && (string.IsNullOrEmpty(_gesellschafter.KontenIndizesEntnahmen)))
            {
                _gesellschafter.KontenIndizesEntnahmen = GetNewKontoindex(pool, _gesellschafter.KontoEntnahmen);
                _gesellschafter.KontoEntnahmen = 0;
            }

            if ((_gesellschafter.KontoEinlagen > 0) && (string.IsNullOrEmpty(_gesellschafter.KontenIndizesEinlagen)))
            {
                _gesellschafter.KontenIndizesEinlagen = GetNewKontoindex(pool, _gesellschafter.KontoEinlagen);
                _gesellschafter.KontoEinlagen = 0;
            }
        }

        /// <summary>
        /// Maps one legacy account number to the Nummer of a Sachkonto in the source mandant's
        /// chart. Example: ktoOld 1200 is searched as "1200" in plan _alterKtoNr, and the matching
        /// Sachkonto's Nummer is returned. GetAndSetOldKonto stores that Nummer in an index field,
        /// which TranslateKontenIndizes later resolves through FindKontoByIdxNr. Returns an empty
        /// string when the chart or the account cannot be found.
        /// </summary>
        private string GetNewKontoindex(ManagerPool pool, long ktoOld)
        {
            if (_alterKtoNr < 1)
            {
                // The source chart is found through the import record: its OldNummer identifies
                // the mandant that the Stamm layer loads below.
                var mandImport = pool.GetManager<MandImportManager>().FindMandImport(_mandant.Id, false);
                if (mandImport != null)
                {
                    MandantBase mandant;
                    using (var datacontext = new VallaliaDbConnection(_laufwerk, VallaliaDbTypEnum.Org, true))
                    {
                        mandant = Stamm.MandantenManager.LoadMandant(datacontext, (uint)mandImport.OldNummer);
                    }

                    if (mandant != null)
                    {
                        // Cached here so later calls skip the import and mandant lookups.
                        _alterKtoNr = mandant.Rechnungswesen.Kontenrahmen;
                    }
                }
            }

            if (_alterKtoNr < 1)
                return string.Empty;

            // Makes the method usable even if LoadSachkonten has not run yet.
            if (_sachkonten == null)
                LoadSachkonten(pool);

            Sachkonto sk;
            if (_sachkonten != null)
            {
                sk = _sachkonten.FindKontoByPlan(_alterKtoNr, $"{ktoOld}");
            }
            else
            {
                return string.Empty;
            }

            if (sk != null)
                return sk.Nummer;

            return string.Empty;
        }

        /// <summary>
        /// Loads the client's Sachkonten once; later calls return at once. If the client has none
        /// stored yet they are imported first; otherwise a re-import runs whenever the manager
        /// reports a type other than None. Both paths write to the data store before loading.
        /// </summary>
        private void LoadSachkonten(ManagerPool pool)
        {
            if (_sachkonten != null)
                return;

            var sklm = pool.GetManager<SachkontenManager>();
            if (!sklm.ExistsSachkontenMandant(_mandant.Id))
            {
                sklm.ImportSachkontenMandant(_mandant.Id);
            }
            else
            {
                var sachkontenReImportPossibleType = sklm.ReImportSachkontenPossible(_mandant.Id);
                if (sachkontenReImportPossibleType != SachkontenManager.ReImportPossibleTypes.None)
                {
                    sklm.ReImportSachkonten(_mandant.Id, sachkontenReImportPossibleType);
                }
            }

            _sachkonten = sklm.LoadSachkontenMandant(_mandant.Id);
            // Account assignments are loaded onto the same collection, so the selection dialogs
            // and the Helper see them.
            sklm.LoadKontenzuordnungen(_sachkonten);

        }

        /// <summary>
        /// Looks for this partner in the import source. It needs the import record's old mandant
        /// number and the address code mapped to the partner's PersonId. The lookup must return
        /// exactly one partner; zero or several matches leave _vbGesellschafter null and the
        /// transfer button disabled.
        /// </summary>
        private void GetVbGesellschafterData(ManagerPool pool)
        {
            var atpMgr = pool.GetManager<AdresseToPersonManager>();
            var mandImport = pool.GetManager<MandImportManager>().FindMandImport(_mandant.Id, false);

            if (mandImport != null)
            {
                _oldMdNr = mandImport.OldNummer;
            }
            else
            {
                return;
            }

            var adrCode = atpMgr.FindPersonId(_gesellschafter.PersonId, false);
            if (adrCode != null)
            {
                // When no mapping exists _adresscode keeps its current value, empty by default,
                // and the check below stops the lookup.
                _adresscode = adrCode.Adresscode;
            }

            if ((_oldMdNr < 1) || (string.IsNullOrEmpty(_adresscode)))
                return;

            // The search runs against the source mandant with the address code, so it can only
            // succeed for imported clients.
            var ges = Stamm.GesellschafterManager.GetGesellschafter(_laufwerk, (uint)_oldMdNr, _adresscode);
            if ((ges == null) || (ges.Count != 1))
                return;

            _vbGesellschafter = ges[0];
            // The designer creates this button disabled; this line is the only place that enables
            // it.
            ktoabgleichBn.Enabled = true;
        }

        #endregion // Privates

        #region Event Handlers

        /// <summary>
        /// Neither button saves or reverts anything: edits made through the selectors already sit
        /// on the partner object passed in, and only DialogResult is set, which closes a modal
        /// dialog.
        /// </summary>
        private void okBn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void cancelBn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #region select accounts

        /// <summary>
        /// The index-based handlers all follow this pattern: write the selector's result straight
        /// back to the partner's index field, then refresh the bindings. A Cancel in the dialog
        /// returns the old string, so writing it back changes nothing.
        /// </summary>
        private void beteiligungBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            // Multiselection is on and no account-function filter is passed, as for every
            // index-based category.
            _gesellschafter.KontenIndizesBeteiligung = KontenindeziesSelector(_gesellschafter.KontenIndizesBeteiligung, true, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void festkapitalBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            _gesellschafter.KontenIndizesFestkapital = KontenindeziesSelector(_gesellschafter.KontenIndizesFestkapital, true, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void variablesKapitalBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            _gesellschafter.KontenIndizesVariablesKapital = KontenindeziesSelector(_gesellschafter.KontenIndizesVariablesKapital, true, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void entnahmenBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            _gesellschafter.KontenIndizesEntnahmen = KontenindeziesSelector(_gesellschafter.KontenIndizesEntnahmen, true, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void einlagenBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            // Einlagen and Entnahmen are still editable here, even though the tooltips beside them
            // say these assignments cannot be used in the capital-account development.
            _gesellschafter.KontenIndizesEinlagen = KontenindeziesSelector(_gesellschafter.KontenIndizesEinlagen, true, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void datenKontoVerrechnungForderungenBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            _gesellschafter.KontenIndizesVerrechnungForderung = KontenindeziesSelector(_gesellschafter.KontenIndizesVerrechnungForderung, true, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void datenKontoVerrechnungVerbindlichkeitenBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            _gesellschafter.KontenIndizesVerrechnungVerbindlichkeiten = KontenindeziesSelector(_gesellschafter.KontenIndizesVerrechnungVerbindlichkeiten, true, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void datenKontoSonderbetriebseinnahmenBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            _gesellschafter.KontenIndizesSonderbetriebseinnahmen = KontenindeziesSelector(_gesellschafter.KontenIndizesSonderbetriebseinnahmen, true, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void datenKontoSonderbetriebsausgabenBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            _gesellschafter.KontenIndizesSonderbetriebsausgaben = KontenindeziesSelector(_gesellschafter.KontenIndizesSonderbetriebsausgaben, true, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void datenKontoGesellschafterDarlehenBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            // The Gesellschafter Darlehen row sits on the profit-distribution tab, but it is
            // stored as an index string like the other-accounts tab.
            _gesellschafter.KontenIndizesGesellschafterDarlehen = KontenindeziesSelector(_gesellschafter.KontenIndizesGesellschafterDarlehen, true, null);
            kontenBindingSource.ResetCurrentItem();
        }

        /// <summary>
        /// Opens the transfer dialog for the source partner found in GetVbGesellschafterData,
        /// passing the loaded Sachkonten. After OK it rebinds every property, because the transfer
        /// may have changed several categories at once. The message branch is only reachable if the
        /// button is clicked while no source partner was found.
        /// </summary>
        private void ktoabgleichBn_Click(object sender, EventArgs e)
        {
            if (_vbGesellschafter != null)
            {
                using (var frm = new DrariRia.Import.GesellschafterKontenUebernahmeForm(_laufwerk, _gesellschafter, _mandant.Id, _oldMdNr, _adresscode))
                {
                    // InitGesellschafter is called before ShowDialog, so the dialog has the source
                    // partner and accounts when it opens.
                    frm.InitGesellschafter(_vbGesellschafter, _sachkonten);
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        kontenBindingSource.ResetBindings(false);
                    }
                }
            }
            else
            {
                MessageBox.Show($"Es wurde kein Gesellschafter mit dem Adresscode {_adresscode} zu der Mandantennummer {_oldMdNr} gefunden", "Gesellschafter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #region select accounts - Gewinnverteilung

        /// <summary>
        /// The Konten-based handlers call KontenSelector with the partner's own list, which
        /// refreshes the bindings itself before returning.
        /// </summary>
        private void taetigkeitsverguetungBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.Taetigkeitsverguetung, null);
        }

        private void darlehensverzinsungBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.Darlehensverzinsung, null);
        }

        private void gebrauchsueberlassungBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.Gebrauchsueberlassung, null);
        }

        private void sonstigeVerguetungenBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.SonstigeVerguetungen, null);
        }

        private void restanteilBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.Restanteil, null);
        }

        /// <summary>
        /// Wired to the Jahresueberschuss button in the designer. The dialog is limited to accounts
        /// with the Ertrag function, and KontenSelector switches to single selection for this kind.
        /// </summary>
        private void gewinnBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.Jahresueberschuss, new List<Kontenfunktionen> { Kontenfunktionen.Ertrag });
        }

        /// <summary>
        /// Uses the same Ertrag filter as the Jahresueberschuss button, and single selection as
        /// well.
        /// </summary>
        private void jahresfehlbetragBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.Jahresfehlbetrag, new List<Kontenfunktionen> { Kontenfunktionen.Ertrag });
        }

        #endregion // select accounts - Gewinnverteilung

        #region select accounts - Kapitalkonten

        /// <summary>
        /// The extra ResetCurrentItem also refreshes the display when KontenSelector returns early
        /// because no fiscal year exists; otherwise the bindings are simply read twice.
        /// </summary>
        private void kommanditkapitalButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeKommanditkapital, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void verlustvortragskontoButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeVerlustvortragskonto, null);
            kontenBindingSource.ResetCurrentItem();
        }

        /// <summary>
        /// Edits the Kke kind behind the row for partner loans treated as equity on the
        /// capital-accounts tab.
        /// </summary>
        private void gesellschafterAlsEigenkapitalButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeGesellschafterAlsEigenkapital, null);
        }

        private void steuerlicherAusgleichspostenButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeSteuerlicherAusgleichsposten, null);
        }

        private void gewinnVerlustvortragButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeGewinnVerlustvortrag, null);
        }

        private void bilanzgewinnVerlustButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeBilanzgewinnVerlust, null);
        }

        /// <summary>
        /// Tantieme and the two share handlers below use non-Kke kinds, so their text boxes are on
        /// the profit-distribution tab.
        /// </summary>
        private void tantiemeBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.Tantieme, null);
        }

        private void anteileAnRuecklVeraendBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.AnteileAnRuecklVeraend, null);
        }

        private void anteilAmRestlJahresBilanzErgBn_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.AnteilAmRestlJahresBilanzErg, null);
        }


        private void genussrechtskapitalButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeGenussrechtskapital, null);
        }

        private void nachrangigesKapitalButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeNachrangigesKapital, null);
        }

        /// <summary>
        /// This row is hidden for fully liable partners by OnShown, so the handler can only be
        /// reached for other liability types.
        /// </summary>
        private void einlagenStillerGesellschafterButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeEinlagenStillerGesellschafter, null);
        }

        private void gewinnErgebnisRuecklageButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeGewinnErgebnisruecklagen, null);
        }

        private void nichtEingeforderteAustehendeEinlagenButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeNichtEingeforderteAustehendeEinlagen, null);
        }

        private void anteileAnDenRuecklagenButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeAnteileAnDenRuecklagen, null);
        }

        private void waehrungsumrechnungsdifferenzButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeWaehrungsumrechnungsdifferenz, null);
        }

        private void nachrangigesKapitalAktivButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeNachrangigesKapitalAktiv, null);
        }

        /// <summary>
        /// The Aktivseite variant is a separate Kontoart from EinlagenStillerGesellschafter, so
        /// each keeps its own entries in Konten.
        /// </summary>
        private void einlagenStillerGesellschafterAktivButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeEinlagenStillerGesellschafterAktiv, null);
        }

        private void ausstehendeEinlagenNichtEingefordertButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeAusstehendeEinlagenNichtEingefordert, null);
        }

        /// <summary>
        /// Like the Kommanditkapital and Verlustvortragskonto handlers, this one refreshes the
        /// bindings again after the selector.
        /// </summary>
        private void dotationskapitalButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeDotationskapital, null);
            kontenBindingSource.ResetCurrentItem();
        }

        private void darlehenMitFkCharakterButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeDarlehenMitFkCharakter, null);
        }

        private void forderungenFkButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeForderungenFk, null);
        }

        private void verrechnungskontoEinzahlungsverpflichtungenButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeVerrechnungskontoEinzahlungsverpflichtungen, null);
        }

        private void ausstehendeEinlagenEingefordertButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeAusstehendeEinlagenEingefordert, null);
        }

        /// <summary>
        /// Last of the debt-capital categories; it accepts any accounts, with no function filter.
        /// </summary>
        private void andereButton_Click(object sender, EventArgs e)
        {
            if (_gesellschafter == null)
                return;

            KontenSelector(_gesellschafter.Konten, GesellschafterKontoart.KkeAndere, null);
        }

        #endregion // select accounts - Kapitalkonten
        #endregion // select accounts

        #region method Dispose

        /// <summary>
        /// components owns the BindingSource and ToolTip the designer created with it, so disposing
        /// it releases both together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // method Dispose

        #endregion // Event Handlers
    }
}
