namespace Vallalia.Rechnungswesen.View
{
    /// <summary>
    /// Eintrag der Auswahl "Erstellt von" der Erfassungsliste: Kürzel der Benutzer-DB (Wert der
    /// Einstellung <see cref="ReportSettingsFibu.ErfListe.UserDbInitialCreated"/>) und angezeigter Text.
    /// </summary>
    internal sealed class ErfListeUserDbInitial
    {
        public string DbInitial { get; set; }

        public string Plaintext { get; set; }
    }
}
