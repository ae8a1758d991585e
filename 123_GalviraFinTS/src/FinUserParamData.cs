using System;
using System.Collections.Generic;
using System.IO;


namespace Galvira.FinTS
{
	/// <summary>
	/// FinMessage- based representation of FinTS User Parameter Data.
	/// </summary>
	public sealed class FinUserParamData
		: System.Collections.IEnumerable
		{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public FinUserParamData()
			{
			}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aHIUPA">General user parameters UPD segment</param>
		public FinUserParamData(FinSegment aHIUPA)
			{
			// A null segment is allowed and gives an instance without general user data.
			if (aHIUPA != null && aHIUPA.Type != "HIUPA")
				throw new ArgumentException();

			m_aHIUPA = aHIUPA;
			}

		/// <summary>
		/// Property that indicates whether this instance contains no user parameter data
		/// </summary>
		public bool IsEmpty
			{ get { return m_aHIUPA == null && m_vAcctInfos.Count == 0; } }
		/// <summary>
		/// Method to clear all user parameters
		/// </summary>
		public void Clear()
			{
			m_aHIUPA = null;
			m_vAcctInfos.Clear();
			m_vSepaInfos.Clear();
			}


		/// <summary>
		/// Property that returns the general user parameter UPD segment, if any
		/// </summary>
		public FinSegment HIUPA
			{ get { return m_aHIUPA; } }

		/// <summary>
		/// Property that returns the stated user ID
		/// </summary>
		public string UserID
			{
			get
				{
				if (m_aHIUPA != null)
					return m_aHIUPA.GetStringElement(2, 1);
				else
					return null;
				}
			}
		/// <summary>
		/// Property that returns the version of this UPD
		/// </summary>
		public int Version
			{
			get
				{
				if (m_aHIUPA != null)
					return m_aHIUPA.GetIntegerElement(3, 1);
				else
					return 0;
				}
			}
		/// <summary>
		/// Property that returns the state UPD usage code.
		/// 1 = UPD not yet sent during this customer session
		/// 2 = UPD already sent during this customer session
		/// </summary>
		public int Usage
			{
			get
				{
				// Usage defaults to 1 when no HIUPA segment is present.
				int nUpdUsage = 1;
				if (m_aHIUPA != null)
					nUpdUsage = m_aHIUPA.GetIntegerElement(4, 1);
				return nUpdUsage;
				}
			}
		/// <summary>
		/// Property that returns the state customer name as provided by the institution.
		/// May be null if not provided
		/// </summary>
		public string UserName
			{
			get
				{
				// The customer name element exists only in HIUPA version 3 and later.
				if (m_aHIUPA != null && m_aHIUPA.Version >= 3)
					return m_aHIUPA.GetStringElement(5, 1);
				else
					return null;
				}
			}


		/// <summary>
		/// Obsolete property that returns the state extension UPD segment.
		/// </summary>
		[Obsolete]
		public string Extension
			{
			get
				{
				if (m_aHIUPA != null && m_aHIUPA.Version >= 4)
					return m_aHIUPA.GetStringElement(6, 1);
				else
					return null;
				}
			}


		/// <summary>
		/// Method that finds account information (UPD segment) for given account number.
		/// Returns null if not found.
		/// </summary>
		public FinAcctInfo FindAccount(string sAcctNo)
			{
			if (sAcctNo == null)
				throw new ArgumentNullException();

			foreach (FinAcctInfo aAcctInfo in m_vAcctInfos)
				{
				if (aAcctInfo.AcctNo != null)
					{
					if (0 == FinUtil.CompareAcctNo(sAcctNo, aAcctInfo.AcctNo))
						return aAcctInfo;
					}
				}

			return null;
			}
		/// <summary>
		/// Method that finds account information (UPD segment) for given account number,
		/// bank code, currency and account type attributes (a-priori knowledge).
		/// Returns null if not found.
		/// </summary>
		public FinAcctInfo FindAccount(string sBankCode, string sAcctNo, string sCurrency, bool fPortfolio)
			{
			FinAcctInfo aAcctInfo= null;

			if (fPortfolio)
				aAcctInfo = FindAccount(sBankCode, sAcctNo, null, FinAcctTypeClass.Portfolio);
			else
				aAcctInfo = FindAccount(sBankCode, sAcctNo, sCurrency, FinAcctTypeClass.Giro);

			return aAcctInfo;
			}
		/// <summary>
		/// Method that finds account information (UPD segment) for given account number,
		/// bank code, currency and account type attributes (a-priori knowledge).
		/// Returns null if not found.
		/// </summary>
		public FinAcctInfo FindAccount(string sBankCode, string sAcctNo, string sCurrency,
										FinAcctTypeClass nAcctTypeClass)
			{ return FindAccount(sBankCode, sAcctNo, sCurrency, null, nAcctTypeClass); }

		/// <summary>
		/// Method that finds account information (UPD segment) for given account number,
		/// bank code, currency and account type attributes (a-priori knowledge).
		/// Returns null if not found.
		/// </summary>
		public FinAcctInfo FindAccount(string sBankCode, string sAcctNo, string sCurrency, string sSubAcctCharacteristic,
										FinAcctTypeClass nAcctTypeClass)
			{
			if (sAcctNo == null)
				throw new ArgumentNullException();

			FinAcctInfo aAcctInfo = null;
			foreach (FinAcctInfo aAcctInfoTest in m_vAcctInfos)
				{
				// Entries without an account number or bank code are never matched.
				if (aAcctInfoTest.AcctNo != null &&
					aAcctInfoTest.BankCode != null &&
					0 == FinUtil.CompareAcctNo(sAcctNo, aAcctInfoTest.AcctNo))
					{
					if (sBankCode == null ||
						(aAcctInfoTest.BankCode == sBankCode))
						{ // acct has correct bank code or no bank code required

						// A missing sub-account characteristic on either side counts as a match.
						if (sSubAcctCharacteristic == null ||
								(aAcctInfoTest.SubAcctCharacteristic == null) ||
								(sSubAcctCharacteristic == aAcctInfoTest.SubAcctCharacteristic))
							{
							bool fCcyMatch = true;
							switch (nAcctTypeClass)
								{
								// Currency is ignored for portfolio accounts because they hold
								// securities rather than an account currency.
								case FinAcctTypeClass.Portfolio:
								case FinAcctTypeClass.FondsPortfolio:
									{
									break;
									}
								default:
									{
									if (sCurrency != null &&
										aAcctInfoTest.AcctCcy != sCurrency)
										fCcyMatch = false;
									break;
									}
								}
							if (fCcyMatch)
								{
								// The first match is kept as a fallback, and a later entry whose
								// type falls in the requested class replaces it. Account type
								// divided by 10 gives its class, for example 23 falls in class 2.
								if (aAcctInfo == null)
									aAcctInfo = aAcctInfoTest;	// first try

								int nTestAcctClass = aAcctInfoTest.AcctType / 10;
								if ((int)nAcctTypeClass == nTestAcctClass)
									aAcctInfo = aAcctInfoTest;	// better try
								}
							}
						}
					}
				}
			return aAcctInfo;
			}

		/// <summary>
		/// Accessor property that returns the number of account information segments stored by this instance
		/// </summary>
		public int Count
			{ get { return m_vAcctInfos.Count; } }
		/// <summary>
		/// Accessor property that returns a zero-based indexed account information segment
		/// </summary>
		public FinAcctInfo this[int i]
			{
			get
				{
				if (i < 0 || i >= m_vAcctInfos.Count)
					throw new ArgumentOutOfRangeException();
				return m_vAcctInfos[i];
				}
			}

		/// <summary>
		/// Method that returns an enumerator that can iterate through account information segments
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
			{ return (System.Collections.IEnumerator)(m_vAcctInfos.GetEnumerator()); }

		/// <summary>
		/// Accessor property that returns a list of account information segments
		/// </summary>
		public System.Collections.IList AcctInfos
			{ get { return m_vAcctInfos; } }

		/// <summary>
		/// Accessor property that returns a list of SEPA information segments
		/// </summary>
		public System.Collections.IList SepaInfos
			{ get { return m_vSepaInfos; } }

		/// <summary>
		/// Accessor property indicating whether all of the accounts that are indicated to be of
		/// saving or giro type also have SEPA data attached to it
		/// </summary>
		public bool HaveAllSepaInfos
			{
			get
				{
				bool fHaveAllSepaInfos = true;
				foreach (FinAcctInfo aInfo in m_vAcctInfos)
					{
					if (aInfo.AcctTypeClass == FinAcctTypeClass.Giro ||
						aInfo.AcctTypeClass == FinAcctTypeClass.Savings)
						{
						// Accounts with no account data are skipped and do not make this false.
						if (aInfo.Acct != null &&
							(! aInfo.Acct.SepaAugmented))
							{
							fHaveAllSepaInfos = false;
							break;
							}
						}
					}
				return fHaveAllSepaInfos;
				}
			}

		/// <summary>
		/// This methods writes the FinTS UPD representation to the given stream.
		/// </summary>
		/// <param name="aStream">stream to write data to</param>
		public void Write(Stream aStream)
			{
			if (aStream == null)
				throw new ArgumentNullException();

			if (m_aHIUPA != null)
				m_aHIUPA.Write(aStream);
			// Segments are written as HIUPA, then HIUPD, then HISPA; Read accepts them in any
			// order.
			foreach (FinAcctInfo aAcctInfo in m_vAcctInfos)
				aAcctInfo.HIUPD.Write(aStream);
			foreach (FinSepaAcctInfoResp aSepaInfo in m_vSepaInfos)
				aSepaInfo.HISPA.Write(aStream);
			}


		/// <summary>
		/// Static method that reads from a stream the FinTS representation of UPD.
		/// </summary>
		/// <param name="aStream">stream to read from</param>
		public static FinUserParamData Read(Stream aStream)
			{
			if (aStream == null)
				throw new ArgumentNullException();

			FinUserParamData aParmData = new FinUserParamData();
			while (true)
				{
				// Reading stops when no further segment is returned; any segment type other than
				// the three known ones makes Add throw.
				FinSegment aSegment = FinSegment.Read(aStream, int.MaxValue, true);
				if (aSegment == null)
					break;
				aParmData.Add(aSegment);
				}
			return aParmData;
			}

		/// <summary>
		/// Method invoked by Read to add a finTS segment
		/// </summary>
		internal void Add(FinSegment aSegment)
			{
			switch (aSegment.Type)
				{
				case "HIUPA":
					m_aHIUPA = aSegment;
					break;
				case "HIUPD":
					FinAcctInfo aAcctInfo = new FinAcctInfo(aSegment);
					m_vAcctInfos.Add(aAcctInfo);
					// A new account is matched against the SEPA data already loaded, so both
					// segment orders give the same result.
					_AugmentSepaInfo(aAcctInfo);
					break;
				case "HISPA":
					FinSepaAcctInfoResp aSepaAcctInfo = new FinSepaAcctInfoResp(aSegment);
					m_vSepaInfos.Add(aSepaAcctInfo);
					// Each HISPA segment triggers matching for all accounts, including ones loaded
					// earlier.
					_AugmentSepaInfo();
					break;
				default:
					throw new ArgumentException();
				}
			}

		/// <summary>
		/// Helper method invoked by Online Banking methods to update the set of SEPA information
		/// associated with this account user parameter data set.
		/// </summary>
		internal void SetSepaAcctInfos(FinSepaAcctInfoResp[] vSepaInfos)
			{
			m_vSepaInfos.Clear();
			m_vSepaInfos.AddRange(vSepaInfos);
			_AugmentSepaInfo();
			}


		/// <summary>
		/// Private helper method that seeks to update all account information with SEPA data available
		/// in the specified SEPA info.
		/// </summary>
		private void _AugmentSepaInfo()
			{
			foreach (FinAcctInfo aAcctInfo in m_vAcctInfos)
				{
				_AugmentSepaInfo(aAcctInfo);
				}
			}

		/// <summary>
		/// Helper method to update the account information associated with specific account UPD within this class,
		/// if possible.
		/// </summary>
		private void _AugmentSepaInfo(FinAcctInfo aAcctInfo)
			{
			if (aAcctInfo.Acct == null ||
				aAcctInfo.AcctNo == null ||
				aAcctInfo.CountryCode == null)
				return;


			foreach (FinSepaAcctInfoResp aSepaInfoResp in m_vSepaInfos)
				{
				FinAcct aSepaAcct = aSepaInfoResp.FindSepaAcctInfo(
						aAcctInfo.AcctNo, aAcctInfo.SubAcctCharacteristic, 
						aAcctInfo.CountryCode, aAcctInfo.BankCode);

				if (aSepaAcct != null)
					{
					// Only the first SEPA response that knows the account is applied.
					aAcctInfo.Acct.AugmentSepaInfo(aSepaAcct);
					break;
					}
				}
			}


		private FinSegment	m_aHIUPA;
		private List<FinAcctInfo>	m_vAcctInfos = new List<FinAcctInfo>();
		private List<FinSepaAcctInfoResp> m_vSepaInfos = new List<FinSepaAcctInfoResp>();
		}
	}
