namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Buchungsart der Korrekturen aus dem Vorprogramm (<see cref="VbErfassungenKorrektur.Buchungsart"/>).
    /// Aus den Aufrufern abgeleitet; die Nummern sind geschätzt.
    /// </summary>
    public enum VbkBuchungsart
    {
        /// <summary>Unbekannt.</summary>
        Unbekannt = 0, // guess
        /// <summary>Buchung der Finanzbuchhaltung.</summary>
        Fibu = 1, // guess
    }
}
