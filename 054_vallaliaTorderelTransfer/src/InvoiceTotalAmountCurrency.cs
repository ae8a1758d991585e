/*
 * Holds net, gross and tax amounts plus the tax rate for one currency as immutable values.
 */
namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// Bruttobetrag, Nettobetrag, Steuerbetrag Steuerpozentanteil für die Lizenzrechnung in bestimmter Währung.
    /// </summary>
    public sealed class InvoiceTotalAmountCurrency
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public InvoiceTotalAmountCurrency( string waehrung, decimal nettobetrag, decimal bruttobetrag, decimal steuerbetrag, decimal steuersatz )
        {
            // All values are stored exactly as passed; nothing here requires Nettobetrag plus
            // Steuerbetrag to equal Bruttobetrag, or any value to be rounded.
            Waehrung = waehrung;
            Nettobetrag = nettobetrag;
            Bruttobetrag = bruttobetrag;
            Steuerbetrag = steuerbetrag;
            Steuersatz = steuersatz;
        }

        public string Waehrung { get; }

        public decimal Nettobetrag { get; }

        public decimal Bruttobetrag { get; }

        public decimal Steuerbetrag { get; }

        public decimal Steuersatz { get; }
    }
}
