using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="SteuerBerechnung"/> (die Steuerberechnungen mit ihrem Steuerpflichtigen).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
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
        /// Lädt die Berechnungen mit den <paramref name="ids"/>, auch gelöschte.
        /// </summary>
        /// <param name="loadListBrowsableProperties">Nur die in Listen gezeigten Eigenschaften (guess: the caller passes false).</param>
        public Dictionary<long, SteuerBerechnung> LoadBerechnungen(IEnumerable<long> ids, bool loadListBrowsableProperties)
        {
            long[] list = (ids ?? new long[0]).ToArray();
            return list.Length == 0 ? new Dictionary<long, SteuerBerechnung>() : LoadList(list, loadListBrowsableProperties);
        }

        /// <summary>
        /// Lädt den Steuerpflichtigen nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der
        /// Änderungsstand bleibt.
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
        /// Lädt die Steuerpflichtigen der Berechnungen in einem Zug. Personen haben hier keine datierten Daten, der
        /// <paramref name="stichtag"/> ändert das Ergebnis nicht.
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
