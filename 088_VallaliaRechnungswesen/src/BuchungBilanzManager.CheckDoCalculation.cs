/*
 * Deletes balance-sheet bookings and their multi-booking links, hands booking documents to a
 * transfer pool, and recalculates the data derived from bookings: Umbuchungen, Kontenwerte,
 * automatic profit postings and the numbering of StbS/StbH bookings.
 * RemoveBuchungBilanzByIdsNoticeDocAndUStVa loads bookings through a temporary
 * BeforeLoadBuchungswerte handler, checks permissions per mandant, sets per-id flags and then
 * deletes. CheckDoCalculation runs the four recalculation steps in a fixed order, chosen by
 * CalculationActions flags. Most steps first group the bookings by mandant and Wirtschaftsjahr,
 * then do each unit of work inside StartTransaction and commit it at the end.
 */
namespace Vallalia.Rechnungswesen
{
    #region Using

    using Vallalia.BaseObjects;
    using Vallalia.Buchen;
    using Vallalia.Documents;
    using Vallalia.Kanzlei;
    using DrariRia;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Linq;
    using we1800;
    using Vallalia.DataEntities;
    using System.Threading;
    using Vallalia.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Concurrent;

    #endregion

    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {
        #region Methods

        /// <summary>
        /// Loads the given main bookings, drops those already flagged Geloescht, and deletes the
        /// rest through RemoveBuchungBilanz(buchungen, true). Before deleting, it sets two per-id
        /// values on each booking and each Teilbuchung. checkMandantPermission may be null, and
        /// then no permission check takes place. Duplicate ids in
        /// buchungIdsIgnoreOnDeleteDocumentsToPool have no effect because they are collected into a
        /// HashSet.
        /// </summary>
        public void RemoveBuchungBilanzByIdsNoticeDocAndUStVa(IEnumerable<long> buchungHauptIds, IEnumerable<long> buchungIdsIgnoreOnDeleteDocumentsToPool, Dictionary<long, UStVAKorrektur> buchungIdsUstVa, Action<long> checkMandantPermission)
        {
            // Limits what LoadBuchungenBilanz fetches for this call. Only the multi-booking
            // clearing ids are loaded; documents, comments, asset ids, UStVA period corrections,
            // pre-program counters and OSS flags are not.
            void beforeLoad(object? osender, BeforeLoadBuchungswerteEventArgs eargs)
            {
                eargs.LoadHasDokumente = false;
                eargs.LoadHasKommentare = false;
                eargs.LoadMultiBuchungVerrechnungIds = true;
                eargs.LoadWirtschaftsgutIds = false;
                eargs.LoadUStVAKorrekturZeitraumKorrektur = false;
                eargs.LoadVorprogrammKorrekturZaehler = false;
                eargs.LoadSondermeldungOSS = false;
            }

            // All three collections must be non-null. Only the permission callback is optional.
            if (buchungHauptIds == null)
            {
                throw new ArgumentNullException(nameof(buchungHauptIds));
            }
            if (buchungIdsIgnoreOnDeleteDocumentsToPool == null)
            {
                throw new ArgumentNullException(nameof(buchungIdsIgnoreOnDeleteDocumentsToPool));
            }
            if (buchungIdsUstVa == null)
            {
                throw new ArgumentNullException(nameof(buchungIdsUstVa));
            }

            // An empty id list returns before any event subscription or database load.
            if (!buchungHauptIds.Any())
            {
                return;
            }

            List<BuchungBilanz> buchungen;
            try
            {
                // The handler is attached only for this one load. The finally block detaches it
                // even if loading throws, so later loads by this manager get the default load
                // options.
                this.BeforeLoadBuchungswerte += beforeLoad;
                // LoadBuchungenBilanz yields key/value pairs. Only the values whose Geloescht flag
                // is false are kept.
                buchungen = this.LoadBuchungenBilanz<BuchungBilanz>(buchungHauptIds).Where(x => !x.Value.Geloescht).Select(x => x.Value).ToList();
            }
            finally
            {
                this.BeforeLoadBuchungswerte -= beforeLoad;
            }
            // Returns when every requested id was unknown or already deleted, so no permission
            // check runs and nothing is removed.
            if (buchungen.Count == 0)
            {
                return;
            }

            // Rechte prüfen
            buchungen.Select(x => x.MandantId).Distinct().ToList().ForEach(x => checkMandantPermission?.Invoke(x));

            // die IDs um den Hinweis zu ignorieren in ein HashSet
            var idsXDocuments = buchungIdsIgnoreOnDeleteDocumentsToPool.ToHashSet();
            // die IDs um die UStVA-Daten entsprechend zu setzen

            // HINWEIS: die Buchungen selbst und die Teilbuchungen werden benutzt
            foreach (var item in buchungen.OfType<BuchungBilanzBase>().Union(buchungen.SelectMany(x => x.Teilbuchungen)))
            {
                // The loop runs over the main bookings together with all their Teilbuchungen;
                // Union drops duplicates. Only items that implement IBuchung can carry the flag.
                // RemoveBuchungBilanzDoDokumentenpool later reads this flag to skip handing these
                // documents to the pool.
                if (idsXDocuments.Contains(item.Id) && item is IBuchung b)
                {
                    b.ZusatzInfo.IgnoreOnDeleteDocumentsToPool = true;
                }
                // Ids that are missing from the dictionary leave UStVAKorrekturStatus as loaded.
                if (buchungIdsUstVa.TryGetValue(item.Id, out var ustva))
                {
                    item.UStVAKorrekturStatus = ustva;
                }
            }

            // Every permission check has already run at this point, so a callback that throws
            // stops the method before anything is deleted.
            this.RemoveBuchungBilanz(buchungen, true);
        }

        /// <summary>
        /// Collects the main and sub bookings of each multi-booking link, together with the link
        /// records themselves, and removes them in one transaction. When comesFromSavingBuchung is
        /// false, only persisted bookings (Id &gt; 0) that are not deleted are collected. When it
        /// is true, only persisted bookings already flagged Geloescht are collected.
        /// </summary>
        private void RemoveMultiBuchungen(IEnumerable<BuchungMulti> multis, bool comesFromSavingBuchung, CancellationToken cancellationToken)
        {
            if (multis == null)
            {
                throw new ArgumentNullException(nameof(multis));
            }
            var buchungen = new List<BuchungBilanz>();
            // Used as a set of links; the values stay null. Dictionary.Add throws
            // ArgumentException if the same multi is passed twice.
            var multiBuchungen = new Dictionary<BuchungMulti, object?>();

            foreach (var multi in multis)
            {
                // Example: with comesFromSavingBuchung false, a BuchungHaupt with Id 15 that is
                // not deleted is added, and a deleted one is skipped. With true, only the deleted
                // one is added.
                if (multi.BuchungHaupt != null && multi.BuchungHaupt.Id > 0 && (!comesFromSavingBuchung && !multi.BuchungHaupt.Geloescht || comesFromSavingBuchung && multi.BuchungHaupt.Geloescht))
                {
                    buchungen.Add(multi.BuchungHaupt);
                }
                if (multi.BuchungUnter != null && multi.BuchungUnter.Id > 0 && (!comesFromSavingBuchung && !multi.BuchungUnter.Geloescht || comesFromSavingBuchung && multi.BuchungUnter.Geloescht))
                {
                    buchungen.Add(multi.BuchungUnter);
                }
                // Only persisted links that are not yet deleted are removed through the multi
                // manager.
                if (multi.Id > 0 && !multi.Geloescht)
                {
                    multiBuchungen.Add(multi, null);
                }
            }

            // Returns before a transaction is opened when there is nothing to delete.
            if (buchungen.Count == 0 && multiBuchungen.Count == 0)
            {
                return;
            }
            var mgr = Pool.GetManager<BuchungMultiBaseManager>();
            // A single transaction covers booking removal, recalculation and link removal. A
            // cancellation or an exception leaves the method before Commit is reached.
            using var transaction = StartTransaction();
            if (buchungen.Count > 0)
            {
                // alle Multiverrechnungsbuchungen solange stehen lassen bis gespeichert wurde,
                // danach alle ab einer bestimmten Nummer noch Korrekturbuchen  
                RemoveBuchungBilanz(false, buchungen, CalculationActions.None, false, cancellationToken);
                // Cancellation is checked between the expensive steps, so a cancel stops the work
                // before anything is committed.
                cancellationToken.ThrowIfCancellationRequested();
                // CheckDoCalculation runs every step when it receives a zero value, and otherwise
                // only the steps whose flags are set.
                CheckDoCalculation(buchungen, CalculationActions.None);
                cancellationToken.ThrowIfCancellationRequested();
            }
            // ja der Test erfolgt in der Manager.Remove aber dann kann man 
            // vorher keine Checks durchführen also muss man nochmal checken ob hier gelöscht wird
            foreach (var multi in multiBuchungen.Keys)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (multi.Id != 0)
                {
                    mgr.RemoveExisting(multi);
                }
            }
            transaction?.Commit();
        }

        /// <summary>
        /// Hands the documents of deleted Bilanz-type bookings to the transfer pool. This covers
        /// only bookings not flagged IgnoreOnDeleteDocumentsToPool whose mandant is active for
        /// VersionDTSDokBelegZuord. fibuAktiv caches that activity check, so it runs once per
        /// mandant rather than once per booking.
        /// </summary>
        protected virtual void RemoveBuchungBilanzDoDokumentenpool(IEnumerable<BuchungBilanz> buchungen)
        {
            var fibuAktiv = new Dictionary<long, bool>();
            /*
				HINWEIS: 
					die Prüfung mandantSpezifisch ist durch den GroupBy gegeben

			*/
            var buchDoksMandant = buchungen
                .Where(x => 
                {
                    // Bookings of any other type, and bookings flagged by
                    // RemoveBuchungBilanzByIdsNoticeDocAndUStVa, are filtered out here.
                    if (x.Typ == BuchungBilanzTypen.Bilanz && !x.ZusatzInfo.IgnoreOnDeleteDocumentsToPool)
                    {
                        if (!fibuAktiv.TryGetValue(x.MandantId, out var aktiv))
                        {
                            // The assignment inside Add stores the checker's result in the cache
                            // and also gives it to aktiv for the return below.
                            fibuAktiv.Add(x.MandantId, aktiv = VallaliaFibuAktivChecker.IsMandantActiveVersion(Pool, x.MandantId, MandantFibuAktiv.VersionDTSDokBelegZuord, out _));
                        }
                        return aktiv;
                    }
                    return false;
                })
                .GroupBy(x => x.MandantId, x => x)
                .ToDictionary(x => x.Key, x => x.ToList());
            // No transaction is opened when no booking qualifies.
            if (buchDoksMandant.Count == 0)
            {
                return;
            }
            var manTransDok = this.GetManager<TransferDokumentManager>();

            using var transaction = StartTransaction();
            foreach (var mandantId in buchDoksMandant.Keys)
            {
                var buchDok = buchDoksMandant[mandantId];
                if (buchDok.Count != 0)
                {
                    // Loads, for the mandant's bookings, a map from booking id to document ids,
                    // which is the shape DoBuchungdokumentToDokumentenpool expects.
                    var dokIdsMandant = this.LoadDokumentIds(buchDok.Select(x => x.Id));
                    this.DoBuchungdokumentToDokumentenpool(mandantId, dokIdsMandant);
                }
            }
            transaction?.Commit();
        }

        /// <summary>
        /// Creates one unprocessed TransferDokument of type BuchhaltungsDokument for each distinct
        /// document id, with zero portal document id, zero user id and an empty Kanzlei guid. It
        /// then removes every booking/document link with a fixed note. Example: {1:[10,11], 2:[10]}
        /// saves two transfer documents (10 and 11) and removes three links.
        /// </summary>
        public void DoBuchungdokumentToDokumentenpool(long mandantId, Dictionary<long, List<long>> buchDoks)
        {
            if (buchDoks == null)
            {
                throw new ArgumentNullException(nameof(buchDoks));
            }
            // An empty map returns before a transaction is opened.
            if (buchDoks.Count == 0)
            {
                return;
            }

            var manTransDok = this.GetManager<TransferDokumentManager>();
            using var transaction = StartTransaction();
            // Tracks document ids already transferred in this call, so a document linked to
            // several bookings is saved to the pool only once.
            var toklDokIds = new HashSet<long>();

            foreach (var buchungId in buchDoks.Keys)
            {
                foreach (var dokId in buchDoks[buchungId])
                {
                    if (toklDokIds.Add(dokId))
                    {
                        var tDok = new TransferDokument
                        {
                            MandantId = mandantId,
                            PortalDokumentId = 0,
                            UserId = 0,
                            KanzleiId = Guid.Empty,
                            Typ = TransferDokumentTyp.BuchhaltungsDokument,
                            DokumentId = dokId,
                            Verarbeitet = false
                        };
                        manTransDok.SaveDokument(tDok);
                    }
                    // Runs for every pair, including documents already transferred, so each
                    // booking loses its link.
                    this.RemoveBuchungBilanzDokument(buchungId, dokId, "An Dokumentenpool übergeben.");
                }
            }
            transaction?.Commit();
        }

        /// <summary>
        /// Passes no account or month filters; the full overload turns these into empty lists.
        /// </summary>
        public void CheckDoCalculation(IEnumerable<BuchungBilanz> buchungen, CalculationActions calcAction)
        {
            CheckDoCalculation(buchungen, calcAction, null, null);
        }

        /// <summary>
        /// Runs four steps in this order: Umbuchungen, Kontenwerte, automatic profit posting, and
        /// StbS/StbH renumbering. A step runs when calcAction is zero or contains its flag. The
        /// renumbering step receives whether the profit step recalculated anything. Example:
        /// CalcKontenwerte | ReOrderHbSb computes Kontenwerte, skips the profit step, and renumbers
        /// with calced false.
        /// </summary>
        public void CheckDoCalculation(IEnumerable<BuchungBilanz> buchungen, CalculationActions calcAction, IEnumerable<long> calculateKontenId, IEnumerable<KontenwertManager.WjYearMonth> calculateYearMonth)
        {
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            #region CalculateKontenwerte
            // Null filters become empty lists, so the steps below never receive null.
            var calculateKontenIdList = new List<long>(calculateKontenId ?? Array.Empty<long>());
            var yearMonthList = new List<KontenwertManager.WjYearMonth>(calculateYearMonth ?? Array.Empty<KontenwertManager.WjYearMonth>());
            #endregion

            // Berechnung Umbuchungen
            if (calcAction == 0 || (calcAction & CalculationActions.CalcUmbuchungen) != 0)
            {
                this.RecalcUmbuchungen(buchungen);
            }

            if (calcAction == 0 || (calcAction & CalculationActions.CalcKontenwerte) != 0)
            {
                this.CheckDoCalculateKontenwerte(buchungen, calculateKontenIdList, yearMonthList);
            }

            // Stays false when the profit step is not selected, so the renumbering then reacts
            // only to StbS/StbH bookings.
            var calced = false;
            // Berechnung 9000 Aufwand bzw. 8000 Ertrag je Wirtschaftsjahr 
            if (calcAction == 0 || (calcAction & CalculationActions.CalcAutoGewinn) != 0)
            {
                // A true result makes CheckDoCalculateReOrderHbSb renumber the Bilanz values of
                // StbS and StbH for every affected mandant and Wirtschaftsjahr.
                calced = this.CheckDoCalculateAutoGewinnverbuchung(buchungen);
            }

            if (calcAction == 0 || (calcAction & CalculationActions.ReOrderHbSb) != 0)
            {
                this.CheckDoCalculateReOrderHbSb(buchungen, calced);
            }
        }

        /// <summary>
        /// Builds, for each mandant, the list of affected Wirtschaftsjahr ids, and for each
        /// StbS/StbH type the BuchungswertKennzeichen values to renumber. It then calls
        /// ReOrderBuchungen once per mandant and type, each in its own transaction, and copies the
        /// returned numbers onto the matching bookings in memory.
        /// </summary>
        public void CheckDoCalculateReOrderHbSb(IEnumerable<BuchungBilanz> buchungen, bool automGewinnIsCalced)
        {
            var calc = new Dictionary<long, List<long>>();
            var typenBetraege = new Dictionary<BuchungBilanzTypen, List<BuchungswertKennzeichen>>();

            foreach (var buchung in buchungen)
            {
                // After an automatic profit recalculation, every booking adds its mandant and
                // Wirtschaftsjahr whatever its type, and both StbS and StbH get the Bilanz
                // kennzeichen.
                if (automGewinnIsCalced)
                {
                    if (!calc.TryGetValue(buchung.MandantId, out var wjIds))
                    {
                        wjIds = new List<long>();
                        calc.Add(buchung.MandantId, wjIds);
                    }
                    if (!wjIds.Contains(buchung.WirtschaftsjahrId))
                    {
                        wjIds.Add(buchung.WirtschaftsjahrId);
                    }
                    foreach (var typ in new[] { BuchungBilanzTypen.StbS, BuchungBilanzTypen.StbH })
                    {
                        if (!typenBetraege.TryGetValue(typ, out var betragsTypen))
                        {
                            betragsTypen = new List<BuchungswertKennzeichen>();
                            typenBetraege.Add(typ, betragsTypen);
                        }
                        if (!betragsTypen.Contains(BuchungswertKennzeichen.Bilanz))
                        {
                            betragsTypen.Add(BuchungswertKennzeichen.Bilanz);
                        }
                    }
                }
                // StbS and StbH bookings add their own type and their BetragTyp. Example: with
                // automGewinnIsCalced false, one StbS booking in mandant 5, Wirtschaftsjahr 7
                // gives calc {5:[7]} and a single ReOrderBuchungen call for StbS.
                if (buchung.Typ == BuchungBilanzTypen.StbS || buchung.Typ == BuchungBilanzTypen.StbH)
                {
                    if (!calc.TryGetValue(buchung.MandantId, out var wjIds))
                    {
                        wjIds = new List<long>();
                        calc.Add(buchung.MandantId, wjIds);
                    }
                    if (!wjIds.Contains(buchung.WirtschaftsjahrId))
                    {
                        wjIds.Add(buchung.WirtschaftsjahrId);
                    }
                    if (!typenBetraege.TryGetValue(buchung.Typ, out var betragsTypen))
                    {
                        betragsTypen = new List<BuchungswertKennzeichen>();
                        typenBetraege.Add(buchung.Typ, betragsTypen);
                    }
                    if (!betragsTypen.Contains(buchung.BetragTyp))
                    {
                        betragsTypen.Add(buchung.BetragTyp);
                    }
                }
            }
            // The type map is shared, so every collected type is renumbered for every collected
            // mandant, using that mandant's Wirtschaftsjahr list.
            foreach (var mandantId in calc.Keys)
            {
                foreach (var typ in typenBetraege.Keys)
                {
                    using var transaction = StartTransaction();
                    var sortMap = this.ReOrderBuchungen(mandantId, typ, calc[mandantId], typenBetraege[typ]);
                    foreach (var buchung in buchungen)
                    {
                        if (sortMap.TryGetValue(buchung.Id, out var nummer))
                        {
                            // Changed is saved and restored so that assigning the new Nummer
                            // leaves the booking's change state as it was.
                            var lastV = buchung.Changed;
                            buchung.Nummer = nummer;
                            buchung.Changed = lastV;
                        }
                    }
                    transaction?.Commit();
                }
            }
        }
        /// <summary>
        /// Groups bookings by mandant and by every Wirtschaftsjahr that GetKontenwertYearMonth
        /// assigns to them, so one booking can touch several Wirtschaftsjahre. For each group it
        /// gathers the union of KontenwertArt values and of the requested (year, month) pairs. It
        /// then calls CalculateKontenwerte once per group.
        /// </summary>
        public void CheckDoCalculateKontenwerte(IEnumerable<BuchungBilanz> buchungen, IEnumerable<long> calculateKontenId, IEnumerable<KontenwertManager.WjYearMonth> yearMonthList)
        {
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            // HINWEIS: mandanten- und wirtschaftsjahrspezifischen Checks und Berechnungen
            var buchungenMandantWjArten = new Dictionary<long, Dictionary<long, (KontenwertArt[] Arten, (int, int)[] yearMonths)>>();
            foreach (var buchung in buchungen)
            {
                if (!buchungenMandantWjArten.TryGetValue(buchung.MandantId, out var buchungWjArten))
                {
                    buchungenMandantWjArten.Add(buchung.MandantId, buchungWjArten = new Dictionary<long, (KontenwertArt[] Arten, (int, int)[] yearMonths)>());
                }
                foreach (var wjId in KontenwertManager.WjYearMonth.GetKontenwertYearMonth(buchung, true).Select(x => x.WjId).Distinct())
                {
                    if (!buchungWjArten.TryGetValue(wjId, out var arten))
                    {
                        // Each Wirtschaftsjahr starts with empty arrays, and every booking that
                        // falls into it merges its own values into them.
                        buchungWjArten.Add(wjId, arten = (Array.Empty<KontenwertArt>(), Array.Empty<(int, int)>()));
                    }

                    // KontenwertArten
                    var artenBerechnung = new List<KontenwertArt>();
                    // HINWEIS: unterschiedliche Berechnung wegen unterschiedlicher Kontenwerte
                    switch (buchung.Typ)
                    {
                        // Finanzbuchhaltung falls through to the Bilanz case and gets Fibu,
                        // Bilanz, BilanzST and StbH. A Steuerbilanz booking gets only BilanzST and
                        // StbH. Types not listed add nothing here.
                        case BuchungBilanzTypen.Finanzbuchhaltung:
                            artenBerechnung.Add(KontenwertArt.Fibu);
                            goto case BuchungBilanzTypen.Bilanz;
                        case BuchungBilanzTypen.Bilanz:
                        case BuchungBilanzTypen.Handelsbilanz:
                            artenBerechnung.Add(KontenwertArt.Bilanz);
                            artenBerechnung.Add(KontenwertArt.BilanzST);
                            artenBerechnung.Add(KontenwertArt.StbH);
                            break;
                        case BuchungBilanzTypen.StbS:
                        case BuchungBilanzTypen.Steuerbilanz:
                            artenBerechnung.Add(KontenwertArt.BilanzST);
                            artenBerechnung.Add(KontenwertArt.StbH);
                            break;
                        case BuchungBilanzTypen.StbH:
                            artenBerechnung.Add(KontenwertArt.StbH);
                            break;
                    }
                    // A Steuerbuchung also recalculates Bilanz values, whatever its type.
                    if (buchung.Buchungscode == Buchungscodes.Steuerbuchung && !artenBerechnung.Contains(KontenwertArt.Bilanz))
                    {
                        artenBerechnung.Add(KontenwertArt.Bilanz);
                    }
                    // Join
                    var buchungArten = new List<KontenwertArt>(arten.Arten);
                    // Merges the new kinds into the existing ones without duplicates, keeping the
                    // order in which they were first seen.
                    foreach (var art in artenBerechnung.Distinct().Where(x => !buchungArten.Contains(x)))
                    {
                        buchungArten.Add(art);
                    }


                    var yearMonthKontoTupleSet = new List<(int, int)>(arten.yearMonths);
                    // Only requested months of this Wirtschaftsjahr are added. Without a filter,
                    // the month list for the Wirtschaftsjahr stays empty.
                    if (yearMonthList != null && yearMonthList.Any())
                    {
                        foreach (var ym in yearMonthList.Distinct().Where(x => x.WjId == wjId && !yearMonthKontoTupleSet.Contains((x.Year, x.Month))))
                        {
                            yearMonthKontoTupleSet.Add((ym.Year, ym.Month));
                        }
                    }

                    buchungWjArten[wjId] = (buchungArten.ToArray(), yearMonthKontoTupleSet.ToArray());
                }
            }

            foreach (var mandantId in buchungenMandantWjArten.Keys)
            {
                foreach (var wjId in buchungenMandantWjArten[mandantId].Keys)
                {
                    // Groups that collected no KontenwertArt, for example from a type outside the
                    // switch that is not a Steuerbuchung, are not calculated.
                    if (buchungenMandantWjArten[mandantId][wjId].Arten.Length > 0)
                    {
                        var kwMgr = this.GetManager<KontenwertManager>();
                        // Each call covers a single mandant and Wirtschaftsjahr, with the account
                        // filter passed through and null replaced by an empty array.
                        kwMgr.CalculateKontenwerte(mandantId, new Dictionary<long, (int, int)[]> { { wjId, buchungenMandantWjArten[mandantId][wjId].yearMonths } }, buchungenMandantWjArten[mandantId][wjId].Arten, calculateKontenId ?? Array.Empty<long>());
                    }
                }
            }

        }

        /// <summary>
        /// Collects per mandant the Wirtschaftsjahr ids of all bookings except automatic profit
        /// postings, and one type list shared by all mandants. A Bilanz booking also adds StbS and
        /// StbH, and a StbS booking also adds StbH. Returns true if the recalculation reported a
        /// change for any mandant.
        /// </summary>
        public bool CheckDoCalculateAutoGewinnverbuchung(IEnumerable<BuchungBilanz> buchungen)
        {
            var mandantWjIdWjTyp = new Dictionary<long, List<long>>();
            var wjTypListHbSb = new List<BuchungBilanzTypen>();
            var calced = false;
            foreach (var buchung in buchungen)
            {
                // die Automatische Gewinnverbuchung F: und weitere können niemals eine Automatik auslösen so einfach ist das.
                if (buchung.Buchungscode != Buchungscodes.AutomatischerGewinn)
                {
                    if (!mandantWjIdWjTyp.TryGetValue(buchung.MandantId, out var wjList))
                    {
                        wjList = new List<long>();
                        mandantWjIdWjTyp.Add(buchung.MandantId, wjList);
                    }
                    // wenn schon vorhanden einfach  übergehe es
                    if (!wjList.Contains(buchung.WirtschaftsjahrId))
                    {
                        wjList.Add(buchung.WirtschaftsjahrId);
                    }
                    // zunächst werden die vorhandenen Typen Zugefügt
                    if (!wjTypListHbSb.Contains(buchung.Typ))
                    {
                        wjTypListHbSb.Add(buchung.Typ);
                    }
                    if (buchung.Typ == BuchungBilanzTypen.Bilanz && !wjTypListHbSb.Contains(BuchungBilanzTypen.StbS))
                    {
                        wjTypListHbSb.Add(BuchungBilanzTypen.StbS);
                    }
                    if (buchung.Typ == BuchungBilanzTypen.Bilanz && !wjTypListHbSb.Contains(BuchungBilanzTypen.StbH))
                    {
                        wjTypListHbSb.Add(BuchungBilanzTypen.StbH);
                    }
                    if (buchung.Typ == BuchungBilanzTypen.StbS && !wjTypListHbSb.Contains(BuchungBilanzTypen.StbH))
                    {
                        wjTypListHbSb.Add(BuchungBilanzTypen.StbH);
                    }
                }
            }
            // HINWEIS: für alle aktuell vorhandenen Mandanten und Typen Automatischen Gewinn immer mit gesetztem Nebentyps neu berechnen/prüfen
            // und die Nummern korrigieren
            foreach (var mandantId in mandantWjIdWjTyp.Keys)
            {
                // The call stands before the ||, so it still runs for every mandant after an
                // earlier mandant has already returned true.
                calced = CalculateAutoGewinnverbuchung(mandantId, wjTypListHbSb, mandantWjIdWjTyp[mandantId]) || calced;
            }
            return calced;
        }

        /// <summary>
        /// Picks bookings coded Frei or one of the SonderAbschreibung codes and groups them by
        /// mandant, Wirtschaftsjahr and type, keeping each code once. Then, for each type, it
        /// recalculates the Umbuchungen in its own transaction.
        /// </summary>
        public void RecalcUmbuchungen(IEnumerable<BuchungBilanz> buchungen)
        {
            // aktuell doppelte Umbuchungen suchen und recalculieren
            var umbuchCalc = new Dictionary<long, Dictionary<long, Dictionary<BuchungBilanzTypen, List<Buchungscodes>>>>();
            foreach (var buchung in buchungen)
            {
                bool bo = false;
                switch (buchung.Buchungscode)
                {
                    case Buchungscodes.Frei:
                    case Buchungscodes.SonderAbschreibung:
                    case Buchungscodes.SonderAbschreibung27:
                    case Buchungscodes.SonderAbschreibung28:
                    case Buchungscodes.SonderAbschreibung29:
                    case Buchungscodes.SonderAbschreibung30:
                    case Buchungscodes.SonderAbschreibung31:
                    case Buchungscodes.SonderAbschreibung32:
                        bo = true;
                        break;
                }
                if (bo)
                {
                    if (!umbuchCalc.TryGetValue(buchung.MandantId, out var wjIdUmbuchs))
                    {
                        wjIdUmbuchs = new Dictionary<long, Dictionary<BuchungBilanzTypen, List<Buchungscodes>>>();
                        umbuchCalc.Add(buchung.MandantId, wjIdUmbuchs);
                    }
                    if (!wjIdUmbuchs.TryGetValue(buchung.WirtschaftsjahrId, out var typenUmbuchs))
                    {
                        typenUmbuchs = new Dictionary<BuchungBilanzTypen, List<Buchungscodes>>();
                        wjIdUmbuchs.Add(buchung.WirtschaftsjahrId, typenUmbuchs);
                    }
                    if (!typenUmbuchs.TryGetValue(buchung.Typ, out var umbuchCodes))
                    {
                        umbuchCodes = new List<Buchungscodes>();
                        typenUmbuchs.Add(buchung.Typ, umbuchCodes);
                    }
                    if (!umbuchCodes.Contains(buchung.Buchungscode))
                    {
                        umbuchCodes.Add(buchung.Buchungscode);
                    }
                }
            }
            foreach (var mandantIdWj in umbuchCalc)
            {
                foreach (var wjIdTypUmbuch in mandantIdWj.Value)
                {
                    // The target type depends on the Wirtschaftsjahr's Gewinnermittlung: A maps to
                    // StbH, and anything else maps to StbS. When the Wirtschaftsjahr is not in the
                    // cache, the default B is used, which gives StbS.
                    var wjTyp = RechtsformGewinnermittlung.B;
                    var wj = this.CacheLoadWirtschaftsjahr(wjIdTypUmbuch.Key);
                    if (wj != null)
                    {
                        wjTyp = wj.Gewinnermittlung;
                    }
                    var buchTyp = wjTyp == RechtsformGewinnermittlung.A ? BuchungBilanzTypen.StbH : BuchungBilanzTypen.StbS;
                    foreach (var typCod in wjIdTypUmbuch.Value)
                    {
                        using var transaction = StartTransaction();
                        this.RecalcUmbuchungen(mandantIdWj.Key, wjIdTypUmbuch.Key, typCod.Key, typCod.Value, buchTyp);
                        transaction?.Commit();
                    }
                }
            }
        }

        #endregion
    }
}
