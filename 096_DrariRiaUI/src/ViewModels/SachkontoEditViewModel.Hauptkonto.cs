/*
 * For a new account created beneath a parent account, copies the parent's settings into this edit
 * view model on a background task. It also resolves archive data and sets disconnected property
 * values under a guard flag. While the parent is loaded, IsBusy is true, and the finally block
 * clears it again. Errors are traced and then shown in a message box. While
 * SetArchivePropertyValue runs, the shared _isSettingArchiveValue flag turns
 * SetCustomPropertyValue into a no-op.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Vallalia;
using Vallalia.Rechnungswesen;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data.Ui;
using Vallalia.Data.Search;
using Vallalia.Linq;
using System.Diagnostics;
using System.Collections.Generic;
using DrariRia.UI.Models;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Common.Ui;
using Vallalia.Data;
using System.Windows;
using Vallalia.Interfaces;
using Vallalia.Applications;
using Vallalia.AuthLib;
using Vallalia.AuthLib.Extensions;
using DrariRia.UI.Extensions;


namespace DrariRia.UI.ViewModels
{
	internal partial class SachkontoEditViewModel : DialogEditViewModelBase
	{

		/// <summary>
		/// Returns at once unless the account is new and UnterkontoVon has an Id above zero. A null
		/// UnterkontoVon makes the lifted comparison false, so the method returns.
		/// </summary>
		void ApplyHauptkontoSettings()
		{
			if (!IsNew || !(UnterkontoVon?.Id > 0)) return;

			// The work runs on the thread pool and the task is not returned. Callers therefore
			// return before any property is set and cannot await completion.
			Task.Run(() =>
			{
				try
				{
					IsBusy = true;

					using (var repository = ResolveRepository<IKontoRepository>())
					{
						var hkonto = repository.GetSachkonto(UnterkontoVon.Id);

						// An unknown parent id ends the task silently, but the finally block still
						// resets IsBusy.
						if (hkonto == null) return;

						// HK Einstellungen mit dem Unterkonto zusammenführen
						IsOposAnzeige = hkonto.AnzeigeOpos;
						IsWorkflow = hkonto.BelegOnline;
						UseMengen = hkonto.Menge;
						// Each lookup list is filtered to entries whose Key equals the parent's
						// value. InsertItem is applied to that result with the list's first entry,
						// and FirstOrDefault picks the selection. The same pattern repeats for
						// every keyed list below.
						SelectedFachbereich = Fachbereiche
							.Where(x => x.Key == hkonto.Fachbereich).InsertItem(
								Fachbereiche.FirstOrDefault())
							.FirstOrDefault();

						SelectedKontenart = Kontenarten
							.Where(x => x.Key == hkonto.Kontenart).InsertItem(
								Kontenarten.FirstOrDefault())
							.FirstOrDefault();

						InitializeCheckFunktionen(hkonto);

						SelectedKontenfunktion = Kontenfunktionen
							.Where(x => x.Key == hkonto.Funktion).InsertItem(
								Kontenfunktionen
								.FirstOrDefault())
							.FirstOrDefault();

						SelectedKontenklasse = Kontenklassen
							.Where(x => x.Key == hkonto.Kontenklasse).InsertItem(
								Kontenklassen
								.FirstOrDefault())
							.FirstOrDefault();

						SelectedGegenstandswertBilanz = GegenstandswerteBilanz
							.Where(x => x.Key == hkonto.GegenstandswerteBilanz).InsertItem(
								GegenstandswerteBilanz
								.FirstOrDefault())
							.FirstOrDefault();

						SelectedGegenstandswert43 = Gegenstandswerte43
							.Where(x => x.Key == hkonto.Gegenstandswerte43).InsertItem(
								Gegenstandswerte43
								.FirstOrDefault())
							.FirstOrDefault();

						SelectedKapKontenEntwicklungsart = KapKontenEntwicklungsarten
							.Where(x => x.Key == hkonto.KKEEntwZuord).InsertItem(
								KapKontenEntwicklungsarten.FirstOrDefault())
							.FirstOrDefault();

						// Plain text and flag values come from the parent's CurrentDaten and are
						// assigned unchanged.
						ErweiterteBezeichnung = hkonto.CurrentDaten.KontobezeichnungErweitert;

						BezeichnungFibu = hkonto.CurrentDaten.BezeichnungFibu;
						BezeichnungAbschluss = hkonto.CurrentDaten.BezeichnungJAB;
						FremdbezeichnungFibu = hkonto.CurrentDaten.BezeichnungFremd;
						FremdbezeichnungAbschluss = hkonto.CurrentDaten.BezeichnungFremdJAB;
						Selektion = hkonto.CurrentDaten.Selektion;
						IsFibuJahreswechsel = hkonto.CurrentDaten.Jahreswechsel;
						IsAbstimmen = hkonto.CurrentDaten.Abstimmen;
						IgnoreUstVa = hkonto.CurrentDaten.KeineUstVaZuordnung;
						SelectedKontenzuordnung = Kontenzuordnungen
							.Where(x => x.Key == hkonto.CurrentDaten.BilanzGuv).InsertItem(
								Kontenzuordnungen
								.FirstOrDefault())
							.FirstOrDefault();

                        SelectedKontenzuordnung43 = Kontenzuordnungen43
							.Where(x => x.Key == hkonto.CurrentDaten.BilanzGuv43).InsertItem(
								Kontenzuordnungen43
								.FirstOrDefault())
							.FirstOrDefault();

						// Referenced records are resolved by the parent's ids through the
						// autocomplete providers, each called with true as the second argument.
						Steuerschluessel = SteuerschluesselAutoCompleteProvider.SearchById(hkonto.CurrentDaten.SteuerschluesselId, true);
						KontoEb = KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.EbKontoId, true);
						KontoKonsolidierung =
							KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.KonsoKontoId, true);
						KontoVerdichtung =
							KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.VerdichtungskontoId, true);
						KontoAutoUmbuchung =
							KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.KontoAutoUmbId, true);
						KontoLaufendeAfA =
							KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.KontoLfdAfAId, true);
						KontoSonderAfa =
							KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.KontoSonderAfAId, true);
						KontoFoerdermittel =
							KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.KontoFoerdermittelId, true);
						KontoInterim =
							KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.InterimskontoId, true);
						KontoInterimDebitor =
							KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.InterimskontoDebitorId, true);
						KontoInterimKreditor =
							KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.InterimskontoKreditorId, true);
						Kostenstelle = KostenstellenAutoCompleteProvider.SearchById(hkonto.CurrentDaten.SolmerexId, true);
						Kostentraeger = KostentraegerAutoCompleteProvider.SearchById(hkonto.CurrentDaten.KtrId, true);
						// Selects the text block with the parent's TextbausteinId, falling back to
						// the first entry. The result is null only when the list is empty.
						SelectedTextbaustein =
							this.Textbausteine.FirstOrDefault(x => x.Id == hkonto.CurrentDaten.TextbausteinId) ??
							this.Textbausteine.FirstOrDefault();
						// Upper-cases the parent's ISO code before matching. A null code stays
						// null through the null-conditional call and can only match a currency
						// whose code is also null; otherwise the first currency is used.
						SelectedWaehrung =
							this.Waehrungen.FirstOrDefault(x => x.IsoAlphaCode == hkonto.CurrentDaten.WaehrungIsoAlpha?.ToUpper()) ?? this.Waehrungen.FirstOrDefault();
						KontoUmbuchung = KontoAutoCompleteProvider.SearchById(hkonto.CurrentDaten.UmbKontoId, true);
						SelectedUmbuchungsFunktion = Umbuchungsfunktionen
							.Where(x => x.Key == hkonto.CurrentDaten.UmbKontoTyp).InsertItem(
								Umbuchungsfunktionen
								.FirstOrDefault())
							.FirstOrDefault();
						SelectedVerdichtung = Verdichtungen
							.Where(x => x.Key == hkonto.CurrentDaten.Verdichtung).InsertItem(
								Verdichtungen
								.FirstOrDefault())
							.FirstOrDefault();
						UmbuchungProzent = hkonto.CurrentDaten.UmbKontoProzent;

						// Positions are ordered by DavonNr before cleanup and assignment. For
						// example, numbers 3, 1, 2 are processed as 1, 2, 3.
						var davonPositionen = hkonto.CurrentDaten.DavonPositionen.OrderBy(x => x.DavonNr).ToList();
						CleanupDavonPosition(davonPositionen);
						DavonPositionen = davonPositionen;

						// Once all values are copied, the three disconnected-property flag sets
						// are reset to None.
						this.SachkontoProperties = DisconnectedSachkontoProperties.None;
						this.SachkontodatenProperties = DisconnectedSachkontodatenProperties.None;
						this.SachkontodatenExProperties = DisconnectedSachkontodatenExProperties.None;
					}
				}
				catch (Exception ex)
				{
					// Logs the formatted exception, prefixed with the method name, before showing
					// it to the user.
					Trace.TraceError("SachkontoEditViewModel.ApplyHauptkontoSettings: " + ex.Formatted());
					ShowMessageBox(ex);
				}
				finally
				{
					IsBusy = false;
				}
			});
		}

        /// <summary>
        /// Returns null when there is no archive account. Otherwise it looks up archive data valid
        /// at CurrentDaten.GueltigAb, or at DateTime.MinValue when there is no current data.
        /// </summary>
        Sachkontodaten GetArchiveCurrentDaten()
        {
            if (ArchivKonto == null) return null;

            if (CurrentDaten != null)
            {
                return ArchivKonto.FindDaten(CurrentDaten.GueltigAb);
            }

            return ArchivKonto.FindDaten(DateTime.MinValue);
        }

        /// <summary>
        /// Sets the guard flag around SetPropertyValue with true. The finally block clears the flag
        /// even if the call throws, so SetCustomPropertyValue calls made during it are ignored.
        /// </summary>
        void SetArchivePropertyValue(SachkontoDisconnectedProperties property)
        {
            try
            {
                _isSettingArchiveValue = true;
                SetPropertyValue(property, true);
            }
            finally
            {
                _isSettingArchiveValue = false;
            }
        }

        /// <summary>
        /// Does nothing while an archive value is being set; otherwise applies the property with
        /// false.
        /// </summary>
        void SetCustomPropertyValue(SachkontoDisconnectedProperties property)
        {
            if (_isSettingArchiveValue) return;
            SetPropertyValue(property, false);
        }
	}
}
