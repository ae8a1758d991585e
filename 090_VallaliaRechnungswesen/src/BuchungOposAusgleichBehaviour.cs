namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Legt fest, wie sich die Maske in Bezug auf den Ausgleich des Personenkontos verhält.
    /// </summary>
    public enum BuchungOposAusgleichBehaviour
    {
        /// <summary>
        /// Show, show only on validation error, or save directly.
        /// </summary>
        Show,
        OnlyShowOnValidationError,
        Save
    }
}
