using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="FreizeichnungUploadEBilanz"/> (die E-Bilanz-Uploads ins Freizeichnungsportal).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class FreizeichnungUploadEBilanzManager : ManagerBase<FreizeichnungUploadEBilanz>
    {
        public FreizeichnungUploadEBilanzManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FreizeichnungUploadEBilanzManager(ManagerPool pool)
            : base(pool)
        {
        }

        public FreizeichnungUploadEBilanzManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt den Mandanten nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(FreizeichnungUploadEBilanz item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
