using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Warenwirtschaft
{
    /// <summary>
    /// Manager of the table <see cref="FakturaRechnungsBase"/> (the Faktura invoices).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
    public class FakturaRechnungsBaseManager : ManagerBase<FakturaRechnungsBase>
    {
        public FakturaRechnungsBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FakturaRechnungsBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public FakturaRechnungsBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Loads the Mandant by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadMandant(FakturaRechnungsBase item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
