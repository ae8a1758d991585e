namespace Vallalia.Stamm
{
    /// <summary>
    /// Wandelt das Steuerart-Kürzel der Sachkonten (Spalte Steuerart) in den Steuerbereich (PGWare) und zurück,
    /// über die Tabelle der <see cref="SteuerschluesselArt"/>.
    /// </summary>
    public static class SteuerBereichKonverter
    {
        /// <summary>
        /// Steuerbereich zum Kürzel; ein unbekanntes oder leeres Kürzel gibt <see cref="Steuerbereiche.Undefiniert"/>.
        /// </summary>
        public static Steuerbereiche StringToSteuerBereichPg(string kuerzel)
        {
            SteuerschluesselArt art;
            return SteuerschluesselArt.TryGetSteuerArt(kuerzel, out art) ? art.PgSteuerbereich : Steuerbereiche.Undefiniert;
        }

        /// <summary>
        /// Kürzel zum Steuerbereich; ein Bereich ohne Steuerart gibt einen leeren Text.
        /// </summary>
        public static string SteuerBereichToStringPg(Steuerbereiche bereich)
        {
            SteuerschluesselArt art;
            return SteuerschluesselArt.TryGetSteuerArt(bereich, out art) ? art.Kuerzel : string.Empty;
        }
    }
}
