using System;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Mit oder ohne Pflicht-Attributflag versehen.
    /// </summary>
    public sealed class PflichtFeldAttribute : Attribute
    {
        /// <summary>
        /// setzt das Pflicht-Attributflag
        /// </summary>
        public PflichtFeldAttribute(bool isPflicht = true)
        {
            // With no argument the field counts as mandatory. Passing false marks it explicitly as
            // optional.
            IsPflicht = isPflicht;
        }

        /// <summary>
        /// Ist das Attribut als Pflicheingabe gesetzt?
        /// </summary>
        public bool IsPflicht { get; }
    }
}
