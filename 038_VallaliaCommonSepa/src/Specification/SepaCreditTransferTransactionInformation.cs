/*
 * Models one credit-transfer transaction and writes it as a CdtTrfTxInf element. ToXml first fills
 * a blank end-to-end id, currency and remittance text with defaults and writes them back into the
 * properties. It then builds the amount, creditor bank, creditor, account and remittance blocks.
 * Validation checks amount and currency, then chains the creditor, account and bank checks.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
	public class SepaCreditTransferTransactionInformation : ISepaValidator
	{
		public SepaCreditTransferTransactionInformation()
		{
            Creditor = new SepaCreditor();
            CreditorAccount = new SepaCreditorAccount();
            // With false, the creditor bank element is left out entirely when no BIC is set.
            CreditorAgent = new SepaCreditorAgent(false);
        }

		public string PaymentEndToEndId { get; set; }

		/// <summary>
		/// Betrag.
		/// </summary>
		public decimal InstructedAmount { get; set; }

		/// <summary>
		/// Währungscode (standardmäßig EUR).
		/// </summary>
		public string CurrencyCode { get; set; }

		/// <summary>
		/// Verwendungszweck.
		/// </summary>
		public string RemittanceInformation { get; set; }

		/// <summary>
		/// Zahlungsempfänger.
		/// </summary>
		public SepaCreditor Creditor { get; }

	    /// <summary>
	    /// Kontodaten zum Zahlungsempfänger.
	    /// </summary>
		public SepaCreditorAccount CreditorAccount { get; }

		public SepaCreditorAgent CreditorAgent { get; }

		/// <summary>
		/// Serialisiert CdtTrfTxInf im Rahmen des Transfers.
		/// </summary>
		public XElement ToXml(XNamespace none)
		{
			// These defaults are stored, so after serialization the object holds NOTPROVIDED or
			// EUR instead of its blank value, and any later validation sees the defaults.
			if (string.IsNullOrWhiteSpace(PaymentEndToEndId))
				PaymentEndToEndId = "NOTPROVIDED";

			if (string.IsNullOrWhiteSpace(CurrencyCode))
				CurrencyCode = "EUR";

		    // Non-blank text is later passed through AsRestrictedText. It turns * into . and &
		    // into +, keeps only runs of letters, digits, + ? / - : ( ) . , ' and space, and trims
		    // the result. For example, "Invoice #42 & fee" becomes "Invoice 42 + fee" before
		    // AsMaxLength(140) is applied.
		    if (string.IsNullOrWhiteSpace(RemittanceInformation))
		        RemittanceInformation = "NOTPROVIDED";

            return new XElement(none + "CdtTrfTxInf",
				new XElement(none + "PmtId", new XElement(none + "EndToEndId", PaymentEndToEndId)),
				new XElement(none + "Amt",
					new XElement(none + "InstdAmt", new XAttribute("Ccy", CurrencyCode), InstructedAmount.ToString("0.00", CultureInfo.InvariantCulture))
				),
                CreditorAgent.ToXml(none),
                Creditor.ToXml(none),
                CreditorAccount.ToXml(none),
                new XElement(none + "RmtInf", new XElement(none + "Ustrd", RemittanceInformation.AsRestrictedText().AsMaxLength(140)))
            );
		}

		public IEnumerable<SepaValidationMessage> GetValidationMessages()
		{
			// Zero and negative amounts are both errors, e.g. 0.00 and -5.
			if (InstructedAmount <= 0.0m)
				yield return SepaValidationMessage.CreateError($"Der beauftragte Betrag muss größer als 0,00 EUR sein: {InstructedAmount:N2}");

			// Only the length is checked, so any three characters pass; a blank code is allowed
			// because ToXml substitutes EUR.
			if (!string.IsNullOrWhiteSpace(CurrencyCode) && CurrencyCode.Length != 3)
				yield return SepaValidationMessage.CreateError("Es wurde ein ungültiger Währungscode angegeben: " + CurrencyCode);

            foreach (var validationMessage in Creditor.GetValidationMessages())
				yield return validationMessage;

			foreach (var validationMessage in CreditorAccount.GetValidationMessages())
				yield return validationMessage;

			foreach (var validationMessage in CreditorAgent.GetValidationMessages())
				yield return validationMessage;
		}
	}
}
