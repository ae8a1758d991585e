/*
 * Holds the bindable edit state of an account dialog and writes it back to the loaded record. Each
 * setter first checks whether the value really changed; if not, it does nothing. The properties up
 * to UmbuchungProzent also call SetCustomPropertyValue with their SachkontoDisconnectedProperties
 * member before raising OnPropertyChanged. The properties from SelectedAddableDavonPosition onward
 * only raise change notifications, sometimes for dependent properties as well. CurrentChanging
 * copies the edited values into CurrentDaten, turning selected search results into ids and
 * reconciling the DavonPositionen list, and then hands over the SachkontodatenProperties and
 * SachkontodatenExProperties values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Vallalia.AuthLib;
using Vallalia.BusinessObjects.AuthServices;
using Vallalia.BusinessObjects.Services;
using Vallalia.Common.Formats;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.UI.DialogModels;
using Vallalia.Common.UI.ViewModels;
using Vallalia.Data;
using Vallalia.Data.Stammdaten;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;

using System.Diagnostics;


namespace DrariRia.UI.ViewModels
{
	internal partial class SachkontoEditViewModel : DialogEditViewModelBase
	{
		/// <summary>
		/// Only the Key is compared, so assigning a pair with the same key but a different display
		/// text is ignored and the stored pair keeps its old text.
		/// </summary>
		public KeyValuePair<Steuerbereiche, string> SelectedSteuerbereich
		{
			get
			{
				return _selectedSteuerbereich;
			}
			set
			{
				if (_selectedSteuerbereich.Key != value.Key)
				{
					_selectedSteuerbereich = value;
					// SetCustomPropertyValue runs before the change notification, so any handler
					// reacting to PropertyChanged already sees the Steuerbereich entry recorded.
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Steuerbereich);
					OnPropertyChanged(nameof(SelectedSteuerbereich));
				}
			}
		}
		/// <summary>
		/// The != here works on an interface type, so it compares references: a new search result
		/// object with the same Id still counts as a change and is recorded.
		/// </summary>
		public ISearchResult? Steuerschluessel
		{
			get
			{
				return _steuerschluessel;
			}
			set
			{
				if (_steuerschluessel != value)
				{
					_steuerschluessel = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Steuerschluessel);
					OnPropertyChanged(nameof(Steuerschluessel));
					// SelectedKontenfunktion is also raised, so bindings on it are re-read
					// whenever the tax key changes.
					OnPropertyChanged(nameof(SelectedKontenfunktion));
				}
			}
		}
		/// <summary>
		/// String != compares by value, so setting the same text again, even from a different
		/// string instance, records nothing.
		/// </summary>
		public string ErweiterteBezeichnung
		{
			get
			{
				return _erweiterteBezeichnung;
			}
			set
			{
				if (_erweiterteBezeichnung != value)
				{
					_erweiterteBezeichnung = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.BezeichnungErweitert);
					OnPropertyChanged(nameof(ErweiterteBezeichnung));
				}
			}
		}
		public string BezeichnungFibu
		{
			get
			{
				return _bezeichnungFibu;
			}
			set
			{
				if (_bezeichnungFibu != value)
				{
					_bezeichnungFibu = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.BezeichnungFibu);
					OnPropertyChanged(nameof(BezeichnungFibu));
				}
			}
		}
		public string BezeichnungAbschluss
		{
			get
			{
				return _bezeichnungAbschluss;
			}
			set
			{
				if (_bezeichnungAbschluss != value)
				{
					_bezeichnungAbschluss = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.BezeichnungAbschluss);
					OnPropertyChanged(nameof(BezeichnungAbschluss));
				}
			}
		}
		public string FremdbezeichnungFibu
		{
			get
			{
				return _fremdbezeichnungFibu;
			}
			set
			{
				if (_fremdbezeichnungFibu != value)
				{
					_fremdbezeichnungFibu = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.BezeichnungFremdFibu);
					OnPropertyChanged(nameof(FremdbezeichnungFibu));
				}
			}
		}
		public string FremdbezeichnungAbschluss
		{
			get
			{
				return _fremdbezeichnungAbschluss;
			}
			set
			{
				if (_fremdbezeichnungAbschluss != value)
				{
					_fremdbezeichnungAbschluss = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.BezeichnungFremdAbschluss);
					OnPropertyChanged(nameof(FremdbezeichnungAbschluss));
				}
			}
		}
		public string Bemerkungen
		{
			get
			{
				return _bemerkungen;
			}
			set
			{
				if (_bemerkungen != value)
				{
					_bemerkungen = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Information);
					OnPropertyChanged(nameof(Bemerkungen));
				}
			}
		}
		public string Selektion
		{
			get
			{
				return _selektion;
			}
			set
			{
				if (_selektion != value)
				{
					_selektion = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Selektion);
					OnPropertyChanged(nameof(Selektion));
				}
			}
		}
		/// <summary>
		/// The comparison is lifted over nullable DateTime: null against null counts as equal, and
		/// null against any date counts as a change.
		/// </summary>
		public DateTime? ValidFrom
		{
			get
			{
				return _validFrom;
			}
			set
			{
				if (_validFrom != value)
				{
					_validFrom = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.DatumVon);
					OnPropertyChanged(nameof(ValidFrom));
					// Both date properties are raised, so bindings on either end of the validity
					// range are re-read when one end changes.
					OnPropertyChanged(nameof(ValidTo));
				}
			}
		}
		public DateTime? ValidTo
		{
			get
			{
				return _validTo;
			}
			set
			{
				if (_validTo != value)
				{
					_validTo = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.DatumBis);
					OnPropertyChanged(nameof(ValidTo));
					// The order is the mirror of ValidFrom, and both dates are raised either way.
					OnPropertyChanged(nameof(ValidFrom));
				}
			}
		}
		/// <summary>
		/// The early return has the same effect as the != guard in the other setters: assigning the
		/// current value neither records nor notifies.
		/// </summary>
		public bool HasBuchungssperre
		{
			get
			{
				return _hasBuchungssperre;
			}
			set
			{
				if (_hasBuchungssperre == value)
				{
					return;
				}
				_hasBuchungssperre = value;
				SetCustomPropertyValue(SachkontoDisconnectedProperties.HasBuchungssperre);
				OnPropertyChanged(nameof(HasBuchungssperre));
			}
		}
		public bool IsFibuJahreswechsel
		{
			get
			{
				return _isFibuJahreswechsel;
			}
			set
			{
				if (_isFibuJahreswechsel != value)
				{
					_isFibuJahreswechsel = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.IsJahreswechsel);
					OnPropertyChanged(nameof(IsFibuJahreswechsel));
				}
			}
		}
		public bool IsAbstimmen
		{
			get
			{
				return _isAbstimmen;
			}
			set
			{
				if (_isAbstimmen != value)
				{
					_isAbstimmen = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.IsAbstimmen);
					OnPropertyChanged(nameof(IsAbstimmen));
				}
			}
		}
		public bool IsOposAnzeige
		{
			get
			{
				return _isOposAnzeige;
			}
			set
			{
				if (_isOposAnzeige != value)
				{
					_isOposAnzeige = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.HasOpos);
					OnPropertyChanged(nameof(IsOposAnzeige));
				}
			}
		}
		public bool IsWorkflow
		{
			get
			{
				return _isWorkflow;
			}
			set
			{
				if (_isWorkflow != value)
				{
					_isWorkflow = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.HasWorkflow);
					OnPropertyChanged(nameof(IsWorkflow));
				}
			}
		}
		public bool UseMengen
		{
			get
			{
				return _useMengen;
			}
			set
			{
				if (_useMengen != value)
				{
					_useMengen = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.HasMenge);
					OnPropertyChanged(nameof(UseMengen));
				}
			}
		}
		public bool IgnoreUstVa
		{
			get
			{
				return _ignoreUstVa;
			}
			set
			{
				if (_ignoreUstVa != value)
				{
					_ignoreUstVa = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.IgnoreUstVa);
					OnPropertyChanged(nameof(IgnoreUstVa));
				}
			}
		}
		/// <summary>
		/// Read-only and computed on each read. It is true for the UstVaken and UstVaUko functions,
		/// and otherwise defers to IsSondermeldungKonto. For example, a Kontenfunktion of UstVaUko
		/// returns true without calling IsSondermeldungKonto.
		/// </summary>
		public bool CanIgnoreUstVa
		{
			get
			{
				// The nested ifs act as an "is neither of the two" test. Either named function
				// falls through to the return true below.
				if (SelectedKontenfunktion.Key != Kontenfunktionen.UstVaken)
				{
					if (SelectedKontenfunktion.Key != Kontenfunktionen.UstVaUko)
					{
						return SelectedKontenfunktion.Key.IsSondermeldungKonto();
					}
				}
				return true;
			}
		}
		/// <summary>
		/// Like the other flag properties, this records its own SachkontoDisconnectedProperties
		/// member, IsFakturaRelevant, when the value flips.
		/// </summary>
		public bool IsFakturaRelevant
		{
			get
			{
				return _isFakturaRelevant;
			}
			set
			{
				if (_isFakturaRelevant != value)
				{
					_isFakturaRelevant = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.IsFakturaRelevant);
					OnPropertyChanged(nameof(IsFakturaRelevant));
				}
			}
		}
		public bool IsWorkflowRelevant
		{
			get
			{
				return _isWorkflowRelevant;
			}
			set
			{
				if (_isWorkflowRelevant != value)
				{
					_isWorkflowRelevant = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.IsWorkflowRelevant);
					OnPropertyChanged(nameof(IsWorkflowRelevant));
				}
			}
		}
		/// <summary>
		/// Account references are held as search results. CurrentChanging stores only their Id, and
		/// null becomes 0.
		/// </summary>
		public ISearchResult? KontoEb
		{
			get
			{
				return _kontoEb;
			}
			set
			{
				if (_kontoEb != value)
				{
					_kontoEb = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.EbKonto);
					OnPropertyChanged(nameof(KontoEb));
				}
			}
		}
		public ISearchResult? KontoKonsolidierung
		{
			get
			{
				return _kontoKonsolidierung;
			}
			set
			{
				if (_kontoKonsolidierung != value)
				{
					_kontoKonsolidierung = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Konsokonto);
					OnPropertyChanged(nameof(KontoKonsolidierung));
				}
			}
		}
		/// <summary>
		/// Unlike the other account references, this setter also runs
		/// ValidateSelectedVerdichtungsKonto. It runs after the value is stored and recorded, but
		/// before PropertyChanged is raised.
		/// </summary>
		public ISearchResult? KontoVerdichtung
		{
			get
			{
				return _kontoVerdichtung;
			}
			set
			{
				if (_kontoVerdichtung != value)
				{
					_kontoVerdichtung = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Verdichtungskonto);
					// The check runs against the new _kontoVerdichtung, so it sees the value that
					// was just assigned.
					ValidateSelectedVerdichtungsKonto();
					OnPropertyChanged(nameof(KontoVerdichtung));
				}
			}
		}
		public ISearchResult? KontoAutoUmbuchung
		{
			get
			{
				return _kontoAutoUmbuchung;
			}
			set
			{
				if (_kontoAutoUmbuchung != value)
				{
					_kontoAutoUmbuchung = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.KontoAutoUmbuchung);
					OnPropertyChanged(nameof(KontoAutoUmbuchung));
				}
			}
		}
		public ISearchResult? KontoLaufendeAfA
		{
			get
			{
				return _kontoLaufendeAfA;
			}
			set
			{
				if (_kontoLaufendeAfA != value)
				{
					_kontoLaufendeAfA = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.KontoLaufendeAfa);
					OnPropertyChanged(nameof(KontoLaufendeAfA));
				}
			}
		}
		public ISearchResult? KontoSonderAfa
		{
			get
			{
				return _kontoSonderAfa;
			}
			set
			{
				if (_kontoSonderAfa != value)
				{
					_kontoSonderAfa = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.KontoSonderAfa);
					OnPropertyChanged(nameof(KontoSonderAfa));
				}
			}
		}
		public ISearchResult? KontoFoerdermittel
		{
			get
			{
				return _kontoFoerdermittel;
			}
			set
			{
				if (_kontoFoerdermittel != value)
				{
					_kontoFoerdermittel = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.KontoFoerdermittel);
					OnPropertyChanged(nameof(KontoFoerdermittel));
				}
			}
		}
		public ISearchResult? KontoInterim
		{
			get
			{
				return _kontoInterim;
			}
			set
			{
				if (_kontoInterim != value)
				{
					_kontoInterim = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.InterimsKonto);
					OnPropertyChanged(nameof(KontoInterim));
				}
			}
		}
		public ISearchResult? KontoInterimDebitor
		{
			get
			{
				return _kontoInterimDebitor;
			}
			set
			{
				if (_kontoInterimDebitor != value)
				{
					_kontoInterimDebitor = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.InterimsKontoDebitor);
					OnPropertyChanged(nameof(KontoInterimDebitor));
				}
			}
		}
		public ISearchResult? KontoInterimKreditor
		{
			get
			{
				return _kontoInterimKreditor;
			}
			set
			{
				if (_kontoInterimKreditor != value)
				{
					_kontoInterimKreditor = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.InterimsKontoKreditor);
					OnPropertyChanged(nameof(KontoInterimKreditor));
				}
			}
		}
		public ISearchResult? Kostenstelle
		{
			get
			{
				return _kostenstelle;
			}
			set
			{
				if (_kostenstelle != value)
				{
					_kostenstelle = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Kostenstelle);
					OnPropertyChanged(nameof(Kostenstelle));
				}
			}
		}
		public ISearchResult? Kostentraeger
		{
			get
			{
				return _kostentraeger;
			}
			set
			{
				if (_kostentraeger != value)
				{
					_kostentraeger = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Kostentraeger);
					OnPropertyChanged(nameof(Kostentraeger));
				}
			}
		}
		public ISearchResult? KontoUmbuchung
		{
			get
			{
				return _kontoUmbuchung;
			}
			set
			{
				if (_kontoUmbuchung != value)
				{
					_kontoUmbuchung = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.UmbuchungKonto);
					OnPropertyChanged(nameof(KontoUmbuchung));
				}
			}
		}
		/// <summary>
		/// The Key is compared, not the whole pair, just as for SelectedSteuerbereich.
		/// </summary>
		public KeyValuePair<SachkontoUmbKontotyp, string> SelectedUmbuchungsFunktion
		{
			get
			{
				return _selectedUmbuchungsFunktion;
			}
			set
			{
				if (_selectedUmbuchungsFunktion.Key != value.Key)
				{
					_selectedUmbuchungsFunktion = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.UmbuchungKontoTyp);
					OnPropertyChanged(nameof(SelectedUmbuchungsFunktion));
				}
			}
		}
		public KeyValuePair<KontenVerdichtung, string> SelectedVerdichtung
		{
			get
			{
				return _selectedVerdichtung;
			}
			set
			{
				if (_selectedVerdichtung.Key != value.Key)
				{
					_selectedVerdichtung = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Verdichtung);
					OnPropertyChanged(nameof(SelectedVerdichtung));
				}
			}
		}
		public BuchungTextbaustein? SelectedTextbaustein
		{
			get
			{
				return _selectedTextbaustein;
			}
			set
			{
				if (_selectedTextbaustein != value)
				{
					_selectedTextbaustein = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Textbaustein);
					OnPropertyChanged(nameof(SelectedTextbaustein));
				}
			}
		}
		public Currency? SelectedWaehrung
		{
			get
			{
				return _selectedWaehrung;
			}
			set
			{
				if (_selectedWaehrung != value)
				{
					_selectedWaehrung = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.Waehrung);
					OnPropertyChanged(nameof(SelectedWaehrung));
				}
			}
		}
		/// <summary>
		/// The decimal comparison is numeric, so 5 and 5.00 are equal and count as no change.
		/// </summary>
		public decimal UmbuchungProzent
		{
			get
			{
				return _umbuchungProzent;
			}
			set
			{
				if (_umbuchungProzent != value)
				{
					_umbuchungProzent = value;
					SetCustomPropertyValue(SachkontoDisconnectedProperties.UmbuchungKontoProzent);
					OnPropertyChanged(nameof(UmbuchungProzent));
				}
			}
		}
		/// <summary>
		/// The private setter raises no PropertyChanged, so a view sees only the list instance
		/// present when it first binds, unless a notification is raised elsewhere.
		/// </summary>
		public IList<DavonPositionen> AddableDavonPositionen { get; private set; }
		/// <summary>
		/// This is selection state only. No SetCustomPropertyValue call is made, so choosing an
		/// entry records nothing.
		/// </summary>
		public DavonPositionen? SelectedAddableDavonPosition
		{
			get
			{
				return _selectedAddableDavonPosition;
			}
			set
			{
				if (_selectedAddableDavonPosition != value)
				{
					_selectedAddableDavonPosition = value;
					OnPropertyChanged(nameof(SelectedAddableDavonPosition));
				}
			}
		}
		/// <summary>
		/// Only replacing the list instance raises a notification, and adding or removing items in
		/// place does not. CurrentChanging reads this list's current contents when writing back.
		/// </summary>
		public IList<DavonPositionen> DavonPositionen
		{
			get
			{
				return _davonPositionen;
			}
			set
			{
				if (_davonPositionen != value)
				{
					_davonPositionen = value;
					OnPropertyChanged(nameof(DavonPositionen));
				}
			}
		}
		/// <summary>
		/// This is selection state only, with notification but no recording.
		/// </summary>
		public DavonPositionen? SelectedDavonPosition
		{
			get
			{
				return _selectedDavonPosition;
			}
			set
			{
				if (_selectedDavonPosition != value)
				{
					_selectedDavonPosition = value;
					OnPropertyChanged(nameof(SelectedDavonPosition));
				}
			}
		}
		/// <summary>
		/// This property and those below it only notify. None of them is copied into CurrentDaten
		/// by CurrentChanging.
		/// </summary>
		public bool UseKamDataDownloader
		{
			get
			{
				return _useKamDataDownloader;
			}
			set
			{
				if (_useKamDataDownloader != value)
				{
					_useKamDataDownloader = value;
					OnPropertyChanged(nameof(UseKamDataDownloader));
				}
			}
		}
		public bool UseZahlungsverkehr
		{
			get
			{
				return _useZahlungsverkehr;
			}
			set
			{
				if (_useZahlungsverkehr != value)
				{
					_useZahlungsverkehr = value;
					OnPropertyChanged(nameof(UseZahlungsverkehr));
				}
			}
		}
		public DateTime? KontoauszuegeAb
		{
			get
			{
				return _kontoauszuegeAb;
			}
			set
			{
				if (_kontoauszuegeAb != value)
				{
					_kontoauszuegeAb = value;
					OnPropertyChanged(nameof(KontoauszuegeAb));
				}
			}
		}
		/// <summary>
		/// UseValutadatum is derived as the negation of UseBuchungsdatum and has no backing field.
		/// It changes only through the UseBuchungsdatum setter, which raises it too.
		/// </summary>
		public bool UseValutadatum => !UseBuchungsdatum;
		public bool UseBuchungsdatum
		{
			get
			{
				return _useBuchungsdatum;
			}
			set
			{
				if (_useBuchungsdatum != value)
				{
					_useBuchungsdatum = value;
					OnPropertyChanged(nameof(UseBuchungsdatum));
					// Without this second notification, a binding on UseValutadatum would keep
					// showing the old value after UseBuchungsdatum flips.
					OnPropertyChanged(nameof(UseValutadatum));
				}
			}
		}
		public string? ExportPfadLastschrift
		{
			get
			{
				return _exportPfadLastschrift;
			}
			set
			{
				if (_exportPfadLastschrift != value)
				{
					_exportPfadLastschrift = value;
					OnPropertyChanged(nameof(ExportPfadLastschrift));
				}
			}
		}
		public string? ExportPfadUeberweisung
		{
			get
			{
				return _exportPfadUeberweisung;
			}
			set
			{
				if (_exportPfadUeberweisung != value)
				{
					_exportPfadUeberweisung = value;
					OnPropertyChanged(nameof(ExportPfadUeberweisung));
				}
			}
		}
		public string? SepaFileAdditionalName
		{
			get
			{
				return _sepaFileAdditionalName;
			}
			set
			{
				if (_sepaFileAdditionalName != value)
				{
					_sepaFileAdditionalName = value;
					OnPropertyChanged(nameof(SepaFileAdditionalName));
				}
			}
		}
		/// <summary>
		/// ValidationErrorsKamCount is raised as well, so any view showing that count re-reads it
		/// when the bank option is switched.
		/// </summary>
		public bool UseBankverbindung
		{
			get
			{
				return _useBankverbindung;
			}
			set
			{
				if (_useBankverbindung != value)
				{
					_useBankverbindung = value;
					OnPropertyChanged(nameof(UseBankverbindung));
					OnPropertyChanged(nameof(ValidationErrorsKamCount));
				}
			}
		}
		public Bankverbindung? Bankverbindung
		{
			get
			{
				return _bankverbindung;
			}
			set
			{
				if (_bankverbindung != value)
				{
					_bankverbindung = value;
					OnPropertyChanged(nameof(Bankverbindung));
				}
			}
		}
		/// <summary>
		/// ValidationErrorsKamCount is also raised here, so changing either UseBankverbindung or
		/// this count refreshes it.
		/// </summary>
		public int BankValidationErrorsCount
		{
			get
			{
				return _bankValidationErrorsCount;
			}
			set
			{
				if (_bankValidationErrorsCount != value)
				{
					_bankValidationErrorsCount = value;
					OnPropertyChanged(nameof(BankValidationErrorsCount));
					OnPropertyChanged(nameof(ValidationErrorsKamCount));
				}
			}
		}
		/// <summary>
		/// Only replacing the list instance raises a notification.
		/// </summary>
		public IList<KontoZuordnungModel> KontoZuordnungen
		{
			get
			{
				return _kontoZuordnungen;
			}
			set
			{
				if (_kontoZuordnungen != value)
				{
					_kontoZuordnungen = value;
					OnPropertyChanged(nameof(KontoZuordnungen));
				}
			}
		}
		public bool ShowNewKontoNummer
		{
			get
			{
				return _showNewKontoNummer;
			}
			set
			{
				if (_showNewKontoNummer != value)
				{
					_showNewKontoNummer = value;
					OnPropertyChanged(nameof(ShowNewKontoNummer));
				}
			}
		}
		public string? NewKontoNummer
		{
			get
			{
				return _newKontoNummer;
			}
			set
			{
				if (_newKontoNummer != value)
				{
					_newKontoNummer = value;
					OnPropertyChanged(nameof(NewKontoNummer));
				}
			}
		}
		/// <summary>
		/// The Key is compared, so a pair with an equal class but different text is ignored.
		/// </summary>
		public KeyValuePair<Kontenklassen, string> NewKontoKontenklasse
		{
			get
			{
				return _newKontoKontenklasse;
			}
			set
			{
				if (_newKontoKontenklasse.Key != value.Key)
				{
					_newKontoKontenklasse = value;
					OnPropertyChanged(nameof(NewKontoKontenklasse));
				}
			}
		}
		/// <summary>
		/// This is a list of choices, compared by reference. Assigning the same list instance again
		/// raises nothing.
		/// </summary>
		public IList<KeyValuePair<KamSachkontoTyp, string>> KamKontoTypes
		{
			get
			{
				return _kamKontoTypes;
			}
			set
			{
				if (_kamKontoTypes != value)
				{
					_kamKontoTypes = value;
					OnPropertyChanged(nameof(KamKontoTypes));
				}
			}
		}
		/// <summary>
		/// The Key is compared, as for the other KeyValuePair selections.
		/// </summary>
		public KeyValuePair<KamSachkontoTyp, string> SelectedKamKontoType
		{
			get
			{
				return _selectedKamKontoType;
			}
			set
			{
				if (_selectedKamKontoType.Key != value.Key)
				{
					_selectedKamKontoType = value;
					OnPropertyChanged(nameof(SelectedKamKontoType));
				}
			}
		}
		public string? KamKontoName
		{
			get
			{
				return _kamKontoName;
			}
			set
			{
				if (_kamKontoName != value)
				{
					_kamKontoName = value;
					OnPropertyChanged(nameof(KamKontoName));
				}
			}
		}


		/// <summary>
		/// Writes the dialog state into CurrentDaten. Texts, flags and keys are assigned directly,
		/// search results and lookups become ids, and DavonPositionen is synchronised. Exceptions
		/// are caught and traced, so a failure partway through leaves CurrentDaten partly updated
		/// and the caller is not told.
		/// </summary>
		private void CurrentChanging()
		{
			try
			{
				// With no current record there is nothing to write to, so the method returns
				// without touching anything.
				if (CurrentDaten == null)
				{
					return;
				}
				CurrentDaten.KontobezeichnungErweitert = ErweiterteBezeichnung;
				CurrentDaten.BezeichnungFibu = BezeichnungFibu;
				CurrentDaten.BezeichnungJAB = BezeichnungAbschluss;
				CurrentDaten.BezeichnungFremd = FremdbezeichnungFibu;
				CurrentDaten.BezeichnungFremdJAB = FremdbezeichnungAbschluss;
				CurrentDaten.Selektion = Selektion;
				CurrentDaten.Jahreswechsel = IsFibuJahreswechsel;
				CurrentDaten.Abstimmen = IsAbstimmen;
				CurrentDaten.KeineUstVaZuordnung = IgnoreUstVa;
				// The KeyValuePair selections contribute only their Key. The display text is not
				// stored on the record.
				CurrentDaten.BilanzGuv = SelectedKontenzuordnung.Key;
				CurrentDaten.BilanzGuv43 = SelectedKontenzuordnung43.Key;
				CurrentDaten.Steuerbereich = SelectedSteuerbereich.Key;
				// A missing search result is written as id 0. For example, with Steuerschluessel
				// null, SteuerschluesselId becomes 0.
				CurrentDaten.SteuerschluesselId = Steuerschluessel?.Id ?? 0;
				CurrentDaten.HauptKontoId = UnterkontoVon?.Id ?? 0;
				CurrentDaten.EbKontoId = KontoEb?.Id ?? 0;
				CurrentDaten.KonsoKontoId = KontoKonsolidierung?.Id ?? 0;
				CurrentDaten.KontoAutoUmbId = KontoAutoUmbuchung?.Id ?? 0;
				CurrentDaten.KontoLfdAfAId = KontoLaufendeAfA?.Id ?? 0;
				CurrentDaten.KontoSonderAfAId = KontoSonderAfa?.Id ?? 0;
				CurrentDaten.KontoFoerdermittelId = KontoFoerdermittel?.Id ?? 0;
				CurrentDaten.InterimskontoId = KontoInterim?.Id ?? 0;
				CurrentDaten.InterimskontoDebitorId = KontoInterimDebitor?.Id ?? 0;
				CurrentDaten.InterimskontoKreditorId = KontoInterimKreditor?.Id ?? 0;
				// The compression account is written only when IsVerdichtbar is true. Otherwise
				// the id is 0, even if KontoVerdichtung holds a selection.
				CurrentDaten.VerdichtungskontoId = IsVerdichtbar ? (KontoVerdichtung?.Id ?? 0) : 0;
				CurrentDaten.SolmerexId = Kostenstelle?.Id ?? 0;
				CurrentDaten.KtrId = Kostentraeger?.Id ?? 0;
				CurrentDaten.TextbausteinId = SelectedTextbaustein?.Id ?? 0;
				// Unlike the id fields, the currency code has no 0 fallback. When no currency is
				// selected, null is written.
				CurrentDaten.WaehrungIsoAlpha = SelectedWaehrung?.IsoAlphaCode;
				CurrentDaten.UmbKontoId = KontoUmbuchung?.Id ?? 0;
				CurrentDaten.UmbKontoTyp = SelectedUmbuchungsFunktion.Key;
				CurrentDaten.UmbKontoProzent = UmbuchungProzent;
				// Adds each dialog position whose DavonNr is not yet on the record. For example,
				// dialog numbers {1,2,3} against record numbers {1,2} add position 3.
				DavonPositionen.Where(x => CurrentDaten.DavonPositionen.All(y => x.DavonNr != y.DavonNr))
					.ForEach(x => CurrentDaten.AddDavonPosition(x));
				// Removes each record position whose DavonNr is no longer in the dialog list. For
				// example, record {1,2,4} against dialog {1,2,3} removes 4. Positions are matched
				// only by DavonNr, so a kept number keeps the record's own object.
				CurrentDaten.DavonPositionen
					.Where(x => DavonPositionen.All(y => x.DavonNr != y.DavonNr))
					.ForEach(x => CurrentDaten.RemoveDavonPosition(x));

				// These are assigned after all field values, and the Ex value is cast to long for
				// the record's field.
				CurrentDaten.DisconnectedProperties = SachkontodatenProperties;
				CurrentDaten.DisconnectedPropertiesEx = (long)SachkontodatenExProperties;
			}
			catch (Exception ex)
			{
				// The error is traced with the Formatted text of the exception and not rethrown,
				// so callers continue as if the write succeeded.
				System.Diagnostics.Trace.TraceError($"SachkontoEditViewModel.CurrentChanging: {ex.Formatted()}");
			}
		}
	}
}
