using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaBuchung"/> (generierte Basis der AfA-Verwaltungsklassen).
    /// </summary>
    public class AfaBuchungManager : ManagerBase<AfaBuchung>
    {
        public AfaBuchungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaBuchungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaBuchungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die Wirtschaftsgüter der Buchungen in der Fassung, die am <paramref name="stichtag"/> galt
        /// (nach <see cref="AfaBuchung.WirtschaftsgutId"/>; eine Buchung ohne Wirtschaftsgut behält null).
        /// </summary>
        public void LoadWirtschaftsgut(IEnumerable<AfaBuchung> buchungen, DateTime stichtag)
        {
            List<AfaBuchung> liste = buchungen.Where(b => b != null).ToList();
            List<long> ids = liste.Select(b => b.WirtschaftsgutId).Where(id => id != 0).Distinct().ToList();
            // Ohne Ids lädt LoadList alle Wirtschaftsgüter.
            Dictionary<long, Wirtschaftsgut> wgs = ids.Count == 0 ? new Dictionary<long, Wirtschaftsgut>()
                : GetManager<WirtschaftsgutManager>().LoadList<Wirtschaftsgut>(ids, stichtag);
            foreach (AfaBuchung buchung in liste)
            {
                bool changed = buchung.Changed;
                buchung.Wirtschaftsgut = wgs.TryGetValue(buchung.WirtschaftsgutId, out Wirtschaftsgut wg) ? wg : null;
                buchung.Changed = changed;
                buchung.WirtschaftsgutLoaded = true;
            }
        }

        /// <summary>Lädt das Wirtschaftsgut der Buchung; ein schon geladenes nur mit <paramref name="reload"/>.</summary>
        public void LoadWirtschaftsgut(AfaBuchung buchung, bool reload)
        {
            if (buchung == null || (buchung.WirtschaftsgutLoaded && !reload))
                return;
            LoadWirtschaftsgut(new[] { buchung }, DateTime.Now);
        }
    }
}
