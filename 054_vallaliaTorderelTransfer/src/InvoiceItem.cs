namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// Eine Position, die in einer bestimten Rechnung erscheint
    /// </summary>
    public sealed class InvoiceItem
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public InvoiceItem( decimal menge, string kurzbeschreibung, string waehrung, decimal einzelpreis, decimal betrag, decimal steuerbetrag, decimal steuersatz, string erloeskonto, string erloeskontobezeichnung )
        {
            // Menge, Betrag, Steuerbetrag and Steuersatz are exported rounded to two
            // decimals; Einzelpreis is held but not written.
            Menge = menge;
            Kurzbeschreibung = kurzbeschreibung;
            Waehrung = waehrung;
            Einzelpreis = einzelpreis;
            Betrag = betrag;
            Steuerbetrag = steuerbetrag;
            Steuersatz = steuersatz;
            Erloeskonto = erloeskonto;
            Erloeskontobezeichnung = erloeskontobezeichnung;
        }

        public decimal Menge { get; }

        public string Kurzbeschreibung { get; }

        public string Waehrung { get; }

        public decimal Einzelpreis { get; }

        public decimal Betrag { get; }

        public decimal Steuerbetrag { get; }

        public decimal Steuersatz { get; }

        public string Erloeskonto { get; }

        public string Erloeskontobezeichnung { get; }
    }
}
