/*
 * Implements the editing actions of an account dialog. Two flag sets record which account-data
 * fields differ from the archived version. Clearing a flag reloads that field from archive data,
 * and setting one marks a local edit. The rest maintains the sorted Davon position list, picks
 * export folders, copies or deletes the account through IKontoRepository on background tasks, and
 * checks the chosen Verdichtung account. In that check only the newest run may publish its result.
 * The background actions share IsBusy, HasSavedChanges and ShowMessageBox for progress and user
 * feedback.
 */
using Vallalia.BusinessObjects;
using Vallalia.Data.Stammdaten;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using Microsoft.WindowsAPICodePack.Dialogs;
using Vallalia.Common.Ui.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace DrariRia.UI.ViewModels
{
    internal partial class SachkontoEditViewModel : DialogEditViewModelBase
    {
        #region Private-Funktionen

        /// <summary>
        /// value must be exactly one DisconnectedSachkontodatenProperties flag as an int, since
        /// combined flags match no case and reach the default branch. With isArchive the flag is
        /// cleared and the field is reloaded from archive data. Otherwise the flag is set to mark a
        /// local change.
        /// </summary>
        private void SetSachkontodatenValue(int value, bool isArchive)
        {
            if (isArchive)
            {
                // entfernt das Bit der aktuellen Eigenschaft
                SachkontodatenProperties &= ~((DisconnectedSachkontodatenProperties)value);
                // The flag is already cleared at this point, so when there is no archive account
                // or no archive data the method returns with the bit reset but the field value
                // left as it was.
                var daten = GetArchiveCurrentDaten();
                if (ArchivKonto == null || daten == null) return;
                try
                {
                    // Stays true only while the archive values are assigned below. The finally
                    // block resets it even when a lookup throws or an unknown flag hits the
                    // default branch.
                    _isSettingArchiveValue = true;
                    switch (value)
                    {
                        case (int)DisconnectedSachkontodatenProperties.UnterkontoVon:
                            // Fields that reference another account are resolved by id through the
                            // autocomplete provider. Fields that are plain values are copied
                            // directly from daten.
                            UnterkontoVon = KontoAutoCompleteProvider.SearchById(daten.HauptKontoId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Bezeichnung:
                            // The descriptions come from the archive account object itself and are
                            // chosen by the Kontenplan id of _wj, not from daten.
                            BezeichnungFibu = ArchivKonto.GetKontoBezeichnungFibuById(_wj.KontenplanId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.BezeichnungAbschluss:
                            BezeichnungAbschluss = ArchivKonto.GetKontoBezeichnungJABById(_wj.KontenplanId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Fremdbezeichnung:
                            FremdbezeichnungFibu = ArchivKonto.GetKontoBezeichnungFremdById(_wj.KontenplanId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.KontoKonsolidierung:
                            KontoKonsolidierung = KontoAutoCompleteProvider.SearchById(daten.KonsoKontoId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Kostenstelle:
                            // When HasArchivKonto is true, Kostenstelle keeps its current value
                            // even though its flag was cleared above. Kostentraeger below follows
                            // the same rule.
                            if (HasArchivKonto) break;
                            Kostenstelle = KostenstellenAutoCompleteProvider.SearchById(daten.SolmerexId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Kostentraeger:
                            if (HasArchivKonto) break;
                            Kostentraeger = KostentraegerAutoCompleteProvider.SearchById(daten.KtrId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Kontenzuordnung:
                            // Selects the Kontenzuordnungen entry whose Key equals the archived
                            // BilanzGuv value. The collection's first entry is passed to
                            // InsertItem before the final FirstOrDefault. Kontenzuordnung43,
                            // Steuerbereich and Umbuchungsfunktion use the same pattern.
                            SelectedKontenzuordnung = Kontenzuordnungen.Where(x => x.Key == daten.BilanzGuv).InsertItem(Kontenzuordnungen.FirstOrDefault()).FirstOrDefault();
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Kontenzuordnung43:
                            SelectedKontenzuordnung43 = Kontenzuordnungen43.Where(x => x.Key == daten.BilanzGuv43).InsertItem(Kontenzuordnungen43.FirstOrDefault()).FirstOrDefault();
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Jahreswechsel:
                            IsFibuJahreswechsel = daten.Jahreswechsel;
                            break;

                        case (int)DisconnectedSachkontodatenProperties.KontoEb:
                            KontoEb = KontoAutoCompleteProvider.SearchById(daten.EbKontoId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Steuerbereich:
                            SelectedSteuerbereich = Steuerbereiche.Where(x => x.Key == daten.Steuerbereich).InsertItem(Steuerbereiche.FirstOrDefault()).FirstOrDefault();
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Steuerschluessel:
                            Steuerschluessel = SteuerschluesselAutoCompleteProvider.SearchById(daten.SteuerschluesselId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.DavonPositionen:
                            // This list is taken from ArchivKonto.CurrentDaten rather than daten.
                            // It is sorted by DavonNr into a new list and then has its texts
                            // normalised.
                            DavonPositionen = ArchivKonto.CurrentDaten.DavonPositionen.OrderBy(x => x.DavonNr).ToList();
                            CleanupDavonPosition(DavonPositionen);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.AutoUmbuchungskonto:
                            KontoAutoUmbuchung = KontoAutoCompleteProvider.SearchById(daten.KontoAutoUmbId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.LaufendeAfa:
                            KontoLaufendeAfA = KontoAutoCompleteProvider.SearchById(daten.KontoLfdAfAId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.SonderAfa:
                            KontoSonderAfa = KontoAutoCompleteProvider.SearchById(daten.KontoSonderAfAId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Foerdermittelkonto:
                            KontoFoerdermittel = KontoAutoCompleteProvider.SearchById(daten.KontoFoerdermittelId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Interimskonto:
                            KontoInterim = KontoAutoCompleteProvider.SearchById(daten.InterimskontoId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Umbuchungskonto:
                            KontoUmbuchung = KontoAutoCompleteProvider.SearchById(daten.UmbKontoId);
                            break;

                        case (int)DisconnectedSachkontodatenProperties.UmbuchungsKontenwert:
                            UmbuchungProzent = daten.UmbKontoProzent;
                            break;

                        case (int)DisconnectedSachkontodatenProperties.Umbuchungsfunktion:
                            SelectedUmbuchungsFunktion = Umbuchungsfunktionen.Where(x => x.Key == daten.UmbKontoTyp).InsertItem(Umbuchungsfunktionen.FirstOrDefault()).FirstOrDefault();
                            break;

                        case (int)DisconnectedSachkontodatenProperties.FremdbezeichnungAbschluss:
                            FremdbezeichnungAbschluss = ArchivKonto.GetKontoBezeichnungFremdJABById(_wj.KontenplanId);
                            break;

                        default:
                            // The exception is thrown inside the try, so _isSettingArchiveValue is
                            // still reset by the finally block.
                            throw new NotSupportedException($"Das {nameof(DisconnectedSachkontodatenProperties)} wird nicht unterstützt: {value}");
                    } // switch

                }
                finally
                {
                    _isSettingArchiveValue = false;
                }
            }
            else
            {
                // setzt im Bitarray das Bit der aktuellen Eigenschaft
                SachkontodatenProperties |= (DisconnectedSachkontodatenProperties)value;
                // While values are being initialised the flag is recorded silently. Only later
                // edits switch on the info message.
                if (!_isInitializingValues) ShowInfoMessage = true;
            }
        } // SetSachkontodatenValue

        /// <summary>
        /// Counterpart of SetSachkontodatenValue for the second flag set,
        /// DisconnectedSachkontodatenExProperties, with the same clear-and-reload and
        /// set-and-notify behaviour. Here the int is cast to the enum once for the switch.
        /// </summary>
        private void SetSachkontodatenExValue(int value, bool isArchive)
        {
            if (isArchive)
            {
                // setzt das Bit der aktuellen Eigenschaft auf 0
                SachkontodatenExProperties &= ~(DisconnectedSachkontodatenExProperties)value;
                // As in the first flag set, the bit is cleared before the null check, so a missing
                // archive leaves the flag off and the value untouched.
                var daten = GetArchiveCurrentDaten();
                if (ArchivKonto == null || daten == null) return;
                try
                {
                    _isSettingArchiveValue = true;

                    switch ((DisconnectedSachkontodatenExProperties)value)
                    {
                        case DisconnectedSachkontodatenExProperties.InterimskontoDebitor:
                            KontoInterimDebitor = KontoAutoCompleteProvider.SearchById(daten.InterimskontoDebitorId);
                            break;

                        case DisconnectedSachkontodatenExProperties.InterimskontoKreditor:
                            KontoInterimKreditor = KontoAutoCompleteProvider.SearchById(daten.InterimskontoKreditorId);
                            break;

                        case DisconnectedSachkontodatenExProperties.Abstimmen:
                            IsAbstimmen = daten.Abstimmen;
                            break;

                        case DisconnectedSachkontodatenExProperties.Verdichtung:
                            SelectedVerdichtung = Verdichtungen.Where(x => x.Key == daten.Verdichtung).InsertItem(Verdichtungen.FirstOrDefault()).FirstOrDefault();
                            break;

                        case DisconnectedSachkontodatenExProperties.VerdichtungKonto:
                            KontoVerdichtung = KontoAutoCompleteProvider.SearchById(daten.VerdichtungskontoId);
                            break;

                        case DisconnectedSachkontodatenExProperties.Erweiterung:
                            ErweiterteBezeichnung = daten.KontobezeichnungErweitert;
                            break;

                        case DisconnectedSachkontodatenExProperties.Selektion:
                            Selektion = daten.Selektion;
                            break;

                        case DisconnectedSachkontodatenExProperties.UstVa:
                            IgnoreUstVa = daten.KeineUstVaZuordnung;
                            break;

                        case DisconnectedSachkontodatenExProperties.TextVorschlag:
                            // Falls back to the first Textbaustein when no entry has the archived
                            // id. The result is null only if the collection is empty.
                            SelectedTextbaustein = Textbausteine.FirstOrDefault(x => x.Id == daten.TextbausteinId) ?? Textbausteine.FirstOrDefault();
                            break;

                        case DisconnectedSachkontodatenExProperties.Waehrung:
                            // The archived ISO code is upper-cased before comparing, so a stored
                            // "eur" matches an entry whose IsoAlphaCode is "EUR". When Waehrungen
                            // is null, SelectedWaehrung becomes null.
                            SelectedWaehrung = Waehrungen?.FirstOrDefault(x => x.IsoAlphaCode == daten.WaehrungIsoAlpha?.ToUpper()) ?? Waehrungen?.FirstOrDefault();
                            break;
                        default:
                            throw new NotSupportedException($"Das {nameof(DisconnectedSachkontodatenExProperties)} wird nicht unterstützt: {value}");
                    } // switch
                }
                finally
                {
                    _isSettingArchiveValue = false;
                }
            }
            else
            {
                // setzt im Bitarray das Bit der aktuellen Eigenschaft
                SachkontodatenExProperties |= (DisconnectedSachkontodatenExProperties)value;
                if (!_isInitializingValues) ShowInfoMessage = true;
            }
        } // SetSachkontodatenExValue

        /// <summary>
        /// Entfernt Zeilenumbrüche, doppelte Leerzeichen und Trennstriche aus den Davon-Texten
        /// </summary>
        private void CleanupDavonPosition(IList<DavonPositionen> list)
        {
            // A null list is ignored. Entries whose text is null, empty or whitespace are skipped
            // by the filter, so Replace never runs on null.
            if (list != null)
            {
                // The replacements run in order, so a hyphen at a line break joins the words. For
                // example, "Miete-\r\nNebenkosten" first becomes "Miete- Nebenkosten", then
                // "MieteNebenkosten".
                list.Where(x => !string.IsNullOrWhiteSpace(x.DavonText))
                    .ForEach(x => x.DavonText = x.DavonText.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Replace("  ", " ").Replace("- ", string.Empty));
            }
        }

        /// <summary>
        /// Does nothing for a null item or one that is not in the list. On success the remaining
        /// items are copied into a new list sorted by DavonNr and assigned back. The change is then
        /// recorded as a local edit of DavonPositionen.
        /// </summary>
        private void RemoveDavonPosition(DavonPositionen item)
        {
            if (item == null) return;

            if (DavonPositionen.Remove(item))
            {
                var list = new List<DavonPositionen>(DavonPositionen);
                DavonPositionen = list.OrderBy(x => x.DavonNr).ToList();
                SetSachkontodatenValue((int)DisconnectedSachkontodatenProperties.DavonPositionen, false);
            }
        } // RemoveDavonPosition

        /// <summary>
        /// Adds the selected position to the sorted list unless nothing is selected or the list is
        /// null.
        /// </summary>
        private void AddDavonPosition()
        {
            if (SelectedAddableDavonPosition == null || DavonPositionen == null) return;
            // Positions are unique by DavonNr. A second entry with an existing number is rejected
            // with an error box and the list stays unchanged.
            if (DavonPositionen.Any(x => x.DavonNr == SelectedAddableDavonPosition.DavonNr))
            {
                ShowMessageBox("Die ausgewählte Davon-Position wurde bereits hinzugefügt",
                    "Hinzufügen einer Davon-Position", MbIcons.Error);
                return;
            }

            var list = new List<DavonPositionen>(DavonPositionen) { SelectedAddableDavonPosition };
            // Sorting keeps the list ordered by number. For example, adding 2 to positions 1 and 3
            // gives 1, 2, 3.
            DavonPositionen = list.OrderBy(x => x.DavonNr).ToList();
            SetSachkontodatenValue((int)DisconnectedSachkontodatenProperties.DavonPositionen, false);
            // Clearing the selection after the flag is set means the same position has to be
            // chosen again before it can be added a second time.
            SelectedAddableDavonPosition = null;
        } // AddDavonPosition

        private void LastschriftPfadSelect()
        {
            // SelectFolder returns the old value on cancel, so the path only changes when a folder
            // was confirmed.
            ExportPfadLastschrift = SelectFolder(ExportPfadLastschrift);
        } // LastschriftPfadSelect

        private void UeberweisungPfadSelect()
        {
            // Same pattern as the Lastschrift path, applied to the Ueberweisung export folder.
            ExportPfadUeberweisung = SelectFolder(ExportPfadUeberweisung);
        } // UeberweisungPfadSelect

        /// <summary>
        /// Opens a folder picker from the Windows API Code Pack that starts in currentFolder. It
        /// returns the chosen folder path, or currentFolder unchanged if the dialog is not
        /// confirmed with Ok. The dialog is disposed when the method ends.
        /// </summary>
        private string SelectFolder(string currentFolder)
        {
            // neuen Auswahldialog verwenden
            using var openFileDialog = new CommonOpenFileDialog
            {
                InitialDirectory = currentFolder,
                IsFolderPicker = true
            };

            if (openFileDialog.ShowDialog(Owner) != CommonFileDialogResult.Ok) return currentFolder;

            return openFileDialog.FileName;
        }

        /// <summary>
        /// First step of copying the account. It resets the number input, preselects the current
        /// Kontenklasse, switches to the first tab and, where possible, proposes a number.
        /// CreateCopyKonto then uses NewKontoNummer and NewKontoKontenklasse.
        /// </summary>
        private void StartCopyKonto()
        {
            NewKontoNummer = null;
            NewKontoKontenklasse = SelectedKontenklasse;
            TabIndex = 0;
            // wenn die Nummer nur aus einer Zahl besteht, dann automatisch eine höhere Zahl vorschlagen
            if (!string.IsNullOrWhiteSpace(Nummer))
            {
                // Only a positive whole number gets a proposal. "4711" yields "4712", while "0",
                // "-3" or "4711A" leave NewKontoNummer null. Leading zeros are not kept, so "0815"
                // yields "816".
                if (int.TryParse(Nummer, out var numNummer) && numNummer > 0)
                {
                    NewKontoNummer = string.Format("{0:F0}", ++numNummer);
                }
            }

            // Shows the number input, then moves focus to it if the owner view implements
            // ISachkontoEditDialog.
            ShowNewKontoNummer = true;
            (Owner as UI.Views.ISachkontoEditDialog)?.FocusNeueKontonummerTextbox();
        } // StartCopyKonto

        /// <summary>
        /// Second step of copying. It hides the number input and does the work on a thread-pool
        /// task with IsBusy set. The steps are: require a Kontenplan, check the number format,
        /// copy, apply the chosen Kontenklasse, save, and then offer to open the copy.
        /// </summary>
        private void CreateCopyKonto()
        {
            ShowNewKontoNummer = false;
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    using (var repo = ResolveRepository<IKontoRepository>())
                    {
                        // prüfen, ob Nummer eingehalten
                        if (SelectedKontenplan == null)
                        {
                            ShowMessageBox("Es muss ein Kontenplan für die Prüfung der neuen Kontonummer ausgewählt sein.",
                                "Kopiere Konto", MbIcons.Info);
                            // Every return inside the using block still disposes the repository
                            // and runs the finally block that clears IsBusy.
                            return;
                        }
                        // The format is checked against the selected Kontenplan before any
                        // repository write. msg carries the reason, and a default text is used
                        // when it is null.
                        if (!SachkontoFormatNummer.CheckFormatKontonummer(SelectedKontenplan, NewKontoNummer, out var msg))
                        {
                            ShowMessageBox(msg ?? "Die neue Kontonummer entspricht nicht dem geforderten Format.",
                                "Kopiere Konto", MbIcons.Warning);
                            return;
                        }

                        // The copy is created from _konto under the new number and plan. A null
                        // result means failure, with msg explaining why.
                        var konto = repo.CopySachkonto(_konto, SelectedKontenplan, NewKontoNummer, true, out msg);
                        if (konto == null)
                        {
                            ShowMessageBox(msg ?? "Das Konto konnte nicht erfolgreich kopiert werden", "Kopiere Konto", MbIcons.Warning);
                            return;
                        }

                        // The Kontenklasse is set on the copy after copying and before saving, so
                        // the saved copy carries the class chosen for the new account.
                        konto.Kontenklasse = NewKontoKontenklasse.Key; // gültige Kontenklasse setzen

                        if (!repo.SaveSachkonto(konto))
                        {
                            // msg here still holds the text from CopySachkonto, because
                            // SaveSachkonto returns only a bool.
                            ShowMessageBox(msg ?? "Das Konto konnte kopiert, aber nicht gespeichert werden", "Kopiere Konto", MbIcons.Warning);
                            return;
                        }

                        // Set once the save has succeeded, even if the user then declines to open
                        // the copy.
                        HasSavedChanges = true;

                        ShowMessageBox("Das Konto wurde erfolgreich kopiert. Soll das neue Konto nun zur Bearbeitung aufgerufen werden?",
                            b =>
                            {
                                if (b == MbButtons.YesOrOk)
                                {
                                    // If the user confirms, the dialog is switched to a new view
                                    // model for the copied account. OnPropertyChanged(null) then
                                    // tells bindings that all properties changed.
                                    var newModel = new SachkontoEditViewModel(konto.Id, konto.MandantId);
                                    Owner.DataContext = newModel;
                                    newModel.OnPropertyChanged(null);
                                }
                            }, $"Kopiere Konto", MbButtons.YesNo, MbButtons.No, MbIcons.Question);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and shown rather than rethrown, so the task never faults.
                    Trace.TraceError($"{nameof(SachkontoEditViewModel)}.{nameof(CreateCopyKonto)}: {ex.Formatted()}");
                    ShowMessageBox(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        } // CreateCopyKonto

        /// <summary>
        /// Deletes in two rounds. Called with false, it only asks for confirmation, and the
        /// confirming button calls it again with true. Nothing happens without edit rights or for
        /// an account that has not been saved yet.
        /// </summary>
        private void DeleteKonto(bool isConfirmed)
        {
            if (!HasEditRights) return;
            if (IsNew) return;
            if (!isConfirmed)
            {
                ShowMessageBox("Soll das Konto unwiederbringlich gelöscht werden?", $"Löschen des Kontos", MbIcons.Question,
                    additionalButtons: new MessageBoxButton(MbButtons.YesOrOk, "Ja, wenn möglich Konto löschen", _ => DeleteKonto(true),
                            $"Das Konto wird dabei unwiederbringlich gelöscht, sofern bisher keine Buchungen auf dem Konto vorgenommen worden sind."),
                        new MessageBoxButton(MbButtons.Cancel, "Nein, um Gottes Willen!", null, "Das Löschen des Kontos wird abgebrochen.", true)
                    );
                return;
            }

            // The deletion runs on a thread-pool task with IsBusy set for its duration, like the
            // copy.
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    using (var repo = ResolveRepository<IKontoRepository>())
                    {
                        if (repo.DeleteSachkonto(_konto.Id, out var msg))
                        {
                            HasSavedChanges = true;
                            // After a successful delete, the dialog closes with true once the
                            // message is acknowledged.
                            ShowMessageBox("Das Konto wurde erfolgreich gelöscht", _ => Close(true), "Löschen des Kontos");
                        }
                        else
                        {
                            // When the repository refuses the delete, its msg is shown as
                            // information and the dialog stays open.
                            ShowMessageBox(msg, "Löschen des Kontos", MbIcons.Info);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // As with copying, the exception is logged and shown, and the task completes
                    // normally.
                    Trace.TraceError($"{nameof(SachkontoEditViewModel)}.{nameof(DeleteKonto)}: {ex.Formatted()}");
                    ShowMessageBox(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        } // DeleteKonto

        /// <summary>
        /// Guards _verdichtungCheckVersion and _isSelectedVerdichtbar between the UI thread and the
        /// background checks.
        /// </summary>
        private readonly object _verdichtungCheckLock = new object();
        /// <summary>
        /// Counts the checks that have been started. A background result counts only while its
        /// captured number is still the current one.
        /// </summary>
        private int _verdichtungCheckVersion;

        /// <summary>
        /// Starts a new check. _isSelectedVerdichtbar is reset to true under the lock first, so a
        /// missing target or IsVerdichtbar being false leaves it true. The background check then
        /// sets it to false if the target is this account itself or is already verdichtet as of
        /// CurrentDaten.GueltigAb.
        /// </summary>
        private void ValidateSelectedVerdichtungsKonto()
        {
            int version;
            lock (_verdichtungCheckLock)
            {
                version = ++_verdichtungCheckVersion;
                _isSelectedVerdichtbar = true;
            }
            var target = KontoVerdichtung;
            // For a null target, target?.Id > 0L is false, so no background check runs.
            if (IsVerdichtbar && target?.Id > 0L)
                Task.Run(() =>
                {
                    try
                    {
                        using (var repo = ResolveRepository<IKontoRepository>())
                        {
                            // CurrentDaten is read when the task runs, not when the check was
                            // started.
                            var result = _konto.Id != target.Id && !repo.IsKontoVerdichtet(target.Id, CurrentDaten.GueltigAb);
                            lock (_verdichtungCheckLock)
                            {
                                // Only the most recently started check may set the result.
                                if (version != _verdichtungCheckVersion) return;
                                _isSelectedVerdichtbar = result;
                            }
                            // Raised for KontoVerdichtung so that bindings read the property again
                            // and see the new result.
                            OnPropertyChanged(nameof(KontoVerdichtung));
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError($"{nameof(ValidateSelectedVerdichtungsKonto)}: {ex.Formatted()}");
                        // The exception is rethrown into the task started by Task.Run, which this
                        // method does not await.
                        throw;
                    }
                });
        }

        #endregion

        /// <summary>
        /// Forwards wantsToClose to Applying with true as the second argument and returns its task
        /// unchanged.
        /// </summary>
        protected override Task<bool> ApplyingAsync(bool wantsToClose)
        {
            return Applying(wantsToClose, true);
        }
    }

}
