using System;

using Galvira.Crypto;
using Galvira.Swift;

namespace Galvira.FinTS {

/// <summary>
/// Contains information about a building association savings account.
/// </summary>
public class FinBuildingSavingsInfo {

	//----------

	private string m_sContractOwnerName;
	private string m_sContractNumber;
	private string m_sBuildingSavingsAcctType;
	private SwiftBalance m_aBalance;

	//----------

	internal FinBuildingSavingsInfo(FinSegment aDIBKU, int nDEG) {
		m_sContractOwnerName = aDIBKU.GetStringElement(nDEG, 1);
		m_sContractNumber = aDIBKU.GetStringElement(nDEG, 3);
		// DE 4-10 sind ungenutzt.
		m_sBuildingSavingsAcctType = aDIBKU.GetStringElement(nDEG, 11);
		// DE 12-13 sind ungenutzt.
		m_aBalance = aDIBKU.GetBalance(nDEG, 14);
	}

	//

	/// <summary>
	/// Name of the owner of the contract.
	/// </summary>
	public string ContractOwnerName {
		get {
			return m_sContractOwnerName;
		}
	}

	//

	/// <summary>
	/// Number of the savings contract.
	/// </summary>
	public string ContractNumber {
		get {
			return m_sContractNumber;
		}
	}

	//

	/// <summary>
	/// Type of the building savings account.
	/// </summary>
	public string BuildingSavingsAcctType {
		get {
			return m_sBuildingSavingsAcctType;
		}
	}

	//

	/// <summary>
	/// Contract balance.
	/// </summary>
	public SwiftBalance Balance {
		get {
			return m_aBalance;
		}
	}

	//----------

}

}
