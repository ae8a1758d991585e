/*
 * Loads a client's partners (Gesellschafter) from the organisation database, together with their
 * addresses from the address database and their dated share entries, and writes one text field of
 * them back. The path-and-client overloads open both connections and then hand off to the
 * connection-based overloads, which all end in the five-argument GetGesellschafter. That method
 * first reads the client's calculation type into the collection, then reads the partner rows
 * ordered by number. For each partner it keeps, it runs a second query for that partner's share
 * rows. SaveGesellschafter and HasGesellschafter each open their own organisation connection when
 * given a path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Transactions;
using Vallalia.Config;
using Vallalia.Data;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Verwaltung der Gesellschafter.
    /// </summary>
    [CLSCompliant(false)]
    public class GesellschafterManager
    {
        #region Lesen von Gesellschaftern

        /// <summary>
        /// Liefert eine Auflistung der Gesellschafter.
        /// </summary>
        /// <param name="Mandant">Mandant, zu der die Gesellschafter gehören.</param>
        /// <returns>Auflistung der Gesellschafter.</returns>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static GesellschafterCollection GetGesellschafter(uint Mandant)
        {
            // Obsolete with error set to true, so any call to this overload fails to compile; the
            // body only passes the central drive on to the path-based overload.
            return GetGesellschafter(Winmenue.ZentralesLaufwerk, Mandant);
        }


        /// <summary>
        /// Liefert eine Auflistung der Gesellschafter.
        /// </summary>
        /// <param name="laufwerk">Laufwerk mit den Daten.</param>
        /// <param name="Mandant">Mandant, zu der die Gesellschafter gehören.</param>
        /// <returns>Auflistung der Gesellschafter.</returns>
        public static GesellschafterCollection GetGesellschafter(string laufwerk, uint Mandant)
        {
            // Both connections are disposed as soon as the inner call returns, so every read,
            // including the address lookups, happens inside that call.
            using (VallaliaDbConnection org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Organisationsdatenbank, 0, true))
            using (VallaliaDbConnection adr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Addressdatenbank, 0, true))
                return GetGesellschafter(org, adr, Mandant);
        }


        /// <summary>
        /// Liefert eine Auflistung der Gesellschafter.
        /// </summary>
        /// <param name="laufwerk">Laufwerk mit den Daten.</param>
        /// <param name="Mandant">Mandant, zu der die Gesellschafter gehören.</param>
        /// <param name="adresscode">WHERE-Bedingung der Adresse; wird für die Adresswhere-Klausel genutzt, nicht für das Laden der Mandantensachen.</param>
        /// <returns>Auflistung der Gesellschafter.</returns>
        public static GesellschafterCollection GetGesellschafter(string laufwerk, uint Mandant, string adresscode)
        {
            using (VallaliaDbConnection org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Organisationsdatenbank, 0, true))
            using (VallaliaDbConnection adr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Addressdatenbank, 0, true))
                return GetGesellschafter(org, adr, Mandant, false, adresscode);
        }

        /// <summary>
        /// Ruft die Gesellschafter ab.
        /// </summary>
        /// <param name="orgCon">Organisationskonnektor.</param>
        /// <param name="adrCon">Adresskonnektor.</param>
        /// <param name="Mandant">Mandantennummer.</param>
        /// <returns>Die Gesellschafter</returns>
        public static GesellschafterCollection GetGesellschafter(VallaliaDbConnection orgCon, VallaliaDbConnection adrCon, uint Mandant)
        {
            return GetGesellschafter(orgCon, adrCon, Mandant, false);
        }

        /// <summary>
        /// Ruft die Gesellschafter ab.
        /// </summary>
        /// <param name="orgCon">Organisationskonnektor.</param>
        /// <param name="adrCon">Adresskonnektor.</param>
        /// <param name="Mandant">Mandantennummer.</param>
        /// <param name="withDeleted">Gibt an, ob gelöschte geholt werden.</param>
        /// <returns>Die Gesellschafter</returns>
        public static GesellschafterCollection GetGesellschafter(VallaliaDbConnection orgCon, VallaliaDbConnection adrCon, uint Mandant, bool withDeleted)
        {
            return GetGesellschafter(orgCon, adrCon, Mandant, withDeleted, null);
        }

        /// <summary>
        /// Ruft die Gesellschafter ab.
        /// </summary>
        /// <param name="orgCon">Organisationskonnektor.</param>
        /// <param name="adrCon">Adresskonnektor.</param>
        /// <param name="Mandant">Mandantennummer.</param>
        /// <param name="withDeleted">Gibt an, ob gelöschte geholt werden.</param>
        /// <param name="adresscode">WHERE-Bedingung der Adresse; wird für die Adresswhere-Klausel genutzt, nicht für das Laden der Mandantensachen.</param>
        /// <returns>Die Gesellschafter</returns>
        public static GesellschafterCollection GetGesellschafter(VallaliaDbConnection orgCon, VallaliaDbConnection adrCon, uint Mandant, bool withDeleted, string adresscode)
        {
            GesellschafterCollection coll = new GesellschafterCollection();

            // If the client has no row in MandantenREW, BerechnungsArt keeps the collection's
            // default value; otherwise the integer is narrowed to a byte before the enum cast.
            using (var rd = VallaliaDataConnector.ExecuteReader(orgCon,
                "SELECT BeteiligungNach FROM MandantenREW WHERE Mandantennummer = " + Mandant.ToString()))
            {
                if (rd.Read())
                    coll.BerechnungsArt = (GesellschafterBerechnungsArt)(byte)VallaliaSQLValues.GetInt(rd, 0);
            }

            Gesellschafter ges;
            // The column order here fixes the reader indexes 0 to 24 used below, so a column added
            // or moved in this list must be matched there.
            string sqlGesellschafter = "SELECT Adrcode, Nummer, Ab, Bis, Stammkapital, StammkapitalProzent, ZinssatzDarlehen, ZinssatzTantiemen, VorlageAnschreiben," +
                " Steuernummer, Finanzamt, VorlageAnschreibenEx, Geloescht, Einlagen, Entnahmen, Festkapital, SBAusgaben, SBEinnahmen, VariablesKapital, Vorabgewinn," +
                " AnteilHalbeinkuenfte, ProzentAnteilHE, KapitalArt, Zeichnernummer, HandelsregisterEinlage FROM Gesellschafter WHERE " +
                "Mandantennummer = @Mandant ";
            object[] args = new object[] { Mandant };
            // The address filter is optional; the values in args are listed in the order their
            // placeholders appear in the statement, Mandant first and Adrcode second.
            if (!string.IsNullOrEmpty(adresscode))
            {
                sqlGesellschafter += " AND Adrcode = @Adrcode";
                args = new object[] { Mandant, adresscode };
            }
            // ORDER BY is appended only after the optional filter because it has to stand last in
            // the statement; the partners therefore arrive sorted by Nummer.
            sqlGesellschafter += " Order By Nummer ";

            using (var rd = VallaliaDataConnector.ExecuteReader(orgCon, sqlGesellschafter, args))
            {
                while (rd.Read())
                {
                    ges = new Gesellschafter();
                    // A partner with an empty or null Adrcode keeps no Adresse; otherwise the
                    // address is loaded from adrCon together with its communication data.
                    string adr_hash = VallaliaSQLValues.GetString(rd, 0);
                    if (!string.IsNullOrEmpty(adr_hash))
                        ges.Adresse = AdressenManager.LoadAdresse<Adresse>(adrCon, adr_hash, AdressLoaderFlags.Kommunikationsdaten);
                    ges.Nummer = VallaliaSQLValues.GetInt(rd, 1);
                    ges.AbDatum = VallaliaSQLValues.GetDateTime(rd, 2);
                    ges.BisDatum = VallaliaSQLValues.GetDateTime(rd, 3);
                    ges.Stammkapital = VallaliaSQLValues.GetDecimal(rd, 4);
                    ges.StammkapitalProzent = VallaliaSQLValues.GetDecimal(rd, 5);
                    ges.ZinssatzDarlehen = VallaliaSQLValues.GetDecimal(rd, 6);
                    ges.ZinssatzTantiemen = VallaliaSQLValues.GetDecimal(rd, 7);
                    ges.VorlageAnschreiben = VallaliaSQLValues.GetString(rd, 8);
                    ges.Steuernummer = VallaliaSQLValues.GetString(rd, 9);
                    ges.Finanzamt = VallaliaSQLValues.GetInt(rd, 10);
                    ges.VorlageAnschreibenEx = VallaliaSQLValues.GetString(rd, 11);
                    ges.Geloescht = VallaliaSQLValues.GetBoolean(rd, 12);
                    ges.KontenEinlagen = VallaliaSQLValues.GetString(rd, 13);
                    ges.KontenEntnahmen = VallaliaSQLValues.GetString(rd, 14);
                    ges.KontenFestkapital = VallaliaSQLValues.GetString(rd, 15);
                    ges.KontenSBAusgaben = VallaliaSQLValues.GetString(rd, 16);
                    ges.KontenSBEinnahmen = VallaliaSQLValues.GetString(rd, 17);
                    ges.KontenVariablesKapital = VallaliaSQLValues.GetString(rd, 18);
                    ges.KontenVorabgewinn = VallaliaSQLValues.GetString(rd, 19);
                    ges.AnteilHalbeinkuenfte = (FSTAnteilHalbeinkuenfte)VallaliaSQLValues.GetInt(rd, 20);
                    ges.ProzentAnteilHE = VallaliaSQLValues.GetDecimal(rd, 21);
                    ges.KapitalArt = (FSTBeteiligungIstNach)VallaliaSQLValues.GetInt(rd, 22);
                    ges.Zeichnernummer = VallaliaSQLValues.GetString(rd, 23);
                    ges.HandelsregisterEinlage = VallaliaSQLValues.GetInt(rd, 24);

                    // Deleted partners are filtered here rather than in SQL: a row is kept if it
                    // is not deleted, or if withDeleted is true. With withDeleted false, a row
                    // with Geloescht true is read but skipped, and no share query is run for it.
                    if (((withDeleted) && (ges.Geloescht)) || (!ges.Geloescht))
                    {
                        // One query per kept partner; its share rows come in whatever order the
                        // database returns them, because this statement has no ORDER BY.
                        using (DbDataReader rd2 = VallaliaDataConnector.ExecuteReader(orgCon,
                            "SELECT Ab, Zaehler, Nenner, Kapital FROM GBeteiligungen WHERE Mandantennummer=" + Mandant.ToString() + " AND Gesellschafter=" + ges.Nummer.ToString()))
                        {
                            while (rd2.Read())
                            {
                                GesellBeteiligung gb = new GesellBeteiligung();
                                gb.Ab = VallaliaSQLValues.GetDateTime(rd2, 0);
                                gb.Zaehler = VallaliaSQLValues.GetInt(rd2, 1);
                                gb.Nenner = VallaliaSQLValues.GetInt(rd2, 2);
                                gb.Kapital = VallaliaSQLValues.GetDecimal(rd2, 3);
                                ges.Beteiligungen.Add(gb);
                            }
                        }

                        // The collection holds only the kept partners, in ascending Nummer order.
                        coll.Add(ges);
                    }
                }
            }

            return coll;
        }

        /// <summary>
        /// Writes only VorlageAnschreibenEx for each given partner, matched on client and Nummer.
        /// All updates run in a new transaction with a one-hour timeout. An empty sequence commits
        /// nothing, and an exception before Complete leaves every update in the batch uncommitted.
        /// </summary>
        public static void SaveGesellschafter(string vallaliaLw, uint mandant, IEnumerable<Gesellschafter> gesellschafter)
        {
            const string sql = "UPDATE Gesellschafter SET VorlageAnschreibenEx=@VorlageAnschreibenEx" +
                " WHERE Mandantennummer = @Mandant AND Nummer=@Nummer";

            using (var org = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Organisationsdatenbank, false))
                using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew, new TimeSpan(1, 0, 0)))
                {
                    // The connection is opened before the scope exists, so it has to be enlisted
                    // explicitly in the scope's transaction for the updates to belong to it.
                    org.EnlistTransaction(Transaction.Current);
                    foreach (var x in gesellschafter)
                        VallaliaDataConnector.ExecuteNonQuery(org, sql, x.VorlageAnschreibenEx, mandant, x.Nummer);
                    // Complete must come after the loop; if the scope is disposed without it, the
                    // transaction is rolled back.
                    scope.Complete();
                }
        }

        /// <summary>
        /// Liefert, ob überhaupt Gesellschafter angelegt sind.
        /// </summary>
        /// <param name="laufwerk">Laufwerk mit den Daten.</param>
        /// <param name="mandant">Mandantennummer.</param>
        /// <returns>Gibt an, ob Gesellschafter existieren.</returns>
        public static bool HasGesellschafter(string laufwerk, uint mandant)
        {
            using (var org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Organisationsdatenbank, true))
                return HasGesellschafter(org, mandant);
        }

        /// <summary>
        /// Liefert, ob überhaupt Gesellschafter angelegt sind.
        /// </summary>
        /// <param name="org">Organisationsdatenbank.</param>
        /// <param name="mandant">Mandantennummer.</param>
        /// <returns>Gibt an, ob Gesellschafter existieren.</returns>
        public static bool HasGesellschafter(VallaliaDbConnection org, uint mandant)
        {
            // The query does not look at Geloescht, so a client whose partners are all marked
            // deleted still returns true. SingleRow is enough because only the presence of a row
            // matters.
            using (var rd = VallaliaDataConnector.ExecuteReader(org, CommandBehavior.SingleRow, 
                "SELECT Nummer FROM Gesellschafter WHERE Mandantennummer = @Mandantennummer", mandant))
            {
                return rd.HasRows;
            }
        }

        #endregion
    }
}
