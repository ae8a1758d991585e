/*
 * Holds the command handlers of the account edit dialog. Two flag sets record which fields are
 * disconnected from the archive account. Setting a flag marks a field as locally changed; clearing
 * it copies the archive value back into that field. The handlers also keep the sorted Davon
 * position list, pick export folders, and copy or delete the account on background tasks. A
 * version counter makes sure only the latest background check of the chosen Verdichtung account
 * keeps its result.
 */
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Interfaces;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.Views;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DrariRia.UI.ViewModels;

internal partial class SachkontoEditViewModel
    : DialogEditViewModelBase
{
    /// <summary>
    /// Value must be a single member of DisconnectedSachkontodatenProperties. With isArchive false
    /// its bit is set to mark the field as locally changed. With isArchive true its bit is cleared
    /// and the field is reloaded from the archive data. Example: flags HauptKonto|EbKonto with
    /// value HauptKonto leave only EbKonto set.
    /// </summary>
    private void SetSachkontodatenValue(int value, bool isArchive)
    {
        if (isArchive == true)
        {
            // The bit is cleared before the null checks below, so the field is marked as following
            // the archive even when no archive data is present and nothing is reloaded.
            SachkontodatenProperties &= (DisconnectedSachkontodatenProperties)~value;

            var archiveKonto = GetArchiveCurrentDaten();

            if (ArchivKonto is not null && archiveKonto is not null)
            {
                try
                {
                    // The flag stays true only while the one assignment below runs. The finally
                    // block resets it even when a lookup or the default case throws.
                    _isSettingArchiveValue = true;

                    switch ((DisconnectedSachkontodatenProperties)value)
                    {
                        case DisconnectedSachkontodatenProperties.HauptKonto:
                            UnterkontoVon = KontoAutoCompleteProvider.SearchById(archiveKonto.HauptKontoId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.BezeichnungFibu:
                            BezeichnungFibu = ArchivKonto.GetKontoBezeichnungFibuById(_wj.KontenplanId, false);
                            break;
                        case DisconnectedSachkontodatenProperties.BezeichnungJAB:
                            BezeichnungAbschluss = ArchivKonto.GetKontoBezeichnungJABById(_wj.KontenplanId, false);
                            break;
                        case DisconnectedSachkontodatenProperties.BezeichnungFremd:
                            FremdbezeichnungFibu = ArchivKonto.GetKontoBezeichnungFremdById(_wj.KontenplanId, false);
                            break;
                        case DisconnectedSachkontodatenProperties.KonsoKonto:
                            KontoKonsolidierung = KontoAutoCompleteProvider.SearchById(archiveKonto.KonsoKontoId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.Solmerex:
                            // When HasArchivKonto is true the bit is still cleared, but the cost
                            // centre keeps its current value.
                            if (HasArchivKonto == false)
                                Kostenstelle = KostenstellenAutoCompleteProvider.SearchById(archiveKonto.SolmerexId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.Ktr:
                            if (HasArchivKonto == false)
                                Kostentraeger = KostentraegerAutoCompleteProvider.SearchById(archiveKonto.KtrId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.BilanzGuv:
                            // Every candidate passed to FirstOrDefault comes from
                            // Kontenzuordnungen itself, so the selection is one of the list's own
                            // entries or null, never a new object built from the archive key.
                            SelectedKontenzuordnung = Kontenzuordnungen
                                .Where(x => x.Key == archiveKonto.BilanzGuv)
                                .InsertItem(Kontenzuordnungen.FirstOrDefault())
                                .FirstOrDefault();
                            break;
                        case DisconnectedSachkontodatenProperties.BilanzGuv43:
                            SelectedKontenzuordnung43 = Kontenzuordnungen43
                                .Where(x => x.Key == archiveKonto.BilanzGuv43)
                                .InsertItem(Kontenzuordnungen43.FirstOrDefault())
                                .FirstOrDefault();
                            break;
                        case DisconnectedSachkontodatenProperties.Jahreswechsel:
                            IsFibuJahreswechsel = archiveKonto.Jahreswechsel;
                            break;
                        case DisconnectedSachkontodatenProperties.EbKonto:
                            KontoEb = KontoAutoCompleteProvider.SearchById(archiveKonto.EbKontoId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.Steuerbereich:
                            SelectedSteuerbereich = this.Steuerbereiche
                                .Where(x => x.Key == archiveKonto.Steuerbereich)
                                .InsertItem(this.Steuerbereiche.FirstOrDefault())
                                .FirstOrDefault();
                            break;
                        case DisconnectedSachkontodatenProperties.Steuerschluessel:
                            Steuerschluessel = SteuerschluesselAutoCompleteProvider.SearchById(archiveKonto.SteuerschluesselId, true);
                            break;
                        // Positions are taken from ArchivKonto.CurrentDaten rather than
                        // archiveKonto. They are sorted by DavonNr into a new list and then their
                        // texts are flattened to one line.
                        case DisconnectedSachkontodatenProperties.DavonPositionen:
                            DavonPositionen = ArchivKonto.CurrentDaten.DavonPositionen
                                .OrderBy(x => x.DavonNr)
                                .ToList();
                            CleanupDavonPosition(DavonPositionen);
                            break;
                        case DisconnectedSachkontodatenProperties.KontoAutoUmb:
                            KontoAutoUmbuchung = KontoAutoCompleteProvider.SearchById(archiveKonto.KontoAutoUmbId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.KontoLfdAfA:
                            KontoLaufendeAfA = KontoAutoCompleteProvider.SearchById(archiveKonto.KontoLfdAfAId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.KontoSonderAfA:
                            KontoSonderAfa = KontoAutoCompleteProvider.SearchById(archiveKonto.KontoSonderAfAId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.KontoFoerdermittel:
                            KontoFoerdermittel = KontoAutoCompleteProvider.SearchById(archiveKonto.KontoFoerdermittelId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.Interimskonto:
                            KontoInterim = KontoAutoCompleteProvider.SearchById(archiveKonto.InterimskontoId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.UmbKonto:
                            KontoUmbuchung = KontoAutoCompleteProvider.SearchById(archiveKonto.UmbKontoId, true);
                            break;
                        case DisconnectedSachkontodatenProperties.UmbKontoProzent:
                            UmbuchungProzent = archiveKonto.UmbKontoProzent;
                            break;
                        case DisconnectedSachkontodatenProperties.UmbKontoTyp:
                            SelectedUmbuchungsFunktion = Umbuchungsfunktionen
                                .Where(x => x.Key == archiveKonto.UmbKontoTyp)
                                .InsertItem(Umbuchungsfunktionen.FirstOrDefault())
                                .FirstOrDefault();
                            break;
                        case DisconnectedSachkontodatenProperties.BezeichnungFremdJAB:
                            FremdbezeichnungAbschluss = ArchivKonto.GetKontoBezeichnungFremdJABById(_wj.KontenplanId, false);
                            break;
                        default:
                            // Any value not listed above, including a combination of several bits,
                            // ends here. This only happens when both archive objects exist;
                            // otherwise the method returns after clearing the bits.
                            throw new NotSupportedException($"Das DisconnectedSachkontodatenProperties wird nicht unterstützt: {value}");
                    }
                }
                finally
                {
                    _isSettingArchiveValue = false;
                }
            }
        }
        else
        {
            // A local edit sets the bit. The info message is suppressed while
            // _isInitializingValues is true, so loading the dialog does not trigger it.
            SachkontodatenProperties |= (DisconnectedSachkontodatenProperties)value;

            if (_isInitializingValues == false)
                ShowInfoMessage = true;
        }
    }

    /// <summary>
    /// Follows the same set-or-restore pattern as SetSachkontodatenValue, but for the second flag
    /// set, DisconnectedSachkontodatenExProperties.
    /// </summary>
    private void SetSachkontodatenExValue(int value, bool isArchive)
    {
        if (isArchive)
        {
            SachkontodatenExProperties &= (DisconnectedSachkontodatenExProperties)~value;

            var archiveKonto = GetArchiveCurrentDaten();

            if (ArchivKonto is not null && archiveKonto is not null)
            {
                try
                {
                    _isSettingArchiveValue = true;

                    switch ((DisconnectedSachkontodatenExProperties)value)
                    {
                        case DisconnectedSachkontodatenExProperties.InterimDebitor:
                            KontoInterimDebitor = KontoAutoCompleteProvider.SearchById(archiveKonto.InterimskontoDebitorId, true);
                            break;
                        case DisconnectedSachkontodatenExProperties.InterimKreditor:
                            KontoInterimKreditor = KontoAutoCompleteProvider.SearchById(archiveKonto.InterimskontoKreditorId, true);
                            break;
                        case DisconnectedSachkontodatenExProperties.Abstimmen:
                            IsAbstimmen = archiveKonto.Abstimmen;
                            break;
                        case DisconnectedSachkontodatenExProperties.Verdichtung:
                            SelectedVerdichtung = Verdichtungen
                                .Where(x => x.Key == archiveKonto.Verdichtung)
                                .InsertItem(Verdichtungen.FirstOrDefault())
                                .FirstOrDefault();
                            break;
                        case DisconnectedSachkontodatenExProperties.Verdichtungskonto:
                            KontoVerdichtung = KontoAutoCompleteProvider.SearchById(archiveKonto.VerdichtungskontoId, true);
                            break;
                        case DisconnectedSachkontodatenExProperties.KontobezeichnungErweitert:
                            ErweiterteBezeichnung = archiveKonto.KontobezeichnungErweitert;
                            break;
                        case DisconnectedSachkontodatenExProperties.Selektion:
                            Selektion = archiveKonto.Selektion;
                            break;
                        case DisconnectedSachkontodatenExProperties.IgnoreUstVa:
                            IgnoreUstVa = archiveKonto.KeineUstVaZuordnung;
                            break;
                        case DisconnectedSachkontodatenExProperties.Textbaustein:
                            // When no Textbaustein has the archive Id, the first entry of the list
                            // is selected instead.
                            SelectedTextbaustein = Textbausteine.FirstOrDefault(x => x.Id == archiveKonto.TextbausteinId) ?? Textbausteine.FirstOrDefault();
                            break;
                        case DisconnectedSachkontodatenExProperties.WaehrungIsoAlpha:
                            // The archive code is upper-cased before the comparison, so "eur"
                            // matches "EUR". A null code compares against null and falls back to
                            // the first currency unless an entry has a null code.
                            SelectedWaehrung = Waehrungen.FirstOrDefault(x => x.IsoAlphaCode == archiveKonto.WaehrungIsoAlpha?.ToUpper()) ?? Waehrungen.FirstOrDefault();
                            break;
                        default:
                            throw new NotSupportedException($"Das DisconnectedSachkontodatenExProperties wird nicht unterstützt: {value}");
                    }
                }
                finally
                {
                    _isSettingArchiveValue = false;
                }
            }
        }
        else
        {
            SachkontodatenExProperties |= (DisconnectedSachkontodatenExProperties)value;

            if (_isInitializingValues == false)
                ShowInfoMessage = true;
        }
    }

    /// <summary>
    /// Turns multi-line position texts into one line in place. A null list is ignored, and blank
    /// texts are left as they are. Example: "Umsatz-\r\nerlöse" becomes "Umsatz- erlöse" and then
    /// "Umsatzerlöse". "\r\n" is replaced before "\r" and "\n", so a Windows line break yields one
    /// space, not two. The double-space replacement runs only once, so four spaces shrink to two.
    /// </summary>
    private void CleanupDavonPosition(IList<DavonPositionen> list)
    {
        if (list is not null)
        {
            list.Where(x => string.IsNullOrWhiteSpace(x.DavonText) == false)
                .ForEach(x => x.DavonText = x.DavonText.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Replace("  ", " ").Replace("- ", string.Empty));
        }
    }

    private void RemoveDavonPosition(DavonPositionen item)
    {
        if (item is null)
            return;

        // Remove changes the current list first. A new sorted list is assigned afterwards, so the
        // property receives a different list instance. The field is then marked as locally
        // changed.
        if (DavonPositionen.Remove(item) == true)
        {
            List<DavonPositionen> list = new List<DavonPositionen>(DavonPositionen);

            DavonPositionen = list.OrderBy(x => x.DavonNr).ToList();

            SetSachkontodatenValue((int)DisconnectedSachkontodatenProperties.DavonPositionen, false);
        }
    }

    /// <summary>
    /// Inserts the chosen position by DavonNr. Example: existing numbers 1 and 3, adding 2 gives 1,
    /// 2, 3. A second position with the same DavonNr is refused with a message and changes nothing.
    /// </summary>
    private void AddDavonPosition()
    {
        if (SelectedAddableDavonPosition is not null && DavonPositionen is not null)
        {
            if (DavonPositionen.Any(x => x.DavonNr == SelectedAddableDavonPosition.DavonNr))
            {
                ShowMessageBox("Die ausgewählte Davon-Position wurde bereits hinzugefügt", "Hinzufügen einer Davon-Position", MbIcons.Info);

                return;
            }

            List<DavonPositionen> list = new List<DavonPositionen>(DavonPositionen)
            {
                SelectedAddableDavonPosition
            };

            DavonPositionen = list.OrderBy(x => x.DavonNr).ToList();

            SetSachkontodatenValue((int)DisconnectedSachkontodatenProperties.DavonPositionen, false);

            // Clearing the selection means the next add needs a fresh choice.
            SelectedAddableDavonPosition = null;
        }
    }

    private void LastschriftPfadSelect()
    {
        ExportPfadLastschrift = SelectFolder(ExportPfadLastschrift);
    }

    private void UeberweisungPfadSelect()
    {
        ExportPfadUeberweisung = SelectFolder(ExportPfadUeberweisung);
    }

    /// <summary>
    /// Opens a folder picker owned by the dialog window. Cancelling or closing the picker returns
    /// currentFolder unchanged, so the export path is only replaced when the user confirms a
    /// folder.
    /// </summary>
    string SelectFolder(string currentFolder)
    {
        using var folderDialog = new CommonOpenFileDialog
        {
            IsFolderPicker = true,
            InitialDirectory = currentFolder
        };

        var result = folderDialog.ShowDialog(Owner);

        if (result != CommonFileDialogResult.Ok)
            return currentFolder;

        return folderDialog.FileName;
    }

    /// <summary>
    /// Prepares the copy input by suggesting the current number plus one. Example: "4400" gives
    /// "4401", and "0815" gives "816" because leading zeros are lost in the integer parse.
    /// Non-numeric, zero or negative numbers leave the field empty.
    /// </summary>
    private void StartCopyKonto()
    {
        NewKontoNummer = null;
        TabIndex = 0;

        if (string.IsNullOrWhiteSpace(Nummer) == false && int.TryParse(Nummer, out int number) && number > 0)
        {
            number++;
            NewKontoNummer = $"{number:F0}";
        }

        // The input is shown even when no number could be suggested, and focus is moved to it if
        // the owner window supports that.
        ShowNewKontoNummer = true;

        (Owner as ISachkontoEditDialog)?.FocusNeueKontonummerTextbox();
    }

    /// <summary>
    /// Hides the number input and runs the copy on a background task. The steps run in order: a
    /// Kontenplan must be selected, the new number must match its format, the copy is created, it
    /// is saved, and the user is asked whether to open it. Each failure shows a message and stops.
    /// IsBusy is reset in the finally block on every path.
    /// </summary>
    private void CreateCopyKonto()
    {
        ShowNewKontoNummer = false;

        Task.Run(() =>
        {
            try
            {
                IsBusy = true;

                using (IKontoRepository repository = ResolveRepository<IKontoRepository>())
                {
                    if (SelectedKontenplan is null)
                    {
                        ShowMessageBox("Es muss ein Kontenplan für die Prüfung der neuen Kontonummer ausgewählt sein.", "Kopiere Konto", MbIcons.Warning);
                        return;
                    }

                    // The format check writes its reason into message. That variable is then
                    // reused as the out parameter of CopySachkonto.
                    if (SachkontoFormatNummer.CheckFormatKontonummer(SelectedKontenplan, NewKontoNummer, out string message) == false)
                    {
                        ShowMessageBox(message ?? "Die neue Kontonummer entspricht nicht dem geforderten Format.", "Kopiere Konto", MbIcons.Error);
                        return;
                    }

                    var konto = repository.CopySachkonto(_konto, SelectedKontenplan, NewKontoNummer, false, out message);

                    if (konto is null)
                    {
                        ShowMessageBox(message ?? "Das Konto konnte nicht erfolgreich kopiert werden", "Kopiere Konto", MbIcons.Error);
                        return;
                    }

                    if (repository.SaveSachkonto(konto) == false)
                    {
                        // This message still holds whatever CopySachkonto returned, so a save
                        // failure may show the text from the copy step.
                        ShowMessageBox(message ?? "Das Konto konnte kopiert, aber nicht gespeichert werden", "Kopiere Konto", MbIcons.Error);
                        return;
                    }

                    ShowMessageBox("Das Konto wurde erfolgreich kopiert. Soll das neue Konto nun zur Bearbeitung aufgerufen werden?",
                        b =>
                        {
                            // BtnA is the "yes" choice; BtnB is the default, so a plain
                            // confirm keeps the current account open.
                            if (b == MbButtons.BtnA)
                            {
                                // A fresh view model for the copied account replaces the dialog's
                                // DataContext. Passing null to OnPropertyChanged signals that all
                                // properties have changed.
                                var vm = new SachkontoEditViewModel(konto.Id, konto.MandantId);
                                Owner.DataContext = vm;
                                vm.OnPropertyChanged(null);
                            }
                        },
                        "Kopiere Konto",
                        MbButtons.BtnA | MbButtons.BtnB,
                        MbButtons.BtnB,
                        MbIcons.Question);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError($"{nameof(SachkontoEditViewModel)}.{nameof(CreateCopyKonto)}: {ex.Formatted()}");
                ShowMessageBox(ex);
            }
            finally
            {
                IsBusy = false;
            }
        });
    }

    /// <summary>
    /// Works in two steps. Called with false, it only asks for confirmation, and the confirming
    /// button calls this method again with true. Nothing happens without edit rights or for an
    /// account that was never saved.
    /// </summary>
    private void DeleteKonto(bool isConfirmed)
    {
        if (HasEditRights == false)
            return;

        if (IsNew == true)
            return;

        if (isConfirmed == false)
        {
            ShowMessageBox(
                "Soll das Konto unwiederbringlich gelöscht werden?",
                "Löschen des Kontos",
                MbIcons.Question,
                null,
                new[]
                {
                    new MessageBoxButton(MbButtons.BtnA, "Ja, wenn möglich Konto löschen", b => DeleteKonto(true),
                        "Das Konto wird dabei unwiederbringlich gelöscht, sofern bisher keine Buchungen auf dem Konto vorgenommen worden sind."),
                    new MessageBoxButton(MbButtons.BtnB, "Nein, um Gottes Willen!", null, "Das Löschen des Kontos wird abgebrochen.", isDefault: true),
                });
        }
        else
        {
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;

                    using (IKontoRepository repository = ResolveRepository<IKontoRepository>())
                    {
                        // The repository can refuse, for example when the account already has
                        // postings. Its message is then shown as a warning and the dialog stays
                        // open.
                        if (repository.DeleteSachkonto(_konto.Id, out string message))
                        {
                            // Only after the user acknowledges the success message is the dialog
                            // closed through the callback.
                            ShowMessageBox("Das Konto wurde erfolgreich gelöscht",
                                b => Close(true, false),
                                "Löschen des Kontos",
                                MbButtons.Ok,
                                MbButtons.Ok,
                                MbIcons.Info);
                        }
                        else
                        {
                            ShowMessageBox(message, "Löschen des Kontos", MbIcons.Warning);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError($"{nameof(SachkontoEditViewModel)}.{nameof(DeleteKonto)}: {ex.Formatted()}");
                    ShowMessageBox(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
    }

    /// <summary>
    /// Guards the version counter and _isSelectedVerdichtbar, which are read and written from both
    /// the caller and the background check.
    /// </summary>
    private readonly object _verdichtungCheckLock = new object();
    /// <summary>
    /// Incremented by each call to ValidateSelectedVerdichtungsKonto. A background check may store
    /// its result only if this still equals the version it started with.
    /// </summary>
    private int _verdichtungCheckVersion;

    /// <summary>
    /// Starts by assuming the chosen Verdichtung account is valid, then checks it in the
    /// background. It is invalid if it is this account itself or is already verdichtet at
    /// CurrentDaten.GueltigAb. Example: check A takes version 1 and check B takes version 2; if A
    /// finishes last, its result is dropped.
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

        // A null target makes target?.Id > 0 null, so the method returns. In that case and when
        // IsVerdichtbar is false, the flag stays true.
        if (!IsVerdichtbar || !(target?.Id > 0))
            return;

        Task.Run(() =>
        {
            try
            {
                using (IKontoRepository repository = ResolveRepository<IKontoRepository>())
                {
                    var result = _konto.Id != target.Id && !repository.IsKontoVerdichtet(target.Id, CurrentDaten.GueltigAb);
                    lock (_verdichtungCheckLock)
                    {
                        // Only the most recently started check may set the result.
                        if (version != _verdichtungCheckVersion) return;
                        _isSelectedVerdichtbar = result;
                    }

                    // The change notification for KontoVerdichtung is raised only by the check
                    // whose result was stored.
                    OnPropertyChanged(nameof(KontoVerdichtung));
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError($"{nameof(ValidateSelectedVerdichtungsKonto)}: {ex.Formatted()}");
                // The error is logged and rethrown inside the task, and _isSelectedVerdichtbar
                // keeps the value true that was set at the start.
                throw;
            }
        });
    }

    /// <summary>
    /// Forwards to the two-argument overload with true as its second argument, so closing and
    /// applying share one path.
    /// </summary>
    protected override Task<bool> Applying(bool wantsToClose)
    {
        return Applying(wantsToClose, true);
    }
}
