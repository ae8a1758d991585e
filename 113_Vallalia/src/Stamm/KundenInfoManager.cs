/*
 * Loads customer info groups, their types and the values stored per address code from the given
 * connection, and saves single values. Groups come back without their types;
 * LoadKundenInfoTypen(connection, group) then fills that group's Typen list and sets TypenLoaded.
 * Types can also be fetched by id into a dictionary, and values by type ids or by address code.
 * Each LoadFromReader helper reads columns by fixed position, so every SELECT string must keep the
 * column order its helper expects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

using Vallalia.Data;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Manager zum Laden und Speichern der kundenspezifischen Information (Gruppen, Typen und Werte).
    /// </summary>
    public class KundenInfoManager
    {
        private const string kundenInfoGruppenFrom = "KundenInfoGruppen";
        private const string kundenInfoGruppenFields = "ID, GruppeName, Hintergrundfarbe, HideForVorg, HideForRg, HideForSt, HideForPb";
        private const string kundenInfoTypFrom = "KundenInfoTyp";
        private const string kundenInfoTypFields = "ID, GruppeID, Bezeichnung, Typ, Werte, Mussfeld";

        /// <summary>
        /// lädt eine Liste von Gruppen der Kundeninfo, Typen werden noch nicht geladen
        /// </summary>
        public static List<KundenInfoGruppe> LoadKundeninfoGruppen(VallaliaDbConnection hmdadr)
        {
            if (hmdadr == null)
                throw new ArgumentNullException("hmdadr");

            //bestehende Liste zur Rückgabe
            var currentResult = new List<KundenInfoGruppe>();
                
            //read Gruppen
            using (var readerKundenInfoGruppen = VallaliaDataConnector.ExecuteReader(hmdadr, "SELECT ID, GruppeName, Hintergrundfarbe, HideForVorg, HideForRg, HideForSt, HideForPb FROM KundenInfoGruppen"))
            {
                // Each row becomes a new group whose Typen list stays empty and whose TypenLoaded
                // stays false until LoadKundenInfoTypen is called for it.
                while (readerKundenInfoGruppen.Read())
                {
                    var kig = new KundenInfoGruppe();
                    KundenInfoGruppeLoadFromReader(readerKundenInfoGruppen, kig);
                    currentResult.Add(kig);
                }//while
            }//using
            return currentResult;           
        }

        /// <summary>
        /// liest die Gruppe aus dem Reader
        /// </summary>
        protected internal static void KundenInfoGruppeLoadFromReader(DbDataReader reader, KundenInfoGruppe kig)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (kig == null)
                throw new ArgumentNullException("kig");

            // Positions 0 to 6 follow the column order of the SELECT in LoadKundeninfoGruppen;
            // changing that order without changing these indices puts values into the wrong
            // properties.
            kig.Id = VallaliaSQLValues.GetLong(reader, 0);
            kig.Name = VallaliaSQLValues.GetString(reader, 1);
            kig.Hintergrundfarbe = VallaliaSQLValues.GetShort(reader, 2);
            kig.HideForVorg = VallaliaSQLValues.GetBoolean(reader, 3);
            kig.HideForRg = VallaliaSQLValues.GetBoolean(reader, 4);
            kig.HideForSt = VallaliaSQLValues.GetBoolean(reader, 5);
            kig.HideForPb = VallaliaSQLValues.GetBoolean(reader, 6);
        }

        /// <summary>
        /// lädt die Untergruppen bzw Infotypen
        /// </summary>
        public static void LoadKundenInfoTypen(VallaliaDbConnection hmdadr, KundenInfoGruppe gruppe)
        {
            if (hmdadr == null)
                throw new ArgumentNullException("hmdadr");

            // Clearing first makes a repeated call replace the list instead of appending
            // duplicates; gruppe itself is not checked, so it must not be null.
            gruppe.Typen.Clear();
            // The group's Id is passed as the value for @GruppeID, so only types of this group are
            // read.
            using (var readKundenInfoTypen =
                VallaliaDataConnector.ExecuteReader(hmdadr, "SELECT ID, GruppeID, Bezeichnung, Typ, Werte, Mussfeld FROM KundenInfoTyp WHERE GruppeID=@GruppeID", gruppe.Id))
            {
                while (readKundenInfoTypen.Read())
                {
                    var kit = new KundenInfoTyp();                    
                    KundenInfoTypLoadFromReader(readKundenInfoTypen, kit);
                    gruppe.Typen.Add(kit);
                }//while
            }//using
            // Set only after every row was read; if reading throws, the flag keeps its old value
            // while the list may be partly filled.
            gruppe.TypenLoaded = true;
        }

        /// <summary>
        /// liest aus DB die KundenInfoTypen mit den übergebenen Id's
        /// </summary>
        public static Dictionary<long, KundenInfoTyp> LoadKundenInfoTypen(VallaliaDbConnection hmdadr, IEnumerable<long> typenIds)
        {
            if(hmdadr == null)
                throw new ArgumentNullException("hmdadr");

            //führt die Id der KundenInfoTypen Id auf den Datenbank Eintrag 
            var resultTypen = new Dictionary<long, KundenInfoTyp>();
            // The ids are written into the SQL text of the IN list by JoinCollection for an Access
            // server rather than passed as parameters.
            using (var readKundenInfoTypen = 
                VallaliaDataConnector.ExecuteReader(hmdadr, "SELECT ID, GruppeID, Bezeichnung, Typ, Werte, Mussfeld FROM KundenInfoTyp WHERE ID IN (" + VallaliaDbUtils.JoinCollection(typenIds, ServerTypes.Access) + ")"))
            {
                while (readKundenInfoTypen.Read())
                {
                    var kit = new KundenInfoTyp();
                    KundenInfoTypLoadFromReader(readKundenInfoTypen, kit);

                    // A repeated id keeps the first row read; ids without a row are simply missing
                    // from the result, so callers should look up with TryGetValue.
                    if (!resultTypen.ContainsKey(kit.Id))
                        resultTypen.Add(kit.Id, kit);
                    
                }//while
            }//using
            return resultTypen;
        }

        /// <summary>
        /// liest den Info-Typ aus dem Reader
        /// </summary>
        protected internal static void KundenInfoTypLoadFromReader(DbDataReader reader, KundenInfoTyp kit)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (kit == null)
                throw new ArgumentNullException("kit");

            // Positions 0 to 5 follow the column order of both KundenInfoTyp SELECTs; Bezeichnung
            // is cut to 50 characters by the KundenInfoTyp setter.
            kit.Id = VallaliaSQLValues.GetLong(reader, 0);
            kit.GruppeId = VallaliaSQLValues.GetLong(reader, 1);
            kit.Bezeichnung = VallaliaSQLValues.GetString(reader, 2);
            kit.Typ = VallaliaSQLValues.GetShort(reader, 3);
            kit.Werte = VallaliaSQLValues.GetString(reader, 4);
            kit.Mussfeld = VallaliaSQLValues.GetBoolean(reader, 5);
        }
        
        /// <summary>
        /// Table name handed to VallaliaDbUtils.GetNewID when Save inserts a new value.
        /// </summary>
        private const string kundenInfoAdresscodeFrom = "KundenInfo";
        private const string kundenInfoAdresscodeFields = "ID, Adresscode, TypId, Wert, LetzteAenderung";
        /// <summary>
        /// lädt die Werte zu den übergebenen Typen
        /// </summary>
        public static List<KundenInfoAdresscode> LoadKundeninfoAdresse(VallaliaDbConnection hmdadr, IEnumerable<long> kundeninfoTypIds)
        {
            var currentResult = new List<KundenInfoAdresscode>();
            // One query runs per type id and all rows go into one list in the order of the ids; an
            // empty sequence returns an empty list without touching the database, and an id given
            // twice loads its values twice.
            foreach (long id in kundeninfoTypIds)
            {
                using (var readKundenInfoValues =
                    VallaliaDataConnector.ExecuteReader(hmdadr, "SELECT ID, Adresscode, TypId, Wert, LetzteAenderung FROM KundenInfo WHERE TypId=@TypId", id))
                {
                    while(readKundenInfoValues.Read())
                    {
                        //neues Objekt anlegen
                        var kia = new KundenInfoAdresscode();
                        //Daten einlegen
                        KundenInfoAdresseLoadFromReader(readKundenInfoValues, kia);
                        //Objekt in der currentResult beifuegen
                        currentResult.Add(kia);
                    }//while
                }//using
            }
            return currentResult;            
        }

        /// <summary>
        /// lädt die Werte zum übergebenen Adresscode
        /// </summary>
        public static List<KundenInfoAdresscode> LoadKundeninfoAdresse(VallaliaDbConnection hmdadr, string adresscode)
        {
            var currentResult = new List<KundenInfoAdresscode>();            
            // The address code is passed as the value for @adresscode, so only the values of this
            // address are returned.
            using (var readKundenInfoValues =
                    VallaliaDataConnector.ExecuteReader(hmdadr, "SELECT ID, Adresscode, TypId, Wert, LetzteAenderung FROM KundenInfo WHERE adresscode=@adresscode", adresscode))
            {
                while (readKundenInfoValues.Read())
                {
                    //neues Objekt anlegen
                    var kia = new KundenInfoAdresscode();
                    //Daten einlegen
                    KundenInfoAdresseLoadFromReader(readKundenInfoValues, kia);
                    //Objekt in der currentResult beifuegen
                    currentResult.Add(kia);
                }//while
            }//using            
            return currentResult;
        }

        /// <summary>
        /// An Id above zero is treated as an existing row and updated; zero or a negative Id means
        /// a new row. If the update matches no row, nothing is written and no insert follows.
        /// </summary>
        public static void Save(VallaliaDbConnection hmdadr, KundenInfoAdresscode kia)
        {
            if (kia.Id > 0)
            {
                const string SQLUpd = "UPDATE KundenInfo SET Adresscode=@adresscode, TypId=@typId, Wert=@wert, LetzteAenderung=@letzteAenderung WHERE id=@id";
                // The arguments follow the order of the placeholders in SQLUpd, with Id last for
                // the WHERE clause.
                VallaliaDataConnector.ExecuteNonQuery(hmdadr, SQLUpd, kia.Adresscode, kia.TypId, kia.Wert, kia.LetzteAenderung, kia.Id);
                return;
            }
            const string SQLIns = "INSERT INTO KundenInfo (id, Adresscode, TypId, Wert, LetzteAenderung) VALUES (@id, @adresscode, @typId, @wert, @letzteAenderung)";
            // The new Id is stored in kia before the insert, so a later Save of the same object
            // updates the row instead of inserting it again; for example, a value saved with Id 0
            // gets a new Id here, and saving it again takes the update branch.
            kia.Id = VallaliaDbUtils.GetNewID(hmdadr, kundenInfoAdresscodeFrom);
            VallaliaDataConnector.ExecuteNonQuery(hmdadr, SQLIns, kia.Id, kia.Adresscode, kia.TypId, kia.Wert, kia.LetzteAenderung);
        }

        /// <summary>
        /// liest den Wert aus dem Reader
        /// </summary>
        protected internal static void KundenInfoAdresseLoadFromReader(DbDataReader reader, KundenInfoAdresscode kia)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (kia == null)
                throw new ArgumentNullException("kia");

            // Positions 0 to 4 follow the column order of the KundenInfo SELECT used by both
            // LoadKundeninfoAdresse overloads.
            kia.Id = VallaliaSQLValues.GetLong(reader, 0);
            kia.Adresscode = VallaliaSQLValues.GetString(reader, 1);
            kia.TypId = VallaliaSQLValues.GetLong(reader, 2);
            kia.Wert = VallaliaSQLValues.GetString(reader, 3);
            kia.LetzteAenderung = VallaliaSQLValues.GetDateTime(reader, 4);
        }

    }//class
} //namespace
