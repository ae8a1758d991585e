using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager
    {
        /// <summary>
        /// The cost centres booked in a fiscal year of a client, each with the cost units booked together with it
        /// (a posting without cost unit adds none). Caller: 025 ReportDataManager (the BWA by cost centres).
        /// </summary>
        public Dictionary<long, List<long>> LoadBebuchteKostenstellenTraeger(long mandantId, long wirtschaftsjahrId)
        {
            var result = new Dictionary<long, List<long>>();
            string sql = "SELECT DISTINCT kostenstelleid, kostentraegerid FROM " + StandardFromList
                + " WHERE geloescht = FALSE AND mandantid = @MandantId AND wirtschaftsjahrid = @WirtschaftsjahrId AND kostenstelleid > 0";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql, mandantId, wirtschaftsjahrId))
            {
                while (reader.Read())
                {
                    long kostenstelleId = System.Convert.ToInt64(reader.GetValue(0));
                    if (!result.TryGetValue(kostenstelleId, out List<long> kostentraeger))
                        result.Add(kostenstelleId, kostentraeger = new List<long>());
                    if (!reader.IsDBNull(1))
                    {
                        long kostentraegerId = System.Convert.ToInt64(reader.GetValue(1));
                        if (kostentraegerId > 0 && !kostentraeger.Contains(kostentraegerId))
                            kostentraeger.Add(kostentraegerId);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// The removed document assignments of the postings of a fiscal year (key: posting id), with
        /// <paramref name="mitGeloeschtenBuchungen"/> also the documents of removed postings. Item2 is the plain name of who
        /// removed it; this version keeps none apart from GeaendertVon, so it is null and the caller shows GeaendertVon.
        /// Caller: 025 ReportDataManager.FibuErf (the journal's log of removed documents).
        /// </summary>
        public Dictionary<long, List<Tuple<BuchungBilanzDokument, string>>> LoadDeletedFibuBuchungsdokumente(long mandantId, long wirtschaftsjahrId,
            bool mitGeloeschtenBuchungen, IEnumerable<long> buchungIds)
        {
            var result = new Dictionary<long, List<Tuple<BuchungBilanzDokument, string>>>();
            long[] ids = (buchungIds ?? Enumerable.Empty<long>()).Distinct().ToArray();
            for (int start = 0; start < ids.Length; start += 1000)
            {
                long[] chunk = ids.Skip(start).Take(1000).ToArray();
                string sql = "SELECT " + BuchungBilanzDokumentManager.StandardFieldList + ", " + Kanzlei.DokBaseManager.StandardFieldList
                    + " FROM " + BuchungBilanzDokumentManager.StandardFromList
                    + " INNER JOIN dokbase ON dokbase.id = buchungbilanzdokument.dokid"
                    + " INNER JOIN buchungbilanzbase ON buchungbilanzbase.id = buchungbilanzdokument.buchungid"
                    + " AND buchungbilanzbase.mandantid = @MandantId AND buchungbilanzbase.wirtschaftsjahrid = @WirtschaftsjahrId"
                    + " WHERE buchungbilanzdokument.buchungid IN (" + SachkontenManager.Placeholders("b", chunk.Length) + ")"
                    + " AND (buchungbilanzdokument.geloescht = TRUE OR (@MitGeloeschten = TRUE AND buchungbilanzbase.geloescht = TRUE))"
                    + " ORDER BY buchungbilanzdokument.buchungid, buchungbilanzdokument.id";
                var values = new List<object> { mandantId, wirtschaftsjahrId };
                values.AddRange(chunk.Cast<object>());
                values.Add(mitGeloeschtenBuchungen);
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql, values.ToArray()))
                {
                    while (reader.Read())
                    {
                        var zuordnung = new BuchungBilanzDokument();
                        BuchungBilanzDokumentManager.LoadFromReader(reader, zuordnung, 0);
                        var dokument = new Kanzlei.Dokument();
                        dokument.BeginInit();
                        Kanzlei.DokBaseManager.LoadFromReader(reader, dokument, BuchungBilanzDokumentManager.StandardFieldCount);
                        dokument.EndInit();
                        zuordnung.Dok = dokument;
                        if (!result.TryGetValue(zuordnung.BuchungId, out List<Tuple<BuchungBilanzDokument, string>> list))
                            result.Add(zuordnung.BuchungId, list = new List<Tuple<BuchungBilanzDokument, string>>());
                        list.Add(Tuple.Create(zuordnung, (string)null));
                    }
                }
            }
            return result;
        }
    }
}
