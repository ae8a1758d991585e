using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="FreizeichnungUpload"/> (die Uploads ins Freizeichnungsportal).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class FreizeichnungUploadManager : ManagerBase<FreizeichnungUpload>
    {
        public FreizeichnungUploadManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FreizeichnungUploadManager(ManagerPool pool)
            : base(pool)
        {
        }

        public FreizeichnungUploadManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt den Mandanten nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(FreizeichnungUpload item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
