using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Manager of the table <see cref="SteuerControlData"/> (the calculation documents per Mandant, year and area).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
    public class SteuerControlDataManager : ManagerBase<SteuerControlData>
    {
        public SteuerControlDataManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public SteuerControlDataManager(ManagerPool pool)
            : base(pool)
        {
        }

        public SteuerControlDataManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Loads the Mandant by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadMandant(SteuerControlData item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
