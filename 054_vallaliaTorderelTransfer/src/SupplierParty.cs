/*
 * Holds the supplier's VAT id, name, address, phone and bank account, which Invoice writes into
 * supplier_party, its address element and its account element.
 */
namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// der Lizenzgeber, der in der Rechnung aufgestellt ist.
    /// </summary>
    public sealed class SupplierParty
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public SupplierParty( string lieferantVatId, string lieferantName, string lieferantOrt, string lieferantPlz, string lieferantLandIso2, string lieferantStrasseHnr, string lieferantTelefon, Account account)
        {
            LieferantVatId = lieferantVatId;
            LieferantName = lieferantName;
            LieferantOrt = lieferantOrt;
            LieferantPlz = lieferantPlz;
            LieferantLandIso2 = lieferantLandIso2;
            LieferantStrasseHnr = lieferantStrasseHnr;
            LieferantTelefon = lieferantTelefon;
            // The account reference is stored as given; Invoice.CreateContent reads its fields
            // directly, so a SupplierParty used for an invoice needs a non-null Account.
            Account = account;
        }

        public string LieferantVatId { get; }

        public string LieferantName { get; }

        public string LieferantOrt { get; }

        public string LieferantPlz { get; }

        public string LieferantLandIso2 { get; }

        public string LieferantStrasseHnr { get; }

        public string LieferantTelefon { get; }

        public Account Account { get; }
    }
}
