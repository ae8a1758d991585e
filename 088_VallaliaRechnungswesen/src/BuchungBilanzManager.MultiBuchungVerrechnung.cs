/*
 * Loads related data onto balance bookings and links them to one another. Verrechnung
 * multi-bookings are attached to both their main and sub booking, with an optional Mandant and
 * Konto fill-in. A missing account on a linked partner booking can be resolved and copied across.
 * Additional amounts are loaded in one batched query per Mandant and fiscal year. Bookings can be
 * split per account, filtered to profit-transfer bookings, or loaded as results. Where navigation
 * properties are assigned during loading, the Changed flag is saved and restored, and
 * BeforeLoadBuchungswerte handlers are removed in finally blocks even when loading fails.
 */
using Vallalia;
using Vallalia.Data;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;

namespace Vallalia.Rechnungswesen
{
    partial class BuchungBilanzManager
    {
        #region 'public partial' Functions für Multibuchung Verrechnung
        /// <summary>
        /// Groups the input by MandantId and runs one LoadMultiBuchung call per Mandant, covering
        /// that Mandant's booking ids, fiscal years and types. Each booking and its partner are
        /// then wired to one shared BuchungMulti. A partner is taken from the input set when
        /// present, so the same instances are reused; otherwise it is loaded by id. Every booking
        /// with a nonzero Id ends with MultiBuchungVerrechnungLoaded set to true, holding either
        /// the link or null.
        /// </summary>
        public void LoadMultiBuchungVerrechnung(IEnumerable<BuchungBilanz> buchs, bool loadMandantAndKonten, bool loadSachkontoKtoNrZuord)
        {
            if (buchs == null) { throw new ArgumentNullException("buchs"); }
            Dictionary<long, BuchungBilanz> dict = new Dictionary<long, BuchungBilanz>();
            Dictionary<long, List<BuchungBilanz>> dictBuchs = new Dictionary<long, List<BuchungBilanz>>();
            Dictionary<long, List<long>> dictIds = new Dictionary<long, List<long>>();
            Dictionary<long, List<long>> dictWjIds = new Dictionary<long, List<long>>();
            Dictionary<long, List<BuchungBilanzTypen>> dictTypen = new Dictionary<long, List<BuchungBilanzTypen>>();
            foreach (BuchungBilanz buch in buchs)
            {
                // Bookings without an Id are skipped completely, so their MultiBuchungVerrechnung
                // and Loaded flag stay as they were.
                if (buch.Id == 0) { continue; }
                // Dictionary.Add throws ArgumentException when the same Id appears twice in buchs.
                dict.Add(buch.Id, buch);
                List<BuchungBilanz> tmp3;
                if (!dictBuchs.TryGetValue(buch.MandantId, out tmp3))
                {
                    tmp3 = new List<BuchungBilanz>();
                    dictBuchs.Add(buch.MandantId, tmp3);
                }
                tmp3.Add(buch);

                List<long> tmp;
                if (!dictIds.TryGetValue(buch.MandantId, out tmp))
                {
                    tmp = new List<long>();
                    dictIds.Add(buch.MandantId, tmp);
                }
                tmp.Add(buch.Id);

                if (!dictWjIds.TryGetValue(buch.MandantId, out tmp))
                {
                    tmp = new List<long>();
                    dictWjIds.Add(buch.MandantId, tmp);
                }
                // Fiscal year ids and types are kept distinct per Mandant to narrow the query. For
                // example, bookings in years 5, 5 and 7 give the list [5, 7].
                if (!tmp.Contains(buch.WirtschaftsjahrId)) { tmp.Add(buch.WirtschaftsjahrId); }

                List<BuchungBilanzTypen> tmp2;
                if (!dictTypen.TryGetValue(buch.MandantId, out tmp2))
                {
                    tmp2 = new List<BuchungBilanzTypen>();
                    dictTypen.Add(buch.MandantId, tmp2);
                }
                if (!tmp2.Contains(buch.Typ)) { tmp2.Add(buch.Typ); }
            }
            // Returns here when buchs is empty or holds only Id 0 bookings.
            if (dictIds.Count == 0) { return; }

            // Both caches live for the whole call, across all Mandant groups. They also store null
            // for ids that could not be loaded, so those ids are not requested again for later
            // links.
            Dictionary<long, Mandant> mandantCache = new Dictionary<long, Mandant>();
            Dictionary<long, Konto> kontoCache = new Dictionary<long, Konto>();
            // dictIds, dictWjIds, dictTypen and dictBuchs share the same keys, so each index below
            // is present for every Mandant id.
            foreach (long id in dictIds.Keys)
            {
                //
                // Multibuchungsverrechnungen laden
                //
                Dictionary<long, BuchungMulti> dictMV = LoadMultiBuchung<BuchungMulti>(dictIds[id],
                    BuchungMultiArt.Verrechnung, id, dictWjIds[id], dictTypen[id]);

                // dictMV is keyed by booking id. A booking may be found either as the main or as
                // the sub side of its link.
                foreach (BuchungBilanz buch in dictBuchs[id])
                {
                    //
                    // MV finden
                    //
                    if (!dictMV.TryGetValue(buch.Id, out BuchungMulti mv))
                    {
                        // With no link found, the booking is still marked loaded, so the null is
                        // treated as a final answer rather than as not yet loaded.
                        buch.MultiBuchungVerrechnung = null;
                        buch.MultiBuchungVerrechnungLoaded = true;
                        continue;
                    }
                    try
                    {
                        ((ISupportInitialize)mv).BeginInit();

                        #region MV nach Haupt oder Unterbuchung zuordnen und Buchungsdatei holen bzw zuordnen 
                        // Whichever side this booking is, the opposite side is resolved: from dict
                        // first, then through LoadBuchungBilanz, which may yield null.
                        if (mv.BuchungHauptId == buch.Id)
                        {
                            mv.BuchungHaupt = buch;
                            if (!dict.TryGetValue(mv.BuchungUnterId, out BuchungBilanz tmp))
                            {
                                // The partner is outside this call's input, so it is loaded
                                // individually by id.
                                mv.BuchungUnter = LoadBuchungBilanz(mv.BuchungUnterId);
                            }
                            else
                            {
                                mv.BuchungUnter = tmp;
                            }
                            // The partner gets a back-reference to the same mv instance, so both
                            // bookings share one link object.
                            if (mv.BuchungUnter != null) { mv.BuchungUnter.MultiBuchungVerrechnung = mv; }
                        }
                        else if (mv.BuchungUnterId == buch.Id)
                        {
                            mv.BuchungUnter = buch;
                            if (!dict.TryGetValue(mv.BuchungHauptId, out BuchungBilanz tmp))
                            {
                                mv.BuchungHaupt = LoadBuchungBilanz(mv.BuchungHauptId);
                            }
                            else
                            {
                                mv.BuchungHaupt = tmp;
                            }
                            if (mv.BuchungHaupt != null) { mv.BuchungHaupt.MultiBuchungVerrechnung = mv; }
                        }
                        // A link missing either side is dropped, and the booking is assigned null
                        // further below.
                        if (mv.BuchungHaupt == null || mv.BuchungUnter == null)
                        {
                            mv = null;
                        }
                        else
                        {
                            #endregion

                            if (loadMandantAndKonten)
                            {
                                #region Konten und Mandanten laden
                                // Both sides are handled together so their missing accounts go
                                // into a single LoadKonten call per link.
                                BuchungBilanz[] tmps = new BuchungBilanz[] { mv.BuchungHaupt, mv.BuchungUnter };
                                List<long> kontoIds = new List<long>();
                                foreach (BuchungBilanz tmp in tmps)
                                {
                                    // An id is collected only when the object is not yet set, the
                                    // id is positive, and it is neither cached nor already listed.
                                    // For example, Konto 10 and GKonto 10 on the same side yield
                                    // one entry, 10.
                                    if ((tmp.Konto == null) && (tmp.KontoId > 0) &&
                                        !kontoCache.ContainsKey(tmp.KontoId) && !kontoIds.Contains(tmp.KontoId))
                                    { kontoIds.Add(tmp.KontoId); }
                                    if ((tmp.GKonto == null) && (tmp.GKontoId > 0) &&
                                        !kontoCache.ContainsKey(tmp.GKontoId) && !kontoIds.Contains(tmp.GKontoId))
                                    { kontoIds.Add(tmp.GKontoId); }
                                    if ((tmp.MandantId > 0) && (tmp.Mandant == null))
                                    {
                                        if (!mandantCache.TryGetValue(tmp.MandantId, out Mandant tmpMand))
                                        {
                                            // The Mandant is loaded one at a time. If it is not
                                            // returned, tmpMand stays null and null is cached.
                                            Pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new long[] { tmp.MandantId }).TryGetValue(tmp.MandantId, out tmpMand);
                                            mandantCache.Add(tmp.MandantId, tmpMand);
                                        }
                                        if (tmpMand != null)
                                        {
                                            // Assigning Mandant would otherwise mark the booking
                                            // as changed even though nothing was edited.
                                            bool chg = tmp.Changed;
                                            tmp.Mandant = tmpMand;
                                            tmp.Changed = chg;
                                        }
                                    }
                                }
                                if (kontoIds.Count > 0)
                                {
                                    Dictionary<long, Konto> tmpKonten = Pool.GetManager<KontoManager>()
                                        .LoadKonten(kontoIds, loadSachkontoKtoNrZuord);
                                    // Every requested id is cached, even one that was not
                                    // returned, so a Konto that cannot be loaded is not queried
                                    // again for later links.
                                    foreach (long kontoId in kontoIds)
                                    {
                                        tmpKonten.TryGetValue(kontoId, out Konto tmpKonto);
                                        kontoCache.Add(kontoId, tmpKonto);
                                    }
                                }
                                // Ids 0 or below are never cached, so those sides find no cache
                                // entry and keep a null Konto or GKonto.
                                foreach (BuchungBilanz tmp in tmps)
                                {
                                    bool chg = tmp.Changed;
                                    if ((tmp.Konto == null) &&
                                        (kontoCache.TryGetValue(tmp.KontoId, out Konto tmpKonto)) &&
                                        (tmpKonto != null))
                                    { tmp.Konto = tmpKonto; }
                                    if ((tmp.GKonto == null) &&
                                        (kontoCache.TryGetValue(tmp.GKontoId, out tmpKonto)) &&
                                        (tmpKonto != null))
                                    { tmp.GKonto = tmpKonto; }
                                    tmp.Changed = chg;
                                }
                                #endregion
                            }
                            
                            // Only this booking's Changed flag is restored. mv.Changed is reset
                            // because the link has just been read from storage.
                            bool chgHauptBuch = buch.Changed;
                            buch.MultiBuchungVerrechnung = mv;
                            buch.Changed = chgHauptBuch;
                            mv.Changed = false;
                        }

                        // Runs for both outcomes; mv is null here when a side could not be
                        // resolved.
                        buch.MultiBuchungVerrechnung = mv;
                        buch.MultiBuchungVerrechnungLoaded = true;
                    }
                    finally
                    {
                        if (mv != null)
                        {
                            ((ISupportInitialize)mv).EndInit();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills the empty account on the linked partner booking of a Verrechnung. When
        /// IstGKontoVerrechnungskonto is set, this booking's KontoId is translated into the
        /// partner's KontoId; otherwise its GKontoId is translated into the partner's GKontoId.
        /// Translation first searches the partner's Mandant for the same account number in the
        /// fiscal year's Kontenplan. If that fails, it imports the Sachkonto from this booking's
        /// Mandant and searches again. As a last step it falls back to the archive account.
        /// </summary>
        public void CheckMultiBuchungVerrechnungKonten(BuchungBilanz buchung)
        {
            if (buchung == null) { throw new ArgumentNullException("buchung"); }
            if (buchung.MultiBuchungVerrechnung == null) { return; }
            // Without a Mandant or fiscal year on either side, no Kontenplan or target Mandant can
            // be determined.
            if ((buchung.MandantId == 0) || (buchung.WirtschaftsjahrId == 0)) { return; }
            BuchungBilanz tmp = buchung.MultiBuchungVerrechnung.GetLinkedBuchung(buchung);
            if ((tmp == null) || (tmp.Geloescht)) { return; }
            if ((tmp.MandantId == 0) || (tmp.WirtschaftsjahrId == 0)) { return; }
            // This returns only when both accounts are set. If only one is missing, the side
            // chosen below is written only when that side is missing.
            if ((tmp.KontoId > 0) && (tmp.GKontoId > 0)) { return; }

            // The booking's own fiscal year supplies the Kontenplan; its chart is loaded when only
            // KontenplanId is known.
            Wirtschaftsjahr wj = buchung.Wirtschaftsjahr;
            if (wj == null)
            {
                wj = CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);
            }
            if ((wj != null) && (wj.Kontenplan == null) && (wj.KontenplanId > 0))
            {
                Pool.GetManager<WirtschaftsjahrManager>()
                    .LoadKontenplaene(new Wirtschaftsjahr[] { wj }, false);
            }

            // kId stays 0 unless one of the lookup steps below finds an account.
            long kId = 0;
            long sKId;
            bool doLookup;
            // Example: with IstGKontoVerrechnungskonto true, buchung.KontoId 1200 and partner
            // KontoId 0, sKId is 1200 and doLookup is true.
            if (buchung.MultiBuchungVerrechnung.IstGKontoVerrechnungskonto)
            {
                sKId = buchung.KontoId;
                doLookup = tmp.KontoId == 0;
            }
            else
            {
                sKId = buchung.GKontoId;
                doLookup = tmp.GKontoId == 0;
            }
            if ((kId == 0) && doLookup && (sKId > 0))
            {
                Sachkonto sk = Pool.GetManager<SachkontenManager>().LoadSachkonto(sKId);
                if (sk != null)
                {
                    Kontenplan kp = wj?.Kontenplan;
                    // Without a Kontenplan the number is empty, so both number searches and the
                    // import are skipped and only the archive fallback can still succeed.
                    string nr = (kp != null) ? sk.GetKontonummer(kp.Nummer) : string.Empty;
                    if (!string.IsNullOrEmpty(nr))
                    {
                        // The search returns account ids keyed by account number, and only an
                        // exact match on nr is taken.
                        Dictionary<string, long> tmpDict = Pool.GetManager<SachkontenManager>()
                                .FindKontoIdWithKontonummer(tmp.MandantId, kp.Nummer, ArchivKennzeichnen.None, new List<string>(new string[] { nr }));
                        foreach (string tmpKtoNr in tmpDict.Keys)
                        {
                            if (tmpKtoNr == nr)
                            {
                                kId = tmpDict[tmpKtoNr];
                                break;
                            }
                        }
                    }
                    // Copies the single source Sachkonto from buchung.MandantId into
                    // tmp.MandantId, then repeats the same number search.
                    if ((kId == 0) && !string.IsNullOrEmpty(nr))
                    {
                        Pool.GetManager<SachkontenManager>()
                            .ImportSachkontenMandant(tmp.MandantId, buchung.MandantId, new long[] { sKId });
                        Dictionary<string, long> tmpDict = Pool.GetManager<SachkontenManager>()
                                .FindKontoIdWithKontonummer(tmp.MandantId, kp.Nummer, ArchivKennzeichnen.None, new List<string>(new string[] { nr }));
                        foreach (string tmpKtoNr in tmpDict.Keys)
                        {
                            if (tmpKtoNr == nr)
                            {
                                kId = tmpDict[tmpKtoNr];
                                break;
                            }
                        }
                    }
                    // Archive fallback: when the partner Mandant has no account for the archive
                    // id, it is imported and queried once more; kId may still end up 0.
                    if ((kId == 0) && (sk.ArchivKontoId > 0))
                    {
                        kId = Pool.GetManager<SachkontenManager>()
                            .LoadMandantenArchivKonto(tmp.MandantId, sk.ArchivKontoId);
                        if (kId == 0)
                        {
                            Pool.GetManager<SachkontenManager>()
                                .ImportSachkontenMandant(tmp.MandantId, new long[] { sk.ArchivKontoId });
                            kId = Pool.GetManager<SachkontenManager>()
                                .LoadMandantenArchivKonto(tmp.MandantId, sk.ArchivKontoId);
                        }
                    }
                }
            }

            // The result is written only when the target side was missing, even when it is 0. If
            // no account is found, the target id on the partner stays 0.
            if (!doLookup) { return; }
            // Writes to the same side that doLookup checked above.
            if (buchung.MultiBuchungVerrechnung.IstGKontoVerrechnungskonto)
            {
                tmp.KontoId = kId;
            }
            else
            {
                tmp.GKontoId = kId;
            }
        }
        #endregion

        #region Loading Zusatzbeträge
        /// <summary>
        /// Groups the wrappers by the Mandant and fiscal year of their booking and issues one query
        /// per group for all booking ids still to load. Each row is attached to its owning wrapper.
        /// SetZusaetze and Loaded = true are then applied to every wrapper in the group, including
        /// those with no rows, which receive an empty list.
        /// </summary>
        private void LoadZusatzbetraege(bool fuerTeilbuchungen, IEnumerable<BuchungBilanzZusatzBetraege> collection, bool reload, CancellationToken cancellationToken)
        {
            try
            {
                // Any exception raised while the token is cancelled, including this one, leaves
                // the method as OperationCanceledException through the filtered catch below.
                if (collection == null) { throw new ArgumentNullException("collection"); }
                //
                // In mandanten und WJ bezogene Indexliste
                //
                Dictionary<(long mandantId, long wjId), List<BuchungBilanzZusatzBetraege>> indexSets = new Dictionary<(long mandantId, long wjId), List<BuchungBilanzZusatzBetraege>>();
                foreach (BuchungBilanzZusatzBetraege col in collection)
                {
                    // col.Buchung is read without a null check, so every wrapper must carry a
                    // booking.
                    if (!indexSets.TryGetValue((col.Buchung.MandantId, col.Buchung.WirtschaftsjahrId), out List<BuchungBilanzZusatzBetraege> list))
                    {
                        indexSets.Add((col.Buchung.MandantId, col.Buchung.WirtschaftsjahrId), list = new List<BuchungBilanzZusatzBetraege>());
                    }
                    list.Add(col);
                }
                foreach ((long mandantId, long wjId) in indexSets.Keys)
                {
                    List<BuchungBilanzZusatzBetraege> hauptBuchungen = indexSets[(mandantId, wjId)];
                    Dictionary<BuchungBilanzZusatzBetraege, List<BuchungBilanzZusatzBetr>> dictZusaetze
                        = new Dictionary<BuchungBilanzZusatzBetraege, List<BuchungBilanzZusatzBetr>>();
                    Dictionary<long, BuchungBilanzZusatzBetraege> buchsIdIndex = new Dictionary<long, BuchungBilanzZusatzBetraege>();
                    foreach (BuchungBilanzZusatzBetraege tmpBuch in hauptBuchungen)
                    {
                        // Wrappers that are already loaded are left untouched unless reload is
                        // set. A booking Id that repeats within one group makes Add throw.
                        if (!reload && tmpBuch.Loaded) { continue; }
                        buchsIdIndex.Add(tmpBuch.Buchung.Id, tmpBuch);
                        dictZusaetze.Add(tmpBuch, new List<BuchungBilanzZusatzBetr>());
                    }
                    // The query is skipped when every wrapper in the group is already loaded.
                    if (buchsIdIndex.Count == 0) { continue; }

                    string sql = $"SELECT {BuchungBilanzZusatzBetrManager.StandardFieldList} FROM {BuchungBilanzZusatzBetrManager.StandardFromList}";
                    // Deleted additional amounts are excluded.
                    sql += " WHERE BuchungBilanzZusatzBetr.geloescht = FALSE";
                    sql += $" AND BuchungBilanzZusatzBetr.buchungid = ANY(@ids) ";
                    using (var cmd = CreateCommand(sql, cancellationToken))
                    {
                        // All booking ids go into one Int64 array parameter, matched with ANY, so
                        // each group takes a single round trip.
                        cmd.AddArrayParameter(DbType.Int64, "@ids", ParameterDirection.Input).Value = buchsIdIndex.Keys.ToArray();
                        using (DbDataReader rd = cmd.ExecuteReader())
                        {
                            while (rd.Read())
                            {
                                BuchungBilanzZusatzBetr tmpZusBetr = new BuchungBilanzZusatzBetr();
                                BuchungBilanzZusatzBetrManager.LoadFromReader(rd, tmpZusBetr, 0);
                                // Rows for ids outside the index are ignored. Each kept row is
                                // linked to the wrapper's booking and marked unchanged, since it
                                // has just been read.
                                if (buchsIdIndex.TryGetValue(tmpZusBetr.BuchungId, out var mainB))
                                {
                                    tmpZusBetr.Buchung = mainB.Buchung;
                                    tmpZusBetr.Changed = false;
                                    dictZusaetze[mainB].Add(tmpZusBetr);
                                }
                            }
                        }
                    }
                    foreach (BuchungBilanzZusatzBetraege tmpBuch in dictZusaetze.Keys)
                    {
                        tmpBuch.SetZusaetze(dictZusaetze[tmpBuch]);
                        tmpBuch.Loaded = true;
                    }
                }
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                // Turns any failure that happens after cancellation into
                // OperationCanceledException carrying the token.
                throw new OperationCanceledException(cancellationToken);
            }
        }
        #endregion

        #region Buchungen für Konto oder SOLMEREX laden
        #region mandantId, wjId
        /// <summary>
        /// Uses true for loadWithFibuToHbOrHbToSb.
        /// </summary>
        public Dictionary<long, List<BuchungBilanzSeperated>> LoadBuchungenSeparat(long mandantId, long wirtschaftsjahrId,
            BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten,
            IEnumerable<long> kontenIds)
        {
            return LoadBuchungenSeparat(mandantId, wirtschaftsjahrId, typ, buchungsarten, kontenIds, true);
        }
        public Dictionary<long, List<BuchungBilanzSeperated>> LoadBuchungenSeparat(long mandantId, long wirtschaftsjahrId,
            BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten,
            IEnumerable<long> kontenIds, bool loadWithFibuToHbOrHbToSb)
        {
            // Wraps the single fiscal year in an array and passes DateTime.MinValue for both dates
            // and false for teilBuchungenMitHauptbuchungen.
            return LoadBuchungenSeparat(mandantId, new long[] { wirtschaftsjahrId }, DateTime.MinValue, DateTime.MinValue,
                typ, buchungsarten, kontenIds, loadWithFibuToHbOrHbToSb, false);
        }
        #endregion
        #region mandantId, beginn, ende
        public Dictionary<long, List<BuchungBilanzSeperated>> LoadBuchungenSeparat(long mandantId, DateTime beginn, DateTime ende,
            BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten,
            IEnumerable<long> kontenIds)
        {
            // Uses true for loadWithFibuToHbOrHbToSb.
            return LoadBuchungenSeparat(mandantId, beginn, ende, typ, buchungsarten, kontenIds, true);
        }
        public Dictionary<long, List<BuchungBilanzSeperated>> LoadBuchungenSeparat(long mandantId, DateTime beginn, DateTime ende,
            BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten,
            IEnumerable<long> kontenIds, bool loadWithFibuToHbOrHbToSb)
        {
            // Uses false for teilBuchungenMitHauptbuchungen.
            return LoadBuchungenSeparat(mandantId, beginn, ende, typ, buchungsarten, kontenIds, loadWithFibuToHbOrHbToSb, false);
        }
        public Dictionary<long, List<BuchungBilanzSeperated>> LoadBuchungenSeparat(long mandantId, DateTime beginn, DateTime ende,
            BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten,
            IEnumerable<long> kontenIds, bool loadWithFibuToHbOrHbToSb, bool teilBuchungenMitHauptbuchungen)
        {
            // Both dates are required and must be ordered; MinValue counts as not given.
            if (mandantId <= 0) { throw new ArgumentException("Ungültige Mandanten-Id angegeben.", "mandantId"); }
            if (beginn == DateTime.MinValue) { throw new ArgumentException("Kein Beginndatum angegeben.", "beginn"); }
            if (ende == DateTime.MinValue) { throw new ArgumentException("Kein Endedatum angegeben.", "ende"); }
            if (ende < beginn) { throw new ArgumentException("Endedatum kann nicht kleiner Beginndatum sein.", "ende"); }
            // The date range is mapped to the fiscal years it touches. When none match, an empty
            // result is returned without loading anything.
            List<long> wjIds = GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beginn, ende);
            if (wjIds.Count == 0) { return new Dictionary<long, List<BuchungBilanzSeperated>>(); }
            return LoadBuchungenSeparat(mandantId, wjIds, beginn, ende, typ, buchungsarten, kontenIds, loadWithFibuToHbOrHbToSb, teilBuchungenMitHauptbuchungen);
        }
        #endregion
        #region intern
        /// <summary>
        /// Loads the bookings, splits each into per-account entries through CreateBuchungenSeparat,
        /// and groups those entries by KontoId. An empty or null kontenIds keeps every account;
        /// otherwise only the listed accounts are kept.
        /// </summary>
        private Dictionary<long, List<BuchungBilanzSeperated>> LoadBuchungenSeparat(long mandantId, IEnumerable<long> wirtschaftsjahrIds, DateTime beginn, DateTime ende,
            BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten,
            IEnumerable<long> kontenIds, bool loadWithFibuToHbOrHbToSb, bool teilBuchungenMitHauptbuchungen)
        {
            Dictionary<long, List<BuchungBilanzSeperated>> back = new Dictionary<long, List<BuchungBilanzSeperated>>();
            // Used only as a set of account ids; the values are always null.
            Dictionary<long, object> kData = new Dictionary<long, object>();
            if (kontenIds != null)
            {
                foreach (long kId in kontenIds)
                {
                    // Duplicates are dropped, so [4, 4, 9] gives the keys 4 and 9.
                    if (!kData.ContainsKey(kId)) { kData.Add(kId, null); }
                }
            }
            BuchungBilanzBaseList bbe = null;
            
            EventHandler<BeforeLoadBuchungswerteEventArgs> beforeLoadBuchungswerte = (sender, e) =>
            {
            };
            // Removed in the finally block, so the handler does not stay attached after a failed
            // load.
            BeforeLoadBuchungswerte += beforeLoadBuchungswerte;
            Dictionary<long, BuchungBilanz> diffBuchs;
            try
            {
                diffBuchs =
                    LoadBuchungenBilanz<BuchungBilanz>(mandantId, wirtschaftsjahrIds,
                    beginn, ende, typ, buchungsarten, true, loadWithFibuToHbOrHbToSb,
                    kData.Keys, CancellationToken.None);
            }
            finally
            {
                BeforeLoadBuchungswerte -= beforeLoadBuchungswerte;
            }

            foreach (BuchungBilanz hb in diffBuchs.Values)
            {
                List<BuchungBilanzSeperated> seps = CreateBuchungenSeparat(hb, teilBuchungenMitHauptbuchungen);
                // Main-booking entries (BuchungTeilId 0) that have no account are removed before
                // the sub-booking check below.
                seps.RemoveAll((x) => 
                {
                    return (x.BuchungTeilId == 0) && (x.KontoId == 0);
                });
                #region Hier keine Teilbuchungen bei der Hauptbuchung haben
                // When sub-bookings are wanted together with their main booking, a booking whose
                // sub-bookings produced no separated entry loses all its entries, including those
                // of the main booking.
                if ((teilBuchungenMitHauptbuchungen) && (hb.Teilbuchungen.Count > 0) &&
                    (!hb.Teilbuchungen.Any((x) =>
                    {
                        return (seps.Any((y) => { return x.Id == y.BuchungTeilId; }));
                    })))
                {
                    seps.Clear();
                }
                #endregion
                foreach (BuchungBilanzSeperated sep in seps)
                {
                    // Any remaining entry without an account, whether main or sub, is not grouped.
                    if (sep.KontoId == 0) { continue; }
                    // An empty kData means no account filter, so every account is kept.
                    if ((kData.Count == 0) || (kData.ContainsKey(sep.KontoId)))
                    {
                        if (!back.ContainsKey(sep.KontoId))
                        {
                            back.Add(sep.KontoId, new List<BuchungBilanzSeperated>());
                        }
                        back[sep.KontoId].Add(sep);
                    }
                }
            }

            return back;
        }
        /// <summary>
        /// Kept only as a delegate to BuchungBilanzSeperatedHelper.CreateBuchungenSeparat.
        /// </summary>
        [Obsolete("BuchungBilanzSeperatedHelper.CreateBuchungenSeparat verwenden.")]
        public List<BuchungBilanzSeperated> CreateBuchungenSeparat(BuchungBilanz hb, bool teilBuchungenMitHauptbuchungen)
        {
            return BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(hb, teilBuchungenMitHauptbuchungen);
        }
        #endregion
        #endregion

        #region Buchungen für automatische Gewinnverbuchung
        /// <summary>
        /// Loads the Sollwert bookings of one fiscal year whose Buchungscode is
        /// GewinnUmbuchungspflichtig, keyed by Id. A local handler attached for the duration of the
        /// load adds that code to the request and switches off the auxiliary loads listed below.
        /// The handler is detached in finally even when loading throws.
        /// </summary>
        public Dictionary<long, BuchungBilanz> LoadBuchungenAutoGewinnverbuchung(long mandantId, long wirtschaftsjahrId,
            BuchungBilanzTypen typ)
        {
            Dictionary<long, BuchungBilanz> back = new Dictionary<long, BuchungBilanz>();

            void beforeLoadBuchungswerte(object sender, BeforeLoadBuchungswerteEventArgs e)
            {
                // Requests the profit-transfer code; the optional extra data below is not needed
                // for this purpose.
                e.Buchungscodes.Add(Buchungscodes.GewinnUmbuchungspflichtig);
                e.LoadWirtschaftsgutIds = false;
                e.LoadMultiBuchungVerrechnungIds = false;
                e.LoadHasDokumente = false;
                e.LoadUStVAMinderungen = false;
                e.LoadSondermeldungOSS = false;
                e.LoadUStVAKorrekturZeitraumKorrektur = false;
                e.LoadVorprogrammKorrekturZaehler = false;
            }

            BeforeLoadBuchungswerte += beforeLoadBuchungswerte;
            try
            {
                Dictionary<long, BuchungBilanz> diffBuchs =
                    LoadBuchungenBilanz(mandantId, wirtschaftsjahrId, typ,
                    new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Sollwert }, true, false);
                foreach (BuchungBilanz hb in diffBuchs.Values)
                {
                    // The code is checked again, so bookings with any other Buchungscode never
                    // reach the result.
                    if (hb.Buchungscode != Buchungscodes.GewinnUmbuchungspflichtig) { continue; }
                    back.Add(hb.Id, hb);
                }

                return back;
            }
            finally
            {
                BeforeLoadBuchungswerte -= beforeLoadBuchungswerte;
            }
        }
        #endregion

        #region Ergbniss Loading
        public Dictionary<BuchungBilanzTypen, decimal> LoadErgebnis(long mandantId, long wirtschaftsjahrId,
            IEnumerable<BuchungBilanzTypen> typen)
        {
            // Passes DateTime.MinValue as bis.
            return LoadErgebnis(mandantId, wirtschaftsjahrId, DateTime.MinValue, typen);
        }
        public Dictionary<BuchungBilanzTypen, decimal> LoadErgebnis(long mandantId, long wirtschaftsjahrId, DateTime bis,
            IEnumerable<BuchungBilanzTypen> typen)
        {
            // Runs without cancellation.
            return LoadErgebnis(mandantId, wirtschaftsjahrId, bis, typen, CancellationToken.None);
        }
        #endregion
    }
}
