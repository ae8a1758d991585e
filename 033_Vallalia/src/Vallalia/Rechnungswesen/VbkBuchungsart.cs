namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Buchungsart der Korrekturen aus dem Vorprogramm (<see cref="VbErfassungenKorrektur.Buchungsart"/>).
    /// Für diesen Build aus den Aufrufern geschrieben; die Nummern sind geschätzt.
    /// </summary>
    public enum VbkBuchungsart
    {
        /// <summary>Unbekannt.</summary>
        Unbekannt = 0, // guess
        /// <summary>Buchung der Finanzbuchhaltung.</summary>
        Fibu = 1, // guess
    }
}
