namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Betragstypen der Fibu-Buchungen, wie der BuchungBilanzManager sie in der Spalte betragtyp sucht.
    /// Aus den Aufrufern abgeleitet; die Nummern sind geschätzt (Normal = 0, der Standardwert der Spalte).
    /// </summary>
    public enum BuchungBetragTypen
    {
        /// <summary>Normale Buchung.</summary>
        Normal = 0, // guess
        /// <summary>Sonstige Buchung.</summary>
        Sonstiges = 1, // guess
    }
}
