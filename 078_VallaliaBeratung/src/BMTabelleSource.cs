using System.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>   Values that represent BMTabelleSource. </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BMTabelleSource
    {
        /// <summary>
        /// The hmdarchiv
        /// </summary>
        Hmdarchiv,

        /// <summary>
        /// The archiv
        /// </summary>
        Archiv,

        /// <summary>
        /// The mandant
        /// </summary>
        Mandant,
    }
}
