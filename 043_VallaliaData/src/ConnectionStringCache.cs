using System.Collections.Generic;
using System.Data.Common;

namespace Vallalia.Data
{
    /// <summary>
    /// Zwischenspeicher für die Verbindungszeichenfolgen der Datenbanken.
    /// </summary>
    internal sealed class ConnectionStringCache
    {
        /// <summary>
        /// Keys include drive, database type, number and the redirect flag, so the same database
        /// can appear once per flag value.
        /// </summary>
        private readonly Dictionary<VallaliaDbKey, VallaliaConnectionString> cache;

        private ConnectionStringCache()
        {
            this.cache = new Dictionary<VallaliaDbKey, VallaliaConnectionString>();
        }

        /// <summary>
        /// Leert den Cache, so dass bei nachfolgenden Aufrufen die Verbindungszeichenfolgen erneut ermittelt werden müssen.
        /// </summary>
        public static void Clear()
        {
            // Every access locks on the single instance, which serializes all readers and writers
            // of the dictionary.
            lock (instance) {
                instance.cache.Clear();
            }
        }

        /// <summary>
        /// Fügt die Verbindungszeichenfolge für die zu verwendende Datenbank dem Cache hinzu.
        /// </summary>
        /// <param name="laufwerk">Das zentrale Laufwerk der Vorgangsverwaltung.</param>
        /// <param name="dbTyp">Die Datenbank, die verwendet werden soll.</param>
        /// <param name="mandantenOderVorgangsnummer">Die benötigte Bereich oder Mandantennummer.</param>
        /// <param name="connectionString">Die Verbindungszeichenfolge.</param>
        public static void AddConnectionString(string laufwerk, VallaliaDbTypEnum dbTyp, uint mandantenOderVorgangsnummer, VallaliaConnectionString connectionString)
        {
            lock (instance) {
                // The key's redirect flag is taken from the connection string itself, so it
                // matches lookups made with the same flag.
                AddConnectionString(new VallaliaDbKey(laufwerk, dbTyp, mandantenOderVorgangsnummer, connectionString.RedirAllowed), connectionString);
            }
        }

        /// <summary>
        /// Fügt die Verbindungszeichenfolge für die zu verwendende Datenbank dem Cache hinzu.
        /// </summary>
        /// <param name="dbKey">Der Datenbankschlüssel.</param>
        /// <param name="connectionString">Die Verbindungszeichenfolge.</param>
        public static void AddConnectionString(VallaliaDbKey dbKey, VallaliaConnectionString connectionString)
        {
            lock (instance) {
                // Indexer assignment replaces an existing entry instead of throwing on a duplicate
                // key.
                instance.cache[dbKey] = connectionString;
            }
        }

        /// <summary>
        /// Ermittelt die Verbindungszeichenfolge aus dem Cache, sofern sie vorhanden ist.
        /// </summary>
        /// <param name="dbKey">Der Datenbankschlüssel.</param>
        /// <param name="connectionString">Die Verbindungszeichenfolge.</param>
        public static bool TryGetValue(VallaliaDbKey dbKey, out VallaliaConnectionString connectionString)
        {
            lock (instance) {
                return instance.cache.TryGetValue(dbKey, out connectionString);
            }
        }

        /// <summary>
        /// Lookup, path resolution and insert all happen under one lock, so a key is built at most
        /// once and Add cannot find a duplicate.
        /// </summary>
        internal static VallaliaConnectionString GetConnectionString(string vallaliaLw, VallaliaDbTypEnum dbTyp, uint mandantenOderVorgangsnummer, bool allowRedir)
        {
            lock (instance) {
                VallaliaDbKey dbKey = new VallaliaDbKey(vallaliaLw, dbTyp, mandantenOderVorgangsnummer, allowRedir);
                if (instance.cache.TryGetValue(dbKey, out VallaliaConnectionString cs)) {
                    return cs;
                }
                // throwIfIncomplete is true here, so incomplete areas or clients throw instead of
                // caching a connection string with a null path.
                string db = VallaliaDbUtils.GetDatabasePath(dbTyp, vallaliaLw, (int)mandantenOderVorgangsnummer, true);
                VallaliaCfg cfg = VallaliaCfgCache.GetCfg(vallaliaLw);
                // The ACE and pooling decisions are captured at creation. Later configuration
                // changes take effect only after Clear.
                cs = new VallaliaConnectionString(db, dbTyp, allowRedir, VallaliaConnection.UseACE && !cfg.DisableACE, VallaliaConnectionPool.IsOleDbPoolAvailable && !cfg.DisableOleDbPooling);
                instance.cache.Add(dbKey, cs);
                return cs;

            }
        }

        /// <summary>
        /// Initialized with the class, before any static method can lock on it.
        /// </summary>
        private static readonly ConnectionStringCache instance = new ConnectionStringCache();

    }

}
