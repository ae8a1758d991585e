/*
 * Loads depreciation postings (AfaBuchung) of fixed assets from the database by several filters,
 * links them to their balance postings, renumbers entry numbers, saves converted postings, removes
 * dummy postings and clears amounts. Every loader builds SQL from StandardFieldList and
 * StandardFromList and fills each row into a fresh object between BeginInit and EndInit through
 * LoadFromReader. The loader by asset ids reads eagerly into a list and then calls
 * LoadBilanzBuchungen, which fetches balance postings and their main postings in one UNION query
 * and links them by id. The mandant-based loaders are lazy iterators that keep a reader on
 * Connection open while they are enumerated. The renumbering methods first copy such a result into
 * a list and then write each changed posting back with UpdateExisting.
 */
namespace Vallalia.Anlag.Lib
{
    using Vallalia.Data;
    using Vallalia.Rechnungswesen;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Threading;

	/// <summary>
	/// Manager for depreciation postings; it reads and writes through the inherited Connection,
	/// CreateCommand, LoadFromReader, InsertNew, UpdateExisting and RemoveExisting, and reaches
	/// other managers through Pool.
	/// </summary>
	public class AfaAfaBuchungManager: AfaBuchungManager
    {
		public AfaAfaBuchungManager(String laufwerk)
			: base(laufwerk)
        {
        }

        public AfaAfaBuchungManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Overload that cannot be cancelled; it runs the same query and balance-posting step as
        /// the overload with a token.
        /// </summary>
        public IEnumerable<T> LoadBuchungen<T>(IEnumerable<long> wgIds, bool includeDeleted = false) where T : AfaBuchung, new()
        {
            return LoadBuchungen<T>(wgIds, includeDeleted, CancellationToken.None);
        }

        /// <summary>
        /// Liefert alle AfaBuchungen die sich auf die angegebenen Wirtschaftsgüter beziehen.
        /// </summary>
        /// <typeparam name="T">Type der AfaBuchung.</typeparam>
        /// <param name="wgIds">Ids der Wirtschaftsgüter.</param>
        /// <param name="includeDeleted">Gibt an, ob auch die gelöscht Datensätze mit einbezogen werden sollen, oder nicht.</param>
        /// <param name="cancellationToken">CancellationToken für den Abbruch der Ausführung.</param>
        /// <returns>Collektion von AfaBuchungen.</returns>
        public IEnumerable<T> LoadBuchungen<T>(IEnumerable<long> wgIds, bool includeDeleted, CancellationToken cancellationToken) where T : AfaBuchung, new()
        {
            // Any exception raised while the token is cancelled, whatever its type, is replaced by
            // OperationCanceledException; failures without a cancel request pass through
            // unchanged.
            try
            {
                // The result is filled eagerly, so the reader is closed and the whole set is
                // present before LoadBilanzBuchungen walks over it.
                List<T> list = new List<T>();
                // Turns the ids into the text of an IN list in MSSQL form; wgIds is enumerated
                // only here.
                string sqlInClause = VallaliaDbUtils.JoinCollection(wgIds, ServerTypes.MSSQL);
                string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE WirtschaftsgutId in ( " + sqlInClause + ")";
                if (!includeDeleted)
                {
                    // Appended after the IN clause, so with includeDeleted false a row must match
                    // an asset id and be undeleted.
                    sql += " AND geloescht = false";
                }
                // CreateCommand receives the token; if a cancel request makes the query fail, the
                // catch below turns that failure into OperationCanceledException.
                using (var cmd = CreateCommand(sql, cancellationToken))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row becomes a new T, and LoadFromReader fills it from column
                            // offset 0 between BeginInit and EndInit.
                            T rec = new T();
                            ((ISupportInitialize)rec).BeginInit();

                            LoadFromReader(reader, rec, 0);

                            ((ISupportInitialize)rec).EndInit();

                            list.Add(rec);
                        }
                    }
                }
                // Fills BilanzBuchung and, where present, its HauptBuchung on the loaded items; if
                // no item has a BilanzBuchungId above 0, nothing more is queried.
                LoadBilanzBuchungen(list, cancellationToken);
                return list;
            }
            catch when(cancellationToken.IsCancellationRequested)
            {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Overload without cancellation that returns the postings grouped by asset.
        /// </summary>
        public Dictionary<long, List<AfaBuchung>> LoadBuchungen(IEnumerable<long> wgIds, bool includeDeleted)
        {
            return this.LoadBuchungen(wgIds, includeDeleted, CancellationToken.None);
        }

        /// <summary>
        /// Liefert alle AfaBuchungen die sich auf die angegebenen Wirtschaftsgüter beziehen. Das Ergebnis wird in einem Dictionary
        /// gruppiert nach WirtschaftsgutId zurückgegeben.
        /// Wird der Parameter includeDeleted auf TRUE gesetzt, dann können auch Einträge gelöscht (Geloescht = TRUE) zurückgeliefeert werden.
        /// </summary>
        /// <param name="wgIds">Ids der Wirtschaftsgüter, für die die Buchungen ermittelt werden.</param>
        /// <param name="includeDeleted">Gibt an, ob auch die als geloescht markierten Buchungen berücksichtigt werden, oder nicht.</param>
        /// <param name="cancellationToken">Hinweis auf den Abbruch der Ausführung.</param>
        /// <returns>Collektion von AfaBuchungen.</returns>
        public Dictionary<long, List<AfaBuchung>> LoadBuchungen(IEnumerable<long> wgIds, bool includeDeleted, CancellationToken cancellationToken)
        {
            // Groups in reader order; postings a, b, c for assets 5, 7, 5 give {5: [a, c], 7:
            // [b]}.
            var result = new Dictionary<long, List<AfaBuchung>>();
            foreach (var buchung in LoadBuchungen<AfaBuchung>(wgIds, includeDeleted, cancellationToken))
            {
                // A list is created only when an asset's first posting arrives, so ids from wgIds
                // without postings have no key at all rather than an empty list.
                if (!result.TryGetValue(buchung.WirtschaftsgutId, out var wgBuchungen))
                {
                    wgBuchungen = new List<AfaBuchung>();
                    result.Add(buchung.WirtschaftsgutId, wgBuchungen);
                }
                wgBuchungen.Add(buchung);
            }
            return result;
        }

        /// <summary>
        /// Attaches balance postings to the given depreciation postings; afas is enumerated three
        /// times, so callers pass a materialized collection such as the list built above.
        /// </summary>
        internal void LoadBilanzBuchungen<T>(IEnumerable<T> afas, CancellationToken cancellationToken) where T: AfaBuchung
        {
            try
            {
                // An id of 0 or below means no link and is skipped; duplicate ids are kept and
                // only lengthen the IN list.
                var bilanzBuchungIds = new List<long>();
                foreach (var afa in afas)
                {
                    if (afa.BilanzBuchungId > 0)
                    {
                        bilanzBuchungIds.Add(afa.BilanzBuchungId);
                    }
                }
                // Without any linked balance posting the method ends here and issues no query.
                if (bilanzBuchungIds.Count == 0)
                {
                    return;
                }

                var bBuchungen = new Dictionary<long, BuchungBilanzBase>();
                // The distinct asset ids only feed the optional filters {4} and {11}, which are
                // added when there are fewer than 100 assets; with 150 assets both stay empty and
                // all linked balance postings of the mandant are read, more rows but the same
                // links, because matching below is by id.
                var wgIds = afas.Select(x => x.WirtschaftsgutId).Distinct().ToList();
                // The mandant is read from the first collected balance posting and then restricts
                // both parts of the query, so balance postings of any other mandant cannot be
                // found.
                var mandId = VallaliaDataConnector.ExecuteScalarLong(Connection, "SELECT mandantid FROM buchungbilanzbase WHERE id = " + bilanzBuchungIds[0].ToString());
                cancellationToken.ThrowIfCancellationRequested();

                // The first part returns the balance postings referenced by depreciation rows
                // (alias buch); the second returns the main postings (alias hb) of those balance
                // postings that have a hauptbuchungid. The table name in the field list is
                // replaced by the alias so the columns come from buch or hb. {5} and {12} restrict
                // buch.id only when fewer than 1000 balance ids were collected.
                var sql = string.Format(
                    @"(
                     SELECT DISTINCT {0} 
                     FROM {1} AS buch, {2} AS afa 
                     WHERE buch.mandantid = {3} AND buch.id = afa.bilanzbuchungid  
                        {4}
                        {5}
                    )UNION(
                     SELECT DISTINCT {6} 
                     FROM {7} AS buch 
                     INNER JOIN {8} AS afa ON afa.bilanzbuchungid = buch.id
                     INNER JOIN buchungbilanzbase AS hb ON buch.mandantid = {9} AND hb.id = buch.hauptbuchungid AND buch.hauptbuchungid IS NOT NULL 
                     WHERE buch.mandantid = {10} AND buch.id = afa.bilanzbuchungid 
                        {11}
                        {12}
                    )",
                    BuchungBilanzBaseManager.StandardFieldList.Replace(BuchungBilanzBaseManager.StandardFromList, "buch"),    //0
                    BuchungBilanzBaseManager.StandardFromList,                                                                    //1
                    AfaBuchungManager.StandardFromList,                                                                           //2
                    mandId,                                                                                                       //3
                    wgIds.Count < 100 ? " AND afa.wirtschaftsgutid IN( " + VallaliaDbUtils.JoinCollection(wgIds) + " ) " : string.Empty,  //4
                    bilanzBuchungIds.Count < 1000 ? " AND buch.id IN( " + VallaliaDbUtils.JoinCollection(bilanzBuchungIds) + " ) " : string.Empty,    //5

                    BuchungBilanzBaseManager.StandardFieldList.Replace(BuchungBilanzBaseManager.StandardFromList, "hb"),          //6
                    BuchungBilanzBaseManager.StandardFromList,                                                                    //7
                    AfaBuchungManager.StandardFromList,                                                                           //8
                    mandId,                                                                                                       //9
                    mandId,                                                                                                       //10
                    wgIds.Count < 100 ? " AND afa.wirtschaftsgutid IN( " + VallaliaDbUtils.JoinCollection(wgIds) + " ) " : string.Empty,  //11
                    bilanzBuchungIds.Count < 1000 ? " AND buch.id IN( " + VallaliaDbUtils.JoinCollection(bilanzBuchungIds) + " ) " : string.Empty    //12
                    );

                // Each returned row is loaded as a BuchungBilanzBase and indexed by its Id.
                using (var cmd = CreateCommand(sql, cancellationToken))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var bBuchung = new BuchungBilanzBase();
                            ((ISupportInitialize)bBuchung).BeginInit();

                            BuchungBilanzBaseManager.LoadFromReader(reader, bBuchung, 0);
                            ((ISupportInitialize)bBuchung).EndInit();

                            // Only the first row for an id is stored, so a posting that arrives
                            // from both parts of the query is kept once.
                            if (!bBuchungen.ContainsKey(bBuchung.Id))
                            {
                                bBuchungen.Add(bBuchung.Id, bBuchung);
                            }
                        }
                    }
                }

                // Links each item to its loaded balance posting; an item whose balance id was not
                // returned keeps its previous BilanzBuchung.
                foreach (var wg in afas)
                {
                    var ab = (AfaBuchung)wg;
                    if (ab.BilanzBuchungId > 0 && bBuchungen.TryGetValue(ab.BilanzBuchungId, out var bBuchung))
                    {
                        ab.BilanzBuchung = bBuchung;
                        // The main posting is found in the same dictionary because the second part
                        // of the query loaded it there.
                        if (ab.BilanzBuchung.HauptBuchungId > 0 && bBuchungen.TryGetValue(ab.BilanzBuchung.HauptBuchungId, out bBuchung))
                        {
                            ab.BilanzBuchung.HauptBuchung = bBuchung;
                        }
                        // Whatever the assignments did to Changed, the item leaves this method
                        // marked unchanged, as it came from the database.
                        ab.Changed = false;
                    }
                }
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Lazy iterator: the SQL is built and run on the first MoveNext, not when the method is
        /// called.
        /// </summary>
        public IEnumerable<T> LoadBuchungen<T>(long mandId, Buchungsarten buchungsart, int zrNr) where T : AfaBuchung, new()
        {
            // The nested subqueries lead from the mandant's wgposition rows over
            // wgpositionwgkonten and wgkontowgliste to the asset ids; buchungsart goes in as its
            // integer value.
            var sql = "SELECT " + StandardFieldList
                        + " FROM " + StandardFromList
                        + " WHERE geloescht = false and buchungsherkunft = " + ((int)buchungsart).ToString() + " and zeitraumnummer= " + zrNr.ToString()
                        + " and  WirtschaftsgutId in (select id from wirtschaftsgut where id in (select wglisteid from wgkontowgliste where wgkontoid in (select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid=" + mandId.ToString() + "))))";
            // The reader stays open on Connection until the caller finishes or disposes the
            // enumeration; UpdateHbErfassungsnummern copies the results into a list before it
            // writes.
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
            {
                while (reader.Read())
                {
                    T wg = new T();
                    ((ISupportInitialize)wg).BeginInit();

					LoadFromReader(reader, wg, 0);

                    ((ISupportInitialize)wg).EndInit();

                    yield return wg;
                }
            }
        }

        /// <summary>
        /// Same asset chain as above, with no origin or period filter: every undeleted posting of
        /// the mandant's assets.
        /// </summary>
        public IEnumerable<T> LoadBuchungen<T>(long mandId) where T : AfaBuchung, new()
        {
            var sql = "SELECT " + StandardFieldList
                        + " FROM " + StandardFromList
                        + " WHERE geloescht = false and  WirtschaftsgutId in (select id from wirtschaftsgut where id in (select wglisteid from wgkontowgliste where wgkontoid in (select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid=" + mandId.ToString() + "))))";
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
            {
                while (reader.Read())
                {
                    T wg = new T();
                    ((ISupportInitialize)wg).BeginInit();

					LoadFromReader(reader, wg, 0);

                    ((ISupportInitialize)wg).EndInit();

                    yield return wg;
                }
            }
        }

        /// <summary>
        /// Marked obsolete in favour of the overload with start and ende; it adds a filter on the
        /// entry number.
        /// </summary>
        [Obsolete("Methode mit start und ende benutzen", false)]
        public IEnumerable<T> LoadBuchungen<T>(long mandId, Buchungsarten buchungsart, int zrNr, int erfnr) where T : AfaBuchung, new()
        {
            var sql = "SELECT " + StandardFieldList
                        + " FROM " + StandardFromList
                        + " WHERE geloescht = false and buchungsherkunft = " + ((int)buchungsart).ToString() + " and zeitraumnummer= " + zrNr.ToString() + " and Erfassungsnummer= " + erfnr.ToString()
                        + " and  WirtschaftsgutId in (select id from wirtschaftsgut where id in (select wglisteid from wgkontowgliste where wgkontoid in (select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid=" + mandId.ToString() + "))))";
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
            {
                while (reader.Read())
                {
                    T wg = new T();
                    ((ISupportInitialize)wg).BeginInit();

					LoadFromReader(reader, wg, 0);

                    ((ISupportInitialize)wg).EndInit();

                    yield return wg;
                }
            }
        }

        /// <summary>
        /// Both date bounds are inclusive, and the rows come ordered by id.
        /// </summary>
        public IEnumerable<T> LoadBuchungen<T>(long mandId, Buchungsarten buchungsart, DateTime start, DateTime ende, int erfnr) where T : AfaBuchung, new()
        {
            var sql = "SELECT " + StandardFieldList
                        + " FROM " + StandardFromList
                        + " WHERE geloescht = false and buchungsherkunft = @herkunft and buchungsdatum >= @start and buchungsdatum <= @ende and Erfassungsnummer= @erfNr"
                        + " and  WirtschaftsgutId in (select id from wirtschaftsgut where id in (select wglisteid from wgkontowgliste where wgkontoid in (select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid=@mandId)))) Order By id";
            // The values follow the order of their placeholders in the SQL text: @herkunft,
            // @start, @ende, @erfNr, @mandId.
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql, (int)buchungsart, start, ende, erfnr, mandId))
            {
                while (reader.Read())
                {
                    T wg = new T();
                    ((ISupportInitialize)wg).BeginInit();

					LoadFromReader(reader, wg, 0);

                    ((ISupportInitialize)wg).EndInit();

                    yield return wg;
                }
            }
        }

        /// <summary>
        /// Reads the postings of one asset, selected only by wg.Id; this query has no geloescht
        /// filter, so deleted postings are returned too.
        /// </summary>
        public IEnumerable<T> LoadBuchungen<T>(AfaWirtschaftsgut wg, Buchungsarten buchungsart, int zrNr, int erfnr) where T : AfaBuchung, new()
        {
            var sql = "SELECT " + StandardFieldList
                        + " FROM " + StandardFromList
                        + " WHERE buchungsherkunft = " + ((int)buchungsart).ToString() + " and zeitraumnummer= " + zrNr.ToString() + " and Erfassungsnummer= " + erfnr.ToString()
                        + " and  WirtschaftsgutId = " + wg.Id.ToString();
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
            {
                while (reader.Read())
                {
                    T result = new T();
                    ((ISupportInitialize)result).BeginInit();

					LoadFromReader(reader, result, 0);

                    ((ISupportInitialize)result).EndInit();

                    yield return result;
                }
            }
        }

        /// <summary>
        /// Every matching row is loaded into the same variable, so with three matches the third one
        /// is returned, and null when there is none.
        /// </summary>
        public AfaBuchung LoadBuchung(long mandId, Buchungsarten buchungsart, int zrNr, int erfnr)
        {
            var sql = "SELECT " + StandardFieldList
                        + " FROM " + StandardFromList
                        + " WHERE geloescht = false and buchungsherkunft = " + ((int)buchungsart).ToString() + " and zeitraumnummer= " + zrNr.ToString() + " and Erfassungsnummer= " + erfnr.ToString()
                        + " and  WirtschaftsgutId in (select id from wirtschaftsgut where id in (select wglisteid from wgkontowgliste where wgkontoid in (select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid=" + mandId.ToString() + "))))";
            AfaBuchung wg = null;
            // SingleResult only limits the reader to the first result set, not to one row.
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, sql))
            {
                while (reader.Read())
                {
                    wg = new AfaBuchung();
                    ((ISupportInitialize)wg).BeginInit();

					LoadFromReader(reader, wg, 0);

                    ((ISupportInitialize)wg).EndInit();
                }
            }
            return wg;
        }

        /// <summary>
        /// Lazy iterator over the undeleted postings that point to the given balance posting.
        /// </summary>
        public IEnumerable<T> LoadBuchungenAbschluss<T>(long buchungBilanzBaseId) where T : AfaBuchung, new()
        {
            var sql = "SELECT " + StandardFieldList
                        + " FROM " + StandardFromList
                        + " WHERE geloescht = false AND bilanzbuchungid = " + buchungBilanzBaseId.ToString();
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
            {
                while (reader.Read())
                {
                    T result = new T();
                    ((ISupportInitialize)result).BeginInit();

					LoadFromReader(reader, result, 0);

                    ((ISupportInitialize)result).EndInit();

                    yield return result;
                }
            }
        }

        /// <summary>
        /// Same as the single-id version, with the ids joined into an IN list.
        /// </summary>
        public IEnumerable<T> LoadBuchungenAbschluss<T>(IEnumerable<long> buchungBilanzBaseIds) where T : AfaBuchung, new()
        {
            var sql = "SELECT " + StandardFieldList
                        + " FROM " + StandardFromList
                        + " WHERE geloescht = false AND bilanzbuchungid in (" + VallaliaDbUtils.JoinCollection(buchungBilanzBaseIds) + ")";
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
            {
                while (reader.Read())
                {
                    T result = new T();
                    ((ISupportInitialize)result).BeginInit();

					LoadFromReader(reader, result, 0);

                    ((ISupportInitialize)result).EndInit();

                    yield return result;
                }
            }
        }

        /// <summary>
        /// Closes the gap left by an entry number: with erfNr 3 and postings 1, 2, 4, 5 the numbers
        /// become 1, 2, 3, 4. It returns true in every case that does not throw.
        /// </summary>
        public bool UpdateHbErfassungsnummern(Buchungsarten buchungsarten, long mandId, int zrNr, int erfNr)
        {
            // The lazy result is copied into a list first, so its reader is closed before
            // UpdateExisting runs.
            var buchungen = new List<Vallalia.Rechnungswesen.AfaBuchung>(LoadBuchungen<Vallalia.Rechnungswesen.AfaBuchung>(mandId, buchungsarten, zrNr));
            foreach (var buchung in buchungen)
            {
                if (buchung.Erfassungsnummer > erfNr)
                {
                    buchung.Erfassungsnummer--;
                    // Only postings whose number actually changed are written back.
                    this.UpdateExisting(buchung);
                }
            }
            return true;
        }

        /// <summary>
        /// Each pair maps an old number (Value) to a new one (Key); a pair with Key 10 and Value 1
        /// turns entry number 1 into 10.
        /// </summary>
        public void RenummeriereHbErfassungsnummern(Buchungsarten buchungsarten, long mandId, int zrNr, List<KeyValuePair<long, long>> erfNummern)
        {
            // The postings are loaded once, before any change, so with pairs 1→2 and 2→3 a posting
            // that was 1 ends at 2 and is not moved on to 3.
            var buchungen = new List<Vallalia.Rechnungswesen.AfaBuchung>(LoadBuchungen<Vallalia.Rechnungswesen.AfaBuchung>(mandId, buchungsarten, zrNr));
            foreach (var buchung in buchungen)
            {
                foreach (var erfNr in erfNummern)
                {
                    if (buchung.Erfassungsnummer == erfNr.Value)
                    {
                        buchung.Erfassungsnummer = (int)erfNr.Key;
                        UpdateExisting(buchung);
                        // Only the first matching pair applies, so each posting is changed and
                        // written at most once.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the new postings of an asset's converted posting collection, either by direct
        /// insert or through a depreciation booking.
        /// </summary>
        [ReadWriteDbAccess]
        public void SaveBilMoGUebernahmeBuchungen(AfaWgPositionCollection positionen, AfaWirtschaftsgut wg)
        {
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }
            if (wg.BuchungHbCollection == null)
            {
                throw new Exception("Die Buchungsauflistung des Wirtschaftsgutes darf nicht null sein");
            }
            // A changed asset is updated before any posting is written.
            if (wg.Changed)
            {
                this.Pool.GetManager<AfaWirtschaftsgutManager>().UpdateExisting(wg);
            }
            bool saveDone = false;
            bool retried = false;

            // Opens the master database of the asset's StammMandant by its number; it is passed to
            // every AfaCalculator.BuchenAbschreibung call and disposed after the loop.
            using (var hmddb = new VallaliaDbConnection(Pool.Laufwerk, VallaliaDbTypEnum.VallaliaStammDb, (uint)wg.StammMandant.Nummer, false))
            {
                // On an InvalidOperationException the whole conversion and save runs again once.
                // If the second pass fails too, the exception is passed on. Postings inserted before the failure
                // now have an Id other than 0, so the next pass no longer inserts them with
                // InsertNew.
                while (!saveDone)
                {
                    try
                    {
                        // The conversion runs again on every pass, so a retry starts from a
                        // freshly converted collection.
                        wg.ConvertSbBuchungColToHbBuchungCol();

                        foreach (AfaBuchung buchung in wg.BuchungHbCollection)
                        {
                            // New, changed postings of these five kinds are inserted directly;
                            // postings that already have an Id or are unchanged fall through both
                            // branches.
                            if ((buchung.Changed && buchung.Id == 0) && ((((buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung) || (buchung.AfaBuchungsart == AfaWgBuchungsart.AnschaffungZeitraumerwerb)) || (buchung.AfaBuchungsart == AfaWgBuchungsart.Korrektur)) || ((buchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung) || (buchung.AfaBuchungsart == AfaWgBuchungsart.AfaKostenrechner))))
                            {
                                this.InsertNew(buchung);
                            }
                            else if ((buchung.Changed && buchung.Id == 0)
                                    && (((buchung.AfaBuchungsart != AfaWgBuchungsart.Teilwert) && (buchung.AfaBuchungsart != AfaWgBuchungsart.Stichtagsabschl)) && ((buchung.AfaBuchungsart != AfaWgBuchungsart.Bruttowert) && (buchung.AfaBuchungsart != AfaWgBuchungsart.Abschreibung)))
                                    && (buchung.AfaBuchungsart != AfaWgBuchungsart.Feststellung))
                            {
                                // Every other new, changed posting except Teilwert,
                                // Stichtagsabschl, Bruttowert, Abschreibung and Feststellung is
                                // booked by building a correction booking for the trade balance
                                // sheet from the posting.
                                AfaAccessFibuBuchung zuBuchung = new AfaAccessFibuBuchung();
                                zuBuchung.IsKorrekturBilmog = true;
                                zuBuchung.AfaWgBuchungsart = buchung.AfaBuchungsart;
                                zuBuchung.AfaWgNr = wg.Nummer;
                                zuBuchung.AnzahlKorrekturen = buchung.AnzahlKorrektur;
                                // The amount depends on the kind: Zugang from Zugang, unplanned
                                // depreciation from AusserPlanAfA, Abgang from Abgang; the
                                // remaining kinds get no KontoBetrag here.
                                if ((buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang) || (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung))
                                {
                                    zuBuchung.KontoBetrag = buchung.Zugang;
                                }
                                else if (buchung.AfaBuchungsart == AfaWgBuchungsart.AusserplanmaessigeAfa)
                                {
                                    zuBuchung.KontoBetrag = buchung.AusserPlanAfA;
                                }
                                else if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                                {
                                    zuBuchung.KontoBetrag = buchung.Abgang;
                                    // For Abgang, and below for Teilwertabschreibung and Sbwert,
                                    // TeilwertAktMonat is passed on as InclusiveAbgangsMonat.
                                    zuBuchung.InclusiveAbgangsMonat = buchung.TeilwertAktMonat;
                                }
                                else if ((buchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung) || (buchung.AfaBuchungsart == AfaWgBuchungsart.Sbwert))
                                {
                                    zuBuchung.InclusiveAbgangsMonat = buchung.TeilwertAktMonat;
                                }
                                zuBuchung.Datum = buchung.Buchungsdatum;
                                zuBuchung.Erfassungsnummer = buchung.Erfassungsnummer;
                                zuBuchung.ZrNr = (uint)buchung.ZeitraumNummer;
                                zuBuchung.BuchungsArt = buchung.Buchungsherkunft;
                                zuBuchung.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                                // The booking is done by AfaCalculator with the master database
                                // connection, the pool, the positions and the asset.
                                AfaCalculator.BuchenAbschreibung(hmddb, Pool, wg.StammMandant, positionen, wg, zuBuchung);
                            }
                        }
                        // Reached only when the whole collection was processed without an
                        // exception.
                        saveDone = true;
                    }
                    catch (System.InvalidOperationException) when (!retried)
                    {
                        // Any other exception type ends the method at once, with no retry.
                        saveDone = false;
                        retried = true;
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt die DummyAfabuchung
        /// </summary>
        /// <param name="zr">Zeitraum der zu berechnen in dem der Abgang enthalden ist</param>
        /// <param name="wg">Wirtschaftsgut des Anlagenzugang</param>
        public void RemoveDummyAfaBuchung(AfaZeitraum zr, AfaWirtschaftsgut wg)
        {
            // Both arguments are checked before the asset's collection is searched.
            if (zr == null)
            {
                throw new ArgumentNullException("zr");
            }
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }

            // bestimme AfaDummybuchung aus afaKollektion des Bestands
            AfaBuchung dummyAbschliessen = null;
            // Looks in the asset's HB posting collection for the dummy yearly depreciation posting
            // at the end of the period; if none is found, nothing happens.
            dummyAbschliessen = wg.BuchungHbCollection.FindDummyJahresAbschreibungsbuchung(zr.Ende);
            if (dummyAbschliessen != null)
            {
                // The posting is flagged as deleted in memory as well as removed through
                // RemoveExisting.
                dummyAbschliessen.Geloescht = true;
                RemoveExisting(dummyAbschliessen);
            }
        }

        /// <summary>
        /// Same as RemoveDummyAfaBuchung, but the search also filters on the posting origin
        /// herkunft.
        /// </summary>
        internal void RemoveDummyVollabgangAbschreibung(AfaZeitraum zr, AfaWirtschaftsgut wg, Buchungsarten herkunft)
        {
            if (zr == null)
            {
                throw new ArgumentNullException("zr");
            }
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }

            // bestimme AfaDummybuchung aus afaKollektion des Bestands
            AfaBuchung dummyAbschliessen = null;
            dummyAbschliessen = wg.BuchungHbCollection.FindDummyJahresAbschreibungsbuchung(zr.Ende, herkunft);
            if (dummyAbschliessen != null)
            {
                dummyAbschliessen.Geloescht = true;
                RemoveExisting(dummyAbschliessen);
            }
        }

        /// <summary>
        /// Clears the amounts of a posting in memory: every decimal value becomes 0, IABGrundRGM
        /// its default and SonderafaStichtag DateTime.MinValue. Ids, dates, kind and entry number
        /// stay as they are, and nothing is saved here.
        /// </summary>
        internal void ResetBuchung(AfaBuchung parentAnschaffung)
        {
            parentAnschaffung.AfaBeginnWj = 0.0M;
            parentAnschaffung.AfaEndeWj = 0.0M;
            parentAnschaffung.AfaGebucht = 0.0M;
            parentAnschaffung.AfaKum = 0.0M;
            parentAnschaffung.AfaLaufend = 0.0M;
            parentAnschaffung.AHK = 0.0M;
            parentAnschaffung.AHKAbzugsbetrag = 0.0M;
            parentAnschaffung.AHKAlternativ = 0.0M;
            parentAnschaffung.AHKUrspruenglich = 0.0M;
            parentAnschaffung.AusserPlanAfA = 0.0M;
            parentAnschaffung.BuchwertAktuell = 0.0M;
            parentAnschaffung.IAB = 0.0M;
            parentAnschaffung.IABBetragRGM = 0.0M;
            parentAnschaffung.IABGrundRGM = default(AfaIABGrundRGM);
            parentAnschaffung.Jahresleistung = 0.0M;
            parentAnschaffung.KorrekturBilMoG = 0.0M;
            parentAnschaffung.RestbuchwertBeginnWj = 0.0M;
            parentAnschaffung.RestbuchwertEndeW = 0.0M;
            parentAnschaffung.Restleistung = 0.0M;
            parentAnschaffung.SAfaKum = 0.0M;
            parentAnschaffung.SAfaLfd = 0.0M;
            parentAnschaffung.SonderafaGebucht = 0.0M;
            parentAnschaffung.SonderafaGesamt = 0.0M;
            parentAnschaffung.SonderafaRest = 0.0M;
            parentAnschaffung.SonderafaStichtag = DateTime.MinValue;
            parentAnschaffung.SonderAfaZuschreibung = 0.0M;
            parentAnschaffung.Umbuchung = 0.0M;
            parentAnschaffung.Zugang = 0.0M;
            parentAnschaffung.ZuschreibungenWj = 0.0M;
        }
    }
}
