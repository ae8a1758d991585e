using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die UStVA-Korrekturen der Buchungen (<see cref="UStVAKorrekturen"/>, Tabelle ustvakorrekturen).
    /// Aus den Aufrufern abgeleitet (UStVAAbgabeManager).
    /// </summary>
    public class UStVAKorrekturenManager : ManagerBase<UStVAKorrekturen>
    {
        public UStVAKorrekturenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UStVAKorrekturenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public UStVAKorrekturenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Korrekturen zu den Buchungen mit den Ids.</summary>
        internal List<UStVAKorrekturen> LoadByBuchungen(IEnumerable<long> buchungIds)
        {
            long[] ids = (buchungIds ?? Enumerable.Empty<long>()).Distinct().ToArray();
            var result = new List<UStVAKorrekturen>();
            for (int start = 0; start < ids.Length; start += 1000)
            {
                long[] block = ids.Skip(start).Take(1000).ToArray();
                result.AddRange(LoadWhere("buchungid IN (" + SachkontenManager.Placeholders("b", block.Length) + ")", block.Cast<object>().ToArray()).Values);
            }
            return result;
        }
    }
}
