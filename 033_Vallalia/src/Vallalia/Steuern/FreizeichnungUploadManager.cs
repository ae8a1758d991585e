using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Manager of the table <see cref="FreizeichnungUpload"/> (the uploads to the Freizeichnungsportal, the sign-off portal).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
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
        /// Loads the Mandant by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadMandant(FreizeichnungUpload item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
