/*
 * Backs the account-statement screen's commands and lookups. The commands copy a command line or
 * link for the current posting to the clipboard, reload the current account, and open the CSV
 * import dialog. It manages a comments window and a documents window that follow CurrentBeleg.
 * Cost objects, cost centres, tax keys and accounts are looked up through per-id caches that reuse
 * the same result instance for an id once it has been fetched. It also locks and unlocks accounts
 * and records which ids it locked, so that Unlock releases only those.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Dialogs;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.UI;
using Vallalia.Common.OSTools;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen.Kommentare;
using Vallalia.Rechnungswesen.Maske.Dokumente;
using Vallalia.Rechnungswesen.UI2;
using Vallalia.Common.Ui.Themes;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    public sealed partial class ApplicationModel : IApplicationModel, IDisposable, IDigestKeyboard, INotifyPropertyChanged, IMiniDatamodel, IFocusHandlerFocusModel
    {
        /// <summary>
        /// Created on first access and reused after that. Needs a current Konto and Beleg, because
        /// it reads their ids without null checks. The command line combines the business-year id,
        /// account id, statement id and turnover id with the ZeigeAuszug mode.
        /// </summary>
        public ICommand CopyUrlCommand => _copyUrlCommand ?? (_copyUrlCommand = new DelegateCommand(o =>
        {
            Clipboard.SetText(
                KamProgArgs.GetCommandLine(DataModel.Wirtschaftsjahr.Id, CurrentKonto.Konto.Id, CurrentBeleg.Umsatz.KamBuchung.KontoauszugId, CurrentBeleg.Umsatz.Id, KamBetriebsModi.ZeigeAuszug), 
                TextDataFormat.Text);
        }));

        public ICommand CopyLinkCommand => _copyLinkCommand ?? (_copyLinkCommand = new DelegateCommand(o =>
        {
            // A null CurrentKonto makes the whole chain null, so a missing account also returns
            // here, not only a missing bank connection.
            if (CurrentKonto?.KamClearingKonto.KamSachkonto.Bankverbindung == null)
            {
                return;
            }

            // The link's visible text is bank name, account number, statement number/page and
            // assignment serial number, e.g. "Bank 1234 7/2 3". The target is the same command
            // line that CopyUrlCommand produces.
            Vallalia.Win32.ClipboardHelper.CopyLinkToClipboard(
                KamProgArgs.GetCommandLine(DataModel.Wirtschaftsjahr.Id, CurrentKonto.Konto.Id, CurrentBeleg.Umsatz.KamBuchung.KontoauszugId, CurrentBeleg.Umsatz.Id, KamBetriebsModi.ZeigeAuszug),
                $"{CurrentKonto.Bankname} {CurrentKonto.KamClearingKonto.Kontonummer} {CurrentBeleg.Umsatz.AuszugNummer}/{CurrentBeleg.Umsatz.AuszugSeite} {CurrentBeleg.Umsatz.ZuordnungLfdNr}");
        }));

        public ICommand ReloadBelegeCommand => _reloadBelegeCommand ?? (_reloadBelegeCommand = new DelegateCommand(o =>
        {
            ReloadCurrentKonto();
        }));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(o =>
        {
            DataModel.CancelZuordnung();
        }));

        public ICommand ShowCsvImportCommand => _showCsvImportCommand ?? (_showCsvImportCommand = new DelegateCommand(o =>
                                                 {
                                                     var window = new CsvImportDialog(new CsvImportModel(this, CurrentKonto));
                                                     window.ShowDialog(MainWindow);
                                                 }));

        /// <summary>
        /// Since &amp;&amp; binds tighter than ||, this reads: not view-only AND (the account type
        /// is set and is not Bankkonto, OR the statement manager is switched off for the account).
        /// With no current Konto, both alternatives evaluate to false, so import stays hidden.
        /// </summary>
        public bool CsvImportVisible => !IsViewModeOnly 
                                        && (CurrentKonto?.KamClearingKonto.KamSachkonto.Kontotyp != null && CurrentKonto?.KamClearingKonto.KamSachkonto.Kontotyp != KamSachkontoTyp.Bankkonto
                                            || CurrentKonto?.KamClearingKonto.KamSachkonto.UseKontoauszugManager == false);

        public ICommand ShowBuchungKommentareCommand => _showBuchungKommentareCommand ?? (_showBuchungKommentareCommand = new DelegateCommand(o =>
                                                     {
                                                         ShowBuchungKommentare(false, null);
                                                     }));

        public ICommand ShowBuchungDokumenteCommand => _showBuchungDokumenteCommand ?? (_showBuchungDokumenteCommand = new DelegateCommand(o =>
                                                           {
                                                               ShowBuchungDokumente(false);
                                                           }));

        /// <summary>
        /// A closed window is also caught by the Closed handler, which nulls the field. The
        /// IsDisposed check covers a window that was disposed without that handler clearing it.
        /// </summary>
        public bool BuchungKommentareVisible => _buchungKommentareWindow != null && !_buchungKommentareWindow.IsDisposed;

        /// <summary>
        /// showOnlyIfOpen only refreshes an already open window and never opens one. createNew is
        /// passed unchanged to DisplayKommentare.
        /// </summary>
        public void ShowBuchungKommentare(bool showOnlyIfOpen, bool? createNew)
        {
            if (!BuchungKommentareVisible)
            {
                if (showOnlyIfOpen)
                {
                    return;
                }

                _buchungKommentareWindow = new KommentareForm(DataModel);
                // Clearing the field here makes the next call build a fresh window instead of
                // reusing a closed one.
                _buchungKommentareWindow.Closed += (sender, args) =>
                {
                    _buchungKommentareWindow = null;
                };
                _buchungKommentareWindow.KommentareSaved += (sender, args) =>
                {
                    // Only saves attached to a KAM booking are matched, by id, against the
                    // bookings loaded for the current account. Saves for other targets, or for
                    // bookings not in the list, change no flags.
                    var buchung = args.Zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.KAMBuchung && CurrentKonto?.Belege != null
                        ? CurrentKonto.Belege.FirstOrDefault(i => i.Id == args.ZuordnungObjektId)
                        : null;

                    if (buchung != null)
                    {
                        var hasKommentar = false;
                        var hasInfoBriefKommentar = false;
                        // Any comment sets hasKommentar. The loop stops at the first InfoBrief
                        // comment, since both flags are then final.
                        foreach (var kommentar in DataModel.GetKommentare(null, 0, args.Zuordnung, args.ZuordnungObjektId).EnumerateKommentare(args.Zuordnung, args.ZuordnungObjektId, DateTime.MinValue))
                        {
                            hasKommentar = true;
                            if (kommentar.InfoBrief)
                            {
                                hasInfoBriefKommentar = true;
                                break;
                            }
                        }

                        buchung.Umsatz.KamBuchung.HasKommentare = hasKommentar;
                        buchung.Umsatz.KamBuchung.HasInfoBriefKommentare = hasInfoBriefKommentar;
                        
                        // Re-entering with showOnlyIfOpen = true refreshes the open window for the
                        // current booking without creating a second one.
                        if (ReferenceEquals(buchung, CurrentBeleg))
                        {
                            ShowBuchungKommentare(true, null);
                        }
                    }
                };
                _buchungKommentareWindow.Show(MainWindow.ToFormsWin32Window());
            }

            // Both branches rely on the window existing. When it was not visible, the early return
            // above guarantees it has just been created.
            if (CurrentBeleg != null)
            {
                _buchungKommentareWindow.DisplayKommentare(0, GliederungKontoKommentar.ReweKommentarZuordnung.KAMBuchung, CurrentBeleg.Id, true, createNew);
                _buchungKommentareWindow.Text = $"Buchung {CurrentBeleg.LfdNr}";
            }
            else
            {
                _buchungKommentareWindow.ClearKommentare();
            }
        }

        public bool CanShowDokumente => DataModel.DokumenteManagement?.CanShowWindow ?? false;
        public bool CanAddDokumente => CanShowDokumente && !IsViewModeOnly && CurrentBeleg != null;
        /// <summary>
        /// With no current Beleg the comparison is against null, which yields false.
        /// </summary>
        public bool CanRemoveDokumente => CanShowDokumente && !IsViewModeOnly && CurrentBeleg?.Umsatz.KamBuchung.TransferDokumenteCount > 0;

        public void ShowBuchungDokumente(bool showOnlyIfOpen)
        {
            if (!CanShowDokumente)
            {
                return;
            }

            // The current booking id, or 0 when none is selected, is handed over even if the
            // window stays hidden, so it shows the right booking whenever it is opened.
            DataModel.DokumenteManagement.SetCurrentKAMBuchung(CurrentBeleg?.Id ?? 0);

            if (!DataModel.DokumenteManagement.IsShownWindow() && !showOnlyIfOpen)
            {
                DataModel.DokumenteManagement.ShowWindow();
            }
        }

        public void AddBuchungDokumente(bool shiftMode)
        {
            if (!CanShowDokumente)
            {
                return;
            }

            // Shift, either passed in or currently held down, only toggles the manual
            // document-assignment option and assigns nothing.
            if (shiftMode || Keyboard.Modifiers == ModifierKeys.Shift)
            {
                OptionsModel.DokumentenzuordnungManuell = !OptionsModel.DokumentenzuordnungManuell;
                return;
            }

            // The window is opened before the Beleg check, so the user can pick documents even
            // when no booking is selected yet.
            if (!DataModel.DokumenteManagement.IsShownWindow())
            {
                ShowBuchungDokumente(false);
            }

            if (CurrentBeleg == null)
            {
                return;
            }

            if (!DataModel.DokumenteManagement.AssignSelectedDocuments(false, false, out var errorlog))
            {
                MainWindow.MsgBox($"Die ausgewählten Dokumente konnten nicht zugeordnet werden: {errorlog}", "Zuordnung nicht möglich");
                return;
            }

            // The statistics entry is recorded only after a successful assignment. Failures return
            // earlier with a message box.
            CollectStatistics(1202030, 1);
        }

        public void RemoveBuchungDokumente()
        {
            if (!CanShowDokumente)
            {
                return;
            }

            if (CurrentBeleg == null)
            {
                return;
            }

            // The failure path shows the error log and skips the statistics call below.
            if (!DataModel.DokumenteManagement.DeleteAssignedDocuments(false, false, true, out var errorlog))
            {
                MainWindow.MsgBox($"Die Zuordnung der ausgewählten Dokumente konnte nicht aufgehoben werden: {errorlog}", "Zuordnung aufheben nicht möglich");
                return;
            }

            CollectStatistics(1202031, 1);
        }

        public void FocusBuchungDokumente()
        {
            if (!CanShowDokumente)
            {
                return;
            }

            if (DataModel.DokumenteManagement.IsShownWindow())
            {
                DataModel.DokumenteManagement.FocusWindow();
            }
        }

        private void DokumenteManagement_AssignedDocumentsChanged(object sender, TransferExternalAssignedEventArgs e)
        {
            // The event's count applies to the current booking. Raising CanRemoveDokumente lets
            // the remove action enable or disable itself.
            if (CurrentBeleg != null)
            {
                CurrentBeleg.Umsatz.KamBuchung.TransferDokumenteCount = e.CountDocuments;
                OnPropertyChanged(nameof(CanRemoveDokumente));
            }

            // Other bookings named in the event get their counts reloaded in one batch. Ids
            // missing from the returned map are set to 0, so a booking whose last document was
            // removed shows no documents.
            if (CurrentKonto?.Belege.Any() == true && e.ChangedKamBuchungIds.Count > 0)
            {
                var belegs = CurrentKonto.Belege.Where(b => e.ChangedKamBuchungIds.Contains(b.Id)).ToArray();
                if (belegs.Length > 0)
                {
                    var dokumente = DataModel.DokumenteManagement.LoadDokumenteCount(belegs.Select(b => b.Id));
                    foreach (var beleg in belegs)
                    {
                        beleg.Umsatz.KamBuchung.TransferDokumenteCount = dokumente.TryGetValue(beleg.Id, out var count) ? count : 0;
                    }
                }
            }
        }

        private void DokumenteManagement_SetFocusToExternalWindow(object sender, EventArgs e)
        {
            RegainFocus();
        }

        public string CreateBuchungKommentareToolTip(KAMBuchung buchung)
        {
            // The HasKommentare flag is checked first, so bookings marked as having no comments
            // cause no data-model query.
            var kommentare = buchung != null && buchung.HasKommentare 
                ? DataModel.GetKommentare(null, 0, GliederungKontoKommentar.ReweKommentarZuordnung.KAMBuchung, buchung.Id) 
                : null;
            
            if (kommentare != null && kommentare.ContainsKommentare(GliederungKontoKommentar.ReweKommentarZuordnung.KAMBuchung, buchung.Id, DateTime.MinValue))
            {
                var toolTip = new StringBuilder();
                var first = true;
                foreach (var kommentar in kommentare.EnumerateKommentare(GliederungKontoKommentar.ReweKommentarZuordnung.KAMBuchung, buchung.Id, DateTime.MinValue))
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        // Two line breaks put a blank line between comments. For example, comments
                        // "A" and "B" give "A", an empty line, then "B".
                        toolTip.AppendLine();
                        toolTip.AppendLine();
                    }

                    toolTip.Append(kommentar.Kommentar);
                }

                return toolTip.ToString();
            }

            // Returns null, not an empty string, when there is no booking or no comment.
            return null;
        }

        public string LoadDbtKrdKndNrPattern(long mandantId)
        {
            // Only the id value is turned into a flag: true when mandantId is 0, false for any
            // other id.
            return DataModel.LoadDbtKrdKndNrPattern(mandantId == 0);
        }

        public void ClearDbtKrdKndNrPattern(bool everyOne)
        {
            // The data model and the session cache are both cleared, and the reload then picks up
            // the changed master data.
            DataModel.ClearDbtKrdKndNrPattern(everyOne);
            KamSession.ResetDbtKrdKndNrPatterns(everyOne);
            ReloadAfterStammdatenChanged();
        }

        /// <summary>
        /// Each result whose id is already cached is swapped for the cached instance, so one id
        /// always maps to one object. New ids are added to the cache.
        /// </summary>
        public IList<ISearchResult> SearchKostentraeger(string searchText, int maxResults)
        {
            var matchignFields = DataModel.SearchKostentraeger(searchText, maxResults).ToList();
            for (int i = 0; i < matchignFields.Count; i++)
            {
                if (_kostentraegerCache.TryGetValue(matchignFields[i].Id, out var existingCached))
                {
                    matchignFields[i] = existingCached;
                    continue;
                }

                _kostentraegerCache[matchignFields[i].Id] = matchignFields[i];
            }

            return matchignFields;
        }

        /// <summary>
        /// Id 0 returns null without touching the cache or the data model.
        /// </summary>
        public ISearchResult LoadKostentraeger(long id)
        {
            if (id == 0)
            {
                return null;
            }

            if (_kostentraegerCache.TryGetValue(id, out var cached))
            {
                return cached;
            }

            cached = DataModel.SearchKostentraeger(id);

            // A null result is not cached, so a later call for the same id queries the data model
            // again.
            if (cached != null)
            {
                _kostentraegerCache[cached.Id] = cached;
            }

            return cached;
        }

        /// <summary>
        /// The cache is scanned linearly for an entry whose number or name matches, ignoring case.
        /// Only on a miss is the data model asked, and a hit from it is cached by id.
        /// </summary>
        public ISearchResult LoadKostentraeger(string uniqueNameOrId)
        {
            var entry = _kostentraegerCache.Values.FirstOrDefault(f => string.Equals(f.Number, uniqueNameOrId, StringComparison.InvariantCultureIgnoreCase) || string.Equals(f.Name, uniqueNameOrId, StringComparison.InvariantCultureIgnoreCase));
            if (entry != null)
            {
                return entry;
            }

            entry = DataModel.SearchKostentraeger(uniqueNameOrId);
            if (entry != null)
            {
                _kostentraegerCache[entry.Id] = entry;
            }

            return entry;
        }

        /// <summary>
        /// Works like SearchKostentraeger but against the cost-centre cache.
        /// </summary>
        public IList<ISearchResult> SearchKostenstelle(string searchText, int maxResults)
        {
            var matchingFields = DataModel.SearchKostenstelle(searchText, maxResults).ToList();

            for (int i = 0; i < matchingFields.Count; i++)
            {
                if (_kostenstellenCache.TryGetValue(matchingFields[i].Id, out var existingCached))
                {
                    matchingFields[i] = existingCached;
                    continue;
                }

                _kostenstellenCache[matchingFields[i].Id] = matchingFields[i];
            }

            return matchingFields;
        }

        /// <summary>
        /// Id 0 returns null. A miss goes to the data model, and a null result is not cached.
        /// </summary>
        public ISearchResult LoadKostenstelle(long id)
        {
            if (id == 0)
            {
                return null;
            }

            if (_kostenstellenCache.TryGetValue(id, out var cached))
            {
                return cached;
            }

            cached = DataModel.SearchKostenstelle(id);

            if (cached != null)
            {
                _kostenstellenCache[cached.Id] = cached;
            }

            return cached;
        }

        /// <summary>
        /// Matches cached cost centres by number or name, ignoring case, before asking the data
        /// model.
        /// </summary>
        public ISearchResult LoadKostenstelle(string uniqueNameOrId)
        {
            var entry = _kostenstellenCache.Values.FirstOrDefault(f => string.Equals(f.Number, uniqueNameOrId, StringComparison.InvariantCultureIgnoreCase) || string.Equals(f.Name, uniqueNameOrId, StringComparison.InvariantCultureIgnoreCase));
            if (entry != null)
            {
                return entry;
            }

            entry = DataModel.SearchKostenstelle(uniqueNameOrId);
            if (entry != null)
            {
                _kostenstellenCache[entry.Id] = entry;
            }

            return entry;
        }

        /// <summary>
        /// Tax-key results are normalized against their own cache, in the same way as cost objects
        /// and cost centres.
        /// </summary>
        public IList<ISearchResult> SearchSteuerschluessel(string searchText, int maxResults)
        {
            var matchingFields = DataModel.SearchSteuerschluessel(searchText, maxResults).ToList();

            for (int i = 0; i < matchingFields.Count; i++)
            {
                if (_steuerschluesselCache.TryGetValue(matchingFields[i].Id, out var existingCached))
                {
                    matchingFields[i] = existingCached;
                    continue;
                }

                _steuerschluesselCache[matchingFields[i].Id] = matchingFields[i];
            }

            return matchingFields;
        }

        /// <summary>
        /// Same id-0 and null-not-cached rules as the other Load-by-id methods.
        /// </summary>
        public ISearchResult LoadSteuerschluessel(long id)
        {
            if (id == 0)
            {
                return null;
            }

            if (_steuerschluesselCache.TryGetValue(id, out var cached))
            {
                return cached;
            }

            cached = DataModel.SearchSteuerschluessel(id);

            if (cached != null)
            {
                _steuerschluesselCache[cached.Id] = cached;
            }

            return cached;
        }

        /// <summary>
        /// Case-insensitive match on number or name in the tax-key cache, then the data model.
        /// </summary>
        public ISearchResult LoadSteuerschluessel(string uniqueNameOrId)
        {
            var entry = _steuerschluesselCache.Values.FirstOrDefault(f => string.Equals(f.Number, uniqueNameOrId, StringComparison.InvariantCultureIgnoreCase) || string.Equals(f.Name, uniqueNameOrId, StringComparison.InvariantCultureIgnoreCase));
            if (entry != null)
            {
                return entry;
            }

            entry = DataModel.SearchSteuerschluessel(uniqueNameOrId);
            if (entry != null)
            {
                _steuerschluesselCache[entry.Id] = entry;
            }

            return entry;
        }

        /// <summary>
        /// Search results are cached in _searchKontoCache, which is separate from the _kontoCache
        /// used by SearchKonto(long).
        /// </summary>
        public IList<ISearchResult> SearchKonto(string searchText, int maxResults)
        {
            var matchignFields = DataModel.SearchKonto(searchText, maxResults).ToList();
            for (int i = 0; i < matchignFields.Count; i++)
            {
                if (_searchKontoCache.TryGetValue(matchignFields[i].Id, out var existingCached))
                {
                    matchignFields[i] = existingCached;
                    continue;
                }

                _searchKontoCache[matchignFields[i].Id] = matchignFields[i];
            }

            return matchignFields;
        }

        /// <summary>
        /// Account objects are cached in _kontoCache, but a new SearchResult is built on every
        /// call, so repeated calls return different instances for the same id.
        /// </summary>
        public ISearchResult SearchKonto(long id)
        {
            if (id == 0)
            {
                return null;
            }

            if (!_kontoCache.TryGetValue(id, out var konto))
            {
                konto = DataModel.Konto(id);
            }

            if (konto != null)
            {
                _kontoCache[id] = konto;
                return new SearchResult { Id = id, Name = konto.Name, Number = konto.Nummer };
            }

            return null;
        }

        public ISearchResult SearchKonto(string uniqueNameOrId)
        {
            var entry = _searchKontoCache.Values.FirstOrDefault(f => string.Equals(f.Number, uniqueNameOrId, StringComparison.InvariantCultureIgnoreCase) || string.Equals(f.Name, uniqueNameOrId, StringComparison.InvariantCultureIgnoreCase));
            if (entry != null)
            {
                return entry;
            }

            // Up to two matches are requested and the first is taken. A null result is not cached.
            entry = DataModel.SearchKonto(uniqueNameOrId, 2).FirstOrDefault();
            if (entry != null)
            {
                _searchKontoCache[entry.Id] = entry;
            }

            return entry;
        }

        /// <summary>
        /// Lock ids are recorded only after the data model reports success. On failure, lockMessage
        /// carries its reason.
        /// </summary>
        public bool Lock(long kontoId, out string lockMessage)
        {
            Trace.TraceInformation($"Try Lock Konto {kontoId}");
            if (!DataModel.LockKonto(kontoId, out lockMessage))
            {
                Trace.TraceInformation($" .. Lock Konto {kontoId} failed: {lockMessage}");
                return false;
            }

            // If the id is already recorded, the update delegate keeps the existing value, so
            // locking twice leaves one entry.
            _lockedKonten.AddOrUpdate(kontoId, kontoId, (k, v) => v);

            Trace.TraceInformation($" .. Konto {kontoId} Locked");
            return true;
        }

        public void Unlock(long kontoId)
        {
            Trace.TraceInformation($"Try Unlock Konto {kontoId}");
            // Ids not locked through this model are never passed to UnlockKonto.
            if (!_lockedKonten.TryGetValue(kontoId, out var val))
            {
                Trace.TraceInformation($" .. Konto {kontoId} not locked");
                return;
            }
            // The data-model unlock happens before the id is removed from the record.
            DataModel.UnlockKonto(kontoId);
            _lockedKonten.TryRemove(kontoId, out val);
            Trace.TraceInformation($" .. Konto {kontoId} Unlocked");
        }

        /// <summary>
        /// Tax keys already cached are returned without a query. Only the missing ids are read from
        /// the data model in one call.
        /// </summary>
        public IList<ISearchResult> Steuerschluessels(IEnumerable<long> ids)
        {
            var iids = ids.ToList();
            if (iids.Count == 0)
            {
                return new List<ISearchResult>();
            }

            var searchResults = _steuerschluesselCache.Where(s => iids.Contains(s.Key)).Select(kv => kv.Value).ToList();
            // Except yields distinct ids, so a duplicate in the input is fetched at most once.
            var missingIds = iids.Except(searchResults.Select(s => s.Id)).ToList();
            if (missingIds.Count > 0)
            {
                var read = DataModel.Steuerschluessels(missingIds);
                foreach (var r in read)
                {
                    _steuerschluesselCache.Add(r.Id, r);
                }
                // Cached entries come first, followed by the newly read ones. Union drops
                // duplicates by equality.
                return searchResults.Union(read).ToList();
            }
            return searchResults;
        }

        /// <summary>
        /// Same cache-first, fetch-missing flow as Steuerschluessels, applied to cost centres.
        /// </summary>
        public IList<ISearchResult> Kostenstellen(IEnumerable<long> ids)
        {
            var iids = ids.ToList();
            // An empty input returns a new empty list without touching the cache or the data
            // model.
            if (iids.Count == 0)
            {
                return new List<ISearchResult>();
            }

            var searchResults = _kostenstellenCache.Where(s => iids.Contains(s.Key)).Select(kv => kv.Value).ToList();
            var missingIds = iids.Except(searchResults.Select(s => s.Id)).ToList();
            if (missingIds.Count > 0)
            {
                var read = DataModel.Kostenstellen(missingIds);
                foreach (var r in read)
                {
                    _kostenstellenCache.Add(r.Id, r);
                }
                return searchResults.Union(read).ToList();
            }
            return searchResults;
        }
    }
}
