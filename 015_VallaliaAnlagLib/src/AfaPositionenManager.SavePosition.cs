/*
 * Persists depreciation positions and everything below them, loads positions from the database,
 * and links assets to their disposal accounts. SaveAfaWgPosition opens one transaction and calls
 * SavePosition for each position. SavePosition saves the position row, then each account through
 * SaveKonto and each EStG range through SaveWgEstBereich, and both of those save their assets. At
 * every level the flags Changed, Id == 0 and Geloescht pick update, insert or delete, and a parent
 * is written before its link rows are added. A cancel callback is polled between items, and any
 * level returns false as soon as it reports true.
 */
using Vallalia.ApplicationServices;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.KanzleiLib;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Managerklasse zum Laden, Anlegen, Ändern und Löschen der AfaWgPositionen.
    /// Ü berführt die Geschäftsobjekte in Datenbankobjekte und umgekehrt
    /// </summary>
    public partial class AfaPositionenManager : WgPositionManager
    {
        /// <summary>
        /// Alle Stammes- und Bewegungsdaten der AfaWirtschaftsguter, ggf. aller Gebäudeteile.
        /// </summary>
        private void SaveWirtschaftsgut(AfaWgEstBereich bereich, AfaWirtschaftsgut wg, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {
            WgEstBereichManager wgEstBereichManager = GetManager<WgEstBereichManager>();
            WirtschaftsgutManager wgManager = GetManager<WirtschaftsgutManager>();

            // Only new (Id 0) or changed assets are written here. A flagged-deleted asset goes to
            // DeleteWirtschaftsgut, which does nothing for an asset that was never stored.
            if (wg.Changed || wg.Id == 0)
            {
                if (wg.Geloescht)
                {
                    DeleteWirtschaftsgut(bereich, wg, SetProgress, CancellationPending);
                }
                else
                {
                    // The building, land and vehicle data are saved before the asset row itself is
                    // inserted or updated.
                    SaveGebaeudeDaten(wg, SetProgress, CancellationPending);
                    SaveGrundstuecksDaten(wg, SetProgress, CancellationPending);
                    SaveKfzDaten(wg, SetProgress, CancellationPending);
                    if (wg.Id == 0)
                    {
                        // InsertNew is expected to assign wg.Id. All follow-up work (IAB cleanup,
                        // range link, transfer bookings) runs only when a positive id came back.
                        wgManager.InsertNew(wg);

                        if (wg.Id > 0)
                        {
                            // For a new asset with an added IAB, the record referenced by IABId is
                            // removed.
                            if (wg.IabAdded)
                            {
                                wgManager.RemoveExisting(wg.IABId);
                            }
                            // Links the new asset to its EStG range with an unbounded validity
                            // from DateTime.MinValue to DateTime.MaxValue.
                            wgEstBereichManager.AddWgEstListe(DateTime.MinValue, DateTime.MaxValue, bereich.Id, wg.Id);
                            // For an Altbestand asset, no transfer booking is made. Only a
                            // tax-balance acquisition booking of kind Benutzungsbedingter_AbgangHB
                            // that is not yet stored (Id 0) is inserted.
                            if (wg.Altbestand)
                            {
                                if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Benutzungsbedingter_AbgangHB && wg.AnschaffungsbuchungSb.Id == 0)
                                {
                                    AfaBuchungEStGManager sbManager = GetManager<AfaBuchungEStGManager>();
                                    sbManager.InsertNew(wg.AnschaffungsbuchungSb);
                                }
                            }
                            else
                            if (wg.AktuelleFibuBuchung != null          // Aktuellen Jahresabschluss
                                && !wg.AktuelleFibuBuchung.IsIAB)       // wird im Folgenden über AfaCalculator.BuchenUebernahme gemacht
                            {
                                // A current Fibu booking of kind Zugang is turned into a transfer
                                // booking. Any other kind is reused as an existing depreciation
                                // booking.
                                if (wg.AktuelleFibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zugang)
                                {
                                    AfaCalculator.BuchenUebernahme(Pool, wg);
                                }
                                else
                                {
                                    // Hier haben wir bereits eine Abschreibungsbuchung mit dem Datum des letztes Jahresabschlusses 
                                    // die dann Übernommen wird
                                    wg.AktuelleFibuBuchung.Datum = wg.Anschaffungsdatum;
                                    // The reused booking gets the acquisition date and the
                                    // EstBetrag, is marked as income tax, and is then booked
                                    // through the overload that takes the connection and Laufwerk.
                                    wg.AktuelleFibuBuchung.Betrag = wg.EstBetrag;
                                    wg.AktuelleFibuBuchung.IsEinkommensteuer = true;
                                    AfaCalculator.BuchenAbschreibung(Connection, Laufwerk, wg.StammMandant, null, wg, wg.AktuelleFibuBuchung);
                                }
                            }
                            else
                            if ((wg.UebernahmeBuchungHb != null && !wg.UebernahmeBuchungHb.IsIAB)     // Übernahmebuchung HB, keine IAB-Änderung
                                || (wg.UebernahmeBuchungSb != null && !wg.UebernahmeBuchungSb.IsIAB)) // Übernahmebuchung SB, keine IAB-Änderung
                            {
                                // Reached only when there is no usable current Fibu booking. A
                                // non-IAB transfer booking on either the commercial or the tax
                                // balance then triggers the transfer.
                                AfaCalculator.BuchenUebernahme(Pool, wg);
                            }
                        }
                    }
                    else
                    {
                        // When an IAB was removed, its record is undeleted and IABId is reset to 0
                        // before UpdateExisting, so the stored asset no longer points to it.
                        if (wg.IabRemoved)
                        {
                            wgManager.Undelete(wg.IABId);
                            wg.IABId = 0;
                        }
                        wgManager.UpdateExisting(wg);
                        // When an IAB was added, its old record is removed and a new Iab booking
                        // of IABBetrag is posted on the tax balance.
                        if (wg.IabAdded)
                        {
                            wgManager.RemoveExisting(wg.IABId);
                            AfaAccessFibuBuchung iabBuchung = new AfaAccessFibuBuchung();
                            iabBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Iab;
                            iabBuchung.Betrag = wg.IABBetrag;
                            // The booking date depends on where the current period starts. If the
                            // start of the current AfA period lies inside the asset's acquisition
                            // period, the acquisition date is used. Example: acquired during the
                            // current period, so the Anschaffungsdatum is used. Acquired in an
                            // earlier period, so the booking is dated to the start of the current
                            // period.
                            if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, wg.StammMandant.AktuellerAfaZeitraum.Beginn))
                            {
                                iabBuchung.Datum = wg.Anschaffungsdatum;
                            }
                            else
                            {
                                iabBuchung.Datum = wg.StammMandant.AktuellerAfaZeitraum.Beginn;
                            }
                            iabBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                            AfaCalculator.BuchenAbschreibung(Pool, wg.StammMandant,null, wg, iabBuchung);
                        }

                        // An existing asset still posts a transfer booking when its tax-balance
                        // transfer booking is present and is not an IAB.
                        if (wg.UebernahmeBuchungSb != null && !wg.UebernahmeBuchungSb.IsIAB)
                        {
                            AfaCalculator.BuchenUebernahme(Pool, wg);
                        }
                        // Die SB-Buchungen
                        if (wg.BuchungenSb != null)
                        {
                            // Deleted bookings are removed as the loop reaches them. The first
                            // changed, non-deleted booking is handled and then break ends the
                            // loop, so at most one changed booking is processed per save.
                            foreach (AfaBuchungEStG buchung in wg.BuchungenSb)
                            {
                                AfaBuchungEStGManager manager = GetManager<AfaBuchungEStGManager>();
                                if (buchung.Geloescht)
                                {
                                    manager.RemoveExisting(buchung);
                                }
                                if (buchung.Changed && !buchung.Geloescht)
                                {
                                    // When the acquisition booking is of kind
                                    // Benutzungsbedingter_AbgangHB (the GWG immediate write-off),
                                    // the changed booking is only updated in place and no
                                    // recalculation runs.
                                    if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Benutzungsbedingter_AbgangHB)    // GWG Sofortabschreibung beim Update
                                    {
                                        manager.UpdateExisting(buchung);
                                        break;
                                    }
                                    else
                                    {
                                        // In every other case the asset's AktuelleFibuBuchung is
                                        // replaced by a correction booking. It carries the changed
                                        // booking's kind, id and differing Sonder-AfA base, the
                                        // acquisition date and the EstBetrag, and
                                        // BuchenAbschreibung then recalculates from it.
                                        wg.AktuelleFibuBuchung = new AfaAccessFibuBuchung();
                                        wg.AktuelleFibuBuchung.AfaWgBuchungsart = buchung.AfaBuchungsart;
                                        wg.AktuelleFibuBuchung.Datum = wg.Anschaffungsdatum;
                                        wg.AktuelleFibuBuchung.Betrag = wg.EstBetrag;
                                        wg.AktuelleFibuBuchung.IsEinkommensteuer = true;
                                        wg.AktuelleFibuBuchung.IsKorrektur = true;
                                        wg.AktuelleFibuBuchung.BuchungsId = buchung.Id;
                                        wg.AktuelleFibuBuchung.AbweichendeBmgSonderafa = buchung.SonderAfaBMG;
                                        AfaCalculator.BuchenAbschreibung(Pool, wg.StammMandant, null, wg, wg.AktuelleFibuBuchung);
                                        break;
                                    }
                                }
                            }
                            // When the IAB was removed, all AHK reductions tied to it are deleted
                            // as well. This check sits inside the BuchungenSb null check, so it is
                            // skipped when that list is null.
                            if (wg.IabRemoved)
                            {
                                AfaBuchungEStGManager manager = GetManager<AfaBuchungEStGManager>();

                                foreach (AfaBuchungEStG buchung in wg.AHKMinderungenIAB)
                                {
                                    manager.RemoveExisting(buchung);
                                }
                            }
                        }
                    }
                }
            }

            // SaveWgChanges runs for every asset, whether or not it was flagged changed.
            SaveWgChanges(wg);
            // Documents are saved only when the document collection reports a change. Entries that
            // are not AfaWgDokument are skipped.
            if (wg.Dokumente.Changed)
            {
                foreach (object o in wg.Dokumente)
                {
                    if (o is AfaWgDokument)
                    {
                        SaveDokument(wg, o as AfaWgDokument, SetProgress, CancellationPending);
                    }
                }
            }
        }


        /// <summary>
        /// Löscht alle Stammes- und Bewegungsdaten der AfaWirtschaftsguter, ggf. aller Gebäudeteile.
        /// </summary>
        private void DeleteWirtschaftsgut(AfaWgEstBereich bereich, AfaWirtschaftsgut wg, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {

            // Only assets that were stored (Id not 0) have anything to delete.
            if (wg.Id != 0)
            {
                WirtschaftsgutManager wgManager = GetManager<WirtschaftsgutManager>();
                WgGebDatenManager gebDatenManager = GetManager<WgGebDatenManager>();
                WgGrStueckDatenManager grStueckDatenManager = GetManager<WgGrStueckDatenManager>();
                WgKfzDatenManager kfzDatenManager = GetManager<WgKfzDatenManager>();
                WgFoerdermittelDatenManager foerdermittelDatenManager = GetManager<WgFoerdermittelDatenManager>();
                DokumentManager dokumentManager = GetManager<DokumentManager>();
                WgDokumentManager wgDokumentManager = GetManager<WgDokumentManager>();
                AfaBuchungManager afaBuchungManager = GetManager<AfaBuchungManager>();
                AfaBuchungEStGManager afaBuchungEStGManager = GetManager<AfaBuchungEStGManager>();
                AfaWirtschaftsgutChangesManager changesManager = GetManager<AfaWirtschaftsgutChangesManager>();
                WgEstBereichManager wgEstBereichManager = GetManager<WgEstBereichManager>();

                // Each dependent data record is removed only when its id is set. An id of 0 means
                // the asset has no such record.
                if (wg.GebDatenId != 0)
                {
                    gebDatenManager.RemoveExisting(wg.GebDatenId);
                }
                if (wg.GrStueckDatenId != 0)
                {
                    grStueckDatenManager.RemoveExisting(wg.GrStueckDatenId);
                }
                if (wg.KfzDatenId != 0)
                {
                    kfzDatenManager.RemoveExisting(wg.KfzDatenId);
                }
                if (wg.FoerdermittelDatenId != 0)
                {
                    foerdermittelDatenManager.RemoveExisting(wg.FoerdermittelDatenId);
                }
                // All commercial-balance (HB) and tax-balance (SB) bookings of the asset are
                // removed before the asset row.
                foreach (AfaBuchung buchung in wg.BuchungenHb)
                {
                    afaBuchungManager.RemoveExisting(buchung);
                }
                foreach (AfaBuchungEStG buchung in wg.BuchungenSb)
                {
                    afaBuchungEStGManager.RemoveExisting(buchung);
                }
                foreach (IAttachment d in wg.Dokumente)
                {
                    AfaWgDokument awgDokument = d as AfaWgDokument;
                    // Traced through both conditions, a document is removed only when it is an
                    // AfaWgDokument, is Changed, has a nonzero Id, and the asset is flagged
                    // Geloescht. An unsaved document (Id 0) passes the outer test but fails the
                    // inner one.
                    if ((awgDokument != null && awgDokument.Changed) || d.Id == 0)  //Muss das gelöscht werden
                    {
                        if (wg.Geloescht && d.Id != 0)
                        {
                            wgDokumentManager.RemoveExisting(awgDokument);
                        }
                    }
                }
                // The asset row is removed first. Then the range link is found through
                // FindStichtagzuordnung and removed by its id.
                wgManager.RemoveExisting(wg);
                wgEstBereichManager.RemoveWgEstListe(bereich.FindStichtagzuordnung(wg).Id);
            }
        }

        /// <summary>
        /// Liefert die AfaWgPositionen eines Mandanten - inkl. Kontenplaene und Nichtabschreibungsobjekten
        /// </summary>
        /// <param name="mandId">int Id des Mandanten</param>
        /// <param name="includeDeleted">bool sie gelöschten Positionen einschließen</param>
        /// <returns></returns>
        public IEnumerable<T> LoadAfaWgPositionen<T>(long mandId, bool includeDeleted) where T : AfaWgPosition, new()
        {
            // Deferred enumeration: nothing is loaded until the caller starts iterating, and the
            // query then runs through LoadWgPositionObjects.
            foreach (T tpos in LoadWgPositionObjects<T>(mandId, includeDeleted))
            {
                yield return tpos;
            }
        }

        /// <summary>
        /// Liefert die AfaWgPositionen der angegebenen Mandanten - inkl. Kontenplaene und Nichtabschreibungsobjekten
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mandantIds"></param>
        /// <param name="includeDeleted"></param>
        /// <returns></returns>
        public IEnumerable<T> LoadAfaWgPositionen<T>(IEnumerable<long> mandantIds, bool includeDeleted)
            where T : AfaWgPosition, new()
        {
            // Same deferred streaming as the single-client overload, here for several client ids
            // at once.
            foreach (T tpos in LoadWgPositionObjects<T>(mandantIds, includeDeleted))
            {
                yield return tpos;
            }
        }

        /// <summary>
        /// Liefert die AfaWgPositionen eines Mandanten - inkl. Kontenplaene und Nichtabschreibungsobjekten
        /// </summary>
        /// <param name="mandNr">int MandantenNummer des Mandanten</param>
        /// <param name="includeDeleted">bool sie gelöschten Positionen einschließen</param>
        /// <returns>AfaWgPositionCollection</returns>
        public IEnumerable<T> LoadAfaWgPositionen<T>(int mandNr, bool includeDeleted) where T : AfaWgPosition, new()
        {
            // Same deferred streaming, selected by client number instead of internal id.
            foreach (T tpos in LoadWgPositionObjects<T>(mandNr, includeDeleted))
            {
                yield return tpos;
            }
        }

        /// <summary>
        /// Liefert die AfaWgPositionen eines Mandanten - inkl. Kontenplaene und Nichtabschreibungsobjekten der angegebenen 
        /// Positionsart.
        /// </summary>
        /// <typeparam name="T">Die Klasse des AfaPositionObjektes</typeparam>
        /// <param name="mandId">interne Id des Mandanten</param>
        /// <param name="positionsTypen">Die gewünschten Positionsarten (Wirtschaftsgut, Nicht-Abschreibungsobjekt </param>
        /// <param name="includeDeleted">bool sie gelöschten Positionen einschließen</param>
        /// <returns>AfaWgPositionCollection</returns>
        internal IEnumerable<T> LoadAfaWgPositionen<T>(long mandId, IEnumerable<AfaPositionsTyp> positionsTypen, bool includeDeleted, CancellationToken cancellationToken = default)
            where T : AfaWgPosition, new()
        {
            // Unlike the other overloads, this one builds its own SQL and reads all rows into a
            // list before returning.
            try
            {
                // get child objects of Mandant with ID
                string cmdText = $"SELECT {StandardFieldList} FROM {StandardFromList} WHERE wgposition.mandantid= " + mandId;
                // Stays null when no type filter was given. A null or empty list later means every
                // position type is returned.
                List<int> positionsTypenInt = null;

                if (positionsTypen != null)
                {
                    positionsTypenInt = new List<int>();
                    foreach (AfaPositionsTyp positionsTyp in positionsTypen)
                    {
                        positionsTypenInt.Add((int)positionsTyp);
                    }
                }

                if (positionsTypenInt != null && positionsTypenInt.Count > 0)
                {
                    // The enum values are joined as integers for an IN clause using Access syntax.
                    // Example: types with values 1 and 3 become "AND PositionsTyp in (1,3)".
                    cmdText += " AND PositionsTyp in (" + VallaliaDbUtils.JoinCollection(positionsTypenInt, ServerTypes.Access) + ") ";
                }

                if (!includeDeleted)
                {
                    // Positions flagged as deleted are excluded unless includeDeleted is true.
                    cmdText += " AND geloescht = false";
                }

                // Rows are sorted first by iseinkommensteuer and then by sortierindex.
                cmdText += " ORDER by wgposition.iseinkommensteuer,wgposition.sortierindex";

                var Items = new List<T>();
                // The cancellation token is passed to the command, so a cancel can abort the
                // running query.
                using (DbCommand cmd = CreateCommand(cmdText, cancellationToken))
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            T tPos = new T();

                            // LoadFromReader fills the object between BeginInit and EndInit, so
                            // the loaded values are set inside the object's initialization
                            // bracket.
                            tPos.BeginInit();
                            LoadFromReader(reader, tPos);
                            tPos.EndInit();
                            Items.Add(tPos);
                        }
                    }
                }
                return Items;
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                // Any exception thrown while the token is cancelled is replaced by an
                // OperationCanceledException. Exceptions raised without a cancel request propagate
                // unchanged.
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Speichert alle Positionen der Collection innerhalb einer Transaktion.
        /// </summary>
        /// <param name="positionen">Die zu speichernden Positionen</param>
        /// <param name="progressChanged">Fortschrittsmeldung</param>
        /// <param name="cancel">Abbruchprüfung</param>
        /// <returns>false, wenn abgebrochen wurde</returns>
        public bool SaveAfaWgPosition(AfaWgPositionCollection positionen, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
        {
            if (positionen == null)
            {
                // A null collection is rejected before any transaction is opened.
                throw new ArgumentNullException("positionen");
            }

            // Wraps the caller's progress callback so that nested saves can call it without
            // checking for null.
            ProgressChangedDelegate setProgDelegate = delegate (string statusText, int percentComplete)
            {
                if (progressChanged != null)
                {
                    progressChanged(statusText, percentComplete);
                }
            };

            // Shared by the cancel wrapper and the loop below. Once set, it stays true for the
            // rest of the save.
            bool cancelled = false;

            // Latching cancel check. After the caller's cancel returns true once, every later call
            // returns true without asking again. With no caller callback, it always returns false.
            CancelDelegate cancelDelegate = delegate
            {
                if (cancelled)
                {
                    return true;
                }

                if (cancel == null)
                {
                    return false;
                }

                cancelled = cancel();
                return cancelled;
            };

            // All positions are written inside one transaction, and the collection's own
            // Begin/Commit bracket is tied to it.
            using (VallaliaDbTransaction transaction = StartTransaction())
            {
                ((ITransactableObject)positionen).Begin();
                setProgDelegate("Positinen werden gespeichert...", (int)SpecialProgressStates.Undefined);
                foreach (AfaWgPosition pos in positionen)
                {
                    // Checked before each position, so a cancel stops the save before any more
                    // data is written.
                    if (cancelDelegate())
                    {
                        return false;
                    }
                    SavePosition(positionen, pos, setProgDelegate, cancelDelegate);
                    // Checked after the position through the latched flag, because a cancel seen
                    // deep inside the nested saves sets it. Every early return skips both Commit
                    // calls.
                    if (cancelled)
                    {
                        return false;
                    }
                }
                // StartTransaction may yield null, and in that case only the collection commit is
                // done.
                transaction?.Commit();
                ((ITransactableObject)positionen).Commit();
                // The final progress call sends an empty text with the Marquee state.
                setProgDelegate(string.Empty, (int)SpecialProgressStates.Marquee);
            }
            return true;
        }

        /// <summary>
        /// speichert eine einzelne Position
        /// </summary>
        /// <param name="positionen"></param>
        /// <param name="posToSave"></param>
        /// <param name="SetProgress"></param>
        /// <param name="CancellationPending"></param>
        public bool SavePosition(AfaWgPositionCollection positionen, AfaWgPosition posToSave, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {
            // Cancel is polled before anything is written, and again before each account and each
            // range.
            if (CancellationPending != null && CancellationPending())
            {
                return false;
            }

            bool anyKontoChanged = false;
            // The position row follows the same rules as its children. Deleted and stored means
            // remove, new means insert, otherwise update.
            if (posToSave.Changed || posToSave.Id == 0)
            {
                // 1.    CRUD Position
                if (posToSave.Geloescht)
                {
                    if (posToSave.Id != 0)
                    {
                        RemoveExisting(posToSave);
                    }
                }
                else
                {
                    if (posToSave.Id == 0)
                    {
                        InsertNew(posToSave);
                    }
                    else
                    {
                        // An updated position is always saved with IsArchiv set to false.
                        posToSave.IsArchiv = false;
                        UpdateExisting(posToSave);
                    }
                }
            }

            SetProgress?.Invoke("Konten werden gespeichert...", (int)SpecialProgressStates.Undefined);
            foreach (AfaWgKonto konto in posToSave.Konten)
            {
                if (CancellationPending != null && CancellationPending())
                {
                    return false;
                }

                // SaveKonto returns true when at least one asset under the account changed. One
                // such account is enough to request a completeness check.
                if (SaveKonto(positionen, posToSave, konto, SetProgress, CancellationPending))
                {
                    // mind. 1 Konto von 1 WG hat was geändert
                    anyKontoChanged = true;
                }
            }

            // eine Kontoänderung erfordert Vollstandigkeit neu zu prüfen
            if (anyKontoChanged && positionen.Mandant != null)
            {
                // The completeness check runs only when the client does not use manual checking. A
                // new checker is stored in the vollstChecker field each time it runs.
                if (!positionen.Mandant.VollstaendigkeitspruefungManuell)
                {
                    vollstChecker = new AfaVollstaendigkeitsChecker(Laufwerk, positionen.Mandant);
                    vollstChecker.CheckVollstaendigkeit(this.Pool, positionen.Mandant.AktuellerAfaZeitraum, positionen);
                }
            }

            // EStG ranges are saved after all accounts. Their assets are written through
            // SaveWgEstBereich.
            foreach (AfaWgEstBereich bereich in posToSave.EStGBereiche)
            {
                if (CancellationPending != null && CancellationPending())
                {
                    return false;
                }

                SaveWgEstBereich(posToSave, bereich, SetProgress, CancellationPending);
            }

            // Returns false only when cancelled. Nothing in this method returns false for a failed
            // save.
            return true;
        }

        /// <summary>
        /// prüft ob das Abgangskonto vorhanden ist. Falls nicht, wird es ggf. angelegt.
        /// </summary>
        /// <param name="positionen"></param>
        /// <param name="mandant"></param>
        public void CheckWgAbgangskonten(AfaWgPositionCollection positionen, AfaMandant mandant)
        {
            // These dictionaries map a disposal account number, as a string, to the ids of the
            // assets that refer to it, one dictionary for gain accounts and one for loss accounts.
            Dictionary<string, List<long>> kontonrVB2GewinnWgId = new Dictionary<string, List<long>>();
            Dictionary<string, List<long>> kontonrVB2VerlustWgId = new Dictionary<string, List<long>>();
            List<string> allKontonrToCheck = new List<string>();
            List<long> posIds = new List<long>(positionen.PositionIds);
            Vallalia.Rechnungswesen.Kontenplan kontenplan = null;

            AfaWirtschaftsgutManager manager = GetManager<AfaWirtschaftsgutManager>();
            AfaMandantManager mandantManager = GetAfaMandantManager();

            // Ermittlung des aktuellen Kontenplans des Mandanten
            if (mandant.AktuellesWirtschaftsjahr != null
                && mandant.Sachkonten != null
                && mandant.Sachkonten.Count > 0
                && mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr != null
                && mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan != null)
            {
                kontenplan = mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan;
            }

            if (kontenplan == null)
                return;

            foreach (Vallalia.Anlag.Lib.AfaWirtschaftsgut wg in positionen.Wirtschaftsgueter)
            {
                // Only assets with a positive account number whose account object is still null
                // are collected.
                if (wg.AbgangsKontoGewinnVb != 0 || wg.AbgangsKontoVerlustVb != 0)
                {
                    if (wg.AbgangsKontoGewinnVb > 0 && wg.AbgangskontoGewinn == null)
                    {
                        // The first asset for a number creates its entry and queues the number for
                        // lookup, and later assets only add their id. Example: assets 7 and 9 with
                        // gain number 2700 give "2700" mapped to [7, 9], and "2700" is queued
                        // once. A number used for both gain and loss is queued once per
                        // dictionary.
                        if (!kontonrVB2GewinnWgId.ContainsKey(wg.AbgangsKontoGewinnVb.ToString()))
                        {
                            kontonrVB2GewinnWgId.Add(wg.AbgangsKontoGewinnVb.ToString(), new List<long>() { wg.Id });
                            allKontonrToCheck.Add(wg.AbgangsKontoGewinnVb.ToString());
                        }
                        else
                        {
                            kontonrVB2GewinnWgId[wg.AbgangsKontoGewinnVb.ToString()].Add(wg.Id);
                        }
                    }
                    if (wg.AbgangsKontoVerlustVb > 0 && wg.AbgangskontoVerlust == null)
                    {
                        if (!kontonrVB2VerlustWgId.ContainsKey(wg.AbgangsKontoVerlustVb.ToString()))
                        {
                            kontonrVB2VerlustWgId.Add(wg.AbgangsKontoVerlustVb.ToString(), new List<long>() { wg.Id });
                            allKontonrToCheck.Add(wg.AbgangsKontoVerlustVb.ToString());
                        }
                        else
                        {
                            kontonrVB2VerlustWgId[wg.AbgangsKontoVerlustVb.ToString()].Add(wg.Id);
                        }
                    }
                }
            }

            if (allKontonrToCheck.Count > 0)
            {
                var sachkontoManager = Pool.GetManager<SachkontenManager>();

                // importieren aller fehlenden AfaKonten aus dem Archivkontenplan
                if (allKontonrToCheck.Count > 0)
                    mandantManager.ImportArchivkontenToMandanten(mandant, kontenplan, allKontonrToCheck);
                
                // Kontoids
                Dictionary<string, long> kontonrCounter = sachkontoManager.FindKontoIdWithKontonummer(mandant.Id, kontenplan.Nummer, ArchivKennzeichnen.None, allKontonrToCheck);
                // Reused as the out target for both dictionary lookups of each account number.
                List<long> wgIds = null;

                // Zuweisung der Kontoids zu den Wirtschaftsgütern
                foreach (KeyValuePair<string, long> kontoPair in kontonrCounter)
                {
                    // Every asset collected for this number gets the found account id and is
                    // written at once. Changed is then reset so that a later save does not write
                    // the asset again.
                    if (kontonrVB2GewinnWgId.TryGetValue(kontoPair.Key, out wgIds))
                    {
                        foreach (long wgId in wgIds)
                        {
                            AfaWirtschaftsgut wg = positionen.FindWirtschaftsgut(wgId);

                            if (wg != null)
                            {
                                wg.AbgangskontoGewinnId = kontoPair.Value;
                                manager.UpdateExisting(wg);
                                wg.Changed = false;
                            }
                        }
                    }
                    // The same number is checked separately against the loss map, because one
                    // account may serve as both gain and loss account.
                    if (kontonrVB2VerlustWgId.TryGetValue(kontoPair.Key, out wgIds))
                    {
                        foreach (long wgId in wgIds)
                        {
                            AfaWirtschaftsgut wg = positionen.FindWirtschaftsgut(wgId);

                            if (wg != null)
                            {
                                wg.AbgangskontoVerlustId = kontoPair.Value;
                                manager.UpdateExisting(wg);
                                wg.Changed = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Save one WgEstBereich and its wg list.
        /// </summary>
        /// <returns>false if cancelled</returns>
        private bool SaveWgEstBereich(AfaWgPosition pos, AfaWgEstBereich bereich, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {
            // Returns false on cancel, but SavePosition ignores that result and relies on its own
            // next cancel check.
            if (CancellationPending != null && CancellationPending())
            {
                return false;
            }
            // The range itself is written only when it is new or changed. Its assets are still
            // visited afterwards in every case.
            if (bereich.Changed || bereich.Id == 0)
            {
                WgEstBereichManager manager = GetManager<WgEstBereichManager>();
                if (bereich.Geloescht)
                {
                    if (bereich.Id != 0)
                    {
                        // Removing a range also removes its link rows through RemoveWgEstBereiche.
                        manager.RemoveExisting(bereich);
                        RemoveWgEstBereiche(bereich.Id);
                    }
                }
                else
                {
                    if (bereich.Id == 0)
                    {
                        // A new range gets its id from InsertNew and is then linked to the
                        // position with unbounded validity. This needs pos.Id, which SavePosition
                        // has already set by inserting the position first.
                        manager.InsertNew(bereich);
                        AddWgEstBereiche(DateTime.MinValue, DateTime.MaxValue, pos.Id, bereich.Id);
                    }
                    else
                    {
                        manager.UpdateExisting(bereich);
                    }
                }
            }

            // Assets of the range are saved one by one, with a cancel check before each.
            SetProgress?.Invoke("Wirtschaftsguter werden gespeichert...", (int)SpecialProgressStates.Undefined);
            foreach (AfaWirtschaftsgut wg in bereich.Wirtschaftsgueter)
            {
                if (CancellationPending != null && CancellationPending())
                {
                    return false;
                }
                SaveWirtschaftsgut(bereich, wg, SetProgress, CancellationPending);
            }
            return true;
        }

        /// <summary>
        /// Save one WgKonto and its wg list.
        /// </summary>
        /// <returns>bool if any wg changed</returns>
        private bool SaveKonto(AfaWgPositionCollection positionen, AfaWgPosition pos, AfaWgKonto k, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {
            // A cancelled call returns false, which the caller cannot tell apart from "no asset
            // changed".
            if (CancellationPending != null && CancellationPending())
            {
                return false;
            }

            bool anyWgChanged = false;
            // Same insert, update or delete choice as for ranges. A removed account also loses its
            // link rows through RemoveWgKonten.
            if (k.Changed || k.Id == 0)
            {
                WgKontoManager manager = GetManager<WgKontoManager>();
                if (k.Geloescht)
                {
                    if (k.Id != 0)
                    {
                        manager.RemoveExisting(k);
                        RemoveWgKonten(k.Id);
                    }
                }
                else
                {
                    if (k.Id == 0)
                    {
                        manager.InsertNew(k);
                        // A new account is linked to the position with unbounded validity once
                        // InsertNew has assigned its id.
                        AddWgKonten(DateTime.MinValue, DateTime.MaxValue, pos.Id, k.Id);
                    }
                    else
                    {
                        manager.UpdateExisting(k);
                    }
                }
            }

            SetProgress?.Invoke("Wirtschaftsguter werden gespeichert...", (int)SpecialProgressStates.Undefined);
            foreach (AfaWirtschaftsgut wg in k.Wirtschaftsgueter)
            {
                if (CancellationPending != null && CancellationPending())
                {
                    return false;
                }
                // This overload takes the collection and the account and reports whether the asset
                // changed. Any true result marks the account as changed.
                if (SaveWirtschaftsgut(positionen, k, wg, SetProgress, CancellationPending))
                {
                    // mind. 1 WG von 1 WgKonto hat was geändert
                    anyWgChanged = true;
                }
            }

            // True when at least one asset under the account reported a change. SavePosition uses
            // this to decide whether to rerun the completeness check.
            return anyWgChanged;
        }
    }
}
