using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="Mahnungsdruck"/> (die gedruckten Mahnungen je OPOS-Beleg und Mahnstufe).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (088 Mahnwesen.MahnungManager, 073 DokumentReflector).</remarks>
    public class MahnungsdruckManager : ManagerBase<Mahnungsdruck>
    {
        public MahnungsdruckManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MahnungsdruckManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MahnungsdruckManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Das letzte Mahndatum je OPOS-Beleg des Mandanten, der schon gemahnt wurde; mit <paramref name="kontoIds"/> nur
        /// für die Belege dieser Konten (keine oder eine leere Liste: alle Konten).
        /// </summary>
        public Dictionary<long, DateTime> LoadLetzteMahnDatumForOposBeleg(long mandantId, IEnumerable<long> kontoIds)
        {
            long[] konten = (kontoIds ?? Enumerable.Empty<long>()).Distinct().ToArray();
            var values = new List<object> { mandantId };
            values.AddRange(konten.Cast<object>());
            string sql = "SELECT d.belegid, MAX(d.mahndatum) FROM " + StandardFromList + " d"
                + " INNER JOIN oposbeleg b ON b.id = d.belegid AND b.geloescht = FALSE AND b.mandantid = @MandantId"
                + (konten.Length > 0 ? " AND b.kontoid IN (" + SachkontenManager.Placeholders("k", konten.Length) + ")" : string.Empty)
                + " WHERE d.geloescht = FALSE GROUP BY d.belegid";
            var result = new Dictionary<long, DateTime>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql, values.ToArray()))
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(1))
                        result[Convert.ToInt64(reader.GetValue(0))] = Convert.ToDateTime(reader.GetValue(1));
                }
            }
            return result;
        }
    }
}
