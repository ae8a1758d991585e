using System;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Manager of the table <see cref="DiFinDokument"/> (the documents of the DiFin submissions).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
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
        /// Loads the document by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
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
