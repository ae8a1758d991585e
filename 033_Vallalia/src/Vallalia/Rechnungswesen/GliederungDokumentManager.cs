using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="GliederungDokument"/> (die Abschlussdokumente einer Gliederung).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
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
        /// Lädt die Gliederung nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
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
        /// Lädt den Mandanten nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(GliederungDokument item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
