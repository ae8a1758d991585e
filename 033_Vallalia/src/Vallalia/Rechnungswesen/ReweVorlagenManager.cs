using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="ReweVorlagen"/> (Textvorlagen des Rechnungswesens, z.B. Mahnbriefe):
    /// Vorlagen eines Mandanten oder eines Archivs, je Vorlagentyp.
    /// </summary>
    public class ReweVorlagenManager : ManagerBase<ReweVorlagen>
    {
        public ReweVorlagenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ReweVorlagenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ReweVorlagenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Lädt die Vorlagen des Typs, die dem Mandanten gehören.</summary>
        /// <param name="loadDokBase">Wahr, wenn auch die Dokumente der Vorlagen geladen werden sollen.</param>
        public Dictionary<long, ReweVorlagen> LoadVorlagenMandant(long mandantId, ReweVorlagenTypen typ, bool loadDokBase)
        {
            return Loaded(LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, (int)typ), loadDokBase);
        }

        /// <summary>Lädt die Vorlagen des Typs aus dem Archiv (vallalia- oder Kanzlei-Archiv).</summary>
        /// <param name="loadDokBase">Wahr, wenn auch die Dokumente der Vorlagen geladen werden sollen.</param>
        public Dictionary<long, ReweVorlagen> LoadVorlagenArchiv(ArchivKennzeichnen archiv, ReweVorlagenTypen typ, bool loadDokBase)
        {
            return Loaded(LoadWhere("archiv = @Archiv AND typ = @Typ", (int)archiv, (int)typ), loadDokBase);
        }

        /// <summary>
        /// Lädt die Vorlagen des Typs aus dem Archiv als <typeparamref name="TResult"/>; gelöschte nur mit
        /// <paramref name="includeDeleted"/> (aus dem Update der Rewe-Vorlagen geschrieben).
        /// </summary>
        public Dictionary<long, TResult> LoadVorlagenArchiv<TResult>(ArchivKennzeichnen archiv, ReweVorlagenTypen typ, bool loadDokBase, bool includeDeleted)
            where TResult : ReweVorlagen, new()
        {
            var vorlagen = LoadWhere<TResult>(includeDeleted, "archiv = @Archiv AND typ = @Typ", (int)archiv, (int)typ);
            if (loadDokBase)
                foreach (TResult vorlage in vorlagen.Values)
                    LoadAllProperties(vorlage, false);
            return vorlagen;
        }

        /// <summary>Lädt eine Vorlage; null, wenn es sie nicht gibt.</summary>
        public ReweVorlagen LoadVorlage(long vorlageId, bool loadDokBase)
        {
            ReweVorlagen vorlage;
            if (!Loaded(LoadList(new[] { vorlageId }), loadDokBase).TryGetValue(vorlageId, out vorlage))
                return null;
            return vorlage;
        }

        /// <summary>Löscht die Vorlagen und die Dokumente, die ihren Text halten.</summary>
        public void RemoveVorlagen(IEnumerable<ReweVorlagen> vorlagen)
        {
            foreach (ReweVorlagen vorlage in vorlagen)
            {
                RemoveExisting(vorlage);
                if (vorlage.VorlageId != 0)
                    GetManager<Vallalia.Kanzlei.DokumentManager>().RemoveExisting(vorlage.VorlageId);
            }
        }

        private Dictionary<long, ReweVorlagen> Loaded(Dictionary<long, ReweVorlagen> vorlagen, bool loadDokBase)
        {
            if (loadDokBase)
                foreach (ReweVorlagen vorlage in vorlagen.Values)
                    LoadAllProperties(vorlage, false);
            return vorlagen;
        }
    }
}
