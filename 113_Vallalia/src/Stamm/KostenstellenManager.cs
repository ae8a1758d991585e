using System;
using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Stamm
{
    public static class KostenstellenManager
    {
        /// <summary>
        /// Column order here fixes the reader ordinals used in LoadFromReader (0 =
        /// Kostenstellennummer … 8 = Selektion); adding or reordering a column means changing both
        /// places.
        /// </summary>
        private const string FieldList = "Kostenstellennummer, Bezeichnung, Buchungssperre, KostenstellenGruppe, Jahreswechsel, BeginnKostenstelle, EndeKostenstelle, Fremdbezeichnung, Selektion";

        /// <summary>
        /// Opens its own connection for this one load and closes it on return. The last constructor
        /// argument is true for loads and false for the save overloads.
        /// </summary>
        [CLSCompliant(false)]
        public static List<Kostenstelle> LoadKostenstellen(string vallaliaLw, uint mandant)
        {
            // Null and empty are both rejected, so a connection is never built without a central
            // drive.
            if (string.IsNullOrEmpty(vallaliaLw))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(vallaliaLw));
            }
            // Mandant 0 is rejected as "no client given"; every positive number is passed on
            // unchanged.
            if (mandant == 0)
            {
                throw new ArgumentException("Keinen Mandanten angegeben.", nameof(mandant));
            }

            using (VallaliaDbConnection con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Rew, mandant, true))
            {
                return LoadKostenstellen(con);
            }
        }

        private const string CountAllQuery = "SELECT COUNT(Kostenstellennummer) FROM Kostenstellen";

        /// <summary>
        /// Prüft, ob in der Datenbank des angemeldeten Mandanten Kostenstellen verbucht werden können.
        /// </summary>
        /// <param name="conRew">Die VallaliaDbConnection, mit der zur Datenbank des Mandanten verbunden werden soll (RewDBKST.MDB)</param>
        /// <exception cref="ArgumentNullException">Wird ausgelöst, wenn die übergebene VallaliaDbConnection null ist.</exception>
        public static bool HasKostenstellen(VallaliaDbConnection conRew)
        {
            if (conRew == null)
            {
                throw new ArgumentNullException(nameof(conRew));
            }

            return VallaliaDataConnector.ExecuteScalarInt(conRew, CountAllQuery) > 0;
        }

        /// <summary>
        /// Lädt alle Kostenstellendatensätze der RewDBKST.MDB des aktuell angemeldeten Mandanten.
        /// </summary>
        /// <param name="conRew">Die VallaliaDbConnection, mit der zur Datenbank des Mandanten verbunden werden soll (RewDBKST.MDB)</param>
        /// <returns>Die Kostenstellendatensätze als neue Liste</returns>
        /// <exception cref="ArgumentNullException">Wird ausgelöst, wenn die übergebene VallaliaDbConnection null ist.</exception>
        public static List<Kostenstelle> LoadKostenstellen(VallaliaDbConnection conRew)
        {
            if (conRew == null)
            {
                throw new ArgumentNullException(nameof(conRew));
            }

            List<Kostenstelle> list = new List<Kostenstelle>();
            using (var reader = VallaliaDataConnector.ExecuteReader(conRew, System.Data.CommandBehavior.SingleResult,
                "SELECT " + FieldList + " FROM Kostenstellen ORDER BY Kostenstellennummer"))
            {
                while (reader.Read())
                {
                    var solmerex = new Kostenstelle();
                    LoadFromReader(reader, solmerex);
                    list.Add(solmerex);
                }
            }
            return list;
        }
        /// <summary>
        /// Lädt den Datensatz mit der angegebenen Kostenstellennummer.
        /// </summary>
        /// <param name="rewConn">Die offene Verbindung zur Datenbank</param>
        /// <param name="nummer">Die Kostenstellennummer</param>
        /// <returns>Eine Kostenstelle oder NULL falls nicht gefunden.</returns>
        public static T? LoadKostenstelle<T>(VallaliaDbConnection rewConn, int nummer) where T : Kostenstelle, new()
        {
            if (rewConn is null)
            {
                throw new ArgumentNullException(nameof(rewConn));
            }
            using (var stmt = VallaliaDataConnector.ExecuteReader(rewConn, System.Data.CommandBehavior.SingleRow,
                "SELECT " + FieldList + " FROM Kostenstellen WHERE Kostenstellennummer = ?", nummer))
            {
                if (stmt.Read())
                {
                    var solmerex = new T();
                    LoadFromReader(stmt, solmerex);
                    return solmerex;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills solmerex from the current reader row using the column order of FieldList.
        /// </summary>
        private static void LoadFromReader(System.Data.Common.DbDataReader reader, Kostenstelle solmerex)
        {
            solmerex.Nummer = VallaliaSQLValues.GetInt(reader, 0);
            solmerex.Bezeichnung = VallaliaSQLValues.GetString(reader, 1);
            solmerex.Buchungssperre = VallaliaSQLValues.GetBoolean(reader, 2);
            solmerex.Gruppe = VallaliaSQLValues.GetInt(reader, 3);
            solmerex.Jahreswechsel = VallaliaSQLValues.GetBoolean(reader, 4);
            solmerex.BeginnKostenstelle = VallaliaSQLValues.GetDateTime(reader, 5);
            solmerex.EndeKostenstelle = VallaliaSQLValues.GetDateTime(reader, 6);
            solmerex.Fremdbezeichnung = VallaliaSQLValues.GetString(reader, 7);
            solmerex.Selektion = VallaliaSQLValues.GetString(reader, 8);
            // Each property setter above has already flagged the object as changed, so the flag is
            // cleared last to mark a freshly loaded record as unmodified.
            solmerex.Changed = false;
        }
        /// <summary>
        /// Lädt alle Kostenstellengruppen der RewDBKST.MDB des aktuell angemeldeten Mandanten.
        /// </summary>
        /// <param name="vallaliaLw">Der Laufwerkbuchstabe des Zentrallaufwerkes</param>
        /// <param name="mandant">Die Mandantennummer</param>
        /// <returns>Die Kostenstellengruppen</returns>
        [CLSCompliant(false)]
        public static List<KostenstellenGruppe> LoadKostenstellenGruppen(string vallaliaLw, uint mandant)
        {
            if (string.IsNullOrEmpty(vallaliaLw))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            }
            if (mandant == 0)
            {
                throw new ArgumentException("Keinen Mandanten angegeben.");
            }

            using (VallaliaDbConnection con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Rew, mandant, true))
            {
                return LoadKostenstellenGruppen(con);
            }
        }
        /// <summary>
        /// Lädt alle Kostenstellengruppen der RewDBKST.MDB des aktuell angemeldeten Mandanten.
        /// </summary>
        /// <param name="conRew">Die VallaliaDbConnection, mit der zur Datenbank des Mandanten verbunden werden soll (RewDBKST.MDB)</param>
        /// <returns>Die Kostenstellengruppen</returns>
        public static List<KostenstellenGruppe> LoadKostenstellenGruppen(VallaliaDbConnection conRew)
        {
            if (conRew == null)
            {
                throw new ArgumentNullException(nameof(conRew));
            }

            List<KostenstellenGruppe> list = new List<KostenstellenGruppe>();
            // No ORDER BY, so the group order is whatever the database returns.
            using (var reader = VallaliaDataConnector.ExecuteReader(conRew, "SELECT Gruppe, Bezeichnung FROM Kostenstellengruppen"))
            {
                while (reader.Read())
                {
                    // Changed is set last in the initializer so the Nummer and Bezeichnung
                    // assignments do not leave the group flagged as modified.
                    var gr = new KostenstellenGruppe
                    {
                        Nummer = VallaliaSQLValues.GetInt(reader,0),
                        Bezeichnung = VallaliaSQLValues.GetString(reader,1),
                        Changed = false
                    };
                    list.Add(gr);
                }
            }
            return list;
        }

        /// <overloads>
        /// Speichert die angegebene Kostenstelle in der Datenbank des Mandanten.
        /// <para/>
        /// Die Kostenstelle wird entweder direkt gespeichert oder wenn keine Datenbankverbindung angegeben wurde eine Datenbankverbindung aufgebaut, die nach dem Speichern geschlossen wird.
        /// </overloads>
        /// <summary>
        /// Speichert die angegebene Kostenstelle in der Datenbank des Mandanten. 
        /// </summary>
        /// <param name="vallaliaLw">Der Laufwerkbuchstabe des Zentrallaufwerkes</param>
        /// <param name="mandant">Die Mandantennummer</param>
        /// <param name="solmerex">Die zu speichende Kostenstelle</param>
        [CLSCompliant(false)]
        public static void SaveKostenstelle(string vallaliaLw, uint mandant, Kostenstelle solmerex)
        {
            if (string.IsNullOrEmpty(vallaliaLw))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            }
            if (mandant == 0)
            {
                throw new ArgumentException("Keinen Mandanten angegeben.");
            }
            if (solmerex is null)
            {
                throw new ArgumentNullException(nameof(solmerex));
            }

            using (VallaliaDbConnection con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Rew, mandant, false))
            {
                SaveKostenstelle(con, solmerex);
            }
        }
        /// <summary>
        /// Speichert die angegebene Kostenstelle in der Datenbank des Mandanten. 
        /// </summary>
        /// <param name="conRew">Die VallaliaDbConnection, mit der zur Datenbank des Mandanten verbunden werden soll (RewDBKST.MDB)</param>
        /// <param name="solmerex">Die zu speichende Kostenstelle</param>
        public static void SaveKostenstelle(VallaliaDbConnection conRew, Kostenstelle solmerex)
        {
            if (conRew == null)
            {
                throw new ArgumentNullException(nameof(conRew));
            }
            if (solmerex is null)
            {
                throw new ArgumentNullException(nameof(solmerex));
            }

            const string queryUpdate = "UPDATE kostenstellen SET " +
                "Bezeichnung = @Bezeichnung, " +
                "Fremdbezeichnung=@Fremdbezeichnung, " +
                "Buchungssperre=@Buchungssperre, " +
                "KostenstellenGruppe=@KostenstellenGruppe, " +
                "Jahreswechsel=@Jahreswechsel, " +
                "BeginnKostenstelle=@BeginnKostenstelle, " +
                "EndeKostenstelle=@EndeKostenstelle, " +
                "Selektion=@Selektion " +
                " WHERE Kostenstellennummer=@Kostenstellennummer ";

            const string queryInsert = "INSERT INTO kostenstellen (Kostenstellennummer, Bezeichnung, Fremdbezeichnung, Buchungssperre, KostenstellenGruppe, Jahreswechsel, BeginnKostenstelle, EndeKostenstelle, Selektion) " +
                "VALUES(@Kostenstellennummer, @Bezeichnung, @Fremdbezeichnung, @Buchungssperre, @KostenstellenGruppe, @Jahreswechsel, @BeginnKostenstelle, @EndeKostenstelle, @Selektion) ";

            // The values are passed by position, not by name, so their order must follow the
            // placeholders: in the update Kostenstellennummer comes last, in the insert it comes
            // first.
            if (VallaliaDataConnector.ExecuteNonQuery(conRew, queryUpdate,
                solmerex.Bezeichnung, solmerex.Fremdbezeichnung, solmerex.Buchungssperre, solmerex.Gruppe, solmerex.Jahreswechsel, solmerex.BeginnKostenstelle, solmerex.EndeKostenstelle, solmerex.Selektion, solmerex.Nummer) == 0)
            {
                // Both statements run without a transaction of their own; atomicity comes from the
                // caller's transaction, as in the sync.
                VallaliaDataConnector.ExecuteNonQuery(conRew, queryInsert,
                    solmerex.Nummer, solmerex.Bezeichnung, solmerex.Fremdbezeichnung, solmerex.Buchungssperre, solmerex.Gruppe, solmerex.Jahreswechsel, solmerex.BeginnKostenstelle, solmerex.EndeKostenstelle, solmerex.Selektion);
            }
        }

        /// <overloads>
        /// Speichert die angegebene Kostenstellengruppe in der Datenbank des Mandanten.
        /// <para/>
        /// Die Kostenstellengruppe wird entweder direkt gespeichert oder wenn keine Datenbankverbindung angegeben wurde eine Datenbankverbindung aufgebaut, die nach dem Speichern geschlossen wird.
        /// </overloads>
        /// <summary>
        /// Speichert die angegebene Kostenstellengruppe in der Datenbank des Mandanten. 
        /// </summary>
        /// <param name="vallaliaLw">Der Laufwerkbuchstabe des Zentrallaufwerkes</param>
        /// <param name="mandant">Die Mandantennummer</param>
        /// <param name="gr">Die zu speichende Kostenstellengruppe</param>
        [CLSCompliant(false)]
        public static void SaveKostenstellengruppe(string vallaliaLw, uint mandant, KostenstellenGruppe gr)
        {
            if (string.IsNullOrEmpty(vallaliaLw))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            }
            if (mandant == 0)
            {
                throw new ArgumentException("Keinen Mandanten angegeben.");
            }
            if (gr is null)
            {
                throw new ArgumentNullException(nameof(gr));
            }

            using (VallaliaDbConnection con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Rew, mandant, false))
            {
                SaveKostenstellengruppe(con, gr);
            }
        }
        /// <summary>
        /// Speichert die angegebene Kostenstellengruppe in der Datenbank des Mandanten. 
        /// </summary>
        /// <param name="conRew">Die VallaliaDbConnection, mit der zur Datenbank des Mandanten verbunden werden soll (RewDBKST.MDB)</param>
        /// <param name="gr">Die zu speichende Kostenstellengruppe</param>
        public static void SaveKostenstellengruppe(VallaliaDbConnection conRew, KostenstellenGruppe gr)
        {
            if (conRew == null)
            {
                throw new ArgumentNullException(nameof(conRew));
            }
            if (gr is null)
            {
                throw new ArgumentNullException(nameof(gr));
            }

            const string queryUpdate = "UPDATE kostenstellengruppen SET Bezeichnung = @Bezeichnung WHERE gruppe=@gruppe ";
            const string queryInsert = "INSERT INTO kostenstellengruppen (gruppe, Bezeichnung) " +
                                       "VALUES(@gruppe, @Bezeichnung) ";

            // Positional values again: Bezeichnung first, then the group number for the WHERE
            // clause.
            if (VallaliaDataConnector.ExecuteNonQuery(conRew, queryUpdate, gr.Bezeichnung, gr.Nummer) == 0)
            {
                VallaliaDataConnector.ExecuteNonQuery(conRew, queryInsert, gr.Nummer, gr.Bezeichnung);
            }
        }
    }
}
