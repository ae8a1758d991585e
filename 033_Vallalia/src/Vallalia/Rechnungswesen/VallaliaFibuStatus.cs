namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Stand der Erfassung eines Wirtschaftsjahres im Vorprogramm, wie der BuchungBilanzManager ihn als Buchungsart der
    /// Korrekturen (<see cref="VbErfassungenKorrektur.Buchungsart"/>) sucht.
    /// Aus den Aufrufern abgeleitet; die Nummern sind geschätzt.
    /// </summary>
    public enum VallaliaFibuStatus
    {
        /// <summary>Unbekannt.</summary>
        Unbekannt = 0, // guess
        /// <summary>Das Wirtschaftsjahr ist erfasst.</summary>
        WirtschaftsjahrErfasst = 1, // guess
    }
}
