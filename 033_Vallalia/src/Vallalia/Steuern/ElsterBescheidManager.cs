using System;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Manager of the table <see cref="ElsterBescheid"/> (the assessment data sent back for a tax calculation).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
    public class ElsterBescheidManager : ManagerBase<ElsterBescheid>
    {
        public ElsterBescheidManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ElsterBescheidManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ElsterBescheidManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Loads the tax calculation by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
        /// </summary>
        public void LoadBerechnung(ElsterBescheid item, bool reload)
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
