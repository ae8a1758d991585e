using System;
using Galvira.Swift;

namespace Galvira.FinTS {
	/// <summary>
	/// Constructs orders for enabling TAN list application.
	/// </summary>
	public class FinTanListEnableBuilder : FinOrderBuilder {

		/// <summary>
		/// Returns true if the account owner wishes to enter the TAN list number
		/// when submitting a TAN.
		/// </summary>
		public bool TanListNoReqd {
			get {
				if (BankParamSegment == null) {
					throw new InvalidOperationException();
				}
				// In the DITLFS variant, parameter 1 is a boolean flag; otherwise it is a mode in
				// which 2 and 3 require the list number.
				if (BankParamSegment.Type == "DITLFS") {
					return GetBoolParameter(1);
				}
				int nMode = GetIntegerParameter(1);	// Parm: (1) Verfahrenseinstellung
				return (nMode == 2 || nMode == 3);
			}
		}
		
		/// <summary>
		/// Returns true if the account owner wishes to display a listing of TAN
		/// numbers that have already been used.
		/// </summary>
		public bool TanListTanReqd {
			get {
				if (BankParamSegment == null) {
					throw new InvalidOperationException();
				}
				// The DITLFS variant always asks for the TAN; in other variants, modes 1 and 3 do.
				if (BankParamSegment.Type == "DITLFS") {
					return true;
				}
				int nMode = GetIntegerParameter(1);
				return (nMode == 1 || nMode == 3);
			}
		}

		/// <summary>
		/// Constructs and returns an order for enabling TAN list application.
		/// </summary>
		public FinOrder Build(string sTanListNo, string sTanListTan) {

			FinSegment		aOrderSegment;
			FinOrder        aOrder;

			/*
			 * Fill in order parameters
			 */
			aOrderSegment = BuildOrderSegment();
			// A null argument leaves the corresponding element empty in the segment.
			if (sTanListTan != null) {
				aOrderSegment.SetStringElement(2, 1, sTanListTan);
			}
			if (sTanListNo != null) {
				aOrderSegment.SetStringElement(3, 1, sTanListNo);
			}

			aOrder = new FinOrder(aOrderSegment, "FinOrder");
			aOrder.OrderVisualizationClass = 64;
			return aOrder;
		}

		/// <summary>
		/// Constructs an order builder for submitting TANLIST file enabling orders.
		/// Throws an exception if no account could be found that meets the required
		/// criteria.  Use Contact.ActivateOrder() if this occurs.
		/// </summary>
		public FinTanListEnableBuilder(FinContact aContact) : base(aContact, FinAcctTypeClass.Giro) {

			FinOrderSegmentInfo[] arrOrderSegments;
			int nFinVersion = aContact.SecurityFunction;
			// Security functions 900 to 997 allow DKTLF version 2; the other functions fall back
			// to version 1.
			if (nFinVersion >= 900 && nFinVersion <= 997) {
				arrOrderSegments = new FinOrderSegmentInfo[] {
					new FinOrderSegmentInfo("HKTLF", "HITLFS", 2, 300),
					new FinOrderSegmentInfo("HKTLF", "HITLFS", 1, 300),
					new FinOrderSegmentInfo("DKTLF", "DITLFS", 2, 220)
				};
			} else {
				arrOrderSegments = new FinOrderSegmentInfo[] {
					new FinOrderSegmentInfo("HKTLF", "HITLFS", 2, 300),
					new FinOrderSegmentInfo("HKTLF", "HITLFS", 1, 300),
					new FinOrderSegmentInfo("DKTLF", "DITLFS", 1, 220)
				};
			}
			// Candidates are listed in order of preference, newest HKTLF first.
			Init(arrOrderSegments);
		}

	}
}
