/*
 * Fills transient fields on booking objects from the database in batches: the offsetting
 * multi-booking id, the asset ids behind HB and SB depreciation postings, the number of program
 * corrections, and the UStVA reduction info. Each grouping loader first buckets its input by
 * mandant and Wirtschaftsjahr, and the UStVA loader also by the year of the UStVA date. It then
 * runs one query or manager call per bucket and writes the results back onto the in-memory
 * objects, matched by id. The cancellation token is checked before each bucket. The HB/SB and
 * UStVA-first loaders turn any exception raised while cancellation is requested into an
 * OperationCanceledException.
 */
using Vallalia.Base.DataConversion;
using Vallalia.BaseObjects;
using Vallalia.Common.Attachments;
using Vallalia.Common.Buchhaltung;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.ExceptionHandling;
using Vallalia.EXT.Torderel;
using Vallalia.EXT.Sage;
using Vallalia.FremdProgField;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Fremdprogramme.EXT.FModul;
using Vallalia.LoopingAccess;
using Vallalia.Portal.Communicator;
using Vallalia.Portal.Communicator.ManagerClient;
using Vallalia.Portal.ObjectModel;
using Vallalia.ValidationHandling;
using Vallalia.VorgangAbstract;
using VallaliaBasis;
using DrariRia;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {
        /// <summary>
        /// Sets MultiBuchungVerrechnungId for every booking that appears as main or sub side of a
        /// non-deleted Verrechnung link. Bookings without such a link are not reset and keep
        /// whatever value they had. If several rows match one booking, the last row read wins.
        /// </summary>
        private void LoadMultiBuchungVerrechnungIds<T>(Dictionary<long, T> buchungen, CancellationToken cancellationToken)
            where T : BuchungBilanz
        {
            try
            {
                // Buckets the bookings by (mandant, Wirtschaftsjahr) so that each query carries
                // only one bucket's ids.
                var byMandantAndWj = new Dictionary<(long mandantId, long wirtschaftsjahrId), List<T>>();
                foreach (var buchung in buchungen.Values)
                {
                    if (!byMandantAndWj.TryGetValue((buchung.MandantId, buchung.WirtschaftsjahrId), out var buchungenMandantWj))
                    {
                        byMandantAndWj.Add((buchung.MandantId, buchung.WirtschaftsjahrId), buchungenMandantWj = new List<T>());
                    }

                    buchungenMandantWj.Add(buchung);
                }

                foreach (var key in byMandantAndWj.Keys)
                {
                    long mandantId = key.mandantId;
                    // Checked once per bucket, before that bucket's query is sent.
                    cancellationToken.ThrowIfCancellationRequested();
                    var buchungenCurrent = byMandantAndWj[(mandantId, key.wirtschaftsjahrId)];

                    // The CASE reports whichever side of the link is in the requested set,
                    // preferring the main side. For a link with main 10 and sub 11 and input {10,
                    // 11}, the row yields booking 10 only, so 11 is not set by that link.
                    string sqlCommand = $@"
SELECT 
(CASE WHEN m.buchunghauptid = ANY(@buchunghauptids2) THEN m.buchunghauptid ELSE m.buchungunterid END) AS buchungid, 
m.id AS multiId
FROM buchungmultibase AS m 
WHERE m.geloescht = FALSE AND m.art = {(int)BuchungMultiArt.Verrechnung} 
AND
(
m.buchunghauptid = ANY(@buchunghauptids1)
OR
m.buchungunterid = ANY(@buchungunterids1)
)
";

                    using (var sqlCmd = CreateCommand(sqlCommand, cancellationToken))
                    {
                        // Each of the three placeholders gets its own parameter, and all three
                        // carry the same id array of the current bucket.
                        sqlCmd.AddArrayParameter(DbType.Int64, "@buchunghauptids1", ParameterDirection.Input).Value = buchungenCurrent.Select(x => x.Id).ToArray();
                        sqlCmd.AddArrayParameter(DbType.Int64, "@buchunghauptids2", ParameterDirection.Input).Value = buchungenCurrent.Select(x => x.Id).ToArray();
                        sqlCmd.AddArrayParameter(DbType.Int64, "@buchungunterids1", ParameterDirection.Input).Value = buchungenCurrent.Select(x => x.Id).ToArray();
                        using (var sqlReader = sqlCmd.ExecuteReader())
                        {
                            while (sqlReader.Read())
                            {
                                long buchungId = sqlReader.GetLong(0);
                                long verrechnungId = sqlReader.GetLong(1);
                                // Rows are matched against the full input dictionary, not just the
                                // bucket, and unknown ids are ignored.
                                if (buchungen.TryGetValue(buchungId, out var buchung))
                                {
                                    buchung.MultiBuchungVerrechnungId = verrechnungId;
                                }
                            }
                        }
                    }
                }
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                // Whatever failed while the token was cancelled (for example an aborted command)
                // surfaces as a cancellation tied to that token.
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Sets WirtschaftsgutHbId from afabuchung and WirtschaftsgutSbId from afabuchungestg for
        /// each booking and each of its Teilbuchungen. Mandants without any Wirtschaftsgut are
        /// skipped entirely. Bookings with no matching row keep their previous values.
        /// </summary>
        private void LoadWirtschaftsguerterIds<T>(Dictionary<long, T> buchungenDict, CancellationToken cancellationToken)
            where T : BuchungBilanz
        {
            try
            {
                var byMandantAndWj = new Dictionary<(long mandantId, long wirtschaftsjahrId), List<T>>();
                foreach (var buchung in buchungenDict.Values)
                {
                    if (!byMandantAndWj.TryGetValue((buchung.MandantId, buchung.WirtschaftsjahrId), out var buchungenMandantWj))
                    {
                        byMandantAndWj.Add((buchung.MandantId, buchung.WirtschaftsjahrId), buchungenMandantWj = new List<T>());
                    }

                    buchungenMandantWj.Add(buchung);
                }

                // Caches the "mandant has assets" check, so a mandant spread over several
                // Wirtschaftsjahre is asked only once.
                var mandantHasAnlagen = new Dictionary<long, bool>();

                foreach (var key in byMandantAndWj.Keys)
                {
                    long mandantId = key.mandantId;
                    long wirtschaftsjahrId = key.wirtschaftsjahrId;
                    cancellationToken.ThrowIfCancellationRequested();
                    var buchungenCurrent = byMandantAndWj[(mandantId, wirtschaftsjahrId)];
                    if (!mandantHasAnlagen.TryGetValue(mandantId, out bool mandantHasWirtschaftsgueter))
                    {
                        mandantHasAnlagen.Add(mandantId, mandantHasWirtschaftsgueter = GetManager<WirtschaftsgutManager>().HasMandantWirtschaftsgueter(mandantId, cancellationToken));
                    }

                    if (mandantHasWirtschaftsgueter)
                    {
                        var typen = new List<int>();
                        var buchungscodes = new List<int>();
                        long? minId = null;
                        long? maxId = null;
                        // Holds bookings and their parts keyed by id. Because Add is used, an id
                        // that occurs twice within one bucket throws ArgumentException.
                        var buchungenSqlLoad = new Dictionary<long, IBuchung>();
                        foreach (var buchung in buchungenCurrent)
                        {
                            buchungenSqlLoad.Add(buchung.Id, buchung);
                            foreach (BuchungBilanzTeil teil in buchung.Teilbuchungen)
                            {
                                buchungenSqlLoad.Add(teil.Id, teil);
                            }
                        }

                        foreach (var x in buchungenSqlLoad.Values)
                        {
                            // Collects the distinct types and booking codes, plus the smallest and
                            // largest id, to narrow the SQL. Codes KEIN and Optimierung_3000 are
                            // left out here because the query excludes them anyway.
                            if (!typen.Contains((int)x.Typ))                            typen.Add((int)x.Typ);
                            if (x.Buchungscode != Buchungscodes.KEIN && x.Buchungscode != Buchungscodes.Optimierung_3000 && !buchungscodes.Contains((int)x.Buchungscode))   buchungscodes.Add((int)x.Buchungscode);
                            if (!minId.HasValue || minId.Value > x.Id)              minId = x.Id;
                            if (!maxId.HasValue || maxId.Value < x.Id)              maxId = x.Id;
                        }

                        // typen is empty only if nothing was collected for this bucket, in which
                        // case there is nothing to query.
                        if (typen.Count == 0)
                        {
                            continue;
                        }

                        string sqlTyp = string.Empty;
                        if (typen.Count > 0)
                        {
                            // One type gives an equality test; two or more give an IN list built
                            // from typen.
                            sqlTyp = $" AND buchungbilanzbase.typ = {typen[0]}";
                            if (typen.Count > 1)
                            {
                                sqlTyp = " AND buchungbilanzbase.typ IN (" + VallaliaDbUtils.JoinCollection(typen) + ") ";
                            }
                        }

                        string sqlBuchungscode = string.Empty;
                        if (buchungscodes.Count > 0)
                        {
                            // A code of 0 in memory must also match rows whose buchungscode column
                            // is NULL. For example, codes {0, 5} produce "(buchungscode IS NULL OR
                            // buchungscode IN(...))" with 0 and 5 in the list.
                            if (!buchungscodes.Contains(0))
                            {
                                sqlBuchungscode = " AND buchungscode IN(" + VallaliaDbUtils.JoinCollection(buchungscodes) + ") ";
                            }
                            else
                            {
                                sqlBuchungscode = " AND (buchungscode IS NULL OR buchungscode IN(" + VallaliaDbUtils.JoinCollection(buchungscodes) + ") ) ";
                            }
                        }

                        string sqlAddPK = string.Empty;
                        (string parameterName, long[] values, string parameterNameReplace)? idParameter = null;
                        // Up to 5000 ids are bound as one array parameter. Above that, only an id
                        // range is used. For example, ids from 100 to 8000 give "id >= 100 AND id
                        // <= 8000", which can return rows for ids outside the set. The lookup into
                        // buchungenSqlLoad then drops those rows.
                        if (buchungenSqlLoad.Count > 0 && buchungenSqlLoad.Count <= 5000)
                        {
                            idParameter = ("@ids", buchungenSqlLoad.Keys.ToArray(), " AND buchungbilanzbase.id = ANY(@ids) ");
                        }
                        else if (minId != null && maxId != null)
                        {
                            sqlAddPK = $" AND buchungbilanzbase.id >= {minId} AND buchungbilanzbase.id <= {maxId} ";
                        }

                        // HB query: the booking must be linked through a non-deleted afabuchung to
                        // a non-deleted wirtschaftsgut, within this mandant and Wirtschaftsjahr,
                        // plus the optional id, type and code filters.
                        string sqlCommand = "SELECT buchungbilanzbase.id, wg.wirtschaftsgutid AS wghb FROM " + StandardFromList + " INNER JOIN afabuchung AS wg ON wg.geloescht = FALSE AND wg.bilanzbuchungid = buchungbilanzbase.id "
                            + " INNER JOIN wirtschaftsgut AS wgut ON wgut.geloescht = FALSE AND wgut.id = wg.wirtschaftsgutid "
                            + $" WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.mandantid = {mandantId} AND buchungbilanzbase.wirtschaftsjahrid = {wirtschaftsjahrId} "
                            + (idParameter?.parameterNameReplace ?? string.Empty) + sqlTyp + sqlBuchungscode + sqlAddPK
                            + $" AND wg.bilanzbuchungid IS NOT NULL AND buchungbilanzbase.buchungscode <> {(int)Buchungscodes.KEIN} AND buchungbilanzbase.buchungscode <> {(int)Buchungscodes.Optimierung_3000}";
                        using (var sqlCmd = CreateCommand(sqlCommand, cancellationToken))
                        {
                            if (idParameter != null)
                            {
                                sqlCmd.AddArrayParameter(DbType.Int64, idParameter.Value.parameterName, ParameterDirection.Input).Value = idParameter.Value.values;
                            }

                            using (var sqlReader = sqlCmd.ExecuteReader())
                            {
                                while (sqlReader.Read())
                                {
                                    long buchungId = sqlReader.GetLong(0);
                                    long wirtschaftsgutId = sqlReader.GetLong(1);
                                    // A part and its parent booking are separate entries, so each
                                    // gets its own asset id. If several rows match one id, the
                                    // last one wins.
                                    if (buchungenSqlLoad.TryGetValue(buchungId, out var buchung))
                                    {
                                        buchung.WirtschaftsgutHbId = wirtschaftsgutId;
                                    }
                                }
                            }
                        }
                        // Gives cancellation a chance between the HB query and the SB query.
                        cancellationToken.ThrowIfCancellationRequested();
                        // SB query: same filters and the same id parameter as the HB query, but
                        // joined through afabuchungestg.
                        sqlCommand = "SELECT buchungbilanzbase.id, wg.wirtschaftsgutid AS wghb FROM " + StandardFromList + " INNER JOIN afabuchungestg AS wg ON wg.geloescht = FALSE AND wg.bilanzbuchungid = buchungbilanzbase.id "
                            + " INNER JOIN wirtschaftsgut AS wgut ON wgut.geloescht = FALSE AND wgut.id = wg.wirtschaftsgutid "
                            + $" WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.mandantid = {mandantId} AND buchungbilanzbase.wirtschaftsjahrid = {wirtschaftsjahrId} "
                            + (idParameter?.parameterNameReplace ?? string.Empty) + sqlTyp + sqlBuchungscode + sqlAddPK
                            + $" AND wg.bilanzbuchungid IS NOT NULL AND buchungbilanzbase.buchungscode <> {(int)Buchungscodes.KEIN} AND buchungbilanzbase.buchungscode <> {(int)Buchungscodes.Optimierung_3000}";
                        using (var sqlCmd = CreateCommand(sqlCommand, cancellationToken))
                        {
                            if (idParameter != null)
                            {
                                sqlCmd.AddArrayParameter(DbType.Int64, idParameter.Value.parameterName, ParameterDirection.Input).Value = idParameter.Value.values;
                            }

                            using (var sqlReader = sqlCmd.ExecuteReader())
                            {
                                while (sqlReader.Read())
                                {
                                    long buchungId = sqlReader.GetLong(0);
                                    long wirtschaftsgutId = sqlReader.GetLong(1);
                                    if (buchungenSqlLoad.TryGetValue(buchungId, out var buchung))
                                    {
                                        buchung.WirtschaftsgutSbId = wirtschaftsgutId;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                // Same conversion as in the other loaders: failures under cancellation become
                // OperationCanceledException.
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Overload without a token; it cannot be cancelled.
        /// </summary>
        public void LoadVorprogrammKorrekturZaehler<T>(IEnumerable<T> buchungen)
            where T : BuchungBilanz
            => LoadVorprogrammKorrekturZaehler<T>(buchungen, CancellationToken.None);
        /// <summary>
        /// Sets VorprogrammKorrekturZaehler to the number of non-closing corrections recorded for
        /// each eligible booking, and sets it to 0 for all others. The source sequence is
        /// enumerated more than once, by Any and by foreach.
        /// </summary>
        public void LoadVorprogrammKorrekturZaehler<T>(IEnumerable<T> buchungen, CancellationToken cancellationToken)
            where T : BuchungBilanz
        {
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            // Empty input leaves everything untouched and sends no queries.
            if (!buchungen.Any())
            {
                return;
            }

            // Whether Fibu is active is decided per mandant for today's date, not the booking
            // date, and cached so each mandant is checked once.
            var aktivFibu = new Dictionary<long, bool>();
            var byMandWj = new Dictionary<(long mandantId, long wirtschaftsjahrId), List<T>>();
            foreach (var buchung in buchungen)
            {
                if (!aktivFibu.TryGetValue(buchung.MandantId, out bool hasFibu))
                {
                    aktivFibu.Add(buchung.MandantId, hasFibu = VallaliaFibuAktivChecker.IsActive(Pool, buchung.MandantId, DateTime.Today));
                }

                // Only undeleted Finanzbuchhaltung bookings from source Programm, for a mandant
                // with active Fibu, are counted. Every other booking is set to 0 right here.
                if (!hasFibu || buchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung || buchung.Quelle != Buchungsquellen.Programm || buchung.Geloescht)
                {
                    buchung.VorprogrammKorrekturZaehler = 0;
                    continue;
                }

                if (!byMandWj.TryGetValue((buchung.MandantId, buchung.WirtschaftsjahrId), out var liste))
                {
                    byMandWj.Add((buchung.MandantId, buchung.WirtschaftsjahrId), liste = new List<T>());
                }

                liste.Add(buchung);
            }

            // Every booking was ineligible and already has 0, so nothing is loaded.
            if (byMandWj.Count == 0)
            {
                return;
            }

            foreach (var tuple in byMandWj.Keys)
            {
                long mandantId = tuple.mandantId;
                long wirtschaftsjahrId = tuple.wirtschaftsjahrId;
                cancellationToken.ThrowIfCancellationRequested();

                // Loads the Fibu corrections for a single Wirtschaftsjahr, restricted to the
                // bucket's booking ids.
                var list = Pool.GetManager<VbErfassungenKorrekturManager>().LoadKorrekturen(mandantId, new long[] { wirtschaftsjahrId }, (int)VbkBuchungsart.Fibu, byMandWj[(mandantId, wirtschaftsjahrId)].Select(x => x.Id), cancellationToken);
                // Closing corrections do not count toward the counter.
                list.RemoveAll(x => x.AbschlussKorrektur);
                // Counts per BilanzbuchungId. For example, three corrections for booking 42, one
                // of them a closing correction, give a count of 2.
                var dict = list.GroupBy(x => x.BilanzbuchungId, x => x).ToDictionary(x => x.Key, x => x.Count());
                foreach (var buchung in byMandWj[(mandantId, wirtschaftsjahrId)])
                {
                    // Corrections are keyed by BilanzbuchungId and looked up by the booking's
                    // Id.
                    if (dict.TryGetValue(buchung.Id, out var count))
                    {
                        buchung.VorprogrammKorrekturZaehler = count;
                        continue;
                    }

                    // Resets bookings without corrections so that a value from an earlier load
                    // does not remain.
                    buchung.VorprogrammKorrekturZaehler = 0;
                }
            }
        }

        /// <summary>
        /// Overload without a token; it cannot be cancelled.
        /// </summary>
        public void LoadUStVAMinderungen<T>(IEnumerable<T> buchungen) where T : BuchungBilanz
            => LoadUStVAMinderungen(buchungen, CancellationToken.None);
        /// <summary>
        /// Loads UStVA reduction info for the bookings and their Teilbuchungen. It picks, per
        /// mandant and UStVA year, whether the UStVASecond or the older UStVAFirst source applies.
        /// </summary>
        public void LoadUStVAMinderungen<T>(IEnumerable<T> buchungen, CancellationToken cancellationToken)
            where T : BuchungBilanz
        {
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            // Empty input returns without touching any booking.
            if (!buchungen.Any())
            {
                return;
            }

            var byMandantAndYear = new Dictionary<(long mandantId, long wirtschaftsjahrId, int year), List<T>>();
            foreach (var bu in buchungen)
            {
                // The year comes from the booking's UStVA date, so a Wirtschaftsjahr that spans
                // two calendar years can split into two buckets. For example, UStVA dates in Dec
                // 2023 and Jan 2024 end up in buckets 2023 and 2024.
                int year = BuchungBilanz.GetDatumBuchungUStVAWert(bu, out _).Year;
                if (!byMandantAndYear.TryGetValue((bu.MandantId, bu.WirtschaftsjahrId, year), out var buchungenMandantAndYear))
                {
                    byMandantAndYear.Add((bu.MandantId, bu.WirtschaftsjahrId, year), buchungenMandantAndYear = new List<T>());
                }

                buchungenMandantAndYear.Add(bu);
            }

            foreach (var keys in byMandantAndYear.Keys)
            {
                long mandantId = keys.mandantId;
                int year = keys.year;
                cancellationToken.ThrowIfCancellationRequested();

                // Flattens each booking and its parts into one id-keyed map whose values are
                // lists, so every object that shares an id gets the result. For example, booking 7
                // with parts 8 and 9 yields keys 7, 8 and 9.
                var dict = byMandantAndYear[(mandantId, keys.wirtschaftsjahrId, year)]
                    .Select(x => new IBuchung[] { x }.Union(x.Teilbuchungen))
                    .SelectMany(x => x).GroupBy(x => x.Id, x => x)
                    .ToDictionary(x => x.Key, x => x.ToList());

                // The year is narrowed to short for this check. The answer decides the data source
                // for the whole bucket.
                bool activeSecond = GetManager<UStVASecondManager>().IsActiveUStVASecond(mandantId, (short)year);
                if (activeSecond)
                {
                    LoadUStVAMinderungenUStVASecond(dict, cancellationToken);
                    continue;
                }

                LoadUStVAMinderungenUStVAFirst(dict, cancellationToken);
            }
        }

        /// <summary>
        /// Reads reductions directly from ustvaminderungen, including whether the entry is itself a
        /// cancellation and which booking cancelled it.
        /// </summary>
        private void LoadUStVAMinderungenUStVAFirst(Dictionary<long, List<IBuchung>> buchs, CancellationToken cancellationToken)
        {
            try
            {
                if (buchs == null)
                {
                    throw new ArgumentNullException(nameof(buchs));
                }

                var ids = buchs.Keys;
                if (ids.Count == 0)
                {
                    return;
                }

                // Clears earlier results first, so bookings without a row end up with a null
                // UStVAMinderung.
                foreach (var buchung in buchs.Values.SelectMany(x => x))
                {
                    buchung.UStVAMinderungLoaded = false;
                    buchung.UStVAMinderung = null;
                }

                // The storno join finds a non-deleted reduction whose stornobuchungid points at
                // this booking. Its booking's Nummer is returned as nummerStornoBuchung, or
                // nothing if no such row exists.
                string sqlCommand = @"
SELECT " + UStVAMinderungenManager.StandardFieldList.Replace("ustvaminderungen.", "mind.") + @", 
storniertDurchBb.Nummer AS nummerStornoBuchung
FROM " + UStVAMinderungenManager.StandardFromList + @" AS mind
LEFT JOIN " + UStVAMinderungenManager.StandardFromList + @" AS storno ON storno.geloescht = FALSE AND storno.stornobuchungid = mind.buchungid
LEFT JOIN buchungbilanzbase AS storniertDurchBb ON storniertDurchBb.id = storno.buchungid
WHERE mind.geloescht = FALSE AND mind.buchungid = ANY(@ids)";
                using (var sqlCmd = CreateCommand(sqlCommand, cancellationToken))
                {
                    sqlCmd.AddArrayParameter(DbType.Int64, "@ids", ParameterDirection.Input).Value = ids.ToArray();
                    using (var sqlReader = sqlCmd.ExecuteReader())
                    {
                        while (sqlReader.Read())
                        {
                            var ustVAMinderungen = new UStVAMinderungen();
                            // LoadFromReader reads the standard columns from index 0. The extra
                            // storno number is read afterwards by name.
                            UStVAMinderungenManager.LoadFromReader(sqlReader, ustVAMinderungen, 0);
                            if (buchs.TryGetValue(ustVAMinderungen.BuchungId, out var buchungen))
                            {
                                long nummerStornoBuchung = sqlReader.GetLong("nummerStornoBuchung");
                                // Every object with this id gets its own info instance. The third
                                // flag is whether this entry cancels another booking; the fourth
                                // is whether the joined storno number is non-zero. If several rows
                                // exist for one id, the last one wins.
                                buchungen.ForEach(x =>
                                {
                                    x.UStVAMinderung = new BuchungInfoUStVAMinderung(ustVAMinderungen.Kennziffer, ustVAMinderungen.MinderungFuer,
                                        ustVAMinderungen.StornoBuchungId != 0,
                                        (nummerStornoBuchung != 0),
                                        nummerStornoBuchung);
                                });
                            }
                        }
                    }
                }

                // Set only after the whole result has been read, so an exception before this point
                // leaves every object marked as not loaded.
                foreach (var buchung in buchs.Values.SelectMany(x => x))
                {
                    buchung.UStVAMinderungLoaded = true;
                }
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Gets the latest reductions for the ids from UStVASecondBuchungManager instead of
        /// querying directly. Unlike the first variant, it does not convert exceptions under
        /// cancellation.
        /// </summary>
        private void LoadUStVAMinderungenUStVASecond(Dictionary<long, List<IBuchung>> buchs, CancellationToken cancellationToken)
        {
            if (buchs == null)
            {
                throw new ArgumentNullException(nameof(buchs));
            }

            var ids = buchs.Keys;
            if (ids.Count == 0)
            {
                return;
            }

            // Resets all objects so that ids missing from the manager's result end with a null
            // reduction.
            foreach (var buchung in buchs.Values.SelectMany(x => x))
            {
                buchung.UStVAMinderungLoaded = false;
                buchung.UStVAMinderung = null;
            }

            var dict = GetManager<UStVASecondBuchungManager>().LoadLastUStVABuchungenMinderungen(ids, cancellationToken);
            foreach (var buchung in buchs.Values.SelectMany(x => x))
            {
                // Every object is marked loaded, whether or not the manager returned an entry for
                // its id.
                if (dict.TryGetValue(buchung.Id, out var ministrukt))
                {
                    buchung.UStVAMinderung = ministrukt;
                }

                buchung.UStVAMinderungLoaded = true;
            }
        }

        /// <summary>
        /// Overload without a token; it forwards CancellationToken.None to the overload that takes
        /// one.
        /// </summary>
        public void LoadSondermeldungOSS<T>(IEnumerable<T> buchungen)
            where T : BuchungBilanz
            => LoadSondermeldungOSS(buchungen, CancellationToken.None);
    }
}
