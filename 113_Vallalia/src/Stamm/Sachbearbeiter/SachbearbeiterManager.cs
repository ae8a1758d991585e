/*
 * Reads Sachbearbeiter rows from the Mand database into objects of a caller-chosen Sachbearbeiter
 * subtype and writes single records back. The load overloads that take a drive open their own
 * connection and chain down to the connection-based LoadSachbearbeiters. That method narrows the
 * query by Austrittsdatum and by a list of numbers, maps each row through FromReader and then
 * links deputies among the loaded objects. FromReader reads columns by position, so it depends on
 * the exact column order of mainQuery and of the query in LoadSachbearbeiter. Saving needs a
 * writable connection and a logged-in classic Sachbearbeiter, whose name is recorded on the row,
 * and afterwards clears the credential cache for the drive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Security;

using Vallalia.Stamm.Kanzlei;
using System.Text;
using Vallalia.BusinessObjects;

namespace Vallalia.Stamm.Sachbearbeiter
{
    using Models = Vallalia.Stamm.Sachbearbeiter;

    public static class SachbearbeiterManager
    {

        /// <summary>
        /// Column positions 0 to 19 here are the ordinals FromReader reads. The select in
        /// LoadSachbearbeiter repeats this list, so a change must be made in all three places.
        /// </summary>
        private const String mainQuery = "SELECT Nummer, Kurzbezeichnung, Adresscode, Abteilung, Nebenstelle, " +
                                       "Kostenstelle, Kostentraeger, Eintrittsdatum, Austrittsdatum, " +
                                       "KanzleiInhaber, Teamleiter, Passwort, VSatzIntern, Verrechnungssatz, Vertretung, " +
                                       "Anmeldung, KeineZeiterfassung, MAPIAdresse, eurodatabenutzerkennung, Suchname " +
                                       "FROM Sachbearbeiter";

        /// <summary>
        /// Lädt alle <see cref="Sachbearbeiter"/>.
        /// </summary>
        /// <param name="wmDrive">Das Wmaster-Laufwerk der Kanzlei in welcher die Sachbearbeiter geladen werden sollen.</param>
        public static List<T> LoadAll<T>(string wmDrive) where T : Models.Sachbearbeiter, new()
        {
            return LoadAll<T>(wmDrive, false);
        }

        /// <summary>
        /// Loads all <see cref="Sachbearbeiter"/>
        /// </summary>        
        /// <param name="wmDrive">Wmaster drive</param>
        /// <param name="ignoreAusgetretene">If true, ausgetretene sachbearbeiter will not be loaded</param>
        public static List<T> LoadAll<T>(string wmDrive, bool ignoreAusgetretene) where T : Models.Sachbearbeiter, new()
        {
            // Bereich 0 is passed when no Bereich is given.
            return LoadAll<T>(wmDrive, 0, ignoreAusgetretene);
        }

        /// <summary>
        /// Lädt alle <see cref="Sachbearbeiter"/>.
        /// </summary>        
        /// <param name="wmDrive">Wmaster drive</param>
        /// <param name="bereichNr">Bereichnummer</param>
        /// <param name="ignoreAusgetretene">If true, ausgetretene sachbearbeiter will not be loaded</param>
        [CLSCompliant(false)]
        public static List<T> LoadAll<T>(string wmDrive, uint bereichNr, bool ignoreAusgetretene) where T : Models.Sachbearbeiter, new()
        {
            // The whole list is built before the connection is disposed, so the returned objects
            // need no open connection.
            using (VallaliaDbConnection con = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Mand, bereichNr, true))
            {
                return LoadAll<T>(con, ignoreAusgetretene);
            }
        }

        /// <summary>
        /// Loads all <see cref="Sachbearbeiter"/>
        /// </summary>
        /// <param name="org">database connection</param>
        /// <param name="ignoreAusgetretene">If true, ausgetretene sachbearbeiter will not be loaded</param>
        public static List<T> LoadAll<T>(VallaliaDbConnection org, bool ignoreAusgetretene) where T : Models.Sachbearbeiter, new()
        {
            // A null number list means no filter on Nummer, so every row is a candidate.
            return LoadSachbearbeiters<T>(org, null, ignoreAusgetretene);
        }


        /// <summary>
        /// Loads <see cref="Sachbearbeiter"/> with given ids
        /// </summary>        
        /// <param name="wmDrive">das Laufwerk der Mandantdaten</param>
        /// <param name="sbs">die Sachbearbeiter-Nummern</param>
        [CLSCompliant(false)]
        public static List<T> LoadSachbearbeiters<T>(string wmDrive, List<uint> sbs) where T : Models.Sachbearbeiter, new()
        {
            return LoadSachbearbeiters<T>(wmDrive, sbs, false);
        }

        /// <summary>
        /// Lädt <see cref="Sachbearbeiter"/> mit den angegebenen SB-Nummern
        /// </summary>        
        /// <param name="wmDrive">das Laufwerk der Mandantdaten</param>
        /// <param name="sbs">die Sachbearbeiter-Nummern</param>
        /// <param name="checkAusgetreten">Wenn <see langword="true"/>, dann werden ausgetretene Sachbearbeiter nicht geladen</param>
        [CLSCompliant(false)]
        public static List<T> LoadSachbearbeiters<T>(string wmDrive, List<uint> sbs, bool checkAusgetreten) where T : Models.Sachbearbeiter, new()
        {
            return LoadSachbearbeiters<T>(wmDrive, 0, sbs, checkAusgetreten);
        }

        /// <summary>
        /// Lädt die <see cref="Sachbearbeiter"/> mit den angegebenen SB-Nummern
        /// </summary>        
        /// <param name="wmDrive">das Laufwerk der Mandantdaten</param>
        /// <param name="bereichNr">die Bereichsnummer</param>
        /// <param name="sbs">die Sachbearbeiter-Nummern</param>
        /// <param name="checkAusgetreten">Wenn <see langword="true"/>, dann werden ausgetretene Sachbearbeiter nicht geladen</param>
        [CLSCompliant(false)]
        public static List<T> LoadSachbearbeiters<T>(string wmDrive, uint bereichNr, List<uint> sbs, bool checkAusgetreten) where T : Models.Sachbearbeiter, new()
        {
            using (VallaliaDbConnection con = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Mand, bereichNr, true))
            {
                return LoadSachbearbeiters<T>(con, sbs, checkAusgetreten);
            }
        }

        /// <summary>
        /// Lädt die <see cref="Sachbearbeiter"/> mit den angegebenen SB-Nummern
        /// </summary>        
        /// <param name="org">MandDB-Verbindung</param>
        /// <param name="sbs">die Sachbearbeiter-Nummern</param>
        /// <param name="checkAusgetreten">Wenn <see langword="true"/>, dann werden ausgetretene Sachbearbeiter nicht geladen</param>
        [CLSCompliant(false)]
        public static List<T> LoadSachbearbeiters<T>(VallaliaDbConnection org, List<uint> sbs, bool checkAusgetreten) where T : Models.Sachbearbeiter, new()
        {
            // Builds the WHERE text from up to two optional filters. For example, checkAusgetreten
            // true with numbers 3 and 7 gives "WHERE (Austrittsdatum ... ) AND Nummer IN (...)
            // ORDER BY Nummer"; with neither filter, every row is loaded.
            String where = "";
            ArrayList pars = new ArrayList();
            if (checkAusgetreten)
            {
                where += " (Austrittsdatum IS NULL OR Austrittsdatum = @nd OR Austrittsdatum >= @ed)";
                // The values fill @nd and @ed by their order in pars, so NullDate.Value must come
                // before today.
                pars.Add(NullDate.Value);
                // Because the test is >= today, someone whose Austrittsdatum is today is still
                // loaded.
                pars.Add(DateTime.Today);
            }
            // An empty list is treated like null and loads all rows, not none.
            if (sbs != null && sbs.Count > 0)
            {
                // AND is only needed when the Austrittsdatum clause is already present.
                if (!String.IsNullOrEmpty(where))
                    where += " AND ";
                where += "Nummer IN (" + VallaliaDbUtils.JoinCollection(sbs, ServerTypes.MySQL) + ")";
            }
            String sqlSelect = mainQuery;
            if (!String.IsNullOrEmpty(where))
            {
                sqlSelect += " WHERE " + where;
            }
            sqlSelect += " ORDER BY Nummer";

            var list = new List<T>();
            // The map serves only the deputy lookup below; the list keeps the row order. If two
            // rows shared a Nummer, both would stay in the list, but only the later one could be
            // found as a deputy.
            var dict = new Dictionary<uint, T>();            
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(org, sqlSelect, pars.ToArray()))
            {
                while (reader.Read())
                {
                    var obj = FromReader<T>(reader);
                    dict[obj.Nummer] = obj;
                    list.Add(obj);
                }
            }

            //Stellvertreter zuweisen
            foreach (var item in dict.Values)
            {
                Models.Sachbearbeiter sb = item;
                // Zero in NummerVertreter means no deputy, so nothing is linked.
                if (sb.NummerVertreter == 0) continue;
                if (dict.TryGetValue(sb.NummerVertreter, out var vertreter))
                {
                    sb.Vertreter = vertreter;
                }
                else
                {
                    // When the deputy is not among the loaded staff, for example because they are
                    // filtered out as former staff or missing from sbs, the number is kept and no
                    // Vertreter object is linked. A later SaveSachbearbeiter of that object keeps
                    // the stored number.
                    sb.Vertreter = null;
                }
            }

            // Objects come back in ascending Nummer order, with Vertreter set only where the
            // deputy was loaded in the same call.
            return list;
        }

        /// <summary>
        /// Returns one more than the highest stored Nummer, so gaps below the maximum are not
        /// reused. The number is only computed, not reserved, so it must still be saved with isNew
        /// true.
        /// </summary>
        public static int GetNextFreeNummer(string laufwerk)
        {
            using (VallaliaDbConnection mandCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, true))
            {
                return VallaliaDataConnector.ExecuteScalarInt(mandCon, "SELECT MAX(Nummer) FROM Sachbearbeiter") + 1;
            }
        }

        /// <summary>
        /// As an iterator, the method opens the connection and reader at the first MoveNext, not at
        /// the call. Both stay open until enumeration ends or the enumerator is disposed.
        /// </summary>
        public static IEnumerable<int> EnumerateUsedNummer(string laufwerk)
        {
            using (VallaliaDbConnection mandCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, true))
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(mandCon, CommandBehavior.SequentialAccess | CommandBehavior.SingleResult,
                "SELECT Nummer FROM Sachbearbeiter ORDER BY Nummer"))
            {
                while (reader.Read())
                {
                    // Rows with a NULL Nummer are skipped instead of being returned as a number.
                    if (reader.IsDBNull(0))
                        continue;
                    yield return reader.GetInt32(0);
                }
            }
        }

        /// <summary>
        /// Lädt einen <see cref="Sachbearbeiter"/>.
        /// </summary>
        /// <param name="wmDrive">das Laufwerk der Mandantdaten</param>
        /// <param name="bereichNr">die Bereichsnummer</param>
        /// <param name="nummer">die Sachbearbeiter-Nummer</param>
        /// <returns>Den Sachbearbeiter oder <see langword="null" />, wenn der Sachbearbeiter nicht gefunden wurde.</returns>
        [CLSCompliant(false)]
        public static T LoadSachbearbeiter<T>(string wmDrive, uint bereichNr, uint nummer) where T : Models.Sachbearbeiter, new()
        {
            using (VallaliaDbConnection con = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Mand, bereichNr, true))
            {
                return LoadSachbearbeiter<T>(con, nummer);
            }
        }

        /// <summary>
        /// Lädt einen <see cref="Sachbearbeiter"/>.
        /// </summary>
        /// <param name="org">die Mandantdatenverbindung</param>
        /// <param name="nummer">die Sachbearbeiter-Nummer</param>
        /// <returns>Den Sachbearbeiter oder <see langword="null" />, wenn der Sachbearbeiter nicht gefunden wurde.</returns>
        [CLSCompliant(false)]
        public static T LoadSachbearbeiter<T>(VallaliaDbConnection org, uint nummer) where T : Models.Sachbearbeiter, new()
        {
            // This must keep the same column order as mainQuery, because FromReader reads it by
            // position.
            const String sqlSelect = "SELECT Nummer, Kurzbezeichnung, Adresscode, Abteilung, Nebenstelle, " +
                                     "Kostenstelle, Kostentraeger, Eintrittsdatum, Austrittsdatum, " +
                                     "KanzleiInhaber, Teamleiter, Passwort, VSatzIntern, Verrechnungssatz, Vertretung, " +
                                     "Anmeldung, KeineZeiterfassung, MAPIAdresse, eurodatabenutzerkennung, Suchname " +
                                     "FROM Sachbearbeiter WHERE Nummer = @Nummer";

            using (DbDataReader reader = Vallalia.Data.VallaliaDataConnector.ExecuteReader(org, sqlSelect, nummer))
            {
                // Only the first matching row is mapped, and no match returns null. Unlike the
                // list load, Vertreter is never linked here; only NummerVertreter is set.
                if (reader.Read())
                {
                    return FromReader<T>(reader);
                }
            }
            return null;
        }

        [Vallalia.Data.ReadWriteDbAccess]
        public static void SaveSachbearbeiter(string laufwerk, Models.Sachbearbeiter sb, bool isNew)
        {
            // Where the loads pass true as the last constructor argument, this passes false; the
            // overload below refuses a connection whose ReadOnly is set.
            using (VallaliaDbConnection mandCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, false))
            {
                SaveSachbearbeiter(laufwerk, mandCon, sb, isNew);
            }
        }

        [Vallalia.Data.ReadWriteDbAccess]
        public static void SaveSachbearbeiter(string laufwerk, VallaliaDbConnection org, Models.Sachbearbeiter sb, bool isNew)
        {
            // The checks run before anything is built or written, so a failed check leaves the
            // database unchanged.
            if (org == null)
                throw new ArgumentNullException(nameof(org));
            if (org.ReadOnly)
                throw new ArgumentException("Die Datenbankverbindung darf nicht schreibgeschützt sein.", nameof(org));

            if (AuthContext.Mode != AuthenticationMode.ClassicSachbearbeiter)
                throw new AccessDeniedException("Kein Sachbearbeiter angemeldet."); 

            // The logged-in account supplies the name stored as the creator or the last editor of
            // the row.
            var account = AuthContext.GetAuthenticatedUser(laufwerk, false);
            if (account == null)
                throw new AccessDeniedException("Kein Sachbearbeiter angemeldet.");

            // The order must match the ? placeholders of both statements. NOW() is not a
            // placeholder, so the name at index 7 lands in ErstanlageSachbearbeiter or
            // letzteÄnderungSachbearbeiter. Nummer is last: the last inserted column, or the WHERE
            // value of the update. The name is cut to 50 characters. StdSatzExtern goes to
            // Verrechnungssatz and StdSatzIntern to VSatzIntern, the reverse of FromReader's
            // mapping.
            object[] values = new object[] {
                sb.Adresscode,
                sb.Kurzbezeichnung,
                sb.Eintrittsdatum,
                sb.Austrittsdatum,
                sb.Abteilung,
                (double)sb.Kostenstelle,
                (double)sb.Kostentraeger,
                account.Name.CutToLength(50),
                sb.MailAdresse,
                BetragEncoder.EncodeBetrag(sb.StdSatzExtern),
                BetragEncoder.EncodeBetrag(sb.StdSatzIntern),
                sb.Nebenstelle,
                sb.Kanzleiinhaber,
                sb.Teamleiter,
                sb.NummerVertreter,
                sb.EurodataBenutzerkennung,
                sb.Suchname,
                sb.Nummer
            };

            // A date at or before NullDate.Value is stored as NULL, at index 2 for Eintrittsdatum
            // and index 3 for Austrittsdatum.
            if (sb.Eintrittsdatum <= NullDate.Value)
                values[2] = DBNull.Value;
            if (sb.Austrittsdatum <= NullDate.Value)
                values[3] = DBNull.Value;

            string sqlStmt;
            // isNew alone picks the statement. The insert sets Erstanlage, while the update sets
            // letzteÄnderung and selects the row by sb.Nummer.
            if (isNew == true)
            {
                sqlStmt = "INSERT INTO Sachbearbeiter (Adresscode, Kurzbezeichnung, Eintrittsdatum, Austrittsdatum, Abteilung, Kostenstelle, Kostentraeger, " +
                          "Erstanlage, ErstanlageSachbearbeiter, MAPIAdresse, Verrechnungssatz, VSatzIntern, Nebenstelle, KanzleiInhaber, Teamleiter, " +
                          "Vertretung, eurodatabenutzerkennung, Suchname, Nummer) VALUES " +
                          "(?, ?, ?, ?, ?, ?, ?, NOW(), ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            }
            else
            {
                //isNew = false
                sqlStmt = "UPDATE Sachbearbeiter SET Adresscode = ?, Kurzbezeichnung = ?, Eintrittsdatum = ?, Austrittsdatum = ?, " +
                          "Abteilung = ?, Kostenstelle = ?, Kostentraeger = ?, letzteÄnderung = NOW(), letzteÄnderungSachbearbeiter = ?, MAPIAdresse = ?, " +
                          "Verrechnungssatz = ?, VSatzIntern = ?, Nebenstelle = ?, KanzleiInhaber = ?, Teamleiter = ?, Vertretung = ?, eurodatabenutzerkennung = ?, Suchname = ? WHERE Nummer = ?";

            }
            Vallalia.Data.VallaliaDataConnector.ExecuteNonQuery(org, sqlStmt, values);

            // Runs only after the statement returned without an exception, so a failed write
            // leaves the credential cache untouched.
            UserAgent ua = UserAgent.GetAgent(laufwerk);
            ua.ClearCredentialCache();
        }

        /// <summary>
        /// Fills a new T from the current reader row by ordinal, following the mainQuery column
        /// order. Passwort, Anmeldung and KeineZeiterfassung are read here, but SaveSachbearbeiter
        /// does not write them, so an update leaves those columns as they are.
        /// </summary>
        internal static T FromReader<T>(DbDataReader reader) where T : Models.Sachbearbeiter, new()
        {
            T sb = new T();
            sb.Nummer = (uint)VallaliaSQLValues.GetInt(reader,0);

            sb.Kurzbezeichnung = VallaliaSQLValues.GetString(reader, 1);

            sb.Adresscode = VallaliaSQLValues.GetString(reader, 2);

            sb.Abteilung = (uint)VallaliaSQLValues.GetInt(reader, 3);

            sb.Nebenstelle = VallaliaSQLValues.GetString(reader, 4);

            sb.Kostenstelle = VallaliaSQLValues.GetULong(reader, 5);

            sb.Kostentraeger = VallaliaSQLValues.GetULong(reader, 6);

            sb.Eintrittsdatum = VallaliaSQLValues.GetDateTime(reader, 7);

            sb.Austrittsdatum = VallaliaSQLValues.GetDateTime(reader, 8);
                       
            sb.Kanzleiinhaber = VallaliaSQLValues.GetBoolean(reader, 9);
                       
            sb.Teamleiter = VallaliaSQLValues.GetBoolean(reader, 10);
                       
            sb.Passwort = VallaliaSQLValues.GetString(reader, 11);

            // Column 12 is VSatzIntern and 13 is Verrechnungssatz; both are stored as integers and
            // decoded by BetragEncoder, the reverse of EncodeBetrag in SaveSachbearbeiter.
            sb.StdSatzIntern = BetragEncoder.DecodeBetrag(VallaliaSQLValues.GetInt(reader, 12));

            sb.StdSatzExtern = BetragEncoder.DecodeBetrag(VallaliaSQLValues.GetInt(reader, 13));

            // This number is only the deputy's key; LoadSachbearbeiters turns it into a Vertreter
            // object when that deputy was loaded too.
            sb.NummerVertreter = (uint)VallaliaSQLValues.GetInt(reader, 14);

            sb.Anmeldung = VallaliaSQLValues.GetBoolean(reader, 15);

            sb.KeineZeiterfassung = VallaliaSQLValues.GetBoolean(reader, 16);

            sb.MailAdresse = VallaliaSQLValues.GetString(reader, 17);

            sb.EurodataBenutzerkennung = VallaliaSQLValues.GetString(reader, 18);

            sb.Suchname = VallaliaSQLValues.GetString(reader, 19);

            return sb;
        }

    }

}
