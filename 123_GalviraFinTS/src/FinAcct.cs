using System;
using System.Xml;
using System.Xml.Schema;

namespace Galvira.FinTS {

/// <summary>
/// Information unique to an account.
/// </summary>
/// <remarks>
/// All the pieces of information unique to an account, including the <b>AcctNo</b> 
/// and the <b>BankCode</b>.
/// </remarks>
public class FinAcct : FinPersist {

	//----------

	private bool m_fFromUPD;
	
	//

	private bool m_fSepaAugmented;
	private bool m_fSepaAcct;
	private string m_sAcctNo;
	private string m_sSubAcctCharacteristic;
	private string m_sCountryCode;
	private string m_sBankCode;
	private string m_sCurrency;
	private string m_sIBAN;
	private string m_sBIC;

	//

	private string m_sHolderName;

	//----------

	/// <summary>
	/// Constructs a new, empty account object.
	/// </summary>
	public FinAcct() : base("Acct") {
		m_sCountryCode = "280";
		m_sCurrency = "EUR";
	}
	
	//

	/// <summary>
	/// Constructs a new Accounting information object.
	/// </summary>
	/// <param name="sAcctNo">Customer account number, up to 34 characters long.</param>
	/// <param name="sBankCode">Bank code, up to 30 characters long.</param>
	/// <remarks>
	/// The constructor sets the AcctNo and the BankCode, the CountryCode is set
	/// to 280 [Germany] and the Currency to "EUR".
	/// </remarks>
	/// <example>
	/// <code language="cs">
	/// FinAcct aAcct = new FinAcct("1111111", "12345678");
	/// </code>
	/// </example>
	public FinAcct(string sAcctNo, string sBankCode) : this(sAcctNo, "280", sBankCode) {
	}

	//

	/// <summary>
	/// Constructs a new Accounting information object.
	/// </summary>
	/// <param name="sAcctNo">Customer account number, up to 34 characters long.</param>
	/// <param name="sCountryCode">Country where financial institution is located.</param>
	/// <param name="sBankCode">Bank code, up to 30 characters long.</param>
	/// <remarks>
	/// The constructor sets the AcctNo, CountryCode and the BankCode.
	/// </remarks>
	/// <example>
	/// <code language="cs">
	/// FinAcct aAcct = new FinAcct("1111111", "280", "12345678");
	/// </code>
	/// </example>
	public FinAcct(string sAcctNo, string sCountryCode, string sBankCode) : base("Acct") {
		this.AcctNo = sAcctNo;
		this.CountryCode = sCountryCode;
		this.BankCode = sBankCode;
		m_sCurrency = "EUR";
	}

	//-----------------------------------------------------------------------

	/// <summary>
	/// Clears all fields.
	/// </summary>
	/// <remarks>
	/// Sets all read/write fields to <b>null</b>.
	/// </remarks>
	public void Clear() {
		if (m_fFromUPD) {
			throw new InvalidOperationException();
		}
		
		m_fSepaAugmented = false;
		m_fSepaAcct = false;
		m_sAcctNo = null;
		m_sSubAcctCharacteristic = null;
		m_sCountryCode = null;
		m_sBankCode = null;
		m_sCurrency = null;
		m_sIBAN = null;
		m_sBIC = null;
		
		m_sHolderName = null;
	}

	/// <summary>
	/// Returns a copy of this FinAcct object. All fields are duplicated.
	/// </summary>
	/// <returns>
	/// A new object with a copy of all fields of this FinAcct object.
	/// </returns>
	/// <remarks>
	/// The new FinAcct object is not marked as originating from the UPD.
	/// </remarks>
	public FinAcct Clone() {
		FinAcct aClone = (FinAcct) this.MemberwiseClone();
		aClone.SetFromUPD(false);
		return aClone;
	}

	//-----------------------------------------------------------------------

	/// <summary>
	/// True if the accounting information is from the user parameter data.
	/// </summary>
	/// <remarks>
	/// Indicates whether this object originated from a UPD-segment and therefore is
	/// read-only and cannot be <b>Clear</b>ed.
	/// </remarks>
	public bool FromUPD {
		get {
			return m_fFromUPD;
		}
	}

	//

	/// <summary>
	/// True if the account information has been augmented with SEPA information.
	/// </summary>
	public bool SepaAugmented {
		get {
			return m_fSepaAugmented;
		}
	}

	//

	/// <summary>
	/// True if this is a SEPA Account.
	/// </summary>
	/// <remarks>
	/// FinAcct objects obtained from UPD segments default to the SEPA account attributes
	/// provided.  When initializing your own account information, set SepaAcct to
	/// True if you want to use IBANs and/or BICs.
	/// </remarks>
	public bool SepaAcct {
		get {
			return m_fSepaAcct;
		}
		set {
			if (m_fFromUPD) {
				throw new InvalidOperationException();
			}

			m_fSepaAcct = value;
		}
	}

	//

	/// <summary>
	/// The account number of this account.
	/// </summary>
	/// <remarks>
	/// This is the customer's account number under the control of the bank, up to 34
	/// characters long.
	/// </remarks>
	public string AcctNo {
		get {
			return m_sAcctNo;
		}
		set {
			if (m_fFromUPD) {
				throw new InvalidOperationException();
			}
			if (value != null) {
				if (value.Length > 34) {
					throw new ArgumentOutOfRangeException();
				}
			}
			m_sAcctNo = value;
		}
	}

	//

	/// <summary>
	/// The sub-account characteristic.
	/// </summary>
	/// <remarks>
	/// If the account is itself a sub-account, this is the value for that characteristic.
	/// </remarks>
	public string SubAcctCharacteristic {
		get {
			return m_sSubAcctCharacteristic;
		}
		set {
			if (m_fFromUPD) {
				throw new InvalidOperationException();
			}
			if (value != null) {
				if (value.Length > 30) {
					throw new ArgumentOutOfRangeException();
				}
			}
			m_sSubAcctCharacteristic = value;
		}
	}

	//

	/// <summary>
	/// The country code for the country in which the bank is located.
	/// </summary>
	/// <remarks>
	/// The country code is used to interpret the BankCode and will be an ISO 
	/// 3166 numeric identifier formatted as a three digit string [e.g. "280" means Germany].
	/// </remarks>
	public string CountryCode {
		get {
			return m_sCountryCode;
		}
		set {
			if (m_fFromUPD) {
				throw new InvalidOperationException();
			}
			if (value != null) {
				if (value.Length != 3 || !FinUtil.IsDigits(value)) {
					throw new ArgumentOutOfRangeException();
				}
			}
			m_sCountryCode = value;
		}
	}

	//

	/// <summary>
	/// The bank identification code for the account's financial institution.
	/// </summary>
	/// <remarks>
	/// Identification code of the customer's bank, up to 30 characters long,
	/// e.g. the Bankleitzahl in Germany.
	/// </remarks>
	public string BankCode {
		get {
			return m_sBankCode;
		}
		set {
			if (m_fFromUPD) {
				throw new InvalidOperationException();
			}
			if (value != null) {
				if (value.Length > 30) {
					throw new ArgumentOutOfRangeException();
				}
			}
			m_sBankCode = value;
		}
	}

	//

	/// <summary>
	/// The currency for this account, e.g. "EUR".
	/// </summary>
	/// <remarks>
	/// Currency code in which accounting is set.
	/// </remarks>
	public string Currency {
		get {
			return m_sCurrency;
		}
		set {
			if (m_fFromUPD) {
				throw new InvalidOperationException();
			}
			if (value != null) {
				if (value.Length != 3 || !FinUtil.IsUpperOrDigits(value)) {
					throw new ArgumentException();
				}
			}
			m_sCurrency = value;
		}
	}

	//

	/// <summary>
	/// An International Bank Account Number.
	/// </summary>
	/// <remarks>
	/// International Bank Account Number (IBAN) is the international equivalent to 
	/// a national account number
	/// </remarks>
	public string IBAN {
		get {
			return m_sIBAN;
		}
		set {
			if (m_fFromUPD) {
				throw new InvalidOperationException();
			}
			m_sIBAN = value;
		}
	}

	//

	/// <summary>
	/// A Business Identifier Code.
	/// </summary>
	/// <remarks>
	/// Business Identifier Code (BIC) is the international equivalent of a 
	/// national routing number
	/// </remarks>
	public string BIC {
		get {
			return m_sBIC;
		}
		set {
			if (m_fFromUPD) {
				throw new InvalidOperationException();
			}
			m_sBIC = value;
		}
	}

	//

	/// <summary>
	/// The name associated with the account holder.
	/// </summary>
	/// <remarks>
	/// Only used by selected, arcane banking operations.
	/// </remarks>
	public string HolderName {
		get {
			return m_sHolderName;
		}
		set {
			if (m_fFromUPD) {
				throw new InvalidOperationException();
			}
			m_sHolderName = value;
		}
	}

	//-----------------------------------------------------------------------

	/// <summary>
	/// Returns a boolean value indicating if the account is equivalent to this one.
	/// Overrides Object.Equals().
	/// </summary>
	/// <returns>True if equivalent.</returns>
	/// <remarks>
	/// Two accounts are equivalent if they have the same AcctNo (ignoring leading zeroes),
	/// the same CountryCode, BankCode and SubAcctCharacteristic.
	/// </remarks>
	public override bool Equals(object obj) {
		FinAcct aAcct = obj as FinAcct;
		if (aAcct == null) {
			return false;
		}
		
		return  FinUtil.CompareAcctNo(m_sAcctNo, aAcct.m_sAcctNo) == 0 &&
				m_sCountryCode == aAcct.m_sCountryCode &&
				m_sBankCode == aAcct.m_sBankCode &&
				m_sSubAcctCharacteristic == aAcct.m_sSubAcctCharacteristic;
	}

	//

	/// <summary>
	/// Returns hash code for the object.
	/// Overrides Object.GetHashCode().
	/// </summary>
	/// <returns>A hash code.</returns>
	public override int GetHashCode() {
		int nHashCode = 0;
		if (m_sAcctNo != null) {
			nHashCode ^= m_sAcctNo.TrimStart('0').GetHashCode();
		}
		if (m_sCountryCode != null) {
			nHashCode ^= m_sCountryCode.GetHashCode();
		}
		if (m_sBankCode != null) {
			nHashCode ^= m_sBankCode.GetHashCode();
		}
		if (m_sSubAcctCharacteristic != null) {
			nHashCode ^= m_sSubAcctCharacteristic.GetHashCode();
		}
		return nHashCode;
	}

	//-----------------------------------------------------------------------

	/// <summary>
	/// Writes the entire FinAcct abject out as XML.
	/// </summary>
	/// <param name="aXmlWriter">XML stream writer object.</param>
	/// <remarks>
	/// Called by ToXml() after the object has been validated and the root element specified.  WriteXml()
	/// is responsible for writing out all the sub-elements of the FinAcct object.
	/// </remarks>
	public override void WriteXml(XmlWriter aXmlWriter) {
		if (aXmlWriter == null) {
			throw new ArgumentNullException();
		}
		
		if (m_sAcctNo != null) {
			aXmlWriter.WriteElementString("AcctNo", m_sAcctNo);
		}
		if (m_sSubAcctCharacteristic != null) {
			aXmlWriter.WriteElementString("SubAcctCharacteristic", m_sSubAcctCharacteristic);
		}
		if (m_sCountryCode != null || m_sBankCode != null) {
			aXmlWriter.WriteStartElement("BankID");
			if (m_sCountryCode != null) {
				aXmlWriter.WriteElementString("CountryCode", m_sCountryCode);
			}
			if (m_sBankCode != null) {
				aXmlWriter.WriteElementString("BankCode", m_sBankCode);
			}
			aXmlWriter.WriteEndElement();
		}
	}

	//

	/// <summary>
	/// Reads the sub-elements of the FinAcct object from XML.
	/// </summary>
	/// <param name="aXmlReader">XML stream reader object.</param>
	public override void ReadXml(XmlReader aXmlReader) {
		if (aXmlReader == null) {
			throw new ArgumentNullException();
		}
		
		Clear();

		if (aXmlReader.IsStartElement("AcctNo")) {
			this.AcctNo = aXmlReader.ReadElementString();
		}
		if (aXmlReader.IsStartElement("SubAcctCharacteristic")) {
			this.SubAcctCharacteristic = aXmlReader.ReadElementString();
		}
		if (aXmlReader.IsStartElement("BankID")) {
			aXmlReader.ReadStartElement();

			if (aXmlReader.IsStartElement("CountryCode")) {
				string sCountryCode = aXmlReader.ReadElementString();
				if (sCountryCode.Length == 2) {
					sCountryCode = FinIntRemitt.GetNumericCountryCode(sCountryCode);
				}
				this.CountryCode = sCountryCode;
			}
			if (aXmlReader.IsStartElement("BankCode")) {
				this.BankCode = aXmlReader.ReadElementString();
			}

			aXmlReader.ReadEndElement();
		}
	}

	//-----------------------------------------------------------------------

	internal bool SetFromUPD(bool fFromUPD) {
		bool fFromUPDPrev = m_fFromUPD;
		m_fFromUPD = fFromUPD;
		return fFromUPDPrev;
	}

	//

	internal void AugmentSepaInfo(FinAcct aSepaAcct) {
		m_fSepaAugmented = true;
		m_fSepaAcct = aSepaAcct.m_fSepaAcct;
		m_sIBAN = aSepaAcct.m_sIBAN;
		m_sBIC = aSepaAcct.m_sBIC;
	}

	//-----------------------------------------------------------------------
}

}
