using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Pauschal vergütete Gebühren.
    /// </summary>
    [Serializable]
    public class PauschalGebuehr : SelbstStGebuehr
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PauschalGebuehr"/> class.
        /// </summary>
        public PauschalGebuehr() 
            : base(GebuehrenArten.Pauschale)
        {
        }
    }
}
