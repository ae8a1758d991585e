/*
 * Validates and saves the Sachkonto edit dialog. Applying checks rights, the busy flag and
 * validation errors. It may ask the user to confirm an overlong number and then call itself again.
 * On a worker task it copies the view model's values onto _konto, reconciles the KAM record and
 * its bank link, and checks the number in every linked chart. It then copies referenced archive
 * accounts into the client through ApplyingArchivKonten and saves through the repository. The
 * indexer validates one property at a time and files the message into tab-specific error
 * collections, and GetValue and SetValue read and write properties through lambda expressions so
 * that account ids can be rewritten in place.
 */
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.View.Controls;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Vallalia.Rechnungswesen;
using Vallalia.Common.OsTools.Diagnostics;
using DrariRia.UI.Models;
using DrariRia.UI.Views;
using MessageBoxButton = Vallalia.Common.Ui.Controls.MessageBoxButton;

namespace DrariRia.UI.ViewModels
{
  internal partial class SachkontoEditViewModel : DialogEditViewModelBase
  {
    /// <summary>
    /// Die Methode überschreiben, die beim Anwenden der Daten aufgerufen wird.<br />
    /// </summary>
    private async Task<Boolean> Applying(Boolean wantsToClose, Boolean validateNumberLength)
    {
      // Every early exit before the try block returns false without touching IsBusy, so the
      // finally block only ever clears a flag that this call set.
      if (!HasEditRights)
        return false;

      // Blocks a second save while one is still running; IsBusy is set just before the work moves
      // to Task.Run.
      if (IsBusy)
        return false;

      // --------------------------------------------------------------------------------------

      if (HasValidationErrors)
        return false;

      // Only new accounts are checked, and only when the caller asks. For example, Nummer "123456"
      // with Stellen 4 has length 6 > 4 and triggers the confirmation.
      if (IsNew && validateNumberLength && Nummer.Length > SelectedKontenplan.Stellen)
      {
        var message = string.Format("Die Länge der Sachkontonummer {0} übersteigt die übliche Länge der " +
                                    "Kontonummer von {1} Stellen.\n\n" +
                                    "Soll das Sachkonto trotzdem mit der Nummer angelegt werden?", Nummer, SelectedKontenplan.Stellen);

        // The message box does not hold up this method: the call returns false right away, and the
        // user's answer is handled in the button callbacks.
        ShowMessageBox(message, "Prüfung der Sachkontonummer", MbIcons.Critical, null,
          //Optionen
          new MessageBoxButton(MbButtons.Ok, "Ja, ich möchte das Konto trotzdem anlegen", async _ =>
        {
          // Confirming calls Applying again with validateNumberLength false, so the length check
          // is skipped. The window closes only when that second save succeeds and the first call
          // wanted to close.
          if (await Applying(wantsToClose, false) && wantsToClose)  // ProzessV2: Fenster schließen
            Aborting();
        }, "Es ist mir bewusst, dass längere Sachkontonummern Probleme bei der Verarbeitung in Fremdprogrammen verursachen können.", false),

          new MessageBoxButton(MbButtons.Cancel, "Nein, ich passe die Kontonummer lieber an", _ =>
          {
            // Declining switches to the first tab so the user can change the number.
            TabIndex = 0;
          },isHighlighted: true));

        // False here means the save has not run yet, not that it failed.
        return false;
      }
      // --------------------------------------------------------------------------------------

      try
      {
        // Set before the work starts and cleared in finally, so it is reset after a false result,
        // a true result or an exception.
        IsBusy = true;
        // The whole save runs as a thread-pool task, and its bool becomes the result of Applying.
        return await Task.Run(() =>
        {
          // The index and the account number are written only for a new account; an existing
          // account keeps the values it was loaded with.
          if (IsNew)
          {
            _konto.Nummer = Indexnummer;
            _konto.SetKontonummer(SelectedKontenplan, Nummer);
          }

          _konto.Konteninfo = Bemerkungen;
          // A missing date is stored as DateTime.MinValue rather than left empty, and the same
          // holds for EndeKonto.
          _konto.BeginnKonto = ValidFrom ?? DateTime.MinValue;
          _konto.EndeKonto = ValidTo ?? DateTime.MinValue;
          _konto.Buchungssperre = HasBuchungssperre;
          _konto.AnzeigeOpos = IsOposAnzeige;
          _konto.BelegOnline = IsWorkflow;
          _konto.Menge = UseMengen;
          // The combo selections are read through .Key, so each Selected value must be set before
          // a save runs.
          _konto.Fachbereich = SelectedFachbereich.Key;
          _konto.Kontenart = SelectedKontenart.Key;
          _konto.Funktion = SelectedKontenfunktion.Key;
          _konto.Kontenklasse = SelectedKontenklasse.Key;
          _konto.GegenstandswerteBilanz = SelectedGegenstandswertBilanz.Key;
          _konto.Gegenstandswerte43 = SelectedGegenstandswert43.Key;
          _konto.KKEEntwZuord = SelectedKapKontenEntwicklungsart.Key;
          _konto.Fakturarelevanz = IsFakturaRelevant;
          _konto.IsWorkflowVisible = IsWorkflowRelevant;

          _konto.DisconnectedProperties = SachkontoProperties;

          /*Achtung: Duch Aufruf ClearProperty, werden die SachkontoProperties auf dem Konto @Sachkonto gelöscht und auf 
           * diesem erneut gesetzt. Das bedeutet die eigene Instanz kennt die Änderungen nicht.                                                                   */
          CurrentChanging();

          // Zuerst die abhängigen Daten setzen (ist KAM-spezifisch)
          var saveKamSachkonto = false;

          // With KAM active, the KAM record is created if missing and then filled. Without KAM, an
          // existing record is only flagged as deleted, not detached.
          if (HasKam)
          {
            // The new record points back to _konto, so the two are linked before saving.
            if (_konto.KamSachkonto == null)
              _konto.KamSachkonto = new KAMSachkonto { Sachkonto = _konto };

            _konto.KamSachkonto.Kontotyp = SelectedKamKontoType.Key;

            _konto.KamSachkonto.Bezeichnung = KamKontoName;
            _konto.KamSachkonto.UseKontoauszugManager = UseKamDataDownloader;
            _konto.KamSachkonto.UseZahlungsverkehr = UseZahlungsverkehr;
            _konto.KamSachkonto.KontoauszuegeAb = KontoauszuegeAb ?? DateTime.MinValue;
            _konto.KamSachkonto.UseBuchungsdatum = UseBuchungsdatum;

            _konto.KamSachkonto.PfadLastschrift = ExportPfadLastschrift;
            _konto.KamSachkonto.PfadUeberweisung = ExportPfadUeberweisung;
            _konto.KamSachkonto.CustomSepaFileName = SepaFileAdditionalName;

            if (UseBankverbindung)
            {
              // Bankverbindung vom Editor abgleichen.
              // Neue Bankverbindungen müssen in diesem Fall pro Konto angelegt werden
              if (((ISachkontoEditDialog)Owner)?.ApplyingBankverbindung() == false)
              {
                // Anzeige, wenn die Bankverbindung nicht gespeichert werden konnte, da die interne BankverbindungController-Methode kein Feedback gibt.
                ShowMessageBox("Die Bankverbindung konnte nicht erfolgreich gespeichert werden.", "Speichere Sachkonto", MbIcons.Warning);
                // Returning false inside the task makes Applying return false; finally still
                // clears IsBusy.
                return false;
              }

              // The view model's Bankverbindung replaces the record's link. If that value is null,
              // nothing is marked for saving here.
              _konto.KamSachkonto.Bankverbindung = Bankverbindung;

              if (_konto.KamSachkonto.Bankverbindung != null)
              {
                // Clears a deleted flag the link may carry and forces a save even when no other
                // field changed.
                _konto.KamSachkonto.Bankverbindung.Geloescht = false;
                saveKamSachkonto = true;
              }
            }
            else if (_konto.KamSachkonto.Bankverbindung != null)
            {
              // Turning bank use off flags the existing link as deleted instead of removing it
              // from the record.
              _konto.KamSachkonto.Bankverbindung.Geloescht = true;
              saveKamSachkonto = true;
            }

            // An undefined record that was never stored (Id 0) is dropped. A stored one is kept
            // and flagged deleted unless HasKamData is set.
            if (_konto.KamSachkonto.IsUndefined)
            {
              if (_konto.KamSachkonto.Id == 0)
                _konto.KamSachkonto = null;
              else
                _konto.KamSachkonto.Geloescht = !HasKamData;
            }
            else
              _konto.KamSachkonto.Geloescht = false;
          }
          else if (_konto.KamSachkonto != null)
            _konto.KamSachkonto.Geloescht = true;

          // When neither the account, the bank link nor the KAM record changed, nothing is written
          // and the task still returns true.
          if (_konto.ChangedDatas || saveKamSachkonto || _konto.KamSachkonto?.Changed == true)
          {
            using (var repository = ResolveRepository<IKontoRepository>())
            {
              // A new account with no typed index gets one from the repository, and it is written
              // to both the view model and _konto.
              if (IsNew && string.IsNullOrWhiteSpace(Indexnummer))
                Indexnummer = _konto.Nummer = repository.CreateKontoIndex(_konto, _selectedKontenplan.Id, Nummer);

              // erstmal ermitteln ob der zugewiesene Kontenplan und der aktuelle der Mandantenkontenplan ist
              TaskHelper.Await(InitializeKontoNummerZuordnung(true));

              // The rule that every linked chart needs a number applies only to existing accounts.
              if (!IsNew)
              {
                //Wenn eine KontoZuordnung (das [hinterlegte Konto in einer anderen Etikette als MandantenKontenplan]) nicht gesetzt ist
                if (KontoZuordnungen.Any(x => string.IsNullOrWhiteSpace(x.KontoNummer)))
                {
                  ShowMessageBox("Es müssen für alle Kontenpläne eine Kontonummer hinterlegt sein.", "Speichere Sachkonto", MbIcons.Warning);
                  TabIndex = 5;
                  return false;
                }
              }

              // Prüfung, ob für jede verknüpften Kontenpläne die angegebene Kontonummer gültig ist
              String? messages = null;

              // Collects every problem before reporting. A failed IsValid check adds its own
              // message, and the duplicate lookup in the repository runs only for numbers that
              // passed IsValid.
              foreach (var knz in KontoZuordnungen)
              {
                if (!knz.IsValid(out var errorMessage))
                {
                  // A newline is added only once text has been collected, so the combined message
                  // never starts with an empty line.
                  if (!string.IsNullOrWhiteSpace(messages))
                    messages += "\n";

                  messages += errorMessage;
                }
                else if (repository.ExistsSachkontoKontonummer(_konto, knz.KontenplanId, knz.KontoNummer))
                {
                  if (!string.IsNullOrWhiteSpace(messages))
                    messages += "\n";

                  messages += $"Die Kontonummer {knz.KontoNummer} existiert bereits im Kontenplan {knz.KontenplanNummer}";
                }
              }

              // Anzeige der Meldungen
              if (!string.IsNullOrWhiteSpace(messages))
              {
                ShowMessageBox(messages, "Speichere Sachkonto", MbIcons.Warning);
                TabIndex = 5;
                return false;
              }

              // Runs after all checks and before SaveSachkonto, because it can rewrite account ids
              // in _konto.Daten that the save then stores.
              if (!ApplyingArchivKonten())
              {
                ShowMessageBox("Es konnten nicht alle Archivkonten zum Mandanten übernommen werden.", "Speichere Sachkonto", MbIcons.Warning);
                return false;
              }

              // The account is stored only after all earlier checks and steps have passed; a false
              // result leaves IsNew and HasSavedChanges unchanged.
              if (!repository.SaveSachkonto(_konto))
              {
                ShowMessageBox("Das Konto konnte nicht gespeichert werden.", "Speichere Sachkonto", MbIcons.Warning);

                return false;
              }

              // _forceHideMessage stays set only if it was already set and the account was not
              // new; this must be evaluated before IsNew is cleared.
              _forceHideMessage &= !IsNew;
              HasSavedChanges = true;
              IsNew = false;
              // IsNew is announced explicitly so that bindings that depend on it refresh after the
              // first save.
              OnPropertyChanged(nameof(IsNew));
            }
          }

          return true;
        });
      }
      catch (Exception ex)
      {
        // Logs the full exception, then wraps it in a user-facing message that keeps the original
        // as the inner exception.
        System.Diagnostics.Trace.TraceError($"SachkontoEditViewModel.ApplyingAsync: {ex.Formatted()}");

        var exception = new Exception("Es ist ein Fehler beim Speichern aufgetreten.\n" + ex.Message, ex);
        ShowMessageBox(exception);
        return false;
      }
      finally
      {
        // Runs on every path inside the try, including returns from the task and the caught
        // exception.
        IsBusy = false;
      }
    }

    // Wird in ApplyingAsync aufgerufen
    // überprüft in den aktuellen Sachkontodaten, ob Archivkonten eingetragen sind
    // trägt diese im Mandanten ein und aktualisiert die entsprechende Kontoreferenz
    // das Konto wird in diesem Schritt nicht gespeichert
    private bool ApplyingArchivKonten()
    {
      // Without a positive client id there is no target to copy into, so the step counts as done.
      if (_mandantId <= 0)
        return true;    // wenn kein Mandant angegeben ist, muss die Übertragung nicht erfolgen

      // Each lambda captures one Daten entry and one of its id properties. The list therefore
      // works as a set of writable references that SetValue uses later.
      var kontenLinks = new List<Expression<Func<long>>>();

      // Entries flagged as deleted are skipped, so their ids are neither copied nor rewritten.
      foreach (var daten in _konto.Daten.Where(x => !x.Geloescht))
      {
        kontenLinks.Add(() => daten.HauptKontoId);
        kontenLinks.Add(() => daten.EbKontoId);
        kontenLinks.Add(() => daten.KonsoKontoId);
        kontenLinks.Add(() => daten.VerdichtungskontoId);
        kontenLinks.Add(() => daten.KontoAutoUmbId);
        kontenLinks.Add(() => daten.KontoLfdAfAId);
        kontenLinks.Add(() => daten.KontoSonderAfAId);
        kontenLinks.Add(() => daten.KontoFoerdermittelId);
        kontenLinks.Add(() => daten.InterimskontoId);
        kontenLinks.Add(() => daten.InterimskontoDebitorId);
        kontenLinks.Add(() => daten.InterimskontoKreditorId);
        kontenLinks.Add(() => daten.UmbKontoId);
      }

      // Zero, negative and self references are dropped and duplicates are merged. For example, ids
      // 7, 0 and 7 plus the account's own id 12 give just [7].
      var kontenIds = kontenLinks.Select(GetValue).Where(x => x > 0 && x != _konto.Id).Distinct().ToList();

      if (kontenIds.Count == 0)
        return true;   // keine abhängigen Konten gefunden

      using (var repository = ResolveRepository<IKontoRepository>())
      {
        foreach (var kontoId in kontenIds)
        {
          // Copies the referenced account into the client; the returned id is the one the
          // references should use from now on.
          var kontoIdNeu = repository.CopyArchivKontoToMandant(_konto.MandantId, kontoId);

          // An id of zero or less, or an unchanged id, leaves every reference as it is.
          if (kontoIdNeu <= 0 || kontoIdNeu == kontoId)
            continue;   // keine Veränderung bzw. keine gültige neue Konto-Id

          // Every captured reference still holding the old id is set to the new one, across all
          // Daten entries. For example, two entries with EbKontoId 7 both receive the id returned
          // for 7.
          kontenLinks.Where(x => GetValue(x) == kontoId).ForEach(x => SetValue(x, kontoIdNeu));
        }
      }

      return true;
    }

    /// <summary>
    /// Bank validation errors count toward the KAM total only while UseBankverbindung is set.
    /// </summary>
    public int ValidationErrorsKamCount => (UseBankverbindung ? BankValidationErrorsCount : 0) + ValidationErrorsKam.Count;

    /// <summary>
    /// StatusModel für die Anzahl der Fehler im Tab "Kontenverwaltung" setzen
    /// </summary>
    private void SetCurrentErrors()
    {
      // Without a navigation model there is no counter to update.
      if (NavigationModel == null)
        return;

      // Only the count of ValidationErrorsCurrent is passed on, even when this is called after the
      // common, Konto or KAM collections change.
      NavigationModel.CurrentErrorsCount = ValidationErrorsCurrent.Count;
    }

    /// <summary>
    /// Validates the named property and returns its message, or null when it is valid. As a side
    /// effect, the message is recorded in the error collections selected by the flags below.
    /// </summary>
    public override string this[string columnName]
    {
      get
      {
        string? errorMessageCurrent = null;
        // Each flag selects a tab-specific collection that receives the same message, and one
        // property can set several flags.
        bool checkCurrentErrors = false;
        bool checkCommonErrors = false;
        bool checkFunctionErrors = false;
        bool checkKontoErrors = false;
        bool checkKamErrors = false;

        // A property name not listed here leaves the message null and sets no flag.
        switch (columnName)
        {
          case nameof(SelectedKontenplan):
          {
            if (IsNew && SelectedKontenplan == null)
              errorMessageCurrent = "Es muss zwingend ein Kontenplan ausgewählt werden";

            checkCommonErrors = true;
            break;
          }

          case nameof(Indexnummer):
            // An index is required only for new archive accounts, and whether it is valid depends
            // on the selected Fachbereich.
            if (IsNew && IsVallaliaArchivKonto)
            {
              if (string.IsNullOrWhiteSpace(Indexnummer))
                errorMessageCurrent = "Es muss zwingend eine Indexnummer angegeben werden";
              else if (!Sachkonto.IsValidKontoIndex(Indexnummer, SelectedFachbereich.Key))
                errorMessageCurrent = "Es wurde eine ungültige Indexnummer eingegeben";
            }

            checkCommonErrors = true;
            break;

          case nameof(Nummer):
            if (IsNew)
            {
              // The first failure wins: a missing chart, then an empty number, then the format
              // check against the chart.
              if (SelectedKontenplan == null)
                errorMessageCurrent = "Es muss zwingend ein Kontenplan ausgewählt werden";
              else if (string.IsNullOrWhiteSpace(Nummer))
                errorMessageCurrent = "Es muss eine Kontonummer angegeben werden";
              else
              {
                //Prüfen ob Kontonummer dem Nummernformat in den Länderkonstanten entspricht
                var isValid = SachkontoFormatNummer.CheckFormatKontonummer(SelectedKontenplan, Nummer, out var msg);
                if (!isValid)
                  errorMessageCurrent = msg;
              }

            }

            checkCommonErrors = true;
            break;

          case nameof(BezeichnungFibu):
            if (string.IsNullOrWhiteSpace(BezeichnungFibu))
              errorMessageCurrent = "Es muss zwingend eine Bezeichnung angegeben werden";

            checkCurrentErrors = checkCommonErrors = true;
            break;

          case nameof(ValidTo):
            // An end before the start is reported first. For example, a start in May and an end in
            // April fail here, while an end in 1999 with no start fails the year rule.
            if (ValidFrom.HasValue && ValidTo.HasValue && ValidFrom.Value > ValidTo.Value)
            {
              errorMessageCurrent = "Das Ende der Gültigkeit muss größer als der Beginn der Gültigkeit sein";
            }
            else if (ValidTo?.Year < 2000)
            {
              errorMessageCurrent = "Das Ende der Gültigkeit darf nicht vor dem Jahr 2000 liegen";
            }

            checkCommonErrors = true;
            break;

          case nameof(ExportPfadLastschrift):
            // The folder is checked only when KAM is active and a path is given; an empty path is
            // accepted.
            if (HasKam && !string.IsNullOrWhiteSpace(ExportPfadLastschrift) && !Directory.Exists(ExportPfadLastschrift))
              errorMessageCurrent = "Der Exportpfad existiert nicht";

            checkKamErrors = true;
            break;

          case nameof(ExportPfadUeberweisung):
            if (HasKam && !string.IsNullOrWhiteSpace(ExportPfadUeberweisung) && !Directory.Exists(ExportPfadUeberweisung))
              errorMessageCurrent = "Der Exportpfad existiert nicht";

            checkKamErrors = true;
            break;

          case nameof(SepaFileAdditionalName):
            // Any character from Path.GetInvalidFileNameChars makes the name invalid; a null name
            // passes.
            if (HasKam && SepaFileAdditionalName?.Any(x => Path.GetInvalidFileNameChars().Contains(x)) == true)
              errorMessageCurrent = "Der Zusatzname enthält ungültige Zeichen für einen Dateinamen";

            checkKamErrors = true;
            break;

          case nameof(SelectedKontenzuordnung):
            if (SelectedKontenzuordnung.Key == Kontenzuordnung.Keine)
              errorMessageCurrent = "Die Kontenzuordnung darf nicht undefiniert sein.";

            checkFunctionErrors = true;
            break;

          case nameof(SelectedKontenzuordnung43):
            if (SelectedKontenzuordnung43.Key == Kontenzuordnung.Keine)
              errorMessageCurrent = "Die Kontenzuordnung 4/3 darf nicht undefiniert sein.";

            checkFunctionErrors = true;
            break;

          case nameof(KontoInterim):
            // A set account must be a KontoSearchResult whose Funktion is Interimskonto. Any other
            // type fails, and null passes; the two cases below follow the same rule.
            if (HasKam && KontoInterim != null && !(KontoInterim is KontoSearchResult interim && interim.Funktion == Kontenfunktionen.Interimskonto))
              errorMessageCurrent = "Das ausgewählte Konto hat keine Funktion als Interimskonto";

            checkKamErrors = checkCurrentErrors = true;
            break;

          case nameof(KontoInterimDebitor):
            if (HasKam && KontoInterimDebitor != null && !(KontoInterimDebitor is KontoSearchResult interimDebitor && interimDebitor.Funktion == Kontenfunktionen.Interimskonto))
              errorMessageCurrent = "Das ausgewählte Konto hat keine Funktion als Interimskonto";

            checkKamErrors = checkCurrentErrors = true;
            break;

          case nameof(KontoInterimKreditor):
            if (HasKam && KontoInterimKreditor != null && !(KontoInterimKreditor is KontoSearchResult interimKreditor && interimKreditor.Funktion == Kontenfunktionen.Interimskonto))
              errorMessageCurrent = "Das ausgewählte Konto hat keine Funktion als Interimskonto";

            checkKamErrors = checkCurrentErrors = true;
            break;

          case nameof(KontoVerdichtung):
            // _isSelectedVerdichtbar decides whether there is an error. The message only separates
            // the case where the chosen account is this saved account itself.
            if (IsVerdichtbar && !_isSelectedVerdichtbar)
            {
              errorMessageCurrent = _konto.Id > 0 && _konto.Id == KontoVerdichtung?.Id
                ? "Das Konto kann sich nicht selbst verdichten"
                : "Das ausgewählte Konto wird bereits selbst über ein anderes Konto verdichtet";
            }

            checkKontoErrors = checkCurrentErrors = true;
            break;

          case nameof(SelectedKamKontoType):
            if (UseKamDataDownloader && SelectedKamKontoType.Key == KamSachkontoTyp.Undefined)
              errorMessageCurrent = "Wenn der Abruf von Kontodaten aktiv ist, muss ein Kontotyp ausgewählt werden";

            checkKamErrors = true;
            break;

          case nameof(SelectedKontenfunktion):
          case nameof(Steuerschluessel):
            
            // Both property names share this case, so changing either re-runs the check. It
            // applies only to a searched tax key combined with Sondermeldung or one of the four
            // Altersruecklage functions, which then need the area AlleWohnungseigentuemer.
            if (Steuerschluessel is SteuerschluesselSearchResult steuerschluessel
                && SelectedKontenfunktion.Key is Kontenfunktionen.Sondermeldung
                                               or Kontenfunktionen.AltersruecklageZufuehrung1YaO
                                               or Kontenfunktionen.AltersruecklageZufuehrung2Ya  
                                               or Kontenfunktionen.AltersruecklageZufuehrung3Ya  
                                               or Kontenfunktionen.AltersruecklageZufuehrung4Ya  )
            {
              if (steuerschluessel.Steuerbereich != Steuerbereiche.AlleWohnungseigentuemer)
                errorMessageCurrent = "Der Steuerschlüssel passt nicht zur hinterlegten Kontenfunktion 'Sondermeldung'.";
            }
            
            checkFunctionErrors = true;
            break;
        }

        // Fehler immer erstmal in jedem Fall in ValidationErrorsCommon und ValidationErrorsCurrent speichern
        SetValidationError(columnName, errorMessageCurrent);

        if (checkCurrentErrors)
        {
          SetValidationError(ValidationErrorsCurrent, columnName, errorMessageCurrent);
          OnPropertyChanged(nameof(ValidationErrorsCurrent));
        }

        if (checkCommonErrors)
        {
          SetValidationError(ValidationErrorsCommon, columnName, errorMessageCurrent);
          OnPropertyChanged(nameof(ValidationErrorsCommon));

          // Prüfung des Fehlerstatus des Tabs "Kontenverwaltung"
          SetCurrentErrors();
        }

        if (checkFunctionErrors)
        {
          SetValidationError(ValidationErrorsFunction, columnName, errorMessageCurrent);
          OnPropertyChanged(nameof(ValidationErrorsFunction));
        }

        if (checkKontoErrors)
        {
          SetValidationError(ValidationErrorsKonto, columnName, errorMessageCurrent);
          OnPropertyChanged(nameof(ValidationErrorsKonto));

          // Prüfung des Fehlerstatus des Tabs "Kontenverwaltung"
          SetCurrentErrors();
        }

        if (checkKamErrors)
        {
          SetValidationError(ValidationErrorsKam, columnName, errorMessageCurrent);
          OnPropertyChanged(nameof(ValidationErrorsKam));
          // The count is announced as well, since it is derived from ValidationErrorsKam.
          OnPropertyChanged(nameof(ValidationErrorsKamCount));

          // Prüfung des Fehlerstatus des Tabs "Kontenverwaltung"
          SetCurrentErrors();
        }

        // Null tells the binding that the property is valid.
        return errorMessageCurrent;
      }
    }
    #region Außerbilanzielle Positionen

    private bool IsAddNewDavonsAllowed(DavonPositionen? payload) //DavonPositionen payload darf hier kein null sein aber die CanExecute muss etwas anderes als ein true zurueckgeben
    {
      // Adding is allowed only when no position in CurrentDaten has the payload's DavonNr, so each
      // number can be added once.
      return CurrentDaten.DavonPositionen.All(x => payload.DavonNr != x.DavonNr);
    }

    private void AddNewDavons(DavonPositionen? payload)
    {
      CurrentDaten.AddDavonPosition(payload);
    }

    private bool IsRemoveNewDavonsAllowed(DavonPositionen? payload)
    {
      return DavonPositionen.All(x => payload.DavonNr != x.DavonNr);
    }

    private void RemoveNewDavons(DavonPositionen? payload)
    {
      CurrentDaten.RemoveDavonPosition(payload);
    }

    #endregion

    /// <summary>
    /// Compiles the expression on every call and runs it, returning the current value of the
    /// captured property.
    /// </summary>
    internal static T GetValue<T>(Expression<Func<T>> expr)
    {
      var func = expr.Compile();

      return func.Invoke();
    }

    /// <summary>
    /// Expects a lambda whose body is a property access on a captured object, such as () =&gt;
    /// daten.EbKontoId; the casts throw for any other shape.
    /// </summary>
    internal static void SetValue<T>(Expression<Func<T>> lambda, T value)
    {
      // find method called by lamba expression
      MemberExpression memberExpression = (MemberExpression)lambda.Body;
      PropertyInfo property = (PropertyInfo)memberExpression.Member;

      // find object that has method info
      LambdaExpression objectMember = System.Linq.Expressions.Expression.Lambda(memberExpression.Expression);
      // The object part of the access is wrapped in its own parameterless lambda and run, which
      // yields the instance (for example the captured Daten entry) whose property is then written.
      Delegate? objectFunc = objectMember.Compile();
      object? paramObject = objectFunc.DynamicInvoke();

      // set value on findn object
      property.SetValue(paramObject, value, null);
    }

  }
}
