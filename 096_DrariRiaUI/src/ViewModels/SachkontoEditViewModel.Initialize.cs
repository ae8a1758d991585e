/*
 * Loads one Sachkonto with its related data into the edit dialog's state and wires the dialog's
 * commands. Initialize creates the commands and selection lists on the calling thread, then runs
 * the loading on a background task: it resolves the business year and its chart of accounts, the
 * client number, the account, its archive account and its KAM settings, and the combo box sources.
 * It then copies the account's fields into the view model's properties. A MandantId of 0 marks an
 * archive account, which takes different branches throughout. InitializeCheckFunktionen runs on
 * the dispatcher and adds missing function values to the function list, so that selecting the
 * account's function can find a matching entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Vallalia.BusinessObjects;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Interfaces.Core;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using Vallalia.Services;
using DrariRia.UI.Models;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.Text;
using System.Diagnostics;

namespace DrariRia.UI.ViewModels
{
    internal partial class SachkontoEditViewModel
        : DialogEditViewModelBase
    {
        #region Private methods

        /// <summary>
        /// Only the background part is asynchronous; the commands and selection lists exist before
        /// the returned task starts. A failure in the task shows a message box and is rethrown, so
        /// the task faults and the caller can observe the error.
        /// </summary>
        private Task Initialize(long? kontoId)
        {
            this.SetArchiveValueCommand = new DelegateCommand<SachkontoDisconnectedProperties>(
               p => this.SetPropertyValue(p, true));
            // _forceHideMessage records that the user closed the info message on purpose,
            // separately from ShowInfoMessage.
            this.HideInfoCommand = new DelegateCommand(o => { this._forceHideMessage = true; this.ShowInfoMessage = false; });
            // The add and remove commands are enabled only while an item is selected in the
            // matching list.
            this.AddDavonPositionCommand = new DelegateCommand(o => { this.AddDavonPosition(); }, o => this.SelectedAddableDavonPosition != null);
            this.RemoveDavonPositionCommand = new DelegateCommand<DavonPositionen>(this.RemoveDavonPosition, o => this.SelectedDavonPosition != null);

            // Choosing or clearing the SEPA export paths is possible only while HasKam is true,
            // which is set further down for cash accounts that are not archive accounts.
            this.LastschriftPfadSelectCommand = new DelegateCommand(o => this.LastschriftPfadSelect(), o => this.HasKam);
            this.LastschriftPfadRemoveCommand = new DelegateCommand(o => { this.ExportPfadLastschrift = null; }, o => this.HasKam);
            this.UeberweisungPfadSelectCommand = new DelegateCommand(o => this.UeberweisungPfadSelect(), o => this.HasKam);
            this.UeberweisungPfadRemoveCommand = new DelegateCommand(o => { this.ExportPfadUeberweisung = null; }, o => this.HasKam);

            // A new account cannot be deleted or copied. The copy flow has two steps:
            // StartCopyKonto is enabled while the new number input is hidden, and Create and
            // Cancel are enabled only while it is shown.
            this.DeleteKontoCommand = new DelegateCommand(o => this.DeleteKonto(false), o => !this.IsNew);
            this.StartCopyKontoCommand = new DelegateCommand(o => this.StartCopyKonto(), o => !this.IsNew && !this.ShowNewKontoNummer);
            this.CreateCopyKontoCommand = new DelegateCommand(o => this.CreateCopyKonto(), o => !this.IsNew && this.ShowNewKontoNummer);
            this.CancelCopyKontoCommand = new DelegateCommand(o => { this.ShowNewKontoNummer = false; }, o => this.ShowNewKontoNummer);

            this.InitializeSelectionLists();

            return Task.Run(() =>
            {
                try
                {
                    // Both flags are reset in the finally block, so they clear even when loading
                    // throws.
                    this.IsBusy = true;
                    this._isInitializingValues = true;

                    using (var rep = this.ResolveRepository<IFibuStammRepository>())
                    {
                        // A business year passed in by the caller is used as is. One is fetched
                        // only for a real client (id > 0) when none was given.
                        if (this._wj == null && this._mandantId > 0)
                        {
                            this._wj = rep.GetCurrentFibuWirtschaftsjahr(this._mandantId, true, true);
                        }

                        // The chart of accounts is loaded only when the business year references
                        // one and has not loaded it yet.
                        if (this._wj != null && this._wj.KontenplanId > 0 && !this._wj.KontenplanLoaded)
                        {
                            this._wj.Kontenplan = rep.GetKontenplan(this._wj.KontenplanId);
                        }

                        // For a client account, both a current business year and its chart are
                        // required, because the account number is read through that chart further
                        // down.
                        if (this._mandantId > 0 && this._wj == null)
                            throw new InvalidOperationException("Für den Mandanten konnte kein aktuelles Wirtschaftsjahr ermittelt werden");

                        if (this._mandantId > 0 && this._wj?.Kontenplan == null)
                            throw new InvalidOperationException("Für den Mandanten konnte kein Kontenplan zum aktuellen Wirtschaftsjahr ermittelt werden");

                        if (this._wj != null)
                        {
                            this._stichtag = this._wj.Endedatum;
                        }
                        // Edit rights are checked against the security repository only for archive
                        // accounts (client id 0); this method does not set them for client
                        // accounts.
                        if (this._mandantId == 0)
                        {
                            using (var sec = rep.ResolveRepository<ISecurityRepository>())
                            {
                                this.HasEditRights = sec.CheckPermission(CentralPrivilege.EditKontenArchiv);
                            }
                        }
                        if (this._mandantId > 0)
                        {
                            using (var nrMandant = rep.ResolveRepository<IMandantRepository>())
                            {
                                // A client that cannot be found leaves the client number at 0
                                // instead of failing.
                                this._mandantNr = nrMandant.GetMandant(this._mandantId)?.Nummer ?? 0;
                            }
                        }

                        //DavonPositionen
                        this.AddableDavonPositionen = rep.GetDavonPositionen().Values.OrderBy(x => x.DavonNr).ToList();
                        this.CleanupDavonPosition(this.AddableDavonPositionen);
                        // Change notification for the addable list is raised explicitly after the
                        // cleanup has run on it.
                        this.OnPropertyChanged(nameof(this.AddableDavonPositionen));

                        //Get Konto
                        using (var repKonto = rep.ResolveRepository<IKontoRepository>())
                        {
                            // With a null kontoId nothing is loaded here, yet the code below
                            // dereferences _konto, so it must already hold an account in that
                            // case.
                            if (kontoId != null)
                            {
                                this._konto = repKonto.GetSachkonto(kontoId.Value);
                                if (this._konto == null)
                                    throw new ArgumentException("Für die KontoId konnte kein Sachkonto ermittelt werden: " + kontoId);

                                // An account belonging to a different client than the dialog's is
                                // rejected. For example, MandantId 5 against _mandantId 7 throws.
                                if (this._konto.MandantId != this._mandantId)
                                    throw new ArgumentException("Die übergebenen MandantId stimmt nicht mit der des Kontos überein.");
                                //Es kann in seltenen Fällen Buchungen geben, die nicht im Buchungsverlauf/ Journal angezeigt werden.
                                //Dies erfolgt dann in der Ergebnisübersicht!
                                //Damit eine korrekte Adsummierung stattfindet, müssen die Zeitraumdaten(8 Monatswerte)
                                //geladen werden weil ich auch dort Buchungen gibt.

                                if (!this._konto.DatenLoaded)
                                {
                                    // Missing or empty period data only produces a trace warning;
                                    // loading continues.
                                    Trace.TraceWarning(
                                        "SachkontoEditViewModel.Initialize: Die Zeitraum bezogenen Daten wurden nicht geladen!");
                                }
                                else if (this._konto.Daten.Count == 0)
                                {
                                    Trace.TraceWarning(
                                        "SachkontoEditViewModel.Initialize: Das Konto hat keine Zeitraum bezogenen Daten!");
                                }

                                if (this._konto.ArchivKontoId > 0)
                                {
                                    // An archive account already attached to the account is
                                    // reused. Only otherwise is it loaded by ArchivKontoId, and a
                                    // failed load aborts initialization.
                                    this.ArchivKonto = this._konto.ArchivKonto as Sachkonto ??
                                                       repKonto.GetSachkonto(this._konto.ArchivKontoId);
                                    if (this.ArchivKonto == null)
                                        throw new InvalidOperationException(
                                            "Das zugehörige Archivkonto konnte nicht geladen werden");

                                    // The archive account gets the current year's chart id, or 0
                                    // when there is no business year.
                                    this.ArchivKonto.DefaultKontenplanId = this._wj?.KontenplanId ?? 0;
                                }

                                this.IsVerdichtbar = repKonto.IsKontoVerdichtbar(this._konto.Id);

                                if (this._konto.KamSachkonto != null)
                                {
                                    // Any value other than an explicit false turns the statement
                                    // manager on.
                                    this.UseKam = this._konto.KamSachkonto.UseKontoauszugManager != false;
                                    // DateTime.MinValue stands for "no date" and becomes null for
                                    // the view, the same as ValidFrom and ValidTo below.
                                    this.KontoauszuegeAb = this._konto.KamSachkonto.KontoauszuegeAb == DateTime.MinValue
                                                               ? (DateTime?)null
                                                               : this._konto.KamSachkonto.KontoauszuegeAb;
                                    this.UseBuchungsdatum = this._konto.KamSachkonto.UseBuchungsdatum;
                                    this.ExportPfadLastschrift = this._konto.KamSachkonto.PfadLastschrift;
                                    this.ExportPfadUeberweisung = this._konto.KamSachkonto.PfadUeberweisung;
                                    this.SepaFileAdditionalName = this._konto.KamSachkonto.CustomSepaFileName;
                                    this.Bankverbindung = this._konto.KamSachkonto.Bankverbindung ?? new Bankverbindung();
                                    // UseBankverbindung is read before Geloescht is cleared on the
                                    // next line. A missing bank connection therefore gives false,
                                    // and so does one marked deleted. The edited object itself is
                                    // never marked deleted.
                                    this.UseBankverbindung = this._konto.KamSachkonto.Bankverbindung?.Geloescht == false;
                                    this.Bankverbindung.Geloescht = false;
                                    // HasKamData is true as soon as at least one KAM booking
                                    // exists for the account.
                                    this.HasKamData = repKonto.CountKamBuchungen(this._konto.Id) > 0;
                                }
                                else            
                                {
                                    this.Bankverbindung = new Bankverbindung();
                                    this.UseBankverbindung = false;
                                    this.HasKamData = false;
                                }
                            }
                        }

                        // Client accounts show their number from the current chart (id 0 without a
                        // business year); archive accounts show their own Nummer.
                        this.Nummer = this._mandantId > 0 ? this._konto.GetKontonummerById(this._wj?.KontenplanId ?? 0) : this._konto.Nummer;

                        // Archive accounts pass null as the client, so charts are requested
                        // without a client filter.
                        this.Kontenplaene = rep.GetKontenplaene(this._konto.MandantId > 0 ? (long?)this._konto.MandantId : null);
                        // The selection tries, in order, the business year's chart, then the chart
                        // numbered 4, then the first chart. It is null for an empty list.
                        // SingleOrDefault throws if two charts share the matched id or number.
                        this.SelectedKontenplan = this.Kontenplaene.SingleOrDefault(x => x.Id == this._wj?.KontenplanId)
                                                  ?? this.Kontenplaene.SingleOrDefault(x => x.Nummer == 4) //init with standardplan 4
                                                  ?? this.Kontenplaene.FirstOrDefault();

                        //Load comboboxes
                        this.InitializeAutoCompleteProviders();

                        // Text modules come from the client or, for archive accounts, from the
                        // archive selected by ArchivKz.
                        var textbausteine = this._mandantId > 0
                                                ? rep.GetTextbausteineMandant(this._mandantId, true)
                                                : rep.GetTextbausteineArchiv(this._konto.ArchivKz);

                        // The placeholder at index 0 lets the user pick "no text module"; the
                        // currency list below gets the same kind of first entry.
                        textbausteine.Insert(0, new BuchungTextbaustein { Suchname = "Keinen Textbaustein verwenden" });
                        this.Textbausteine = textbausteine;

                        using (var waehrungRep = rep.ResolveRepository<ILandRepository>())
                        {
                            var waehrungen = waehrungRep.GetWaehrungen();
                            waehrungen.Insert(0, new Currency {Name = "Keine individuelle Währung"});
                            this.Waehrungen = waehrungen;
                        }
                    }

                    //Initialize values
                    this.IsArchivKonto = this._konto.MandantId == 0;
                    this.IsVallaliaArchivKonto = this._konto.ArchivKz == Vallalia.ArchivKennzeichnen.Vallalia;
                    this.HasArchivKonto = this.ArchivKonto == null;
                    // KAM settings apply only to cash accounts (Kasse) outside the archive; this
                    // flag also gates the export path commands.
                    this.HasKam = this._konto.Funktion == Vallalia.Kontenfunktionen.Kasse && !this.IsArchivKonto;


                    this.Indexnummer = _konto.Nummer;
                    this.Bemerkungen = this._konto.Konteninfo;
                    this.ValidFrom = this._konto.BeginnKonto == DateTime.MinValue ? (DateTime?)null : this._konto.BeginnKonto;
                    this.ValidTo = this._konto.EndeKonto == DateTime.MinValue ? (DateTime?)null : this._konto.EndeKonto;
                    this.IsOposAnzeige = this._konto.AnzeigeOpos;
                    this.IsWorkflow = this._konto.BelegOnline;
                    this.UseMengen = this._konto.Menge;
                    this.IsFakturaRelevant = this._konto.Fakturarelevanz;
                    this.IsWorkflowRelevant = this._konto.IsWorkflowVisible;
                    this.SelectedFachbereich = this.Fachbereiche.Where(x => x.Key == this._konto.Fachbereich).InsertItem(this.Fachbereiche.FirstOrDefault()).FirstOrDefault();
                    this.SelectedKontenart = this.Kontenarten.Where(x => x.Key == this._konto.Kontenart).InsertItem(this.Kontenarten.FirstOrDefault()).FirstOrDefault();
                    // Missing function values must be added before SelectedKontenfunktion is
                    // chosen, or the account's own function could have no matching list entry.
                    this.InitializeCheckFunktionen();
                    this.SelectedKontenfunktion = this.Kontenfunktionen.Where(x => x.Key == this._konto.Funktion).InsertItem(this.Kontenfunktionen.FirstOrDefault()).FirstOrDefault();
                    this.SelectedKontenklasse = this.Kontenklassen.Where(x => x.Key == this._konto.Kontenklasse).InsertItem(this.Kontenklassen.FirstOrDefault()).FirstOrDefault();
                    this.SelectedGegenstandswertBilanz = this.GegenstandswerteBilanz.Where(x => x.Key == this._konto.GegenstandswerteBilanz).InsertItem(this.GegenstandswerteBilanz.FirstOrDefault()).FirstOrDefault();
                    this.SelectedGegenstandswert43 = this.Gegenstandswerte43.Where(x => x.Key == this._konto.Gegenstandswerte43).InsertItem(this.Gegenstandswerte43.FirstOrDefault()).FirstOrDefault();
                    this.SelectedKapKontenEntwicklungsart = this.KapKontenEntwicklungsarten.Where(x => x.Key == this._konto.KKEEntwZuord).InsertItem(this.KapKontenEntwicklungsarten.FirstOrDefault()).FirstOrDefault();
                    this.SachkontoProperties = this._konto.DisconnectedProperties;
                }
                catch (Exception ex)
                {
                    // The error is traced with its formatted details. The message box closes the
                    // dialog when its button is pressed, and the rethrow then faults the returned
                    // task.
                    Trace.TraceError($"{nameof(SachkontoEditViewModel)}.{nameof(Initialize)}: {ex.Formatted()}");
                    this.ShowMessageBox(ex, button => this.Close(null, true), false);
                    throw;
                }
                finally
                {
                    this.IsBusy = false;
                    this._isInitializingValues = false;
                }
            });
        }
        
        /// <summary>
        /// Runs through Dispatcher.Invoke because Kontenfunktionen is changed while Initialize runs
        /// on a background task. Every function used by the account or the accounts it refers to is
        /// added with its enum description when no entry has that key, so duplicates are not
        /// created.
        /// </summary>
        private void InitializeCheckFunktionen(Sachkonto optionalCheckKto = null)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (!this.Kontenfunktionen.Any(x => x.Key == this._konto.Funktion))
                {
                    this.Kontenfunktionen.Add(new KeyValuePair<Vallalia.Kontenfunktionen, string>(this._konto.Funktion, this._konto.Funktion.GetEnumDescription()));
                }

                // This checks the archive account attached to _konto; the ArchivKonto property
                // checked at the end may be a separately loaded instance.
                var skA = this._konto.ArchivKonto as Sachkonto;
                if (skA != null && !this.Kontenfunktionen.Any(x => x.Key == skA.Funktion))
                {
                    this.Kontenfunktionen.Add(new KeyValuePair<Vallalia.Kontenfunktionen, string>(skA.Funktion, skA.Funktion.GetEnumDescription()));
                }

                // The main account of the current period data contributes its function too, if one
                // exists.
                if (this._konto.CurrentDaten.HauptKonto != null)
                {
                    if (!this.Kontenfunktionen.Any(x => x.Key == this._konto.CurrentDaten.HauptKonto.Funktion))
                    {
                        this.Kontenfunktionen.Add(new KeyValuePair<Vallalia.Kontenfunktionen, string>(this._konto.CurrentDaten.HauptKonto.Funktion, this._konto.CurrentDaten.HauptKonto.Funktion.GetEnumDescription()));
                    }
                }

                // A caller can pass an extra account whose function must also be selectable.
                if (optionalCheckKto != null)
                {
                    if (!this.Kontenfunktionen.Any(x => x.Key == optionalCheckKto.Funktion))
                    {
                        this.Kontenfunktionen.Add(new KeyValuePair<Vallalia.Kontenfunktionen, string>(optionalCheckKto.Funktion, optionalCheckKto.Funktion.GetEnumDescription()));
                    }
                }

                if (this.ArchivKonto != null)
                {
                    if (!this.Kontenfunktionen.Any(x => x.Key == this.ArchivKonto.Funktion))
                    {
                        this.Kontenfunktionen.Add(new KeyValuePair<Vallalia.Kontenfunktionen, string>(this.ArchivKonto.Funktion, this.ArchivKonto.Funktion.GetEnumDescription()));
                    }
                }
            });

        }
#endregion
    }
}
