using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Manager of the table <see cref="GliederungDokument"/> (the financial statement documents of a Gliederung).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
    public class GliederungDokumentManager : ManagerBase<GliederungDokument>
    {
        public GliederungDokumentManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GliederungDokumentManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GliederungDokumentManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Loads the Gliederung by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadGliederung(GliederungDokument item, bool reload)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if ((item.Gliederung != null && !reload) || item.GliederungId <= 0)
                return;
            GetManager<GliederungBaseManager>().LoadList(new[] { item.GliederungId }).TryGetValue(item.GliederungId, out GliederungBase value);
            if (value == null)
                return;
            bool changed = item.Changed;
            item.Gliederung = value;
            item.Changed = changed;
        }

        /// <summary>
        /// Loads the Mandant by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadMandant(GliederungDokument item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
