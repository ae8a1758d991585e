/*
 * Keeps one process-wide cache of Mandantenauftrag objects, with one dictionary per uint area
 * number mapping an IMandantenAuftrag key to its stored order. All public members are static and
 * use the single instance built by the static constructor. Each read and write locks that
 * instance, so calls from several threads run one at a time. GetBereichCache creates area
 * dictionaries on demand.
 */
using Vallalia.Stamm.Kanzlei;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Cached Mandantenaufträge zur Behebung von Performance-Problemen bei der Anzeige von vielen Aufträgen.
    /// Diese Klasse ist nicht fertig.
    /// </summary>
    [Obsolete("Nicht fertig.")]
    [CLSCompliant(false)]
    public class MandantenAuftragCache
    {
        /// <summary>
        /// The outer key is the area number. When caching, the inner dictionary uses the stored
        /// order itself as its key.
        /// </summary>
        private readonly Dictionary<uint, Dictionary<IMandantenAuftrag, Mandantenauftrag>> cache;
        private static readonly MandantenAuftragCache instance;

        static MandantenAuftragCache()
        {
            instance = new MandantenAuftragCache();
        }

        private MandantenAuftragCache()
        {
            this.cache = new Dictionary<uint, Dictionary<IMandantenAuftrag, Mandantenauftrag>>();
        }

        public static void RemoveAuftrag(Mandantenauftrag auftrag, uint bereichNr)
        {
            lock (instance)
            {
                // The lookup bypasses GetBereichCache, so removing from an unknown area creates no
                // empty dictionary.
                if (instance.cache.TryGetValue(bereichNr, out var bereichCache) && bereichCache.ContainsKey(auftrag))
                {
                    bereichCache.Remove(auftrag);
                }
            }
        }

        public static bool TryGetAuftrag(IMandantenAuftrag key, uint bereichNr, out Mandantenauftrag auftrag)
        {
            lock (instance)
            {
                // Asking about an unknown area creates and keeps an empty dictionary for it, then
                // returns false.
                return instance.GetBereichCache(bereichNr).TryGetValue(key, out auftrag);
            }
        }

        public static void CacheAuftrag(uint bereichNr, Mandantenauftrag auftrag)
        {
            lock (instance)
            {
                // Indexer assignment replaces an entry with an equal key instead of throwing on
                // duplicates.
                instance.GetBereichCache(bereichNr)[auftrag] = auftrag;
            }
        }

        public static bool IsCaching
        {
            get
            {
                // Returns true when the lock cannot be taken at once because another thread is
                // inside a locked method. If the lock is taken here, it is released immediately.
                if (Monitor.TryEnter(instance))
                {
                    Monitor.Exit(instance);
                    return false;
                }
                return true;
            }
        }

        public static void Clear()
        {
            lock (instance)
            {
                instance.cache.Clear();
            }
        }

        /// <summary>
        /// Callers must already hold the lock on the instance, because this method does not lock.
        /// </summary>
        private Dictionary<IMandantenAuftrag, Mandantenauftrag> GetBereichCache(uint bereichNr)
        {
            if (cache.TryGetValue(bereichNr, out var bereichCache)) return bereichCache;

            bereichCache = new Dictionary<IMandantenAuftrag, Mandantenauftrag>();
            cache[bereichNr] = bereichCache;
            return bereichCache;
        }
    }
}
