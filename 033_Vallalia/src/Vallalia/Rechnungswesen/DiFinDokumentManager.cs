using System;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="DiFinDokument"/> (die Dokumente der DiFin-Sendungen).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class DiFinDokumentManager : ManagerBase<DiFinDokument>
    {
        public DiFinDokumentManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public DiFinDokumentManager(ManagerPool pool)
            : base(pool)
        {
        }

        public DiFinDokumentManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt das Dokument nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadDokument(DiFinDokument item, bool reload)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if ((item.Dokument != null && !reload) || item.DokumentId <= 0)
                return;
            GetManager<DokBaseManager>().LoadList<Dokument>(new[] { item.DokumentId }).TryGetValue(item.DokumentId, out Dokument value);
            if (value == null)
                return;
            bool changed = item.Changed;
            item.Dokument = value;
            item.Changed = changed;
        }
    }
}
