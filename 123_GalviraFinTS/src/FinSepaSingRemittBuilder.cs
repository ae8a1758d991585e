using System;
using Galvira.Sepa;
using Galvira.Swift;

namespace Galvira.FinTS {
	/// <summary>
	/// Constructs orders for Single Remittance Order.
	/// </summary>
	public sealed class FinSepaSingRemittBuilder : FinSepaOrderBuilder {

		/// <summary>
		/// Constructs an order builder for submitting payment initiations.
		/// Throws an exception if no account could be found that meets the required
		/// criteria.  Use Contact.ActivateOrder() if this occurs.
		/// Consider using FinOverlappingTransferOrderBuilder if you want to allow
		/// the user to manually enter a payee account, since that builder does extensive
		/// searching for an acceptable overlapping account.
		/// </summary>
		public FinSepaSingRemittBuilder(FinContact aContact) : base(aContact, SepaMessageType.SepaCreditTransfer, false) {

			FinOrderSegmentInfo[] arrOrderSegments;
			arrOrderSegments = new FinOrderSegmentInfo[] {
				new FinOrderSegmentInfo("HKCCS", "HICCSS", 1, 300, true)
			};
			Init(arrOrderSegments);
		}

		/// <summary>
		/// Fills default values to payment informations.
		/// </summary>
		protected override void OnPreparePaymentInformation(FinAcct aAcct, SepaPaymentInformation aPmtInf) {
			// pain.001 SEPA credit transfer payment informations require that payment informations has either
			// requested execution date or requested collection date.
			DateTime aDate = new DateTime(1999,1,1);	// Effective immediately when sent ASAP
			// The payment information is assumed to be a credit transfer, which holds because the
			// builder is created for SepaCreditTransfer.
			SepaCreditTransferPaymentInformation aCT = (SepaCreditTransferPaymentInformation)aPmtInf;
			aCT.RequestedExecutionDate = aDate;
		}
	}
}
