namespace Vallalia.Common
{
    /// <summary>
    /// Feature numbers of the usage statistics that callers name instead of writing the number
    /// (<see cref="AppStatWriter.Collect(string, int, int, int)"/>); written from the caller 095 ZisForm.
    /// The master-data windows count under 23005xx (2300507 davon positions ... 2300519 check fields).
    /// </summary>
    public static class AppStatFunction
    {
        public const int FachbereichBearbeiten = 2300508; // guess: between the davon positions (2300507) and the firms (2300510)
        public const int btn_in_zis_designer_geoeffnet = 2300520; // guess: next free number of the master-data windows
        public const int btn_neue_hauptgruppe_hinzu = 2300521; // guess
        public const int btn_hauptgruppe_entfernen = 2300522; // guess
        public const int btn_hauptgruppe_bearbeiten_aktivieren_ = 2300523; // guess
    }
}
