/*
 * Copies the EÜR allocation rows of the previous period into a given period, but only when that
 * period has none yet. SetYearAllocation fills the booking allocation table first and then the
 * account allocation table, and turns any exception into false. Both go through
 * SetIndividualAllocation, which takes its table, its source select text, its insert text and its
 * column set from the caller. SetIndividualAllocation loads the periods if needed and finds the
 * target and previous period. It then deletes rows with a zero position, checks the target period,
 * and inserts one new row per source row, stamped with the new period number.
 */
using Vallalia.Config;
using Vallalia.Data;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Vallalia.Steuern.EUeR
{
    public class JahresWechselManager
    {

        /// <summary>
        /// Private, so the class is only used through its static methods.
        /// </summary>
        private JahresWechselManager() { }

        /// <summary>
        /// Path.Combine appends the relative part, so a DatenPfad of "D:\M1" gives
        /// "D:\M1\est\winest.ini".
        /// </summary>
        private static string GetIniFileName(Stamm.Mandant mandant) { return Path.Combine(mandant.DatenPfad, @"est\winest.ini"); }

        [Obsolete("Überladung mit Laufwerk verwenden.")]
        public static bool SetYearAllocation(Stamm.Mandant mandant, Stamm.Zeitraum zeitraum) { return SetYearAllocation(Winmenue.ZentralesLaufwerk, mandant, zeitraum.Nummer); }

        /// <summary>
        /// With error set to true, any call to this overload fails to compile.
        /// </summary>
        [Obsolete("Bitte das hier verwenden -> SetYearAllocation(string laufwerk, Mandant mandant, uint zeitraumNr)", true)]
        public static bool SetYearAllocation(string laufwerk, Stamm.Mandant mandant, Stamm.Zeitraum zeitraum) { return SetYearAllocation(laufwerk, mandant, zeitraum.Nummer); }

        /// <summary>
        /// Not CLS compliant because the period number is a uint.
        /// </summary>
        [CLSCompliant(false)]
        public static bool SetYearAllocation(string laufwerk, Stamm.Mandant mandant, uint zeitraumNr)
        {
            // The order is fixed: booking rows, then account rows. If the second step throws, the
            // rows written by the first step stay, and the result is still false.
            try
            {
                SetIndividuelleZuordnungBuch(laufwerk, mandant, zeitraumNr);
                SetIndividuelleZuordnungKto(laufwerk, mandant, zeitraumNr);
            }
            catch { return false; }
            return true;
        }

        private static void SetIndividuelleZuordnungKto(string laufwerk, Stamm.Mandant mandant, uint zeitraumNr)
        {
            // The insert placeholders must match the order of the values read in the account
            // branch of SetIndividualAllocation.
            SetIndividualAllocation(laufwerk, mandant, zeitraumNr, "SELECT * FROM Kontenzuordnungeuer WHERE Zeitraum = @Zeitraum", "INSERT INTO Kontenzuordnungeuer (Anteil, Beschraenkung, Einzigartig, Formular, Kontenart, Nachkomma, Negativ, Runden, Sheet, Spalte, Verwendung, Zeile, Zeitraum) VALUES (@Anteil, @Beschr, @Einziga, @Form, @KtArt, @Nk, @Neg, @Rnd, @Sheet, @Col, @Verw, @Row, @Zeitraum)", false);
        }

        private static void SetIndividuelleZuordnungBuch(string laufwerk, Stamm.Mandant mandant, uint zeitraumNr)
        {
            // The insert ends with @Zr, which receives the target period number passed last in the
            // booking branch.
            SetIndividualAllocation(laufwerk, mandant, zeitraumNr, "SELECT * FROM Kontenzuordnungbuchungeuer WHERE Zeitraum = @Zeitraum", "INSERT INTO Kontenzuordnungbuchungeuer (AbwMandant, AbwZeitraum, Anteil, Erfassung, Konto, Sheet, Spalte, Zeile, Zeitraum) VALUES (@AbwMand, @AbwZeitr, @Anteil, @Erfass, @Konto, @Sheet, @Col, @Row, @Zr)", true);
        }

        /// <summary>
        /// selStr reads the source rows and updStr is run once per row. isBuchungTable chooses the
        /// table for the delete and the existence check, and also which columns are read.
        /// </summary>
        private static void SetIndividualAllocation(string laufwerk, Stamm.Mandant mandant, uint zeitraumNr, string selStr, string updStr, bool isBuchungTable)
        {
            // Periods are loaded lazily, so that GetZeitraum can find zeitraumNr.
            if (!mandant.Rechnungswesen.ZeitraeumeGeladen) { Stamm.MandantenManager.LoadZeitraeume(laufwerk, mandant.Rechnungswesen); }

            Stamm.Zeitraum zeitraum = mandant.Rechnungswesen.Wirtschaftsjahre.GetZeitraum(zeitraumNr);
            // When there is no previous period, only the delete below runs and nothing is copied.
            Stamm.Zeitraum previousZeitraum = mandant.Rechnungswesen.Wirtschaftsjahre.GetPreviousZeitraum(zeitraum);

            // A value of 0 means "not looked up yet". The ordinals are filled from the first row
            // and reused for later rows. They are locals, so the two tables never share them.
            int ordAbwMand = 0;
            int ordAbwZeitr = 0;
            int ordAnteil = 0;
            int ordErfass = 0;
            int ordKonto = 0;
            int ordNachk = 0;
            int ordNeg = 0;
            int ordRund = 0;
            int ordRow = 0;
            int ordSheet = 0;
            int ordCol = 0;
            int ordVerw = 0;
            int ordBesch = 0;
            int ordEinzig = 0;
            int ordForm = 0;
            int ordKtavr = 0;

            StringBuilder sbSql = null;

            using (VallaliaDbConnection conn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Keine /* FibuDaten: no such database here, refuses */, mandant.Nummer, false))
            {
                // Has no period condition. It clears rows with a zero Sheet, Spalte or Zeile from
                // every period, before anything is checked or copied.
                sbSql = new StringBuilder("DELETE FROM " + (isBuchungTable ? "Kontenzuordnungbuchungeuer " : "Kontenzuordnungeuer ") + "WHERE ( Sheet = 0 OR Spalte = 0 OR Zeile = 0)");
                Data.VallaliaDataConnector.ExecuteNonQuery(conn, sbSql.ToString());

                if (!(previousZeitraum is null))
                {
                    DbDataReader reader = null;

                    // Looks at the target period first, so that existing allocations are never
                    // overwritten.
                    sbSql = new StringBuilder(isBuchungTable ? "SELECT * FROM Kontenzuordnungbuchungeuer WHERE Zeitraum = @Zr" : "SELECT * FROM Kontenzuordnungeuer WHERE Zeitraum = @Zr");
                    reader = VallaliaDataConnector.ExecuteReader(conn, sbSql.ToString(), zeitraum.Nummer);
                    // Copying happens only if the target period has no rows at all. A second run
                    // therefore adds no duplicates, and a period that already has even one row is
                    // left as it is.
                    if (reader is null || (!(reader is null) && !reader.HasRows))
                    {
                        if (!(reader is null)) { reader.Dispose(); }
                        reader = null;

                        sbSql = new StringBuilder(selStr);
                        // The source is the previous period's rows. The using block disposes this
                        // reader after the loop.
                        using (reader = VallaliaDataConnector.ExecuteReader(conn, sbSql.ToString(), previousZeitraum.Nummer))
                        {
                            if (!(reader is null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    // A row that fails to read or insert ends the copy. Rows
                                    // already inserted stay, and SetYearAllocation returns false.
                                    try
                                    {
                                        // Each row starts again from the unchanged insert text.
                                        sbSql = new StringBuilder(updStr);

                                        if (isBuchungTable)
                                        {
                                            // Only the eight booking ordinals are tested, and they
                                            // are all looked up together on the first row.
                                            if (ordAbwMand == 0 && ordAbwZeitr == 0 && ordAnteil == 0 && ordErfass == 0 && ordKonto == 0 && ordSheet == 0 && ordCol == 0 && ordRow == 0)
                                            {
                                                ordAbwMand = reader.GetOrdinal("AbwMandant");
                                                ordAbwZeitr = reader.GetOrdinal("AbwZeitraum");
                                                ordAnteil = reader.GetOrdinal("Anteil");
                                                ordErfass = reader.GetOrdinal("Erfassung");
                                                ordKonto = reader.GetOrdinal("Konto");
                                                ordSheet = reader.GetOrdinal("Sheet");
                                                ordCol = reader.GetOrdinal("Spalte");
                                                ordRow = reader.GetOrdinal("Zeile");
                                            }

                                            // Values are passed in the order of the placeholders
                                            // in the insert text from
                                            // SetIndividuelleZuordnungBuch, so keep both in step.
                                            // The last value moves the copy into the new period. A
                                            // NULL or mismatched column type throws, and the copy
                                            // stops.
                                            Data.VallaliaDataConnector.ExecuteNonQuery(conn, sbSql.ToString(), reader.GetDouble(ordAbwMand), reader.GetInt16(ordAbwZeitr), reader.GetDouble(ordAnteil), reader.GetString(ordErfass), reader.GetDouble(ordKonto), reader.GetInt16(ordSheet), reader.GetInt16(ordCol), reader.GetInt16(ordRow), (int)zeitraum.Nummer);
                                        }
                                        else
                                        {
                                            // All twelve account ordinals are tested. A single
                                            // non-zero one would stop the lookup, but they are all
                                            // set together on the first row.
                                            if (ordAnteil == 0 && ordBesch == 0 &&
                                                ordEinzig == 0 && ordForm == 0 &&
                                                ordKtavr == 0 &&
                                                ordNachk == 0 && ordNeg == 0 &&
                                                ordRund == 0 && ordSheet == 0 &&
                                                ordCol == 0 && ordVerw == 0 &&
                                                ordRow == 0)
                                            {
                                                ordAnteil = reader.GetOrdinal("Anteil");
                                                ordBesch = reader.GetOrdinal("Beschraenkung");
                                                ordEinzig = reader.GetOrdinal("Einzigartig");
                                                ordForm = reader.GetOrdinal("Formular");
                                                ordKtavr = reader.GetOrdinal("Kontenart");
                                                ordNachk = reader.GetOrdinal("Nachkomma");
                                                ordNeg = reader.GetOrdinal("Negativ");
                                                ordRund = reader.GetOrdinal("Runden");
                                                ordSheet = reader.GetOrdinal("Sheet");
                                                ordCol = reader.GetOrdinal("Spalte");
                                                ordVerw = reader.GetOrdinal("Verwendung");
                                                ordRow = reader.GetOrdinal("Zeile");
                                            }

                                            // Beschraenkung, Einzigartig, Negativ and Runden are
                                            // read as bytes, Kontenart as text, and Anteil as a
                                            // double. The last value puts the copied row into the
                                            // new period.
                                            Data.VallaliaDataConnector.ExecuteNonQuery(conn, sbSql.ToString(), reader.GetDouble(ordAnteil), reader.GetByte(ordBesch), reader.GetByte(ordEinzig), reader.GetInt16(ordForm), reader.GetString(ordKtavr), reader.GetInt16(ordNachk), reader.GetByte(ordNeg), reader.GetByte(ordRund), reader.GetInt16(ordSheet), reader.GetInt16(ordCol), reader.GetInt16(ordVerw), reader.GetInt16(ordRow), (int)zeitraum.Nummer);
                                        }
                                    }
                                    catch { throw; }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
