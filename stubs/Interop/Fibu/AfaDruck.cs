// Stand-in for Vallalia.Interop.Fibu.AfaDruck, the interop binding of the older native depreciation program (its print of
// the asset-account values of a Vb client), which is not in the tree and not served anywhere. No such program runs on
// this machine, so it reports no account values. Only the members the callers use (078 ObjectManager) are declared.
using System;
using System.Collections.Generic;

namespace Vallalia.Interop.Fibu
{
    public sealed class AfaDruck
    {
        /// <summary>The values of one asset account up to the end date, as the native program prints them.</summary>
        public sealed class Kontenwert
        {
            public ulong Kontonr { get; set; }
            public DateTime Anschaffung { get; set; }
            public int Monate { get; set; }
            public decimal Satz { get; set; }
            public decimal AhkAlt { get; set; }
            public decimal AhkNeu { get; set; }
            public decimal RbwAlt { get; set; }
            public decimal RbwNeu { get; set; }
            public decimal Zugang { get; set; }
            public decimal AbgangAHK { get; set; }
            public decimal AbgangRBW { get; set; }
            public decimal Umbuchung { get; set; }
            public decimal Zuschreibung { get; set; }
            public decimal AfaLfd { get; set; }
            public decimal AfaKum { get; set; }
            public decimal SAfaLfd { get; set; }
            public decimal SAfaKum { get; set; }
        }

        /// <summary>The asset-account values of the client up to <paramref name="ende"/>; none without the native program.</summary>
        public List<Kontenwert> GetKontenwerte(DateTime ende, string laufwerk, uint mandantNr)
        {
            return new List<Kontenwert>();
        }
    }
}
