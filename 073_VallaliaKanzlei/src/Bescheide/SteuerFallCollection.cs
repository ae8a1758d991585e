using System;
using System.Collections.Generic;

#nullable disable
namespace Vallalia.Kanzlei.Bescheide
{
    /// <summary>
    /// The tax cases of the clients for a range of years, one entry per client (BescheidManager.LoadEreignisse).
    /// </summary>
    [CLSCompliant(false)]
    public class SteuerFallCollection : List<MandantSteuerFaelle>
    {
        private readonly int vonJahr;
        private readonly int bisJahr;

        public SteuerFallCollection(int vonJahr, int bisJahr)
        {
            this.vonJahr = vonJahr;
            this.bisJahr = bisJahr;
        }

        /// <summary>First year that was loaded.</summary>
        public int VonJahr { get { return vonJahr; } }

        /// <summary>Last year that was loaded.</summary>
        public int BisJahr { get { return bisJahr; } }
    }
}
