using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Manager of the table <see cref="SteuerBerechnung"/> (the tax calculations with their taxpayer).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
    public class SteuerBerechnungManager : ManagerBase<SteuerBerechnung>
    {
        public SteuerBerechnungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public SteuerBerechnungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public SteuerBerechnungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Loads the calculations with the <paramref name="ids"/>, deleted ones too.
        /// </summary>
        /// <param name="loadListBrowsableProperties">Only the properties shown in lists (guess: the caller passes false).</param>
        public Dictionary<long, SteuerBerechnung> LoadBerechnungen(IEnumerable<long> ids, bool loadListBrowsableProperties)
        {
            long[] list = (ids ?? new long[0]).ToArray();
            return list.Length == 0 ? new Dictionary<long, SteuerBerechnung>() : LoadList(list, loadListBrowsableProperties);
        }

        /// <summary>
        /// Loads the taxpayer (Steuerpflichtiger) by its Id; a reference already loaded only with <paramref name="reload"/>. The
        /// Changed state is kept.
        /// </summary>
        public void LoadSteuerpflichtiger(SteuerBerechnung berechnung, bool reload)
        {
            if (berechnung == null)
                throw new ArgumentNullException(nameof(berechnung));
            if ((berechnung.Steuerpflichtiger != null && !reload) || berechnung.SteuerpflichtigerId <= 0)
                return;
            LoadSteuerpflichtiger(new[] { berechnung }, DateTime.Now);
        }

        /// <summary>
        /// Loads the taxpayers of the calculations in one go. Persons have no dated data here, so
        /// <paramref name="stichtag"/> does not change the result.
        /// </summary>
        public void LoadSteuerpflichtiger(IEnumerable<SteuerBerechnung> berechnungen, DateTime stichtag)
        {
            if (berechnungen == null)
                throw new ArgumentNullException(nameof(berechnungen));
            List<SteuerBerechnung> list = berechnungen.Where(b => b != null && b.SteuerpflichtigerId > 0).ToList();
            if (list.Count == 0)
                return;
            Dictionary<long, Person> personen = GetManager<PersonManager>().LoadPersonen(list.Select(b => b.SteuerpflichtigerId).Distinct(), false);
            foreach (SteuerBerechnung berechnung in list)
            {
                if (personen.TryGetValue(berechnung.SteuerpflichtigerId, out Person person))
                    berechnung.SetSteuerpflichtiger(person, false);
            }
        }
    }
}
