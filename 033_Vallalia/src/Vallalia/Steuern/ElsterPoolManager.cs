using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Manager of the table <see cref="ElsterPool"/> (the Mandants' ElsterPools).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
    public class ElsterPoolManager : ManagerBase<ElsterPool>
    {
        public ElsterPoolManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ElsterPoolManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ElsterPoolManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Loads the Mandant by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadMandant(ElsterPool item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
