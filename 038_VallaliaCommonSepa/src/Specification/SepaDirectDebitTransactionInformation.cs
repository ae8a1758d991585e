/*
 * Models one direct-debit transaction and writes it as a DrctDbtTxInf element. The element holds
 * the end-to-end id, amount and mandate data, then payer bank, payer and payer account, then
 * remittance text. Like the credit-transfer transaction, ToXml stores defaults for a blank id,
 * currency and remittance text in the properties before building. Validation adds mandate checks
 * to the amount and currency rules and chains the payer's checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
	public class SepaDirectDebitTransactionInformation : ISepaValidator
	{
		public SepaDirectDebitTransactionInformation()
		{
            Debtor = new SepaDebtor();
            DebtorAccount = new SepaDebtorAccount();
            // True means a blank BIC still produces a DbtrAgt with Othr/Id NOTPROVIDED instead of
            // omitting it.
            DebtorAgent = new SepaDebtorAgent(true);
        }

		/// <summary>
		/// Mandatsreferenz.
		/// </summary>
		public string MandatId { get; set; }

		/// <summary>
		/// Unterzeichnungsdatum des Mandats.
		/// </summary>
		public DateTime MandatDateOfSignature { get; set; }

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
		/// Zahlungspflichtiger.
		/// </summary>
		public SepaDebtor Debtor { get; }

        /// <summary>
        /// Kontodaten zum Zahlungspflichtigen.
        /// </summary>
        public SepaDebtorAccount DebtorAccount { get; }

        /// <summary>
        /// Bank des Zahlungspflichtigen.
        /// </summary>
        public SepaDebtorAgent DebtorAgent { get; }

        public XElement ToXml(XNamespace none)
		{
			// Defaults are written back to the properties, so for example a blank CurrencyCode
			// holds EUR after the first call.
			if (string.IsNullOrWhiteSpace(PaymentEndToEndId))
				PaymentEndToEndId = "NOTPROVIDED";

			if (string.IsNullOrWhiteSpace(CurrencyCode))
				CurrencyCode = "EUR";

		    if (string.IsNullOrWhiteSpace(RemittanceInformation))
		        RemittanceInformation = "NOTPROVIDED";

            // InstdAmt sits directly under DrctDbtTxInf, not inside an Amt wrapper as in the
            // credit transfer. The mandate amendment indicator is always written as false.
            return new XElement(none + "DrctDbtTxInf",
				new XElement(none + "PmtId", new XElement(none + "EndToEndId", PaymentEndToEndId)),
				new XElement(none + "InstdAmt", new XAttribute("Ccy", CurrencyCode), InstructedAmount.ToString("0.00", CultureInfo.InvariantCulture)),
				new XElement(none + "DrctDbtTx",
					new XElement(none + "MndtRltdInf",
						new XElement(none + "MndtId", MandatId.AsRestrictedIdentificationSepa1()),
						new XElement(none + "DtOfSgntr", MandatDateOfSignature.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                        new XElement(none + "AmdmntInd", "false")
                    )
				),
				DebtorAgent.ToXml(none),
				Debtor.ToXml(none),
                DebtorAccount.ToXml(none),
				new XElement(none + "RmtInf", new XElement(none + "Ustrd", RemittanceInformation.AsRestrictedText().AsMaxLength(140)))
			);
		}

		public IEnumerable<SepaValidationMessage> GetValidationMessages()
		{
			// Zero and negative amounts are errors. The N2 text uses the current culture, so -5
			// appears as -5,00 under German settings.
			if (InstructedAmount <= 0.0m)
				yield return SepaValidationMessage.CreateError($"Der beauftragte Betrag muss größer als 0,00 EUR sein: {InstructedAmount:N2}");

			if (!string.IsNullOrWhiteSpace(CurrencyCode) && CurrencyCode.Length != 3)
				yield return SepaValidationMessage.CreateError("Es wurde ein ungültiger Währungscode angegeben: " + CurrencyCode);

			// A blank mandate id is an error here, while ToXml still filters a null id to an empty
			// MndtId.
			if(string.IsNullOrWhiteSpace(MandatId))
				yield return SepaValidationMessage.CreateError("Es muss zwingend ein Mandat für eine Transaktion angegeben werden.");

			// Only the date part is compared, so a signature later today passes and any later day
			// is an error. An unset DateTime.MinValue passes and is written as 0001-01-01.
			if (MandatDateOfSignature.Date > DateTime.Today)
				yield return SepaValidationMessage.CreateError($"Es wurde ein ungültiges Datum für die Unterzeichnung des Mandats übergeben: {MandatDateOfSignature:d}");

		    foreach (var validationMessage in Debtor.GetValidationMessages())
		        yield return validationMessage;

		    foreach (var validationMessage in DebtorAccount.GetValidationMessages())
		        yield return validationMessage;

		    foreach (var validationMessage in DebtorAgent.GetValidationMessages())
		        yield return validationMessage;
		}
	}
}
