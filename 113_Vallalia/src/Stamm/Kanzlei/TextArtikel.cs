using System;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Platzhalter für Textzwischenüberschriften.
    /// </summary>
    [Serializable]
    public class TextArtikel : ArtikelBase
    {
        /// <summary>
        /// Initialisiert einen neuen <see cref="TextArtikel"/>.
        /// </summary>
        public TextArtikel() : base(GebuehrenArten.Text)
        {
        }

        #region implementation of overriden methods
        /// <summary>
        /// Erzeugt kein Angelegenheitsobjekt.
        /// </summary>
        protected override IAngelegenheit AngelegenheitCore
        {
            // A text heading carries no amount and never creates an Angelegenheit. Callers must
            // handle null.
            get { return null; }
        }
        #endregion
    }
}
