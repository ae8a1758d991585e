namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Begründungen für unterdrückte Code-Analyse-Meldungen im Rechnungswesen.
    /// Geschrieben nach den Aufrufern (nicht im ersten Stand enthalten); der Text ist eigener Wortlaut.
    /// </summary>
    internal static class ReweSuppressMessage
    {
        public const string Justification_CultureSensitiveInSqlCLRContext = "Kulturabhängiger Vergleich ist hier gewollt (auch im SQL-CLR-Kontext).";
    }
}
