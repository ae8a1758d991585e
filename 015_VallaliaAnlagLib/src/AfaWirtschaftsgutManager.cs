/*
 * Loads, refreshes, removes, releases and moves depreciable assets (wirtschaftsgut rows) together
 * with their commercial-law bookings (AfaBuchung, the Hb side) and their tax bookings
 * (AfaBuchungEStG, the Sb side), and keeps the linked ledger entries in step. Lookups scoped to a
 * client reach an asset through the chain wgposition, wgpositionwgkonten, wgkontowgliste.
 * Removing, releasing and moving read collections that LoadWirtschaftsgut or RefreshWirtschaftsgut
 * filled earlier, such as bookings, change records, documents and the parent pool asset. They then
 * reverse or rebook ledger entries through BuchenExtern and AccessDataManager before deleting or
 * updating rows. Helper managers come from the shared pool via GetManager.
 */
using Vallalia.Common;
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.Interop.Fibu;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using DrariRia;
using Mandant = DrariRia.Mandant;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Vallalia.Anlag.Lib {
    /// <summary>
    /// Wirtschaftsgut Manager für AfA-Verwaltung
    /// </summary>
    public class AfaWirtschaftsgutManager : WirtschaftsgutManager {
        #region Member
        /// <summary>
        /// Vollständigkeitschecker
        /// </summary>
        private AfaVollstaendigkeitsChecker vollstChecker;
        #endregion

        #region Initialization

        /// <summary>
        /// 	Konstruktor
        /// </summary>
        /// <param name="laufwerk">Laufwerk</param>
        public AfaWirtschaftsgutManager(String laufwerk) : base(laufwerk) {
        }

        /// <summary>
        /// 	Konstruktor
        /// </summary>
        /// <param name="pool">pool</param>
        public AfaWirtschaftsgutManager(ManagerPool pool) : base(pool) {
        }
        #endregion

        #region Manager specific methods

        /// <summary>
        /// Gibt die WirtschaftsgutId des Wirtschaftsguts mit der angegebenen Nummer zurück
        /// </summary>
        /// <param name="wgNummer">die gesuchte Wirtschaftsgut-Nummer</param>
        /// <returns>die Id des gesuchten Objekts oder <b>-1</b> wenn die Wirtschaftsgut-Nummer nicht gefunden wurde</returns>
        [Obsolete("Funktion mit mandantid benutzen")]
        public long GetWirtschaftsgutId(long wgNummer) {
            // The number is matched against the assets of every client, because no client filter
            // is applied; deleted rows are excluded. If the same number exists in several clients,
            // more than one row qualifies. The overload taking mandantId narrows the match to one
            // client.
            String strSql = "SELECT Id " +
                                "FROM " + StandardFromList +
                                " WHERE Nummer = @Nummer" +
                                " AND geloescht = false";

            return VallaliaDataConnector.ExecuteScalarLong(Connection, strSql, wgNummer);
        }

        /// <summary>
        /// Gibt die WirtschaftsgutId des Wirtschaftsguts mit der angegebenen Nummer zurück
        /// </summary>
        /// <param name="wgnummer">die gesuchte Wirtschaftsgut-Nummer</param>
        /// <param name="mandantId">MandantId</param>
        /// <returns>die Id des gesuchten Objekts oder <b>-1</b> wenn die Wirtschaftsgut-Nummer nicht gefunden wurde</returns>
        public long GetWirtschaftsgutId(long wgnummer, long mandantId) {
            // The nested IN lists walk from the client to its assets. The client's wgposition rows
            // give position ids, wgpositionwgkonten maps those to account ids, and wgkontowgliste
            // maps accounts to list ids, which are compared with wirtschaftsgut.id. An asset that
            // no account of the client lists is therefore not found, even when its number matches.
            String strSql = "select id from wirtschaftsgut " +
                                "where geloescht = false and nummer = @nummer and " +
                                "id in (select wglisteid from wgkontowgliste " +
                                        "where wgkontoid in (select wgkontenid from wgpositionwgkonten " +
                                            "where wgpositionid in (select id from wgposition where mandantid= @mandantId)))";

            // Values are passed in the order their placeholders appear in the statement: the asset
            // number first, then the client id.
            return VallaliaDataConnector.ExecuteScalarLong(Connection, strSql, wgnummer, mandantId);
        }

        /// <summary>
        /// Gibt die WirtschaftsgutId des Wirtschaftsguts mit der angegebenen IAB-ErfassungsNr und IAB-Zeitraumnummer zurück
        /// </summary>
        /// <param name="iabErfNummer">die gesuchte IAB-ErfassungsNummer</param>
        /// <param name="iabZrNr">die gesuchte IAB-Zeitraumnummer</param>
        /// <param name="mandantId">MandantId</param>
        /// <returns>die Id des gesuchten Objekts oder <b>-1</b> wenn es nicht gefunden wurde</returns>
        [Obsolete("GetIabWirtschaftsgutIdPerErfNrZrBuchungsart mit Parameter buchungsart verwenden")]
        public long GetIabWirtschaftsgutIdPerErfNr(long iabErfNummer, int iabZrNr, long mandantId) {
            // Uses the same client chain as above, but identifies the asset by IAB capture number
            // and IAB period number instead of its own number, and excludes deleted assets. The
            // booking origin is not part of the filter, so assets from different origins that
            // share these numbers can all match.
            String strSql = "select id from wirtschaftsgut " +
                                "where geloescht = false and iaberfnr = @erfNr and iabZeitraumNr=@iabZrNr and " +
                                "id in (select wglisteid from wgkontowgliste " +
                                        "where wgkontoid in (select wgkontenid from wgpositionwgkonten " +
                                            "where wgpositionid in (select id from wgposition where mandantid= @mandantId)))";

            // Arguments follow the placeholder order: capture number, period number, client id.
            return VallaliaDataConnector.ExecuteScalarLong(Connection, strSql, iabErfNummer, iabZrNr, mandantId);
        }

        /// <summary>
        /// Gibt die WirtschaftsgutIds der Wirtschaftsgüter mit der angegebenen IAB-ErfassungsNr, IAB-Zeitraumnummer und Buchungsart zurück
        /// </summary>
        /// <param name="iabErfNummer">die gesuchte IAB-ErfassungsNummer</param>
        /// <param name="iabZrNr">die gesuchte IAB-Zeitraumnummer</param>
        /// <param name="mandantId">MandantId</param>
        /// <param name="buchungsart">Buchungsart</param>
        /// <returns>die Ids der gefundenen Wirtschaftsgüter</returns>
        public IEnumerable<long> GetIabWirtschaftsgutIdsPerErfNrZrBuchungsart(long iabErfNummer, int iabZrNr, long mandantId, Buchungsarten buchungsart) {
            // Unlike the lookups above, this statement has no geloescht condition, so ids of
            // deleted assets are returned as well. It adds iabbuchungsherkunft, so the same
            // capture and period numbers under another booking origin do not match.
            String strSql = "select id from wirtschaftsgut " +
                            "where iaberfnr = @erfNr and iabZeitraumNr=@iabZrNr and iabbuchungsherkunft=@buchungsart and " +
                            "id in (select wglisteid from wgkontowgliste " +
                            "where wgkontoid in (select wgkontenid from wgpositionwgkonten " +
                            "where wgpositionid in (select id from wgposition where mandantid= @mandantId)))";

            // The booking-kind enum is passed as its Int32 value. The arguments run capture
            // number, period number, booking kind, client id, which matches the placeholders from
            // left to right.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.Default, strSql, iabErfNummer, iabZrNr, (Int32)buchungsart, mandantId)) {
                // Because the method uses yield return, the statement only runs once the caller
                // starts enumerating. The reader stays open until enumeration finishes or the
                // enumerator is disposed, so callers that run further queries per id, as
                // RenummeriereIabErfassungsnummern does, first copy the ids into a list.
                while (reader.Read()) {
                    yield return VallaliaSQLValues.GetLong(reader, "id");
                }
            }
        }

        /// <summary>
        /// Gibt das tatsächliche Wirtschaftsgut des IABs zurück
        /// </summary>
        /// <param name="iabId">die Id des IABs</param>
        /// <returns>das Wirtschaftsgut des IABs</returns>
        public AfaWirtschaftsgut GetTatsaechlichesIabWg(long iabId) {
            // Looks up the non-deleted asset whose iabid points at the given IAB. Only the id is
            // read here; the full object is loaded afterwards.
            String strSql = "select id from wirtschaftsgut where geloescht = false and iabid = @iabId";
            long wgId = VallaliaDataConnector.ExecuteScalarLong(Connection, strSql, iabId);
            // A missing IAB asset is detected by a value of 0 or below.
            if (wgId <= 0) {
                // null, not an empty object, tells the caller that no asset belongs to this IAB.
                return null;
            } else {
                // The id goes through the full LoadWirtschaftsgut path, so the returned asset
                // already carries its bookings, depreciation kinds and parent or child links.
                return LoadWirtschaftsgut(wgId);
            }
        }

        /// <summary>
        /// Renummeriert IAB-Erfassungsnummern z.B. nach movebestand
        /// </summary>
        /// <param name="iabErfNummerern">Liste mit alt, neu</param>
        /// <param name="iabZrNr">IAB-Zeitraum</param>
        /// <param name="mandantId">MandantId</param>
        /// <param name="buchungsart">Buchungsart</param>
        public void RenummeriereIabErfassungsnummern(List<KeyValuePair<long, long>> iabErfNummerern, Int32 iabZrNr, long mandantId, Buchungsarten buchungsart) {
            // Loaded assets are collected first and saved only after every pair has been looked
            // up. Example with pairs (5→7) and (7→9): asset A with number 5 and asset B with
            // number 7 are both found by their old numbers, so A gets 7 and B gets 9. Had A been
            // saved at once, the lookup for 7 would also find A and renumber it a second time, to
            // 9.
            var wgList = new List<AfaWirtschaftsgut>();
            foreach (var keyValuePair in iabErfNummerern) {
                // The enumerable is copied into a list, so its reader is read to the end and
                // disposed before LoadWirtschaftsgut runs its own queries for each id.
                foreach (var iabWgId in new List<long>(GetIabWirtschaftsgutIdsPerErfNrZrBuchungsart(keyValuePair.Key, iabZrNr, mandantId, buchungsart))) {
                    // Ids of zero or below are skipped and never loaded.
                    if (iabWgId > 0) {
                        var wg = LoadWirtschaftsgut(iabWgId);
                        // Only the in-memory IABErfNr changes here. The database row keeps the old
                        // number until UpdateExisting runs in the second loop.
                        wg.IABErfNr = keyValuePair.Value;
                        wgList.Add(wg);
                    }
                }
            }
            foreach (var wg in wgList) {
                // Each asset is written back through UpdateExisting, which persists the new
                // capture number together with everything else the freshly loaded object holds.
                UpdateExisting(wg);
            }
        }

        /// <summary>
        /// lädt das angegebene Wirtschaftsgut von der Datenbank
        /// </summary>
        /// <param name="wgId">Id des zu ladenden Wirtschaftsguts</param>
        /// <returns> <see cref="AfaWirtschaftsgut"/> object</returns>
        public AfaWirtschaftsgut LoadWirtschaftsgut(long wgId) {
            // Delegates with CancellationToken.None, so this overload can never be cancelled and
            // its cancellation checks never throw.
            return this.LoadWirtschaftsgut(wgId, CancellationToken.None);
        }

        /// <summary>
        /// lädt das angegebene Wirtschaftsgut von der Datenbank
        /// </summary>
        /// <param name="wgId">Id des zu ladenden Wirtschaftsguts</param>
        /// <param name="cancellationToken">Abbruchtoken für asynchrone Methoden</param>
        /// <returns> <see cref="AfaWirtschaftsgut"/> object</returns>
        public AfaWirtschaftsgut LoadWirtschaftsgut(long wgId, System.Threading.CancellationToken cancellationToken) {
            // The try wraps the whole load. Once cancellation has been requested, any exception
            // from a command, reader or loader is replaced by an OperationCanceledException
            // carrying the token. Without a cancellation request the catch filter is false, so
            // exceptions pass through unchanged.
            try {
                // All helper managers are fetched from the manager pool before any query runs. The
                // Est manager loads tax bookings, the other booking manager loads commercial-law
                // bookings, and the two AfA managers load the kinds and their validities.
                var afaBuchManEst = this.GetManager<AfaAfaBuchungEstManager>();
                var afaBuchMan = this.GetManager<AfaAfaBuchungManager>();
                var afaGwstgManager = this.GetManager<AfaArtGueltigkeitManager>();
                var afaArtManager = this.GetManager<AfaArtManager>();

                // The id is written into the statement text as its decimal digits instead of being
                // bound as a parameter. The statement uses the base class field and from lists, so
                // LoadFromReader finds its columns starting at offset 0.
                String strQuery =
                    "SELECT " + WirtschaftsgutManager.StandardFieldList +
                    " FROM " + WirtschaftsgutManager.StandardFromList +
                    " WHERE Id = " + wgId.ToString();

                // The object is created before reading. If no row has this id, the loop body never
                // runs, and the method still loads bookings for the unfilled object and returns it
                // instead of null.
                AfaWirtschaftsgut wg = new AfaWirtschaftsgut();
                using (var cmd = this.CreateCommand(strQuery, cancellationToken))
                using (var rdr = cmd.ExecuteReader()) {
                    // BeginInit and EndInit bracket LoadFromReader, so the object is filled as one
                    // initialization step. If the statement returned several rows, each would
                    // overwrite the previous values and the last would win.
                    while (rdr.Read()) {
                        wg.BeginInit();
                        WirtschaftsgutManager.LoadFromReader(rdr, wg, 0);
                        wg.EndInit();
                    }
                }
                // Cancellation is checked between stages rather than inside every loader. A
                // request is therefore noticed at the next check even when a loader does not watch
                // the token itself.
                cancellationToken.ThrowIfCancellationRequested();
                // Tax bookings are loaded with the token. The commercial-law bookings on the next
                // lines are loaded without it, so that call runs to completion and cancellation is
                // only seen at the check that follows it.
                wg.AddRangeAfaBuchungSb(afaBuchManEst.LoadBuchungen<AfaBuchungEStG>(new long[] { wg.Id }, false, cancellationToken));
                cancellationToken.ThrowIfCancellationRequested();
                wg.AddRangeAfaBuchungHb(afaBuchMan.LoadBuchungen<AfaBuchung>(new long[] { wg.Id }, false));
                cancellationToken.ThrowIfCancellationRequested();
                // Loads the tax and commercial-law depreciation kinds before their validities are
                // needed below. The special kind is loaded later, after these two have their
                // calculations.
                this.LoadAfaArt(wg, true, cancellationToken);
                this.LoadAfaArtHGB(wg, true, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();

                // For each kind that is set, its validities are loaded, then the calculation for
                // that side is loaded for every validity: EStG for the tax kind, HGB for the
                // commercial-law kind. The token is checked once per validity, so long validity
                // lists can be interrupted between items.
                if (wg.AfaArt != null) {
                    afaArtManager.LoadGueltigkeiten(wg.AfaArt, true, cancellationToken);
                    foreach (var gwstgzuordnung in wg.AfaArt.Gueltigkeiten) {
                        cancellationToken.ThrowIfCancellationRequested();
                        afaGwstgManager.LoadBerechnungEStG(gwstgzuordnung.Eigenschaft, true, cancellationToken);
                    }
                }
                if (wg.AfaArtHGB != null) {
                    afaArtManager.LoadGueltigkeiten(wg.AfaArtHGB, true, cancellationToken);
                    foreach (var gwstgzuordnung in wg.AfaArtHGB.Gueltigkeiten) {
                        cancellationToken.ThrowIfCancellationRequested();
                        afaGwstgManager.LoadBerechnungHGB(gwstgzuordnung.Eigenschaft, true, cancellationToken);
                    }
                }
                cancellationToken.ThrowIfCancellationRequested();
                // The special depreciation kind is treated like the tax kind: its validities get
                // EStG calculations, not HGB ones.
                this.LoadAfaArtSonder(wg, true, cancellationToken);
                if (wg.AfaArtSonder != null) {
                    afaArtManager.LoadGueltigkeiten(wg.AfaArtSonder, true, cancellationToken);
                    foreach (var gwstgzuordnung in wg.AfaArtSonder.Gueltigkeiten) {
                        cancellationToken.ThrowIfCancellationRequested();
                        afaGwstgManager.LoadBerechnungEStG(gwstgzuordnung.Eigenschaft, true, cancellationToken);
                    }
                }
                cancellationToken.ThrowIfCancellationRequested();
                // A ParentWgId of 0 marks a top-level asset; its children are attached as shallow
                // objects without bookings. A child instead loads its parent through this same
                // method, so the parent arrives with its own children attached. The recursion
                // follows parent ids upward until it reaches an asset whose ParentWgId is 0.
                if (wg.ParentWgId == 0) {
                    LoadChildWirtschaftsgueter(wg, false, cancellationToken);
                } else {
                    wg.AfaParentWg = this.LoadWirtschaftsgut(wg.ParentWgId, cancellationToken);
                }
                // Transfer sources are only loaded when an id is set and the matching loaded flag
                // is still false, so the same query is not run again for an object that already
                // has them.
                if (wg.UebergabeQuellmandantId > 0 && !wg.UebergabeQuellmandantLoaded) {
                    LoadUebergabeQuellmandant(wg, true, cancellationToken);
                }
                if (wg.UebergabeQuellWirtschaftsgutId > 0 && !wg.UebergabeQuellWirtschaftsgutLoaded) {
                    this.LoadUebergabeQuellWirtschaftsgut(wg, true, cancellationToken);
                }
                // Runs only after all bookings, kinds and links are in place, because it works on
                // the fully assembled object.
                wg.CheckSetSrGleichHr();

                // The change flag is reset last, so the many assignments made while assembling the
                // object do not leave it marked as changed.
                wg.Changed = false;
                return wg;
            } catch when (cancellationToken.IsCancellationRequested) {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Aktualisiert die 'Unterliste' vom Wirtschaftsgut
        /// </summary>
        /// <param name="wirtschaftsgut">Wirtschaftsgut</param>
        /// <param name="mandant">Mandant</param>
        public void RefreshWirtschaftsgut(AfaWirtschaftsgut wirtschaftsgut, AfaMandant mandant) {

            // Cached calculation results for both sides are dropped first, so values computed from
            // the old bookings are not reused after the bookings below are reloaded.
            wirtschaftsgut.BerechnungHbCache.Clear();
            wirtschaftsgut.BerechnungSbCache.Clear();
            //Manager
            WgGebDatenManager wgGebDatenMan = this.GetManager<WgGebDatenManager>();
            WgGrStueckDatenManager wgGrStueckDatenMan = this.GetManager<WgGrStueckDatenManager>();
            AfaWgDokumentManager wgDokumentMan = this.GetManager<AfaWgDokumentManager>();
            AfaAfaBuchungManager afaBuchungMan = this.GetManager<AfaAfaBuchungManager>();
            AfaAfaBuchungEstManager afaBuchungEstMan = this.GetManager<AfaAfaBuchungEstManager>();

            AfaWirtschaftsgutChangesManager afaWgChangesMan = this.GetManager<AfaWirtschaftsgutChangesManager>();

            AfaAfaWgFoerdermittelManager afaWgFoerdermittelMan = this.GetManager<AfaAfaWgFoerdermittelManager>();

            SachkontenManager sachkontenMan = this.GetManager<SachkontenManager>();

            AfaBuchungBilanzBaseManager afaBuchBilBaseMan = this.GetManager<AfaBuchungBilanzBaseManager>();

            //Wirtschgut aktualisieren
            string strQuery = "SELECT " + WirtschaftsgutManager.StandardFieldList + " FROM " + WirtschaftsgutManager.StandardFromList + " WHERE Id = " + wirtschaftsgut.Id.ToString();
            // The row is read into the existing instance rather than into a new object, so every
            // reference callers already hold to this asset sees the refreshed values.
            using (IDataReader rdr = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.SingleRow, strQuery)) {
                while (rdr.Read()) {
                    wirtschaftsgut.BeginInit();
                    WirtschaftsgutManager.LoadFromReader(rdr, wirtschaftsgut, 0);
                    wirtschaftsgut.EndInit();
                }
            }
            //AnschaffungsbuchungSb BuchungenSb, BuchungenHb, AfaArt, AfaArtHGB, AfaArtSonder und parent werden geladen
            this.LoadAllProperties(wirtschaftsgut, true);
            // For the disposal gain and loss accounts, the account assignments are loaded on every
            // refresh. The account master data is loaded only while DatenLoaded is false, so
            // repeated refreshes skip that second query.
            if (wirtschaftsgut.AbgangskontoGewinn != null) {
                sachkontenMan.LoadKontenzuordnungen(new Sachkonto[] { wirtschaftsgut.AbgangskontoGewinn });
                if (!wirtschaftsgut.AbgangskontoGewinn.DatenLoaded) {
                    sachkontenMan.LoadSachkontodaten(new Sachkonto[] { wirtschaftsgut.AbgangskontoGewinn });
                }
            }
            if (wirtschaftsgut.AbgangskontoVerlust != null) {
                sachkontenMan.LoadKontenzuordnungen(new Sachkonto[] { wirtschaftsgut.AbgangskontoVerlust });
                if (!wirtschaftsgut.AbgangskontoVerlust.DatenLoaded) {
                    sachkontenMan.LoadSachkontodaten(new Sachkonto[] { wirtschaftsgut.AbgangskontoVerlust });
                }
            }
           
            // The change list is emptied before it is refilled; without the Clear, a repeated
            // refresh would add the same change records again.
            wirtschaftsgut.ChangesCollection.Clear();
            wirtschaftsgut.AddWirtschaftsgutChangesRange(afaWgChangesMan.GetWirtschaftsgutChangesCollection(new long[] { wirtschaftsgut.Id }, false));
            // The same steps run for each current kind (tax, commercial-law and special): load the
            // validities, then both the EStG and the HGB calculation for every validity, then the
            // cycles of each calculation. Managers are fetched inside each block, so a kind that
            // is null costs no lookups.
            if (wirtschaftsgut.AktuelleAfaArtSb != null) {
                AfaArtManager afaArtMan = this.GetManager<AfaArtManager>();
                AfaArtGueltigkeitManager afaArtGueltigkeitMan = this.GetManager<AfaArtGueltigkeitManager>();
                AfaBerechnungEStGManager afaBerechnungEStGMan = this.GetManager<AfaBerechnungEStGManager>();
                AfaBerechnungHGBManager afaBerechnungHGBMan = this.GetManager<AfaBerechnungHGBManager>();
                afaArtMan.LoadGueltigkeiten(wirtschaftsgut.AktuelleAfaArtSb, true);
                foreach (var gueltigkeit in wirtschaftsgut.AktuelleAfaArtSb.Gueltigkeiten) {
                    afaArtGueltigkeitMan.LoadBerechnungEStG(gueltigkeit.Eigenschaft, true);
                    // Cycles are only loaded when the validity references an EStG calculation; an
                    // id of zero means none is assigned, so there would be nothing to attach them
                    // to.
                    if (gueltigkeit.Eigenschaft.BerechnungEStGId > 0) {
                        afaBerechnungEStGMan.LoadZyklen(gueltigkeit.Eigenschaft.BerechnungEStG, true);
                    }
                    afaArtGueltigkeitMan.LoadBerechnungHGB(gueltigkeit.Eigenschaft, true);
                    if (gueltigkeit.Eigenschaft.BerechnungHGBId > 0) {
                        afaBerechnungHGBMan.LoadZyklen(gueltigkeit.Eigenschaft.BerechnungHGB, true);
                    }

                }
            }
            // The same steps as for the tax kind, applied to the current commercial-law kind. Both
            // calculations are loaded here as well, not only the HGB one.
            if (wirtschaftsgut.AktuelleAfaArtHb != null) {
                AfaArtManager afaArtMan = this.GetManager<AfaArtManager>();
                AfaArtGueltigkeitManager afaArtGueltigkeitMan = this.GetManager<AfaArtGueltigkeitManager>();
                AfaBerechnungEStGManager afaBerechnungEStGMan = this.GetManager<AfaBerechnungEStGManager>();
                AfaBerechnungHGBManager afaBerechnungHGBMan = this.GetManager<AfaBerechnungHGBManager>();
                afaArtMan.LoadGueltigkeiten(wirtschaftsgut.AktuelleAfaArtHb, true);
                foreach (StichtagZuordnung<AfaArtGueltigkeit> gueltigkeit in wirtschaftsgut.AktuelleAfaArtHb.Gueltigkeiten) {
                    afaArtGueltigkeitMan.LoadBerechnungEStG(gueltigkeit.Eigenschaft, true);
                    if (gueltigkeit.Eigenschaft.BerechnungEStGId > 0) {
                        afaBerechnungEStGMan.LoadZyklen(gueltigkeit.Eigenschaft.BerechnungEStG, true);
                    }
                    afaArtGueltigkeitMan.LoadBerechnungHGB(gueltigkeit.Eigenschaft, true);
                    if (gueltigkeit.Eigenschaft.BerechnungHGBId > 0) {
                        afaBerechnungHGBMan.LoadZyklen(gueltigkeit.Eigenschaft.BerechnungHGB, true);
                    }

                }
            }
            // The same steps again for the current special kind, so all three kinds end up with
            // validities, calculations and cycles.
            if (wirtschaftsgut.AktuelleAfaArtSonder != null) {
                AfaArtManager afaArtMan = this.GetManager<AfaArtManager>();
                AfaArtGueltigkeitManager afaArtGueltigkeitMan = this.GetManager<AfaArtGueltigkeitManager>();
                AfaBerechnungEStGManager afaBerechnungEStGMan = this.GetManager<AfaBerechnungEStGManager>();
                AfaBerechnungHGBManager afaBerechnungHGBMan = this.GetManager<AfaBerechnungHGBManager>();
                afaArtMan.LoadGueltigkeiten(wirtschaftsgut.AktuelleAfaArtSonder, true);
                foreach (var gueltigkeit in wirtschaftsgut.AktuelleAfaArtSonder.Gueltigkeiten) {
                    afaArtGueltigkeitMan.LoadBerechnungEStG(gueltigkeit.Eigenschaft, true);
                    if (gueltigkeit.Eigenschaft.BerechnungEStGId > 0) {
                        afaBerechnungEStGMan.LoadZyklen(gueltigkeit.Eigenschaft.BerechnungEStG, true);
                    }
                    afaArtGueltigkeitMan.LoadBerechnungHGB(gueltigkeit.Eigenschaft, true);
                    if (gueltigkeit.Eigenschaft.BerechnungHGBId > 0) {
                        afaBerechnungHGBMan.LoadZyklen(gueltigkeit.Eigenschaft.BerechnungHGB, true);
                    }

                }
            }

            

            // Null detail objects are replaced by new empty ones, so later code can read vehicle,
            // building, land and subsidy data without null checks. Existing building and land data
            // instead get their address and land registry office loaded, and their Changed flag is
            // then cleared so that loading does not count as an edit.
            if (wirtschaftsgut.KfzDaten == null) {
                wirtschaftsgut.KfzDaten = new WgKfzDaten();
            }
            if (wirtschaftsgut.GebDaten == null) {
                wirtschaftsgut.GebDaten = new WgGebDaten();
            } else {
                // Deleted addresses are excluded here (includeDeleted is false). A building whose
                // address row is marked deleted therefore ends up with an empty address object.
                this.LoadGebaeudeDatenAnschrift(wirtschaftsgut, false);
                wgGebDatenMan.LoadGrundbuchamt(wirtschaftsgut.GebDaten, true);
                wirtschaftsgut.GebDaten.Changed = false;
            }
            if (wirtschaftsgut.GrStueckDaten == null) {
                wirtschaftsgut.GrStueckDaten = new WgGrStueckDaten();
            } else {
                this.LoadGrundstuecksDatenAnschrift(wirtschaftsgut, false);
                wgGrStueckDatenMan.LoadGrundbuchamt(wirtschaftsgut.GrStueckDaten, true);
                wirtschaftsgut.GrStueckDaten.Changed = false;
            }
            if (wirtschaftsgut.FoerdermittelDaten == null) {
                wirtschaftsgut.FoerdermittelDaten = new WgFoerdermittelDaten();
            }

            // The parent is loaded fresh through LoadWirtschaftsgut instead of being refreshed in
            // place, then given the same client as this asset.
            if (wirtschaftsgut.ParentWgId > 0) {
                wirtschaftsgut.AfaParentWg = this.LoadWirtschaftsgut(wirtschaftsgut.ParentWgId);
                wirtschaftsgut.AfaParentWg.StammMandant = mandant;
            }
            // Only assets flagged as parents load their children. This happens before the booking
            // step below, which reads ChildsCount and ChildWgId.
            if (wirtschaftsgut.IsParent) {
                LoadChildWirtschaftsgueter(wirtschaftsgut, false, default);
            }

            // For a parent pool asset that uses Methode2 and has children, its own tax bookings
            // are kept separately through RefreshParentWgAfaBuchungenSb. The bookings of all its
            // children, loaded by their ids, become the asset's tax booking collection. Every
            // other asset simply gets its own bookings.
            if (wirtschaftsgut.IsParent && wirtschaftsgut.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2 && wirtschaftsgut.ChildsCount > 0) {
                wirtschaftsgut.RefreshParentWgAfaBuchungenSb(afaBuchungEstMan.LoadBuchungen<AfaBuchungEStG>(new long[] { wirtschaftsgut.Id }, false));
                wirtschaftsgut.RefreshAfaBuchungenSb(afaBuchungEstMan.LoadBuchungen<AfaBuchungEStG>(wirtschaftsgut.ChildWgId, false));
            } else {
                wirtschaftsgut.RefreshAfaBuchungenSb(afaBuchungEstMan.LoadBuchungen<AfaBuchungEStG>(new long[] { wirtschaftsgut.Id }, false));
            }
            // Cleared after the reload because the bookings now hold stored values.
            // RecalculateKumAfASb sets this flag again when it rewrites cumulative depreciation.
            wirtschaftsgut.BuchungSbCollection.AfaKumManualChanged = false;
            // The commercial-law bookings are split the same way: a Methode2 pool parent with
            // children keeps its own bookings separately and gets the children's bookings as its
            // collection.
            if (wirtschaftsgut.IsParent && wirtschaftsgut.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2 && wirtschaftsgut.ChildsCount > 0) {
                wirtschaftsgut.RefreshParentWgAfaBuchungenHb(afaBuchungMan.LoadBuchungen<AfaBuchung>(new long[] { wirtschaftsgut.Id }, false));
                wirtschaftsgut.RefreshAfaBuchungenHb(afaBuchungMan.LoadBuchungen<AfaBuchung>(wirtschaftsgut.ChildWgId, false));
            } else {
                wirtschaftsgut.RefreshAfaBuchungenHb(afaBuchungMan.LoadBuchungen<AfaBuchung>(new long[] { wirtschaftsgut.Id }, false));
            }
            wirtschaftsgut.BuchungHbCollection.AfaKumManualChanged = false;
            // Loads the documents of the asset itself, then the documents of the balance bookings
            // whose ids GetWirtschaftsgutBilanzBuchungsIds returns. This runs after both booking
            // collections have been refreshed.
            wirtschaftsgut.RefreshDokumenteRange(wgDokumentMan.LoadWirtschaftsgutDokumente(wirtschaftsgut.Id, false));
            wirtschaftsgut.RefreshBilanzBuchungDokumenteRange(
                afaBuchBilBaseMan.LoadBuchungDokumente(wirtschaftsgut.GetWirtschaftsgutBilanzBuchungsIds()));

            //zusätzliche AHK-Minderungen bei Nachaktivierung
            if (wirtschaftsgut.AnschaffungsbuchungHb != null && wirtschaftsgut.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AkhNachaktivierung ||
                    wirtschaftsgut.AnschaffungsbuchungSb != null && wirtschaftsgut.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AkhNachaktivierung) {
                // Additional acquisition-cost reductions are only loaded when either acquisition
                // booking is an AkhNachaktivierung. The loader returns a dictionary keyed by asset
                // id. Each reduction found for this asset gets a back reference to it and is
                // marked unchanged before it is added, so loading alone does not cause it to be
                // saved again.
                var ahkMinMan = this.GetManager<AfaAfaBuchungAkhMinderungManager>();
                var dict = ahkMinMan.LoadAfaAfaBuchungAkhMinderungen(wirtschaftsgut.Id, false);
                List<AfaAfaBuchungAkhMinderung> list = null;
                // When the asset has no reductions, TryGetValue leaves the list null and nothing
                // is added.
                if (dict.TryGetValue(wirtschaftsgut.Id, out list)) {
                    foreach (var afaBuchung in list) {
                        afaBuchung.Wirtschaftsgut = wirtschaftsgut;
                        afaBuchung.Changed = false;
                    }
                    wirtschaftsgut.AddZusaetzlicheAhkMinderungen(list);
                }
            }

            // Subsidies are cleared and reloaded for the same reason as the change list: a
            // repeated refresh must not duplicate them.
            wirtschaftsgut.FoerdermittelCollection.Clear();
            wirtschaftsgut.AddFoerdermittelRange(afaWgFoerdermittelMan.LoadWirtschaftsgutFoerdermittel(wirtschaftsgut.Id, false));

            // Set to true when some non-deleted asset names this asset as its transfer source, as
            // counted by ExistingZielWirtschaftsgut.
            wirtschaftsgut.IsFrmenuebergabeQuellWirtschaftsgut = this.ExistingZielWirtschaftsgut(wirtschaftsgut.Id);

            wirtschaftsgut.CheckSetSrGleichHr();

            // For a main business or a consolidated view, the client is only filled in when the
            // asset has none yet, so an asset that already carries a client keeps it. For any
            // other client, the given one is always assigned.
            if (mandant.IsHauptbetrieb || mandant.ShowKonsolidiert) {
                if (wirtschaftsgut.StammMandant == null) {
                    wirtschaftsgut.StammMandant = mandant;
                }
            } else {
                wirtschaftsgut.StammMandant = mandant;
            }
            // Cleared last, so no assignment made during the refresh leaves the asset marked as
            // changed.
            wirtschaftsgut.Changed = false;
        }

        /// <summary>
        /// Entfernt alle vorhandenen Sb-Sonder-Afa-Buchugnswerte
        /// </summary>
        /// <param name="wirtschaftsgut">Wirtschaftsgut</param>
        public void RemoveSonderAfABuchungswerteWerte(AfaWirtschaftsgut wirtschaftsgut) {
            // Only tax bookings are touched. Every booking in the collection has its special
            // depreciation amounts set to zero and its special date set to DateTime.MinValue. Each
            // booking is written with its own UpdateExisting call, so a failure partway through
            // leaves the earlier bookings already saved.
            AfaAfaBuchungEstManager afaBuchungEstMan = this.GetManager<AfaAfaBuchungEstManager>();

            foreach (AfaBuchungEStG buchung in wirtschaftsgut.BuchungSbCollection) {
                buchung.SonderafaGebucht = 0;
                buchung.SAfaLfd = 0;
                buchung.SAfaKum = 0;
                buchung.SonderafaGesamt = 0;
                buchung.SonderafaRest = 0;
                buchung.SonderafaStichtag = DateTime.MinValue;
                afaBuchungEstMan.UpdateExisting(buchung);
            }
        }

        /// <summary>
        /// Mit Transaktion
        /// Entfernt das Wirtschaftsgut
        /// </summary>
        /// <param name="konto">AfaWgKonto</param>
        /// <param name="wirtschaftsgut">Wirtschaftsgut</param>
        /// <returns> <b>true</b> bei erfolgreicher Löschung, andernfalls <b>false</b></returns>
        [ReadWriteDbAccessAttribute()]
        public bool RemoveWirtschaftsgut(AfaWgKonto konto, AfaWirtschaftsgut wirtschaftsgut) {
            Boolean retWert = false;
            try {
                // The dictionary only exists when the client has an AfaAccessMandant. With a null
                // dictionary, FillUpdateDictionaries returns at once, no capture numbers are
                // gathered, and the cleanup in the client database further down is skipped.
                var accessErfassungen = wirtschaftsgut.StammMandant.AfaAccessMandant == null ? null : new Dictionary<Buchungsarten, Dictionary<uint, List<Int32>>>();

                // Whether the ledger is active at this moment decides which reversal runs below:
                // the ledger manager's RemediateVallaliaFibuBuchungen or the local
                // RemediateFibuBuchungen.
                bool fibuAktiv = VallaliaFibuAktivChecker.IsActive(this.Pool, wirtschaftsgut.StammMandant.Id, DateTime.Now);

                //Manager
                WgKontoManager wgKontoMan = this.GetManager<WgKontoManager>();
                WirtschaftsgutManager wgMan = this.GetManager<WirtschaftsgutManager>();
                WgGebDatenManager wgGebDatenMan = this.GetManager<WgGebDatenManager>();
                WgGrStueckDatenManager wgGrStueckDatenMan = this.GetManager<WgGrStueckDatenManager>();
                WgKfzDatenManager wgKfzDatenMan = this.GetManager<WgKfzDatenManager>();
                WgFoerdermittelDatenManager wgFoerdermittelMan = this.GetManager<WgFoerdermittelDatenManager>();
                WgDokumentManager wgDokumentMan = this.GetManager<WgDokumentManager>();
                AfaAfaBuchungManager afaBuchungMan = this.GetManager<AfaAfaBuchungManager>();
                AfaAfaBuchungEstManager afaBuchungEstMan = this.GetManager<AfaAfaBuchungEstManager>();
                AfaWirtschaftsgutChangesManager afaWgChangesMan = this.GetManager<AfaWirtschaftsgutChangesManager>();
                var afaBuchErfMan = this.GetManager<AfaAfaBuchErfassungManager>();
                var afaBuchErfEStGMan = this.GetManager<AfaAfaBuchEStgErfassungManager>();

                // Detail rows are removed by their ids; an id of 0 means the asset has no such
                // row.
                if (wirtschaftsgut.GebDatenId != 0) {
                    wgGebDatenMan.RemoveExisting(wirtschaftsgut.GebDatenId);
                }
                if (wirtschaftsgut.GrStueckDatenId != 0) {
                    wgGrStueckDatenMan.RemoveExisting(wirtschaftsgut.GrStueckDatenId);
                }
                if (wirtschaftsgut.KfzDatenId != 0) {
                    wgKfzDatenMan.RemoveExisting(wirtschaftsgut.KfzDatenId);
                }
                if (wirtschaftsgut.FoerdermittelDatenId != 0) {
                    wgFoerdermittelMan.RemoveExisting(wirtschaftsgut.FoerdermittelDatenId);
                }

                // The IAB is itself a row handled by this manager. When the asset has an IAB id,
                // Undelete is applied to that id before the asset's own rows are deleted.
                if (wirtschaftsgut.IABId > 0) {
                    this.Undelete(wirtschaftsgut.IABId);
                }
                // A child of a Methode2 pool is first taken out of the pool totals by
                // RemoveGwgPoolWg, which also detaches it from its parent. The ledger is then
                // corrected for the parent pool asset, not for the child. RemoveGwgPoolWg has to
                // run first, because ChildsCount is read afterwards to tell whether the pool is
                // now empty.
                if (wirtschaftsgut.HasParent && wirtschaftsgut.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2) {
                    RemoveGwgPoolWg(wirtschaftsgut, afaBuchungMan, afaBuchungEstMan);
                    if (fibuAktiv) {
                        this.GetManager<AfaBuchungBilanzFibuManager>().RemediateVallaliaFibuBuchungen(konto, wirtschaftsgut.AfaParentWg);
                    } else {
                        RemediateFibuBuchungen(konto, wirtschaftsgut.AfaParentWg);
                    }
                    // Once the last child is gone, the pool asset's own bookings on both sides are
                    // deleted and the pool asset row itself is removed.
                    if (wirtschaftsgut.AfaParentWg.ChildsCount == 0) {
                        foreach (AfaBuchung buchHbNew in wirtschaftsgut.AfaParentWg.BuchungenHb) {
                            afaBuchungMan.RemoveExisting(buchHbNew);
                        }
                        foreach (AfaBuchungEStG buchSbNew in wirtschaftsgut.AfaParentWg.BuchungenSb) {
                            afaBuchungEstMan.RemoveExisting(buchSbNew);
                        }
                        this.RemoveExisting(wirtschaftsgut.AfaParentWg);
                    }
                } else {
                    // Any other asset, including a child of a pool that uses another method, has
                    // its own ledger entries corrected.
                    if (fibuAktiv) {
                        this.GetManager<AfaBuchungBilanzFibuManager>().RemediateVallaliaFibuBuchungen(konto, wirtschaftsgut);
                    } else {
                        RemediateFibuBuchungen(konto, wirtschaftsgut);
                    }
                }

                // Each booking's origin, period and capture number are recorded before the booking
                // row is deleted. The gathered capture numbers are later removed from the client
                // database.
                foreach (AfaBuchung buchHb in wirtschaftsgut.BuchungenHb) {
                    FillUpdateDictionaries(accessErfassungen, buchHb, null);
                    afaBuchungMan.RemoveExisting(buchHb);
                }
                foreach (AfaBuchungEStG buchEstg in wirtschaftsgut.BuchungenSb) {
                    FillUpdateDictionaries(accessErfassungen, null, buchEstg);
                    afaBuchungEstMan.RemoveExisting(buchEstg);
                }

                //akualisieren von newDataset.accdb bzgl AfaVorjahr1
                if (accessErfassungen != null && accessErfassungen.Count > 0) {
                    using (var vallaliaCon = new VallaliaDbConnection(this.Laufwerk, VallaliaDbTypEnum.Mandant, (UInt32)wirtschaftsgut.StammMandant.Nummer, false))
                    {
                        foreach (var wgHerkunftListe in accessErfassungen) {
                            AccessDataManager.RemoveWgNummern(vallaliaCon, wgHerkunftListe.Key, wgHerkunftListe.Value);                            
                        }
                    }
                }

                //Delete AfaWgChanges
                foreach (AfaWirtschaftsgutChanges wgChange in wirtschaftsgut.ChangesCollection) {
                    afaWgChangesMan.RemoveExisting(wgChange);
                }

                //Delete WgDokumente
                foreach (IAttachment attachment in wirtschaftsgut.Dokumente) {
                    AfaWgDokument afaWgDokument = attachment as AfaWgDokument;
                    // By operator precedence, the outer test reads "a changed AfaWgDokument, or an
                    // Id of 0". The inner test then requires an asset flagged Geloescht and a
                    // non-zero Id. So only a changed AfaWgDokument with a stored id is removed,
                    // and only when the asset is flagged Geloescht; an attachment with Id 0 passes
                    // the outer test but never the inner one.
                    if (afaWgDokument != null && afaWgDokument.Changed || attachment.Id == 0) {
                        if (wirtschaftsgut.Geloescht && attachment.Id != 0) {
                            wgDokumentMan.RemoveExisting(afaWgDokument);
                        }
                    }
                }
                //Delete Wirtschaftsgut
                wgMan.RemoveExisting(wirtschaftsgut);

                // After the asset row is gone, its list entry is looked up in the in-memory
                // account and removed by id. When the lookup returns null, nothing is removed.
                var listeForKonto = konto.FindStichtagzuordnung(wirtschaftsgut);
                if (listeForKonto != null) {
                    wgKontoMan.RemoveWgListe(listeForKonto.Id);
                }
                // The vollstChecker field is replaced on every call with a checker for this
                // asset's client. The status is then set with the end of the client's current
                // period and false.
                vollstChecker = new AfaVollstaendigkeitsChecker(Laufwerk, wirtschaftsgut.StammMandant);
                vollstChecker.SetVollstaendigkeitStatus(wirtschaftsgut.StammMandant.AktuellerAfaZeitraum.Ende, false);


                // retWert only becomes true once every step has run. The catch rethrows, so
                // callers get either true or an exception, never false.
                retWert = true;
            } catch (Exception ex) {
                retWert = false;
                throw ex;
            }
            return retWert;

        }

        /// <summary>
        /// Entnahme GwgPoolWg aus dem Poolkonto (Methode2)
        /// </summary>
        /// <param name="wirtschaftsgut">AfaWirtschaftsgut</param>
        /// <param name="buchMgr">AfaAfaBuchungManager</param>
        /// <param name="buchEstMgr">AfaAfaBuchungEstManager</param>
        private void RemoveGwgPoolWg(AfaWirtschaftsgut wirtschaftsgut, AfaAfaBuchungManager buchMgr, AfaAfaBuchungEstManager buchEstMgr) {
            // The parent's acquisition bookings on both sides hold the pool totals; the values of
            // the remaining children are summed into them.
            AfaBuchung buchHbPool = wirtschaftsgut.AfaParentWg.AnschaffungsbuchungHb;
            AfaBuchung buchHbWg = null;
            AfaBuchungEStG buchEstPool = wirtschaftsgut.AfaParentWg.AnschaffungsbuchungSb;
            AfaBuchungEStG buchEstWg = null;

            // Both pool bookings are reset before the loop and then rebuilt from the remaining
            // children only. Example, assuming the reset leaves the summed fields at 0: with
            // children at AHK 400, 300 and 200, removing the 300 one gives a pool AHK of 400 + 200
            // = 600.
            buchMgr.ResetBuchung(buchHbPool);
            buchEstMgr.ResetBuchung(buchEstPool);

            // Each remaining child is given the removed asset's client and refreshed from the
            // database, so its latest booking holds stored values before it is added to the
            // totals.
            foreach (AfaWirtschaftsgut wgChild in wirtschaftsgut.AfaParentWg.Wirtschaftsgueter) {
                if (wgChild.Id != wirtschaftsgut.Id) {
                    wgChild.StammMandant = wirtschaftsgut.StammMandant;
                    RefreshWirtschaftsgut(wgChild, wirtschaftsgut.StammMandant);

                    // The child's latest commercial-law booking up to the end of the client's
                    // current period is added into the pool booking field by field.
                    // SonderafaStichtag is the one field copied instead of added, so the pool ends
                    // up with the date of the last child processed.
                    buchHbWg = wgChild.LetzteBuchungHb(wirtschaftsgut.StammMandant.AktuellerAfaZeitraum.Ende);
                    buchHbPool.AfaBeginnWj = buchHbPool.AfaBeginnWj + buchHbWg.AfaBeginnWj;
                    buchHbPool.AfaEndeWj = buchHbPool.AfaEndeWj + buchHbWg.AfaEndeWj;
                    buchHbPool.AHK = buchHbPool.AHK + buchHbWg.AHK;
                    buchHbPool.AHKAbzugsbetrag = buchHbPool.AHKAbzugsbetrag + buchHbWg.AHKAbzugsbetrag;
                    buchHbPool.AHKAlternativ = buchHbPool.AHKAlternativ + buchHbWg.AHKAlternativ;
                    buchHbPool.AHKUrspruenglich = buchHbPool.AHKUrspruenglich + buchHbWg.AHKUrspruenglich;
                    buchHbPool.AusserPlanAfA = buchHbPool.AusserPlanAfA + buchHbWg.AusserPlanAfA;
                    buchHbPool.BuchwertAktuell = buchHbPool.BuchwertAktuell + buchHbWg.BuchwertAktuell;
                    buchHbPool.IAB = buchHbPool.IAB + buchHbWg.IAB;
                    buchHbPool.IABBetragRGM = buchHbPool.IABBetragRGM + buchHbWg.IABBetragRGM;
                    buchHbPool.KorrekturBilMoG = buchHbPool.KorrekturBilMoG + buchHbWg.KorrekturBilMoG;
                    buchHbPool.RestbuchwertBeginnWj = buchHbPool.RestbuchwertBeginnWj + buchHbWg.RestbuchwertBeginnWj;
                    buchHbPool.RestbuchwertEndeW = buchHbPool.RestbuchwertEndeW + buchHbWg.RestbuchwertEndeW;
                    buchHbPool.Restleistung = buchHbPool.Restleistung + buchHbWg.Restleistung;
                    buchHbPool.SAfaKum = buchHbPool.SAfaKum + buchHbWg.SAfaKum;
                    buchHbPool.SonderafaGebucht = buchHbPool.SonderafaGebucht + buchHbWg.SonderafaGebucht;
                    buchHbPool.SonderafaGesamt = buchHbPool.SonderafaGesamt + buchHbWg.SonderafaGesamt;
                    buchHbPool.SonderafaRest = buchHbPool.SonderafaRest + buchHbWg.SonderafaRest;
                    buchHbPool.SonderafaStichtag = buchHbWg.SonderafaStichtag;
                    buchHbPool.Zugang = buchHbPool.Zugang + buchHbWg.Zugang;
                    buchHbPool.ZuschreibungenWj = buchHbPool.ZuschreibungenWj + buchHbWg.ZuschreibungenWj;

                    // The tax side is summed the same way, using the child's latest tax booking up
                    // to the same date.
                    buchEstWg = wgChild.LetzteBuchungSb(wirtschaftsgut.StammMandant.AktuellerAfaZeitraum.Ende);
                    buchEstPool.AfaBeginnWj = buchEstPool.AfaBeginnWj + buchEstWg.AfaBeginnWj;
                    buchEstPool.AfaEndeWj = buchEstPool.AfaEndeWj + buchEstWg.AfaEndeWj;
                    buchEstPool.AHK = buchEstPool.AHK + buchEstWg.AHK;
                    buchEstPool.AHKAbzugsbetrag = buchEstPool.AHKAbzugsbetrag + buchEstWg.AHKAbzugsbetrag;
                    buchEstPool.AHKAlternativ = buchEstPool.AHKAlternativ + buchEstWg.AHKAlternativ;
                    buchEstPool.AHKUrspruenglich = buchEstPool.AHKUrspruenglich + buchEstWg.AHKUrspruenglich;
                    buchEstPool.AusserPlanAfA = buchEstPool.AusserPlanAfA + buchEstWg.AusserPlanAfA;
                    buchEstPool.BuchwertAktuell = buchEstPool.BuchwertAktuell + buchEstWg.BuchwertAktuell;
                    buchEstPool.IAB = buchEstPool.IAB + buchEstWg.IAB;
                    buchEstPool.IABBetragRGM = buchEstPool.IABBetragRGM + buchEstWg.IABBetragRGM;
                    buchEstPool.KorrekturBilMoG = buchEstPool.KorrekturBilMoG + buchEstWg.KorrekturBilMoG;
                    buchEstPool.RestbuchwertBeginnWj = buchEstPool.RestbuchwertBeginnWj + buchEstWg.RestbuchwertBeginnWj;
                    buchEstPool.RestbuchwertEndeW = buchEstPool.RestbuchwertEndeW + buchEstWg.RestbuchwertEndeW;
                    buchEstPool.Restleistung = buchEstPool.Restleistung + buchEstWg.Restleistung;
                    buchEstPool.SAfaKum = buchEstPool.SAfaKum + buchEstWg.SAfaKum;
                    buchEstPool.SonderafaGebucht = buchEstPool.SonderafaGebucht + buchEstWg.SonderafaGebucht;
                    buchEstPool.SonderafaGesamt = buchEstPool.SonderafaGesamt + buchEstWg.SonderafaGesamt;
                    buchEstPool.SonderafaRest = buchEstPool.SonderafaRest + buchEstWg.SonderafaRest;
                    buchEstPool.SonderafaStichtag = buchEstWg.SonderafaStichtag;
                    buchEstPool.Zugang = buchEstPool.Zugang + buchEstWg.Zugang;
                    buchEstPool.ZuschreibungenWj = buchEstPool.ZuschreibungenWj + buchEstWg.ZuschreibungenWj;
                }
            }
            // The rebuilt totals are saved once, after all children have been added.
            buchMgr.UpdateExisting(buchHbPool);
            buchEstMgr.UpdateExisting(buchEstPool);

            // A ledger marker is attached to the pool asset. It is taken from the tax acquisition
            // booking when one exists, otherwise from the commercial-law one. It is flagged
            // InFibuGeloescht and points at that booking's id, and in both branches its view is
            // HandelsSteueBilanz.
            if (wirtschaftsgut.AfaParentWg.AnschaffungsbuchungSb != null) {
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung = new AfaAccessFibuBuchung();
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung.AfaWgBuchungsart = wirtschaftsgut.AfaParentWg.AnschaffungsbuchungSb.AfaBuchungsart;
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung.Datum = wirtschaftsgut.AfaParentWg.AnschaffungsbuchungSb.Buchungsdatum;
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung.InFibuGeloescht = true;
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung.BuchungsId = wirtschaftsgut.AfaParentWg.AnschaffungsbuchungSb.Id;
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung.BuchungHbSb = BetrachtungBilanz.HandelsSteueBilanz;
            } else {
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung = new AfaAccessFibuBuchung();
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung.AfaWgBuchungsart = wirtschaftsgut.AfaParentWg.AnschaffungsbuchungHb.AfaBuchungsart;
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung.Datum = wirtschaftsgut.AfaParentWg.AnschaffungsbuchungHb.Buchungsdatum;
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung.InFibuGeloescht = true;
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung.BuchungsId = wirtschaftsgut.AfaParentWg.AnschaffungsbuchungHb.Id;
                wirtschaftsgut.AfaParentWg.AktuelleFibuBuchung.BuchungHbSb = BetrachtungBilanz.HandelsSteueBilanz;
            }

            // The calculator processes the pool with the marker set above. Only then is the child
            // detached from the pool's child list, which lowers the ChildsCount that callers check
            // afterwards.
            AfaCalculator.ExtractSingleGwgPoolWg(this.Pool, wirtschaftsgut.AfaParentWg);
            wirtschaftsgut.AfaParentWg.RemoveAfaChildWg(wirtschaftsgut);
        }

        /// <summary>
        /// Ohne Transaktion
        /// Entfernt das Wirtschaftsgut
        /// </summary>
        /// <param name="bereich">AfaWgEstBereich</param>
        /// <param name="wirtschaftsgut">Wirtschaftsgut</param>
        /// <returns> <b>true</b> bei erfolgreicher Löschung, andernfalls <b>false</b></returns>
        public bool RemoveWirtschaftsgut(AfaWgEstBereich bereich, AfaWirtschaftsgut wirtschaftsgut) {
            // Unlike the overload that takes an account, this one does not reverse ledger entries,
            // restore an IAB, recompute a pool or reset the completeness status. It deletes detail
            // rows, bookings, change records and qualifying documents, clears one capture number
            // in the client database, and removes the asset row and its list entry.
            Boolean retWert = false;
            try {
                //Manager
                WgKontoManager wgKontoMan = this.GetManager<WgKontoManager>();
                WirtschaftsgutManager wgMan = this.GetManager<WirtschaftsgutManager>();
                WgGebDatenManager wgGebDatenMan = this.GetManager<WgGebDatenManager>();
                WgGrStueckDatenManager wgGrStueckDatenMan = this.GetManager<WgGrStueckDatenManager>();
                WgKfzDatenManager wgKfzDatenMan = this.GetManager<WgKfzDatenManager>();
                WgFoerdermittelDatenManager wgFoerdermittelMan = this.GetManager<WgFoerdermittelDatenManager>();
                WgDokumentManager wgDokumentMan = this.GetManager<WgDokumentManager>();
                // These are AfaBuchungManager and AfaBuchungEStGManager, not the AfaAfa managers
                // used by the other overload.
                AfaBuchungManager afaBuchungMan = this.GetManager<AfaBuchungManager>();
                AfaBuchungEStGManager afaBuchungEstMan = this.GetManager<AfaBuchungEStGManager>();
                AfaWirtschaftsgutChangesManager afaWgChangesMan = this.GetManager<AfaWirtschaftsgutChangesManager>();

                if (wirtschaftsgut.GebDatenId != 0) {
                    wgGebDatenMan.RemoveExisting(wirtschaftsgut.GebDatenId);
                }
                if (wirtschaftsgut.GrStueckDatenId != 0) {
                    wgGrStueckDatenMan.RemoveExisting(wirtschaftsgut.GrStueckDatenId);
                }
                if (wirtschaftsgut.KfzDatenId != 0) {
                    wgKfzDatenMan.RemoveExisting(wirtschaftsgut.KfzDatenId);
                }
                if (wirtschaftsgut.FoerdermittelDatenId != 0) {
                    wgFoerdermittelMan.RemoveExisting(wirtschaftsgut.FoerdermittelDatenId);
                }
                // Bookings are deleted directly; unlike the other overload, no capture numbers are
                // gathered first.
                foreach (AfaBuchung buchHb in wirtschaftsgut.BuchungenHb) {
                    afaBuchungMan.RemoveExisting(buchHb);
                }
                foreach (AfaBuchungEStG buchEstg in wirtschaftsgut.BuchungenSb) {
                    afaBuchungEstMan.RemoveExisting(buchEstg);
                }
                //Delete AfaWgChanges
                foreach (AfaWirtschaftsgutChanges wgChange in wirtschaftsgut.ChangesCollection) {
                    afaWgChangesMan.RemoveExisting(wgChange);
                }
                //Delete WgDokumente
                foreach (IAttachment wgDoku in wirtschaftsgut.Dokumente) {
                    AfaWgDokument afaWgDokument = wgDoku as AfaWgDokument;
                    // The selection is the same as in the other overload: only a changed
                    // AfaWgDokument with a non-zero Id, on an asset flagged Geloescht, is removed.
                    if (afaWgDokument != null && afaWgDokument.Changed || wgDoku.Id == 0) {
                        if (wirtschaftsgut.Geloescht && wgDoku.Id != 0) {
                            wgDokumentMan.RemoveExisting(afaWgDokument);
                        }
                    }
                }
                //akualisieren von newDataset.accdb bzgl AfaVorjahr1
                if (wirtschaftsgut.StammMandant != null && wirtschaftsgut.StammMandant.AfaAccessMandant != null) {
                    // Only one capture number is cleared in the client database: that of the
                    // commercial-law acquisition booking when there is one, otherwise that of the
                    // tax acquisition booking.
                    if (wirtschaftsgut.AnschaffungsbuchungHb != null) {
                        AccessDataManager.RemoveWgNummer(this.Laufwerk, wirtschaftsgut.StammMandant.AfaAccessMandant, wirtschaftsgut.AnschaffungsbuchungHb.ZeitraumNummer, wirtschaftsgut.AnschaffungsbuchungHb.Buchungsherkunft, wirtschaftsgut.AnschaffungsbuchungHb.Erfassungsnummer);
                    } else {
                        AccessDataManager.RemoveWgNummer(this.Laufwerk, wirtschaftsgut.StammMandant.AfaAccessMandant, wirtschaftsgut.AnschaffungsbuchungSb.ZeitraumNummer, wirtschaftsgut.AnschaffungsbuchungSb.Buchungsherkunft, wirtschaftsgut.AnschaffungsbuchungSb.Erfassungsnummer);
                    }
                }
                //Delete Wirtschaftsgut
                wgMan.RemoveExisting(wirtschaftsgut);
                // The list entry is found in the given area rather than in an account, and is
                // removed by its id.
                wgKontoMan.RemoveWgListe(bereich.FindStichtagzuordnung(wirtschaftsgut).Id);
                retWert = true;
            } catch (Exception ex) {
                retWert = false;
                throw ex;
            }
            return retWert;
        }



        /// <summary>
        /// Wirtschaftsgut verschieben
        /// </summary>
        /// <param name="wgToMove">das AfaWirtschaftsgut</param>
        /// <param name="zielKonto">das ZielAfaWgKonto</param>
        /// <param name="afaMandant">Afa-Mandant</param>
        /// <param name="positionen">AfaWgPositionCollection</param>
        /// <param name="buchungenGeaendertZahler">int</param>
        public void MoveWirtschaftsgut(AfaWirtschaftsgut wgToMove, AfaWgKonto zielKonto, AfaMandant afaMandant, AfaWgPositionCollection positionen, ref int buchungenGeaendertZahler) {
            // The asset, the target account and the client are checked for null before anything is
            // read from them.
            if (wgToMove == null) {
                throw new ArgumentNullException("wgToMove");
            }
            if (zielKonto == null) {
                throw new ArgumentNullException("zielKonto");
            }
            if (afaMandant == null) {
                throw new ArgumentNullException("afaMandant");
            }

            // An account change is only allowed when at least one acquisition booking is dated
            // within the client's current period; otherwise the else branch throws. Example: a tax
            // acquisition dated inside the period and a commercial-law acquisition dated before it
            // still allow the move, because one match is enough.
            if ((wgToMove.AnschaffungsbuchungHb != null && AfaZeitraum.IsDatuminZeitraum(afaMandant.AktuellerAfaZeitraum, wgToMove.AnschaffungsbuchungHb.Buchungsdatum)) || (wgToMove.AnschaffungsbuchungSb != null && AfaZeitraum.IsDatuminZeitraum(afaMandant.AktuellerAfaZeitraum, wgToMove.AnschaffungsbuchungSb.Buchungsdatum))) {
                try {

                    var wgKontoMan = this.Pool.GetManager<WgKontoManager>();

                    var afaBuchenMan = this.Pool.GetManager<AfaBuchungManager>();
                    var afaBuchenEstgMan = this.Pool.GetManager<AfaBuchungEStGManager>();

                    var afaBuchenErfMan = this.Pool.GetManager<AfaAfaBuchErfassungManager>();
                    var afaBuchenEstgErfMan = this.Pool.GetManager<AfaAfaBuchEStgErfassungManager>();

                    AfaWgPosition zielPosition = null;
                    // The source account is looked up before the assignment is moved in the
                    // database. It is later used as the account for the reversal entries.
                    AfaWgKonto quellKonto = positionen.FindWirtschaftsgutKonto(wgToMove.Id);
                    // Moves the asset's account assignment, identified by ZuordnungId, to the
                    // target account in the database.
                    wgKontoMan.MoveWirtschaftsgut(wgToMove.ZuordnungId, zielKonto.Id);

                    // Collects error output from the Buchen calls in both move routines; this
                    // method does not evaluate its contents.
                    string[] fehler = new string[0];
                    // Released assets keep their ledger entries as they are; only the bookings of
                    // assets that are not released are rebooked.
                    if (!wgToMove.IsFreigestellt) {
                        using (var vallaliaConAfa = new VallaliaDbConnection(this.Laufwerk, VallaliaDbTypEnum.Mandant, (UInt32)afaMandant.Nummer, true)) {
                            //Handelsrecht umbuchen
                            if (afaMandant.AktuellerAfaZeitraum.IsBilmog) {
                                this.MoveHandelsrecht(wgToMove, zielKonto, quellKonto, afaMandant, ref buchungenGeaendertZahler, afaBuchenMan, afaBuchenErfMan, ref fehler, vallaliaConAfa);
                            }

                            //Steuerlicheregister umbuchen
                            MoveSteuerrecht(wgToMove, zielKonto, quellKonto, afaMandant, ref buchungenGeaendertZahler, afaBuchenEstgMan, afaBuchenEstgErfMan, ref fehler, vallaliaConAfa);
                        }
                    }
                    // The target position is needed for the pool decisions below. If none is
                    // found, the target account belongs to no position and the method throws.
                    zielPosition = positionen.FindPosition(zielKonto.Kontonummer);
                    if (zielPosition is null) {
                        throw new Exception("Es konnte keine dem Zielkonto zugeordnete Position gefunden werden!");
                    }
                    // When the target account has no ledger account yet, one is resolved by
                    // account number from the client's chart of accounts. It can still be null
                    // afterwards, which skips the extraction below.
                    if (zielKonto.Sachkonto is null) {
                        zielKonto.Sachkonto = afaMandant.AfaAccessMandant.Sachkonten.GetKonto((UInt64)zielKonto.Kontonummer);
                    }
                    // Leaving a pool: the asset has a parent and the target account is not of kind
                    // Poolankauf. ExtractGwgPoolWg clears AfaParentWg, so the inclusion test below
                    // is then false, and both branches never run for the same move.
                    if (wgToMove.HasParent && zielKonto.Sachkonto != null && zielKonto.Sachkonto.KontoArt.Enum != KontoArtEnum.Poolankauf) {
                        //Wirtschaftsgut aus Pool herauslösen und Pool-Wirtschaftsgut anpassen
                        ExtractGwgPoolWg(wgToMove, afaMandant, positionen, zielPosition);
                    }

                    // Joining a pool: the target position is a pool account and the asset still
                    // has a parent object.
                    if (zielPosition.PositionsTyp == AfaPositionsTyp.PoolKonto && !(wgToMove.AfaParentWg is null)) {
                        //Wirtschaftsgut in Pool übetragen
                        IncludeGwgPoolWg(wgToMove, afaMandant, positionen, zielPosition);
                    }
                } catch (Exception ex) {
                    throw ex;
                }
            } else {
                throw new Exception("Konten dürfen nur im Anschaffungszeitraum gewechselt werden");
            }
        }


        /// <summary>
        /// Füllt die Update-Dictionarys
        /// </summary>
        /// <param name="dict">Dictionmary(wird upgedatet)</param>
        /// <param name="buch">AfaBuchung</param>
        /// <param name="buchEstg">AfaBuchungSB</param>
        private void FillUpdateDictionaries(Dictionary<Buchungsarten, Dictionary<UInt32, List<Int32>>> dict, AfaBuchung buch, AfaBuchungEStG buchEstg) {
            // Returns early when neither booking is given, or when there is no dictionary, which
            // is the case for clients without an AfaAccessMandant.
            if (buch == null && buchEstg == null) {
                return;
            }
            if (dict == null) {
                return;
            }
            // Bookings of the nine kinds listed are skipped; every other kind adds its capture
            // number. The map runs origin → period number → capture numbers, without repeats.
            // Example: a Zugang with capture 17 and an Abgang with capture 22, both in period 3
            // with origin Vollbuchfuehrung, give {Vollbuchfuehrung: {3: [17, 22]}}.
            if (buch != null && buch.AfaBuchungsart != AfaWgBuchungsart.AfaLaufend && buch.AfaBuchungsart != AfaWgBuchungsart.IabAfa
                     && buch.AfaBuchungsart != AfaWgBuchungsart.IAB1415 && buch.AfaBuchungsart != AfaWgBuchungsart.Sonstige
                     && buch.AfaBuchungsart != AfaWgBuchungsart.BestandsverzeichnisAenderung && buch.AfaBuchungsart != AfaWgBuchungsart.AkhNachaktivierung
                     && buch.AfaBuchungsart != AfaWgBuchungsart.BestandsverzeichnisAenderungIab && buch.AfaBuchungsart != AfaWgBuchungsart.MoveBilMogUeb
                     && buch.AfaBuchungsart != AfaWgBuchungsart.HerkunftAhk) {
                // First capture number for an origin: both nested levels are created and the
                // number is added.
                if (!dict.ContainsKey(buch.Buchungsherkunft)) {
                    dict.Add(buch.Buchungsherkunft, new Dictionary<uint, List<Int32>>());
                    dict[buch.Buchungsherkunft].Add((UInt32)buch.ZeitraumNummer, new List<Int32>());
                    dict[buch.Buchungsherkunft][(UInt32)buch.ZeitraumNummer].Add(buch.Erfassungsnummer);
                } else {
                    // The origin is known but the period is new: the period list is created
                    // holding the number.
                    if (!dict[buch.Buchungsherkunft].ContainsKey((UInt32)buch.ZeitraumNummer)) {
                        dict[buch.Buchungsherkunft].Add((UInt32)buch.ZeitraumNummer, new List<Int32>());
                        dict[buch.Buchungsherkunft][(UInt32)buch.ZeitraumNummer].Add(buch.Erfassungsnummer);
                    } else {
                        // Origin and period are both known: the number is only added if it is not
                        // present yet, so a commercial-law and a tax booking with the same capture
                        // number add it once.
                        if (!dict[buch.Buchungsherkunft][(UInt32)buch.ZeitraumNummer].Contains(buch.Erfassungsnummer)) {
                            dict[buch.Buchungsherkunft][(UInt32)buch.ZeitraumNummer].Add(buch.Erfassungsnummer);
                        }
                    }
                }
            }
            // The tax booking passes the same filter into the same map. Both bookings may be given
            // in one call, although the callers here pass one of them and null.
            if (buchEstg != null && buchEstg.AfaBuchungsart != AfaWgBuchungsart.AfaLaufend && buchEstg.AfaBuchungsart != AfaWgBuchungsart.IabAfa
                     && buchEstg.AfaBuchungsart != AfaWgBuchungsart.IAB1415 && buchEstg.AfaBuchungsart != AfaWgBuchungsart.Sonstige
                     && buchEstg.AfaBuchungsart != AfaWgBuchungsart.BestandsverzeichnisAenderung && buchEstg.AfaBuchungsart != AfaWgBuchungsart.AkhNachaktivierung
                     && buchEstg.AfaBuchungsart != AfaWgBuchungsart.BestandsverzeichnisAenderungIab && buchEstg.AfaBuchungsart != AfaWgBuchungsart.MoveBilMogUeb
                     && buchEstg.AfaBuchungsart != AfaWgBuchungsart.HerkunftAhk) {
                if (!dict.ContainsKey(buchEstg.Buchungsherkunft)) {
                    dict.Add(buchEstg.Buchungsherkunft, new Dictionary<uint, List<Int32>>());
                    dict[buchEstg.Buchungsherkunft].Add((UInt32)buchEstg.ZeitraumNummer, new List<Int32>());
                    dict[buchEstg.Buchungsherkunft][(UInt32)buchEstg.ZeitraumNummer].Add(buchEstg.Erfassungsnummer);
                } else {
                    if (!dict[buchEstg.Buchungsherkunft].ContainsKey((UInt32)buchEstg.ZeitraumNummer)) {
                        dict[buchEstg.Buchungsherkunft].Add((UInt32)buchEstg.ZeitraumNummer, new List<Int32>());
                        dict[buchEstg.Buchungsherkunft][(UInt32)buchEstg.ZeitraumNummer].Add(buchEstg.Erfassungsnummer);
                    } else {
                        if (!dict[buchEstg.Buchungsherkunft][(UInt32)buchEstg.ZeitraumNummer].Contains(buchEstg.Erfassungsnummer)) {
                            dict[buchEstg.Buchungsherkunft][(UInt32)buchEstg.ZeitraumNummer].Add(buchEstg.Erfassungsnummer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Alle im Fibu gebuchten Abschreibungen rückgängig machen und die Abgangsbuchungen in der Fibu löschen.
        /// </summary>
        /// <param name="konto">das Afa-Konto des Wirtschaftsguts</param>
        /// <param name="wirtschaftsgut">das Wirtschaftsgut</param>
        private void RemediateFibuBuchungen(AfaWgKonto konto, AfaWirtschaftsgut wirtschaftsgut) {
            // Bookings are grouped by period number, because one BuchenExtern instance is opened
            // per period while the asset's ledger entries are reversed.
            Dictionary<UInt32, List<AfaBuchung>> dictBuHb = new Dictionary<uint, List<AfaBuchung>>();
            Dictionary<UInt32, List<AfaBuchungEStG>> dictBuSb = new Dictionary<uint, List<AfaBuchungEStG>>();
            var buHbGuids = new List<Int64>();
            var buSbGuids = new List<Int64>();
            var afaErfBusHbMan = this.GetManager<AfaAfaBuchErfassungManager>();
            var afaErfBusSbMan = this.GetManager<AfaAfaBuchEStgErfassungManager>();
            var zusatzBuchungenHb = new List<AfaAfaBuchErfassung>();
            var zusatzBuchungenSb = new List<AfaAfaBuchEStgErfassung>();

            // Commercial-law side: only Vollbuchfuehrung bookings of kinds AfaLaufend, IabAfa,
            // Abgang and Teilabgang that have both a period number and a capture number are
            // collected.
            foreach (AfaBuchung buHb in wirtschaftsgut.BuchungHbCollection.GetAllBuchungen(Buchungsarten.Vollbuchfuehrung)) {
                if (buHb.AfaBuchungsart == AfaWgBuchungsart.AfaLaufend || buHb.AfaBuchungsart == AfaWgBuchungsart.IabAfa || buHb.AfaBuchungsart == AfaWgBuchungsart.Abgang || buHb.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) {
                    if (buHb.ZeitraumNummer != 0 && buHb.Erfassungsnummer != 0) {
                        if (!dictBuHb.ContainsKey((UInt32)buHb.ZeitraumNummer)) {
                            var liste = new List<AfaBuchung>();
                            liste.Add(buHb);
                            dictBuHb.Add((UInt32)buHb.ZeitraumNummer, liste);
                        } else {
                            dictBuHb[(UInt32)buHb.ZeitraumNummer].Add(buHb);
                        }
                        buHbGuids.Add(buHb.Id);
                    }
                }
            }
            // The tax side differs. Those four kinds still need non-zero period and capture
            // numbers, but bookings of any other kind are collected whatever their numbers, so a
            // tax group under period 0 is possible.
            foreach (AfaBuchungEStG buSb in wirtschaftsgut.BuchungSbCollection.GetAllBuchungen(Buchungsarten.Vollbuchfuehrung)) {
                if (((buSb.AfaBuchungsart == AfaWgBuchungsart.AfaLaufend || buSb.AfaBuchungsart == AfaWgBuchungsart.IabAfa || buSb.AfaBuchungsart == AfaWgBuchungsart.Abgang || buSb.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) && buSb.ZeitraumNummer != 0 && buSb.Erfassungsnummer != 0) || (buSb.AfaBuchungsart != AfaWgBuchungsart.AfaLaufend && buSb.AfaBuchungsart != AfaWgBuchungsart.IabAfa && buSb.AfaBuchungsart != AfaWgBuchungsart.Abgang && buSb.AfaBuchungsart != AfaWgBuchungsart.Teilabgang)) {
                    if (!dictBuSb.ContainsKey((UInt32)buSb.ZeitraumNummer)) {
                        var liste = new List<AfaBuchungEStG>();
                        liste.Add(buSb);
                        dictBuSb.Add((UInt32)buSb.ZeitraumNummer, liste);
                    } else {
                        dictBuSb[(UInt32)buSb.ZeitraumNummer].Add(buSb);
                    }
                    buSbGuids.Add(buSb.Id);
                }
            }
            // Extra capture records are loaded for every collected booking id. They let
            // GetVbHbBuchung and GetVbSbBuchung find a ledger entry through another capture number
            // when the booking's own number has no match.
            if (buHbGuids.Count > 0) {
                zusatzBuchungenHb.AddRange(afaErfBusHbMan.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(buHbGuids, false));
            }
            if (buSbGuids.Count > 0) {
                zusatzBuchungenSb.AddRange(afaErfBusSbMan.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(buSbGuids, false));
            }

            if (dictBuSb.Count > 0 || dictBuHb.Count > 0) {
                List<AfaAccessFibuBuchung> lstFibuBuchungenHb = null;
                // The period numbers of both sides are merged without repeats, so the ledger
                // entries for all of them come back in one query.
                var lstZeitraumNummern = new List<uint>(dictBuSb.Keys);
                foreach (uint zrNummer in dictBuHb.Keys) {
                    if (!lstZeitraumNummern.Contains(zrNummer)) {
                        lstZeitraumNummern.Add(zrNummer);
                    }
                }
                using (var vallaliaConAfa = new VallaliaDbConnection(this.Laufwerk, VallaliaDbTypEnum.Mandant, (UInt32)wirtschaftsgut.StammMandant.Nummer, true)) {
                    // The ledger entries of this account with origin Anlagenbuchhaltung are read
                    // for all periods; the same list serves both the commercial-law and the tax
                    // lookups.
                    lstFibuBuchungenHb = AccessDataManager.GetAfaFibuBuchung(vallaliaConAfa, wirtschaftsgut.StammMandant, lstZeitraumNummern, konto, Buchungsherkunft.Anlagenbuchhaltung);
                }

                var Buchungstext = string.Empty;
                decimal betrag = 0;
                BuchenExtern bookIntern = null;
                // strZeitraum holds the period of the open BuchenExtern. A new instance is opened
                // only when the period changes, and the value carries over from the commercial-law
                // loop into the tax loop. Example: if there is no commercial-law group and the
                // first tax group has period 0, strZeitraum is still 0, no instance is opened, and
                // the guards below skip every entry of that group.
                uint strZeitraum = 0;
                var fehler = new string[0];
                foreach (var pair in dictBuHb) {
                    if (strZeitraum != pair.Key) {
                        if (!(bookIntern is null)) {
                            bookIntern.Dispose();
                        }
                        bookIntern = new BuchenExtern(this.Laufwerk, (UInt32)wirtschaftsgut.StammMandant.Nummer, (Int16)Buchungsherkunft.Anlagenbuchhaltung, (Int32)pair.Key);
                        strZeitraum = pair.Key;
                    }
                    foreach (AfaBuchung bHb in pair.Value) {
                        AfaAccessFibuBuchung fibuBuchung = GetVbHbBuchung((UInt32)strZeitraum, lstFibuBuchungenHb, bHb, zusatzBuchungenHb);
                        if (!(fibuBuchung is null)) {
                            // For a parent asset, the amount is the booking's own running
                            // depreciation; otherwise it is the ledger amount minus the running
                            // depreciation. Example: a ledger entry of 1000.00 and an AfaLaufend
                            // of 250.00 give 750.00, booked with sh=H under the entry's capture
                            // number.
                            if (wirtschaftsgut.IsParent) {
                                betrag = bHb.AfaLaufend;
                            } else {
                                betrag = fibuBuchung.Betrag - bHb.AfaLaufend;
                            }


                            if (!(bookIntern is null)) {
                                // Disposal and partial-disposal entries are deleted from the
                                // ledger by capture number instead of being rebooked.
                                if (bHb.AfaBuchungsart == AfaWgBuchungsart.Abgang || bHb.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) {
                                    //delete
                                    bookIntern.Loeschen((Int32)fibuBuchung.Erfassungsnummer);
                                } else {
                                    // The booking text is a space-separated list of key=value
                                    // pairs. The amount is formatted with two decimals in the
                                    // current culture, and the deleted asset's number is appended
                                    // to the text. The entry's own capture number is passed to
                                    // Buchen along with the text.
                                    Buchungstext = "betrag=" + betrag.ToString("0.00") + " sh=H" + " sts=99" + " konto=" + fibuBuchung.KontoNummer + " gegenkonto=" + fibuBuchung.GegenKontoNummer + " solmerex=" + fibuBuchung.KostenstellenNummer + " ktr=" + fibuBuchung.KostentraegerNummer + " datum=" + fibuBuchung.Datum.ToShortDateString() + " text='" + fibuBuchung.ErfText + " Gelöscht WG: " + wirtschaftsgut.Nummer.ToString() + "' KeinSteuerbilanzWert=1 ";
                                    bookIntern.Buchen(Buchungstext, (Int16)fibuBuchung.KzHerkunft, ref fehler, (Int32)fibuBuchung.Erfassungsnummer);
                                }
                            }
                        }
                    }
                }


                // Tax groups are processed the same way against the same ledger list, using the
                // tax extra records for the fallback lookup.
                foreach (var pair in dictBuSb) {
                    if (strZeitraum != pair.Key) {
                        if (!(bookIntern is null)) {
                            bookIntern.Dispose();
                        }
                        bookIntern = new BuchenExtern(this.Laufwerk, (UInt32)wirtschaftsgut.StammMandant.Nummer, (Int16)Buchungsherkunft.Anlagenbuchhaltung, (Int32)pair.Key);
                        strZeitraum = pair.Key;
                    }
                    foreach (AfaBuchungEStG buSb in pair.Value) {
                        AfaAccessFibuBuchung fibuBuchung = GetVbSbBuchung((UInt32)strZeitraum, lstFibuBuchungenHb, buSb, zusatzBuchungenSb);
                        if (fibuBuchung != null) {
                            if (wirtschaftsgut.IsParent) {
                                betrag = buSb.AfaLaufend;
                            } else {
                                betrag = fibuBuchung.Betrag - buSb.AfaLaufend;
                            }
                            if (!(bookIntern is null)) {
                                if (buSb.AfaBuchungsart == AfaWgBuchungsart.Abgang || buSb.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) {
                                    //delete
                                    bookIntern.Loeschen((Int32)fibuBuchung.Erfassungsnummer);
                                } else {
                                    Buchungstext = "betrag=" + betrag.ToString("0.00") + " sh=H" + " sts=99" + " konto=" + fibuBuchung.KontoNummer + " gegenkonto=" + fibuBuchung.GegenKontoNummer + " solmerex=" + fibuBuchung.KostenstellenNummer + " ktr=" + fibuBuchung.KostentraegerNummer + " datum=" + fibuBuchung.Datum.ToShortDateString() + " text='" + fibuBuchung.ErfText + " Gelöscht WG: " + wirtschaftsgut.Nummer.ToString() + "' KeinSteuerbilanzWert=1 ";
                                    bookIntern.Buchen(Buchungstext, (Int16)fibuBuchung.KzHerkunft, ref fehler, (Int32)fibuBuchung.Erfassungsnummer);
                                }
                            }
                        }
                    }
                }
                // The instance left open by the last group is disposed here.
                if (!(bookIntern is null)) {
                    bookIntern.Dispose();
                }
                // The extra capture records are deleted after all rebookings, and only for a side
                // that had collected bookings.
                if (buSbGuids.Count > 0) {
                    afaErfBusSbMan.RemoveBuchungsSbErfassung(zusatzBuchungenSb);
                }
                if (buHbGuids.Count > 0) {
                    afaErfBusHbMan.RemoveBuchungsHbErfassung(zusatzBuchungenHb);
                }
            }
        }

        /// <summary>
        /// Gibt das zu buchende fibuBuchung Steuerlich-Objekt zurück
        /// </summary>
        /// <param name="zrVergleich">Steuerlicher-Zeitraum</param>
        /// <param name="fibubuchungen">Fibubuchungen</param>
        /// <param name="b">Buchungen</param>
        /// <param name="zusatzBuchungenSb">Zusatzbuchungen Steuerlich</param>
        /// <returns>buchenObj</returns>
        private AfaAccessFibuBuchung GetVbSbBuchung(UInt32 zrVergleich, List<AfaAccessFibuBuchung> fibubuchungen, AfaBuchungEStG b, List<AfaAfaBuchEStgErfassung> zusatzBuchungenSb) {
            // Primary match: a ledger entry with the same period and the booking's own capture
            // number.
            AfaAccessFibuBuchung fibuBuchung = fibubuchungen.Find(delegate (AfaAccessFibuBuchung find) {
                return (find.ZrNr == zrVergleich) && (find.Erfassungsnummer == b.Erfassungsnummer);
            });
            // Fallback: the extra record linked to this booking by AfaBuchungEStGId supplies
            // another capture number, which is matched without regard to the period. If there is
            // no extra record, or no entry has its number, the result is null.
            if (fibuBuchung == null) {
                AfaAfaBuchEStgErfassung zusatzBuchung = zusatzBuchungenSb.Find(delegate (AfaAfaBuchEStgErfassung find) {
                    return find.AfaBuchungEStGId == b.Id;
                });
                if (zusatzBuchung == null) {
                    return null;
                }
                fibuBuchung = fibubuchungen.Find(delegate (AfaAccessFibuBuchung find) {
                    return find.Erfassungsnummer == zusatzBuchung.Erfassungsnummer;
                });
            }
            return fibuBuchung;
        }

        /// <summary>
        /// Gibt das zu buchende fibuBuchung Handels-Objekt zurück
        /// </summary>
        /// <param name="zrVergleich">Handels-Zeitraum</param>
        /// <param name="fibubuchungen">Fibubuchungen</param>
        /// <param name="b">Buchungen</param>
        /// <param name="zusatzBuchungenHb">Zusatzbuchungen</param>
        /// <returns>buchenObj</returns>
        private AfaAccessFibuBuchung GetVbHbBuchung(UInt32 zrVergleich, List<AfaAccessFibuBuchung> fibubuchungen, AfaBuchung b, List<AfaAfaBuchErfassung> zusatzBuchungenHb) {
            // Uses the same two-step lookup as the tax version, but links extra records by
            // AfaBuchungId.
            AfaAccessFibuBuchung fibuBuchung = fibubuchungen.Find(delegate (AfaAccessFibuBuchung find) {
                return (find.ZrNr == zrVergleich) && (find.Erfassungsnummer == b.Erfassungsnummer);
            });
            if (fibuBuchung == null) {
                AfaAfaBuchErfassung zusatzBuchung = zusatzBuchungenHb.Find(delegate (AfaAfaBuchErfassung find) {
                    return find.AfaBuchungId == b.Id;
                });
                if (zusatzBuchung == null) {
                    return null;
                }
                fibuBuchung = fibubuchungen.Find(delegate (AfaAccessFibuBuchung find) {
                    return find.Erfassungsnummer == zusatzBuchung.Erfassungsnummer;
                });
            }
            return fibuBuchung;
        }

        /// <summary>
        /// Freistellen
        /// Die Steuerliche Fibu-Buchungen werden rückgängig gemacht
        /// </summary>
        /// <param name="konto">Afa-Konto</param>
        /// <param name="wg">Wirtschaftsgut</param>
        /// <param name="bilmog">true/false</param>
        public void FreistellenWirtschaftsgut(AfaWgKonto konto, AfaWirtschaftsgut wg, bool bilmog) {
            if (wg == null) {
                throw new ArgumentNullException("wg");
            }

            // The same ledger-activity check as in removal. It chooses the reversal routine and
            // also decides whether capture numbers are cleared in the client database.
            bool fibuAktiv = VallaliaFibuAktivChecker.IsActive(this.Pool, wg.StammMandant.Id, DateTime.Now);

            var afaBuchungMan = this.GetManager<AfaAfaBuchungManager>();
            var afaBuchungEstMan = this.GetManager<AfaAfaBuchungEstManager>();
            var afaWgChangesMan = this.GetManager<AfaWirtschaftsgutChangesManager>();

            // A child of a Methode2 pool is first taken out of the pool totals. Unlike removal,
            // the reversal below then runs for the asset itself, not for its parent.
            if (wg.HasParent && wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2) {
                RemoveGwgPoolWg(wg, afaBuchungMan, afaBuchungEstMan);
            }
            if (fibuAktiv) {
                this.GetManager<AfaBuchungBilanzFibuManager>().RemediateVallaliaFibuBuchungen(konto, wg);
            } else {
                RemediateFibuBuchungen(konto, wg);
            }

            //Wert zurücksetzen
            if (wg.AnschaffungsbuchungHb != null) {
                // The capture number is cleared in the client database before it is zeroed on the
                // booking below, because RemoveWgNummer takes it from the booking. This only
                // happens when the ledger is not active and the client has an AfaAccessMandant.
                if (!fibuAktiv && wg.StammMandant.AfaAccessMandant != null) {
                    AccessDataManager.RemoveWgNummer(this.Laufwerk, wg.StammMandant.AfaAccessMandant, wg.AnschaffungsbuchungHb.ZeitraumNummer, wg.AnschaffungsbuchungHb.Buchungsherkunft, wg.AnschaffungsbuchungHb.Erfassungsnummer);
                }
                // The acquisition booking is kept but loses its capture number, its amounts and
                // its balance-booking link, and is then saved.
                wg.AnschaffungsbuchungHb.Erfassungsnummer = 0;
                wg.AnschaffungsbuchungHb.AHK = 0;
                wg.AnschaffungsbuchungHb.AHKUrspruenglich = 0;
                wg.AnschaffungsbuchungHb.Zugang = 0;
                wg.AnschaffungsbuchungHb.BuchwertAktuell = 0;
                wg.AnschaffungsbuchungHb.BilanzBuchungId = 0;
                afaBuchungMan.UpdateExisting(wg.AnschaffungsbuchungHb);
            }
            if (wg.AnschaffungsbuchungSb != null) {
                // The tax side follows the same order: clear the number in the client database
                // first, then zero the booking and save it.
                if (!fibuAktiv && wg.StammMandant.AfaAccessMandant != null) {
                    AccessDataManager.RemoveWgNummer(this.Laufwerk, wg.StammMandant.AfaAccessMandant, wg.AnschaffungsbuchungSb.ZeitraumNummer, wg.AnschaffungsbuchungSb.Buchungsherkunft, wg.AnschaffungsbuchungSb.Erfassungsnummer);
                }
                wg.AnschaffungsbuchungSb.Erfassungsnummer = 0;
                wg.AnschaffungsbuchungSb.AHK = 0;
                wg.AnschaffungsbuchungSb.AHKUrspruenglich = 0;
                wg.AnschaffungsbuchungSb.Zugang = 0;
                wg.AnschaffungsbuchungSb.BuchwertAktuell = 0;
                wg.AnschaffungsbuchungSb.BilanzBuchungId = 0;

                afaBuchungEstMan.UpdateExisting(wg.AnschaffungsbuchungSb);
            }


            //Alle anderen Buchungen löschen
            foreach (AfaBuchung buchHb in wg.BuchungenHb) {
                // The acquisition bookings stay, if there are any. Every other booking is deleted.
                if (wg.AnschaffungsbuchungHb == null || buchHb.Id != wg.AnschaffungsbuchungHb.Id) {
                    afaBuchungMan.RemoveExisting(buchHb);
                }
            }

            // Tax bookings other than the acquisition booking are deleted, matching the
            // commercial-law loop above.
            foreach (AfaBuchungEStG buchEstg in wg.BuchungenSb) {
                if (wg.AnschaffungsbuchungSb == null || buchEstg.Id != wg.AnschaffungsbuchungSb.Id) {
                    afaBuchungEstMan.RemoveExisting(buchEstg);
                }
            }

            //Delete AfaWgChanges
            foreach (AfaWirtschaftsgutChanges wgChange in wg.ChangesCollection) {
                // The asset row itself stays in place; releasing leaves it with zeroed acquisition
                // bookings and no other bookings or change records.
                afaWgChangesMan.RemoveExisting(wgChange);
            }
        }

        /// <summary>
        /// Gibt die Mandanten Id des Wirtschaftsguts zurück
        /// </summary>
        /// <param name="wgId">Wirtschaftsgut Id</param>
        /// <returns>MandantId</returns>
        public long LoadMandantId(long wgId) {
            // Returns 0 when no row is found. The subqueries walk the assignment chain upward from
            // the list entry to the account, the position and the client. They compare with =, so
            // each level must yield a single row.
            long result = 0;
            var wgListSql = "select mandantid from wgposition where id=(select wgpositionid from wgpositionwgkonten where wgkontenid=(select wgkontoid from wgkontowgliste where wglisteid = " + wgId.ToString() + " ))";
            using (IDataReader rdr = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.SingleRow, wgListSql)) {
                // CommandBehavior.SingleRow is only a hint. If more rows came back, the loop would
                // keep the last value read.
                while (rdr.Read()) {
                    result = VallaliaSQLValues.GetLong(rdr, "mandantid");
                }
            }
            return result;
        }

        /// <summary>
        /// SaveBilMoGUebernahme
        /// </summary>
        /// <param name="positionen">AfaWgPositionCollection</param>
        /// <param name="wirtschaftsgut">AfaWirtschaftsgut</param>
        public void SaveBilMoGUebernahme(AfaWgPositionCollection positionen, AfaWirtschaftsgut wirtschaftsgut) {
            // Only the asset is checked for null before the commercial-law booking manager saves
            // the BilMoG transfer bookings.
            if (wirtschaftsgut == null) {
                throw new ArgumentNullException("wirtschaftsgut");
            }

            //Manager
            AfaAfaBuchungManager buchMan = this.GetManager<AfaAfaBuchungManager>();
            buchMan.SaveBilMoGUebernahmeBuchungen(positionen, wirtschaftsgut);
        }


        /// <summary>
        /// Enthält der Mandant WGs?
        /// </summary>
        /// <param name="mandId">MandantenId</param>
        /// <returns>true/false</returns>
        public bool HasWirtschaftsgueter(long mandId) {
            // Uses the same client chain as the id lookups, restricted to non-deleted assets. The
            // full field list is selected, but only whether a row exists matters.
            String strWgQuery = "SELECT " + WirtschaftsgutManager.StandardFieldList + " FROM " + WirtschaftsgutManager.StandardFromList +
                              " WHERE geloescht = false and " +
                              " id in (select wglisteid from wgkontowgliste " +
                                "where wgkontoid in (select wgkontenid from wgpositionwgkonten " +
                                "where wgpositionid in (select id from wgposition where mandantid=" + mandId.ToString() + ")))";

            using (IDataReader rdr = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.Default, strWgQuery)) {
                while (rdr.Read()) {
                    // Returns on the first row; the using block disposes the reader on that
                    // return.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Enthält der Mandant WGs oder Untermandanten? 
        /// </summary>
        /// <param name="mandant">der Mandant</param>
        /// <param name="checkUntermandantenIfExiststing">bei Hauptbetrieb soll auch auf Untermandanten geprüft werden?</param>
        /// <returns>true/false</returns>
        public bool HasAnyMandantWirtschaftsgueter(Mandant mandant, Boolean checkUntermandantenIfExiststing) {
            // For a main business with the flag set, each business returned by GetBetriebe is
            // checked in turn, and the first hit returns true; an empty list gives false.
            // Otherwise only the given client is checked. The check used is
            // HasMandantWirtschaftsgueter from the base class, not HasWirtschaftsgueter above.
            if (mandant.IsHauptbetrieb && checkUntermandantenIfExiststing) {
                Boolean hasWg = false;
                var mandantMan = this.Pool.GetManager<MandantManager>();
                foreach (var mand in mandantMan.GetBetriebe(mandant)) {
                    hasWg = this.HasMandantWirtschaftsgueter(mand.Id);
                    if (hasWg) {
                        return hasWg;
                    }
                }
                return hasWg;
            } else {

                return HasMandantWirtschaftsgueter(mandant.Id);
            }
        }

        /// <summary>
        /// Recalculate KumulierteAfa
        /// </summary>
        /// <param name="wg">AfaWirtschaftsgut</param>
        public void RecalculateKumAfASb(AfaWirtschaftsgut wg) {
            // A null period means every booking's cumulative value may be rewritten.
            RecalculateKumAfASb(null, wg);
        }

        /// <summary>
        /// Recalculate KumulierteAfa
        /// </summary>
        /// <param name="zr">AfaZeitraum</param>
        /// <param name="wg">AfaWirtschaftsgut</param>
        public void RecalculateKumAfASb(AfaZeitraum zr, AfaWirtschaftsgut wg) {

            //Kumulierte AfA berechnen
            decimal kumAfaWert = 0;
            // kumAfaWert is the running cumulative depreciation across the tax bookings, taken in
            // collection order. abgangAfaWert stays 0 until a full disposal is met and from then
            // on stops running depreciation from being added.
            decimal abgangAfaWert = 0;
            bool kumAfaChanged = false;

            // Worked example with a null period: a HerkunftAhk booking with AHK 1000, no
            // deduction, BuchwertAktuell 1000 and no special or running depreciation sets 0;
            // AfaLaufend 200 gives 200; AusserPlanAfA with AfaLaufend 100 and AusserPlanAfA 50
            // gives 350; a Zuschreibung of 30 gives 320; an Abgang with AfaLaufend 80 gives 400
            // and stores 400 as AfaAbgaengeWj; a later AfaLaufend of 100 leaves 400.
            foreach (AfaBuchungEStG afah in wg.BuchungSbCollection) {
                // A starting value is derived from the AHK origin booking, and from an
                // AkhNachaktivierung when a period is given and the asset had a transfer in it.
                // The value is cost minus the deduction, the current book value, the special
                // depreciation booked and the running depreciation.
                if (afah.AfaBuchungsart == AfaWgBuchungsart.HerkunftAhk || (afah.AfaBuchungsart == AfaWgBuchungsart.AkhNachaktivierung && zr != null && wg.IsFimenuebergabeWgTransferImZeitraumSb(zr.Beginn, zr.Ende))) {
                    kumAfaWert = afah.AHK - afah.AHKAbzugsbetrag - afah.BuchwertAktuell - afah.SonderafaGebucht - afah.AfaLaufend;
                }
                // Otherwise an AkhNachaktivierung, and any IabZugang, restart the running value
                // from the cumulative amount stored on the booking. Because && binds tighter than
                // ||, IabZugang takes this branch whatever the period.
                if (afah.AfaBuchungsart == AfaWgBuchungsart.AkhNachaktivierung && (zr == null || !wg.IsFimenuebergabeWgTransferImZeitraumSb(zr.Beginn, zr.Ende)) || afah.AfaBuchungsart == AfaWgBuchungsart.IabZugang) {
                    kumAfaWert = afah.AfaKum;
                }
                // Running, IAB and Beteiligung depreciation only add to the total while no full
                // disposal has been met.
                if (afah.AfaBuchungsart == AfaWgBuchungsart.AfaLaufend || afah.AfaBuchungsart == AfaWgBuchungsart.IabAfa || afah.AfaBuchungsart == AfaWgBuchungsart.Beteiligung) {
                    if (abgangAfaWert == 0) {
                        kumAfaWert = kumAfaWert + afah.AfaLaufend;
                    }
                } else if (afah.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) {
                    // A partial disposal adds its running depreciation only when the collection
                    // has no separate depreciation in the disposal's month, so that month's
                    // depreciation is not added again. It then subtracts the depreciation that
                    // leaves with the disposed part.
                    if (!wg.BuchungSbCollection.CheckHasAbschreibungImTeilabgangMonat(afah.Buchungsdatum)) {
                        kumAfaWert = kumAfaWert + afah.AfaLaufend;
                    }
                    kumAfaWert = kumAfaWert - afah.AfaAbgaengeWj;
                } else if (afah.AfaBuchungsart == AfaWgBuchungsart.Abgang) {
                    // A full disposal adds its running depreciation and stores the total as
                    // AfaAbgaengeWj on the booking, even when the booking lies outside the period.
                    // The same total goes into abgangAfaWert.
                    kumAfaWert = kumAfaWert + afah.AfaLaufend;
                    afah.AfaAbgaengeWj = kumAfaWert;
                    abgangAfaWert = afah.AfaAbgaengeWj;
                } else if (afah.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung) {
                    // Write-ups reduce the total. Extraordinary depreciation adds both its running
                    // and its extraordinary amount. Sonstige resets the total to the value stored
                    // on the booking.
                    kumAfaWert = kumAfaWert - afah.ZuschreibungenWj;
                } else if (afah.AfaBuchungsart == AfaWgBuchungsart.AusserPlanAfA) {
                    kumAfaWert = kumAfaWert + afah.AfaLaufend + afah.AusserPlanAfA;
                } else if (afah.AfaBuchungsart == AfaWgBuchungsart.Sonstige) {
                    kumAfaWert = afah.AfaKum;
                }
                // Without a period, every booking whose stored AfaKum differs is overwritten and
                // logged. With a period, only bookings dated from Beginn to Ende inclusive are
                // overwritten, while earlier bookings still feed the running total.
                if (zr == null) {
                    if (afah.AfaKum != kumAfaWert) {

                        VallaliaAnlagLogger.LogInfo($"Kumulierte AfA Sb geändert - Mandantnr: {wg.StammMandant.Nummer} MandantId: {wg.StammMandant.Id} WG: {wg.Nummer} Buchungsdatum: {afah.Buchungsdatum} Vorher: {afah.AfaKum} Nach der Änderung: {kumAfaWert} buchungsid: {afah.Id}");

                        afah.AfaKum = kumAfaWert;
                        kumAfaChanged = true;
                    }
                } else {
                    if ((afah.Buchungsdatum >= zr.Beginn) && (afah.Buchungsdatum <= zr.Ende) && (afah.AfaKum != kumAfaWert)) {

                        VallaliaAnlagLogger.LogInfo($"Kumulierte AfA Sb geändert - Mandantnr: {wg.StammMandant.Nummer} MandantId: {wg.StammMandant.Id} WG: {wg.Nummer} ZR: {zr.ZeitraumAnzeige} Vorher: {afah.AfaKum} Nach der Änderung: {kumAfaWert} buchungsid: {afah.Id}");

                        afah.AfaKum = kumAfaWert;
                        kumAfaChanged = true;
                    }
                }
            }
            // The flag is assigned, not combined with its old value, so a run without differences
            // sets it back to false. Nothing is saved here; the caller persists the bookings.
            wg.BuchungSbCollection.AfaKumManualChanged = kumAfaChanged;
        }

        /// <summary>
        /// Recalculate KumulierteAfa
        /// </summary>
        /// <param name="wg">AfaWirtschaftsgut</param>
        public void RecalculateKumAfAHb(AfaWirtschaftsgut wg) {
            // Commercial-law counterpart of RecalculateKumAfASb with a null period.
            RecalculateKumAfAHb(null, wg);
        }

        /// <summary>
        /// Recalculate KumulierteAfa
        /// </summary>
        /// <param name="zr">AfaZeitraum</param>
        /// <param name="wg">AfaWirtschaftsgut</param>
        public void RecalculateKumAfAHb(AfaZeitraum zr, AfaWirtschaftsgut wg) {

            //Kumulierte AfA berechnen
            decimal kumAfaWert = 0;
            // Mirrors the tax version above step for step, using the commercial-law booking
            // collection and the commercial-law transfer check; the same worked example applies.
            decimal abgangAfaWert = 0;
            bool kumAfaChanged = false;

            foreach (AfaBuchung afa in wg.BuchungHbCollection) {
                // The starting value comes from the AHK origin booking, or from an
                // AkhNachaktivierung with a transfer in the period, exactly as on the tax side.
                if (afa.AfaBuchungsart == AfaWgBuchungsart.HerkunftAhk || (afa.AfaBuchungsart == AfaWgBuchungsart.AkhNachaktivierung && zr != null && wg.IsFimenuebergabeWgTransferImZeitraumHb(zr.Beginn, zr.Ende))) {
                    kumAfaWert = afa.AHK - afa.AHKAbzugsbetrag - afa.BuchwertAktuell - afa.SonderafaGebucht - afa.AfaLaufend;
                }
                if (afa.AfaBuchungsart == AfaWgBuchungsart.AkhNachaktivierung && (zr == null || !wg.IsFimenuebergabeWgTransferImZeitraumHb(zr.Beginn, zr.Ende)) || afa.AfaBuchungsart == AfaWgBuchungsart.IabZugang) {
                    kumAfaWert = afa.AfaKum;
                }
                // As on the tax side, once a full disposal has been met, no further running
                // depreciation is added.
                if (afa.AfaBuchungsart == AfaWgBuchungsart.AfaLaufend || afa.AfaBuchungsart == AfaWgBuchungsart.IabAfa || afa.AfaBuchungsart == AfaWgBuchungsart.Beteiligung) {
                    if (abgangAfaWert == 0) {
                        kumAfaWert = kumAfaWert + afa.AfaLaufend;
                    }
                } else if (afa.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) {
                    if (!wg.BuchungHbCollection.CheckHasAbschreibungImTeilabgangMonat(afa.Buchungsdatum)) {
                        kumAfaWert = kumAfaWert + afa.AfaLaufend;
                    }
                    kumAfaWert = kumAfaWert - afa.AfaAbgaengeWj;
                } else if (afa.AfaBuchungsart == AfaWgBuchungsart.Abgang) {
                    kumAfaWert = kumAfaWert + afa.AfaLaufend;
                    afa.AfaAbgaengeWj = kumAfaWert;
                    abgangAfaWert = afa.AfaAbgaengeWj;
                } else if (afa.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung) {
                    kumAfaWert = kumAfaWert - afa.ZuschreibungenWj;
                } else if (afa.AfaBuchungsart == AfaWgBuchungsart.AusserPlanAfA) {
                    kumAfaWert = kumAfaWert + afa.AfaLaufend + afa.AusserPlanAfA;
                } else if (afa.AfaBuchungsart == AfaWgBuchungsart.Sonstige) {
                    kumAfaWert = afa.AfaKum;
                }
                // The overwriting rule is the same: every mismatch without a period, and only
                // bookings inside the period when one is given.
                if (zr == null) {
                    if (afa.AfaKum != kumAfaWert) {
                        VallaliaAnlagLogger.LogInfo($"Kumulierte AfA Hb geändert - Mandantnr: {wg.StammMandant.Nummer} MandantId: {wg.StammMandant.Id} WG: {wg.Nummer} Buchungsdatum: {afa.Buchungsdatum} Vorher: {afa.AfaKum} Nach der Änderung: {kumAfaWert} buchungsid: {afa.Id}");

                        afa.AfaKum = kumAfaWert;
                        kumAfaChanged = true;
                    }
                } else {
                    if ((afa.Buchungsdatum >= zr.Beginn) && (afa.Buchungsdatum <= zr.Ende) && (afa.AfaKum != kumAfaWert)) {

                        VallaliaAnlagLogger.LogInfo($"Kumulierte AfA Hb geändert - Mandantnr: {wg.StammMandant.Nummer} MandantId: {wg.StammMandant.Id} WG: {wg.Nummer} ZR: {zr.ZeitraumAnzeige} Vorher: {afa.AfaKum} Nach der Änderung: {kumAfaWert} buchungsid: {afa.Id}");

                        afa.AfaKum = kumAfaWert;
                        kumAfaChanged = true;
                    }
                }
            }
            // Assigned rather than combined, like the tax flag; nothing is saved here.
            wg.BuchungHbCollection.AfaKumManualChanged = kumAfaChanged;
        }

        /// <summary>
        /// das WG zum GwGPool hinzufügen
        /// </summary>
        /// <param name="wgToMove">WG to move</param>
        /// <param name="afaMandant">Mandant</param>
        /// <param name="positionen">Positionen</param>
        /// <param name="zielPosition">Zielposition</param>
        private void IncludeGwgPoolWg(AfaWirtschaftsgut wgToMove, AfaMandant afaMandant, AfaWgPositionCollection positionen, AfaWgPosition zielPosition) {
            // The child takes over the pool asset's depreciation kinds for both sides.
            AfaArt aHgb = null;
            AfaArt aEStg = null;
            aHgb = wgToMove.AfaParentWg.AfaArtHGB;
            aEStg = wgToMove.AfaParentWg.AfaArt;

            bool updAfaArt = false;

            if (aHgb != null) {
                wgToMove.AddAfaArtHBG(aHgb);
                updAfaArt = true;
            }
            if (aEStg != null) {
                wgToMove.AddAfaArt(aEStg);
                updAfaArt = true;
            }
            // This runs only when at least one kind was taken over. For a Methode2 pool, the asset
            // is added to the pool's children, wrapped in a StichtagZuordnung with the client set
            // and marked unchanged. Depreciation is then booked using the asset's current ledger
            // marker.
            if (updAfaArt) {
                if (wgToMove.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2) {
                    IStichtagZuordnung wgToAdd = new StichtagZuordnung<AfaWirtschaftsgut>();
                    wgToAdd.Eigenschaft = wgToMove;
                    ((AfaWirtschaftsgut)wgToAdd.Eigenschaft).StammMandant = afaMandant;
                    wgToAdd.Changed = false;
                    wgToMove.AfaParentWg.AddAfaChildWg((StichtagZuordnung<AfaWirtschaftsgut>)wgToAdd);
                }
                AfaCalculator.BuchenAbschreibung(this.Pool, afaMandant, positionen, wgToMove, wgToMove.AktuelleFibuBuchung);
            }
            // The asset is saved in every case, even when no kind was taken over.
            UpdateExisting(wgToMove);
        }

        /// <summary>
        /// Das WG wird aus dem GwGPool extrahiert
        /// </summary>
        /// <param name="wgToMove">das Wirtschaftsgut</param>
        /// <param name="afaMandant">Afa-Mandant</param>
        /// <param name="positionen">AfaWgPositionCollection</param>
        /// <param name="zielPosition">AfaWgPosition</param>
        private void ExtractGwgPoolWg(AfaWirtschaftsgut wgToMove, AfaMandant afaMandant, AfaWgPositionCollection positionen, AfaWgPosition zielPosition) {
            AfaArt aHgb = null;
            AfaArt aEStg = null;
            // The kinds come from the target position, chosen by SetAfaArtHb and SetAfaArtSb;
            // these may also change the asset's month counts.
            aHgb = SetAfaArtHb(wgToMove, zielPosition);
            aEStg = SetAfaArtSb(wgToMove, zielPosition);

            bool updAfaArt = false;

            if (aHgb != null) {
                wgToMove.AddAfaArtHBG(aHgb);
                updAfaArt = true;
            }
            if (aEStg != null) {
                wgToMove.AddAfaArt(aEStg);
                updAfaArt = true;
            }
            if (updAfaArt) {
                // For a Methode2 pool, the pool totals are rebuilt without this asset, and
                // depreciation is booked for the asset on its own. A pool left without children is
                // then removed through the account-based RemoveWirtschaftsgut, using the pool
                // asset's account from positionen.
                if (wgToMove.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2) {
                    var afaBuchungMan = this.GetManager<AfaAfaBuchungManager>();
                    var afaBuchungEstMan = this.GetManager<AfaAfaBuchungEstManager>();

                    RemoveGwgPoolWg(wgToMove, afaBuchungMan, afaBuchungEstMan);
                    AfaCalculator.BuchenAbschreibung(this.Pool, afaMandant, positionen, wgToMove, wgToMove.AktuelleFibuBuchung);
                    if (wgToMove.AfaParentWg.ChildsCount == 0) {
                        AfaWgKonto konto = positionen.FindWirtschaftsgutKonto(wgToMove.AfaParentWg.Id);
                        this.RemoveWirtschaftsgut(konto, wgToMove.AfaParentWg);
                    }
                } else {
                    // Other pool methods only detach the asset from the pool before booking its
                    // depreciation.
                    wgToMove.AfaParentWg.RemoveAfaChildWg(wgToMove);
                    AfaCalculator.BuchenAbschreibung(this.Pool, afaMandant, positionen, wgToMove, wgToMove.AktuelleFibuBuchung);
                }
            }
            // The parent link is cleared and the asset saved in every case. MoveWirtschaftsgut
            // depends on this to skip its inclusion step.
            wgToMove.AfaParentWg = null;
            UpdateExisting(wgToMove);
        }

        /// <summary>
        /// GetAfaArtHb
        /// </summary>
        /// <param name="wgToMove">WG to move</param>
        /// <param name="zielPosition">Zielposition</param>
        /// <returns>AfaArt/null</returns>
        private AfaArt SetAfaArtHb(AfaWirtschaftsgut wgToMove, AfaWgPosition zielPosition) {
            // Returns null only when the asset has no current commercial-law kind. Otherwise it
            // returns a kind from the target position or, when none fits, the current kind.
            AfaArt result = null;
            if (wgToMove.AktuelleAfaArtHb != null) {
                // The current kind is a pool GWG kind. For an immediate write-off position, the
                // first kind is taken that is not faulty, is GWG but not pool, and whose HGB
                // calculation at the depreciation start has Abschreibungsdauer 12; a kind with no
                // validity at that date throws. For any other position, the first non-faulty kind
                // is taken whose HGB calculation has Folgejahre Abschreibungsaufwand and
                // Abschreibungsdauer 0, and kinds without a validity are skipped.
                if (wgToMove.AktuelleAfaArtHb.IsPoolGwg) {
                    foreach (AfaAfaArt afaArt in zielPosition.AfaArten) {
                        if (zielPosition.PositionsTyp == AfaPositionsTyp.GwgSofortAbzugsKonto) {
                            if (afaArt.IsFehlerhaft || !afaArt.IsGWG || afaArt.IsPoolGwg) {
                                continue;
                            }
                            var gueltigkeit = afaArt.FindGueltigkeit(wgToMove.BeginnAbschreibung);
                            if (gueltigkeit is null) {
                                throw new Exception("Es konnte keine gültige AfA-Art gefunden werden");
                            }
                            if (gueltigkeit.BerechnungHGB != null && gueltigkeit.BerechnungHGB.Abschreibungsdauer == 12) {
                                result = afaArt;
                                break;
                            }
                        } else if (!afaArt.IsFehlerhaft) {
                            var gueltigkeit = afaArt.FindGueltigkeit(wgToMove.BeginnAbschreibung);
                            if (gueltigkeit != null) {
                                if (gueltigkeit.BerechnungHGB != null && gueltigkeit.BerechnungHGB.Folgejahre == ArtenAfa.Abschreibungsaufwand && gueltigkeit.BerechnungHGB.Abschreibungsdauer == 0) {
                                    result = afaArt;
                                    // The HGB month count changes as a side effect only when such
                                    // a kind is chosen.
                                    wgToMove.AfaMonateHGB = 60;//5 Jahre
                                    break;
                                }
                            }
                        }
                    }
                } else if (wgToMove.AktuelleAfaArtHb.IsGWG && !wgToMove.AktuelleAfaArtHb.IsPoolGwg) {
                    // The current kind is GWG but not pool. An immediate write-off position keeps
                    // it. Other positions search as above, but here a kind without a validity
                    // throws instead of being skipped.
                    if (zielPosition.PositionsTyp == AfaPositionsTyp.GwgSofortAbzugsKonto) {
                        result = wgToMove.AktuelleAfaArtHb;
                    } else {
                        foreach (AfaAfaArt afaArt in zielPosition.AfaArten) {
                            if (!afaArt.IsFehlerhaft) {

                                var gueltigkeit = afaArt.FindGueltigkeit(wgToMove.BeginnAbschreibung);
                                if (gueltigkeit is null) {
                                    throw new Exception("Es konnte keine gültige AfA-Art gefunden werden");
                                }


                                if (gueltigkeit.BerechnungHGB != null && gueltigkeit.BerechnungHGB.Folgejahre == ArtenAfa.Abschreibungsaufwand && gueltigkeit.BerechnungHGB.Abschreibungsdauer == 0) {
                                    result = afaArt;
                                    wgToMove.AfaMonateHGB = 60; //5 Jahre
                                    break;
                                }
                            }
                        }
                    }
                }
                // When nothing suitable was found, the current kind is returned unchanged.
                if (result is null) {
                    result = wgToMove.AktuelleAfaArtHb;
                }
            }
            return result;
        }

        /// <summary>
        /// GetAfaArtSb
        /// </summary>
        /// <param name="wgToMove">WG to move</param>
        /// <param name="zielPosition">Zielposition</param>
        /// <returns>AfaArt/null</returns>
        private AfaArt SetAfaArtSb(AfaWirtschaftsgut wgToMove, AfaWgPosition zielPosition) {
            // Same selection as SetAfaArtHb, but using the tax kind, the EStG calculation and
            // AfaMonate instead.
            AfaArt result = null;
            if (wgToMove.AktuelleAfaArtSb != null) {
                if (wgToMove.AktuelleAfaArtSb.IsPoolGwg) {
                    foreach (AfaAfaArt afaArt in zielPosition.AfaArten) {
                        if (zielPosition.PositionsTyp == AfaPositionsTyp.GwgSofortAbzugsKonto) {
                            if (afaArt.IsFehlerhaft || !afaArt.IsGWG || afaArt.IsPoolGwg) {
                                continue;
                            }

                            var gueltigkeit = afaArt.FindGueltigkeit(wgToMove.BeginnAbschreibung);
                            if (gueltigkeit is null) {
                                throw new Exception("Es konnte keine gültige AfA-Art gefunden werden");
                            }

                            if (gueltigkeit.BerechnungEStG != null && gueltigkeit.BerechnungEStG.Abschreibungsdauer == 12) {
                                result = afaArt;
                                break;
                            }
                        } else if (!afaArt.IsFehlerhaft) {
                            var gueltigkeit = afaArt.FindGueltigkeit(wgToMove.BeginnAbschreibung);
                            if (gueltigkeit != null) {
                                if (gueltigkeit.BerechnungEStG != null && gueltigkeit.BerechnungEStG.Folgejahre == ArtenAfa.Abschreibungsaufwand && gueltigkeit.BerechnungEStG.Abschreibungsdauer == 0) {
                                    result = afaArt;
                                    wgToMove.AfaMonate = 60; //5 Jahre
                                    break;
                                }
                            }
                        }
                    }
                } else if (wgToMove.AktuelleAfaArtSb.IsGWG && !wgToMove.AktuelleAfaArtSb.IsPoolGwg) {
                    if (zielPosition.PositionsTyp == AfaPositionsTyp.GwgSofortAbzugsKonto) {
                        result = wgToMove.AktuelleAfaArtSb;
                    } else {
                        foreach (AfaAfaArt afaArt in zielPosition.AfaArten) {
                            if (!afaArt.IsFehlerhaft) {

                                var gueltigkeit = afaArt.FindGueltigkeit(wgToMove.BeginnAbschreibung);
                                if (gueltigkeit is null) {
                                    throw new Exception("Es konnte keine gültige AfA-Art gefunden werden");
                                }

                                if (gueltigkeit.BerechnungEStG != null && gueltigkeit.BerechnungEStG.Folgejahre == ArtenAfa.Abschreibungsaufwand && gueltigkeit.BerechnungEStG.Abschreibungsdauer == 0) {
                                    result = afaArt;
                                    wgToMove.AfaMonate = 60; //5 Jahre
                                    break;
                                }
                            }
                        }
                    }
                }
                if (result is null) {
                    result = wgToMove.AktuelleAfaArtSb;
                }
            }
            return result;
        }

        /// <summary>
        ///  MoveSteuerrecht
        /// </summary>
        /// <param name="wgToMove">Wirtschaftsgut</param>
        /// <param name="zielKonto">AfaWgKonto</param>
        /// <param name="quellKonto">AfaWgKonto</param>
        /// <param name="afaMandant">AfaMandant</param>
        /// <param name="buchungenGeaendertZahler">int</param>
        /// <param name="buchSbMgr">AfaBuchungEStGManager</param>
        /// <param name="erfSbMgr">AfaAfaBuchEStgErfassungManager</param>
        /// <param name="fehler">string[]</param>
        /// <param name="con">VallaliaDbConnection</param>
        private void MoveSteuerrecht(AfaWirtschaftsgut wgToMove, AfaWgKonto zielKonto, AfaWgKonto quellKonto, AfaMandant afaMandant, ref int buchungenGeaendertZahler, Vallalia.Rechnungswesen.AfaBuchungEStGManager buchSbMgr, AfaAfaBuchEStgErfassungManager erfSbMgr, ref string[] fehler, VallaliaDbConnection con) {
            // strVbUbHerkunft is the ledger origin code for the current booking. It is only
            // assigned for the three known booking origins, so a booking with another origin
            // reuses the previous booking's code, and the first such booking uses 0.
            Int32 strVbUbHerkunft = 0;
            Int32 zrVergleich = 0;
            var buchungstext = String.Empty;
            AfaAccessFibuBuchung fibuBuchungQuell = null;
            AfaAccessFibuBuchung fibuBuchungZiel = null;
            BuchenExtern bookIntern = null;

            List<AfaAfaBuchEStgErfassung> erfassungenSb;

            // The (origin, period) pair of the open BuchenExtern. Whenever either value changes,
            // the old instance is disposed and a new one is opened.
            Int32 vbUbHerkunftVergleich = 0, zeitraumVergleich = 0;
            foreach (AfaBuchungEStG buchungSb in wgToMove.BuchungenSb) {

                // For running depreciation and BilMoG transfer moves, the source ledger entry is
                // found by the booking's capture number, period and origin.
                if (buchungSb.AfaBuchungsart == AfaWgBuchungsart.AfaLaufend || buchungSb.AfaBuchungsart == AfaWgBuchungsart.MoveBilMogUeb) {
                    if (buchungSb.Buchungsherkunft == Buchungsarten.Vollbuchfuehrung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Anlagenbuchhaltung;
                    } else if (buchungSb.Buchungsherkunft == Buchungsarten.Bilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Bilanzbuchung;
                    } else if (buchungSb.Buchungsherkunft == Buchungsarten.Sonderbilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Sonderbilanzbuchung;
                    }

                    zrVergleich = buchungSb.ZeitraumNummer;

                    if (vbUbHerkunftVergleich != strVbUbHerkunft || zeitraumVergleich != zrVergleich) {
                        if (!(bookIntern is null)) {
                            bookIntern.Dispose();
                        }
                        bookIntern = new BuchenExtern(this.Laufwerk, (UInt32)afaMandant.Nummer, (Int16)strVbUbHerkunft, zrVergleich);
                        vbUbHerkunftVergleich = strVbUbHerkunft;
                        zeitraumVergleich = zrVergleich;
                    }
                    fibuBuchungQuell = AccessDataManager.GetAfaFibuBuchung(con, afaMandant.AfaAccessMandant, (ulong)buchungSb.Erfassungsnummer, (uint)buchungSb.ZeitraumNummer, strVbUbHerkunft);
                    if (fibuBuchungQuell != null) {

                        // The booking's extra records, widened by SetAbhaengigkeitenSb with the
                        // records of related bookings, are rebooked onto the target account under
                        // their own capture numbers with origin code 90. Each one is counted.
                        erfassungenSb = new List<AfaAfaBuchEStgErfassung>();
                        erfassungenSb.AddRange(erfSbMgr.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(new long[] { buchungSb.Id }, false));
                        SetAbhaengigkeitenSb(wgToMove, erfassungenSb, erfSbMgr);
                        foreach (AfaAfaBuchEStgErfassung erfBuchungSb in erfassungenSb) {
                            fibuBuchungZiel = AccessDataManager.GetAfaFibuBuchung(con, afaMandant.AfaAccessMandant, (ulong)erfBuchungSb.Erfassungsnummer, (uint)buchungSb.ZeitraumNummer, strVbUbHerkunft);
                            if (fibuBuchungZiel != null) {
                                buchungstext = "betrag=" + fibuBuchungZiel.Betrag.ToString("0.00") + " sh='" + fibuBuchungZiel.KzSollHaben + "'" + " sts=" + fibuBuchungZiel.Steuerschluessel + " konto=" + zielKonto.Kontonummer + " gegenkonto=" + fibuBuchungZiel.GegenKontoNummer + " datum=" + fibuBuchungZiel.Datum.ToShortDateString() + " text='" + fibuBuchungZiel.ErfText + "' KeinSteuerbilanzWert=1 ";
                                bookIntern.Buchen(buchungstext, (Int16)90, ref fehler, (Int32)fibuBuchungZiel.Erfassungsnummer);
                                buchungenGeaendertZahler++;
                            }
                        }

                        decimal strAbgangswert = 0;
                        decimal betrag = default;

                        // A positive running amount is moved with two entries: its negative on the
                        // source account as a reversal, then the positive amount with sh=H on the
                        // target account. Example: an AfaLaufend of 120.00 posts -120.00 on the
                        // source account and 120.00 on the target. Cost-centre fields are only
                        // included when the client has cost centres, and the reversal's
                        // KeinSteuerbilanzWert follows IsBilmog of the current period.
                        strAbgangswert = buchungSb.AfaLaufend;
                        betrag = 0 - strAbgangswert;
                        if (strAbgangswert > 0) {
                            if (afaMandant.AfaAccessMandant.HasKostenstellen) {
                                buchungstext = "betrag=" + betrag.ToString("0.00") + " sh='" + fibuBuchungQuell.KzSollHaben + "'" + " sts=99" + " konto=" + quellKonto.Kontonummer + " gegenkonto=" + fibuBuchungQuell.GegenKontoNummer + " solmerex=" + fibuBuchungQuell.KostenstellenNummer + " ktr=" + fibuBuchungQuell.KostentraegerNummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " text='" + "Storno: Kontowechsel " + wgToMove.Bezeichnung + " AfA " + buchungSb.Buchungsdatum.ToString("dd.MM.yyyy") + "'" + " KeinSteuerbilanzWert=" + (afaMandant.AktuellerAfaZeitraum.IsBilmog ? "1" : "0") + " ";
                            } else {
                                buchungstext = "betrag=" + betrag.ToString("0.00") + " sh='" + fibuBuchungQuell.KzSollHaben + "'" + " sts=99" + " konto=" + quellKonto.Kontonummer + " gegenkonto=" + fibuBuchungQuell.GegenKontoNummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " text='" + "Storno: Kontowechsel " + wgToMove.Bezeichnung + " AfA " + buchungSb.Buchungsdatum.ToString("dd.MM.yyyy") + "'" + " KeinSteuerbilanzWert=" + (afaMandant.AktuellerAfaZeitraum.IsBilmog ? "1" : "0") + " ";
                            }
                            bookIntern.Buchen(buchungstext, (Int16)90, ref fehler);
                            if (afaMandant.AfaAccessMandant.HasKostenstellen) {
                                buchungstext = "betrag=" + strAbgangswert.ToString("0.00") + " sh=H" + " sts=99" + " konto=" + zielKonto.Kontonummer + " gegenkonto=" + fibuBuchungQuell.GegenKontoNummer + " solmerex=" + fibuBuchungQuell.KostenstellenNummer + " ktr=" + fibuBuchungQuell.KostentraegerNummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " text='" + "Kontowechsel AfA " + fibuBuchungQuell.Datum.ToString("dd.MM.yyyy") + "' KeinSteuerbilanzWert=1 ";
                            } else {
                                buchungstext = "betrag=" + strAbgangswert.ToString("0.00") + " sh=H" + " sts=99" + " konto=" + zielKonto.Kontonummer + " gegenkonto=" + fibuBuchungQuell.GegenKontoNummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " text='" + "Kontowechsel AfA " + fibuBuchungQuell.Datum.ToString("dd.MM.yyyy") + "' KeinSteuerbilanzWert=1 ";
                            }
                            bookIntern.Buchen(buchungstext, (Int16)90, ref fehler);
                            buchungenGeaendertZahler++;
                        }
                    }
                } else if (buchungSb.AfaBuchungsart == AfaWgBuchungsart.Zugang || buchungSb.AfaBuchungsart == AfaWgBuchungsart.IabZugang || buchungSb.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung) {

                    // Acquisition-type bookings are not rebooked here; only the correction count
                    // is copied from the source entry. If that entry cannot be found, the open
                    // instance is disposed and the method returns at once, so later bookings are
                    // not processed and this booking is not saved.
                    if (buchungSb.Buchungsherkunft == Buchungsarten.Vollbuchfuehrung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Anlagenbuchhaltung;
                    } else if (buchungSb.Buchungsherkunft == Buchungsarten.Bilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Bilanzbuchung;
                    } else if (buchungSb.Buchungsherkunft == Buchungsarten.Sonderbilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Sonderbilanzbuchung;
                    }
                    fibuBuchungQuell = AccessDataManager.GetAfaFibuBuchung(con, afaMandant.AfaAccessMandant, (ulong)buchungSb.Erfassungsnummer, (uint)buchungSb.ZeitraumNummer, strVbUbHerkunft);
                    if (fibuBuchungQuell == null) {
                        if (!(bookIntern is null)) {
                            bookIntern.Dispose();
                        }
                        return;
                    }
                    buchungSb.AnzahlKorrektur = fibuBuchungQuell.AnzahlKorrekturen;
                } else if (buchungSb.AfaBuchungsart == AfaWgBuchungsart.Abschreibungsaktualisierung
                    || buchungSb.AfaBuchungsart == AfaWgBuchungsart.Umbuchung
                    || buchungSb.AfaBuchungsart == AfaWgBuchungsart.Abgang
                    || buchungSb.AfaBuchungsart == AfaWgBuchungsart.Teilabgang
                    || buchungSb.AfaBuchungsart == AfaWgBuchungsart.Kfz
                    || buchungSb.AfaBuchungsart == AfaWgBuchungsart.AusserPlanAfA
                    || buchungSb.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung
                    || buchungSb.AfaBuchungsart == AfaWgBuchungsart.NG
                    || buchungSb.AfaBuchungsart == AfaWgBuchungsart.NeGAenderung
                ) {

                    // For the other listed kinds, the instance is opened with the
                    // AfaAccessMandant's MandNummer rather than with the client number used above.
                    if (buchungSb.Buchungsherkunft == Buchungsarten.Vollbuchfuehrung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Anlagenbuchhaltung;
                    } else if (buchungSb.Buchungsherkunft == Buchungsarten.Bilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Bilanzbuchung;
                    } else if (buchungSb.Buchungsherkunft == Buchungsarten.Sonderbilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Sonderbilanzbuchung;
                    }

                    zrVergleich = buchungSb.ZeitraumNummer;
                    if (vbUbHerkunftVergleich != strVbUbHerkunft || zeitraumVergleich != zrVergleich) {
                        if (!(bookIntern is null)) {
                            bookIntern.Dispose();
                        }
                        bookIntern = new BuchenExtern(this.Laufwerk, afaMandant.AfaAccessMandant.MandNummer, (Int16)strVbUbHerkunft, zrVergleich);
                        vbUbHerkunftVergleich = strVbUbHerkunft;
                        zeitraumVergleich = zrVergleich;
                    }
                    fibuBuchungQuell = AccessDataManager.GetAfaFibuBuchung(con, afaMandant.AfaAccessMandant, (ulong)buchungSb.Erfassungsnummer, (uint)buchungSb.ZeitraumNummer, strVbUbHerkunft);
                    if (fibuBuchungQuell != null) {
                        //check if konto=afaSalden
                        if (CheckKontoArt(fibuBuchungQuell)) {

                            // When CheckKontoArt accepts the source entry, the booking's extra
                            // records are rebooked onto the target account with origin code 0 and
                            // the asset number. SetAbhaengigkeitenSb is not applied in this
                            // branch.
                            erfassungenSb = new List<AfaAfaBuchEStgErfassung>();
                            erfassungenSb.AddRange(erfSbMgr.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(new long[] { buchungSb.Id }, false));

                            foreach (AfaAfaBuchEStgErfassung erfBuchungSb in erfassungenSb) {
                                fibuBuchungZiel = AccessDataManager.GetAfaFibuBuchung(con, afaMandant.AfaAccessMandant, (ulong)erfBuchungSb.Erfassungsnummer, (uint)buchungSb.ZeitraumNummer, strVbUbHerkunft);
                                if (fibuBuchungZiel != null) {
                                    buchungstext = "betrag=" + fibuBuchungZiel.Betrag.ToString("0.00") + " sh=H" + " sts=" + fibuBuchungZiel.Steuerschluessel + " konto=" + zielKonto.Kontonummer + " gegenkonto=" + fibuBuchungZiel.GegenKontoNummer + " datum=" + fibuBuchungZiel.Datum.ToShortDateString() + " wgnummer=" + wgToMove.Nummer + " text='" + fibuBuchungZiel.ErfText + "' KeinSteuerbilanzWert=1 ";
                                    bookIntern.Buchen(buchungstext, (Int16)0, ref fehler, (Int32)fibuBuchungZiel.Erfassungsnummer);
                                    buchungenGeaendertZahler++;
                                }
                            }
                            // The source entry itself is rebooked under its capture number. If the
                            // asset account stood in the counter-account position, the account is
                            // kept and the target becomes the counter account; otherwise the
                            // target replaces the account.
                            if (fibuBuchungQuell.AnlageKontoImGegenkonto) {
                                //Anlagekonto im Gegenkonto:
                                buchungstext = "betrag=" + fibuBuchungQuell.Betrag.ToString("0.00") + " sh='" + fibuBuchungQuell.KzSollHaben + "'" + " sts=" + fibuBuchungQuell.Steuerschluessel + " konto=" + fibuBuchungQuell.KontoNummer + " gegenkonto=" + zielKonto.Kontonummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " wgnummer=" + wgToMove.Nummer + " text='" + fibuBuchungQuell.ErfText + "' ";
                            } else {
                                //Anlagekonto im Konto
                                buchungstext = "betrag=" + fibuBuchungQuell.Betrag.ToString("0.00") + " sh='" + fibuBuchungQuell.KzSollHaben + "'" + " sts=" + fibuBuchungQuell.Steuerschluessel + " konto=" + zielKonto.Kontonummer + " gegenkonto=" + fibuBuchungQuell.GegenKontoNummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " wgnummer=" + wgToMove.Nummer + " text='" + fibuBuchungQuell.ErfText + "' ";
                            }

                            bookIntern.Buchen(buchungstext, (Int16)0, ref fehler, (Int32)fibuBuchungQuell.Erfassungsnummer);
                            buchungSb.AnzahlKorrektur = fibuBuchungQuell.AnzahlKorrekturen;
                            buchungenGeaendertZahler++;
                        }
                    }
                }


                // Every booking that reaches the end of the loop body is saved, whether or not
                // anything was rebooked, so copied correction counts are persisted too.
                buchSbMgr.UpdateExisting(buchungSb);

            }
            if (!(bookIntern is null)) {
                bookIntern.Dispose();
            }

        }

        /// <summary>
        /// MoveHandelsrecht
        /// </summary>
        /// <param name="wgToMove">AfaWirtschaftsgut</param>
        /// <param name="zielKonto">AfaWgKonto</param>
        /// <param name="quellKonto">AfaWgKonto</param>
        /// <param name="afaMandant">AfaMandant</param>
        /// <param name="buchungenGeaendertZahler">int</param>
        /// <param name="buchHbMgr">AfaBuchungManager</param>
        /// <param name="erfMgr">AfaAfaBuchErfassungManager</param>
        /// <param name="fehler">string</param>
        /// <param name="con">VallaliaDbConnection</param>
        private void MoveHandelsrecht(AfaWirtschaftsgut wgToMove, AfaWgKonto zielKonto, AfaWgKonto quellKonto, AfaMandant afaMandant, ref int buchungenGeaendertZahler, Vallalia.Rechnungswesen.AfaBuchungManager buchHbMgr, AfaAfaBuchErfassungManager erfMgr, ref string[] fehler, VallaliaDbConnection con) {
            // Works like MoveSteuerrecht on the commercial-law bookings, with its own origin and
            // instance bookkeeping. The difference lies in how positive running depreciation of a
            // pool child is handled.
            Int32 strVbUbHerkunft = 0;
            Int32 vbUbHerkunftVergleich = 0;
            Int32 zeitraumVergleich = 0;
            Int32 zrVergleich = 0;
            var bookingText = String.Empty;

            AfaAccessFibuBuchung fibuBuchungQuell = null;
            AfaAccessFibuBuchung fibuBuchungZiel = null;
            BuchenExtern bookIntern = null;

            List<AfaAfaBuchErfassung> erfassungenHb;

            foreach (AfaBuchung buchungHb in wgToMove.BuchungenHb) {

                if (buchungHb.AfaBuchungsart == AfaWgBuchungsart.AfaLaufend || buchungHb.AfaBuchungsart == AfaWgBuchungsart.MoveBilMogUeb) {
                    if (buchungHb.Buchungsherkunft == Buchungsarten.Vollbuchfuehrung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Anlagenbuchhaltung;
                    } else if (buchungHb.Buchungsherkunft == Buchungsarten.Bilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Bilanzbuchung;
                    } else if (buchungHb.Buchungsherkunft == Buchungsarten.Sonderbilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Sonderbilanzbuchung;
                    }

                    zrVergleich = buchungHb.ZeitraumNummer;

                    if (vbUbHerkunftVergleich != strVbUbHerkunft || zeitraumVergleich != zrVergleich) {
                        if (!(bookIntern is null)) {
                            bookIntern.Dispose();
                        }
                        bookIntern = new BuchenExtern(this.Laufwerk, (UInt32)afaMandant.Nummer, (Int16)strVbUbHerkunft, zrVergleich);
                        vbUbHerkunftVergleich = strVbUbHerkunft;
                        zeitraumVergleich = zrVergleich;
                    }
                    fibuBuchungQuell = AccessDataManager.GetAfaFibuBuchung(con, afaMandant.AfaAccessMandant, (ulong)buchungHb.Erfassungsnummer, (uint)buchungHb.ZeitraumNummer, strVbUbHerkunft);
                    if (fibuBuchungQuell != null) {
                        // The extra records, widened by SetAbhaengigkeitenHb, are rebooked onto
                        // the target account with origin code 90, and each one is counted.
                        erfassungenHb = new List<AfaAfaBuchErfassung>();
                        erfassungenHb.AddRange(erfMgr.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(new long[] { buchungHb.Id }, false));
                        SetAbhaengigkeitenHb(wgToMove, erfassungenHb, erfMgr);
                        foreach (AfaAfaBuchErfassung erfBuchungHb in erfassungenHb) {
                            fibuBuchungZiel = AccessDataManager.GetAfaFibuBuchung(con, afaMandant.AfaAccessMandant, (ulong)erfBuchungHb.Erfassungsnummer, (uint)buchungHb.ZeitraumNummer, strVbUbHerkunft);
                            if (fibuBuchungZiel != null) {
                                bookingText = "betrag=" + fibuBuchungZiel.Betrag.ToString("0.00") + " sh='" + fibuBuchungZiel.KzSollHaben + "'" + " sts=" + fibuBuchungZiel.Steuerschluessel + "  konto=" + zielKonto.Kontonummer + " gegenkonto=" + fibuBuchungZiel.GegenKontoNummer + " datum=" + fibuBuchungZiel.Datum.ToShortDateString() + " text='" + fibuBuchungZiel.ErfText + "' KeinSteuerbilanzWert=1 ";
                                bookIntern.Buchen(bookingText, (Int16)90, ref fehler, (Int32)fibuBuchungZiel.Erfassungsnummer);
                                buchungenGeaendertZahler++;
                            }
                        }

                        decimal strAbgangswert = 0;
                        decimal betrag = default;

                        strAbgangswert = buchungHb.AfaLaufend;
                        betrag = 0 - strAbgangswert;
                        if (strAbgangswert > 0) {
                            if (afaMandant.AfaAccessMandant.HasKostenstellen) {
                                bookingText = "betrag=" + betrag.ToString("0.00") + " sh='" + fibuBuchungQuell.KzSollHaben + "'" + " sts=99" + " konto=" + quellKonto.Kontonummer + " gegenkonto=" + fibuBuchungQuell.GegenKontoNummer + " solmerex=" + fibuBuchungQuell.KostenstellenNummer + " ktr=" + fibuBuchungQuell.KostentraegerNummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " text='" + "Storno: Kontowechsel " + wgToMove.Bezeichnung + " AfA " + buchungHb.Buchungsdatum.ToString("dd.MM.yyyy") + "'" + " KeinSteuerbilanzWert=" + (afaMandant.AktuellerAfaZeitraum.IsBilmog ? "1" : "0") + " ";
                            } else {
                                bookingText = "betrag=" + betrag.ToString("0.00") + " sh='" + fibuBuchungQuell.KzSollHaben + "'" + " sts=99" + " konto=" + quellKonto.Kontonummer + " gegenkonto=" + fibuBuchungQuell.GegenKontoNummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " text='" + "Storno: Kontowechsel " + wgToMove.Bezeichnung + " AfA " + buchungHb.Buchungsdatum.ToString("dd.MM.yyyy") + "'" + " KeinSteuerbilanzWert=" + (afaMandant.AktuellerAfaZeitraum.IsBilmog ? "1" : "0") + " ";
                            }

                            bookIntern.Buchen(bookingText, (Int16)90, ref fehler);
                            // For an asset without a parent, the amount is posted on the target
                            // account as on the tax side. For a pool child the booking is deleted
                            // instead, and continue skips both the counter and the UpdateExisting
                            // at the end of the loop, so neither runs for the deleted booking.
                            if (!wgToMove.HasParent) {
                                if (afaMandant.AfaAccessMandant.HasKostenstellen) {
                                    bookingText = "betrag=" + strAbgangswert.ToString("0.00") + " sh=H" + " sts=99" + " konto=" + zielKonto.Kontonummer + " gegenkonto=" + fibuBuchungQuell.GegenKontoNummer + " solmerex=" + fibuBuchungQuell.KostenstellenNummer + " ktr=" + fibuBuchungQuell.KostentraegerNummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " text='" + "Kontowechsel AfA " + fibuBuchungQuell.Datum.ToString("dd.MM.yyyy") + "' KeinSteuerbilanzWert=1 ";
                                } else {
                                    bookingText = "betrag=" + strAbgangswert.ToString("0.00") + " sh=H" + " sts=99" + " konto=" + zielKonto.Kontonummer + " gegenkonto=" + fibuBuchungQuell.GegenKontoNummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " text='" + "Kontowechsel AfA " + fibuBuchungQuell.Datum.ToString("dd.MM.yyyy") + "' KeinSteuerbilanzWert=1 ";
                                }
                                bookIntern.Buchen(bookingText, (Int16)90, ref fehler);
                            } else {
                                buchHbMgr.RemoveExisting(buchungHb);
                                continue;
                            }
                            buchungenGeaendertZahler++;
                        }
                    }
                } else if (buchungHb.AfaBuchungsart == AfaWgBuchungsart.Zugang || buchungHb.AfaBuchungsart == AfaWgBuchungsart.IabZugang || buchungHb.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung) {

                    if (buchungHb.Buchungsherkunft == Buchungsarten.Vollbuchfuehrung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Anlagenbuchhaltung;
                    } else if (buchungHb.Buchungsherkunft == Buchungsarten.Bilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Bilanzbuchung;
                    } else if (buchungHb.Buchungsherkunft == Buchungsarten.Sonderbilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Sonderbilanzbuchung;
                    }
                    fibuBuchungQuell = AccessDataManager.GetAfaFibuBuchung(con, afaMandant.AfaAccessMandant, (ulong)buchungHb.Erfassungsnummer, (uint)buchungHb.ZeitraumNummer, strVbUbHerkunft);
                    // As on the tax side, the method returns early when an acquisition-type
                    // booking has no source entry.
                    if (fibuBuchungQuell == null) {
                        if (!(bookIntern is null)) {
                            bookIntern.Dispose();
                        }
                        return;
                    }
                    buchungHb.AnzahlKorrektur = fibuBuchungQuell.AnzahlKorrekturen;
                } else if (buchungHb.AfaBuchungsart == AfaWgBuchungsart.Abschreibungsaktualisierung
                    || buchungHb.AfaBuchungsart == AfaWgBuchungsart.Umbuchung
                    || buchungHb.AfaBuchungsart == AfaWgBuchungsart.Abgang
                    || buchungHb.AfaBuchungsart == AfaWgBuchungsart.Teilabgang
                    || buchungHb.AfaBuchungsart == AfaWgBuchungsart.Kfz
                    || buchungHb.AfaBuchungsart == AfaWgBuchungsart.AusserPlanAfA
                    || buchungHb.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung
                    || buchungHb.AfaBuchungsart == AfaWgBuchungsart.NG
                    || buchungHb.AfaBuchungsart == AfaWgBuchungsart.NeGAenderung
                    ) {

                    if (buchungHb.Buchungsherkunft == Buchungsarten.Vollbuchfuehrung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Anlagenbuchhaltung;
                    } else if (buchungHb.Buchungsherkunft == Buchungsarten.Bilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Bilanzbuchung;
                    } else if (buchungHb.Buchungsherkunft == Buchungsarten.Sonderbilanzbuchung) {
                        strVbUbHerkunft = (Int32)Buchungsherkunft.Sonderbilanzbuchung;
                    }

                    zrVergleich = buchungHb.ZeitraumNummer;
                    if (vbUbHerkunftVergleich != strVbUbHerkunft || zeitraumVergleich != zrVergleich) {
                        if (!(bookIntern is null)) {
                            bookIntern.Dispose();
                        }
                        bookIntern = new BuchenExtern(this.Laufwerk, afaMandant.AfaAccessMandant.MandNummer, (Int16)strVbUbHerkunft, zrVergleich);
                        vbUbHerkunftVergleich = strVbUbHerkunft;
                        zeitraumVergleich = zrVergleich;
                    }
                    fibuBuchungQuell = AccessDataManager.GetAfaFibuBuchung(con, afaMandant.AfaAccessMandant, (ulong)buchungHb.Erfassungsnummer, (uint)buchungHb.ZeitraumNummer, strVbUbHerkunft);
                    if (fibuBuchungQuell != null) {
                        // The account check and the rebooking with origin code 0 are the same as
                        // on the tax side.
                        if (CheckKontoArt(fibuBuchungQuell)) {
                            erfassungenHb = new List<AfaAfaBuchErfassung>();
                            erfassungenHb.AddRange(erfMgr.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(new long[] { buchungHb.Id }, false));

                            foreach (AfaAfaBuchErfassung erfBuchungHb in erfassungenHb) {
                                fibuBuchungZiel = AccessDataManager.GetAfaFibuBuchung(con, afaMandant.AfaAccessMandant, (ulong)erfBuchungHb.Erfassungsnummer, (uint)buchungHb.ZeitraumNummer, strVbUbHerkunft);
                                if (fibuBuchungZiel != null) {
                                    bookingText = "betrag=" + fibuBuchungZiel.Betrag.ToString("0.00") + " sh='" + fibuBuchungZiel.KzSollHaben + "'" + "  sts=" + fibuBuchungZiel.Steuerschluessel + " konto=" + zielKonto.Kontonummer + " gegenkonto=" + fibuBuchungZiel.GegenKontoNummer + " datum=" + fibuBuchungZiel.Datum.ToShortDateString() + " wgnummer=" + wgToMove.Nummer + " text='" + fibuBuchungZiel.ErfText + "' KeinSteuerbilanzWert=1 ";
                                    bookIntern.Buchen(bookingText, (Int16)0, ref fehler, (Int32)fibuBuchungZiel.Erfassungsnummer);
                                    buchungenGeaendertZahler++;
                                }
                            }
                            if (fibuBuchungQuell.AnlageKontoImGegenkonto) {
                                //Anlagekonto im Gegenkonto:
                                bookingText = "betrag=" + fibuBuchungQuell.Betrag.ToString("0.00") + " sh='" + fibuBuchungQuell.KzSollHaben + "'" + " sts=" + fibuBuchungQuell.Steuerschluessel + " konto=" + fibuBuchungQuell.KontoNummer + " gegenkonto=" + zielKonto.Kontonummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " wgnummer=" + wgToMove.Nummer + " text='" + fibuBuchungQuell.ErfText + "' ";
                            } else {
                                bookingText = "betrag=" + fibuBuchungQuell.Betrag.ToString("0.00") + " sh='" + fibuBuchungQuell.KzSollHaben + "'" + " sts=" + fibuBuchungQuell.Steuerschluessel + " konto=" + zielKonto.Kontonummer + " gegenkonto=" + fibuBuchungQuell.GegenKontoNummer + " datum=" + fibuBuchungQuell.Datum.ToShortDateString() + " wgnummer=" + wgToMove.Nummer + " text='" + fibuBuchungQuell.ErfText + "' ";
                            }

                            bookIntern.Buchen(bookingText, (Int16)0, ref fehler, (Int32)fibuBuchungQuell.Erfassungsnummer);
                            buchungHb.AnzahlKorrektur = fibuBuchungQuell.AnzahlKorrekturen;
                            buchungenGeaendertZahler++;
                        }
                    }
                }

                // Saved at the end of each iteration, except for bookings deleted above.
                buchHbMgr.UpdateExisting(buchungHb);

            }
            if (!(bookIntern is null)) {
                bookIntern.Dispose();
            }
        }
        /// <summary>
        /// Pruefung ob fibubuchung - sachkontoart afasalden oder afasalden gegenkonto beinhaltet
        /// </summary>
        /// <param name="accessBuchung">accessbuchung</param>
        /// <returns><b>true</b> wenn Konto oder Gegenkonto passend ist, sonst <b>false</b></returns>
        private Boolean CheckKontoArt(AfaAccessFibuBuchung accessBuchung) {
            // Fibu Buchung Sachkontoart ist afa salden oder gegenkonto

            if (accessBuchung.BilanzBuchung != null) {
                // pruefung auf gegen/kontoauzug
                if ((accessBuchung.Konto != null && accessBuchung.Konto.PgSachkonto != null && (accessBuchung.Konto.PgSachkonto.Funktion == Kontenfunktionen.AfaSalden || accessBuchung.Konto.PgSachkonto.Funktion == Kontenfunktionen.Afa))
                || (accessBuchung.Gegenkonto != null && accessBuchung.Gegenkonto.PgSachkonto != null && (accessBuchung.Gegenkonto.PgSachkonto.Funktion == Kontenfunktionen.AfaSalden || accessBuchung.Gegenkonto.PgSachkonto.Funktion == Kontenfunktionen.Afa))) {
                    // Reached when the entry has a balance booking and its account or counter
                    // account is a PgSachkonto whose function is AfaSalden or Afa.
                    return true;
                }
            } else {
                // pruefung auf gegen/kontoauzug
                if ((accessBuchung.Konto != null && accessBuchung.Konto.Sachkonto != null && (accessBuchung.Konto.Sachkonto.KontoArt.Enum == KontoArtEnum.AfaSalden || accessBuchung.Konto.Sachkonto.KontoArt.Enum == KontoArtEnum.Poolankauf))
                || (accessBuchung.Gegenkonto != null && accessBuchung.Gegenkonto.Sachkonto != null && (accessBuchung.Gegenkonto.Sachkonto.KontoArt.Enum == KontoArtEnum.AfaSalden || accessBuchung.Gegenkonto.Sachkonto.KontoArt.Enum == KontoArtEnum.Poolankauf))) {
                    // Reached for entries without a balance booking when the account or counter
                    // account is a Sachkonto of kind AfaSalden or Poolankauf. Each side is checked
                    // for null before its kind is read.
                    return true;
                }
            }
            // Neither side qualifies, or the account objects needed for the test are null.
            return false;
        }

        /// <summary>
        /// Wird eine Abgangsbuchung auf ein anderes WG verschoben, muss sowohl zur Jahresendbuchung als auch zur 
        /// Umbuchung zusätzlich die Teilabgangsbuchung gesucht werden und verschoben werden
        /// </summary>
        /// <param name="wg">das Wirtschaftsgut</param>
        /// <param name="buchungsErfassungenHb">Erfassungen (werden ergänzt)</param>
        /// <param name="buchErfMgr">AfaAfaBuchErfassungManager</param>
        private void SetAbhaengigkeitenHb(AfaWirtschaftsgut wg, List<AfaAfaBuchErfassung> buchungsErfassungenHb, AfaAfaBuchErfassungManager buchErfMgr) {
            // Stays null until the first related booking is found, so records are only loaded once
            // some id exists.
            List<long> buchungHbIds = null;
            var buchungMan = this.Pool.GetManager<AfaAfaBuchungManager>();
            // New records go into a separate list and are appended after the loop, because adding
            // to buchungsErfassungenHb while it is being iterated would make the foreach throw.
            List<AfaAfaBuchErfassung> buchungsErfassungenHbAdd = new List<AfaAfaBuchErfassung>();


            foreach (AfaAfaBuchErfassung erfBuchungHb in buchungsErfassungenHb) {
                // For each record, the asset's bookings with the same origin, period and capture
                // number are loaded. Their ids are gathered across all records without repeats,
                // and the records for the gathered ids are then loaded.
                foreach (AfaBuchung buchung in new List<AfaBuchung>(buchungMan.LoadBuchungen<AfaBuchung>(wg, erfBuchungHb.Buchungsherkunft, erfBuchungHb.Zeitraumnummer, (Int32)erfBuchungHb.Erfassungsnummer))) {
                    if (buchungHbIds == null) {
                        buchungHbIds = new List<Int64>();
                    }
                    if (!buchungHbIds.Contains(buchung.Id)) {
                        buchungHbIds.Add(buchung.Id);
                    }
                }
                if (buchungHbIds != null) {
                    if (buchungHbIds.Count > 0) {
                        buchungsErfassungenHbAdd.AddRange(buchErfMgr.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(buchungHbIds, false));
                    }
                }
            }
            buchungsErfassungenHb.AddRange(buchungsErfassungenHbAdd);
        }

        /// <summary>
        /// Wird eine Abgangsbuchung auf ein anderes WG verschoben, muss sowohl zur Jahresendbuchung als auch zur 
        /// Umbuchung zusätzlich die Teilabgangsbuchung gesucht werden und verschoben werden
        /// </summary>
        /// <param name="wg">das Wirtschaftsgut</param>
        /// <param name="buchungsErfassungenHb">Erfassungen (werden ergänzt)</param>
        /// <param name="buchErfMgr">AfaAfaBuchEStgErfassungManager</param>
        private void SetAbhaengigkeitenSb(AfaWirtschaftsgut wg, List<AfaAfaBuchEStgErfassung> buchungsErfassungenHb, AfaAfaBuchEStgErfassungManager buchErfMgr) {
            // Tax-side copy of SetAbhaengigkeitenHb. The variable names say Hb, but the types are
            // the EStG records and bookings.
            List<long> buchungHbIds = null;
            var buchungEstgMan = this.Pool.GetManager<AfaAfaBuchungEstManager>();
            List<AfaAfaBuchEStgErfassung> buchungsErfassungenHbAdd = new List<AfaAfaBuchEStgErfassung>();


            foreach (AfaAfaBuchEStgErfassung erfBuchungHb in buchungsErfassungenHb) {
                foreach (AfaBuchungEStG buchung in new List<AfaBuchungEStG>(buchungEstgMan.LoadBuchungen<AfaBuchungEStG>(wg, erfBuchungHb.Buchungsherkunft, erfBuchungHb.Zeitraumnummer, (Int32)erfBuchungHb.Erfassungsnummer))) {
                    if (buchungHbIds == null) {
                        buchungHbIds = new List<Int64>();
                    }
                    if (!buchungHbIds.Contains(buchung.Id)) {
                        buchungHbIds.Add(buchung.Id);
                    }
                }
                if (buchungHbIds != null) {
                    if (buchungHbIds.Count > 0) {
                        buchungsErfassungenHbAdd.AddRange(buchErfMgr.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(buchungHbIds, false));
                    }
                }
            }
            buchungsErfassungenHb.AddRange(buchungsErfassungenHbAdd);
        }

        /// <summary>
        /// lädt die Kindwirtschaftsgüter des übergebenen Wirtschaftsguts
        /// </summary>
        /// <param name="wg">das zu ladende Wirtschaftsgut</param>
        /// <param name="includeDeleted">true wenn auch die gelöschten anzuzeigen sind sonst false</param>
        /// <param name="cancellationToken">Abbruchtoken</param>
        private void LoadChildWirtschaftsgueter(AfaWirtschaftsgut wg, bool includeDeleted, System.Threading.CancellationToken cancellationToken = default) {
            try {
                // Children are found by ParentWgId. Only the row fields are read, so after this
                // call the children carry no bookings or kinds.
                String strQuery = "SELECT " + WirtschaftsgutManager.StandardFieldList + " FROM " + StandardFromList + " WHERE ParentWgId = " + wg.Id.ToString();
                // With includeDeleted false, deleted children are excluded.
                if (!includeDeleted) {
                    strQuery += " AND wirtschaftsgut.geloescht = false";
                }

                AfaWirtschaftsgut tmpWg = null;
                using (var cmd = this.CreateCommand(strQuery, cancellationToken))
                using (var rdr = cmd.ExecuteReader()) {
                    while (rdr.Read()) {
                        tmpWg = new AfaWirtschaftsgut();
                        tmpWg.BeginInit();
                        WirtschaftsgutManager.LoadFromReader(rdr, tmpWg, 0);
                        tmpWg.EndInit();
                        // Each child is wrapped in a StichtagZuordnung, gets the parent's client
                        // when one is set, and is marked unchanged.
                        IStichtagZuordnung stz = new StichtagZuordnung<AfaWirtschaftsgut>();

                        stz.Eigenschaft = tmpWg;
                        if (wg.StammMandant != null) {
                            ((AfaWirtschaftsgut)stz.Eigenschaft).StammMandant = wg.StammMandant;
                        }
                        stz.Changed = false;
                        wg.AddAfaChildWg((StichtagZuordnung<AfaWirtschaftsgut>)stz);
                        // The parent's change flag is cleared after every add, so attaching the
                        // loaded children does not leave it marked as changed.
                        wg.Changed = false;
                    }
                }
            } catch when (cancellationToken.IsCancellationRequested) {
                // Cancellation is mapped to OperationCanceledException in the same way as in
                // LoadWirtschaftsgut.
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// WirtschaftsgutBuchung verschieben
        /// </summary>
        /// <param name="fibuBuchung">AfaAccessFibuBuchung</param>
        /// <param name="zielKonto">das ZielAfaWgKonto</param>
        /// <param name="afaMandant">Afa-Mandant</param>
        /// <param name="zielWirtschaftsgut">das ZielAfaWirtschaftsgut</param>
        /// <param name="buchungenGeaendertZahler">int</param>
        public void MoveWirtschaftsgutBuchung(AfaAccessFibuBuchung fibuBuchung, AfaWgKonto zielKonto, AfaMandant afaMandant, AfaWirtschaftsgut zielWirtschaftsgut, ref int buchungenGeaendertZahler) {

            // The ledger booking is first processed for the asset it belongs to. Its deleted and
            // correction flags are then cleared, and it is booked again for the target asset.
            // Neither call is given positions.
            AfaCalculator.BuchenAbschreibung(this.Pool, afaMandant, null, fibuBuchung.Wirtschaftsgut, fibuBuchung);
            fibuBuchung.InFibuGeloescht = false;
            fibuBuchung.IsKorrektur = false;
            AfaCalculator.BuchenAbschreibung(this.Pool, afaMandant, null, zielWirtschaftsgut, fibuBuchung);
            // The counter is set to 1 instead of being increased, so any earlier count in the
            // caller's variable is overwritten.
            buchungenGeaendertZahler = 1;
        }



        /// <summary>
        /// lädt die WG Anschrift des Gebäudes von der Datenbank
        /// </summary>
        /// <param name="wg"> <see cref="AfaWirtschaftsgut"/> object</param>
        /// <param name="includeDeleted">true wenn auch gelöschte Anschriften zu laden sind</param>
        private void LoadGebaeudeDatenAnschrift(AfaWirtschaftsgut wg, bool includeDeleted) {
            // Filters on strassenanschrift.id, while the deleted test uses anschrift.geloescht;
            // both columns come from StrassenAnschriftManager's from list.
            String strQuery = "SELECT " + StrassenAnschriftManager.StandardFieldList + " FROM " + StrassenAnschriftManager.StandardFromList + " WHERE strassenanschrift.id = " + wg.GebDaten.AnschriftId.ToString();
            if (!includeDeleted) {
                strQuery += " AND anschrift.geloescht = false";
            }

            StrassenAnschrift anschr = new StrassenAnschrift();
            using (IDataReader rdr = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.SingleRow, strQuery)) {
                while (rdr.Read()) {
                    anschr.BeginInit();
                    StrassenAnschriftManager.LoadFromReader(rdr, anschr, 0);
                    anschr.EndInit();
                }
            }
            // An address object is assigned even when no row was read, so GebDaten.Anschrift is
            // not null afterwards.
            wg.GebDaten.Anschrift = anschr;
        }

        /// <summary>
        /// lädt die WG Anschrift vom Grundstuck
        /// </summary>
        /// <param name="wg"> <see cref="AfaWirtschaftsgut"/> object</param>
        /// <param name="includeDeleted">true wenn auch gelöschte Anschriften zu laden sind</param>
        public void LoadGrundstuecksDatenAnschrift(AfaWirtschaftsgut wg, bool includeDeleted) {
            // Looks for a street address first; unlike the building variant, it filters on
            // anschrift.id.
            String strQuery = "SELECT " + StrassenAnschriftManager.StandardFieldList + " FROM " + StrassenAnschriftManager.StandardFromList + " WHERE anschrift.id = " + wg.GrStueckDaten.AnschriftId.ToString();
            if (!includeDeleted) {
                strQuery += " AND anschrift.geloescht = false";
            }

            StrassenAnschrift anschr = new StrassenAnschrift();
            using (IDataReader rdr = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.SingleRow, strQuery)) {
                while (rdr.Read()) {
                    anschr.BeginInit();
                    StrassenAnschriftManager.LoadFromReader(rdr, anschr, 0);
                    anschr.EndInit();
                }
            }

            // An Id of 0 after the first query is taken to mean that no street address was read.
            // The same id is then tried as a postbox address, and that object is assigned even if
            // it also stays empty.
            if (anschr.Id == 0) {
                strQuery = "SELECT " + PostfachAnschriftManager.StandardFieldList + " FROM " + PostfachAnschriftManager.StandardFromList + " WHERE anschrift.id = " + wg.GrStueckDaten.AnschriftId.ToString();
                if (!includeDeleted) {
                    strQuery += " AND anschrift.geloescht = false";
                }

                PostfachAnschrift anschrPf = new PostfachAnschrift();
                using (IDataReader rdr = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.SingleRow, strQuery)) {
                    while (rdr.Read()) {
                        anschrPf.BeginInit();
                        PostfachAnschriftManager.LoadFromReader(rdr, anschrPf, 0);
                        anschrPf.EndInit();
                    }
                }
                wg.GrStueckDaten.Anschrift = anschrPf;
            } else {
                wg.GrStueckDaten.Anschrift = anschr;
            }
        }

        /// <summary>
        /// lädt die Änderungshistorie eines Wirtschaftsgutes
        /// </summary>
        /// <param name="parent">das Wirtschaftsgut dessen Historie geladen werden soll</param>
        /// <param name="mandant">Mandant</param>
        /// <returns> <see cref="AfaWirtschaftsgutHistory"/> object</returns>
        private AfaWirtschaftsgutHistory LoadHistory(AfaWirtschaftsgutVersion parent, AfaMandant mandant) {
            if (parent == null) {
                throw new ArgumentNullException("parent");
            }

            // The user list and the law collection are loaded once, up front. They resolve user
            // ids to display names and kind ids to kind objects for every version and booking
            // below.
            var wgGebDatenMan = this.GetManager<AfaGebDatenManager>();
            var wgGrStueckDatenMan = this.GetManager<AfaGrStueckDatenManager>();
            var wgKfzDatenMan = this.GetManager<AfaKfzDatenManager>();
            var afaUserMan = this.GetManager<ASPUserBaseManager>();
            var userCol = afaUserMan.LoadAllUsers();

            var afaGesetzMan = this.GetManager<AfaGesetzeManager>();
            var gesetzCollection = afaGesetzMan.LoadGesetze();
            parent.ErstelltVonSbname = GetSbName(Pool.Sachbearbeiter, userCol, parent.ErstelltVon);

            // Versions are read oldest first, ordered by id, together with who changed each one
            // and when.
            String strQuery = "SELECT "
                                + WirtschaftsgutManager.StandardHistoryFieldList
                                + " ,geaendertvon, geaendertam"
                                + " FROM " + WirtschaftsgutManager.StandardHistoryFromList
                                + " WHERE wirtschaftsgutid = " + parent.Id.ToString()
                                + " ORDER BY id";

            List<AfaWirtschaftsgutVersion> tmpList = new List<AfaWirtschaftsgutVersion>();
            AfaWirtschaftsgutVersion wg = null;

            using (IDataReader rdr = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.Default, strQuery)) {
                while (rdr.Read()) {
                    wg = new AfaWirtschaftsgutVersion();
                    wg.BeginInit();

                    WirtschaftsgutManager.LoadFromHistoryReader(rdr, wg, 0);

                    wg.GeaendertAm = VallaliaSQLValues.GetDateTime(rdr, "geaendertam");
                    wg.GeaendertVon = VallaliaSQLValues.GetString(rdr, "geaendertvon");

                    wg.EndInit();

                    tmpList.Add(wg);
                }
            }

            // Display names and kinds are resolved in a second pass, after the reader has been
            // closed.
            foreach (AfaWirtschaftsgutVersion history in tmpList) {
                history.GeaendertVonSbName = GetSbName(Pool.Sachbearbeiter, userCol, history.GeaendertVon);
                history.AfaArt = (AfaArt)gesetzCollection.FindAfaArtPerId(history.AfaArtId);
                history.AfaArtHGB = (AfaArt)gesetzCollection.FindAfaArtPerId(history.AfaArtHGBId);
            }

            //Buchungen laden
            var afaBuchungMan = this.GetManager<AfaAfaBuchungManager>();
            var afaBuchungEstMan = this.GetManager<AfaAfaBuchungEstManager>();
            AfaBuchungHbCollection hbBuch = new AfaBuchungHbCollection(mandant);
            AfaBuchungSbCollection sbBuch = new AfaBuchungSbCollection(mandant);
            // Bookings are loaded including deleted ones (true) into new collections for the
            // client, and are set on the parent version.
            hbBuch.AddRange(afaBuchungMan.LoadBuchungen<AfaBuchung>(new long[] { parent.Id }, true), true);
            sbBuch.AddRange(afaBuchungEstMan.LoadBuchungen<AfaBuchungEStG>(new long[] { parent.Id }, true), true);
            parent.RefreshAfaBuchungenHb(hbBuch);
            parent.RefreshAfaBuchungenSb(sbBuch);

            //Abweichungen zum Bestandsverzeichnis berechnen
            var abwCol = new AfaAbschreibungsZeileCollection();
            var abwColEStg = new AfaAbschreibungsZeileEStGCollection();
            // One row object is built per booking on each side, carrying the client and the
            // display names of creator and editor. These rows feed the comparison shown in the
            // history.
            foreach (AfaBuchung buchung in hbBuch) {
                AfaAbschreibungsZeile abwZeile = new AfaAbschreibungsZeile(buchung, parent);
                abwZeile.Wirtschaftsgut.StammMandant = mandant;
                abwZeile.ErstelltVonSbname = AfaWirtschaftsgutManager.GetSbName(Pool.Sachbearbeiter, userCol, buchung.ErstelltVon);
                abwZeile.GeaendertVonSbName = AfaWirtschaftsgutManager.GetSbName(Pool.Sachbearbeiter, userCol, buchung.GeaendertVon);
                abwCol.Add(abwZeile);
            }
            foreach (AfaBuchungEStG buchung in sbBuch) {
                AfaAbschreibungsZeileEStG abwZeile = new AfaAbschreibungsZeileEStG(buchung, parent);
                abwZeile.Wirtschaftsgut.StammMandant = mandant;
                abwZeile.ErstelltVonSbname = AfaWirtschaftsgutManager.GetSbName(Pool.Sachbearbeiter, userCol, buchung.ErstelltVon);
                abwZeile.GeaendertVonSbName = AfaWirtschaftsgutManager.GetSbName(Pool.Sachbearbeiter, userCol, buchung.GeaendertVon);
                abwColEStg.Add(abwZeile);
            }

            AfaWirtschaftsgutHistory hist = new AfaWirtschaftsgutHistory(parent, tmpList, gesetzCollection, abwCol, abwColEStg);
            // GenerateVerlauf builds the timeline from the versions and rows before the history is
            // returned.
            hist.GenerateVerlauf();
            return hist;
        }

        /// <summary>
        /// Lädt die Änderungshistorie eines Wirtschaftsgutes
        /// </summary>
        /// <param name="wgId">die Id des speziellen Wirtschaftsgut</param>
        /// <param name="mandant">Mandant</param>
        /// <returns> <see cref="AfaWirtschaftsgutHistory"/> object</returns>
        public AfaWirtschaftsgutHistory LoadHistory(long wgId, AfaMandant mandant) {
            // When LoadFull gives null, null is returned without loading a history.
            AfaWirtschaftsgutVersion parent = this.LoadFull<AfaWirtschaftsgutVersion>(wgId);
            if (parent != null) {
                return LoadHistory(parent, mandant);
            } else {
                return null;
            }
        }

        /// <summary>
        /// gibt den Name des Benutzers oder Sb zur ID zurück
        /// </summary>
        /// <param name="sbcol">Sachbearbeiter</param>
        /// <param name="aspUser">ASP-Benutzer</param>
        /// <param name="userId">Benutzer-Id</param>
        /// <returns>Anzeigename des Benutzers</returns>
        static String GetSbName(SachbearbeiterCollection sbcol, ASPUserCollection aspUser, String userId) {
            // A null or empty id gives an empty string.
            if (string.IsNullOrEmpty(userId)) {
                return String.Empty;
            }
            // Clerks are checked first, so a clerk whose user id starts with asp is shown by clerk
            // name. The preference is full name, then number plus initials, then the number alone.
            var sb = ((SachbearbeiterCollection)sbcol).FindFromUserId(userId);
            if (sb != null) {
                if (!String.IsNullOrEmpty(sb.NameVorname)) {
                    return sb.NameVorname;
                } else if (!String.IsNullOrEmpty(sb.Initialen)) {
                    return sb.SBNummer.ToString() + " " + sb.Initialen;
                } else {
                    return sb.SBNummer.ToString();
                }
            }
            // Ids of the form asp followed by a number are looked up among the ASP users. Example:
            // asp42 gives the substring 42, which is parsed and used as the index. aspx fails to
            // parse and falls through to the unknown-user text, and asp alone is too short to
            // enter this branch.
            if (userId.StartsWith("asp") && userId.Length > 3) {
                var aspSubId = userId.Substring(3);
                long aspSubIdN;
                if (long.TryParse(aspSubId, out aspSubIdN)) {
                    var aspUserObj = aspUser[aspSubIdN];
                    if (aspUserObj == null) {
                        return "Unbekannter ASP-Benutzer '" + userId + "'";
                    }
                    return aspUserObj.Anzeigename;
                }
            }
            // Two fixed ids map to fixed labels; anything else is reported as an unknown user,
            // with the id in quotes.
            if (userId == "hmdalternate") {
                return "<Administrator>";
            }
            if (userId == "hmdroot") {
                return "<Superuser>";
            }
            return "Unbekannter Benutzer '" + userId + "'";
        }

        /// <summary>
        /// prüft ob es das Zielwirtschaftsgut noch gibt (aus dem kumulierte Werte übernommen wurden) 
        /// </summary>
        /// <param name="quellwirtschaftsgutId">die Id des Quellwirtschaftsguts</param>
        /// <returns><b>true</b> wenn Wirtschaftsgut existiert sonst <b>false</b></returns>
        public bool ExistingZielWirtschaftsgut(long quellwirtschaftsgutId) {
            // Counts the non-deleted assets whose transfer source is the given id; any count above
            // zero gives true.
            var strSql = "SELECT Count(*) FROM " + WirtschaftsgutManager.StandardFromList + " WHERE UebergabeQuellWirtschaftsgutId = @id AND wirtschaftsgut.geloescht = false";
            return VallaliaDataConnector.ExecuteScalarInt(this.Connection, strSql, quellwirtschaftsgutId) > 0;
        }

        /// <summary>
        /// prüft ob es die Zielwirtschaftsgüter noch gibt (aus dem kumulierte Werte übernommen wurden) 
        /// </summary>
        /// <param name="quellwirtschaftsgutIds">die WirtschaftsgutIds welche geprüft werden sollen</param>
        /// <returns>IDs der Wirtschaftsgüter welche existieren</returns>
        public List<long> ExistingZielWirtschaftsgueter(List<long> quellwirtschaftsgutIds) {
            // Returns the ids of the non-deleted target assets that name one of the given ids as
            // their source, each id once because of GROUP BY. These are the target ids, not the
            // source ids passed in. The input list is joined into the statement text by
            // VallaliaDbUtils.JoinCollection.
            var strSql = "SELECT Id FROM " + WirtschaftsgutManager.StandardFromList + " WHERE UebergabeQuellWirtschaftsgutId in (" + VallaliaDbUtils.JoinCollection(quellwirtschaftsgutIds) + ") AND wirtschaftsgut.geloescht = false GROUP BY Id HAVING COUNT(ID) > 0";
            var result = new List<long>();
            using (IDataReader rdr = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.Default, strSql)) {
                while (rdr.Read()) {
                    result.Add(VallaliaSQLValues.GetLong(rdr, 0));
                }
            }
            return result;
        }

        /// <summary>
        /// RepairVollabgangError
        /// </summary>
        /// <param name="wg">Wirtschaftsgut</param>
        public void RepairVollabgangError(AfaWirtschaftsgut wg) {
            AfaBuchung buchungHb = null;
            AfaBuchungEStG buchungSb = null;
            // CheckNeedVollabgangKorrektur decides whether a correction is needed and hands out
            // the bookings to correct; either one may be null.
            if (!wg.CheckNeedVollabgangKorrektur(out buchungHb, out buchungSb)) {
                return;
            }
            //Manager
            if (buchungSb != null) {
                // After a full disposal the book value is set to 0. The booking is only saved when
                // it then reports a change.
                buchungSb.BuchwertAktuell = 0;
                if (buchungSb.Changed) {
                    AfaAfaBuchungEstManager buchungEstMan = this.Pool.GetManager<AfaAfaBuchungEstManager>();
                    buchungEstMan.UpdateExisting(buchungSb);
                }
            }
            if (buchungHb != null) {
                buchungHb.BuchwertAktuell = 0;
                if (buchungHb.Changed) {
                    AfaAfaBuchungManager buchungMan = this.Pool.GetManager<AfaAfaBuchungManager>();
                    buchungMan.UpdateExisting(buchungHb);
                }
            }
        }

        /// <summary>
        /// RepairTeilabgangError
        /// </summary>
        /// <param name="wg">Wirtschaftsgut</param>
        public void RepairTeilabgangError(AfaWirtschaftsgut wg) {
            AfaBuchung buchungHb = null;
            AfaBuchungEStG buchungSb = null;
            Decimal erinnerungswert = default;
            if (!wg.CheckNeedTeilabgangKorrektur(out buchungHb, out buchungSb)) {
                return;
            }
            //Manager
            if (buchungSb != null) {
                // The remaining value is cost minus cumulative depreciation. When the asset's
                // Erinnerungswert is Erinnerung, the gap between that value and 1 is moved from
                // AfaKum into AfaAbgaengeWj, which always leaves AfaKum at AHK − 1. Example: AHK
                // 1000 and AfaKum 1000 give a remaining value of 0 and a gap of 1, so AfaKum
                // becomes 999 and AfaAbgaengeWj grows by 1; AfaKum 1002 gives a gap of 3 and also
                // ends at 999.
                erinnerungswert = buchungSb.AHK - buchungSb.AfaKum;
                if (wg.Erinnerungswert == AfaErinnerungswert.Erinnerung) {
                    erinnerungswert = 1 - erinnerungswert;
                    buchungSb.AfaKum = buchungSb.AfaKum - erinnerungswert;
                    buchungSb.AfaAbgaengeWj = buchungSb.AfaAbgaengeWj + erinnerungswert;
                    // Negative remaining months are clamped to 0.
                    if (buchungSb.MonateRestnutzung <= 0) {
                        buchungSb.MonateRestnutzung = 0;
                    }
                    if (buchungSb.Changed) {
                        AfaAfaBuchungEstManager buchungEstMan = this.Pool.GetManager<AfaAfaBuchungEstManager>();
                        buchungEstMan.UpdateExisting(buchungSb);
                    }
                }
            }
            if (buchungHb != null) {
                // The same correction is applied to the commercial-law booking, governed by
                // ErinnerungswertHGB.
                erinnerungswert = buchungHb.AHK - buchungHb.AfaKum;
                if (wg.ErinnerungswertHGB == AfaErinnerungswert.Erinnerung) {
                    erinnerungswert = 1 - erinnerungswert;
                    buchungHb.AfaKum = buchungHb.AfaKum - erinnerungswert;
                    buchungHb.AfaAbgaengeWj = buchungHb.AfaAbgaengeWj + erinnerungswert;
                    if (buchungHb.MonateRestnutzung <= 0) {
                        buchungHb.MonateRestnutzung = 0;
                    }
                    if (buchungHb.Changed) {
                        AfaAfaBuchungManager buchungMan = this.Pool.GetManager<AfaAfaBuchungManager>();
                        buchungMan.UpdateExisting(buchungHb);
                    }
                }
            }
        }

        /// <summary>
        /// Löscht die zu den übergebenen Buchungen gehörenden Fibu-Erfassungen bzw. Bilanzbuchungen der Vollbuchführung
        /// </summary>
        /// <param name="buchung">Buchung</param>
        /// <param name="buchungSb">BuchungSb</param>
        /// <param name="mandant">Mandant</param>
        /// <param name="progressChanged">Fortschrittsänderung(pro Buchung)</param>
        public void RemoveAbgangRBWBuchung(AfaBuchung buchung, AfaBuchungEStG buchungSb, AfaMandant mandant, ProgressChangedDelegate progressChanged) {
            // Wraps the callback so progress can be reported even when none was given.
            ProgressChangedDelegate progress = delegate (string statusText, int percentComplete) {
                if (progressChanged != null) {
                    progressChanged(statusText, percentComplete);
                }
            };

            // bookIntern, erweitert and zeiraumNr are shared by both sides and passed by ref to
            // CreateBuchenInstanz, so the state left by one record carries over to the next.
            BuchenExtern bookIntern = null;
            var erweitert = (Int16)0;
            var zeiraumNr = 0;
            if (buchung != null) {
                var afaErfBusHbMan = this.GetManager<AfaAfaBuchErfassungManager>();
                var zusatzBuchungenHb = new List<AfaAfaBuchErfassung>();
                zusatzBuchungenHb.AddRange(afaErfBusHbMan.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(new long[] { buchung.Id }, false));
                foreach (AfaAfaBuchErfassung erfBu in zusatzBuchungenHb) {
                    // Only Vollbuchfuehrung records are handled. A record linked to a balance
                    // booking has that balance booking removed while the record itself is kept.
                    // Otherwise the ledger entry is deleted by capture number and the record is
                    // removed.
                    if (erfBu.Buchungsherkunft == Buchungsarten.Vollbuchfuehrung) {
                        if (erfBu.BuchungBilanzBaseId > 0) {
                            var bbMan = this.Pool.GetManager<BuchungBilanzManager>();
                            var buchungBili = bbMan.LoadBuchungBilanz(erfBu.BuchungBilanzBaseId);
                            if (buchungBili != null) {
                                bbMan.RemoveBuchungBilanz(buchungBili);
                            }
                        } else {
                            BuchenInstanzCreator.CreateBuchenInstanz(Pool, ref erweitert, ref bookIntern, Buchungsarten.Vollbuchfuehrung, erfBu.Zeitraumnummer, ref zeiraumNr, mandant);
                            bookIntern.Loeschen((Int32)erfBu.Erfassungsnummer);
                            afaErfBusHbMan.RemoveExisting(erfBu);
                        }
                        // Progress is reported once per handled record, with an undefined
                        // percentage.
                        progress("Buchungen löschen...", (int)SpecialProgressStates.Undefined);
                    }
                }
            }

            // Tax records are handled the same way, continuing with the ledger instance state left
            // by the commercial-law side.
            if (buchungSb != null) {
                var afaErfBusSbMan = this.GetManager<AfaAfaBuchEStgErfassungManager>();
                var zusatzBuchungenSb = new List<AfaAfaBuchEStgErfassung>();
                zusatzBuchungenSb.AddRange(afaErfBusSbMan.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(new long[] { buchungSb.Id }, false));
                foreach (AfaAfaBuchEStgErfassung erfBu in zusatzBuchungenSb) {
                    if (erfBu.Buchungsherkunft == Buchungsarten.Vollbuchfuehrung) {
                        if (erfBu.BuchungBilanzBaseId > 0) {
                            var bbMan = this.Pool.GetManager<BuchungBilanzManager>();
                            var buchungBili = bbMan.LoadBuchungBilanz(erfBu.BuchungBilanzBaseId);
                            if (buchungBili != null) {
                                bbMan.RemoveBuchungBilanz(buchungBili);
                            }
                        } else {
                            BuchenInstanzCreator.CreateBuchenInstanz(Pool, ref erweitert, ref bookIntern, Buchungsarten.Vollbuchfuehrung, erfBu.Zeitraumnummer, ref zeiraumNr, mandant);
                            bookIntern.Loeschen((Int32)erfBu.Erfassungsnummer);
                            afaErfBusSbMan.RemoveExisting(erfBu);
                        }
                        progress("Buchungen löschen...", (int)SpecialProgressStates.Undefined);
                    }
                }
            }
        }
        #endregion
    }
}
