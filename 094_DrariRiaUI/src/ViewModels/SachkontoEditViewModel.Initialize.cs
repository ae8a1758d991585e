/*
 * Loads one Sachkonto into the edit dialog's view model. Initialize builds the dialog's commands
 * and selection lists on the calling thread, then returns a Task that reads the account and its
 * related data through repositories on a thread-pool thread and fills the view model's properties.
 * The values depend on _mandantId: a positive value needs a current Wirtschaftsjahr with a
 * Kontenplan, and 0 takes the archive path with a permission check. InitializeCheckFunktionen runs
 * on the Dispatcher and must run before the Kontenfunktion is selected, so that the account's own
 * function can be found in the list.
 */
extern alias VALLALIA_Common;
extern alias DrariRia;
extern alias VALLALIA_WF_Client;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Vallalia.BusinessObjects.Sachkontenplan;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Interfaces;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.KAM.Buchungsanalyse.Funktionen;
using Vallalia.Security;
using DrariRia.UI.Models;
using Rave.Client.Services.Workflow;
using Rave.Client.Utils;
using Vallalia.Common.Ui.Windows;
using Bankverbindung = DrariRia::Vallalia.Rechnungswesen.Bankverbindung;
using Currency = DrariRia::Vallalia.BusinessObjects.Base.Currency;
using IKontoRepository = DrariRia::Vallalia.Data.Stammdaten.Repositories.IKontoRepository;
using KeyValuePairConverter = VALLALIA_Common::Vallalia.Common.Ui.Converter.KeyValuePairConverter;
using KeyValuePairConverterExtension = VALLALIA_Common::Vallalia.Common.Ui.Converter.KeyValuePairConverterExtension;


// ReSharper disable once CheckNamespace
namespace DrariRia.UI.ViewModels
{
    internal partial class SachkontoEditViewModel : DialogEditViewModelBase
    {


        /// <summary>
        /// Only the command and list setup runs synchronously. The returned task does the loading,
        /// and it faults if loading fails, after the error has been logged and shown. When kontoId
        /// is null, _konto must already hold a Sachkonto, because the loading code reads it without
        /// a null check.
        /// </summary>
        private Task Initialize(long? kontoId)
        {
            SetArchiveValueCommand = new DelegateCommand<SachkontoDisconnectedProperties>(SetArchivePropertyValue);

            // Besides hiding the message now, this sets _forceHideMessage, which stays true after
            // the command has run.
            HideInfoCommand = new DelegateCommand(_ =>
            {
                _forceHideMessage = true;
                ShowInfoMessage = false;
            });
            // Adding is enabled only while an addable Davon position is selected. Removing (below)
            // needs a selected existing position.
            AddDavonPositionCommand =
                new DelegateCommand(_ => AddDavonPosition(),
                    _ => SelectedAddableDavonPosition != null);
            RemoveDavonPositionCommand =
                new DelegateCommand<DavonPositionen>(RemoveDavonPosition,
                    _ => SelectedDavonPosition != null);
            // The export path commands stay disabled until HasKam is set near the end of loading.
            // It is true only for a non-archive account whose function is Kontoauszugsmanager.
            LastschriftPfadSelectCommand =
                new DelegateCommand(_ => LastschriftPfadSelect(), _ => HasKam);
            LastschriftPfadRemoveCommand =
                new DelegateCommand(_ => ExportPfadLastschrift = null, _ => HasKam);
            UeberweisungPfadSelectCommand =
                new DelegateCommand(_ => UeberweisungPfadSelect(), _ => HasKam);
            UeberweisungPfadRemoveCommand =
                new DelegateCommand(_ => ExportPfadUeberweisung = null, _ => HasKam);
            // A new account cannot be deleted or copied.
            DeleteKontoCommand =
                new DelegateCommand(_ => DeleteKonto(false), _ => !IsNew);
            // Start, Create and Cancel form a toggle on ShowNewKontoNummer. Start works only while
            // the new number field is hidden, Create and Cancel only while it is shown.
            StartCopyKontoCommand =
                new DelegateCommand(_ => StartCopyKonto(), _ => !IsNew && !ShowNewKontoNummer);
            CreateCopyKontoCommand =
                new DelegateCommand(_ => CreateCopyKonto(), _ => !IsNew && ShowNewKontoNummer);
            CancelCopyKontoCommand =
                new DelegateCommand(_ => ShowNewKontoNummer = false, _ => ShowNewKontoNummer);
            InitializeSelectionLists();

            return Task.Run(() =>
            {
                try
                {
                    // Both flags stay raised for the whole load and are reset in finally, even
                    // when loading throws.
                    IsBusy = true;
                    _isInitializingValues = true;
                    using (var repository = ResolveRepository<IFibuStammRepository>())
                    {
                        // The Wirtschaftsjahr is fetched only if none was supplied and a Mandant
                        // is set. The Kontenplan is then loaded lazily when its id is positive and
                        // it is not yet loaded.
                        if (_wj == null && _mandantId > 0)
                            _wj = repository.GetCurrentFibuWirtschaftsjahr(_mandantId);
                        if (_wj is { KontenplanId: > 0, KontenplanLoaded: false })
                            _wj.Kontenplan = repository.GetKontenplan(_wj.KontenplanId);
                        // For a Mandant, a missing year or a missing plan aborts loading. For
                        // Mandant 0 both may be absent.
                        if (_mandantId > 0 && _wj == null)
                            throw new InvalidOperationException("Für den Mandanten konnte kein aktuelles Wirtschaftsjahr ermittelt werden");
                        if (_mandantId > 0 && _wj?.Kontenplan == null)
                            throw new InvalidOperationException(
                                "Für den Mandanten konnte kein Kontenplan zum aktuellen Wirtschaftsjahr ermittelt werden");
                        // With no Wirtschaftsjahr, _stichtag keeps its previous value.
                        if (_wj != null)
                            _stichtag = _wj.Endedatum;

                        // Edit rights are checked only on the archive path (Mandant 0). For
                        // Mandant accounts HasEditRights is not touched here.
                        if (_mandantId is 0)
                        {
                            using (var securityRepo = repository.ResolveRepository<ISecurityRepository>())
                                HasEditRights = securityRepo.CheckPermission(CentralPrivilege.EditKontenArchiv);
                        }


                        if (_mandantId > 0)
                        {
                            using (var mandantRepository = repository.ResolveRepository<IMandantRepository>())
                            {
                                // An unknown Mandant gives the number 0 instead of throwing.
                                _mandantNr = mandantRepository.GetMandant(_mandantId)?.Nummer ?? 0;
                            }
                        }


                        // The list is sorted by DavonNr and cleaned before the change notification
                        // is raised, so listeners see the cleaned list.
                        AddableDavonPositionen = repository.GetDavonPositionen().Values.OrderBy(x => x.DavonNr).ToList();
                        CleanupDavonPosition(AddableDavonPositionen);
                        OnPropertyChanged(nameof(AddableDavonPositionen));

                        using (var kontoRepository = repository.ResolveRepository<IKontoRepository>())
                        {
                            if (kontoId != null)
                            {
                                // The account must exist and belong to the same Mandant. An
                                // archive account (MandantId 0) can therefore be opened only with
                                // _mandantId 0.
                                _konto = kontoRepository.GetSachkonto(kontoId.Value);
                                if (_konto == null)
                                    throw new ArgumentException("Für die KontoId konnte kein Sachkonto ermittelt werden: " + kontoId);
                                if (_konto.MandantId != _mandantId)
                                    throw new ArgumentException("Die übergebenen MandantId stimmt nicht mit der des Kontos überein.");
                                // Missing or empty period data only produces a warning, and
                                // loading continues.
                                if (!_konto.DatenLoaded)
                                    Trace.TraceWarning("SachkontoEditViewModel.Initialize: Die Zeitraum bezogenen Daten wurden nicht geladen!");
                                else if (_konto.Daten.Count == 0)
                                    Trace.TraceWarning("SachkontoEditViewModel.Initialize: Das Konto hat keine Zeitraum bezogenen Daten!");

                                if (_konto.ArchivKontoId > 0)
                                {
                                    // An ArchivKonto that is already attached is reused if it is a
                                    // Sachkonto. Otherwise it is loaded by its id.
                                    ArchivKonto = (_konto.ArchivKonto as Sachkonto) ?? kontoRepository.GetSachkonto(_konto.ArchivKontoId);
                                    if (ArchivKonto == null)
                                        throw new InvalidOperationException("Das zugehörige Archivkonto konnte nicht geladen werden");
                                        
                                    ArchivKonto.DefaultKontenplanId = (_wj?.KontenplanId ?? 0);
                                }

                                // && binds tighter than ||. The account counts as verdichtbar if
                                // the repository says so, or if a saved account (Id > 0) is named
                                // as VerdichtungskontoId in its own Daten.
                                IsVerdichtbar = kontoRepository.IsKontoVerdichtbar(_konto.Id) ||
                                                _konto.Id > 0 && _konto.Daten.Any(x => _konto.Id == x.VerdichtungskontoId);
                                if (_konto.KamSachkonto != null)
                                {
                                    // A nullable flag compared with != false treats null as true.
                                    // For example, null gives true, true gives true, and false
                                    // gives false.
                                    UseKamDataDownloader = _konto.KamSachkonto.UseKontoauszugManager != false;
                                    UseZahlungsverkehr = _konto.KamSachkonto.UseZahlungsverkehr != false;

                                    //Werden immer aus dem Aktuellen Konto benutzt
                                    SelectedKamKontoType =
                                        KamKontoTypes.SingleOrDefault(x => x.Key == (_konto.KamSachkonto.Kontotyp ?? KamSachkontoTyp.Unknown));
                                    KamKontoName = _konto.KamSachkonto.Bezeichnung;
                                    // DateTime.MinValue means "no date" and is shown as empty.
                                    // ValidFrom and ValidTo below follow the same rule.
                                    KontoauszuegeAb = _konto.KamSachkonto.KontoauszuegeAb == DateTime.MinValue
                                        ? (DateTime?)null
                                        : _konto.KamSachkonto.KontoauszuegeAb;
                                    UseBuchungsdatum = _konto.KamSachkonto.UseBuchungsdatum;
                                    ExportPfadLastschrift = _konto.KamSachkonto.PfadLastschrift;
                                    ExportPfadUeberweisung = _konto.KamSachkonto.PfadUeberweisung;
                                    SepaFileAdditionalName = _konto.KamSachkonto.CustomSepaFileName;
                                    Bankverbindung = _konto.KamSachkonto.Bankverbindung ?? new Bankverbindung();
                                    // UseBankverbindung is read from the Geloescht flag before the
                                    // flag is reset. A deleted Bankverbindung therefore turns the
                                    // option off, while the shown object is marked as not deleted.
                                    UseBankverbindung = _konto.KamSachkonto.Bankverbindung?.Geloescht == false;
                                    Bankverbindung.Geloescht = false;
                                    // HasKamData is true when the account has at least one KAM
                                    // booking.
                                    HasKamData = kontoRepository.CountKamBuchungen(_konto.Id) > 0;
                                }
                                else
                                {
                                    //um leere Felder zu gewährleisten
                                    Bankverbindung = new Bankverbindung();
                                    // UseKamDataDownloader is not reset in this branch.
                                    UseBankverbindung = false;
                                    UseZahlungsverkehr = false;
                                    HasKamData = false;
                                }
                            }
                        }

                        // For a Mandant, the number is looked up through the current Kontenplan
                        // id, or 0 when there is no year. Archive accounts use their own Nummer
                        // directly.
                        Nummer = _mandantId > 0 ? _konto.GetKontonummerById(_wj?.KontenplanId ?? 0) : _konto.Nummer;

                        // A MandantId of 0 or less is passed as null.
                        Kontenplaene = repository.GetKontenplaene(_konto.MandantId <= 0 ? (long?)null : _konto.MandantId);
                        // Preferred order: the year's Kontenplan, then the one with Nummer 4, then
                        // the first one. SingleOrDefault throws if a step matches more than once.
                        var selectedKontenplan = Kontenplaene.SingleOrDefault(x => x.Id == _wj?.KontenplanId) ??
                                                 Kontenplaene.SingleOrDefault(x => x.Nummer == 4) ??
                                                 Kontenplaene.FirstOrDefault();

                        SelectedKontenplan = selectedKontenplan;

                        InitializeAutoCompleteProviders();
                        // Mandant accounts get the Mandant's Textbausteine. Archive accounts get
                        // those for their ArchivKz.
                        var textbausteine = _mandantId > 0
                            ? repository.GetTextbausteineMandant(_mandantId, true)
                            : repository.GetTextbausteineArchiv(_konto.ArchivKz);

                        // The entry inserted at index 0 is the choice for using no Textbaustein.
                        // The currency list below gets the same kind of entry.
                        textbausteine.Insert(0, new BuchungTextbaustein { Suchname = "Keinen Textbaustein verwenden" });
                        Textbausteine = textbausteine;

                        using (var bankenrepository = repository.ResolveRepository<ILandRepository>())
                        {
                            var waehrungen = bankenrepository.GetWaehrungen();
                            waehrungen.Insert(0, new Currency { Name = "Keine individuelle Währung" });
                            Waehrungen = waehrungen;
                        }
                    }

                    IsArchivKonto = _konto.MandantId == 0;
                    IsVallaliaArchivKonto = _konto.ArchivKz == ArchivKennzeichnen.VALLALIA;
                    HasArchivKonto = ArchivKonto == null;
                    // HasKam is set only here, so the KAM path commands stay disabled for the
                    // whole load.
                    HasKam = _konto.Funktion == Vallalia.Kontenfunktionen.Kontoauszugsmanager && !IsArchivKonto;
                    Indexnummer = _konto.Nummer;
                    Bemerkungen = _konto.Konteninfo;
                    ValidFrom = _konto.BeginnKonto == DateTime.MinValue ? (DateTime?)null : _konto.BeginnKonto;
                    ValidTo = _konto.EndeKonto == DateTime.MinValue ? (DateTime?)null : _konto.EndeKonto;
                    HasBuchungssperre = _konto.Buchungssperre;
                    IsOposAnzeige = _konto.AnzeigeOpos;
                    IsWorkflow = _konto.BelegOnline;
                    UseMengen = _konto.Menge;
                    IsFakturaRelevant = _konto.Fakturarelevanz;
                    IsWorkflowRelevant = _konto.IsWorkflowVisible;
                    // Each selection takes the entries whose key equals the account's value,
                    // combines them through InsertItem with the list's first entry, and takes the
                    // first element of the result.
                    SelectedFachbereich = Fachbereiche.Where(x => x.Key == _konto.Fachbereich).InsertItem(Fachbereiche.FirstOrDefault()).FirstOrDefault();
                    SelectedKontenart =
                        Kontenarten.Where(x => x.Key == _konto.Kontenart).InsertItem(Kontenarten.FirstOrDefault()).FirstOrDefault();

                    // This must come before SelectedKontenfunktion. Otherwise an account function
                    // that is missing from Kontenfunktionen would find no match.
                    InitializeCheckFunktionen();

                    SelectedKontenfunktion = Kontenfunktionen.Where(x => x.Key == _konto.Funktion).InsertItem(Kontenfunktionen.FirstOrDefault())
                        .FirstOrDefault();
                    SelectedKontenklasse = Kontenklassen.Where(x => x.Key == _konto.Kontenklasse).InsertItem(Kontenklassen.FirstOrDefault())
                        .FirstOrDefault();

                    SelectedGegenstandswertBilanz = GegenstandswerteBilanz.Where(x => x.Key == _konto.GegenstandswerteBilanz)
                        .InsertItem(GegenstandswerteBilanz.FirstOrDefault()).FirstOrDefault();
                    SelectedGegenstandswert43 = Gegenstandswerte43.Where(x => x.Key == _konto.Gegenstandswerte43)
                        .InsertItem(Gegenstandswerte43.FirstOrDefault()).FirstOrDefault();
                    SelectedKapKontenEntwicklungsart = KapKontenEntwicklungsarten.Where(x => x.Key == _konto.KKEEntwZuord)
                        .InsertItem(KapKontenEntwicklungsarten.FirstOrDefault()).FirstOrDefault();
                    // The disconnected properties are assigned last, after all other values are
                    // set.
                    SachkontoProperties = _konto.DisconnectedProperties;
                }
                catch (Exception ex)
                {
                    // The error is logged and then shown. The message box callback closes the
                    // dialog with hasError, and the rethrow faults the returned task for the
                    // caller.
                    Trace.TraceError("SachkontoEditViewModel.Initialize: " + ex.Formatted());
                    ShowMessageBox(ex, _ => Close(null, hasError: true), false);
                    throw;
                }
                finally
                {
                    // Reset on success and on failure, so the dialog is never left busy.
                    IsBusy = false;
                    _isInitializingValues = false;
                }
            });
        }

        /// <summary>
        /// Adds to Kontenfunktionen every function that is referenced but not listed yet: those of
        /// the account, of its attached ArchivKonto, of the current HauptKonto, of optionalCheckKto
        /// and of the ArchivKonto property. It runs synchronously on the Dispatcher thread, so it
        /// may be called from the loading task. The All check before each Add prevents duplicate
        /// keys, even when two of these sources share a function. Each added entry is labelled with
        /// the enum's description.
        /// </summary>
        private void InitializeCheckFunktionen(Sachkonto optionalCheckKto = null)
        {
            Dispatcher.Invoke(() =>
            {
                if (Kontenfunktionen.All(x => x.Key != _konto.Funktion))
                    Kontenfunktionen.Add(new KeyValuePair<Kontenfunktionen, string>(_konto.Funktion, _konto.Funktion.GetEnumDescription()));

                if (_konto.ArchivKonto is Sachkonto archivKonto && Kontenfunktionen.All(x => x.Key != archivKonto.Funktion))
                    Kontenfunktionen.Add(new KeyValuePair<Kontenfunktionen, string>(archivKonto.Funktion,
                        archivKonto.Funktion.GetEnumDescription()));


                if (_konto.CurrentDaten.HauptKonto != null &&
                    Kontenfunktionen.All(x => x.Key != _konto.CurrentDaten.HauptKonto.Funktion))
                    Kontenfunktionen.Add(new KeyValuePair<Kontenfunktionen, string>(_konto.CurrentDaten.HauptKonto.Funktion,
                        _konto.CurrentDaten.HauptKonto.Funktion.GetEnumDescription()));
                if (optionalCheckKto != null && Kontenfunktionen.All(x => x.Key != optionalCheckKto.Funktion))
                    Kontenfunktionen.Add(new KeyValuePair<Kontenfunktionen, string>(optionalCheckKto.Funktion, optionalCheckKto.Funktion.GetEnumDescription()));
                if (ArchivKonto != null && Kontenfunktionen.All(x => x.Key != ArchivKonto.Funktion))
                    Kontenfunktionen.Add(new KeyValuePair<Kontenfunktionen, string>(ArchivKonto.Funktion, ArchivKonto.Funktion.GetEnumDescription()));
            });
        }
    }
}
