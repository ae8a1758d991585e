using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Eine Kombination aus Artikel und Satz die am Mandanten hinterlegt ist.
    /// </summary>
    [Serializable]
    public class MandantArtikelSatz
    {
        /// <summary>
        /// Only code in this assembly can create instances. All properties are read-only after
        /// construction, and Einzelpreis may be null.
        /// </summary>
        internal MandantArtikelSatz(String artikel, String adresscode, Nullable<decimal> einzelpreis, Zehntel satz)
        {
            Artikel = artikel;
            Adresscode = adresscode;
            Einzelpreis = einzelpreis;
            Satz = satz;
        }

        /// <summary>
        /// Der Name des Artikels.
        /// </summary>
        public String Artikel { get; }

        /// <summary>
        /// Der Adresscode.
        /// </summary>
        public String Adresscode { get; }

        /// <summary>
        /// Der Einzelpreis, der einem Mandanten angezeigt wird.
        /// </summary>
        public Nullable<decimal> Einzelpreis { get; }

        /// <summary>
        /// Der Satz.
        /// </summary>
        [CLSCompliant(false)]
        public Zehntel Satz { get; }
    }
}
