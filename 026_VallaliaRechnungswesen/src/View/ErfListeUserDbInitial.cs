namespace Vallalia.Rechnungswesen.View
{
    /// <summary>
    /// Entry of the "Erstellt von" choice of the entry list: initial of the user DB (value of the
    /// setting <see cref="ReportSettingsFibu.ErfListe.UserDbInitialCreated"/>) and the displayed text.
    /// </summary>
    internal sealed class ErfListeUserDbInitial
    {
        public string DbInitial { get; set; }

        public string Plaintext { get; set; }
    }
}
