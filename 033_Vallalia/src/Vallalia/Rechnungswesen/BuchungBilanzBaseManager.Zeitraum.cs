using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Date ranges of the (not deleted) bookings of a fiscal year, which the client editor checks before the year's dates,
    /// tax method or chart of accounts change (written from the callers in 095 EditMandantControl).
    /// </summary>
    public partial class BuchungBilanzBaseManager
    {
        /// <summary>
        /// The earliest and latest document date of the client's bookings in the fiscal year; both <see cref="DateTime.MinValue"/>
        /// when there are none. Only the accounts in <paramref name="kontoIds"/> (as account or contra account) and the types in
        /// <paramref name="typen"/> count, where given; <paramref name="buchungscodes"/> are left out with
        /// <paramref name="ohneBuchungscodes"/>, else only they count. // guess: the meaning of the flag and of the two filters
        /// </summary>
        public void LoadBelegdatumMinMax(long mandantId, long wirtschaftsjahrId, IEnumerable<long> kontoIds, IEnumerable<BuchungBilanzTypen> typen,
            IEnumerable<Buchungscodes> buchungscodes, bool ohneBuchungscodes, out DateTime belegdatumMin, out DateTime belegdatumMax)
        {
            var sql = new StringBuilder("SELECT MIN(b.belegdatum), MAX(b.belegdatum) FROM " + StandardFromList
                + " b WHERE b.geloescht = FALSE AND b.mandantid = @MandantId AND b.wirtschaftsjahrid = @WirtschaftsjahrId");
            var values = new List<object> { mandantId, wirtschaftsjahrId };
            long[] konten = kontoIds?.Distinct().ToArray() ?? new long[0];
            if (konten.Length > 0)
            {
                sql.Append(" AND (b.kontoid IN (").Append(SachkontenManager.Placeholders("k", konten.Length))
                   .Append(") OR b.gkontoid IN (").Append(SachkontenManager.Placeholders("g", konten.Length)).Append("))");
                values.AddRange(konten.Cast<object>());
                values.AddRange(konten.Cast<object>());
            }
            int[] arten = typen?.Select(x => (int)x).Distinct().ToArray() ?? new int[0];
            if (arten.Length > 0)
            {
                sql.Append(" AND b.typ IN (").Append(SachkontenManager.Placeholders("t", arten.Length)).Append(")");
                values.AddRange(arten.Cast<object>());
            }
            int[] codes = buchungscodes?.Select(x => (int)x).Distinct().ToArray() ?? new int[0];
            if (codes.Length > 0)
            {
                sql.Append(ohneBuchungscodes ? " AND COALESCE(b.buchungscode, -1) NOT IN (" : " AND b.buchungscode IN (")
                   .Append(SachkontenManager.Placeholders("c", codes.Length)).Append(")");
                values.AddRange(codes.Cast<object>());
            }
            ReadMinMax(sql.ToString(), values.ToArray(), out belegdatumMin, out belegdatumMax);
        }

        /// <summary>
        /// Whether the client has (not deleted) bookings in the fiscal year (caller: EditMandantControl, which keeps such a year).
        /// </summary>
        public bool HasBuchungen(long mandantId, long wirtschaftsjahrId)
        {
            return VallaliaDataConnector.ExecuteScalar(Connection, "SELECT 1 FROM " + StandardFromList
                + " b WHERE b.geloescht = FALSE AND b.mandantid = @MandantId AND b.wirtschaftsjahrid = @WirtschaftsjahrId LIMIT 1",
                mandantId, wirtschaftsjahrId) != null;
        }

        /// <summary>
        /// The earliest and latest service date or invoice receipt date of the client's bookings that fall into the fiscal year by
        /// that date (the year's bookings by service date / invoice receipt); both <see cref="DateTime.MinValue"/> when there are none.
        /// </summary>
        public void LoadLeistungsdatumRechnungseingangMinMax(long mandantId, long wirtschaftsjahrId, ref DateTime min, ref DateTime max)
        {
            ReadMinMax("SELECT MIN(b.leistungsdatum), MAX(b.leistungsdatum) FROM " + StandardFromList
                + " b WHERE b.geloescht = FALSE AND b.mandantid = @MandantId AND b.leistungsdatumwirtschaftsjahrid = @WirtschaftsjahrId",
                new object[] { mandantId, wirtschaftsjahrId }, out DateTime ldMin, out DateTime ldMax);
            ReadMinMax("SELECT MIN(b.rechnungseingang), MAX(b.rechnungseingang) FROM " + StandardFromList
                + " b WHERE b.geloescht = FALSE AND b.mandantid = @MandantId AND b.rechnungseingangwirtschaftsjahrid = @WirtschaftsjahrId",
                new object[] { mandantId, wirtschaftsjahrId }, out DateTime reMin, out DateTime reMax);
            min = ldMin == DateTime.MinValue ? reMin : reMin == DateTime.MinValue ? ldMin : (ldMin < reMin ? ldMin : reMin);
            max = ldMax > reMax ? ldMax : reMax;
        }

        /// <summary>
        /// The fiscal years among <paramref name="wirtschaftsjahrIds"/> that hold bookings of the client by service date or invoice
        /// receipt date; deleted bookings count only without <paramref name="ohneGeloeschte"/>. // guess: the meaning of the flag
        /// </summary>
        public HashSet<long> HasBuchungenLeistungsdatumRechnungseingang(long mandantId, IEnumerable<long> wirtschaftsjahrIds, bool ohneGeloeschte)
        {
            long[] ids = wirtschaftsjahrIds?.Distinct().ToArray() ?? new long[0];
            if (ids.Length == 0)
                return new HashSet<long>();
            string geloescht = ohneGeloeschte ? " AND b.geloescht = FALSE" : string.Empty;
            string sql = "SELECT DISTINCT b.leistungsdatumwirtschaftsjahrid FROM " + StandardFromList + " b WHERE b.mandantid = @MandantId" + geloescht
                + " AND b.leistungsdatumwirtschaftsjahrid IN (" + SachkontenManager.Placeholders("l", ids.Length) + ")"
                + " UNION SELECT DISTINCT b.rechnungseingangwirtschaftsjahrid FROM " + StandardFromList + " b WHERE b.mandantid = @MandantId2" + geloescht
                + " AND b.rechnungseingangwirtschaftsjahrid IN (" + SachkontenManager.Placeholders("r", ids.Length) + ")";
            var values = new List<object> { mandantId };
            values.AddRange(ids.Cast<object>());
            values.Add(mandantId);
            values.AddRange(ids.Cast<object>());
            return new HashSet<long>(ReadIds(sql, values.ToArray()));
        }

        /// <summary>
        /// The fiscal years of the client (among <paramref name="wirtschaftsjahrIds"/>, all with null) that hold not deleted period
        /// bookings, those with a period date (caller: MandantFibuDialog, which then locks the year's period accounting).
        /// </summary>
        public List<long> HasPeriodenBuchungen(long mandantId, IEnumerable<long> wirtschaftsjahrIds)
        {
            long[] ids = wirtschaftsjahrIds?.Distinct().ToArray();
            if (ids != null && ids.Length == 0)
                return new List<long>();
            string sql = "SELECT DISTINCT b.wirtschaftsjahrid FROM " + StandardFromList
                + " b WHERE b.geloescht = FALSE AND b.mandantid = @MandantId AND b.periodendatum IS NOT NULL";
            var values = new List<object> { mandantId };
            if (ids != null)
            {
                sql += " AND b.wirtschaftsjahrid IN (" + SachkontenManager.Placeholders("w", ids.Length) + ")";
                values.AddRange(ids.Cast<object>());
            }
            return ReadIds(sql, values.ToArray());
        }

        /// <summary>The not null ids in the first column of the query's rows.</summary>
        private List<long> ReadIds(string sql, object[] values)
        {
            var result = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql, values))
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(0))
                        result.Add(Convert.ToInt64(reader.GetValue(0)));
                }
            }
            return result;
        }

        private void ReadMinMax(string sql, object[] values, out DateTime min, out DateTime max)
        {
            min = DateTime.MinValue;
            max = DateTime.MinValue;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql, values))
            {
                if (reader.Read())
                {
                    if (!reader.IsDBNull(0))
                        min = reader.GetDateTime(0);
                    if (!reader.IsDBNull(1))
                        max = reader.GetDateTime(1);
                }
            }
        }
    }
}
