using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Verknüpfungen der Kundeninfo-Felder mit den Kundeninfo-Typen der Adressen einer Firma
    /// (<see cref="KundeninfoWertSync"/>, Tabelle <c>kundeninfowertsync</c>).
    /// </summary>
    public class KundeninfoWertSyncManager : ManagerBase<KundeninfoWertSync>
    {
        public KundeninfoWertSyncManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KundeninfoWertSyncManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt die (nicht gelöschten) Felder, die mit einem der Kundeninfo-Typen <paramref name="typIds"/> der Firma
        /// verknüpft sind, jedes mit seiner Synchronisationsangabe, und dazu den Wert der Person, auch einen gelöschten;
        /// <c>null</c>, wenn die Person zu dem Feld noch keinen Wert hat.
        /// </summary>
        public Dictionary<KundeninfoWert, KundeninfoWertPerson> Load(long personId, List<long> typIds, long firmaId)
        {
            var result = new Dictionary<KundeninfoWert, KundeninfoWertPerson>();
            long[] typen = typIds.Distinct().ToArray();
            if (typen.Length == 0)
                return result;

            var values = new List<object> { firmaId };
            values.AddRange(typen.Cast<object>());
            List<KundeninfoWertSync> syncs = LoadWhere("firmaid = @firmaid AND kundeninfotypid IN (" + Placeholders("typ", typen.Length) + ")",
                values.ToArray()).Values.OrderBy(s => s.Id).ToList();
            if (syncs.Count == 0)
                return result;

            Dictionary<long, KundeninfoWert> werte = GetManager<KundeninfoWertManager>().LoadList(syncs.Select(s => s.KundeninfoWertId));
            Dictionary<long, KundeninfoWertPerson> personWerte = GetManager<KundeninfoWertPersonManager>().LoadPersonWerte(personId, werte.Keys);
            foreach (KundeninfoWertSync sync in syncs)
            {
                // One value per field: the first link of the field counts.
                if (!werte.TryGetValue(sync.KundeninfoWertId, out KundeninfoWert wert) || wert.Geloescht || wert.SyncInformationLoaded)
                    continue;
                sync.SetKundeninfoWert(wert, false);
                wert.SyncInformation = sync;
                wert.SyncInformationLoaded = true;

                personWerte.TryGetValue(wert.Id, out KundeninfoWertPerson personWert);
                personWert?.SetKundeninfoWert(wert, false);
                result.Add(wert, personWert);
            }
            return result;
        }

        /// <summary>Die Verknüpfung des Feldes, eine nicht gelöschte vor einer gelöschten; <c>null</c>, wenn es keine gibt.</summary>
        internal KundeninfoWertSync LoadForWert(long kundeninfoWertId)
        {
            return LoadWhere<KundeninfoWertSync>(true, "kundeninfowertid = @kundeninfowertid", kundeninfoWertId).Values
                .OrderBy(s => s.Geloescht).ThenBy(s => s.Id).FirstOrDefault();
        }

        private static string Placeholders(string prefix, int count)
        {
            return string.Join(", ", Enumerable.Range(0, count).Select(i => "@" + prefix + i));
        }
    }
}
