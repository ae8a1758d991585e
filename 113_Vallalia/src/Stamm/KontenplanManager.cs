namespace Vallalia.Stamm
{
    using System.Collections.Generic;
    using System.Data.Common;
    using Vallalia.Data;

    /// <summary>
    /// Must be used because of new Generics
    /// </summary>
    public static class KontenplanManager
    {
        /// <summary>
        /// Lädt einen Kontenplan von einer Datenbank.
        /// </summary>
        [System.CLSCompliant(false)]
        public static T LoadKontenplan<T>(string laufwerk, uint nummer)
            where T : Kontenplan, new()
        {
            // The connection is disposed before returning, so the returned object must not depend
            // on it staying open.
            using (VallaliaDbConnection rew = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rew, false))
            {
                // Only Nummer is preset; Bezeichnung and StellenSachkonten stay at their defaults
                // unless a row is found.
                T result = new T() { Nummer = nummer };
                if (LoadKontenplan(rew, result)) return result;
            }
            // Returns null when no row matches the number, never a half-filled instance.
            return default(T);
        }
        /// <summary>
        /// Lädt einen Kontenplan von einer Datenbank.
        /// </summary>
        /// <returns>Gibt true zurück, wenn ein Kontenplan gefunden wurde.</returns>
        public static bool LoadKontenplan(VallaliaDbConnection rew, Kontenplan kontenplan)
        {
            if (rew == null) throw new System.ArgumentNullException("rew", "Keine Verbindung angegeben!");
            if (kontenplan == null) throw new System.ArgumentNullException("kontenplan", "Kein Kontenplan angegeben!");
          
            // Laden des Kontenplans
            using (DbDataReader drKontenplan = VallaliaDataConnector.ExecuteReader(rew
                , "SELECT Bezeichnung,Stellensachkonten FROM Kontenrahmenbezeichnung WHERE Kontenplan=@kp"
                , new object[] { kontenplan.Nummer }))
            {
                // Only the first matching row is read; further rows with the same Kontenplan are
                // ignored.
                if (drKontenplan.Read())
                {
                    kontenplan.Bezeichnung = VallaliaSQLValues.GetString(drKontenplan, 0);
                    // The column is read as a short and cut to a byte, so values above 255 wrap
                    // silently.
                    kontenplan.StellenSachkonten = (byte)VallaliaSQLValues.GetShort(drKontenplan, 1);
                    return true;
                }
            }
            // The passed object is left unchanged when no row exists.
            return false;
        }

        /// <summary>
        /// Lädt einen Kontenplan von einer Datenbank.
        /// </summary>
        /// <returns>Gibt true zurück, wenn ein Kontenplan gefunden wurde.</returns>
        public static bool LoadKontenplan(string laufwerk, Kontenplan kontenplan)
        {
            if (laufwerk == null) throw new System.ArgumentNullException("laufwerk", "Kein Laufwerk angegeben!");
            if (kontenplan == null) throw new System.ArgumentNullException("kontenplan", "Kein Kontenplan angegeben!");

            // Opens and closes its own connection around the single lookup.
            using (VallaliaDbConnection rew = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rew, false))
                return LoadKontenplan(rew, kontenplan);
        }

        /// <summary>
        /// Lädt die Kontenpläne von einer Datenbank.
        /// </summary>
        /// <param name="laufwerk">Laufwerkspfad der Datenbank.</param>
        /// <returns>Liste der Kontenpläne</returns>
        public static IEnumerable<Kontenplan> LoadKontenplaene(string laufwerk)
        {
            return LoadKontenplaene<Kontenplan>(laufwerk);
        }

        /// <summary>
        /// Lädt die Kontenpläne von einer Datenbank.
        /// </summary>
        /// <param name="rew">Datenbankverbindung.</param>
        /// <returns>Liste der Kontenpläne</returns>
        public static IEnumerable<Kontenplan> LoadKontenplaene(VallaliaDbConnection rew)
        {
            return LoadKontenplaene<Kontenplan>(rew);
        }

        /// <summary>
        /// Lädt die Kontenpläne von einer Datenbank.
        /// </summary>
        /// <param name="rew">Datenbankverbindung.</param>
        /// <returns>Liste der Kontenpläne</returns>
        public static IEnumerable<T> LoadKontenplaene<T>(VallaliaDbConnection rew)
            where T : Kontenplan, new()
        {
            // Because of deferred execution this null check throws only when enumeration starts,
            // not at the call.
            if (rew == null) throw new System.ArgumentNullException("rew", "Keine Datenbankverbindung angegeben!");
            // This is an iterator: the reader is opened on the first MoveNext, not when the method
            // is called, and stays open until enumeration ends or the enumerator is disposed.
            using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(
                rew, "SELECT Kontenplan,Bezeichnung,StellenSachkonten FROM Kontenrahmenbezeichnung ORDER BY Kontenplan"))
            {
                // Rows come ordered by Kontenplan; an empty table yields an empty sequence.
                while (rd.Read())
                    yield return new T()
                        {
                            Nummer = VallaliaSQLValues.GetUInt(rd, 0),
                            Bezeichnung = VallaliaSQLValues.GetString(rd, 1),
                            StellenSachkonten = (byte)VallaliaSQLValues.GetShort(rd, 2)
                        };
            }
        }

        /// <summary>
        /// Lädt die Kontenpläne von einer Datenbank.
        /// </summary>
        /// <param name="laufwerk">Laufwerkspfad der Datenbank.</param>
        /// <returns>Liste der Kontenpläne</returns>
        public static IEnumerable<T> LoadKontenplaene<T>(string laufwerk)
            where T : Kontenplan, new()
        {
            // Deferred like the other iterator, so an empty path is reported only on first
            // enumeration.
            if (string.IsNullOrEmpty(laufwerk)) throw new System.ArgumentException("Kein Laufwerk angegeben!", "laufwerk");

            // The connection lives as long as the enumeration; abandoning a foreach disposes it,
            // but holding a started enumerator keeps it open.
            using (VallaliaDbConnection rewConn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rew, false))
            {
                foreach (T result in LoadKontenplaene<T>(rewConn))
                    yield return result;
            }
        }
    }
}
