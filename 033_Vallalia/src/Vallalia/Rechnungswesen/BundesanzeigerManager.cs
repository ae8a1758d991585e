using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Manager of the table <see cref="Bundesanzeiger"/> (the publications in the Bundesanzeiger).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
    public class BundesanzeigerManager : ManagerBase<Bundesanzeiger>
    {
        public BundesanzeigerManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BundesanzeigerManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BundesanzeigerManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Loads the Mandant by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadMandant(Bundesanzeiger item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
