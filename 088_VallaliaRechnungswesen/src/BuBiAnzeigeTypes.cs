namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Display type of a balance load (BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs.BuBiAnzeige).
    /// The code names only BIL (balance-sheet display); Keine, the default, means the load reported none.
    /// </summary>
    public enum BuBiAnzeigeTypes
    {
        Keine,
        BIL
    }
}
