/*
 * Applying saves the edited Sachkonto. It runs guard checks on the calling thread and may ask the
 * user about an over-long number, in which case it calls itself again from the answer button.
 * Otherwise it copies the dialog state onto _konto and persists it through an IKontoRepository on
 * a worker thread, covering KAM settings, the Bankverbindung, per-Kontenplan number assignments
 * and linked Archivkonten. ApplyingArchivKonten reads referenced account ids through expression
 * lambdas, so SetValue can rewrite them before the save. The string indexer validates single
 * properties and sorts each result into tab-specific error collections that feed the navigation's
 * error count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Vallalia;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Views;

namespace DrariRia.UI.ViewModels
{
    internal partial class SachkontoEditViewModel : DialogEditViewModelBase
    {
        #region Methoden

        /// <summary>
        /// Returns a task that has already finished with false when any guard fails. Otherwise the
        /// task runs the save on a worker thread. True means the account was saved or nothing
        /// needed saving; false means the save was refused, failed or is deferred to the user's
        /// answer to a question.
        /// </summary>
        private Task<bool> Applying(bool wantsToClose, bool validateNumberLength)
        {
            if (!HasEditRights)
            {
                return Task.FromResult(false);
            }

            if (IsBusy)
            {
                return Task.FromResult(false);
            }

            if (HasValidationErrors)
            {
                return Task.FromResult(false);
            }

            // Only new accounts get the length prompt, and only on the first pass. For example,
            // with Stellen = 4 and Nummer "12345" (length 5) the user is asked, while "1234"
            // passes straight through.
            if (IsNew && validateNumberLength && Nummer.Length > SelectedKontenplan.Stellen)
            {
                var message = $"Die Länge der Sachkontonummer {Nummer} übersteigt die übliche Länge " +
                              $"der Kontonummer von {SelectedKontenplan.Stellen} Stellen.\n\n" +
                              "Soll das Sachkonto trotzdem mit der Nummer angelegt werden?";

                ShowMessageBox(message, "Prüfung der Sachkontonummer", MbIcons.Question,
                    null,
                    new MessageBoxButton(MbButtons.Ok,
                        "Ja, ich möchte das Konto trotzdem anlegen",
                        b =>
                        {
                            // The nested call passes false, so the length check cannot prompt
                            // again. Aborting closes the dialog only when the nested save reports
                            // success and the caller asked to close.
                            if (Applying(wantsToClose, false).AwaitedResult(true) && wantsToClose)
                            {
                                Aborting();
                            }
                        }, "Es ist mir bewusst, dass längere Sachkontonummern Probleme bei "
                           + "der Verarbeitung in Fremdprogrammen verursachen können.", false),
                    new MessageBoxButton(MbButtons.Cancel,
                        "Nein, ich passe die Kontonummer lieber an",
                        b =>
                        {
                            // Sends the user back to tab 0 so the number can be edited; nothing is
                            // saved on this path.
                            TabIndex = 0;
                        }, null, true));

                // The question is asked without waiting for the answer, so this call reports
                // false; any real save happens later from the Ok button's callback.
                return Task.FromResult(false);
            }

            // The save runs on a worker thread. IsBusy is set before it starts and reset in finally,
            // so it drops back to false on every return path and on exceptions.
            IsBusy = true;
            return Task.Run(() =>
            {
                try
                {
                    // Nummer and Indexnummer are copied onto _konto only for new accounts. An
                    // existing account keeps the number it already has here; its other charts'
                    // numbers go through KontoZuordnungen.
                    if (IsNew)
                    {
                        _konto.Nummer = Indexnummer;
                        _konto.SetKontonummer(SelectedKontenplan, Nummer);
                    }

                    _konto.Konteninfo         = Bemerkungen;
                    // An empty ValidFrom or ValidTo is stored as DateTime.MinValue rather than as
                    // null.
                    _konto.BeginnKonto        = ValidFrom ?? DateTime.MinValue;
                    _konto.EndeKonto          = ValidTo ?? DateTime.MinValue;
                    _konto.AnzeigeOpos        = IsOposAnzeige;
                    _konto.BelegOnline        = IsWorkflow;
                    _konto.Menge              = UseMengen;
                    _konto.Fachbereich        = SelectedFachbereich.Key;
                    _konto.Kontenart          = SelectedKontenart.Key;
                    _konto.Funktion           = SelectedKontenfunktion.Key;
                    _konto.Kontenklasse       = SelectedKontenklasse.Key;
                    _konto.GegenstandswerteBilanz = SelectedGegenstandswertBilanz.Key;
                    _konto.Gegenstandswerte43     = SelectedGegenstandswert43.Key;
                    _konto.KKEEntwZuord           = SelectedKapKontenEntwicklungsart.Key;
                    _konto.Fakturarelevanz    = IsFakturaRelevant;
                    _konto.IsWorkflowVisible  = IsWorkflowRelevant;
                    _konto.DisconnectedProperties = SachkontoProperties;

                    // Runs after all scalar fields are on _konto and before the KAM block, so it
                    // sees the updated account.
                    CurrentChanging();

                    // Klienten-Kontoauszugsmanager
                    var saveBankverbindung = false;
                    // When KAM is off but an KamSachkonto exists, it is flagged Geloescht in the
                    // else branch rather than removed. This lets the repository persist the
                    // deletion.
                    if (HasKam)
                    {
                        if (_konto.KamSachkonto == null)
                        {
                            // The new KAMSachkonto gets a back reference to its Sachkonto before
                            // any of its fields are filled.
                            _konto.KamSachkonto = new KAMSachkonto {Sachkonto = _konto};
                        }

                        _konto.KamSachkonto.UseKontoauszugManager = UseKam;
                        _konto.KamSachkonto.KontoauszuegeAb       = KontoauszuegeAb ?? DateTime.MinValue;
                        _konto.KamSachkonto.UseBuchungsdatum      = UseBuchungsdatum;
                        _konto.KamSachkonto.PfadLastschrift       = ExportPfadLastschrift;
                        _konto.KamSachkonto.PfadUeberweisung      = ExportPfadUeberweisung;
                        _konto.KamSachkonto.CustomSepaFileName    = SepaFileAdditionalName;

                        if (UseBankverbindung)
                        {
                            // With no Owner, the ?. yields null, and null == false is false, so
                            // saving continues without the dialog's bank step.
                            if (((ISachkontoEditDialog) Owner)?.ApplyingBankverbindung() == false)
                            {
                                ShowMessageBox("Die Bankverbindung konnte nicht erfolgreich gespeichert werden.",
                                    "Speichere Sachkonto", MbIcons.Warning, null);
                                return false;
                            }

                            // Setting a null Bankverbindung leaves saveBankverbindung false, so
                            // that alone does not force a save.
                            _konto.KamSachkonto.Bankverbindung = Bankverbindung;
                            if (_konto.KamSachkonto.Bankverbindung != null)
                            {
                                _konto.KamSachkonto.Bankverbindung.Geloescht = false;
                                saveBankverbindung = true;
                            }
                        }
                        else if (_konto.KamSachkonto.Bankverbindung != null)
                        {
                            // Turning the bank link off marks the existing Bankverbindung as
                            // Geloescht and forces a save, even when _konto itself is unchanged.
                            _konto.KamSachkonto.Bankverbindung.Geloescht = true;
                            saveBankverbindung = true;
                        }

                        // Undefined KAM data is handled by its Id. With Id 0 it was never stored
                        // and is simply dropped. With a stored Id it is flagged deleted, unless
                        // HasKamData says other data still depends on it.
                        if (_konto.KamSachkonto.IsUndefined)
                        {
                            if (_konto.KamSachkonto.Id == 0L)
                            {
                                // Neu anzulegende KAM-Daten anhand der Vorgaben löschen
                                _konto.KamSachkonto = null;
                            }
                            else
                            {
                                // KAM-Einstellungen löschen
                                _konto.KamSachkonto.Geloescht = !HasKamData;
                            }
                        }
                        else
                        {
                            _konto.KamSachkonto.Geloescht = false;
                        }
                    }
                    else if (_konto.KamSachkonto != null)
                    {
                        _konto.KamSachkonto.Geloescht = true;
                    }

                    // Nothing changed: returns success without opening the repository. In this
                    // case HasSavedChanges and IsNew stay as they were. A null KamSachkonto counts
                    // as unchanged because of the != true comparison.
                    if (!_konto.ChangedDatas && !saveBankverbindung && (_konto.KamSachkonto?.Changed != true))
                    {
                        return true;
                    }

                    // The repository is disposed when the using block ends, including on the early
                    // false returns below.
                    using (var sachkontenRepository = ResolveRepository<IKontoRepository>())
                    {
                        if (IsNew && string.IsNullOrWhiteSpace(Indexnummer))
                        {
                            // The repository creates an index only for a new account with no
                            // Indexnummer. The result is written to both the view model and
                            // _konto, so a retry after a later failure reuses it.
                            Indexnummer = _konto.Nummer = sachkontenRepository.CreateKontoIndex(_konto,
                                _selectedKontenplan.Id, Nummer);
                        }

                        // Blocks this worker thread until the number assignments are loaded.
                        // KontoZuordnungen is read right after this, so the loading has to finish
                        // first.
                        InitializeKontoNummerZuordnung(true).Await(false);
                        if (!IsNew)
                        {
                            // Existing accounts must have a number in every Kontenplan; a single
                            // blank entry stops the save and switches to tab 5.
                            if (KontoZuordnungen.Any(x => string.IsNullOrWhiteSpace(x.KontoNummer)))
                            {
                                ShowMessageBox("Es müssen für alle Kontenpläne eine Kontonummer hinterlegt sein.",
                                    "Speichere Sachkonto", MbIcons.Warning, null);
                                TabIndex = 5;
                                return false;
                            }
                        }

                        // Collects every problem instead of stopping at the first. An invalid
                        // entry skips the duplicate lookup through continue. For example, one
                        // invalid entry plus one duplicate gives "message\nDie Kontonummer …
                        // existiert bereits …".
                        string validationText = null;
                        foreach (var zuordnung in KontoZuordnungen)
                        {
                            if (!zuordnung.IsValid(out var messageText))
                            {
                                if (!string.IsNullOrWhiteSpace(validationText))
                                {
                                    validationText += "\n";
                                }

                                validationText += messageText;
                                continue;
                            }

                            // The duplicate check only runs for entries that passed IsValid.
                            if (sachkontenRepository.ExistsSachkontoKontonummer(_konto,
                                zuordnung.KontenplanId, zuordnung.KontoNummer))
                            {
                                if (!string.IsNullOrWhiteSpace(validationText))
                                {
                                    validationText += "\n";
                                }

                                validationText +=
                                    $"Die Kontonummer {zuordnung.KontoNummer} existiert bereits im " +
                                    $"Kontenplan {zuordnung.KontenplanNummer}";
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(validationText))
                        {
                            ShowMessageBox(validationText, "Speichere Sachkonto", MbIcons.Warning, null);
                            // Tab 5 holds the assignments that the messages refer to.
                            TabIndex = 5;
                            return false;
                        }

                        // Verknüpfte Archivkonten zum Mandanten übernehmen
                        if (!ApplyingArchivKonten())
                        {
                            ShowMessageBox("Es konnten nicht alle Archivkonten zum Mandanten übernommen werden.",
                                "Speichere Sachkonto", MbIcons.Warning, null);
                            return false;
                        }

                        // Sachkonto speichern
                        if (!sachkontenRepository.SaveSachkonto(_konto))
                        {
                            ShowMessageBox("Das Konto konnte nicht gespeichert werden.", "Speichere Sachkonto",
                                MbIcons.Warning, null);
                            return false;
                        }

                        // After the first save of a new account _forceHideMessage becomes false.
                        // For an existing account it keeps its value, since &= true leaves it
                        // unchanged.
                        _forceHideMessage &= !IsNew;
                        HasSavedChanges   =  true;
                        IsNew             =  false;
                        // Raised explicitly so bindings that depend on IsNew are refreshed after
                        // the first save.
                        OnPropertyChanged(nameof(IsNew));
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    // The full exception goes to the trace, and the user sees a wrapped message
                    // with the inner exception kept as the cause.
                    Trace.TraceError("SachkontoEditViewModel.Applying: " + ex.Formatted());

                    var exception = new Exception("Es ist ein Fehler beim Speichern aufgetreten.\n" + ex.Message, ex);
                    ShowMessageBox(exception);
                    return false;
                }
                finally
                {
                    // The finally block runs on the worker thread on every exit, so IsBusy is
                    // released even after a failed save or an exception.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Verknüpfte Archivkonten zum Mandanten übernehmen.
        /// </summary>
        /// <returns>Erfolgsstatus</returns>
        private bool ApplyingArchivKonten()
        {
            // Without a positive _mandantId there is nothing to copy, and the method reports
            // success. The copy itself uses _konto.MandantId.
            if (_mandantId <= 0L)
            {
                return true;
            }

            // For each Daten entry not marked Geloescht, twelve lambdas are stored, one per
            // referenced account id. Each lambda captures its own daten loop variable, so it keeps
            // pointing at its own entry's property and can be both read and written later.
            var list = new List<Expression<Func<long>>>();
            foreach (var daten in _konto.Daten.Where(x => !x.Geloescht))
            {
                list.Add(() => daten.HauptKontoId);
                list.Add(() => daten.EbKontoId);
                list.Add(() => daten.KonsoKontoId);
                list.Add(() => daten.VerdichtungskontoId);
                list.Add(() => daten.KontoAutoUmbId);
                list.Add(() => daten.KontoLfdAfAId);
                list.Add(() => daten.KontoSonderAfAId);
                list.Add(() => daten.KontoFoerdermittelId);
                list.Add(() => daten.InterimskontoId);
                list.Add(() => daten.InterimskontoDebitorId);
                list.Add(() => daten.InterimskontoKreditorId);
                list.Add(() => daten.UmbKontoId);
            }

            // Reads the current value of each lambda, drops zero, negative values and the
            // account's own Id, then removes repeats. For example, two entries that both reference
            // 17 on an account with Id 5 give [17].
            var kontoIdValues = list.Select(x => x.Compile().Invoke())
                .Where(x => x > 0L && x != _konto.Id).Distinct().ToList();
            if (kontoIdValues.Count == 0)
            {
                return true;
            }

            using (var kontoRepository = ResolveRepository<IKontoRepository>())
            {
                foreach (var kontoId in kontoIdValues)
                {
                    // CopyArchivKontoToMandant returns the id the Mandant uses for that
                    // Archivkonto. A result of zero or less, or the same id, leaves nothing to
                    // rewrite.
                    var foundOrAddedId = kontoRepository.CopyArchivKontoToMandant(_konto.MandantId, kontoId);
                    if (foundOrAddedId <= 0L || foundOrAddedId == kontoId)
                    {
                        continue;
                    }

                    // Every stored reference that still holds the old id is set to the new one
                    // through SetValue. For example, if 17 maps to 42, all properties that held 17
                    // now hold 42.
                    list.Where(x => x.Compile()() == kontoId).ForEach(x => SetValue(x, foundOrAddedId));
                }
            }

            // Every path in this method returns true; exceptions from the repository propagate to
            // Applying's catch.
            return true;
        }

        /// <summary>
        /// Gibt die Anzahl der Validierungsfehler bezogen auf KAM und Bankverbindung zurück.
        /// </summary>
        public int ValidationErrorsKamCount
            => (UseBankverbindung ? BankValidationErrorsCount : 0) + ValidationErrorsKam.Count;

        /// <summary>
        /// Legt die Anzahl der Validierungsfehler am aktuellen Tab fest.
        /// </summary>
        private void SetCurrentErrors()
        {
            // Without a NavigationModel, the error count has nowhere to be shown, so the method
            // returns without doing anything.
            if (NavigationModel == null)
            {
                return;
            }

            NavigationModel.CurrentErrorsCount = ValidationErrorsCurrent.Count;
        }

        #endregion

        #region Ereignishandler

        /// <summary>
        /// Gibt eine Fehlerliste bezogen auf eine Eigenschaft zurück.
        /// </summary>
        /// <param name="columnName">Name der Eigenschaft</param>
        /// <returns>Zeichenfolge mit der Fehlerliste</returns>
        public override string this[string columnName]
        {
            // Called by data binding with a property name. The switch picks the error text and the
            // groups it belongs to. An unknown name yields null, and that null is recorded only in
            // the main error set. The return value is the error text, or null when the property is
            // valid.
            get
            {
                var error                = (string) null;
                var checkCurrent         = false;
                var checkCommon          = false;
                var checkFunction        = false;
                var checkKonto           = false;
                var checkKam             = false;
                switch (columnName)
                {
                    case nameof(SelectedKontenplan):
                        if (IsNew && (SelectedKontenplan == null))
                        {
                            error = "Es muss zwingend ein Kontenplan ausgewählt werden";
                        }

                        checkCommon = true;
                        break;
                    case nameof(Indexnummer):
                        if (IsNew && IsVallaliaArchivKonto)
                        {
                            if (string.IsNullOrWhiteSpace(Indexnummer))
                            {
                                error = "Es muss zwingend eine Indexnummer angegeben werden";
                            }
                            else if (!Sachkonto.IsValidKontoIndex(Indexnummer, SelectedFachbereich.Key))
                            {
                                error = "Es wurde eine ungültige Indexnummer eingegeben";
                            }
                        }

                        checkCommon = true;
                        break;
                    case nameof(Nummer):
                        if (IsNew)
                        {
                            if (SelectedKontenplan == null)
                            {
                                error = "Es muss zwingend ein Kontenplan ausgewählt werden";
                            }
                            else if (string.IsNullOrWhiteSpace(Nummer))
                            {
                                error = "Es muss eine Kontonummer angegeben werden";
                            }
                            else if (!SachkontoFormatNummer.CheckFormatKontonummer(SelectedKontenplan, Nummer, out var message))
                            {
                                error = message;
                            }
                        }

                        checkCommon = true;
                        break;
                    case nameof(BezeichnungFibu):
                        if (string.IsNullOrWhiteSpace(BezeichnungFibu))
                        {
                            error = "Es muss zwingend eine Bezeichnung angegeben werden";
                        }

                        checkCurrent = checkCommon = true;
                        break;
                    case nameof(ValidTo):
                        // The order check comes first. For example, a ValidFrom of 2020-01-01 with
                        // a ValidTo of 2019-12-31 gives the order message. An empty ValidTo
                        // compares as null < 2000, which is false, so it yields no error.
                        if ((ValidFrom.HasValue && ValidTo.HasValue) && (ValidFrom > ValidTo))
                        {
                            error = "Das Ende der Gültigkeit muss größer als der Beginn der Gültigkeit sein";
                        }
                        else if (ValidTo?.Year < 2000)
                        {
                            error = "Das Ende der Gültigkeit darf nicht vor dem Jahr 2000 liegen";
                        }

                        checkCommon = true;
                        break;
                    case nameof(ExportPfadLastschrift):
                        // The directory is checked on the file system each time the property is
                        // validated. An empty path counts as valid.
                        if (HasKam && !string.IsNullOrWhiteSpace(ExportPfadLastschrift)
                                   && !System.IO.Directory.Exists(ExportPfadLastschrift))
                        {
                            error = "Der Exportpfad existiert nicht";
                        }

                        checkKam = true;
                        break;
                    case nameof(ExportPfadUeberweisung):
                        if (HasKam && !string.IsNullOrWhiteSpace(ExportPfadUeberweisung)
                                   && !System.IO.Directory.Exists(ExportPfadUeberweisung))
                        {
                            error = "Der Exportpfad existiert nicht";
                        }

                        checkKam = true;
                        break;
                    case nameof(SepaFileAdditionalName):
                        // A null SepaFileAdditionalName makes the comparison null == true, which
                        // is false, so it passes.
                        if (HasKam && (SepaFileAdditionalName?.Any(x =>
                                System.IO.Path.GetInvalidFileNameChars().Contains(x)) == true))
                        {
                            error = "Der Zusatzname enthält ungültige Zeichen für einen Dateinamen";
                        }

                        checkKam = true;
                        break;
                    case nameof(SelectedKontenzuordnung):
                        if (SelectedKontenzuordnung.Key == Kontenzuordnung.Undefiniert)
                        {
                            error = "Die Kontenzuordnung darf nicht undefiniert sein.";
                        }

                        checkFunction = true;
                        break;
                    case nameof(SelectedKontenzuordnung43):
                        if (SelectedKontenzuordnung43.Key == Kontenzuordnung.Undefiniert)
                        {
                            error = "Die Kontenzuordnung 4/3 darf nicht undefiniert sein.";
                        }

                        checkFunction = true;
                        break;
                    case nameof(KontoInterim):
                        // Only a KontoSearchResult whose Funktion is Interimskonto is accepted.
                        // Any other non-null type fails, even if the account behind it would
                        // qualify.
                        if (HasKam && KontoInterim != null &&
                            !(KontoInterim is KontoSearchResult x1 && x1.Funktion == Vallalia.Kontenfunktionen.Interimskonto))
                        {
                            error = "Das ausgewählte Konto hat keine Funktion als Interimskonto";
                        }

                        checkKam = checkCurrent = true;
                        break;
                    case nameof(KontoInterimDebitor):
                        if (HasKam && KontoInterimDebitor != null &&
                            !(KontoInterimDebitor is KontoSearchResult x2 && x2.Funktion == Vallalia.Kontenfunktionen.Interimskonto))
                        {
                            error = "Das ausgewählte Konto hat keine Funktion als Interimskonto";
                        }

                        checkKam = checkCurrent = true;
                        break;
                    case nameof(KontoInterimKreditor):
                        if (HasKam && KontoInterimKreditor != null &&
                            !(KontoInterimKreditor is KontoSearchResult x3 && x3.Funktion == Vallalia.Kontenfunktionen.Interimskonto))
                        {
                            error = "Das ausgewählte Konto hat keine Funktion als Interimskonto";
                        }

                        checkKam = checkCurrent = true;
                        break;
                    case nameof(KontoVerdichtung):
                        // The error appears when IsVerdichtbar is true but _isSelectedVerdichtbar
                        // is not. The wording depends on whether the chosen account is this
                        // account itself.
                        if (IsVerdichtbar && !_isSelectedVerdichtbar)
                        {
                            if ((_konto.Id > 0L) && (_konto.Id == KontoVerdichtung?.Id))
                            {
                                error = "Das Konto kann sich nicht selbst verdichten";
                            }
                            else
                            {
                                error = "Das ausgewählte Konto wird bereits selbst über ein anderes Konto verdichtet";
                            }
                        }

                        checkCurrent = checkKonto = true;
                        break;
                }

                // The error always goes into the main set first. The group blocks below then
                // mirror it into their own lists. ValidationErrorsCurrent is updated before any
                // SetCurrentErrors call, and every case that sets checkCurrent also sets a flag
                // whose block refreshes the count. So the navigation sees the new value; moving
                // the current block below them would break this.
                SetValidationError(columnName, error);
                if (checkCurrent)
                {
                    SetValidationError(ValidationErrorsCurrent, columnName, error);
                    OnPropertyChanged(nameof(ValidationErrorsCurrent));
                }

                if (checkCommon)
                {
                    SetValidationError(ValidationErrorsCommon, columnName, error);
                    OnPropertyChanged(nameof(ValidationErrorsCommon));
                    SetCurrentErrors();
                }

                if (checkFunction)
                {
                    SetValidationError(ValidationErrorsFunction, columnName, error);
                    OnPropertyChanged(nameof(ValidationErrorsFunction));
                }

                if (checkKonto)
                {
                    SetValidationError(ValidationErrorsKonto, columnName, error);
                    OnPropertyChanged(nameof(ValidationErrorsKonto));
                    SetCurrentErrors();
                }

                if (checkKam)
                {
                    SetValidationError(ValidationErrorsKam, columnName, error);
                    OnPropertyChanged(nameof(ValidationErrorsKam));
                    // ValidationErrorsKamCount is computed from ValidationErrorsKam, so its change
                    // has to be raised along with the list.
                    OnPropertyChanged(nameof(ValidationErrorsKamCount));
                    SetCurrentErrors();
                }

                return error;
            }
        }

        /// <summary>
        /// Allows adding only when no position in CurrentDaten already has the same DavonNr.
        /// </summary>
        private bool AddDavonPositionPredicate(DavonPositionen x)
            => CurrentDaten.DavonPositionen.All(y => x.DavonNr != y.DavonNr);

        private void AddDavonPositionAction(DavonPositionen x)
            => CurrentDaten.AddDavonPosition(x);

        /// <summary>
        /// Checks DavonPositionen on the view model, not CurrentDaten.DavonPositionen as the add
        /// predicate does.
        /// </summary>
        private bool RemoveDavonPositionPredicate(DavonPositionen x)
            => DavonPositionen.All(y => x.DavonNr != y.DavonNr);

        private void RemoveDavonPositionAction(DavonPositionen x)
            => CurrentDaten.RemoveDavonPosition(x);

        #endregion

        /// <summary>
        /// Compiles the expression on every call before invoking it.
        /// </summary>
        internal static T GetValue<T>(Expression<Func<T>> expr) => expr.Compile().Invoke();

        /// <summary>
        /// The lambda body must be a direct property access such as () =&gt; daten.HauptKontoId, or
        /// the casts throw. The owner expression (here the captured daten) is compiled and
        /// evaluated to get the target object, and the property is then set by reflection.
        /// </summary>
        internal static void SetValue<T>(Expression<Func<T>> lambda, T value)
        {
            MemberExpression exp = (MemberExpression) lambda.Body;
            PropertyInfo pi = (PropertyInfo) exp.Member;

            object f = Expression.Lambda(exp.Expression).Compile().DynamicInvoke();

            pi.SetValue(f, value, null);
        }
    }
}
