/*
 * Holds the bank details of one account as immutable strings, which Invoice writes as attributes
 * of the supplier's account element.
 */
namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// Kontoverbindung für die Lizenzrechnungsinformation.
    /// </summary>
    public sealed class Account
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Account( string bankAccount, string swiftcode, string iban, string bankName, string bankCode, string bankLandIso2)
        {
            // Values are stored as given, with no validation, so null or empty strings reach the
            // XML unchanged.
            BankAccount = bankAccount;
            Swiftcode = swiftcode;
            Iban = iban;
            BankName = bankName;
            BankCode = bankCode;
            BankLandIso2 = bankLandIso2;
        }

        public string BankAccount { get; }

        public string Swiftcode { get; }

        public string Iban { get; }

        public string BankName { get; }

        public string BankCode { get; }

        public string BankLandIso2 { get; }
    }
}
