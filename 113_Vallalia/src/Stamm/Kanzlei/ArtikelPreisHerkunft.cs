namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Gibt an, woher der Preis eines Artikels stammt.
    /// </summary>
    public enum ArtikelPreisHerkunft
    {
        /// <summary>
        /// Zero means no price source was found.
        /// </summary>
        None = 0,
        Mandantenauftrag = 1,
        Standardauftrag = 2,
        MandantSachbearbeiter = 3,
        Mandant = 4,
        Preisgruppe = 5
    }
}
