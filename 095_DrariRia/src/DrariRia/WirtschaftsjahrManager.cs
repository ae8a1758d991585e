using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Wirtschaftsjahre der Mandanten.
    /// </summary>
    public partial class WirtschaftsjahrManager : ManagerBase<Wirtschaftsjahr>
    {
        public WirtschaftsjahrManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WirtschaftsjahrManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WirtschaftsjahrManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Wirtschaftsjahre eines Mandanten, nach Beginn sortiert.
        /// </summary>
        internal List<Wirtschaftsjahr> LoadByMandant(long mandantId, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(wj => wj.Beginndatum).ToList();
        }

        /// <summary>
        /// Die Ids der Wirtschaftsjahre des Mandanten, die den Zeitraum von <paramref name="von"/> bis <paramref name="bis"/>
        /// berühren, nach Beginn sortiert.
        /// </summary>
        public List<long> LoadWirtschaftsjahrIds(long mandantId, DateTime von, DateTime bis, CancellationToken cancellationToken = default)
        {
            return LoadWhere("mandantid = @MandantId AND beginndatum <= @Bis AND endedatum >= @Von", mandantId, bis, von)
                .Values.OrderBy(wj => wj.Beginndatum).Select(wj => wj.Id).ToList();
        }
    }
}
