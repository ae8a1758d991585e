using System;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="OssMeldung"/> (die abgegebenen OSS-Meldungen eines Mandanten je Quartal).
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
        /// Beginn und Text des Quartals der ersten sowie Ende und Text des Quartals der letzten (nicht gelöschten) OSS-Meldung des
        /// Mandanten; <c>null</c>, wenn er noch keine hat (Aufrufer: MandantFibuDialog, Prüfung von OSS-Beginn und -Ende).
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
