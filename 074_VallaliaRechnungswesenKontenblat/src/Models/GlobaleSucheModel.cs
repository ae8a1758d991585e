/*
 * Holds the filter state for a booking search over an account sheet: a fiscal-year scope plus a
 * mode and operands for date, amount, two document-number texts and entry text. Every filter
 * setter also raises a change for CanSuchen, so bound views re-read it, and reading CanSuchen
 * validates the inputs and writes messages into the matching *Error properties. Suchen re-checks
 * CanSuchen, sets IsBusy, and starts a thread that runs the data-model search and hands the
 * ordered results, with a callback, to Dispatcher.Dispatch. That callback builds the BuchungSimple
 * rows and clears IsBusy, so Dispatcher must be assigned before the first search. Zuruecksetzen
 * restores the defaults, and the click handlers open the booking's account through
 * Kontoblatt.KontoClicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Converters;
using Vallalia.Common.Ui.Utils;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;

// ReSharper disable PossibleInvalidOperationException

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

/// <summary>
/// Implements IFocusHandlerEnterHandler so that pressing Enter in the bound view reaches
/// HandleEnter, which runs a search when the filters validate.
/// </summary>
internal sealed class GlobaleSucheModel : INotifyPropertyChanged, IFocusHandlerEnterHandler
{
    /// <summary>
    /// Null means no year scope; the date checks in CanSuchen then skip the year-range test, and
    /// Suchen sends year id 0.
    /// </summary>
    private WirtschaftsJahr? _wirtschaftsJahr;

    #region Wirtschaftsjahr

    public WirtschaftsJahr? WirtschaftsJahr
    {
        get => _wirtschaftsJahr;
        set
        {
            // Compares by reference, so assigning the same instance raises nothing, while a
            // different instance with equal content still notifies.
            if (ReferenceEquals(value, _wirtschaftsJahr))
            {
                return;
            }

            _wirtschaftsJahr = value;
            OnPropertyChanged(nameof(WirtschaftsJahr));
            // CanSuchen depends on the year because both date bounds are checked against its Start
            // and Ende.
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    #endregion

    public GlobaleSucheModel(KontoblattModel kontoblatt)
    {
        Kontoblatt = kontoblatt;

        // The sheet's default year is the initial scope; Zuruecksetzen restores the same value.
        WirtschaftsJahr = Kontoblatt.VorgabeJahr;
    }

    public KontoblattModel Kontoblatt { get; }

    #region Commands

    private ICommand? _suchenCommand;
    /// <summary>
    /// Created on first access and then reused; the command parameter is ignored, and Suchen itself
    /// returns early when CanSuchen is false.
    /// </summary>
    public ICommand SuchenCommand => _suchenCommand ??= new DelegateCommand(o => Suchen());

    private ICommand? _zuruecksetzenCommand;
    public ICommand ZuruecksetzenCommand => _zuruecksetzenCommand ??= new DelegateCommand(o => Zuruecksetzen());

    #endregion

    #region Datum

    /// <summary>
    /// None marks the date filter as inactive; CanSuchen then clears both date errors.
    /// </summary>
    private DatumFilterTypes _datumFilterType = DatumFilterTypes.None;

    private DateTime? _datumLower;
    private string? _datumLowerError;
    private DateTime? _datumUpper;
    private string? _datumUpperError;
    public DatumFilterTypes DatumFilterType
    {
        get => _datumFilterType;
        set
        {
            if (value == _datumFilterType)
            {
                return;
            }

            _datumFilterType = value;
            OnPropertyChanged(nameof(DatumFilterType));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public DateTime? DatumLower
    {
        get => _datumLower;
        set
        {
            // Nullable Equals compares the wrapped values, so null to null and equal dates are
            // treated as no change.
            if (value.Equals(_datumLower))
            {
                return;
            }

            _datumLower = value;
            OnPropertyChanged(nameof(DatumLower));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public string? DatumLowerError
    {
        get => _datumLowerError;
        set
        {
            if (value == _datumLowerError)
            {
                return;
            }

            _datumLowerError = value;
            OnPropertyChanged(nameof(DatumLowerError));
        }
    }

    public DateTime? DatumUpper
    {
        get => _datumUpper;
        set
        {
            if (value.Equals(_datumUpper))
            {
                return;
            }

            _datumUpper = value;
            OnPropertyChanged(nameof(DatumUpper));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public string? DatumUpperError
    {
        get => _datumUpperError;
        set
        {
            if (value == _datumUpperError)
            {
                return;
            }

            _datumUpperError = value;
            OnPropertyChanged(nameof(DatumUpperError));
        }
    }

    #endregion

    #region Betrag

    private BetragFilterTypes _betragFilterType = BetragFilterTypes.None;
    private decimal? _betragLower;
    private string? _betragLowerError;
    private decimal? _betragUpper;
    private string? _betragUpperError;
    public BetragFilterTypes BetragFilterType
    {
        get => _betragFilterType;
        set
        {
            if (value == _betragFilterType)
            {
                return;
            }

            _betragFilterType = value;
            OnPropertyChanged(nameof(BetragFilterType));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public decimal? BetragLower
    {
        get => _betragLower;
        set
        {
            // The lifted == on decimal? treats two nulls as equal, so clearing an already empty
            // bound raises nothing.
            if (value == _betragLower)
            {
                return;
            }

            _betragLower = value;
            OnPropertyChanged(nameof(BetragLower));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public string? BetragLowerError
    {
        get => _betragLowerError;
        set
        {
            if (value == _betragLowerError)
            {
                return;
            }

            _betragLowerError = value;
            OnPropertyChanged(nameof(BetragLowerError));
        }
    }

    public decimal? BetragUpper
    {
        get => _betragUpper;
        set
        {
            if (value == _betragUpper)
            {
                return;
            }

            _betragUpper = value;
            OnPropertyChanged(nameof(BetragUpper));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public string? BetragUpperError
    {
        get => _betragUpperError;
        set
        {
            if (value == _betragUpperError)
            {
                return;
            }

            _betragUpperError = value;
            OnPropertyChanged(nameof(BetragUpperError));
        }
    }

    #endregion

    #region Belegnummer

    /// <summary>
    /// TextFilterTypes.IstLeer and IstNichtLeer need no operand, so CanSuchen only demands
    /// BelegNummer for the other non-None modes.
    /// </summary>
    private TextFilterTypes _belegnummerFilterType = TextFilterTypes.None;

    private string? _belegNummer;
    private string? _belegNummerError;
    public TextFilterTypes BelegnummerFilterType
    {
        get => _belegnummerFilterType;
        set
        {
            if (value == _belegnummerFilterType)
            {
                return;
            }

            _belegnummerFilterType = value;
            OnPropertyChanged(nameof(BelegnummerFilterType));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public string? BelegNummer
    {
        get => _belegNummer;
        set
        {
            if (value == _belegNummer)
            {
                return;
            }

            _belegNummer = value;
            OnPropertyChanged(nameof(BelegNummer));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public string? BelegNummerError
    {
        get => _belegNummerError;
        set
        {
            if (value == _belegNummerError)
            {
                return;
            }

            _belegNummerError = value;
            OnPropertyChanged(nameof(BelegNummerError));
        }
    }

    #endregion

    #region Belegnummer 2

    private TextFilterTypes _belegnummer2FilterType = TextFilterTypes.None;

    private string? _belegNummer2;
    private string? _belegNummer2Error;
    public TextFilterTypes Belegnummer2FilterType
    {
        get => _belegnummer2FilterType;
        set
        {
            if (value == _belegnummer2FilterType)
            {
                return;
            }

            _belegnummer2FilterType = value;
            OnPropertyChanged(nameof(Belegnummer2FilterType));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public string? BelegNummer2
    {
        get => _belegNummer2;
        set
        {
            if (value == _belegNummer2)
            {
                return;
            }

            _belegNummer2 = value;
            OnPropertyChanged(nameof(BelegNummer2));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public string? BelegNummer2Error
    {
        get => _belegNummer2Error;
        set
        {
            if (value == _belegNummer2Error)
            {
                return;
            }

            _belegNummer2Error = value;
            OnPropertyChanged(nameof(BelegNummer2Error));
        }
    }
    #endregion

    #region Erfassungstext

    private TextFilterTypes _erfassungstextFilterType = TextFilterTypes.None;

    private string? _erfassungstext;
    private string? _erfassungstextError;
    public TextFilterTypes ErfassungstextFilterType
    {
        get => _erfassungstextFilterType;
        set
        {
            if (value == _erfassungstextFilterType)
            {
                return;
            }

            _erfassungstextFilterType = value;
            OnPropertyChanged(nameof(ErfassungstextFilterType));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public string? Erfassungstext
    {
        get => _erfassungstext;
        set
        {
            if (value == _erfassungstext)
            {
                return;
            }

            _erfassungstext = value;
            OnPropertyChanged(nameof(Erfassungstext));
            OnPropertyChanged(nameof(CanSuchen));
        }
    }

    public string? ErfassungstextError
    {
        get => _erfassungstextError;
        set
        {
            if (value == _erfassungstextError)
            {
                return;
            }

            _erfassungstextError = value;
            OnPropertyChanged(nameof(ErfassungstextError));
        }
    }
    #endregion

    /// <summary>
    /// Not a pure getter: each read sets all seven *Error properties, each of which raises its own
    /// change event when its value differs.
    /// </summary>
    public bool CanSuchen
    {
        get
        {
            // With every filter at None the getter returns false before any validation, so the
            // error properties keep whatever a previous read left in them.
            var oneIsSet =
                DatumFilterType != DatumFilterTypes.None ||
                BetragFilterType != BetragFilterTypes.None ||
                BelegnummerFilterType != TextFilterTypes.None ||
                Belegnummer2FilterType != TextFilterTypes.None ||
                ErfassungstextFilterType != TextFilterTypes.None;

            if (!oneIsSet)
            {
                return false;
            }

            #region validate
            // Example: with a year running from 1 Jan to 31 Dec and DatumLower set to 15 Mar of
            // the next year, DatumLowerError gets the out-of-year message. With WirtschaftsJahr
            // null, the lifted comparisons against null yield false, so any non-null date passes.
            if (DatumFilterType != DatumFilterTypes.None)
            {
                if (DatumLower == null)
                {
                    DatumLowerError = "Die Eingabe ist leer oder ungültig";
                }
                else if (DatumLower < WirtschaftsJahr?.Start || DatumLower > WirtschaftsJahr?.Ende)
                {
                    DatumLowerError = "Die Eingabe liegt außerhalb des Wirtschaftsjehres";
                }
                else
                {
                    DatumLowerError = null;
                }

                // Only the Zwischen mode uses the upper date; for every other active date mode the
                // upper error is cleared rather than left over from an earlier check.
                if (DatumFilterType == DatumFilterTypes.Zwischen)
                {
                    if (DatumUpper == null)
                    {
                        DatumUpperError = "Die Eingabe ist leer oder ungültig";
                    }
                    else if (DatumLower > DatumUpper)
                    {
                        // The order check runs before the range check, so when both fail the user
                        // sees the order message. A null DatumLower makes the comparison false,
                        // and DatumLowerError already reports that case.
                        DatumUpperError = "Das Suche-Von-Datum muss vor dem Suche-Bis-Datum liegen";
                    }
                    else if (DatumUpper < WirtschaftsJahr?.Start || DatumUpper > WirtschaftsJahr?.Ende)
                    {
                        DatumUpperError = "Die Eingabe liegt außerhalb des Wirtschaftsjehres";
                    }
                    else
                    {
                        DatumUpperError = null;
                    }
                }
                else
                {
                    // Clearing here matters because CanSuchen ANDs all error fields, and a stale
                    // upper error would block the search.
                    DatumUpperError = null;
                }
            }
            else
            {
                DatumLowerError = null;
                DatumUpperError = null;
            }
            if (BetragFilterType != BetragFilterTypes.None)
            {
                // The lower amount is only checked for presence; there is no range limit, so
                // negative and zero amounts are accepted.
                BetragLowerError = BetragLower == null
                    ? "Die Eingabe ist leer oder ungültig"
                    : null;
                if (BetragFilterType == BetragFilterTypes.Zwischen)
                {
                    if (BetragUpper == null)
                    {
                        BetragUpperError = "Die Eingabe ist leer oder ungültig";
                    }
                    else if (BetragLower > BetragUpper)
                    {
                        // Only a strictly greater lower bound fails, so equal bounds such as 100
                        // to 100 pass and search for one exact amount.
                        BetragUpperError = "Der Suche-Von-Betrag muss kleiner als der Suche-Bis-Betrag sein";
                    }
                    else
                    {
                        BetragUpperError = null;
                    }
                }
                else
                {
                    BetragUpperError = null;
                }
            }
            else
            {
                BetragLowerError = null;
                BetragUpperError = null;
            }
            // The IsNullOrEmpty check means an empty string and null count alike, while
            // whitespace-only text passes.
            if (BelegnummerFilterType != TextFilterTypes.None
                && BelegnummerFilterType != TextFilterTypes.IstLeer
                && BelegnummerFilterType != TextFilterTypes.IstNichtLeer)
            {
                BelegNummerError = string.IsNullOrEmpty(BelegNummer)
                    ? "Die Eingabe ist leer oder ungültig"
                    : null;
            }
            else
            {
                BelegNummerError = null;
            }
            if (Belegnummer2FilterType != TextFilterTypes.None
                && Belegnummer2FilterType != TextFilterTypes.IstLeer
                && Belegnummer2FilterType != TextFilterTypes.IstNichtLeer)
            {
                BelegNummer2Error = string.IsNullOrEmpty(BelegNummer2)
                    ? "Die Eingabe ist leer oder ungültig"
                    : null;
            }
            else
            {
                BelegNummer2Error = null;
            }
            if (ErfassungstextFilterType != TextFilterTypes.None
                && ErfassungstextFilterType != TextFilterTypes.IstLeer
                && ErfassungstextFilterType != TextFilterTypes.IstNichtLeer)
            {
                ErfassungstextError = string.IsNullOrEmpty(Erfassungstext)
                    ? "Die Eingabe ist leer oder ungültig"
                    : null;
            }
            else
            {
                ErfassungstextError = null;
            }
            #endregion

            // True only if the validation above left every error field null; the text and number
            // operands are not checked beyond this point.
            return DatumLowerError == null
                   && DatumUpperError == null
                   && BetragLowerError == null
                   && BetragUpperError == null
                   && BelegNummerError == null
                   && BelegNummer2Error == null
                   && ErfassungstextError == null;
        }
    }

    private List<BuchungSimple>? _ergebnisse;
    public List<BuchungSimple>? Ergebnisse
    {
        get => _ergebnisse;
        set
        {
            // List uses reference equality here, so a newly built list always notifies even when
            // its rows match the old ones.
            if (Equals(value, _ergebnisse))
            {
                return;
            }

            _ergebnisse = value;
            OnPropertyChanged(nameof(Ergebnisse));
        }
    }

    private ICommand? _alleZeitraeumeCommand;
    /// <summary>
    /// Clearing the year scope makes Suchen send year id 0 and lets each result row look up its own
    /// year from its WirtschaftsjahrId.
    /// </summary>
    public ICommand AlleZeitraeumeCommand => _alleZeitraeumeCommand ??= new DelegateCommand(o => WirtschaftsJahr = null);

    private bool _isBusy;
    /// <summary>
    /// Set before the search thread starts and cleared inside the dispatched callback, so it stays
    /// true until the results are assigned.
    /// </summary>
    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            if (value == _isBusy)
            {
                return;
            }

            _isBusy = value;
            OnPropertyChanged(nameof(IsBusy));
        }
    }

    /// <summary>
    /// The getter is private, so the value can only be injected from outside; Suchen dereferences
    /// it without a null check.
    /// </summary>
    public Dispatcher Dispatcher { private get; set; } = null!;

    private void Zuruecksetzen()
    {
        WirtschaftsJahr = Kontoblatt.VorgabeJahr;
        DatumFilterType = DatumFilterTypes.None;
        DatumLower = null;
        DatumUpper = null;
        BetragFilterType = BetragFilterTypes.None;
        BetragLower = null;
        BetragUpper = null;
        BelegnummerFilterType = TextFilterTypes.None;
        // The text fields are reset to empty strings, not null; both count as missing for the
        // IsNullOrEmpty checks in CanSuchen.
        BelegNummer = string.Empty;
        Belegnummer2FilterType = TextFilterTypes.None;
        BelegNummer2 = string.Empty;
        ErfassungstextFilterType = TextFilterTypes.None;
        Erfassungstext = string.Empty;
        // Null results drop the previous result list from any bound view.
        Ergebnisse = null;
    }

    public void Suchen()
    {
        // Reading CanSuchen here also refreshes the error messages, so a blocked search still
        // shows the user why.
        if (!CanSuchen)
        {
            return;
        }

        IsBusy = true;
        // All Search arguments are evaluated inside this thread, so the filter properties are read
        // off the calling thread. Unset bounds are passed as DateTime.MinValue and 0, and the mode
        // converter turns each filter type into the data layer's search mode.
        new Thread(() =>
        {
            // OrderBy and ThenBy are deferred, so sorting by Belegdatum and then Nummer runs when
            // ToList enumerates the sequence inside the callback.
            Dispatcher.Dispatch(e =>
                {
                    // WirtschaftsJahr is read when the callback runs, not when the search started.
                    // If it is null there, each row gets the year looked up from its own
                    // WirtschaftsjahrId.
                    Ergebnisse = e.Select(bbb => new BuchungSimple(Kontoblatt, WirtschaftsJahr ?? Kontoblatt.GetWirtschaftsjahr(bbb.WirtschaftsjahrId), bbb)).ToList();
                    IsBusy = false;
                },
                Kontoblatt.SystemModel.DataModel.Search(
                            Kontoblatt.DataModel.MandantId,
                            WirtschaftsJahr?.Wirtschaftsjahr.Id ?? 0,
                            EnumDbSearchModeConverter.Convert(DatumFilterType),
                            DatumLower ?? DateTime.MinValue,
                            DatumUpper ?? DateTime.MinValue,
                            EnumDbSearchModeConverter.Convert(BetragFilterType),
                            BetragLower ?? default,
                            BetragUpper ?? default,
                            EnumDbSearchModeConverter.Convert(BelegnummerFilterType),
                            BelegNummer,
                            EnumDbSearchModeConverter.Convert(Belegnummer2FilterType),
                            BelegNummer2,
                            EnumDbSearchModeConverter.Convert(ErfassungstextFilterType),
                            Erfassungstext)
                        .OrderBy(bbb => bbb.Belegdatum)
                        .ThenBy(bbb => bbb.Nummer),
                DispatcherPriority.Input);
        }).StartInBackground();
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler? PropertyChanged;

    [NotifyPropertyChangedInvocator]
    private void OnPropertyChanged(string propertyName)
    {
        // The null-conditional call skips raising when no handler is attached.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion

    /// <summary>
    /// Opens the booking's account, or its counter account when Konto is null, sorted by Datum
    /// ascending and positioned on the booking's Id. It always reports the double click as handled.
    /// </summary>
    [PublicAPI]
    public bool RowDoubleClicked(BuchungSimple buchungSimple, MouseButtonEventArgs mouseButtonEventArgs,string what)
    {
        Kontoblatt.KontoClicked(Kontoblatt.Buchungsart, buchungSimple.WirtschaftsJahr, buchungSimple.Konto ?? buchungSimple.GegenKonto, "Datum", ListSortDirection.Ascending, null,
            null, null, buchungSimple.Id);

        return true;
    }

    /// <summary>
    /// Returns true even when CanSuchen is false, so Enter counts as handled whether or not a
    /// search starts.
    /// </summary>
    public bool HandleEnter(
        FrameworkElement element,
        object parameter)
    {
        if (CanSuchen)
        {
            Suchen();
        }
        return true;
    }

    /// <summary>
    /// Single clicks are never handled here, so returning false leaves them to the caller's default
    /// behaviour.
    /// </summary>
    public bool CellClicked(BuchungSimple buchungSimple, string column)
    {
        return false;
    }

    /// <summary>
    /// Only the GegenKonto column is handled. It prefers the counter account and falls back to
    /// Konto, the reverse order of RowDoubleClicked. Other columns return false so the caller can
    /// process the double click.
    /// </summary>
    public bool CellDoubleClicked(BuchungSimple buchungSimple, string column)
    {
        if (column == "GegenKonto")
        {
            Kontoblatt.KontoClicked(Kontoblatt.Buchungsart, buchungSimple.WirtschaftsJahr, buchungSimple.GegenKonto ?? buchungSimple.Konto, "Datum", ListSortDirection.Ascending, null,
                null, null, buchungSimple.Id);
            return true;
        }
        return false;
    }
}
