/*
 * Holds the customer's number, name and address as immutable strings for the invoice_party part of
 * an invoice file.
 */
namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// Kopf-Klasse, die für gewissen Kunde auf Rechnung steht.
    /// </summary>
    public sealed class InvoiceParty
    {
        public InvoiceParty(string kundennummer, string kundeName, string kundeOrt, string kundePlz, string kundeStrasseHnr)
        {
            // Stored as given; Invoice uses Kundennummer both as party_id and as bp_account_no.
            Kundennummer = kundennummer;
            KundeName = kundeName;
            KundeOrt = kundeOrt;
            KundePlz = kundePlz;
            KundeStrasseHnr = kundeStrasseHnr;
        }
        public string Kundennummer { get; }

        public string KundeName { get; }

        public string KundeOrt { get; }

        public string KundePlz { get; }

        public string KundeStrasseHnr { get; }
    }
}
