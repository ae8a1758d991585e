/*
 * Extension methods that fill SEPA payment-initiation model objects from LINQ to XML elements:
 * group header, parties, agents, accounts, and the payment-info blocks for credit transfers and
 * direct debits. Every element name is built from the namespace passed in as none, so the caller
 * decides which namespace the lookups use. Each payment-info method reads its own fields and then
 * lets the nested party, agent and account objects fill themselves through ParseXml. After that it
 * converts every transaction element found beneath it. The ParseXml overloads write into the
 * objects the parent exposes, for example result.Debtor, instead of returning new ones.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace Vallalia.Common.Sepa.Specification {
	using static Vallalia.Common.OsTools.Xml.XmlHelper;
	
	internal static class SepaXmlImportHelper {
		#region Extension Methods

		#region GroupHeader
		public static void ParseXml(this SepaGroupHeader groupHeader, XElement element, XNamespace none) {
			groupHeader.MessageId = element.ToChild(none + "MsgId").ToValue();
			// XmlConvert.ToDateTime in Utc mode converts the creation time to UTC and throws
			// FormatException for text that is not a valid xsd dateTime.
			groupHeader.CreationDateTime = XmlConvert.ToDateTime(element.ToChild(none + "CreDtTm").ToValue(), XmlDateTimeSerializationMode.Utc);
			
			// Element returns null when there is no InitgPty child, and that result is passed on
			// unchanged.
			groupHeader.InitiatingParty.ParseXml(element.Element(none + "InitgPty"), none);
		}
		public static void ParseXml(this SepaInitiatingParty initiatingParty, XElement element, XNamespace none) {
			initiatingParty.Name = element.ToChild(none + "Nm").ToValue();
		}
		#endregion

		#region Debtor
		public static void ParseXml(this SepaDebtor debtor, XElement element, XNamespace none) {
			debtor.Name = element.ToChild(none + "Nm").ToValue();
		}
		#endregion

		#region DebtorAgent
		public static void ParseXml(this SepaDebtorAgent debtorAgent, XElement element, XNamespace none) {
			// Only FinInstnId/BIC is read for an agent, and only Id/IBAN for an account.
			debtorAgent.BIC = element.ToChild(none + "FinInstnId").ToChild(
				none + "BIC").ToValue();
		}
		#endregion

		#region DebtorAccount
		public static void ParseXml(this SepaDebtorAccount debtorAccount, XElement element, XNamespace none) {
			debtorAccount.IBAN = element.ToChild(none + "Id").ToChild(
				none + "IBAN").ToValue();
		}
		#endregion

		#region Creditor
		public static void ParseXml(this SepaCreditor creditor, XElement element, XNamespace none) {
			creditor.Name = element.ToChild(none + "Nm").ToValue();
		}
		#endregion

		#region CreditorAgent
		public static void ParseXml(this SepaCreditorAgent creditorAgent, XElement element, XNamespace none) {
			creditorAgent.BIC = element.ToChild(none + "FinInstnId").ToChild(
				none + "BIC").ToValue();
		}
		#endregion

		#region CreditorAccount
		public static void ParseXml(this SepaCreditorAccount creditorAccount, XElement element, XNamespace none) {
			creditorAccount.IBAN = element.ToChild(none + "Id").ToChild(
				none + "IBAN").ToValue();
		}
		#endregion

		#region SepaCreditTransferPaymentInfo
		/// <summary>
		/// Reads the id, batch-booking flag and execution date in yyyy-MM-dd format, then fills the
		/// debtor side, then converts each CdtTrfTxInf.
		/// </summary>
		public static SepaCreditTransferPaymentInfo ToCreditTransferPaymentInfo(this XElement element, XNamespace none) {
			var result = new SepaCreditTransferPaymentInfo {
				PaymentInformationIdentification = element.ToChild(none + "PmtInfId").ToValue(),
				BatchBooking = element.ToChild(none + "BtchBookg").ToBool(),
				RequestedExecutionDate = element.ToChild(none + "ReqdExctnDt").ToDateTime("yyyy-MM-dd", DateTime.MinValue),
			};

			result.Debtor.ParseXml(element.Element(none + "Dbtr"), none);
			result.DebtorAgent.ParseXml(element.Element(none + "DbtrAgt"), none);
			result.DebtorAccount.ParseXml(element.Element(none + "DbtrAcct"), none);

			// Descendants searches the whole subtree in document order, not just direct children.
			foreach (var ti in element.Descendants(none + "CdtTrfTxInf")) {
				result.TransactionInformations.Add(ti.ToCreditTransferTransactionInformation(none));
			}

			return result;
		}

		/// <summary>
		/// Amount and currency both come from Amt/InstdAmt, the currency being its Ccy attribute.
		/// The creditor side is read per transaction here.
		/// </summary>
		public static SepaCreditTransferTransactionInformation ToCreditTransferTransactionInformation(this XElement element, XNamespace none) {
			var result = new SepaCreditTransferTransactionInformation {
				PaymentEndToEndId = element.ToChild(none + "PmtId").ToChild(
					none + "EndToEndId").ToValue(),

				InstructedAmount = element.ToChild(none + "Amt").ToChild(
					none + "InstdAmt").ToDecimal(decimal.Zero),

				CurrencyCode = element.ToChild(none + "Amt").ToChild(
					none + "InstdAmt").Attribute("Ccy").ToValue(),

				RemittanceInformation = element.ToChild(none + "RmtInf").ToChild(
					none + "Ustrd").ToValue(),
			};

			result.Creditor.ParseXml(element.Element(none + "Cdtr"), none);
			result.CreditorAccount.ParseXml(element.Element(none + "CdtrAcct"), none);
			result.CreditorAgent.ParseXml(element.Element(none + "CdtrAgt"), none);

			return result;
		}
		#endregion

		#region SepaDirectDebitPaymentInfo
		/// <summary>
		/// Mirrors the credit-transfer case, but the creditor side sits at payment level. Sequence
		/// type and local instrument are turned from their text codes by their own Parse methods.
		/// </summary>
		public static SepaDirectDebitPaymentInfo ToDirectDebitPaymentInfo(this XElement element, XNamespace none) {
			var result = new SepaDirectDebitPaymentInfo {
				PaymentInformationIdentification = element.ToChild(none + "PmtInfId").ToValue(),
				BatchBooking = element.ToChild(none + "BtchBookg").ToBool(),
				RequestedCollectionDate = element.ToChild(none + "ReqdColltnDt").ToDateTime("yyyy-MM-dd", DateTime.MinValue),

				PaymentSequenceType = SepaPaymentSequenceTypeExtension.Parse(element.ToChild(none + "PmtTpInf").ToChild(
					none + "SeqTp").ToValue()),

				LocalInstrumentCode = SepaLocalInstrumentExtension.Parse(element.ToChild(none + "PmtTpInf").ToChild(
					none + "LclInstrm").ToChild(
					none + "Cd").ToValue()),

				CreditorSchemeIdentification = element.ToChild(none + "CdtrSchmeId").ToChild(
					none + "Id").ToChild(
					none + "PrvtId").ToChild(
					none + "Othr").ToChild(
					none + "Id").ToValue(),
			};

			result.Creditor.ParseXml(element.Element(none + "Cdtr"), none);
			result.CreditorAccount.ParseXml(element.Element(none + "CdtrAcct"), none);
			result.CreditorAgent.ParseXml(element.Element(none + "CdtrAgt"), none);

			// As for credit transfers, every DrctDbtTxInf anywhere below this element is
			// converted.
			foreach (var ti in element.Descendants(none + "DrctDbtTxInf")) {
				result.TransactionInformations.Add(ti.ToDirectDebitTransactionInformation(none));
			}

			return result;
		}

		/// <summary>
		/// Mandate id and signature date come from DrctDbtTx/MndtRltdInf. InstdAmt sits directly
		/// under the transaction element here, without the Amt wrapper used for credit transfers.
		/// </summary>
		public static SepaDirectDebitTransactionInformation ToDirectDebitTransactionInformation(this XElement element, XNamespace none) {
			var result = new SepaDirectDebitTransactionInformation {
				MandatId = element.ToChild(none + "DrctDbtTx").ToChild(
					none + "MndtRltdInf").ToChild(
					none + "MndtId").ToValue(),

				MandatDateOfSignature = element.ToChild(none + "DrctDbtTx").ToChild(
					none + "MndtRltdInf").ToChild(
					none + "DtOfSgntr").ToDateTime("yyyy-MM-dd", DateTime.MinValue),

				PaymentEndToEndId = element.ToChild(none + "PmtId").ToChild(
					none + "EndToEndId").ToValue(),

				InstructedAmount = element.ToChild(none + "InstdAmt").ToDecimal(decimal.Zero),

				CurrencyCode = element.ToChild(none + "InstdAmt").Attribute(
					"Ccy").ToValue(),

				RemittanceInformation = element.ToChild(none + "RmtInf").ToChild(
					none + "Ustrd").ToValue(),
			};

			// The debtor side is read per transaction, the counterpart of the creditor read at
			// payment level.
			result.Debtor.ParseXml(element.Element(none + "Dbtr"), none);
			result.DebtorAgent.ParseXml(element.Element(none + "DbtrAgt"), none);
			result.DebtorAccount.ParseXml(element.Element(none + "DbtrAcct"), none);

			return result;
		}
		#endregion
		#endregion
	}
}
