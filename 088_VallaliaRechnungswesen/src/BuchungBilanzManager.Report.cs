using System.Collections.Generic;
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
    }
}
