/*
 * Loads, binds and adjusts the input controls that edit the settings of one Fibu report, one tab
 * page per report type. LoadAndDisplay fills the filter controls and the Gliederung and
 * value-origin combos for a Mandant and Wirtschaftsjahr, stores their ids and the Leistungsdatum
 * flag, and starts a background load of the "created by" list. SetBindings later reads that flag
 * and points each binding source at the matching settings part. It then selects the tab page and
 * ends with CheckReadOnlyOrVisibility. The SelectionChangeCommitted handlers move focus away and
 * back, then recompute states that depend on the committed value; RemoveBindings detaches the
 * listed controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Vallalia.ApplicationContext;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Reporting;
using Vallalia.Common.Controls;
using Vallalia.Controls;
using Vallalia.Rechnungswesen.Design;
using DrariRia;

namespace Vallalia.Rechnungswesen.View
{
    #region class FibuReportControl

    public partial class FibuReportControl : UserControl, DynamicLoaderReportControl.IDynamicControlLoader
    {
        #region DataBindings Helper-Methods

        /// <summary>
        /// Clears the DataBindings collection of each listed control, grouped by tab page; the
        /// binding sources themselves are not touched, and a control missing from this list keeps
        /// its bindings.
        /// </summary>
        private void RemoveBindings()
        {
            // Kontenliste
            ktoListeKontentypCb.DataBindings.Clear();
            ktoListeMit0SaldenCb.DataBindings.Clear();
            ktoListeKontoVonTxt.DataBindings.Clear();
            ktoListeKontoBisTxt.DataBindings.Clear();
            ktoListeKontoSelektionTxt.DataBindings.Clear();
            ktoListeOhneUmbuchungenAusAbschlussChk.DataBindings.Clear();
            ktoListeWertLautCb.DataBindings.Clear();
            ktoListeKostenstelleFilter.DataBindings.Clear();
            ktoListeKostentraegerFilter.DataBindings.Clear();
            ktoListeKostenstelleSelektionTxt.DataBindings.Clear();
            ktoListeKostentraegerSelektionTxt.DataBindings.Clear();
            ktoListeKostenstelleGruppenauswertungChk.DataBindings.Clear();
            ktoListeKostentraegerGruppenauswertungChk.DataBindings.Clear();
            ktoListeKontenklasse0Chk.DataBindings.Clear();
            ktoListeKontenklasse1Chk.DataBindings.Clear();
            ktoListeKontenklasse2Chk.DataBindings.Clear();
            ktoListeKontenklasse3Chk.DataBindings.Clear();
            ktoListeKontenklasse4Chk.DataBindings.Clear();
            ktoListeKontenklasse5Chk.DataBindings.Clear();
            ktoListeKontenklasse6Chk.DataBindings.Clear();
            ktoListeKontenklasse7Chk.DataBindings.Clear();
            ktoListeKontenklasse8Chk.DataBindings.Clear();
            ktoListeKontenklasse9Chk.DataBindings.Clear();

            // Erfassungsliste
            erfListeNummerVonTxt.DataBindings.Clear();
            erfListeNummerBisTxt.DataBindings.Clear();
            erfListeKontoFilter.DataBindings.Clear();
            erfListeSteuerschluesselTxt.DataBindings.Clear();
            erfListeSearchInBelegNr1Txt.DataBindings.Clear();
            erfListeSearchInTextTxt.DataBindings.Clear();
            erfListeKostenstelleFilter.DataBindings.Clear();
            erfListeKostentraegerFilter.DataBindings.Clear();
            erfListeSortColumnCb.DataBindings.Clear();
            erfListeSortDescCb.DataBindings.Clear();
            erfListeAnzeigeGeloeschteCb.DataBindings.Clear();
            erfListeUserDbInitialCreatedCb.DataBindings.Clear();
            erfListeAnzeigeProtokollGeloeschterDoksChk.DataBindings.Clear();
            erfListeKontoSelektionTxt.DataBindings.Clear();
            erfListeOhneUmbuchungenAusAbschlussChk.DataBindings.Clear();
            erfListeSearchDateCb.DataBindings.Clear();
            erfListeKostenstelleSelektionTxt.DataBindings.Clear();
            erfListeKostentraegerSelektionTxt.DataBindings.Clear();
            erfListeKostenstelleGruppenauswertungChk.DataBindings.Clear();
            erfListeKostentraegerGruppenauswertungChk.DataBindings.Clear();
            erfListeAnzeigeKorrekturenCb.DataBindings.Clear();
            erfListeDatumVonTxt.DataBindings.Clear();
            erfListeDatumBisTxt.DataBindings.Clear();

            // BWA
            bwaListeGliederungIdCb.DataBindings.Clear();
            bwaListeMitKontenChk.DataBindings.Clear();
            bwaListeUseVerdichtungskontoChk.DataBindings.Clear();
            bwaListeKostenstellenHandlingCb.DataBindings.Clear();
            bwaListeKostenstelleFilter.DataBindings.Clear();
            bwaListeKostentraegerFilter.DataBindings.Clear();
            bwaListeKumuVjChk.DataBindings.Clear();
            bwaListeOhneUmbuchungenAusAbschlussChk.DataBindings.Clear();
            bwaListeAlternativeWertHerkunftCb.DataBindings.Clear();
            bwaListeKonsolidiertChk.DataBindings.Clear();
            bwaListeKostenstelleSelektionTxt.DataBindings.Clear();
            bwaListeKostentraegerSelektionTxt.DataBindings.Clear();
            bwaListeKostenstelleGruppenauswertungChk.DataBindings.Clear();
            bwaListeKostentraegerGruppenauswertungChk.DataBindings.Clear();
            bwaListeExtraColumnsProzentSummeChk.DataBindings.Clear();
            bwaListeExtraColumnsProzentGruppeChk.DataBindings.Clear();
            bwaListeDatumVonTxt.DataBindings.Clear();
            bwaListeDatumBisTxt.DataBindings.Clear();

            // OPOS
            oposListeKontentypCb.DataBindings.Clear();
            oposVerdichtungCb.DataBindings.Clear();
            oposAnzeigeCb.DataBindings.Clear();
            oposSortKtoCb.DataBindings.Clear();
            oposSortKtoDirCb.DataBindings.Clear();
            oposSortBelegCb.DataBindings.Clear();
            oposSortBelegDirCb.DataBindings.Clear();
            oposKtoVonTextBox.DataBindings.Clear();
            oposKtoBisTextBox.DataBindings.Clear();
            oposAdresseCheckBox.DataBindings.Clear();
            oposSummeCheckBox.DataBindings.Clear();
            oposKtoSelektionTextBox.DataBindings.Clear();
            oposErfassungstextCheckBox.DataBindings.Clear();

            // Dauerbuchungsliste
            dauListeSortColCb.DataBindings.Clear();
            dauListeSortDescCb.DataBindings.Clear();
            dauListeGeloeschteCb.DataBindings.Clear();

            // Rap-Liste
            rapListeSortColCb.DataBindings.Clear();
            rapListeSortDescCb.DataBindings.Clear();
            rapListeGeloeschteCb.DataBindings.Clear();
            rapListeSummeChk.DataBindings.Clear();
            rapListeKtoVonTextBox.DataBindings.Clear();
            rapListeKtoBisTextBox.DataBindings.Clear();

            // Infobriefliste
            infoListeSortColCb.DataBindings.Clear();
            infoListeSortDescCb.DataBindings.Clear();
            infoListeAuswahlCb.DataBindings.Clear();
            infoListeAntwortzeilenNum.DataBindings.Clear();

            // Saldenbilanz
            saldenbilanzListeKontoVonTxt.DataBindings.Clear();
            saldenbilanzListeKontoBisTxt.DataBindings.Clear();
            saldenbilanzListeKontenklasse0Chk.DataBindings.Clear();
            saldenbilanzListeKontenklasse1Chk.DataBindings.Clear();
            saldenbilanzListeKontenklasse2Chk.DataBindings.Clear();
            saldenbilanzListeKontenklasse3Chk.DataBindings.Clear();
            saldenbilanzListeKontenklasse4Chk.DataBindings.Clear();
            saldenbilanzListeKontenklasse5Chk.DataBindings.Clear();
            saldenbilanzListeKontenklasse6Chk.DataBindings.Clear();
            saldenbilanzListeKontenklasse7Chk.DataBindings.Clear();
            saldenbilanzListeKontenklasse8Chk.DataBindings.Clear();
            saldenbilanzListeKontenklasse9Chk.DataBindings.Clear();
            saldenbilanzListeKontoSelektionTxt.DataBindings.Clear();

        }

        #endregion

        #region IDynamicControlLoader Members

        /// <summary>
        /// Cleans all binding stuff
        /// </summary>
        public void Clear()
        {
            // Drops both references through their property setters; the bound settings objects are
            // not changed here.
            Report = null;
            ReportSettings = null;
        }

        #endregion

        #region LoadAndDisplay

        /// <summary>
        /// The repository lives only for this call and is disposed at the end of the using block,
        /// so every load that needs it must run inside this block. A null mandant or
        /// wirtschaftsjahr is allowed and leads to the empty branch below.
        /// </summary>
        public void LoadAndDisplay(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
        {
            // Create dataAdapter
            using (var dataAdapter = Vallalia.Data.DataFactoryRegistrar.ResolveRepository<Vallalia.Data.Rechnungswesen.Repositories.IAuswertungRepository>())
            {
                // Basic-Stuff
                baseReportControl.LoadAndDisplay(dataAdapter, ReportTypes.Fibu, mandant, wirtschaftsjahr);

                // Und die Cbs mit Datensätzen füllen
                ktoListeKostenstelleFilter.Init(mandant, false);
                ktoListeKostentraegerFilter.Init(mandant, true);
                erfListeKostenstelleFilter.Init(mandant, false);
                erfListeKostentraegerFilter.Init(mandant, true);
                // The account filter gets a one-element array holding the default value of
                // KontenTypen.
                erfListeKontoFilter.Init(mandant, wirtschaftsjahr, new KontenTypen[1]);
                bwaListeKostenstelleFilter.Init(mandant, false);
                bwaListeKostentraegerFilter.Init(mandant, true);

                // The ids are stored before the background load starts, because its posted
                // callbacks compare their own ids with these fields to detect that a newer load
                // has replaced them. A null argument is stored as 0.
                lastLoadingMandantId = mandant?.Id ?? 0;
                lastLoadingWirtschaftsjahrId = wirtschaftsjahr?.Id ?? 0;

                // Without a Mandant the Leistungsdatum is treated as active, so SetBindings then
                // shows the date-choice panels.
                auswWithLeistungsdatumAktiv = mandant?.LeistungsdatumAktiv ?? true;

                // UserDB-Sachen im background laden
                LoadAsyncUserDbList(lastLoadingMandantId, lastLoadingWirtschaftsjahrId);

                // With either value missing there are no Gliederungen, the combo is disabled, and
                // every value-origin option is offered unfiltered.
                if (mandant == null || wirtschaftsjahr == null)
                {
                    gliederungen.Clear();
                    erfListeUserDbs.Clear();

                    #region Tabelle mit vorhandenen Kulturen erzeugen

                    culturesGliederungenByNr = null;

                    #endregion

                    bwaListeGliederungIdCb.Enabled = false;
                    // The combo gets a copy of the list, so later Clear or AddRange on the field
                    // does not change the combo's items.
                    bwaListeGliederungIdCb.DataSource = new List<GliederungBase>(gliederungen);
                    bwaListeAlternativeWertHerkunftCb.DataSource =
                        Enum.GetValues(typeof(ReportSettingsFibu.BwaListeAlternativeWerteherkunft));
                    bwaListeKonsolidiertChk.Enabled = true;
                }
                else
                {
                    gliederungen.Clear();
                    gliederungen.AddRange(
                        dataAdapter
                            .LoadGliederungListMandant(mandant.Id, true,
                                new[] { Gliederungstyp.Bilanz })
                            .Values);
                    // Ordinal comparison is case-sensitive: "Zins" sorts before "abschluss"
                    // because uppercase letters have lower code points.
                    gliederungen.Sort((x, y) => (string.CompareOrdinal(x.Bezeichnung, y.Bezeichnung)));
                    bwaListeGliederungIdCb.Enabled = true;
                    bwaListeGliederungIdCb.DataSource = new List<GliederungBase>(gliederungen);
                    // Keine is always offered; VorigesJahr only if the Abschlussbilanz contains
                    // Vorjahr; AbschlussbuchungenOhneEb only if it contains Abschlussbuchung; any
                    // other enum member is dropped. Example: a year whose Abschlussbilanz holds
                    // only Vorjahr yields Keine and VorigesJahr.
                    bwaListeAlternativeWertHerkunftCb.DataSource =
                        Enum.GetValues(typeof(ReportSettingsFibu.BwaListeAlternativeWerteherkunft))
                            .OfType<ReportSettingsFibu.BwaListeAlternativeWerteherkunft>()
                            .Where(x => x == ReportSettingsFibu.BwaListeAlternativeWerteherkunft.Keine ||
                                        (x == ReportSettingsFibu.BwaListeAlternativeWerteherkunft.VorigesJahr &&
                                         wirtschaftsjahr.AbschlussBilanz.Contains(BuchungBilanzTypen.Vorjahr))
                                        ||
                                        (x == ReportSettingsFibu.BwaListeAlternativeWerteherkunft.AbschlussbuchungenOhneEb &&
                                         wirtschaftsjahr.AbschlussBilanz.Contains(BuchungBilanzTypen.Abschlussbuchung)))
                            .ToList();
                    // The consolidated option can only be switched on for a Hauptbetrieb.
                    bwaListeKonsolidiertChk.Enabled = mandant.IsHauptbetrieb;

                    culturesGliederungenByNr = null;

                    if (gliederungen.Count > 0)
                    {
                        // Cultures are keyed by Gliederung number. Entries with an empty value are
                        // removed first, and when two Gliederungen share a number the first
                        // group's value wins. For example, two Gliederungen with Nummer 5 yield
                        // one key 5 holding the first one's cultures.
                        culturesGliederungenByNr = baseReportControl.LoadLanguageCulturesGliederungen(dataAdapter, gliederungen)
                            .Where(x => (x.Value.Count > 0))
                            .GroupBy(x => x.Key.Nummer, x => x.Value)
                            .ToDictionary(x => x.Key, x => x.First());
                    }
                }

                // The cost-centre panel stays enabled when no Wirtschaftsjahr is given.
                bwaListeKostenstellenPanel.Enabled = wirtschaftsjahr?.Kostenstellen ?? true;
            }
        }

        /// <summary>
        /// The AsyncOperation is created on the calling UI thread, so each Post runs its delegate
        /// back on that thread. The repository query runs on a pool thread in between.
        /// </summary>
        private void LoadAsyncUserDbList(long mandId, long wjId)
        {
            AsyncOperation _ao = AsyncOperationManager.CreateOperation(null);
            // The flag is read on the UI thread before the task starts, and the task only uses
            // this copy.
            var bDeactivated = DeactivateErfassungslisteErstelltVon;
            Task.Factory.StartNew(() =>
            {
                // Shows a disabled placeholder entry while loading. It is skipped if the control
                // is gone or a newer load has changed the stored ids.
                _ao.Post(delegate
                {
                    if (IsDisposed) return;
                    if (mandId != lastLoadingMandantId ||
                        wjId != lastLoadingWirtschaftsjahrId)
                        return;
                    erfListeUserDbInitialCreatedCb.Enabled = false;
                    var loadingEntry = new ErfListeUserDbInitial
                    {
                        DbInitial = string.Empty,
                        Plaintext = "Lädt Erstellt Von..."
                    };
                    erfListeUserDbInitialCreatedCb.DataSource = new List<ErfListeUserDbInitial>(new[] { loadingEntry });
                    erfListeUserDbInitialCreatedCb.SelectedItem = loadingEntry;
                }, null);

                // Stays empty when the list is deactivated or either id is 0 or below, which later
                // leaves the combo disabled with no items.
                var dbs = new Dictionary<string, string>();
                if (bDeactivated == false && mandId > 0 && wjId > 0)
                {
                    using (Vallalia.Data.Rechnungswesen.Repositories.IFibuDatenRepository dataAdapter =
                        Vallalia.Data.DataFactoryRegistrar.ResolveRepository<Vallalia.Data.Rechnungswesen.Repositories.IFibuDatenRepository>())
                    {
                        // Runs on the background thread; only the dictionary result is handed to
                        // the UI callback.
                        dbs = dataAdapter.LoadBuchungenErstelltVon(mandId, wjId, BuchungBilanzTypen.Finanzbuchhaltung, null, null);
                    }
                }
                
                _ao.Post(delegate
                {
                    if (IsDisposed) return;
                    // A result for ids that have since changed is discarded, and a new load is
                    // started for the current ids. The newer call then shows its own placeholder
                    // and result.
                    if (mandId != lastLoadingMandantId || 
                        wjId != lastLoadingWirtschaftsjahrId)
                    {
                        LoadAsyncUserDbList(lastLoadingMandantId, lastLoadingWirtschaftsjahrId);
                        return;
                    }
                    erfListeUserDbs.Clear();
                    if (dbs.Count > 0)
                    {
                        // The "- Alle -" entry with an empty initial is added first but is sorted
                        // along with the rest; '-' sorts before digits and letters in ordinal
                        // order, so it normally stays on top.
                        erfListeUserDbs.Add(new ErfListeUserDbInitial
                        {
                            DbInitial = string.Empty,
                            Plaintext = "- Alle -"
                        });
                        foreach (var userDb in dbs)
                        {
                            erfListeUserDbs.Add(new ErfListeUserDbInitial
                            {
                                DbInitial = userDb.Key,
                                Plaintext = userDb.Value
                            });
                        }
                        // Ordinal sort on the display text, so "Zeller" comes before "abt".
                        erfListeUserDbs.Sort((x, y) => (string.CompareOrdinal(x.Plaintext, y.Plaintext)));
                        erfListeUserDbInitialCreatedCb.Enabled = true;
                        erfListeUserDbInitialCreatedCb.DataSource = new List<ErfListeUserDbInitial>(erfListeUserDbs);
                    }
                    else
                    {
                        // With no creators found the combo is disabled and bound to the now empty
                        // list.
                        erfListeUserDbInitialCreatedCb.Enabled = false;
                        erfListeUserDbInitialCreatedCb.DataSource = new List<ErfListeUserDbInitial>(erfListeUserDbs);
                    }
                }, null);

            });
        }
        #endregion

        #region DataBindings

        /// <summary>
        /// Report and settings are read once into locals, so every branch below works on the same
        /// pair.
        /// </summary>
        private void SetBindings()
        {
            var report = Report;
            var sets = ReportSettings;

            // Each binding source first gets only the settings type. Bound controls keep their
            // property schema but show no object until the matching branch below assigns the real
            // settings instance.
            kontenlisteBindingSource.DataSource = typeof(ReportSettingsFibu.KtoListe);
            erfassungslisteBindingSource.DataSource = typeof(ReportSettingsFibu.ErfListe);
            saldenbilanzListeBindingSource.DataSource = typeof(ReportSettingsFibu.SaldenbilanzListe);
            bwaBindingSource.DataSource = typeof(ReportSettingsFibu.BwaListe);
            oposBindingSource.DataSource = typeof(ReportSettingsFibu.OposListe);
            dauerbuchungBindingSource.DataSource = typeof(ReportSettingsFibu.DauerbuchungenListe);
            rapBindingSource.DataSource = typeof(ReportSettingsFibu.RapListe);
            infobriefBindingSource.DataSource = typeof(ReportSettingsFibu.InfobriefListe);

            // The chained assignment gives all six sort combos the same empty list instance. The
            // branch for the active report type then replaces only its own combos.
            erfListeSortColumnCb.DataSource = oposSortKtoCb.DataSource = oposSortBelegCb.DataSource = 
                dauListeSortColCb.DataSource = rapListeSortColCb.DataSource = infoListeSortColCb.DataSource =
                new List<ReportColumnType>();

            // Both function lists are emptied so that switching report types leaves no entries
            // from the previous settings.
            ktoListeKontenfunktionen.Clear();
            saldenbilanzListeKontenfunktionen.Clear();

            // Missing settings, a missing report or FibuType None all show the empty page and bind
            // nothing.
            if (sets == null || report == null || report.FibuType == ReportFibuTypes.None)
            {
                ansichtTabControl.SelectedTab = emptyPage;
            }
            else if (report.FibuType == ReportFibuTypes.Kontenliste)
            {
                kontenlisteBindingSource.DataSource = sets.ListeKto;
                ansichtTabControl.SelectedTab = ktoListePage;
                // One selectable entry is created per default settable account function, each tied
                // to the Kontenliste settings.
                ktoListeKontenfunktionen.AddRange(
                    Sachkonto.DefaultSettableStammFunktionen().OfType<Kontenfunktionen>()
                        .Select(x => new SelectableKontenfunktion(sets.ListeKto, x)));
                // Account classes only apply to Sachkonten. KtoListeCbs_SelectionChangeCommitted
                // re-evaluates this rule when the account type changes.
                ktoListeKontenklassePanel.Enabled = sets.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten;

                // Shown when Leistungsdatum is active or a value other than Buchungsdatum is
                // already stored. When ReportSettings.TypeFibu is also Kontenliste,
                // CheckReadOnlyOrVisibility reassigns this panel's visibility afterwards.
                ktoListeWertLautPanel.Visible = auswWithLeistungsdatumAktiv || sets.ListeKto.WerteLaut != ReportSettingsFibu.KtoListeWerteLaut.Buchungsdatum;
            }
            else if (report.FibuType == ReportFibuTypes.Saldenbilanz)
            {
                saldenbilanzListeBindingSource.DataSource = sets.ListeSaldenbilanz;
                ansichtTabControl.SelectedTab = saldenbilanzListePage;
                saldenbilanzListeKontenfunktionen.AddRange(
                    Sachkonto.DefaultSettableStammFunktionen().OfType<Kontenfunktionen>()
                        .Select(x => new SelectableKontenfunktion(sets.ListeSaldenbilanz, x)));
            }
            else if (report.FibuType == ReportFibuTypes.Erfassungsliste)
            {
                // The sortable columns are assigned before the binding source receives the
                // settings, so the combo already has its items when the bound value arrives.
                erfListeSortColumnCb.DataSource = sets.ListeErf.GetSortableColumns();
                erfassungslisteBindingSource.DataSource = sets.ListeErf;
                ansichtTabControl.SelectedTab = erfListePage;

                // Same rule as the Kontenliste value panel: hidden only when Leistungsdatum is off
                // and the stored search date is the default.
                erfListeSearchDatePanel.Visible = auswWithLeistungsdatumAktiv || sets.ListeErf.SearchDate != BuchungSearchDates.Default;
            }
            else if (report.FibuType == ReportFibuTypes.BWA)
            {
                // If any report column uses monthly time, the date range comes from the columns.
                // The From and To fields are then disabled; with only non-monthly columns both
                // stay editable.
                var bDatumEnabled = report.Columns.Any(x => (x.Time.Type == ReportTimeTypes.Month));

                bwaListeDatumVonTxt.Enabled = bwaListeDatumBisTxt.Enabled = !bDatumEnabled;
                bwaBindingSource.DataSource = sets.ListeBwa;
                ansichtTabControl.SelectedTab = bwaListePage;
            }
            else if (report.FibuType == ReportFibuTypes.Oposliste)
            {
                oposSortKtoCb.DataSource = sets.ListeOpos.GetSortableKontoColumns();
                oposSortBelegCb.DataSource = sets.ListeOpos.GetSortableBelegColumns();
                oposBindingSource.DataSource = sets.ListeOpos;
                ansichtTabControl.SelectedTab = oposListePage;

                // The Erfassungstext option is hidden for Verdichtung Rechnung.
                // OposCb_SelectionChangeCommitted applies the same rule when the Verdichtung combo
                // changes.
                oposListeErfassungstextPanel.Visible =  sets.ListeOpos.Verdichtung
                    != ReportSettingsFibu.OposVerdichtungen.Rechnung;
            }
            else if (report.FibuType == ReportFibuTypes.Dauerbuchungen)
            {
                dauListeSortColCb.DataSource = sets.ListeDauerbuchungen.GetSortableColumns();
                dauerbuchungBindingSource.DataSource = sets.ListeDauerbuchungen;
                ansichtTabControl.SelectedTab = dauerbuchungenListePage;
            }
            else if (report.FibuType == ReportFibuTypes.Rechnungsabgrenzungen)
            {
                rapListeSortColCb.DataSource = sets.ListeRap.GetSortableColumns();
                rapBindingSource.DataSource = sets.ListeRap;
                ansichtTabControl.SelectedTab = rapListePage;
            }
            else if (report.FibuType == ReportFibuTypes.Infobrief)
            {
                infoListeSortColCb.DataSource = sets.ListeInfobrief.GetSortableColumns();
                infobriefBindingSource.DataSource = sets.ListeInfobrief;
                ansichtTabControl.SelectedTab = infobriefListePage;
            }

            // sort ktoListeKontenfunktionen by Bezeichnung
            ktoListeKontenfunktionen.Sort((x, y) => (String.Compare(x.Bezeichnung, y.Bezeichnung, StringComparison.OrdinalIgnoreCase)));

            // Runs last, so its enabled and visible states override the values set in the branches
            // above.
            CheckReadOnlyOrVisibility();
        }

        #endregion

        #region Helper-Methods

        /// <summary>
        /// Korrektur der Eingabemöglichkeit je nach ausgewähltem Typ
        /// </summary>
        private void CheckReadOnlyOrVisibility()
        {
            // Works from ReportSettings.TypeFibu, not from Report, so it can be called from the
            // event handlers without a report.
            if (ReportSettings == null)
                return;

            if (ReportSettings.TypeFibu == ReportFibuTypes.Erfassungsliste)
            {
                // A single cost-centre filter and a selection expression exclude each other: any
                // non-empty selection text disables the filter.
                erfListeKostenstelleFilter.Enabled = 
                    string.IsNullOrEmpty(ReportSettings.ListeErf.KostenstelleSelektion);
                erfListeKostentraegerFilter.Enabled =
                    string.IsNullOrEmpty(ReportSettings.ListeErf.KostentraegerSelektion);
                // The group-evaluation box is shown in a user-defined report view, or when the
                // option is already switched on.
                erfListeKostenstelleGruppenauswertungChk.Visible = (ReportSettings.AtRuntimeViewType == ReportTypes.UserdefinedReport) ||
                    ReportSettings.ListeErf.KostenstelleGruppenauswertung;
                erfListeKostentraegerGruppenauswertungChk.Visible = (ReportSettings.AtRuntimeViewType == ReportTypes.UserdefinedReport) ||
                    ReportSettings.ListeErf.KostentraegerGruppenauswertung;
            }
            else if (ReportSettings.TypeFibu == ReportFibuTypes.BWA)
            {
                bwaListeKostenstelleFilter.Enabled = 
                    string.IsNullOrEmpty(ReportSettings.ListeBwa.KostenstelleSelektion);
                bwaListeKostentraegerFilter.Enabled =
                    string.IsNullOrEmpty(ReportSettings.ListeBwa.KostentraegerSelektion);
                // Visible outside the runtime view, in a user-defined report view, or whenever a
                // handling other than Unknown is stored.
                bwaListeKostenstellenPanel.Visible = !IsActiveAtRuntimeViewType || ReportSettings.AtRuntimeViewType == ReportTypes.UserdefinedReport || 
                    ReportSettings.ListeBwa.KostenstellenHandling != ReportSettingsFibu.BwaListeKostenstellenHandling.Unknown;
            }
            else if (ReportSettings.TypeFibu == ReportFibuTypes.Kontenliste)
            {
                ktoListeKostenstelleFilter.Enabled =
                    string.IsNullOrEmpty(ReportSettings.ListeKto.KostenstelleSelektion);
                ktoListeKostentraegerFilter.Enabled =
                    string.IsNullOrEmpty(ReportSettings.ListeKto.KostentraegerSelektion);
                // The panel is shown in a user-defined report view or when any of the four
                // cost-centre or cost-unit fields holds text. Otherwise all four are empty and it
                // stays hidden.
                ktoListeKostenstellenPanel.Visible = ReportSettings.AtRuntimeViewType == ReportTypes.UserdefinedReport || !string.IsNullOrEmpty(ReportSettings.ListeKto.Kostenstelle) ||
                    !string.IsNullOrEmpty(ReportSettings.ListeKto.Kostentraeger) || 
                    !string.IsNullOrEmpty(ReportSettings.ListeKto.KostenstelleSelektion) ||
                    !string.IsNullOrEmpty(ReportSettings.ListeKto.KostentraegerSelektion);
                ktoListeKostenstelleGruppenauswertungChk.Visible = ReportSettings.AtRuntimeViewType == ReportTypes.UserdefinedReport ||
                    ReportSettings.ListeKto.KostenstelleGruppenauswertung;
                ktoListeKostentraegerGruppenauswertungChk.Visible = ReportSettings.AtRuntimeViewType == ReportTypes.UserdefinedReport ||
                    ReportSettings.ListeKto.KostentraegerGruppenauswertung;

                // Both options are hidden only in a user-defined report view.
                ktoListeOhneUmbuchungenAusAbschlussChk.Visible = !(ReportSettings.AtRuntimeViewType == ReportTypes.UserdefinedReport);
                ktoListeWertLautPanel.Visible = !(ReportSettings.AtRuntimeViewType == ReportTypes.UserdefinedReport);
            }

            // infobriefListe bisher keine readOnly-Felder
        }

        #endregion

        #region ComboBox Event-Handling

        /// <summary>
        /// Moving focus to another control and back makes the combo leave and validate. With the
        /// default validation update mode, this writes the committed value into the bound settings.
        /// </summary>
        private void ErfListCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            erfListeNummerVonTxt.Focus();
            ((Control)sender).Focus();
        }

        /// <summary>
        /// The focus round trip commits the combo value first, so the account type read below is
        /// already the new one.
        /// </summary>
        private void KtoListeCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ktoListeKontoVonTxt.Focus();
            ((Control)sender).Focus();

            // das Ändern der ktoListeKontentypCb kann auf das Aktiv-Setting der ktoListeKontenklassePanel
            //  Einfluss haben
            var sets = ReportSettings;
            if (sets != null && sets.TypeFibu == ReportFibuTypes.Kontenliste)
            {
                ktoListeKontenklassePanel.Enabled = sets.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten;
            }
        }

        private void BwaListeCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            bwaListeMitKontenChk.Focus();
            ((Control)sender).Focus();
        }

        private void OposCb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            oposKtoVonTextBox.Focus();
            ((Control)sender).Focus();

            // Only the Verdichtung combo affects the Erfassungstext panel; the sort combos sharing
            // this handler just commit their value.
            if (sender == oposVerdichtungCb)
            {
                var sets = ReportSettings;
                if (sets != null)
                {
                    oposListeErfassungstextPanel.Visible = sets.ListeOpos.Verdichtung
                        != ReportSettingsFibu.OposVerdichtungen.Rechnung;
                }
            }
        }

        /// <summary>
        /// Uses the sort label as the temporary focus target for the same commit round trip.
        /// </summary>
        private void DauListe_SelectionChangeCommitted(object sender, EventArgs e)
        {
            dauListeSortLabel.Focus();
            ((Control)sender).Focus();

        }

        private void RapListe_SelectionChangeCommitted(object sender, EventArgs e)
        {
            rapListeSortLabel.Focus();
            ((Control)sender).Focus();
        }

        /// <summary>
        /// The Antwortzeilen field is the temporary focus target for this tab's commit round trip.
        /// </summary>
        private void InfoListe_SelectionChangeCommitted(object sender, EventArgs e)
        {
            infoListeAntwortzeilenNum.Focus();
            ((Control)sender).Focus();
        }

        #endregion

        /// <summary>
        /// Each tab page is given the control's new ForeColor whenever it changes.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            foreach (var tabPage in ansichtTabControl.TabPages)
                ((TabPage)tabPage).ForeColor = ForeColor;
        }
    }

    #endregion
}
