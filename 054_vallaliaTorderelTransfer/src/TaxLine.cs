/*
 * Holds gross amount, tax rate and tax amount of one tax line; TotalAmount sums these lines and
 * Invoice writes one tax_line element for each.
 */
namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// Bruttobetrag, Steuerbetrag und Steuersatz einer Steuerzeile der Rechnung.
    /// </summary>
    public sealed class TaxLine
    {
        public TaxLine(decimal bruttobetrag, decimal steuersatz, decimal steuerbetrag)
        {
            Bruttobetrag = bruttobetrag;
            Steuersatz = steuersatz;
            Steuerbetrag = steuerbetrag;
        }

        public decimal Bruttobetrag { get; }

        public decimal Steuersatz { get; }

        public decimal Steuerbetrag { get; }
    }
}
