/*
 * Loads the documents attached to bookings, and counts bookings and their documents, for one
 * client, a booking type, optional amount marks and optional account ids. Each public method
 * resolves the fiscal-year ids, either from a date range or from the caller, and raises
 * OnBeforeLoadBuchungswerte with a BeforeLoadBuchungswerteEventArgs. It then lets
 * SqlGroupingBuchungenComplexe build the booking filter and wraps or extends it with its own
 * select list. The filter's range parameters come back as name/value pairs and are bound as Int64
 * array parameters before each command runs. LoadMinMaxCountBuchungen chooses between one combined
 * query, a number-span value and chunked count queries, depending on the number of accounts and
 * the highest booking number.
 */
namespace Vallalia.Rechnungswesen
{
   using Vallalia.Common;
   using Vallalia.ComponentModel;
   using Vallalia.Data;
   using Vallalia.Kanzlei;
   using Vallalia.Stamm.Kanzlei;
   using DrariRia;
   using System;
   using System.Collections.Concurrent;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Data;
   using System.Data.Common;
   using System.Linq;
   using System.Threading;
   using static Vallalia.Data.DbCommandExtensions;
   using static Vallalia.Data.VallaliaDataConnector;

   public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
   {
      /// <summary>
      /// Returns the undeleted booking documents of the client for the fiscal years overlapping
      /// beginn..ende, keyed by document id, each with its Dok and, when loadBuchung is set, its
      /// Buchung filled from the same row.
      /// </summary>
      public Dictionary<long, BuchungBilanzDokument> LoadDokumente(long mandantId, DateTime beginn, DateTime ende,
         BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> typKzs, IEnumerable<long> kontenIds, bool loadBuchung)
      {
         if (mandantId <= 0) throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));
         if (beginn == DateTime.MinValue) throw new ArgumentException("Kein Beginndatum angegeben.", nameof(beginn));
         if (ende == DateTime.MinValue) throw new ArgumentException("Kein Endedatum angegeben.", nameof(ende));
         if (ende < beginn) throw new ArgumentException("Endedatum kann nicht kleiner Beginndatum sein.", nameof(ende));

         var res = new Dictionary<long, BuchungBilanzDokument>();
         var wjIds = GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beginn, ende);
         // No fiscal year in the range means nothing can match, so an empty dictionary is returned
         // without running a query.
         if (wjIds.Count == 0) return res;

         // Duplicate account ids are dropped and the sequence is materialized once, so later
         // passes over it do not enumerate the caller's source again.
         kontenIds = kontenIds?.Distinct().ToList();

         var bbArgs = new BeforeLoadBuchungswerteEventArgs(mandantId, typ, wjIds,  beginn, ende, kontenIds);
         // The event is raised before the SQL is built, because bbArgs is handed to
         // SqlGroupingBuchungenComplexe afterwards.
         OnBeforeLoadBuchungswerte(bbArgs);

         // Column order matters to the reader: document fields, then dokbase fields, then the
         // constant marker column idxBuchungBilanzBase, then the booking fields, which appear only
         // with loadBuchung. The booking fields are rewritten from the buchungbilanzbase prefix to
         // the buchId alias of the subquery. Without loadBuchung the subquery selects only the id
         // needed for the join.
         var sql = @"
SELECT 
" + BuchungBilanzDokumentManager.StandardFieldList + @", 
" + DokBaseManager.StandardFieldList + @", 
0 AS idxBuchungBilanzBase
" + (!loadBuchung ? string.Empty : ", " + BuchungBilanzBaseManager.StandardFieldList.Replace("buchungbilanzbase.", "buchId.")) + @" FROM buchungbilanzdokument
INNER JOIN 
(
" + SqlGroupingBuchungenComplexe(Connection.ServerType, bbArgs, typKzs, kontenIds, 
         !loadBuchung ? " buchungbilanzbase.id " : BuchungBilanzBaseManager.StandardFieldList, out var rangeParams) + @"
) AS buchId ON buchId.id = buchungbilanzdokument.buchungid 
INNER JOIN dokbase ON dokbase.id = buchungbilanzdokument.dokid
WHERE buchungbilanzdokument.geloescht = FALSE
";

         using (var cmd = CreateCommand(sql))
         {
            // Every range parameter produced by the filter builder is bound here so the
            // placeholders in its SQL get their values.
            foreach (var (Name, Values) in rangeParams) cmd.AddArrayParameter(DbType.Int64, Name, ParameterDirection.Input).Value = Values;

            using (var rdr = cmd.ExecuteReader())
            {
               while (rdr.Read())
               {
                  var dok = new Dokument();
                  ((ISupportInitialize)dok).BeginInit();
                  // Dokbase columns start right after the document columns, so their ordinal
                  // offset is the document field count.
                  DokBaseManager.LoadFromReader(rdr, dok, BuchungBilanzDokumentManager.StandardFieldCount);
                  ((ISupportInitialize)dok).EndInit();

                  BuchungBilanzBase bb = null;
                  if (loadBuchung)
                  {
                     // Booking columns follow the marker column, so they start at its ordinal plus
                     // one; looking the marker up by name avoids counting the field lists before
                     // it.
                     var idxBuchung = rdr.GetOrdinal("idxBuchungBilanzBase");
                     bb = new BuchungBilanzBase();
                     ((ISupportInitialize)bb).BeginInit();
                     BuchungBilanzBaseManager.LoadFromReader(rdr, bb, idxBuchung + 1);
                     ((ISupportInitialize)bb).EndInit();
                  }

                  var doc = new BuchungBilanzDokument();
                  ((ISupportInitialize)doc).BeginInit();
                  // Document columns start at ordinal 0.
                  BuchungBilanzDokumentManager.LoadFromReader(rdr, doc, 0);
                  doc.Dok = dok;

                  if (bb != null) doc.Buchung = bb;
                  ((ISupportInitialize)doc).EndInit();
                  // Dictionary.Add throws if the same document id is read twice.
                  res.Add(doc.Id, doc);
               }
            }
         }

         return res;
      }

      #region Default-Überladungen der Count-Methoden mit Cancellation und use out params

      /// <summary>
      /// Same count without cancellation, passing the default token.
      /// </summary>
      public int LoadCountBuchungsdokumente(long mandantId, DateTime beginn, DateTime ende,
         BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> typKzs, IEnumerable<long> kontenIds, out long groesse)
         => LoadCountBuchungsdokumente(mandantId, beginn, ende, typ, typKzs, kontenIds, out groesse, default);

      /// <summary>
      /// Returns the number of undeleted booking documents in the filter and, through groesse, the
      /// sum of their dokbase sizes; unlike LoadDokumente this requires a type.
      /// </summary>
      public int LoadCountBuchungsdokumente(long mandantId, DateTime beginn, DateTime ende,
         BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> typKzs, IEnumerable<long> kontenIds, out long groesse, CancellationToken cancellationToken)
      {
         if (mandantId <= 0) throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
         if (typ == BuchungBilanzTypen.Undefiniert) throw new ArgumentException("Keinen Typ angegeben.", nameof(typ));

         if (beginn == DateTime.MinValue) throw new ArgumentException("Kein Beginndatum angegeben.", nameof(beginn));
         if (ende == DateTime.MinValue) throw new ArgumentException("Kein Endedatum angegeben.", nameof(ende));
         if (ende < beginn) throw new ArgumentException("Endedatum kann nicht kleiner Beginndatum sein.", nameof(ende));

         try
         {
            // groesse is set inside try so it has a value on every normal return, including the
            // early return when there are no fiscal years.
            groesse = 0;
            var rowCount = 0;
            var wjIds = GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beginn, ende);
            if (wjIds.Count == 0) return 0;

            kontenIds = kontenIds?.Distinct().ToList();

            var bbArgs = new BeforeLoadBuchungswerteEventArgs(mandantId, typ, wjIds, beginn, ende, kontenIds);
            OnBeforeLoadBuchungswerte(bbArgs);

            var sql = @"
SELECT COUNT(buchungbilanzdokument.id), SUM(doc.groesse) FROM buchungbilanzdokument
INNER JOIN 
(
" + SqlGroupingBuchungenComplexe(Connection.ServerType, bbArgs, typKzs, kontenIds, " buchungbilanzbase.id ", out var rangeParams) +
@"
) AS buchId ON buchId.id = buchungbilanzdokument.buchungid 
INNER JOIN dokbase AS doc ON doc.id = buchungbilanzdokument.dokid
WHERE buchungbilanzdokument.geloescht = FALSE
";

            using (var cmd = CreateCommand(sql, cancellationToken))
            {
               foreach (var (Name, Values) in rangeParams) cmd.AddArrayParameter(DbType.Int64, Name, ParameterDirection.Input).Value = Values;

               using (var rdr = cmd.ExecuteReader())
               {
                  // The aggregate query yields a single row; if none is read, both results stay 0.
                  if (rdr.Read())
                  {
                     rowCount = rdr.GetInt(0);
                     groesse = rdr.GetLong(1);
                  }
               }
            }

            return rowCount;
         }
         catch when(cancellationToken.IsCancellationRequested)
         {
            // Any exception raised while the token is cancelled is reported as an
            // OperationCanceledException carrying that token; failures without cancellation pass
            // through unchanged.
            throw new OperationCanceledException(cancellationToken);
         }
      }

      /// <summary>
      /// Counts bookings per calendar month of belegdatum for the given fiscal years, keyed by a
      /// MonatJahr built from the year and month columns.
      /// </summary>
      public Dictionary<MonatJahr, int> LoadCountMonthlyBuchungen(long mandantId, IEnumerable<long> wirtschaftsjahrIds,
         BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> typKzs, IEnumerable<long> kontenIds)
      {
         if (mandantId <= 0) throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
         // Here the fiscal years come from the caller, so an empty list is rejected instead of
         // yielding an empty result.
         if (wirtschaftsjahrIds == null || !wirtschaftsjahrIds.Any()) throw new ArgumentException("Keine Wirtschaftsjahr-Ids angegeben.", nameof(wirtschaftsjahrIds));
         if (typ == BuchungBilanzTypen.Undefiniert) throw new ArgumentException("Keinen Typ angegeben.", nameof(typ));

         kontenIds = kontenIds?.Distinct().ToList();

         // No date range is given here; both dates are passed as DateTime.MinValue together with
         // the caller's fiscal-year ids.
         var bbArgs = new BeforeLoadBuchungswerteEventArgs(mandantId, typ, wirtschaftsjahrIds, DateTime.MinValue, DateTime.MinValue, kontenIds);
         OnBeforeLoadBuchungswerte(bbArgs);

         // The filter's SELECT is extended with a GROUP BY on year and month of belegdatum,
         // computed with the PostgreSQL function date_part.
         var sql = @"
" + SqlGroupingBuchungenComplexe(Connection.ServerType, bbArgs, typKzs, kontenIds, " date_part('year', belegdatum), date_part('month', belegdatum), COUNT(*) ", out var rangeParams) +
@"
GROUP BY date_part('year', belegdatum), date_part('month', belegdatum)
";

         var res = new Dictionary<MonatJahr, int>();
         using (var cmd = CreateCommand(sql))
         {
            foreach (var (Name, Values) in rangeParams) cmd.AddArrayParameter(DbType.Int64, Name, ParameterDirection.Input).Value = Values;

            // Column 0 is the year and column 1 the month; GROUP BY yields each pair once, so Add
            // never meets a duplicate key.
            using (var rdr = cmd.ExecuteReader())
            {
               while (rdr.Read()) res.Add(new MonatJahr(rdr.GetInt(0), rdr.GetInt(1)), rdr.GetInt(2));
            }
         }

         return res;
      }

      /// <summary>
      /// Counts the bookings in the filter for the fiscal years overlapping beginn..ende; returns 0
      /// when no fiscal year overlaps or no row comes back.
      /// </summary>
      public long LoadCountBuchungen(long mandantId, DateTime beginn, DateTime ende,
         BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> typKzs, IEnumerable<long> kontenIds, CancellationToken cancellationToken = default)
      {
         if (mandantId <= 0) throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
         if (beginn == DateTime.MinValue) throw new ArgumentException("Kein Beginndatum angegeben.", nameof(beginn));
         if (ende == DateTime.MinValue) throw new ArgumentException("Kein Endedatum angegeben.", nameof(ende));
         if (beginn > ende) throw new ArgumentException("Beginndatum darf nicht größer als das Endedatum sein.", nameof(beginn));
         if (typ == BuchungBilanzTypen.Undefiniert) throw new ArgumentException("Keinen Typ angegeben.", nameof(typ));

         kontenIds = kontenIds?.Distinct().ToList();

         var wjIds = GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beginn, ende);
         if (wjIds.Count == 0) return 0;

         // Checked after the fiscal-year lookup, so a cancelled call does not go on to raise the
         // event and run the count.
         cancellationToken.ThrowIfCancellationRequested();

         var bbArgs = new BeforeLoadBuchungswerteEventArgs(mandantId, typ, wjIds, beginn, ende, kontenIds);
         OnBeforeLoadBuchungswerte(bbArgs);

         try
         {
            // The fallback supplies an empty command text instead of null if the builder returns
            // none.
            var sql = SqlGroupingBuchungenComplexe(Connection.ServerType, bbArgs, typKzs, kontenIds, " COUNT(*) ", out var rangeParams) ?? "";

            using (var cmd = CreateCommand(sql, cancellationToken))
            {
               foreach (var (Name, Values) in rangeParams) cmd.AddArrayParameter(DbType.Int64, Name, ParameterDirection.Input).Value = Values;

               using (var rdr = cmd.ExecuteReader())
               {
                  if (rdr.Read())
                     return rdr.GetLong(0);
               }
            }
         }
         catch when(cancellationToken.IsCancellationRequested)
         {
            throw new OperationCanceledException(cancellationToken);
         }

         return 0;
      }

      /// <summary>
      /// Ermittelt die niedrigste und die höchste Buchungsnummer und die Buchungsanzahl über die übergebenen
      /// Parameter.
      /// </summary>
      /// <param name="mandantId">Die Id des Mandanten, für den das Ermitteln erfolgen soll</param>
      /// <param name="min">Nimmt den min. Wert auf</param>
      /// <param name="max">Nimmt den max. Wert auf</param>
      /// <param name="count">Nimmt die Anzahl auf</param>
      public void LoadMinMaxCountBuchungen(long mandantId, long wirtschaftsjahrId,
         BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> typKzs, IEnumerable<long> kontenIds, DateTime beginn, DateTime ende, out long min, out long max, out long count)
      {
         // Unlike the other methods, no arguments are checked here; account ids are deduplicated
         // as elsewhere.
         kontenIds = kontenIds?.Distinct().ToList();

         // The single fiscal year is wrapped in an array because the event arguments take a
         // sequence.
         var bbArgs = new BeforeLoadBuchungswerteEventArgs(mandantId, typ, new[] { wirtschaftsjahrId }, beginn, ende, kontenIds);
         OnBeforeLoadBuchungswerte(bbArgs);

         long? maxNr = null;
         var useExpensiveQuery = false;

         // Only with more than 5000 accounts is the highest booking number read, through the
         // simpler filter without the account list. With 5000 or fewer accounts maxNr stays null
         // and the combined query is used.
         if ((kontenIds?.Count() ?? 0) > 5000)
         {
            // Höchste Buchungsnummer ermitteln
            // Bei großen Mengen lohnt sich diese Prüfung, weil dann viele Ids übergeben werden und der umfangreiche SQL-Ausdruck viel Zeit braucht

            maxNr = ExecuteScalarLong(Connection, SqlGroupingBuchungenDefault(Connection.ServerType, bbArgs, typKzs, " MAX(buchungbilanzbase.nummer) ", out var sqlTyp, out var sqlTypKz));
            const long threshold = 200000;

            // A null maxNr compares as false, so an empty result keeps the combined query.
            useExpensiveQuery = maxNr > threshold;
         }

         // The out values start at 0 so every early return leaves them defined.
         min = 0;
         max = 0;
         count = 0;

         // One query returns minimum, maximum and count together.
         if (!useExpensiveQuery)
         {
            var sql = SqlGroupingBuchungenComplexe(Connection.ServerType, bbArgs, typKzs, kontenIds, " MIN(buchungbilanzbase.nummer), MAX(buchungbilanzbase.nummer), COUNT(*) ", out var rangeParams);

            using (var cmd = CreateCommand(sql))
            {
               foreach (var (Name, Values) in rangeParams) cmd.AddArrayParameter(DbType.Int64, Name, ParameterDirection.Input).Value = Values;

               using (var rdr = cmd.ExecuteReader())
               {
                  if (rdr.Read())
                  {
                     min = rdr.GetLong(0);
                     max = rdr.GetLong(1);
                     count = rdr.GetLong(2);
                  }
               }
            }
            return;
         }

         {
            // On this path minimum and maximum are read first, without a count.
            var sql = SqlGroupingBuchungenComplexe(Connection.ServerType, bbArgs, typKzs, kontenIds, " MIN(buchungbilanzbase.nummer), MAX(buchungbilanzbase.nummer) ", out var rangeParams);

            using (var cmd = CreateCommand(sql))
            {
               foreach (var (Name, Values) in rangeParams) cmd.AddArrayParameter(DbType.Int64, Name, ParameterDirection.Input).Value = Values;

               using (var rdr = cmd.ExecuteReader())
               {
                  if (rdr.Read())
                  {
                     min = rdr.GetLong(0);
                     max = rdr.GetLong(1);
                  }
               }
            }

            // When both read as 0, no count is attempted and count stays 0.
            if (min == 0 && max == 0) return;

            maxNr ??= ExecuteScalarLong(Connection, SqlGroupingBuchungenDefault(Connection.ServerType, bbArgs, typKzs, " MAX(buchungbilanzbase.nummer) ", out _, out _));

            // Counting in chunks happens only with fewer than 10000 accounts and a highest number
            // of at most 500000. On this path there are already more than 5000 accounts and a
            // highest number above 200000.
            var splitQueries = false;
            if ((kontenIds?.Count() ?? 0) < 10000)
            {
               const long threshold = 500000;
               splitQueries = !(maxNr > threshold);
            }

            if (!splitQueries)
            {
               // Otherwise count is the span of booking numbers: min 101 and max 350000 give
               // 349900.
               count = max - min + 1;
               return;
            }

            // Die Ids bei mehr als 5.000 einzelnen Konten auf die einzelnen gesplitteten Abfragen aufteilen.

            var kontenList = new List<long>(kontenIds);

            // Each pass takes up to 5000 accounts off the front and adds their count, so 7200
            // accounts run as 5000 and then 2200. kontenIds is non-null here, since this path
            // requires more than 5000 of them.
            do
            {
               var cnt = Math.Min(5000, kontenList.Count);
               var kList = kontenList.GetRange(0, cnt);
               kontenList.RemoveRange(0, cnt);

               // Each chunk gets fresh rangeParams, which replace those of the min/max query and
               // are bound to that chunk's own command.
               sql = SqlGroupingBuchungenComplexe(Connection.ServerType, bbArgs, typKzs, kList, " COUNT(*) ", out rangeParams);

               using (var cmd = CreateCommand(sql))
               {
                  foreach (var (Name, Values) in rangeParams) cmd.AddArrayParameter(DbType.Int64, Name, ParameterDirection.Input).Value = Values;

                  using (var rdr = cmd.ExecuteReader())
                  {
                     if (rdr.Read())
                     {
                        count += rdr.GetLong(0);
                     }
                  }
               }

            } while (kontenList.Count > 0);
         }
      }
      #endregion

      /// <summary>
      /// Builds a plain SELECT over the client's undeleted bookings that have no hauptbuchungid,
      /// limited by SqlBuchungZeitraum to the search date and fiscal years of bbe, by type and
      /// optionally by amount marks. It has no account filter and no range parameters, and its
      /// values are written into the text as integers.
      /// </summary>
      private static string SqlGroupingBuchungenDefault(ServerTypes serverType, BeforeLoadBuchungswerteEventArgs bbe,
         IEnumerable<BuchungswertKennzeichen> typKzs, string sqlFields, out string sqlTyp, out string sqlTypKz)
      {
         // The type clause is also handed back through sqlTyp.
         sqlTyp = string.Format(" AND buchungbilanzbase.typ = {0} ", (int)bbe.Typ);
         sqlTypKz = string.Empty;

         if (typKzs != null)
         {
            // The integer value of each mark is appended, joined with ", " via Strings.AppendText.
            foreach (var typKz in typKzs) sqlTypKz = Strings.AppendText(sqlTypKz, ", ") + (int)typKz;

            // With null or empty typKzs no betragtyp clause is added, so bookings of every amount
            // mark match.
            if (!string.IsNullOrEmpty(sqlTypKz)) sqlTypKz = " AND buchungbilanzbase.betragtyp IN( " + sqlTypKz + " ) ";
         }

         return string.Format("SELECT {0} FROM buchungbilanzbase WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NULL AND buchungbilanzbase.mandantid = {1} AND {2} {3} {4} ",
            sqlFields, bbe.MandantId,
            SqlBuchungZeitraum(serverType, "buchungbilanzbase", bbe.BuchungSearchDate, bbe.WirtschaftsjahrIds, SqlBuchungZeitraumParamFlags.None),
            sqlTyp, sqlTypKz);
      }
   }
}
