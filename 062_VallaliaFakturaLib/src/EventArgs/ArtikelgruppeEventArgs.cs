using Vallalia.Data.Faktura.Models;

namespace Vallalia.FakturaLib.EventArgs
{
    /// <summary>Die Artikelgruppe, zu der eine Liste einen Artikel oder eine Gruppe anlegen oder bearbeiten lassen will.</summary>
    public class ArtikelgruppeEventArgs : System.EventArgs
    {
        public ArtikelgruppeEventArgs(Artikelgruppe artikelgruppe)
        {
            Artikelgruppe = artikelgruppe;
        }

        public Artikelgruppe Artikelgruppe { get; }
    }
}
