/*
 * Keeps the editable state of an account edit dialog in backing fields and copies it back into the
 * bound data object on demand. Most setters follow one pattern: they ignore an assignment equal to
 * the current value, store the new value, call SetPropertyValue with the matching
 * SachkontoDisconnectedProperties member and false, and then raise PropertyChanged. The properties
 * in the SEPA region and the list, selection and new-number properties skip the SetPropertyValue
 * step and only notify. CurrentChanging is the way back: it reads these properties, turns missing
 * references into id 0, reconciles the DavonPositionen list by DavonNr, and finally writes both
 * sets of disconnected properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using Vallalia;
using Vallalia.Data;
using Vallalia.Linq;
using DrariRia.UI.Models;
using Vallalia.Rechnungswesen;
using Vallalia.Common.OsTools.Diagnostics;

namespace DrariRia.UI.ViewModels
{
    // DO NOT CHANGE THIS TO PUBLIC 
    internal partial class SachkontoEditViewModel : DialogEditViewModelBase
    {
        #region Properties

        /// <summary>
        /// Template for the setters below. A value equal to the current one changes nothing:
        /// SetPropertyValue is not called and no notification fires. Otherwise SetPropertyValue
        /// runs for BezeichnungErweitert before OnPropertyChanged, so any handler of the
        /// notification runs after that call. CurrentChanging copies this value into
        /// KontobezeichnungErweitert.
        /// </summary>
        public string ErweiterteBezeichnung
        {
            get
            {
                return _erweiterteBezeichnung;
            }

            set
            {
                // String inequality compares content, so a binding that writes back identical text
                // is a no-op. Switching between null and an empty string still counts as a change.
                if (_erweiterteBezeichnung != value)
                {
                    _erweiterteBezeichnung = value;
                    // The SachkontoDisconnectedProperties member passed here pairs this property
                    // with its entry. If a new property follows this template, it needs its own
                    // member here, or SetPropertyValue is called for the wrong one.
                    SetPropertyValue(SachkontoDisconnectedProperties.BezeichnungErweitert, false);
                    OnPropertyChanged(nameof(ErweiterteBezeichnung));
                }
            }
        }

        /// <summary>
        /// Goes through the BezeichnungFibu member and is copied unchanged into
        /// CurrentDaten.BezeichnungFibu by CurrentChanging.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.BezeichnungFibu, false);
                    OnPropertyChanged(nameof(BezeichnungFibu));
                }
            }
        }

        /// <summary>
        /// Goes through the BezeichnungAbschluss member. CurrentChanging writes it to the
        /// BezeichnungJAB field, so the two names differ across the mapping.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.BezeichnungAbschluss, false);
                    OnPropertyChanged(nameof(BezeichnungAbschluss));
                }
            }
        }

        /// <summary>
        /// Goes through BezeichnungFremdFibu and ends up in CurrentDaten.BezeichnungFremd.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.BezeichnungFremdFibu, false);
                    OnPropertyChanged(nameof(FremdbezeichnungFibu));
                }
            }
        }

        /// <summary>
        /// Goes through BezeichnungFremdAbschluss and ends up in CurrentDaten.BezeichnungFremdJAB.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.BezeichnungFremdAbschluss, false);
                    OnPropertyChanged(nameof(FremdbezeichnungAbschluss));
                }
            }
        }

        /// <summary>
        /// Goes through the Information member rather than a member named after remarks. Keep that
        /// mapping when editing.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.Information, false);
                    OnPropertyChanged(nameof(Bemerkungen));
                }
            }
        }

        /// <summary>
        /// Goes through the Selektion member and is copied one to one in CurrentChanging.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.Selektion, false);
                    OnPropertyChanged(nameof(Selektion));
                }
            }
        }

        /// <summary>
        /// Nullable comparison: null to a date, a date to null, and one date to another all count
        /// as changes, while null to null does not.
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
                    SetPropertyValue(SachkontoDisconnectedProperties.DatumVon, false);
                    OnPropertyChanged(nameof(ValidFrom));
                    // The end date is announced as well, so anything bound to ValidTo re-reads it
                    // whenever the start of the range moves, and the two values refresh as a pair.
                    OnPropertyChanged(nameof(ValidTo));
                }
            }
        }

        /// <summary>
        /// Mirrors ValidFrom. It goes through DatumBis and announces both dates, so changing either
        /// end refreshes both bindings.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.DatumBis, false);
                    OnPropertyChanged(nameof(ValidTo));
                    OnPropertyChanged(nameof(ValidFrom));
                }
            }
        }

        /// <summary>
        /// Goes through IsJahreswechsel and is stored as CurrentDaten.Jahreswechsel.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.IsJahreswechsel, false);
                    OnPropertyChanged(nameof(IsFibuJahreswechsel));
                }
            }
        }

        /// <summary>
        /// Goes through the IsAbstimmen member and is copied into CurrentDaten.Abstimmen.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.IsAbstimmen, false);
                    OnPropertyChanged(nameof(IsAbstimmen));
                }
            }
        }

        /// <summary>
        /// Goes through the HasOpos member.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.HasOpos, false);
                    OnPropertyChanged(nameof(IsOposAnzeige));
                }
            }
        }

        /// <summary>
        /// Goes through the HasWorkflow member. IsWorkflowRelevant below is a separate flag with
        /// its own member.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.HasWorkflow, false);
                    OnPropertyChanged(nameof(IsWorkflow));
                }
            }
        }

        /// <summary>
        /// Goes through the HasMenge member.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.HasMenge, false);
                    OnPropertyChanged(nameof(UseMengen));
                }
            }
        }

        /// <summary>
        /// Goes through the IgnoreUstVa member. CurrentChanging stores it in KeineUstVaZuordnung.
        /// That is not gated by CanIgnoreUstVa, so a true value is written even when the account
        /// function does not allow it.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.IgnoreUstVa, false);
                    OnPropertyChanged(nameof(IgnoreUstVa));
                }
            }
        }

        /// <summary>
        /// Computed from SelectedKontenfunktion and true only when its key is Umsatzsteuerkonto or
        /// Vorsteuerkonto; every other function gives false. Because there is no setter, bindings
        /// on this name refresh only when a notification for CanIgnoreUstVa is raised along with
        /// the change of the account function.
        /// </summary>
        public bool CanIgnoreUstVa
        {
            get
            {
                return 
                    SelectedKontenfunktion.Key == Vallalia.Kontenfunktionen.Umsatzsteuerkonto || 
                    SelectedKontenfunktion.Key == Vallalia.Kontenfunktionen.Vorsteuerkonto;
            }
        }

        /// <summary>
        /// Goes through the IsFakturaRelevant member.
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
                  SetPropertyValue(SachkontoDisconnectedProperties.IsFakturaRelevant, false);
                  OnPropertyChanged(nameof(IsFakturaRelevant));
                }
            }
        }

        /// <summary>
        /// Goes through the IsWorkflowRelevant member.
        /// </summary>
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
                  SetPropertyValue(SachkontoDisconnectedProperties.IsWorkflowRelevant, false);
                  OnPropertyChanged(nameof(IsWorkflowRelevant));
                }
            }
        }

        /// <summary>
        /// With interface-typed operands, != compares references. A new search result object with
        /// the same Id therefore still counts as a change and calls SetPropertyValue for EbKonto.
        /// CurrentChanging keeps only its Id, or 0 when it is null.
        /// </summary>
        public ISearchResult KontoEb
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
                    SetPropertyValue(SachkontoDisconnectedProperties.EbKonto, false);
                    OnPropertyChanged(nameof(KontoEb));
                }
            }
        }

        /// <summary>
        /// Goes through the Konsokonto member and becomes KonsoKontoId in CurrentChanging.
        /// </summary>
        public ISearchResult KontoKonsolidierung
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
                    SetPropertyValue(SachkontoDisconnectedProperties.Konsokonto, false);
                    OnPropertyChanged(nameof(KontoKonsolidierung));
                }
            }
        }

        /// <summary>
        /// The only reference setter here that does extra work. After SetPropertyValue for
        /// Verdichtungskonto it calls ValidateSelectedVerdichtungsKonto before notifying.
        /// </summary>
        public ISearchResult KontoVerdichtung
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
                    SetPropertyValue(SachkontoDisconnectedProperties.Verdichtungskonto, false);
                    // The new value is already stored before validation runs, so
                    // ValidateSelectedVerdichtungsKonto sees the new selection. Listeners of
                    // KontoVerdichtung are notified only after validation.
                    ValidateSelectedVerdichtungsKonto();
                    OnPropertyChanged(nameof(KontoVerdichtung));
                }
            }
        }

        /// <summary>
        /// Goes through the KontoAutoUmbuchung member and becomes KontoAutoUmbId.
        /// </summary>
        public ISearchResult KontoAutoUmbuchung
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
                    SetPropertyValue(SachkontoDisconnectedProperties.KontoAutoUmbuchung, false);
                    OnPropertyChanged(nameof(KontoAutoUmbuchung));
                }
            }
        }

        /// <summary>
        /// Goes through KontoLaufendeAfa (lower-case a) and becomes KontoLfdAfAId.
        /// </summary>
        public ISearchResult KontoLaufendeAfA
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
                    SetPropertyValue(SachkontoDisconnectedProperties.KontoLaufendeAfa, false);
                    OnPropertyChanged(nameof(KontoLaufendeAfA));
                }
            }
        }

        /// <summary>
        /// Goes through the KontoSonderAfa member and becomes KontoSonderAfAId.
        /// </summary>
        public ISearchResult KontoSonderAfa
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
                    SetPropertyValue(SachkontoDisconnectedProperties.KontoSonderAfa, false);
                    OnPropertyChanged(nameof(KontoSonderAfa));
                }
            }
        }

        /// <summary>
        /// Goes through the KontoFoerdermittel member.
        /// </summary>
        public ISearchResult KontoFoerdermittel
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
                    SetPropertyValue(SachkontoDisconnectedProperties.KontoFoerdermittel, false);
                    OnPropertyChanged(nameof(KontoFoerdermittel));
                }
            }
        }

        /// <summary>
        /// Goes through InterimsKonto. The debtor and creditor variants below have their own
        /// members and ids.
        /// </summary>
        public ISearchResult KontoInterim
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
                    SetPropertyValue(SachkontoDisconnectedProperties.InterimsKonto, false);
                    OnPropertyChanged(nameof(KontoInterim));
                }
            }
        }

        /// <summary>
        /// Goes through InterimsKontoDebitor and becomes InterimskontoDebitorId.
        /// </summary>
        public ISearchResult KontoInterimDebitor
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
                    SetPropertyValue(SachkontoDisconnectedProperties.InterimsKontoDebitor, false);
                    OnPropertyChanged(nameof(KontoInterimDebitor));
                }
            }
        }

        /// <summary>
        /// Goes through InterimsKontoKreditor and becomes InterimskontoKreditorId.
        /// </summary>
        public ISearchResult KontoInterimKreditor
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
                    SetPropertyValue(SachkontoDisconnectedProperties.InterimsKontoKreditor, false);
                    OnPropertyChanged(nameof(KontoInterimKreditor));
                }
            }
        }

        /// <summary>
        /// Goes through the Kostenstelle member. CurrentChanging writes its Id into the SolmerexId
        /// field.
        /// </summary>
        public ISearchResult Kostenstelle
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
                    SetPropertyValue(SachkontoDisconnectedProperties.Kostenstelle, false);
                    OnPropertyChanged(nameof(Kostenstelle));
                }
            }
        }

        /// <summary>
        /// Goes through the Kostentraeger member and becomes KtrId.
        /// </summary>
        public ISearchResult Kostentraeger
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
                    SetPropertyValue(SachkontoDisconnectedProperties.Kostentraeger, false);
                    OnPropertyChanged(nameof(Kostentraeger));
                }
            }
        }

        /// <summary>
        /// Goes through UmbuchungKonto and becomes UmbKontoId. Its type is set through
        /// SelectedUmbuchungsFunktion, and its share through UmbuchungProzent.
        /// </summary>
        public ISearchResult KontoUmbuchung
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
                    SetPropertyValue(SachkontoDisconnectedProperties.UmbuchungKonto, false);
                    OnPropertyChanged(nameof(KontoUmbuchung));
                }
            }
        }

        /// <summary>
        /// Only the keys are compared. Assigning a pair with the same key but different display
        /// text is ignored and keeps the old text. CurrentChanging stores only the key, as
        /// UmbKontoTyp.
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
                    SetPropertyValue(SachkontoDisconnectedProperties.UmbuchungKontoTyp, false);
                    OnPropertyChanged(nameof(SelectedUmbuchungsFunktion));
                }
            }
        }

        /// <summary>
        /// Same key-only rule as SelectedUmbuchungsFunktion, using the Verdichtung member.
        /// CurrentChanging does not write this key.
        /// </summary>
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
                    SetPropertyValue(SachkontoDisconnectedProperties.Verdichtung, false);
                    OnPropertyChanged(nameof(SelectedVerdichtung));
                }
            }
        }

        /// <summary>
        /// Goes through the Textbaustein member. A null selection is stored as TextbausteinId 0.
        /// </summary>
        public BuchungTextbaustein SelectedTextbaustein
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
                    SetPropertyValue(SachkontoDisconnectedProperties.Textbaustein, false);
                    OnPropertyChanged(nameof(SelectedTextbaustein));
                }
            }
        }

        /// <summary>
        /// Goes through the Waehrung member. CurrentChanging stores only the ISO alpha code, and a
        /// null currency becomes a null code rather than a default.
        /// </summary>
        public Currency SelectedWaehrung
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
                    SetPropertyValue(SachkontoDisconnectedProperties.Waehrung, false);
                    OnPropertyChanged(nameof(SelectedWaehrung));
                }
            }
        }

        /// <summary>
        /// Goes through UmbuchungKontoProzent and is copied unchanged into UmbKontoProzent. No
        /// range is enforced here, so negative values or values over 100 pass through.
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
                    SetPropertyValue(SachkontoDisconnectedProperties.UmbuchungKontoProzent, false);
                    OnPropertyChanged(nameof(UmbuchungProzent));
                }
            }
        }

        /// <summary>
        /// An auto-property with a private setter that raises no PropertyChanged. It has to be
        /// assigned before bindings first read it, or a notification must follow the assignment.
        /// </summary>
        public IList<DavonPositionen> AddableDavonPositionen { get; private set; }

        /// <summary>
        /// Only the current pick from AddableDavonPositionen. It calls no SetPropertyValue and is
        /// not written by CurrentChanging.
        /// </summary>
        public DavonPositionen SelectedAddableDavonPosition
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
        /// Only replacing the whole list notifies. Adding to or removing from the existing list
        /// raises nothing here. CurrentChanging compares this list with the data object by DavonNr,
        /// so its contents at that moment decide what gets added or removed.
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
        /// The selected entry within DavonPositionen, kept for the view only. Nothing here keeps it
        /// in sync when the list is replaced.
        /// </summary>
        public DavonPositionen SelectedDavonPosition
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
        
        #region SEPA-Felder

        /// <summary>
        /// The SEPA properties in this region only raise PropertyChanged. They call no
        /// SetPropertyValue, and CurrentChanging does not copy them into CurrentDaten.
        /// </summary>
        public bool UseKam
        {
            get
            {
                return _useKam;
            }
            set
            {
                if (_useKam != value)
                {
                    _useKam = value;
                    OnPropertyChanged(nameof(UseKam));
                }
            }
        }

        /// <summary>
        /// Nullable date with the same null-aware change check as ValidFrom.
        /// </summary>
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
        /// Always the negation of UseBuchungsdatum, so exactly one of the two is true. It has no
        /// field of its own and refreshes only through the UseBuchungsdatum setter.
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
                    // Needed because UseValutadatum is computed. Without this call, bindings on
                    // the value-date option would keep showing the old state after a toggle.
                    OnPropertyChanged(nameof(UseValutadatum));
                }
            }
        }

        /// <summary>
        /// A plain path string. No check for existence or format is made here.
        /// </summary>
        public string ExportPfadLastschrift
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

        public string ExportPfadUeberweisung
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

        /// <summary>
        /// A plain string with the usual content-based change check. Null and an empty string are
        /// treated as different.
        /// </summary>
        public string SepaFileAdditionalName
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
        /// Toggling this also announces ValidationErrorsKamCount, so that value is re-read whenever
        /// bank use is switched on or off.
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

        /// <summary>
        /// The change check uses the operator for Bankverbindung, which is reference comparison
        /// unless that type overloads it.
        /// </summary>
        public Bankverbindung Bankverbindung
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
        /// A new error count also announces ValidationErrorsKamCount. Setting the same count again,
        /// for example 2 to 2, raises neither notification.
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

        #endregion SEPA-Felder

        /// <summary>
        /// Only replacing the list notifies. Changes inside the list raise nothing here, and
        /// CurrentChanging does not write it.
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

        /// <summary>
        /// A view flag with notification only.
        /// </summary>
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

        /// <summary>
        /// Notification only. It is not written to CurrentDaten in CurrentChanging.
        /// </summary>
        public string NewKontoNummer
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

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Copies the dialog state into CurrentDaten and does nothing when CurrentDaten is null.
        /// All writes sit in a single try block, so an exception part way through keeps the
        /// assignments made before it and skips the rest, including the disconnected properties at
        /// the end.
        /// </summary>
        private void CurrentChanging()
        {
            if (CurrentDaten == null)
                return;

            try
            {
                CurrentDaten.KontobezeichnungErweitert = ErweiterteBezeichnung;
                CurrentDaten.BezeichnungFibu = BezeichnungFibu;
                CurrentDaten.BezeichnungJAB = BezeichnungAbschluss;
                CurrentDaten.BezeichnungFremd = FremdbezeichnungFibu;
                CurrentDaten.BezeichnungFremdJAB = FremdbezeichnungAbschluss;
                CurrentDaten.Selektion = Selektion;
                CurrentDaten.Jahreswechsel = IsFibuJahreswechsel;
                CurrentDaten.Abstimmen = IsAbstimmen;
                CurrentDaten.KeineUstVaZuordnung = IgnoreUstVa;

                // The selected pairs contribute only their keys. Their display texts are not
                // stored.
                CurrentDaten.BilanzGuv = SelectedKontenzuordnung.Key;
                CurrentDaten.BilanzGuv43 = SelectedKontenzuordnung43.Key;
                CurrentDaten.Steuerbereich = SelectedSteuerbereich.Key;
                // A missing key is stored as id 0 rather than null. Every reference id below
                // follows the same ?. / ?? 0 rule.
                CurrentDaten.SteuerschluesselId = Steuerschluessel?.Id ?? 0;

                // Worked example: with UnterkontoVon null, HauptKontoId becomes 0. With a search
                // result whose Id is 12, it becomes 12.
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
                // ?? binds tighter than ?:, so this reads IsVerdichtbar ? (KontoVerdichtung?.Id ??
                // 0) : 0. For example, a selected account with Id 12 is saved as 12 only while
                // IsVerdichtbar is true, and as 0 otherwise.
                CurrentDaten.VerdichtungskontoId = IsVerdichtbar ? KontoVerdichtung?.Id ?? 0 : 0;
                CurrentDaten.SolmerexId = Kostenstelle?.Id ?? 0;
                CurrentDaten.KtrId = Kostentraeger?.Id ?? 0;
                CurrentDaten.TextbausteinId = SelectedTextbaustein?.Id ?? 0;
                // Unlike the ids, the currency falls back to null, not 0, when nothing is
                // selected.
                CurrentDaten.WaehrungIsoAlpha = SelectedWaehrung?.IsoAlphaCode;
                CurrentDaten.UmbKontoId = KontoUmbuchung?.Id ?? 0;

                CurrentDaten.UmbKontoTyp = SelectedUmbuchungsFunktion.Key;
                CurrentDaten.UmbKontoProzent = UmbuchungProzent;

                // First adds every view-model position whose DavonNr is not yet in the data
                // object. For example, with view numbers {1,2,3} and data numbers {2,4}, positions
                // 1 and 3 are added.
                DavonPositionen
                    .Where(x => CurrentDaten.DavonPositionen.All(y => x.DavonNr != y.DavonNr))
                    .ForEach(x => CurrentDaten.AddDavonPosition(x));

                // Then removes the data positions whose DavonNr no longer appears in the view
                // list. Continuing the example, 4 is removed and the data ends as {2,1,3}.
                // Positions added in the previous step are in the view list, so they are never
                // removed again here.
                CurrentDaten.DavonPositionen
                    .Where(x => DavonPositionen.All(y => x.DavonNr != y.DavonNr))
                    .ForEach(x => CurrentDaten.RemoveDavonPosition(x));

                // Written last, after every field assignment. The extended set is converted with
                // an explicit long cast.
                CurrentDaten.DisconnectedProperties = SachkontodatenProperties;
                CurrentDaten.DisconnectedPropertiesEx = (long)SachkontodatenExProperties;
            }
            catch (Exception e)
            {
                // The exception is only traced, not rethrown, so the caller cannot tell whether
                // the copy finished.
                Trace.TraceError($"{nameof(SachkontoEditViewModel)}.{nameof(CurrentChanging)}: {e.Formatted()}");
            }
        }

        #endregion Private Methods
    }
}
