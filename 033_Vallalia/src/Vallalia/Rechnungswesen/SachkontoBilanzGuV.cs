namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Zuordnung eines Sachkontos zu Bilanz oder GuV, wie sie in den Spalten bilanzguv/bilanzguv43 der Sachkontodaten steht
    /// (1 = Bilanz, 2 = GuV).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager).</remarks>
    public enum SachkontoBilanzGuV
    {
        /// <summary>Das Konto gehört zur GuV.</summary>
        GuVpflichtig = 2,
    }
}
