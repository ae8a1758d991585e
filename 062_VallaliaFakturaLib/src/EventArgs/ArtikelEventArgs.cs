using Vallalia.Data.Faktura.Models;

namespace Vallalia.FakturaLib.EventArgs
{
    /// <summary>The article a list asks to edit or copy.</summary>
    public class ArtikelEventArgs : System.EventArgs
    {
        public ArtikelEventArgs(ArtikelBase artikel)
        {
            Artikel = artikel;
        }

        public ArtikelBase Artikel { get; }
    }
}
