/*
 * Backs the create-or-edit dialog for a Sachkonto, with three constructors that each pick a mode.
 * One builds a new archive account for an ArchivKennzeichnen of Vallalia or Kanzlei. One builds a
 * new account for a Mandant, optionally copied from a reference account. One loads an existing
 * account by its id. Each mode starts loading asynchronously through Initialize and, only if that
 * succeeds, runs InitializeNavigation and SetTitle, then in the Mandant and id modes chooses the
 * start tab or focus. For a new Mandant account, InitializeReference first fills the shared _konto
 * and _wj fields on a pool thread so that Initialize can work on the prepared account.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.CoreExtensions;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.InjectionAttributes;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Helpers;
using DrariRia.UI.Interfaces;
using DrariRia.UI.Messages;
using DrariRia.UI.Models;
using DrariRia.UI.Properties;
using DrariRia.UI.Views;
using Vallalia.UI;
using Vallalia.UI.Helpers;
using MediatR;
using CoreExtensions = Vallalia.BusinessObjects.CoreExtensions;

#nullable enable

namespace DrariRia.UI.ViewModels
{
    internal partial class SachkontoEditViewModel : DialogEditViewModelBase
    {
        #region Fields

        /// <summary>
        /// Zero when the archive constructor is used or the id constructor gets no mandant; the
        /// mandant constructor rejects values of 0 or below.
        /// </summary>
        private readonly long _mandantId;
        private long _mandantNr;
        /// <summary>
        /// In the mandant constructor this stays null until InitializeReference assigns it, which
        /// is why that method checks it for null before building a blank account.
        /// </summary>
        private Sachkonto _konto;
        private Sachkonto? _archivKonto;
        /// <summary>
        /// Taken from the creation or edit options; InitializeReference may load the current Fibu
        /// year into it when a Kontonummer is given but no year.
        /// </summary>
        private Wirtschaftsjahr? _wj;

        private bool _isSettingArchiveValue;
        private bool _isInitializingValues = false;
        private bool _isZuordnungInitalized = false;
        /// <summary>
        /// Set by both creating constructors so that info messages raised while a new account is
        /// being set up stay hidden.
        /// </summary>
        private bool _forceHideMessage = false;
        private bool _showInfoMessage;
        #endregion

        #region Properties

        /// <summary>
        /// Defaults to today's date when the view model is created.
        /// </summary>
        private DateTime _stichtag = DateTime.Today;

        private DisconnectedSachkontoProperties _sachkontoProperties;
        private DisconnectedSachkontodatenProperties _sachkontodatenProperties;
        private DisconnectedSachkontodatenExProperties _sachkontodatenExProperties;

        private Sachkontodaten? _currentDaten;

        public IDictionary<string, string> ValidationErrorsCurrent { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> ValidationErrorsCommon { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> ValidationErrorsFunction { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> ValidationErrorsKonto { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> ValidationErrorsKam { get; } = new Dictionary<string, string>();

        private bool _isVerdichtbar = true;

        private bool _isSelectedVerdichtbar = true;

        private bool _isVallaliaArchivKonto;

        private bool _isArchivKonto;

        private bool _hasArchivKonto;

        private int _tabIndex;

        private string _nummer;

        private ISearchResult? _unterkontoVon;

        private string _indexnummer;

        private KeyValuePair<Kontenfachbereiche, string> _selectedFachbereich;

        private string _erweiterteBezeichnung;

        private string _bezeichnungFibu;

        private string _bezeichnungAbschluss;

        private string _fremdbezeichnungFibu;

        private string _fremdbezeichnungAbschluss;

        private string _bemerkungen;

        private string _selektion;

        private DateTime? _validFrom;

        private DateTime? _validTo;

        private bool _hasBuchungssperre;

        private bool _isFibuJahreswechsel;

        private bool _isAbstimmen;

        private bool _isOposAnzeige;

        private bool _isWorkflow;

        private bool _useMengen;

        private bool _ignoreUstVa;

        private bool _isFakturaRelevant;

        private bool _isWorkflowRelevant;

        private bool _hasEditRights = true;

        private KeyValuePair<Kontenzuordnung, string> _selectedKontenzuordnung;

        private KeyValuePair<Kontenzuordnung, string> _selectedKontenzuordnung43;

        private KeyValuePair<Kontenarten, string> _selectedKontenart;

        private KeyValuePair<Kontenfunktionen, string> _selectedKontenfunktion;

        private Currency _selectedWaehrung;

        private KeyValuePair<Kontenklassen, string> _selectedKontenklasse;

        private KeyValuePair<KontenGegenstandswerte, string> _selectedGegenstandswertBilanz;

        private KeyValuePair<KontenGegenstandswerte, string> _selectedGegenstandswert43;

        private KeyValuePair<KKEEntwicklungsarten, string> _selectedKapKontenEntwicklungsart;

        private KeyValuePair<Steuerbereiche, string> _selectedSteuerbereich;

        private KeyValuePair<KontenVerdichtung, string> _selectedVerdichtung;

        private BuchungTextbaustein? _selectedTextbaustein;

        private ISearchResult? _steuerschluessel;

        private ISearchResult? _kontoEb;

        private ISearchResult? _kontoKonsolidierung;

        private ISearchResult? _kontoVerdichtung;

        private ISearchResult? _kontoAutoUmbuchung;

        private ISearchResult? _kontoLaufendeAfA;

        private ISearchResult? _kontoSonderAfa;

        private ISearchResult? _kontoFoerdermittel;

        private ISearchResult? _kontoInterim;

        private ISearchResult? _kontoInterimDebitor;

        private ISearchResult? _kontoInterimKreditor;

        private ISearchResult? _kostenstelle;

        private ISearchResult? _kostentraeger;

        private ISearchResult? _kontoUmbuchung;

        private KeyValuePair<SachkontoUmbKontotyp, string> _selectedUmbuchungsFunktion;

        private decimal _umbuchungProzent;

        private DavonPositionen? _selectedAddableDavonPosition;

        private IList<DavonPositionen>? _davonPositionen;

        private DavonPositionen? _selectedDavonPosition;

        private IList<KeyValuePair<KamSachkontoTyp, string>> _kamKontoTypes;

        private KeyValuePair<KamSachkontoTyp, string> _selectedKamKontoType;

        private string _kamKontoName;

        /// <summary>
        /// Starts true, but both creating constructors switch HasKam to false through the property.
        /// </summary>
        private bool _hasKam = true;

        private bool _useKamDataDownloader;

        private bool _useZahlungsverkehr;

        private DateTime? _kontoauszuegeAb;

        private bool _useBuchungsdatum;

        private string _exportPfadLastschrift;

        private string _exportPfadUeberweisung;

        private string _sepaFileAdditionalName;

        private bool _useBankverbindung;

        private Bankverbindung _bankverbindung;

        private int _bankValidationErrorsCount = 0;

        private IList<BuchungTextbaustein>? _textbausteine;

        private IList<Currency>? _waehrungen;

        private IList<KontoZuordnungModel>? _kontoZuordnungen;

        private IList<Kontenplan>? _kontenplaene;

        private Kontenplan? _selectedKontenplan;

        private bool _showNewKontoNummer;

        private string _newKontoNummer;

        private KeyValuePair<Kontenklassen, string> _newKontoKontenklasse;

        #endregion

        #region Constructors

        public SachkontoEditViewModel(ArchivKennzeichnen archivKz)
        {
            // The or-pattern lets only Vallalia and Kanzlei through; any other value, including an
            // undefined enum value, throws.
            if (archivKz is not (ArchivKennzeichnen.Vallalia or ArchivKennzeichnen.Kanzlei))
            {
                throw new ArgumentException("Das Archivkennzeichen muss Vallalia bzw. Kanzlei sein", nameof(archivKz));
            }

            _konto = new Sachkonto { ArchivKz = archivKz };
            // Gives the blank archive account its first data record, dated DateTime.MinValue,
            // before Initialize runs.
            _konto.AddDaten(DateTime.MinValue);
            IsNew = true;
            HasKam = false;

            // hide any info messages that occur
            _forceHideMessage = true;

            // NotOnFaulted skips navigation and title setup when Initialize throws;
            // ExecuteSynchronously runs the continuation on the thread that completed Initialize.
            var taskInit = Initialize(null).ContinueWith(_ =>
            {
                InitializeNavigation();
                SetTitle();
            }, TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }

        public SachkontoEditViewModel(long mandantId, SachkontoCreationOptionsModel options = null)
        {
            if (mandantId <= 0)
            {
                throw new ArgumentException($"Die MandantenId muss größer als 0 sein: {mandantId}");
            }

            _mandantId = mandantId;
            _wj = options?.Wirtschaftsjahr;
            IsNew = true;
            HasKam = false;

            // hide any info messages that occur
            _forceHideMessage = true;

            // InitializeReference must finish before Initialize(null) runs, because Initialize
            // works on the _konto it sets up. The inner Task.WaitAll blocks a pool thread until
            // Initialize finishes, so the final continuation only sees fully loaded values. When
            // InitializeReference fails, its error is shown, the dialog closes and nothing more
            // is loaded.
            var taskInit = InitializeReference(options).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    var ex = t.Exception.GetBaseException();
                    Trace.TraceError("SachkontoEditViewModel.InitializeReference: " + ex.Formatted());
                    // The callback passed here closes the dialog flagged with hasError.
                    ShowMessageBox(ex, _ => Close(null, hasError: true), false);
                }
                // Wait rethrows the fault as an AggregateException, so this continuation faults as
                // well and the NotOnFaulted continuation below is skipped.
                t.Wait();
                Task.WaitAll(Initialize(null));
            }).ContinueWith(_ =>
            {
                InitializeNavigation();
                SetTitle();

                // The == true comparison treats null options as false; the tab at index 5 is
                // opened for StartOnTabKontenzuordnung, otherwise focus moves to the Fibu
                // description only when a Nummer is already filled in.
                if (options?.StartOnTabKontenzuordnung == true)
                {
                    TabIndex = 5;
                }
                else if (!string.IsNullOrWhiteSpace(Nummer))
                {
                    (Owner as ISachkontoEditDialog)?.FocusKontobezeichnungFibuTextbox();
                }
            }, TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }

        public SachkontoEditViewModel(long kontoId, long? mandantId, SachkontoEditOptionsModel options = null)
        {
            if (kontoId <= 0)
            {
                throw new ArgumentException($"Die KontoId muss größer als 0 sein: {kontoId}", nameof(kontoId));
            }

            // An absent mandant becomes 0, the same value the archive constructor leaves in the
            // field.
            _mandantId = mandantId ?? 0;
            _wj = options?.Wirtschaftsjahr;

            var taskInit = Initialize(kontoId).ContinueWith(_ =>
            {
                InitializeNavigation();
                SetTitle();

                // Unlike the mandant constructor, the focus fallback here does not depend on a
                // Nummer being set.
                if (options?.StartOnTabKontenzuordnung == true)
                {
                    TabIndex = 5;
                }
                else
                {
                    (Owner as ISachkontoEditDialog)?.FocusKontobezeichnungFibuTextbox();
                }
            }, TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }
        #endregion
        #region Methods

        private Task InitializeReference(SachkontoCreationOptionsModel options)
        {
            // Runs on a pool thread so the repository calls do not block the thread that called
            // the constructor.
            return Task.Run(() =>
            {
                // Copies only when the reference belongs to the same mandant and a Kontenplan is
                // known; a reference with MandantId 7 for mandant 8, for example, is ignored and a
                // blank account is built below.
                if (options?.ReferenzKonto != null && options.ReferenzKonto.MandantId == _mandantId && _wj?.Kontenplan != null)
                {
                    using var repo = this.ResolveRepository<IKontoRepository>();
                    try
                    {
                        // The copy is made into the Kontenplan of the given year, and the out
                        // value is discarded.
                        _konto = repo.CopySachkonto(options.ReferenzKonto, _wj?.Kontenplan, null, true, out _);
                    }
                    catch (Exception e)
                    {
                        // A failed copy is only traced, leaving _konto unassigned so that the
                        // blank-account branch below takes over instead of the exception reaching
                        // the constructor.
                        Trace.TraceError($"InitializeReference: Fehler beim Kopieren vom Referenzkonto aufgetreten: {options.ReferenzKonto.GetKontonummer()} - {options.ReferenzKonto.BezeichnungFibu}\n{e.Formatted()}");
                    }
                }

                // Reached when no copy was attempted, the copy threw, or the repository returned
                // null.
                if (_konto == null)
                {
                    _konto = new Sachkonto { MandantId = _mandantId };
                    _konto.AddDaten(DateTime.MinValue);
                    // Without a HauptKontoId in the options this is 0.
                    _konto.CurrentDaten.HauptKontoId = options?.HauptKontoId ?? 0;
                }

                if (!string.IsNullOrWhiteSpace(options?.IndexNummer))
                {
                    // Applied to copied and blank accounts alike, so it replaces any Nummer taken
                    // over from the reference account.
                    _konto.Nummer = options.IndexNummer;
                }

                if (!string.IsNullOrWhiteSpace(options?.KontoNummer))
                {
                    // Looks up the current Fibu year only when the options supplied none and a
                    // mandant is known.
                    if (_wj == null && _mandantId > 0)
                    {
                        using IFibuStammRepository repo = this.ResolveRepository<IFibuStammRepository>();
                        _wj = repo.GetCurrentFibuWirtschaftsjahr(_mandantId, true, true);
                    }

                    // The lifted comparison is false when the year or its Kontenplan is null, so
                    // the Kontonummer is then left unset, just as it is for a Kontenplan Nummer of
                    // 0 or below.
                    if (_wj?.Kontenplan?.Nummer > 0)
                    {
                        _konto.SetKontonummer(_wj.Kontenplan, options.KontoNummer);
                    }
                }
            });
        }
        #endregion
    }
}
