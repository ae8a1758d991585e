using System;
using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Balance sheet evaluation (Art 2) with its positions.
    /// </summary>
    [Serializable]
    public class AuswertungBilanz : AuswertungBase
    {
        /// <summary>The positions, filled by AuswertungManager.</summary>
        internal PositionBilanzCollection list;

        public PositionBilanzCollection Positionen
        {
            get { return this.list; }
        }

        /// <summary>True when both profit and loss total lines (99998 and 99999) exist.</summary>
        public bool HasBothGuVSummenzeilen { get; internal set; }

        /// <summary>
        /// Checks that every ledger account of the client is assigned to a position.
        /// </summary>
        [CLSCompliant(false)]
        public bool PruefenKontenzuordnung(VallaliaDbConnection conMand, Mandant mandant, out List<ulong> nichtZugeordnet)
        {
            return PruefenKontenzuordnung(this.list ?? new PositionBilanzCollection(this), conMand, mandant, out nichtZugeordnet);
        }
    }
}
