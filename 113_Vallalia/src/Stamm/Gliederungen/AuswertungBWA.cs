using System;
using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Business analysis (BWA, Art 1) with its positions.
    /// </summary>
    [Serializable]
    public class AuswertungBWA : AuswertungBase
    {
        /// <summary>The positions, filled by AuswertungManager.</summary>
        internal PositionBWACollection list;

        public PositionBWACollection Positionen
        {
            get { return this.list; }
        }

        /// <summary>
        /// Checks that every ledger account of the client is assigned to a position.
        /// </summary>
        [CLSCompliant(false)]
        public bool PruefenKontenzuordnung(VallaliaDbConnection conMand, Mandant mandant, out List<ulong> nichtZugeordnet)
        {
            return PruefenKontenzuordnung(this.list ?? new PositionBWACollection(this), conMand, mandant, out nichtZugeordnet);
        }
    }
}
