using System;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Freie Angabe eines Rabattbetrags.
    /// </summary>
    [Serializable]
    public class RabattArtikel : RealArtikel
    {
        /// <summary>
        /// Initialisiert einen neuen <see cref="RabattArtikel"/>.
        /// </summary>
        public RabattArtikel() : base(GebuehrenArten.Rabatt)
        {
        }

        #region implementation of overriden methods
        /// <summary>
        /// Erzeugt kein Angelegenheitsobjekt.
        /// </summary>
        protected override IAngelegenheit AngelegenheitCore
        {
            // A discount is a free amount and never creates an Angelegenheit. Callers must handle
            // null.
            get { return null; }
        }
        #endregion
    }
}
