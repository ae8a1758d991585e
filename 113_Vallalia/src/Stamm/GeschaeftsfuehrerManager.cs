/*
 * Reads the managing directors of one Mandant from the Geschaeftsfuehrer table and resolves each
 * row's address code against a separate address database. The drive-based overload opens an
 * Organisation connection and an Adr connection, hands both to the connection-based overload, and
 * disposes them once the filled collection has been built.
 */
using System;
using System.Text;
using Vallalia.Data;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Der GeschaeftsfuehrerManager dient zum abfragen des Inhalts der Geschaeftsfuehrer-Tabelle.
    /// </summary>
    [CLSCompliant(false)]
    public class GeschaeftsfuehrerManager
    {

        /// <summary>
        /// Lädt die Liste der Geschäftsführer aus der Datenbank.
        /// </summary>
        /// <param name="Mandant">Mandantennummer</param>
        /// <returns>Geschäftsführer</returns>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static GeschaeftsfuehrerCollection GetGeschaeftsfuehrer(uint Mandant)
        {
            // Marked obsolete with error set to true, so any call site fails to compile; it only
            // forwards to the drive overload with the central drive.
            return GetGeschaeftsfuehrer(Vallalia.Config.Winmenue.ZentralesLaufwerk, Mandant);
        }

        /// <summary>
        /// Lädt die Liste der Geschäftsführer aus der Datenbank.
        /// </summary>
        /// <param name="laufwerk">Version der Laufwerks.</param>
        /// <param name="Mandant">Mandantennummer</param>
        /// <returns>Geschäftsführer</returns>
        public static GeschaeftsfuehrerCollection GetGeschaeftsfuehrer(string laufwerk, uint Mandant)
        {
            using (Vallalia.Data.VallaliaDbConnection connection = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Organisation, 0u, true))
            {
                // Both connections stay open until the inner call returns, because the address
                // lookups run on the second one while the reader on the first is still open.
                using (Vallalia.Data.VallaliaDbConnection connection2 = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Adr, 0u, true))
                {
                    return GetGeschaeftsfuehrer(connection, connection2, Mandant);
                }
            }
        }

        /// <summary>
        /// Lädt die Liste der Geschäftsführer aus der Datenbank.
        /// </summary>
        /// <param name="orgCon">Datenbankverbindung zur Organisationsdatenbank</param>
        /// <param name="adrCon">Datenbankverbindung zur Adressdatenbank</param>
        /// <param name="Mandant">Mandantennummer</param>
        /// <returns>Geschäftsführer</returns>
        public static GeschaeftsfuehrerCollection GetGeschaeftsfuehrer(VallaliaDbConnection orgCon, VallaliaDbConnection adrCon, uint Mandant)
        {
            GeschaeftsfuehrerCollection gesellschafter = new GeschaeftsfuehrerCollection();
            Geschaeftsfuehrer gs;
            string Sql;

            // Rows come back ordered by Nummer, so the collection keeps that order; Mandant is
            // passed to ExecuteReader next to the query text that names @Mandant.
            Sql = "SELECT * FROM Geschaeftsfuehrer WHERE Geschaeftsfuehrer.Mandantennummer = @Mandant Order By Nummer";

            using (System.Data.Common.DbDataReader reader = Vallalia.Data.VallaliaDataConnector.ExecuteReader(orgCon, Sql, Mandant))
            {
                while (reader.Read())
                {
                    gs = new Geschaeftsfuehrer();

                    string adrCode = VallaliaSQLValues.GetString(reader, "Adrcode");
                    // A null or empty Adrcode skips the lookup and leaves Adresse null.
                    if (!string.IsNullOrEmpty(adrCode))
                    {
                        // One address load per row, on adrCon, requesting the Kommunikationsdaten
                        // flag.
                        gs.Adresse = AdressenManager.LoadAdresse<Adresse>(adrCon, adrCode, AdressLoaderFlags.Kommunikationsdaten);
                    }

                    gs.Nummer = VallaliaSQLValues.GetInt(reader, "Nummer");
                    gs.AbDatum = VallaliaSQLValues.GetDateTime(reader, "Seit");
                    gs.BisDatum = VallaliaSQLValues.GetDateTime(reader, "Bis");
                    gs.Zeichnungsberechtigt = VallaliaSQLValues.GetBoolean(reader, "Zeichnungsberechtigt");
                    gs.ZbBisBetrag = VallaliaSQLValues.GetDecimal(reader, "ZBbisBetrag");

                    gesellschafter.Add(gs);
                }
            }

            // With no matching rows the result is an empty collection, not null.
            return gesellschafter;
        }
    }
}
