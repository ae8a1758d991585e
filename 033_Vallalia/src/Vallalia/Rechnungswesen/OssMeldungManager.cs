using System;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Manager of the table <see cref="OssMeldung"/> (a Mandant's filed OSS returns per quarter).
    /// </summary>
    public class OssMeldungManager : ManagerBase<OssMeldung>
    {
        public OssMeldungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public OssMeldungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public OssMeldungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Start and quarter text of the first, and end and quarter text of the last (not deleted) OSS return of the
        /// Mandant; <c>null</c> when it has none yet (caller: MandantFibuDialog, check of OSS start and end).
        /// </summary>
        public (DateTime beginn, string beginnMonat, DateTime ende, string endeMonat)? LoadFirstAndLastOssMeldungen(long mandantId)
        {
            int ersterJahr = 0, ersterQuartal = 0, letzterJahr = 0, letzterQuartal = 0;
            string sql = "SELECT jahr, quartal FROM " + StandardFromList + " WHERE geloescht = FALSE AND mandantid = @MandantId ORDER BY jahr, quartal";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql, mandantId))
            {
                while (reader.Read())
                {
                    letzterJahr = Convert.ToInt32(reader.GetValue(0));
                    letzterQuartal = Convert.ToInt32(reader.GetValue(1));
                    if (ersterJahr == 0)
                    {
                        ersterJahr = letzterJahr;
                        ersterQuartal = letzterQuartal;
                    }
                }
            }
            if (ersterJahr == 0)
                return null;
            DateTime beginn = new DateTime(ersterJahr, (ersterQuartal - 1) * 3 + 1, 1);
            DateTime ende = new DateTime(letzterJahr, letzterQuartal * 3, 1).AddMonths(1).AddDays(-1);
            return (beginn, ersterQuartal + ". Quartal " + ersterJahr, ende, letzterQuartal + ". Quartal " + letzterJahr);
        }
    }
}
