/*
 * Loads adviser records from two database tables and keeps them in one shared dictionary, keyed by
 * each record's Key with case ignored. A lookup fills the dictionary on first use from a drive
 * path, and FillCache can be called again to reload it. A failed load leaves the dictionary null,
 * so the next lookup tries again. Every read and write of the dictionary holds the same lock.
 */
namespace Vallalia.Common {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Text;
    using Vallalia.Config;
    using Vallalia.Data;

    public static class BeraterDatenManager {
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Null until the first successful fill, and null again after a failed one.
        /// </summary>
        private static Dictionary<string, BeraterDaten> berater;

        public static List<BeraterDaten> LoadAll(string laufwerk) {
            using (var org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.StarterPortable, true))
                return LoadAll(org);
        }

        public static List<BeraterDaten> LoadAll(VallaliaDbConnection org) {
            var ret = new List<BeraterDaten>();
            // Pass n == 0 reads VerteilteLizenz and pass n == 1 reads Beraterdaten, so the list
            // holds all rows of the first table and then all rows of the second, each sorted by
            // number.
            for (int n = 0; n < 2; n++) {
                string sql;
                if (n == 0)
                    sql = "SELECT Lizenznummer AS Nr, * FROM VerteilteLizenz ORDER BY Lizenznummer";
                else
                    sql = "SELECT Beraterdatennummer AS Nr, * FROM Beraterdaten ORDER BY Beraterdatennummer";
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(org, sql)) {
                    while (reader.Read()) {
                        // The "Nr" alias lets both tables share this read code. The boolean
                        // records whether the row came from the first table.
                        BeraterDaten itm = new BeraterDaten(VallaliaSQLValues.GetInt(reader, "Nr"), (n == 0));
                        itm.Name = VallaliaSQLValues.GetString(reader, "Zeile1", string.Empty);
                        itm.Vorname = VallaliaSQLValues.GetString(reader, "Zeile2", string.Empty);
                        itm.StrasseHausnummer = VallaliaSQLValues.GetString(reader, "Zeile3", string.Empty);
                        itm.SetPlzOrt(VallaliaSQLValues.GetString(reader, "Zeile4", string.Empty));
                        itm.Telefon = VallaliaSQLValues.GetString(reader, "Zeile5", string.Empty);
                        itm.Telefax = VallaliaSQLValues.GetString(reader, "Zeile6", string.Empty);
                        itm.Email = VallaliaSQLValues.GetString(reader, "Zeile7", string.Empty);
                        ret.Add(itm);
                    }
                }
            }
            return ret;
        }

        public static BeraterDaten GetBeraterDaten(string key) {
            // C# lock is reentrant for the same thread, so taking syncRoot again inside the
            // overload does not deadlock.
            lock (syncRoot)
                return GetBeraterDaten(Winmenue.ZentralesLaufwerk, key);
        }

        public static BeraterDaten GetBeraterDaten(string laufwerk, string key) {
            lock (syncRoot) {
                // The drive path is used only when the cache is still null, so a later call with a
                // different path returns data from the first path.
                if (berater == null) {
                    FillCache(laufwerk);
                }
                BeraterDaten ret;
                // An unknown key returns null. A null key makes Dictionary throw
                // ArgumentNullException.
                berater.TryGetValue(key, out ret);
                return ret;
            }
        }

        public static void FillCache(string laufwerk) {
            lock (syncRoot) {
                using (var org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.StarterPortable, true))
                    FillCache(org);
            }
        }

        public static void FillCache(VallaliaDbConnection org) {
            lock (syncRoot) {
                // On a reload the existing dictionary is cleared and refilled. The lock keeps
                // other threads from seeing it half-filled.
                if (berater == null)
                    berater = new Dictionary<string, BeraterDaten>(StringComparer.OrdinalIgnoreCase);
                else
                    berater.Clear();
                try {
                    foreach (BeraterDaten itm in LoadAll(org)) {
                        // Add throws on a duplicate key, which discards the cache so the next
                        // lookup loads it again. Keys are compared ignoring case, so keys differing only in case also
                        // collide.
                        berater.Add(itm.Key, itm);
                    }
                } catch {
                    // Connection and read errors from LoadAll also end up here. The original
                    // exception is rethrown after the reset.
                    berater = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// True only once a fill has finished without error.
        /// </summary>
        public static bool IsCacheFilled {
            get {
                lock (syncRoot)
                    return berater != null;
            }
        }
    }
}
