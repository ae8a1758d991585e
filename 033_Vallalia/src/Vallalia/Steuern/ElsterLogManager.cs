using System;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Manager of the table <see cref="ElsterLog"/> (the Elster transmissions of a tax calculation).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
    public class ElsterLogManager : ManagerBase<ElsterLog>
    {
        public ElsterLogManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ElsterLogManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ElsterLogManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Loads the tax calculation by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadBerechnung(ElsterLog item, bool reload)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if ((item.Berechnung != null && !reload) || item.BerechnungId <= 0)
                return;
            GetManager<SteuerBerechnungManager>().LoadList(new[] { item.BerechnungId }).TryGetValue(item.BerechnungId, out SteuerBerechnung value);
            if (value == null)
                return;
            bool changed = item.Changed;
            item.Berechnung = value;
            item.Changed = changed;
        }
    }
}
