/*
 * Reads one stored tax amount for a client number and a date. It finds the period that contains
 * the date, opens that client's tax database and reads a single cell from the table named after
 * the period's end year. Each failing step (no period, no table, no row, unparsable text) gives
 * null rather than an exception; only a zero client number throws.
 */
using System;
using System.Text;

using Vallalia.Data;
using Vallalia.Stamm;

namespace Vallalia.Steuern
{
    public static class UStAnlagManager
    {
        /// <summary>
        /// Hole die Umsatzsteuerzahlung für ein bestimmtes Jahr aus den Steuerformularen
        /// </summary>
        /// <returns>gibt den Betrag aus Blatt 1, Zeile 92, Spalte 1 zurück</returns>
        [CLSCompliant(false)]
        public static decimal? LoadUmsatzsteuerbetrag(string laufwerk, uint vbMdNr, DateTime stichtag)
        {
            // As vbMdNr is unsigned, this only rejects 0.
            if (vbMdNr <= 0)
                throw new ArgumentOutOfRangeException("vbMdNr");


            decimal? verlust = null;

            Zeitraum zeitrum = ZeitraumManager.GetZeitraeume(laufwerk, vbMdNr)
                                              .GetZeitraumByDate(stichtag);
            if (zeitrum != null)
            {
                using (var conn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Steuern, vbMdNr, true))
                {
                    // Four-digit year as table name, e.g. a period ending in 2023 gives table
                    // 2023.
                    string jahr = zeitrum.Ende.Year.ToString("0000");
                    if (VallaliaDbUtils.IsTableInDatabase(conn, jahr))
                    {
                        // Runs only after the table is known to exist, so DbChecker works on a
                        // year table that is already there.
                        DbChecker.CheckTables(laufwerk, VallaliaDbTypEnum.Steuern, vbMdNr, new[] { jahr }, new[] { "Daten" }, null, false);

                        // The year is concatenated into the SQL as the table name; the format
                        // above builds it from digits only.
                        string sql = @"SELECT Wert FROM " + jahr + " WHERE Sheet = 1 AND Row = 92 AND Column = 1 AND Idx = 0";

                        using (var rs = VallaliaDataConnector.ExecuteReader(conn, sql))
                        {
                            decimal z;
                            // Only the first row is read; TryParse without a culture uses the
                            // current culture, so the stored text must match its decimal
                            // separator.
                            if (rs.Read() && decimal.TryParse(VallaliaSQLValues.GetString(rs, 0), out z))
                                verlust = z;
                        }
                    }
                }
            }

            return verlust;
        }
    }
}
