/*
 * Declares the state of the sealed, partial account display model: it takes history handling from
 * KontoHistoryModel and declares change notification, parsing, sorted-bookings, auto-complete and
 * keyboard interfaces. Private constant keys carry ParsingValue or ParsingPrediacte attributes,
 * which pair a display name and a German description, plus a format hint for values. The fields
 * below hold filter choices, opening and closing totals, the display and filter date range,
 * permission flags, commands and the docking layout document. Field initializers run at
 * construction: one draws the instance id and another sets one flag to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kommentare;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;
using Xceed.Wpf.AvalonDock.Layout;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    [DebuggerDisplay("{DisplayNummer} {Start} {Name}")]
    [ParsingClass("Konto", "Werte und Prädikate eines Kontos")]
    internal sealed partial class KontoDisplayModel : KontoHistoryModel, INotifyPropertyChanged, IAmParsing, ISortedBuchungenContainer, Vallalia.Data.IAutoCompleteProvider, IDigestKeyboard
    {
        /// <summary>
        /// Each key constant is a lower-case, compile-time string and private to the class. Its
        /// attribute gives the display name, a description and a format hint; for example, "Double,
        /// Default'F'" marks a double with an F format by default. Keys whose hint says "wird
        /// ignoriert" describe a value that takes no format.
        /// </summary>
        [ParsingValue("SpaltenBreite", "Die Spaltenbreite an einer bestimmten Index-Position", "Double, Default'F'")]
        private const String SpaltenBreiteS = "spaltenbreite";
        [ParsingValue("SpaltenTitel", "Der Spaltentitel an einer bestimmten Index-Position", "String, wird ignoriert")]
        private const String SpaltenTitelS = "spaltentitel";
        [ParsingValue("WrapErfassungsText", "'Wrap' oder 'NoWrap', je nach Anwender-Option", "Wird ignoriert")]
        private const String WrapErfassungsTextS = "wraperfassungstext";
        [ParsingValue("KontoNummer", "Die angezeigte Kontonummer", "String, wird ignoriert")]
        private const String KontoNummerS = "kontonummer";
        [ParsingValue("KontoName", "Der angezeigte Kontoname", "String, wird ignoriert")]
        private const String KontoNameS = "kontoname";
        [ParsingValue("AnzeigeStart", "Das Anfangsdatum der Anzeige (oder des Zeitraums, falls keine Einschränkung)", "DateTime, Default 'd'")]
        private const String AnzeigeStartS = "anzeigestart";
        [ParsingValue("AnzeigeEnde", "Das Endedatum der Anzeige (oder des Zeitraums, falls keine Einschränkung)", "DateTime, Default 'd'")]
        private const String AnzeigeEndeS = "anzeigeende";
        [ParsingValue("WirtschaftsJahrStart", "Das Anfangsdatum des Zeitraums", "DateTime, Default 'd'")]
        private const String WirtschaftsjahrStartS = "wirtschaftsjahrstart";
        [ParsingValue("WirtschaftsJahrEnde", "Das Endedatum des Zeitraums", "DateTime, Default 'd'")]
        private const String WirtschaftsjahrEndeS = "wirtschaftsjahrende";
        [ParsingValue("VorJahr", "Das Endedatum des vorangehenen Wirtschaftsjahres", "DateTime, Default 'd'")]
        private const String VorJahrS = "vorjahr";
        [ParsingValue("VorVorJahr", "Das Endedatum des vor-vorangehenen Wirtschaftsjahres", "DateTime, Default 'd'")]
        private const String VorVorJahrS = "vorvorjahr";
        [ParsingValue("VorVorVorJahr", "Das Endedatum des vor-vor-vorangehenen Wirtschaftsjahres", "DateTime, Default 'd'")]
        private const String VorVorVorJahrS = "vorvorvorjahr";
        [ParsingValue("AnfangsEBWert", "Der EB-Wert zu Beginn der Ansicht", "Decimal, Default N2")]
        private const String AnfangsEbWertS = "anfangsebwert";
        [ParsingValue("AnfangsBetragSoll", "Der Soll-Betrag zu Beginn der Ansicht", "Decimal, Default N2")]
        private const String AnfangsBetragSollS = "anfangsbetragsoll";
        [ParsingValue("anfangsbetraghaben", "Der Haben-Betrag zu Beginn der Ansicht", "Decimal, Default N2")]
        private const String AnfangsBetragHabenS = "anfangsbetraghaben";
        [ParsingValue("saldoalt", "Der Saldo zu Beginn der Ansicht", "Decimal, Default N2")]
        private const String SaldoAltS = "saldoalt";
        [ParsingValue("VorJahrSaldo", "Der Saldo zum Ende des Vor-Vorjahres", "Decimal, Default N2")]
        private const String VorJahrSaldoS = "vorjahrsaldo";
        [ParsingValue("VorVorJahrSaldo", "Der Saldo zum Ende des Vor-Vor-Vorjahres", "Decimal, Default N2")]
        private const String VorVorJahrSaldoS = "vorvorjahrsaldo";
        [ParsingValue("VorVorVorJahrSaldo", "Der Saldo zum Ende des Vorjahres", "Decimal, Default N2")]
        private const String VorVorVorJahrSaldoS = "vorvorvorjahrsaldo";
        [ParsingValue("GebuchtBis", "Das Datum der letzten Buchung im Zeitraum (ohne Einschränkung)", "DateTime, Default 'd'")]
        private const String GebuchtBisS = "gebuchtbis";
        [ParsingValue("AbstimmStatus", "Der Abstimmstatus des Kontos", "String, wird ignoriert")]
        private const String AbstimmStatusS = "abstimmstatus";
        [ParsingValue("EndEBWert", "Der EB-Wert am Ende der Ansicht", "Decimal, Default N2")]
        private const String EndEbWertS = "endebwert";
        [ParsingValue("EndBetragSoll", "Die Soll-Summe am Ende der Ansicht", "Decimal, Default N2")]
        private const String EndBetragSollS = "endbetragsoll";
        [ParsingValue("EndBetragHaben", "Die Haben-Summe am Ende der Ansicht", "Decimal, Default N2")]
        private const String EndBetragHabenS = "endbetraghaben";
        [ParsingValue("SaldoNeu", "Der Saldo am Ende der Ansicht", "Decimal, Default N2")]
        private const String SaldoNeuS = "saldoneu";
        [ParsingValue("TemplateImage", "Ein Bild aus dem Vorlagenverzeichnis", "Bilddateiname mit Endung und ohne Pfad")]
        private const String TemplateImageS = "templateimage";
        /// <summary>
        /// The two predicate keys carry a name and a description but no format hint. IsDateFiltered
        /// covers a time filter; IsFiltered covers any filter other than a time filter.
        /// </summary>
        [ParsingPrediacte("IsDateFiltered", "Ist ein Zeitfilter aktiv")]
        private const String IsDateFilteredS = "isdatefiltered";
        [ParsingPrediacte("IsFiltered", "Ist irgendein Filter außer einem Zeitfilter aktiv")]
        private const String IsFilteredS = "isfiltered";
        [ParsingValue("DisplayType", "Darstellungstyp: Fibu, Steuer- oder Handelsbilanz", "String, wird ignoriert")]
        private const String DisplayTypeS = "displaytype";

        #region fields

        #region FilterSettings

        //Filter
        private List<KontoSearchResult> _gegenKonten;
        /// <summary>
        /// Together with _showSettingFilter and _showSettingColumns, this flag is declared
        /// separately for the time, filter and column settings.
        /// </summary>
        private bool _showSettingTime;
        private bool _showSettingFilter;
        private bool _showSettingColumns;
        private bool _ignoreChange;
        private List<FilterContentItem> _textbausteine;
        private List<FilterContentItem> _kostenstellen;
        /// <summary>
        /// Unlike the two List fields above it, the Abstimmkennzeichen entries are held in an
        /// ObservableCollection, which raises collection-changed events when items are added or
        /// removed.
        /// </summary>
        private ObservableCollection<FilterContentItem> _abstimmkennzeichen;

        #endregion FilterSettings

        #region displaymodel

        #region dates

        #endregion dates
        #region oben

        /// <summary>
        /// These decimals start at zero. The three prior-year end balances declared below are
        /// nullable, so a missing value stays distinct from a zero balance.
        /// </summary>
        private Decimal _obenEbWert;
        private Decimal _obenBetragSoll;
        private Decimal _obenBetragHaben;

        private Decimal _obenSaldoAlt;

        /// <summary>
        /// The three prior-year values are explicitly initialized to null, which is already the
        /// default for Decimal?.
        /// </summary>
        private Decimal? _obenVorjahrEnde = null, _obenVorVorjahrEnde = null, _obenVorVorVorjahrEnde = null;
        #endregion oben
        #region mitte

        #endregion mitte

        #region unten

        /// <summary>
        /// This value is nullable, so "no date" stays separate from any real DateTime value.
        /// </summary>
        private DateTime? _untenGebuchtBis = null;

        private Decimal _untenEbWert;
        private Decimal _untenBetragSoll;
        private Decimal _untenBetragHaben;
        private Decimal _untenSaldoNeu;
        /// <summary>
        /// Unlike the private fields, Allbuchungen is internal and can be read and replaced by any
        /// code in the same assembly.
        /// </summary>
        internal List<Buchung> Allbuchungen;
        #endregion unten

        /// <summary>
        /// A ListCollectionView wraps a list so that it can be sorted, filtered and grouped for
        /// display. This field is internal, like Allbuchungen.
        /// </summary>
        internal ListCollectionView BuchungenRaw;

        #endregion displaymodel


        /// <summary>
        /// The width and title arrays are indexed by column position, which matches the
        /// SpaltenBreite and SpaltenTitel keys described "an einer bestimmten Index-Position".
        /// </summary>
        private double[] _colWidth;
        private string[] _colName;
        private ISearchResult _gotoKonto;

        #endregion fields

        #region parsing fields

        private Buchung _aktuelleBuchung;
        private int _historyIndex;
        private DateTime? _anzeigeMonat;
        /// <summary>
        /// The filter start and end are nullable and explicitly set to null. The display start and
        /// end below are plain DateTime and default to DateTime.MinValue until assigned.
        /// </summary>
        private DateTime? _filterStart = null;
        private DateTime? _filterEnde = null;
        private DateTime _displayStart;
        private DateTime _displayEnde;

        /// <summary>
        /// Each text filter holds two parts: a TextFilterTypes value and the filter text, for both
        /// the Erfassungstext and the Belegnummer.
        /// </summary>
        private TextFilterTypes _erfassungstextFilterType;
        private TextFilterTypes _belegnummerFilterType;
        private String _erfassungstextFilterText;
        private String _belegnummerFilterText;
        private KontoSearchResult _filterGegenkonto;
        private FilterContentItem _filterTextbaustein;
        private FilterContentItem _filterKostenstelle;
        private FilterContentItem _filterAbstimmkennzeichen;

        private bool _loaded;

        /// <summary>
        /// The capture id and number are nullable longs, so null is held apart from any numeric
        /// value, including zero.
        /// </summary>
        private long? _erfassungsId;
        private long? _erfassungsNummer;
        private int _sortCount;

        private DateTime? _prevMonth;
        private DateTime? _nextMonth;

        #endregion parsing fields

        #region my fields

        private bool _hasAnyDocument;

        /// <summary>
        /// _isNotAbstimming starts as true while _isAbstimming defaults to false, so at
        /// construction the pair holds opposite values.
        /// </summary>
        private bool _isNotAbstimming = true;
        private bool _isAbstimming;
        private bool _showKontoInfos;
        private bool _isCompactAbstimming;
        private AbstimmModel _abstimmModel;

        /// <summary>
        /// These three permission flags are bool?, which gives them a null state in addition to
        /// true and false.
        /// </summary>
        private bool? _hasAbstimmenPrivilege;
        private bool? _hasExportAbschlussPrivilege;
        private bool? _hasExportFibuPrivilege;

        /// <summary>
        /// The id is drawn from KontenblattSingleton.Instance.GetNextId() while field initializers
        /// run, before the body of any constructor.
        /// </summary>
        private long _id = KontenblattSingleton.Instance.GetNextId();

        private bool _focusAbstimmung;


        #endregion my fields

        #region LayoutDocument implementiereung

        private LayoutDocument _layoutDocument;
        private DisplayType _displayType;
        private List<DisplayType> _displayTypes;
        private KommentareManagement _kommentareManagement;
        private KommentareForm _kommentareWindow;

        /// <summary>
        /// A readonly field can be assigned only in an initializer or a constructor. This one has
        /// no initializer, so it stays null unless a constructor sets it. A DispatcherTimer raises
        /// its Tick on the dispatcher thread.
        /// </summary>
        private readonly DispatcherTimer _msgtimer;

        /// <summary>
        /// The readonly modifier fixes only the list reference; items can still be added and
        /// removed. This field likewise has no initializer here.
        /// </summary>
        private readonly List<long> kontoToRefresh;
        private bool _isActive;
        private string _prevYearTooltip;
        private string _nextYearTooltip;
        /// <summary>
        /// The selected items are held as a non-generic IList, so the elements are typed as object.
        /// </summary>
        private IList _selectedItems;
        private bool _hasStartetKorrektur;
        private string _toolTipDatumsspalte;
        /// <summary>
        /// Like the permission flags, _isBankKonto and _canKommentare are bool?, and null is a
        /// separate third state.
        /// </summary>
        private bool? _isBankKonto;
        private bool? _canKommentare;
        private string _sortColumn;

        #endregion LayoutDocument implementiereung
        private bool _showHauptBuchungen;

        /// <summary>
        /// The explicit = 0 matches the default of decimal. These three sums are kept apart from
        /// the _untenBetragSoll, _untenBetragHaben and _untenSaldoNeu fields declared earlier.
        /// </summary>
        private decimal _untenSummeSoll = 0;
        private decimal _untenSummeHaben = 0;
        private decimal _untenSummeSaldo = 0;


        private bool _hasMultiSelection;

        /// <summary>
        /// Each command field holds an ICommand, which is an Execute and CanExecute pair, and
        /// starts as null.
        /// </summary>
        private ICommand _filterGegenKontoCommand;

        private ICommand _chooseGegenKontoCommand;

        private ICommand _copyErfUrlCommand;
        private ICommand _copyErfLinkCommand;

        private ICommand _showKamCommand;

        private String _quickFilter;



        private bool _kontoSuchBoxIsFocused;

        /// <summary>
        /// Two separate flags are declared for the abgestimmte Erfassungen: one to hide them and
        /// one to show them.
        /// </summary>
        private bool _abgestimmteErfassungenAusblenden;

        private bool _showAbgestimmteErfassungen;
        private string _prevYearButtonText;
        private string _nextYearButtonText;
        /// <summary>
        /// The previous and next WirtschaftsJahr are held next to their own button texts and the
        /// tooltips declared above.
        /// </summary>
        private WirtschaftsJahr _prevWirtschaftsjahr;
        private WirtschaftsJahr _nextWirtschaftsjahr;
        private string _currentYearButtonText;
        private ICommand _zinsRechnerCommand;
        /// <summary>
        /// As with kontoToRefresh, only the reference is readonly; the list of temporary file names
        /// can still change.
        /// </summary>
        private readonly List<string> _tempFilesToDelete;
    }
}
