using System;
using System.Collections.Generic;

namespace Vallalia.Data
{
    /// <summary>
    /// Zwischenspeicher der Vorgangsbereiche und Mandantenlaufwerke je zentralem Laufwerk, gelesen aus der zentralen
    /// Datenbank (hmdorg). Eine Nummer, die nicht im Speicher steht, lädt die Liste einmal neu.
    /// </summary>
    internal static class DbInfoCache
    {
        private static readonly object syncRoot = new object();
        private static readonly Dictionary<string, List<Vorgangsbereich>> bereiche = new Dictionary<string, List<Vorgangsbereich>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, List<MandantLaufwerk>> mandanten = new Dictionary<string, List<MandantLaufwerk>>(StringComparer.OrdinalIgnoreCase);

        internal static Vorgangsbereich GetBereich(string laufwerk, int bereichNr)
        {
            return GetBereich(laufwerk, null, bereichNr);
        }

        /// <param name="org">Eine offene Verbindung zur zentralen Datenbank oder null, dann wird eine eigene geöffnet.</param>
        internal static Vorgangsbereich GetBereich(string laufwerk, VallaliaDbConnection org, int bereichNr)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            lock (syncRoot)
            {
                if (bereiche.TryGetValue(laufwerk, out var list))
                {
                    var found = list.Find(b => b.Nummer == bereichNr);
                    if (found != null)
                        return found;
                }
                list = Load(laufwerk, org, DbInfoManager.LoadBereiche);
                bereiche[laufwerk] = list;
                return list.Find(b => b.Nummer == bereichNr);
            }
        }

        /// <summary>
        /// Gibt den Bereich zurück, wenn das Laufwerk genau einen hat, sonst null.
        /// </summary>
        internal static Vorgangsbereich GetSingleBereich(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            lock (syncRoot)
            {
                if (!bereiche.TryGetValue(laufwerk, out var list))
                {
                    list = Load(laufwerk, null, DbInfoManager.LoadBereiche);
                    bereiche[laufwerk] = list;
                }
                return list.Count == 1 ? list[0] : null;
            }
        }

        internal static MandantLaufwerk GetMandant(string laufwerk, int mandantennummer)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            lock (syncRoot)
            {
                if (mandanten.TryGetValue(laufwerk, out var list))
                {
                    var found = list.Find(m => m.Nummer == mandantennummer);
                    if (found != null)
                        return found;
                }
                list = Load(laufwerk, null, DbInfoManager.LoadMandanten);
                mandanten[laufwerk] = list;
                return list.Find(m => m.Nummer == mandantennummer);
            }
        }

        internal static void ClearBereiche()
        {
            lock (syncRoot)
            {
                bereiche.Clear();
                mandanten.Clear();
            }
        }

        private static List<T> Load<T>(string laufwerk, VallaliaDbConnection org, Func<VallaliaDbConnection, List<T>> loader)
        {
            if (org != null)
                return loader(org);
            using (var conn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, 0U, true))
            {
                return loader(conn);
            }
        }
    }
}
