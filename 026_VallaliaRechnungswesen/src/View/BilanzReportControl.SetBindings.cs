/*
 * Connects the balance-sheet report's settings to the controls on its tab pages. LoadAndDisplay
 * reads header and footer texts, Gliederungen and their cultures from one repository and fills the
 * lists and combo boxes. SetBindings then sets every BindingSource back to its type, binds only
 * the settings list of the current subtype and selects that subtype's page. The Format/Parse
 * handlers turn a checkbox's bool into membership of the control's Tag value in a class set or
 * flags field, and back. The event handlers, Clear and Dispose read the ReportSettings and Report
 * properties that SetBindings uses, and set them to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using DrariRia;

namespace Vallalia.Rechnungswesen.View
{
    public partial class BilanzReportControl : UserControl, DynamicLoaderReportControl.IDynamicControlLoader
    {
        #region Bindings

        #region KontenklassenHue

        /// <summary>
        /// Reads the Kontenklassen value stored in the bound control's Tag and shows true when
        /// ListeHue contains it. It returns without touching e.Value when there are no settings,
        /// the sender is not a Binding, or the Tag holds something else.
        /// </summary>
        private void bindingKontenklasseHueListe_Format(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is Kontenklassen))
                return;

            var kontenklasse = (Kontenklassen)binding.Control.Tag;
            e.Value = reportSettings.ListeHue.ContaisKontenklasse(kontenklasse);

        }

        /// <summary>
        /// Writes the checkbox state into ListeHue for the class in the Tag. A non-bool e.Value,
        /// missing settings or a foreign Tag leave both the settings and e.Value unchanged.
        /// </summary>
        private void bindingKontenklasseHueListe_Parse(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is Kontenklassen))
                return;
            if (!(e.Value is bool))
                return;

            var kontenklasse = (Kontenklassen)binding.Control.Tag;
            reportSettings.ListeHue.SetKontenklasse(kontenklasse, (bool)e.Value);
            // The binding writes e.Value back to its source, so it gets the whole updated class
            // selection here, not the single bool of this checkbox.
            e.Value = reportSettings.ListeHue.Kontenklassen;
        }

        #endregion KontenklassenHue

        #region Gliederung

        /// <summary>
        /// One checkbox per BilanzBereiche flag. It is checked when any bit of the Tag's flag is
        /// set. For example, with Bereiche = A|B a box tagged B shows true and a box tagged C shows
        /// false.
        /// </summary>
        private void bindingBereicheGliedListe_Format(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is ReportSettingsBilanz.BilanzBereiche))
                return;

            var gliedBereiche = (ReportSettingsBilanz.BilanzBereiche)binding.Control.Tag;
            e.Value = (reportSettings.ListeGlied.Bereiche & gliedBereiche) != 0;
        }

        /// <summary>
        /// Sets or clears the Tag's flag in ListeGlied.Bereiche and leaves the other bits as they
        /// are. For example, with Bereiche = A|B, unchecking the B box gives A, and checking C
        /// gives A|B|C.
        /// </summary>
        private void bindingBereicheGliedListe_Parse(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is ReportSettingsBilanz.BilanzBereiche))
                return;
            if (!(e.Value is bool))
                return;

            var gliedBereiche = (ReportSettingsBilanz.BilanzBereiche)binding.Control.Tag;
            if ((bool)e.Value == true)
            {
                reportSettings.ListeGlied.Bereiche |= gliedBereiche;
            }
            else
            {
                reportSettings.ListeGlied.Bereiche &= ~gliedBereiche;
            }
            // Returns the combined flags so the binding stores the whole field, not the bool.
            e.Value = reportSettings.ListeGlied.Bereiche;
        }

        /// <summary>
        /// Works like the Bereiche formatter, but against ListeGlied.ExtraColumns and the
        /// BilanzExtraColumns flag in the Tag.
        /// </summary>
        private void bindingExtraColumnsGliedListe_Format(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is ReportSettingsBilanz.BilanzExtraColumns))
                return;

            var gliedExtraColumns = (ReportSettingsBilanz.BilanzExtraColumns)binding.Control.Tag;
            e.Value = (reportSettings.ListeGlied.ExtraColumns & gliedExtraColumns) != 0;
        }

        /// <summary>
        /// Works like the Bereiche parser: |= adds the Tag's column flag, &amp;= ~ removes it, and
        /// the whole ExtraColumns value is handed back to the binding.
        /// </summary>
        private void bindingExtraColumnsGliedList_Parse(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is ReportSettingsBilanz.BilanzExtraColumns))
                return;
            if (!(e.Value is bool))
                return;

            var gliedExtraColumns = (ReportSettingsBilanz.BilanzExtraColumns)binding.Control.Tag;
            if ((bool)e.Value == true)
            {
                reportSettings.ListeGlied.ExtraColumns |= gliedExtraColumns;
            }
            else
            {
                reportSettings.ListeGlied.ExtraColumns &= ~gliedExtraColumns;
            }
            e.Value = reportSettings.ListeGlied.ExtraColumns;
        }

        #endregion Gliederung

        #endregion Bindings

        #region DataBindings Helper-Methods

        /// <summary>
        /// Entfernt die Bindungen aller Steuerelemente der Seiten (auch der Kopf-/Fußzeilen-Seite, wenn sie
        /// ausgeblendet ist); das BaseReportControl räumt seine eigenen Bindungen selbst ab.
        /// </summary>
        private void RemoveBindings()
        {
            RemoveBindings(this.ansichtTabControl);
            RemoveBindings(this.gliedListeKopfFussPage);
        }

        /// <summary>
        /// Depth-first: it clears each child's DataBindings, then recurses into that child's own
        /// Controls. This reaches controls nested in panels and pages at any depth.
        /// </summary>
        private static void RemoveBindings(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                control.DataBindings.Clear();
                RemoveBindings(control);
            }
        }

        #endregion

        #region IDynamicControlLoader Members

        /// <summary>
        /// Cleans all binding stuff
        /// </summary>
        public void Clear()
        {
            // With both properties null, the Format/Parse handlers here return early. A later
            // SetBindings would fall to the empty page.
            Report = null;
            ReportSettings = null;
        }

        #endregion

        #region LoadAndDisplay

        public void LoadAndDisplay(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
        {
            // The repository is resolved for this call only and disposed when the using block
            // ends. Every load below, including the base control's, goes through this one
            // instance.
            using (var dataAdapter = Vallalia.Data.DataFactoryRegistrar.ResolveRepository<Vallalia.Data.Rechnungswesen.Repositories.IAuswertungRepository>())
            {
                // Basic-Stuff
                baseReportControl.LoadAndDisplay(dataAdapter, ReportTypes.Bilanz, mandant, wirtschaftsjahr);

                // Filter der Umbuchungsliste
                umbListeKostenstelleFilter.Init(mandant, false);
                umbListeKostentraegerFilter.Init(mandant, true);
                // A one-element array holds that element type's default value.
                umbListeKontoFilter.Init(mandant, wirtschaftsjahr, new KontenTypen[1]);

                // Kopf- und Fußzeilen der Abschluss-Auswertungen; Eintrag 0 steht für die Kopf-/Fußzeile der Auswertung selbst
                var headers = dataAdapter.LoadHeaders(new[] { ReportTypes.Bilanz });
                // The same headers dictionary fills four lists, and the footers fill four others.
                // FillHeaderFooterList builds new entry objects for each list, so the lists share
                // no items.
                var footers = dataAdapter.LoadFooters(new[] { ReportTypes.Bilanz });
                foreach (var list in new[] { headerBilList, headerGuvList, eigenkapitalHeaderList, fremdkapitalHeaderList })
                    FillHeaderFooterList(list, headers);
                foreach (var list in new[] { footerBilList, footerGuvList, eigenkapitalFooterList, fremdkapitalFooterList })
                    FillHeaderFooterList(list, footers);

                // Both are reset before the null check. Without a mandant or year, the combo boxes
                // get an empty list and are disabled, and the culture lookup stays null.
                gliederungen.Clear();
                culturesGliederungenByNr = null;
                if (mandant != null && wirtschaftsjahr != null)
                {
                    gliederungen.AddRange(
                        dataAdapter
                            .LoadGliederungListMandant(mandant.Id, true, new[] { Gliederungstyp.Bilanz })
                            .Values);
                    // Ordinal comparison is case-sensitive and goes by character code, so "Z..."
                    // sorts before "a...".
                    gliederungen.Sort((x, y) => (string.CompareOrdinal(x.Bezeichnung, y.Bezeichnung)));

                    if (gliederungen.Count > 0)
                    {
                        // nur Gliederungen mit Übersetzungen, nach Nummer (bei gleicher Nummer gilt die erste)
                        culturesGliederungenByNr = baseReportControl.LoadLanguageCulturesGliederungen(dataAdapter, gliederungen)
                            .Where(x => (x.Value.Count > 0))
                            .GroupBy(x => x.Key.Nummer, x => x.Value)
                            .ToDictionary(x => x.Key, x => x.First());
                    }
                }

                // Jedes Gliederungs-Kombinationsfeld bekommt seine eigene Liste (siehe Konstruktor).
                foreach (var cb in new[] { gliedListeGliederungIdCb, anlSpiegelListeGliederungIdCb, ueberGliederungIdCb })
                {
                    // A copy per box is needed because boxes bound to the same list object in one
                    // BindingContext share a CurrencyManager. Choosing in one box would then move
                    // the others. The boxes are disabled when there is nothing to choose.
                    cb.Enabled = gliederungen.Count > 0;
                    cb.DataSource = new List<GliederungBase>(gliederungen);
                }
                // Konsolidierte Auswertung nur beim Hauptbetrieb
                gliedListeKonsolidiertChk.Enabled = anlSpiegelListeKonsolidiertChk.Enabled = mandant?.IsHauptbetrieb ?? true;
            }
        }

        /// <summary>
        /// Refills a header/footer list with a 0 entry with empty text plus one entry per
        /// dictionary pair. An empty dictionary leaves only the 0 entry. Where the 0 entry ends up
        /// after Sort depends on DisplayableHeaderFooter's ordering.
        /// </summary>
        private static void FillHeaderFooterList(BindingListView<DisplayableHeaderFooter> list, Dictionary<long, string> entries)
        {
            // Suppresses a ListChanged event for each Clear/Add/Sort step. ResetBindings
            // afterwards refreshes the bound controls once with the final content.
            list.RaiseListChangedEvents = false;
            list.Clear();
            list.Add(new DisplayableHeaderFooter(0, string.Empty));
            foreach (var entry in entries)
                list.Add(new DisplayableHeaderFooter(entry.Key, entry.Value));
            list.Sort();
            list.RaiseListChangedEvents = true;
            list.ResetBindings();
        }

        #endregion

        #region DataBindings

        /// <summary>
        /// Bindet die Einstellungsliste der gewählten Unterart an ihre BindingSource und zeigt ihre Seite. Die übrigen
        /// BindingSources werden auf ihren Typ zurückgesetzt, damit keine Einstellungen einer früheren Auswertung gebunden bleiben.
        /// </summary>
        private void SetBindings()
        {
            // The properties are read once, so every branch works on the same pair of objects.
            var report = Report;
            var sets = ReportSettings;

            // A BindingSource given a Type keeps that type's property list without any data.
            // Controls on the pages of other subtypes therefore keep working bindings but show no
            // settings.
            ktoListeBindingSource.DataSource = typeof(ReportSettingsBilanz.KtoListe);
            umbListeBindingSource.DataSource = typeof(ReportSettingsBilanz.UmbListe);
            hueListeBindingSource.DataSource = typeof(ReportSettingsBilanz.HueListe);
            gliedListeBindingSource.DataSource = typeof(ReportSettingsBilanz.GliederungListe);
            anlSpiegelListeBindingSource.DataSource = typeof(ReportSettingsBilanz.GliederungListe);
            stGewListeBindingSource.DataSource = typeof(ReportSettingsBilanz.StGewListe);
            ueberListeBindingSource.DataSource = typeof(ReportSettingsBilanz.GliederungListe);
            ergebnisverwBindingSource.DataSource = typeof(ReportSettingsBilanz.ErgebnisverwendungListe);
            kapitalkontenBindingSource.DataSource = typeof(ReportSettingsBilanz.KapitalkontenListe);

            // These lists hold only entries for the current subtype. They are emptied here and
            // refilled below only in their own case.
            umbListeSortColumnCb.DataSource = new List<ReportColumnType>();
            ktoListeKontenfunktionen.Clear();
            hueListeKontenfunktionen.Clear();
            gliedListeLeerzeilen.Clear();

            // Falling back to None when either object is null keeps the cases below from
            // dereferencing sets. Only the default branch, with the empty page, runs then.
            var type = (sets == null || report == null) ? ReportBilanzTypes.None : report.BilanzType;
            switch (type)
            {
                case ReportBilanzTypes.Kontenliste:
                    ktoListeBindingSource.DataSource = sets.ListeKto;
                    ansichtTabControl.SelectedTab = ktoListePage;
                    // OfType keeps only the Kontenfunktionen values of the default settable
                    // functions. Each is wrapped together with ListeKto, so choices made there act
                    // on that list.
                    ktoListeKontenfunktionen.AddRange(
                        Sachkonto.DefaultSettableStammFunktionen().OfType<Kontenfunktionen>()
                            .Select(x => new SelectableKontenfunktion(sets.ListeKto, x)));
                    // Kontenklassen nur bei Sachkonten (siehe ktoListeCbs_SelectionChangeCommitted)
                    ktoListeKontenklassePanel.Enabled = sets.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten;
                    break;
                case ReportBilanzTypes.Umbuchungsliste:
                    // guess: the columns the transfer list's sort (ReportDataManager.BilanzUmb) can sort by
                    umbListeSortColumnCb.DataSource = new List<ReportColumnType> { ReportColumnType.Umbuchungsnummer, ReportColumnType.Belegdatum, ReportColumnType.Belegnummer, ReportColumnType.KontoNr, ReportColumnType.GKontoNr, ReportColumnType.Betrag, ReportColumnType.Erfassungstext };
                    umbListeBindingSource.DataSource = sets.ListeUmb;
                    ansichtTabControl.SelectedTab = umbListePage;
                    break;
                case ReportBilanzTypes.Hauptabschlussuebersicht:
                    hueListeBindingSource.DataSource = sets.ListeHue;
                    ansichtTabControl.SelectedTab = hueListePage;
                    hueListeKontenfunktionen.AddRange(
                        Sachkonto.DefaultSettableStammFunktionen().OfType<Kontenfunktionen>()
                            .Select(x => new SelectableKontenfunktion(sets.ListeHue, x)));
                    break;
                case ReportBilanzTypes.Gliederung:
                    gliedListeBindingSource.DataSource = sets.ListeGlied;
                    ansichtTabControl.SelectedTab = gliedListePage;
                    break;
                case ReportBilanzTypes.Anlagespiegel:
                    anlSpiegelListeBindingSource.DataSource = sets.ListeAnlSpiegel;
                    ansichtTabControl.SelectedTab = anlSpiegelListePage;
                    break;
                case ReportBilanzTypes.SteuerlicheGewinnermittlung:
                    stGewListeBindingSource.DataSource = sets.ListeStGew;
                    ansichtTabControl.SelectedTab = stGewListePage;
                    break;
                // Both Überleitung subtypes share one settings list and one page.
                case ReportBilanzTypes.Ueberleitungsbilanz:
                case ReportBilanzTypes.Ueberleitungsrechnung:
                    ueberListeBindingSource.DataSource = sets.ListeUeberleitung;
                    ansichtTabControl.SelectedTab = ueberListePage;
                    break;
                case ReportBilanzTypes.Ergebnisverwendung:
                    ergebnisverwBindingSource.DataSource = sets.ListeErgebnisverwendung;
                    ansichtTabControl.SelectedTab = ergebnisverwTabPage;
                    break;
                case ReportBilanzTypes.Kapitalkontenentwicklung:
                    kapitalkontenBindingSource.DataSource = sets.ListeKapitalkonten;
                    ansichtTabControl.SelectedTab = kapitalkontenTabPage;
                    break;
                default:
                    ansichtTabControl.SelectedTab = emptyPage;
                    break;
            }

            // Sorting happens after the switch, so it covers whichever list was filled. The lists
            // cleared above stay empty. The comparison ignores case, so "abc" and "ABD" sort as
            // "ABC" against "ABD".
            ktoListeKontenfunktionen.Sort((x, y) => (String.Compare(x.Bezeichnung, y.Bezeichnung, StringComparison.OrdinalIgnoreCase)));
            hueListeKontenfunktionen.Sort((x, y) => (String.Compare(x.Bezeichnung, y.Bezeichnung, StringComparison.OrdinalIgnoreCase)));
        }

        #endregion

        #region event-handler

        /// <summary>
        /// Die Gliederung der Auswertung bestimmt die angebotenen Sprachen (Bilanz / GuV, Anlagespiegel, Überleitung);
        /// andere Unterarten lassen das Ereignis unbehandelt.
        /// </summary>
        private void baseReportControl_GetDisplayableCultures(object sender, DisplayableCulturesEventArgs e)
        {
            // For subtypes without a Gliederung list, e.Handled stays false.
            var liste = GetGliederungListe();
            if (liste == null) return;
            // A Gliederung number of 0, a null lookup or a missing number adds no cultures. The
            // event is still marked handled, so the base control gets an empty list for these
            // subtypes.
            if (culturesGliederungenByNr != null
                && liste.GliederungNr != 0
                && culturesGliederungenByNr.TryGetValue(liste.GliederungNr, out List<DisplayableCulture> list))
            {
                e.Cultures.AddRange(list);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The subtype is taken from the settings' TypeBilanz. With null settings the switch sees a
        /// null value, matches no case and returns null.
        /// </summary>
        private ReportSettingsBilanz.GliederungListe GetGliederungListe()
        {
            var reportSettings = ReportSettings;
            switch (reportSettings?.TypeBilanz)
            {
                case ReportBilanzTypes.Gliederung: return reportSettings.ListeGlied;
                case ReportBilanzTypes.Anlagespiegel: return reportSettings.ListeAnlSpiegel;
                case ReportBilanzTypes.Ueberleitungsbilanz:
                case ReportBilanzTypes.Ueberleitungsrechnung: return reportSettings.ListeUeberleitung;
                default: return null;
            }
        }

        private void ListeGlied_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Eine andere Gliederung kann andere Zusätze (Sprachen) haben.
            if (e.PropertyName == "GliederungNr") baseReportControl.CheckZusatz();
        }

        /// <summary>
        /// Reacts the same way as ListeGlied_PropertyChanged, here for the Anlagespiegel list.
        /// </summary>
        private void ListeAnlSpiegel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GliederungNr") baseReportControl.CheckZusatz();
        }

        /// <summary>
        /// Reacts the same way for the list shared by both Überleitung subtypes.
        /// </summary>
        private void ListeUeberleitung_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GliederungNr") baseReportControl.CheckZusatz();
        }

        /// <summary>
        /// Only an empty or null string headed for an int or long property is changed. Every other
        /// value passes through to the binding's normal conversion.
        /// </summary>
        private void nummernBinding_Parse(object sender, ConvertEventArgs e)
        {
            // kann beim aufrufen vom Designer vorkommen
            if (ReportSettings == null) return;

            // ein leeres Nummernfeld wird als 0 (offen) zurückgeschrieben
            if (e.Value is string val && string.IsNullOrEmpty(val)
                && (e.DesiredType == typeof(int) || e.DesiredType == typeof(long)))
            {
                e.Value = 0;
            }
        }

        /// <summary>
        /// Mirrors the Hauptabschlussübersicht formatter with pattern matching, against ListeKto.
        /// </summary>
        private void bindingKontenklasseKtoListe_Format(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null) return;
            if (!(sender is Binding binding)) return;
            if (!(binding.Control.Tag is Kontenklassen kontenklasse)) return;
            e.Value = reportSettings.ListeKto.ContaisKontenklasse(kontenklasse);
        }

        /// <summary>
        /// Mirrors the Hauptabschlussübersicht parser. A non-bool value, missing settings or a
        /// foreign Tag leave ListeKto and e.Value unchanged.
        /// </summary>
        private void bindingKontenklasseKtoListe_Parse(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null) return;
            if (!(sender is Binding binding)) return;
            if (!(binding.Control.Tag is Kontenklassen kontenklasse)) return;
            if (!(e.Value is bool val)) return;
            // wie bei der Hauptabschlussübersicht: die ganze Auswahl geht an die Bindung zurück
            reportSettings.ListeKto.SetKontenklasse(kontenklasse, val);
            e.Value = reportSettings.ListeKto.Kontenklassen;
        }

        #endregion event-handler

        #region ComboBox Event-Handling

        /// <summary>
        /// Der Fokuswechsel schreibt die gewählte Auswahl sofort über die Bindung in die Einstellungen.
        /// </summary>
        private void ktoListeCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Focus moves away first and then back, so the combo box is validated, its binding
            // writes the value, and the user's focus stays on the box.
            ktoListeKontoVonTxt.Focus();
            ((Control)sender).Focus();

            // die Kontenklassen gibt es nur bei Sachkonten
            var sets = ReportSettings;
            // Only on the Kontenliste subtype is ListeKto bound. The panel is enabled exactly when
            // the account type is Sachkonten, the same rule SetBindings applies.
            if (sets != null && sets.TypeBilanz == ReportBilanzTypes.Kontenliste)
            {
                ktoListeKontenklassePanel.Enabled = sets.ListeKto.Kontentyp == ReportKontenTypenExtended.Sachkonten;
            }
        }

        /// <summary>
        /// Uses the same focus round trip as the Kontenliste boxes, via the number field of the
        /// transfer-list page.
        /// </summary>
        private void umbListeCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            umbListeNummerVonTxt.Focus();
            ((Control)sender).Focus();
        }

        /// <summary>
        /// Uses the same focus round trip, via the account field of the Hauptabschlussübersicht
        /// page.
        /// </summary>
        private void hueListeCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            hueListeKontoVonTxt.Focus();
            ((Control)sender).Focus();
        }

        /// <summary>
        /// Uses the same focus round trip, via a checkbox on the Gliederung page.
        /// </summary>
        private void gliedListeCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            gliedListeMitKontonummerChk.Focus();
            ((Control)sender).Focus();
        }

        /// <summary>
        /// Uses the same focus round trip, via a checkbox on the Anlagespiegel page.
        /// </summary>
        private void anlSpiegelListeCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            anlSpiegelListeMitKontonummerChk.Focus();
            ((Control)sender).Focus();
        }

        #endregion

        /// <summary>
        /// On disposing, the bindings are cleared first. Then the Gliederungen and the settings and
        /// report references are dropped, and then the designer components are disposed.
        /// base.Dispose runs in both the disposing and the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveBindings();
                this.gliederungen.Clear();
                this.Report = null;
                this.ReportSettings = null;
                this.DokNameInvokeCheckShowDialog = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
