/*
 * Copies the selected account data record (CurrentDaten) into the dialog's bindable properties, or
 * resets those properties to empty or default values when no record is selected. Linked accounts,
 * cost centres and tax keys are looked up by id through the auto-complete providers. Selection
 * lists pick the entry that matches the stored key or id, and fall back to a first list entry when
 * none matches. _isInitializingValues is set for the whole copy and cleared afterwards, then one
 * notification refreshes every binding.
 */
using System;
using System.Diagnostics;
using System.Linq;

using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.ViewModels
{
    internal partial class SachkontoEditViewModel : DialogEditViewModelBase
    {
        private void CurrentChanged()
        {
            try
            {
                // Set before any property is assigned; the finally block clears it again even when
                // an assignment throws.
                _isInitializingValues = true;

                if (CurrentDaten != null)
                {
                    ErweiterteBezeichnung = CurrentDaten.KontobezeichnungErweitert;
                    BezeichnungFibu = CurrentDaten.BezeichnungFibu;
                    BezeichnungAbschluss = CurrentDaten.BezeichnungJAB;
                    FremdbezeichnungFibu = CurrentDaten.BezeichnungFremd;
                    FremdbezeichnungAbschluss = CurrentDaten.BezeichnungFremdJAB;
                    Selektion = CurrentDaten.Selektion;
                    IsFibuJahreswechsel = CurrentDaten.Jahreswechsel;
                    IsAbstimmen = CurrentDaten.Abstimmen;
                    IgnoreUstVa = CurrentDaten.KeineUstVaZuordnung;
                    // Filters the list to the entries whose Key equals the stored BilanzGuv,
                    // passes that through InsertItem together with the list's first entry, and
                    // takes the first item of the result; the same pattern is used for the other
                    // keyed lists below.
                    SelectedKontenzuordnung = Kontenzuordnungen.Where(x => x.Key == CurrentDaten.BilanzGuv)
                        .InsertItem(Kontenzuordnungen.FirstOrDefault()).FirstOrDefault();
                    SelectedKontenzuordnung43 = Kontenzuordnungen43.Where(x => x.Key == CurrentDaten.BilanzGuv43)
                        .InsertItem(Kontenzuordnungen43.FirstOrDefault()).FirstOrDefault();
                    Steuerschluessel = SteuerschluesselAutoCompleteProvider.SearchById(CurrentDaten.SteuerschluesselId, true);

                    UnterkontoVon = KontoAutoCompleteProvider.SearchById(CurrentDaten.HauptKontoId, true);
                    KontoEb = KontoAutoCompleteProvider.SearchById(CurrentDaten.EbKontoId, true);
                    KontoKonsolidierung = KontoAutoCompleteProvider.SearchById(CurrentDaten.KonsoKontoId, true);
                    // The compression account is only looked up while IsVerdichtbar is true;
                    // otherwise it becomes null whatever VerdichtungskontoId holds.
                    KontoVerdichtung = IsVerdichtbar ? KontoAutoCompleteProvider.SearchById(CurrentDaten.VerdichtungskontoId, true) : null;
                    KontoAutoUmbuchung = KontoAutoCompleteProvider.SearchById(CurrentDaten.KontoAutoUmbId, true);
                    KontoLaufendeAfA = KontoAutoCompleteProvider.SearchById(CurrentDaten.KontoLfdAfAId, true);
                    KontoSonderAfa = KontoAutoCompleteProvider.SearchById(CurrentDaten.KontoSonderAfAId, true);
                    KontoFoerdermittel = KontoAutoCompleteProvider.SearchById(CurrentDaten.KontoFoerdermittelId, true);
                    KontoInterim = KontoAutoCompleteProvider.SearchById(CurrentDaten.InterimskontoId, true);
                    KontoInterimDebitor = KontoAutoCompleteProvider.SearchById(CurrentDaten.InterimskontoDebitorId, true);
                    KontoInterimKreditor = KontoAutoCompleteProvider.SearchById(CurrentDaten.InterimskontoKreditorId, true);
                    Kostenstelle = KostenstellenAutoCompleteProvider.SearchById(CurrentDaten.SolmerexId, true);
                    Kostentraeger = KostentraegerAutoCompleteProvider.SearchById(CurrentDaten.KtrId, true);

                    // When no template has the stored TextbausteinId, the first template is
                    // chosen; the result is null only if the list is empty.
                    SelectedTextbaustein = Textbausteine.FirstOrDefault(x => x.Id == CurrentDaten.TextbausteinId) ?? Textbausteine.FirstOrDefault();
                    // The stored code is upper-cased before comparing, so a stored "eur" matches
                    // an entry with "EUR". A null code stays null through ?. and falls back to the
                    // first currency unless some entry's code is also null.
                    SelectedWaehrung = Waehrungen.FirstOrDefault(x => x.IsoAlphaCode == CurrentDaten.WaehrungIsoAlpha?.ToUpper()) ?? Waehrungen.FirstOrDefault();
                    SelectedVerdichtung = Verdichtungen.Where(x => x.Key == CurrentDaten.Verdichtung)
                        .InsertItem(Verdichtungen.FirstOrDefault()).FirstOrDefault();
                    SelectedSteuerbereich = Steuerbereiche.Where(x => x.Key == CurrentDaten.Steuerbereich)
                        .InsertItem(Steuerbereiche.FirstOrDefault()).FirstOrDefault();
                    KontoUmbuchung = KontoAutoCompleteProvider.SearchById(CurrentDaten.UmbKontoId, true);
                    SelectedUmbuchungsFunktion = Umbuchungsfunktionen.Where(x => x.Key == CurrentDaten.UmbKontoTyp)
                        .InsertItem(Umbuchungsfunktionen.FirstOrDefault()).FirstOrDefault();
                    UmbuchungProzent = CurrentDaten.UmbKontoProzent;

                    // ToList makes a new list sorted by DavonNr, so the property receives the
                    // entries in number order after CleanupDavonPosition has processed that list.
                    var davonPositionen = CurrentDaten.DavonPositionen.OrderBy(x => x.DavonNr).ToList();
                    CleanupDavonPosition(davonPositionen);
                    DavonPositionen = davonPositionen;

                    SachkontodatenProperties = CurrentDaten.DisconnectedProperties;
                    SachkontodatenExProperties = (DisconnectedSachkontodatenExProperties)CurrentDaten.DisconnectedPropertiesEx;
                }
                else
                {
                    // With no record, texts and links become null, flags false and numbers 0, and
                    // each selection list shows its first entry.
                    ErweiterteBezeichnung = null;
                    BezeichnungFibu = null;
                    BezeichnungAbschluss = null;
                    FremdbezeichnungFibu = null;
                    FremdbezeichnungAbschluss = null;
                    IsFibuJahreswechsel = false;
                    IsAbstimmen = false;
                    IgnoreUstVa = false;
                    SelectedKontenzuordnung = Kontenzuordnungen.FirstOrDefault();
                    SelectedKontenzuordnung43 = Kontenzuordnungen43.FirstOrDefault();
                    SelectedSteuerbereich = Steuerbereiche.FirstOrDefault();

                    SelectedTextbaustein = Textbausteine.FirstOrDefault();
                    SelectedWaehrung = Waehrungen.FirstOrDefault();

                    UnterkontoVon = null;
                    KontoEb = null;
                    KontoKonsolidierung = null;
                    KontoVerdichtung = null;
                    KontoAutoUmbuchung = null;
                    KontoLaufendeAfA = null;
                    KontoSonderAfa = null;
                    KontoFoerdermittel = null;
                    KontoInterim = null;
                    KontoInterimDebitor = null;
                    KontoInterimKreditor = null;
                    Kostenstelle = null;
                    Kostentraeger = null;
                    KontoUmbuchung = null;
                    SelectedUmbuchungsFunktion = Umbuchungsfunktionen.FirstOrDefault();
                    UmbuchungProzent = 0;
                    // 0 is used as the "no flags" value for both property sets.
                    SachkontodatenProperties = 0;
                    SachkontodatenExProperties = 0;
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the trace log and not rethrown, so properties
                // assigned before the failing line keep their new values.
                Trace.TraceError("SachkontoEditViewModel.CurrentChanged: " + ex.Formatted());
            }
            finally
            {
                _isInitializingValues = false;
                // A null property name tells bound views that all properties changed. This runs
                // after the flag is cleared, so one refresh covers every assignment above, even
                // after an error.
                OnPropertyChanged(null);
            }
        }
    }
}
