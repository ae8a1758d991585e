using System;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Ersatzartikel, der verwendet wird, wenn ein Artikel nicht mehr gefunden werden
    /// konnte.
    /// </summary>
    [Serializable]
    public class InvalidArtikel : ArtikelBase
    {
        internal InvalidArtikel(GebuehrenArten invalidArt) : base (invalidArt)
        {
        }

        /// <summary>
        /// Used when only the article number is known. The type is then Undefiniert and the number
        /// is kept so the missing article can still be identified.
        /// </summary>
        internal InvalidArtikel(string nummer) : this (GebuehrenArten.Undefiniert)
        {
            this.Nummer = nummer;
        }

        #region implementation of abstarct class methods
        /// <summary>
        /// Erzeugt kein Angelegenheitsobjekt.
        /// </summary>
        protected override IAngelegenheit AngelegenheitCore
        {
            get { return null; }
        }
        #endregion
    }
}
