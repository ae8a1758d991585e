using System;
using System.Text;

using Galvira.Swift;

namespace Galvira.FinTS {

/// <summary>
/// Assembles an international remittance order.
/// </summary>
public class FinInternationalRemittBuilder : FinOrderBuilder {

	//----------

	/// <summary>
	/// The version of the handbook used to compile the message.
	/// </summary>
	/// <remarks>
	/// Version number (YYYY).
	/// </remarks>
	public int HandbookVersion {
		get {
			if (!IsSupported) {
				return 0;
			}
			int nSegmentVersion = SegmentVersion;
			if (nSegmentVersion >= 8) {
				return GetIntegerParameter(1);
			}
			else if (nSegmentVersion == 7) {
				return 2004;
			}
			else {
				return 2003;
			}
		}
	}

	//

	/// <summary>
	/// The maximum number of TRECs in a single message.
	/// </summary>
	/// <remarks>
	/// Only used in HIAUBS segment versions 8 and up.
	/// </remarks>
	public int MaxNoTrecs {
		get {
			if (!IsSupported) {
				return 0;
			}
			int nPos = (SegmentVersion >= 8) ? 2 : 1;
			return GetIntegerParameter(nPos);
		}
	}

	//

	/// <summary>
	/// Builds an international remittance order.
	/// </summary>
	/// <param name="aIntRemitt">
	/// All the information about the international remittance.
	/// </param>
	/// <returns>A completed order which can be added to a message.</returns>
	/// <remarks>
	/// Creates an unsigned, unencrypted international remittance order, using the
	/// DTAZV format. Applications which prefer more direct control over the
	/// data can use the overloaded <see cref="Build(FinAcct,FinByteBuffer,string)"/> method.
	/// </remarks>
	public FinOrder Build(FinIntRemitt aIntRemitt) {
		if (aIntRemitt == null) {
			throw new ArgumentNullException();
		}
		if (!aIntRemitt.IsValid) {
			throw new ArgumentException();
		}
		if (!IsSupported) {
			throw new InvalidOperationException();
		}

		// Build DTAZV DTAUS-segment
		int nTrecVersion = HandbookVersion;
		FinDtaBuilder aDtaBuilder = FinDtaBuilder.GenerateDTAZV(aIntRemitt, nTrecVersion);
		byte[] vbData = aDtaBuilder.ToBytes();
		FinByteBuffer aDataBuffer = new FinByteBuffer(vbData);

		FinSegment aHKAUB = _BuildHKAUB(aIntRemitt.OrderingCustAcct, aDataBuffer);
		FinOrder aOrder = new FinOrder(aHKAUB, "FinOrder");

		// Prefer the payee IBAN, fall back to the national account number.

		string sPayeeIBAN = aIntRemitt.PayeeAcct.IBAN;
		string sPayeeAcct = (sPayeeIBAN != null) ? sPayeeIBAN : aIntRemitt.PayeeAcct.AcctNo;

		aOrder.OrderAcct = aIntRemitt.OrderingCustAcct;
		aOrder.OrderAmount = aIntRemitt.Amount;
		aOrder.OrderChallengeClass = (FinUtil.DigitCount(sPayeeAcct) < 2) ? 21 : 20;
		aOrder.OrderChallengeParameter = sPayeeAcct;
		aOrder.OrderVisualizationClass = 10;

		aOrder.AddOrderVisualizationParameter(new FinDataElement(aIntRemitt.Amount.Value));
		if (sPayeeIBAN != null) {
			aOrder.AddOrderVisualizationParameter(null);
			aOrder.AddOrderVisualizationParameter(new FinDataElement(sPayeeIBAN));
		}
		else {
			aOrder.AddOrderVisualizationParameter(new FinDataElement(aIntRemitt.PayeeAcct.BankCode));
			aOrder.AddOrderVisualizationParameter(null);
			aOrder.AddOrderVisualizationParameter(new FinDataElement(aIntRemitt.PayeeAcct.AcctNo));
		}

		return aOrder;
	}

	/// <summary>
	/// Builds an international remittance order from preconstructed DTA-segment.
	/// </summary>
	/// <param name="aOrderingCustAcct">
	/// The account from which the international remittance is sent.
	/// </param>
	/// <param name="aDataBuffer">
	/// DTAZV DTAUS-segment constructed using the FinDtaBuilder class.
	/// </param>
	/// <param name="sPayeeAcct">
	/// Account number of the person or company receiving the international remittance.
	/// </param>
	/// <returns>A completed order which can be added to a message.</returns>
	public FinOrder Build(FinAcct aOrderingCustAcct, FinByteBuffer aDataBuffer, string sPayeeAcct) {
		if (aOrderingCustAcct == null || aDataBuffer == null) {
			throw new ArgumentNullException();
		}
		if (aDataBuffer.Length < 256) {
			throw new ArgumentException();
		}
		if (!IsSupported) {
			throw new InvalidOperationException();
		}

		FinSegment aHKAUB = _BuildHKAUB(aOrderingCustAcct, aDataBuffer);
		FinOrder aOrder = new FinOrder(aHKAUB, "FinOrder");

		byte[] vbData = aDataBuffer.Bytes;

		int nOrderChallengeClass;
		int nOrderVisualizationClass;

		if (sPayeeAcct == null) {
			// DE Challenge class

			nOrderChallengeClass = 60;

			// DE Cashmanagement Visualization class = International

			nOrderVisualizationClass = 14;

			int nOffset = aDataBuffer.Offset + aDataBuffer.Length - 256;
			string sBetragFinanztransfer = Encoding.ASCII.GetString(vbData, nOffset + 5, 15);
			string sBeguenstigterIntern = Encoding.ASCII.GetString(vbData, nOffset + 20, 15);

			aOrder.OrderAmount = new SwiftAmt(sBetragFinanztransfer, "000");
			aOrder.AddOrderVisualizationParameter(new FinDataElement(aOrder.OrderAmount.Value));
			aOrder.AddOrderVisualizationParameter(new FinDataElement(int.Parse(sBeguenstigterIntern)));
		}
		else {
			// DE Challenge class

			nOrderChallengeClass = (FinUtil.DigitCount(sPayeeAcct) < 2) ? 21 : 20;

			// DE Cashmanagement Visualization class = National

			nOrderVisualizationClass = 10;

			int nOffset = aDataBuffer.Offset + 256;
			string sRWKennzeichnungWB   = Encoding.ASCII.GetString(vbData, nOffset + 455, 3);
			string sWBetrag             = Encoding.ASCII.GetString(vbData, nOffset + 458, 17);

			decimal cAmount = decimal.Parse(sWBetrag) / new decimal(1000);

			aOrder.OrderAmount = new SwiftAmt(cAmount, sRWKennzeichnungWB);
			aOrder.AddOrderVisualizationParameter(null);
			aOrder.AddOrderVisualizationParameter(new FinDataElement(sPayeeAcct));
		}

		aOrder.OrderAcct = aOrderingCustAcct;
		aOrder.OrderChallengeClass = nOrderChallengeClass;
		aOrder.OrderChallengeParameter = sPayeeAcct;
		aOrder.OrderVisualizationClass = nOrderVisualizationClass;

		return aOrder;
	}

	//----------

	private FinSegment _BuildHKAUB(FinAcct aOrderingCustAcct, FinByteBuffer aDataBuffer) {
		FinSegment aHKAUB;
		if (SegmentVersion >= 5) {
			aHKAUB = BuildOrderSegment(aOrderingCustAcct);

			if (SegmentVersion >= 8) {
				aHKAUB.SetIntegerElement(3, 1, HandbookVersion);
				aHKAUB.SetBinaryElement(4, 1, aDataBuffer);
			}
			else {
				aHKAUB.SetBinaryElement(3, 1, aDataBuffer);
			}
		}
		else {
			aHKAUB = BuildOrderSegment();
			aHKAUB.SetBinaryElement(2, 1, aDataBuffer);
		}
		return aHKAUB;
	}

	//----------

	/// <summary>
	/// Creates an international remittance order factory.
	/// </summary>
	/// <param name="aContact">
	/// All client/server communications parameters.
	/// </param>
	/// <remarks>
	/// Creates a new order factory for international remittance orders for the connected
	/// server.
	/// </remarks>
	public FinInternationalRemittBuilder(FinContact aContact) : base(aContact, FinAcctTypeClass.Giro) {
		FinOrderSegmentInfo[] vSegmentInfos = {
			new FinOrderSegmentInfo("HKAUB", "HIAUBS", 8, 300),
			new FinOrderSegmentInfo("HKAUB", "HIAUBS", 7, 300),
			new FinOrderSegmentInfo("HKAUB", "HIAUBS", 6, 300),
			new FinOrderSegmentInfo("HKAUB", "HIAUBS", 5, 220),
			new FinOrderSegmentInfo("HKAUB", "HIAUBS", 4, 210),
			new FinOrderSegmentInfo("HKAUB", "HIAUBS", 3, 201),
			new FinOrderSegmentInfo("HKAUB", "HIAUBS", 2, 201),
			};
		Init(vSegmentInfos);
	}

	//----------

}

}
