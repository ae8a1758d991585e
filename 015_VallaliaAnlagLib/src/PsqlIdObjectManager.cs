using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia.Data;
using Vallalia.Util;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Liest die Tabelle psqlid eines Access-Mandanten (Verknüpfung der Erfassungen mit den Buchungen der Mandantendatenbank).
    /// </summary>
    public static class PsqlIdObjectManager
    {
        /// <summary>Die Zeilen der Zeiträume aus der Mandantendatenbank des Mandanten.</summary>
        public static PsqlIdObjects LoadPsqlIds(VallaliaConnectionPool conPool, uint mandantNummer, IEnumerable<uint> zrNrs)
        {
            if (conPool == null)
            {
                throw new ArgumentNullException(nameof(conPool));
            }
            return LoadPsqlIds(conPool.GetMand(mandantNummer, false), zrNrs);
        }

        /// <summary>Die Zeilen der Zeiträume; ohne die Tabelle psqlid keine.</summary>
        public static PsqlIdObjects LoadPsqlIds(VallaliaDbConnection mand, IEnumerable<uint> zrNrs)
        {
            if (mand == null)
            {
                throw new ArgumentNullException(nameof(mand));
            }
            var result = new PsqlIdObjects();
            if (zrNrs == null || !VallaliaDbUtils.IsTableInDatabase(mand, "psqlid"))
            {
                return result;
            }
            foreach (uint zrNr in zrNrs.Distinct())
            {
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(mand,
                    "SELECT id, zeitraum, buchungsart, erfassung, psqlid, status, psqldatum FROM psqlid WHERE zeitraum = @Zeitraum ORDER BY id",
                    (long)zrNr))
                {
                    while (reader.Read())
                    {
                        result.Add(new PsqlIdObject(zrNr, (Util.Buchungsarten)VallaliaSQLValues.GetInt(reader, 2))
                        {
                            Id = VallaliaSQLValues.GetLong(reader, 0),
                            Erfassung = VallaliaSQLValues.GetInt(reader, 3),
                            PsqlId = VallaliaSQLValues.GetLong(reader, 4),
                            Status = (PsqlIdStatus)VallaliaSQLValues.GetInt(reader, 5),
                            PsqlDatum = VallaliaSQLValues.GetDateTime(reader, 6),
                        });
                    }
                }
            }
            return result;
        }
    }
}
