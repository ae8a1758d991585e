using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Manager of the table <see cref="FreizeichnungUploadEBilanz"/> (the E-Bilanz uploads to the Freizeichnungsportal, the sign-off portal).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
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
        /// Loads the Mandant by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadMandant(FreizeichnungUploadEBilanz item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
