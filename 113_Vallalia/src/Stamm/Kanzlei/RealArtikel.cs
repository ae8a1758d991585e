using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Basisklasse der Artikel mit frei angegebenem Betrag (Rabatt, Umlage), die keine
    /// eigene Angelegenheit bilden. Geschrieben nach den abgeleiteten Artikeln.
    /// </summary>
    [Serializable]
    public abstract class RealArtikel : ArtikelBase
    {
        /// <summary>
        /// Initialisiert einen neuen Artikel der angegebenen Art.
        /// </summary>
        protected RealArtikel(GebuehrenArten art) : base(art)
        {
        }
    }
}
