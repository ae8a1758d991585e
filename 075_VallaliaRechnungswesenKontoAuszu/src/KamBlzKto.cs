/*
 * Holds a bank code and an account number as the two strings of a Tuple, parsing each to a long on
 * first access and caching it.
 */
using System;

using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    public sealed class KamBlzKto : Tuple<string, string>
    {
        private long? _blz;
        private long? _kto;

        public KamBlzKto(string blz, string kto) : base(blz, kto)
        {
        }

        [PublicAPI]
        public long Blz => (_blz ?? (_blz = Item1.ToLong())).Value;

        [PublicAPI]
        public long Kto => (_kto ?? (_kto = Item2.ToLong())).Value;
    }
}
