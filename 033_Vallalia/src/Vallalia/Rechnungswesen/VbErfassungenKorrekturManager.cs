using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Korrekturen der Erfassungen aus dem Vorprogramm (<see cref="VbErfassungenKorrektur"/>).
    /// Aus den Aufrufern abgeleitet (BuchungBilanzManager).
    /// </summary>
    public class VbErfassungenKorrekturManager : ManagerBase<VbErfassungenKorrektur>
    {
        public VbErfassungenKorrekturManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public VbErfassungenKorrekturManager(ManagerPool pool)
            : base(pool)
        {
        }

        public VbErfassungenKorrekturManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Korrekturen des Mandanten in den Wirtschaftsjahren mit der Buchungsart zu den Buchungsnummern.
        /// </summary>
        /// <param name="mandantId">Der Mandant.</param>
        /// <param name="wirtschaftsjahrIds">Die Wirtschaftsjahre.</param>
        /// <param name="buchungsart">Die Buchungsart der Korrekturen.</param>
        /// <param name="nummern">Die Buchungsnummern.</param>
        /// <param name="cancellationToken">Abbruch.</param>
        public List<VbErfassungenKorrektur> LoadKorrekturen(long mandantId, IEnumerable<long> wirtschaftsjahrIds, int buchungsart, IEnumerable<long> nummern, CancellationToken cancellationToken = default)
        {
            long[] wjs = (wirtschaftsjahrIds ?? Enumerable.Empty<long>()).Distinct().ToArray();
            long[] nrs = (nummern ?? Enumerable.Empty<long>()).Distinct().ToArray();
            var result = new List<VbErfassungenKorrektur>();
            if (wjs.Length == 0 || nrs.Length == 0)
                return result;
            for (int start = 0; start < nrs.Length; start += 1000)
            {
                cancellationToken.ThrowIfCancellationRequested();
                long[] block = nrs.Skip(start).Take(1000).ToArray();
                var values = new List<object> { mandantId, buchungsart };
                values.AddRange(wjs.Cast<object>());
                values.AddRange(block.Cast<object>());
                string condition = "mandantid = @MandantId AND buchungsart = @Buchungsart"
                    + " AND wirtschaftsjahrid IN (" + SachkontenManager.Placeholders("wj", wjs.Length) + ")"
                    + " AND nummer IN (" + SachkontenManager.Placeholders("nr", block.Length) + ")";
                result.AddRange(LoadWhere(condition, values.ToArray()).Values);
            }
            return result;
        }
    }
}
