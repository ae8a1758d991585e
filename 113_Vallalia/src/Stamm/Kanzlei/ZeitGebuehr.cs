using System;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Stellt einen Gebührenartikel zur Verfügung, der nach Zeit abgerechnet wird.
    /// </summary>
    [Serializable]
    public class ZeitGebuehr : PreisAuswahlArtikel
    {
        /// <summary>
        /// Erzeugt einen neuen <see cref="ZeitGebuehr">Zeitgebührenartikel</see>.
        /// </summary>
        public ZeitGebuehr() : base (GebuehrenArten.Zeit)
        {
        }
    }
}
