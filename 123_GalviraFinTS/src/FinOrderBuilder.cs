using System;

using Galvira.Sepa;
using Galvira.Swift;

namespace Galvira.FinTS
{
	/// <summary>
	/// This class represents order-specific knowledge that is required to build and
	/// analyze order segment instances for the various types of FinTS transactions.
	/// For each type of order, there is a specific order builder instance.
	/// </summary>
	public class FinOrderBuilder
		{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aContact">associated financial contact with local system</param>
		/// <param name="nAcctTypeClass">account type class</param>
		protected FinOrderBuilder(FinContact aContact, FinAcctTypeClass nAcctTypeClass)
			{
			if (aContact == null)
				throw new ArgumentNullException();

			m_aContact = aContact;
			m_nAcctTypeClass = nAcctTypeClass;
			}

		/// <summary>
		/// Property indicating the involved FinTS Contact
		/// </summary>
		public FinContact Contact
			{ get { return m_aContact; } }

		/// <summary>
		/// Property indicating whether this order is supported by the bank and user.
		/// </summary>
		public virtual bool IsSupported
			{ get { return m_aSegmentInfo != null && m_aBankParamSegment != null; } }

		/// <summary>
		/// Property indicating whether the Customer-SEPA information of a sepa-accounts are usable
		/// for building Order-SEPA transactions
		/// </summary>
		protected bool SepaDomesticAcctAllowed
			{
			get
				{
				FinSepaAcctInfoBuilder aSepaBuilder = Contact.SepaAcctInfoBuilder;
				return (aSepaBuilder == null) || aSepaBuilder.DomesticAcctAllowed;
				}
			}

		/// <summary>
		/// Property indicating whether this order requires an SEPA English-style data structure
		/// for customer account specification. Non-SEPA transactions may still use SEPA-style customer
		/// account data structure if the local bank account is SEPA-augmented.
		/// </summary>
		public bool SepaOrderCustAcct
			{
			get
				{
				if (m_aSegmentInfo == null)
					return false;
				return m_aSegmentInfo.SepaOrderCustAcct;
				}
			}
		/// <summary>
		/// Property indicating the FinTS message version to be used for communications
		/// of this transaction.
		/// </summary>
		public int FinTSVersion
			{
			get
				{
				if (m_aSegmentInfo == null)
					return 0;
				return m_aSegmentInfo.FinTSVersion;
				}
			}
		/// <summary>
		/// Property indicating the order segment type for this order transaction.
		/// </summary>
		public string OrderSegmentType
			{
			get
				{
				if (m_aSegmentInfo == null)
					return null;
				return m_aSegmentInfo.OrderSegmentType;
				}
			}
		/// <summary>
		/// Property indicating the bank parameter segment type for this order transaction.
		/// </summary>
		public string ParamSegmentType
			{
			get
				{
				if (m_aSegmentInfo == null)
					return null;
				return m_aSegmentInfo.ParamSegmentType;
				}
			}
		/// <summary>
		/// Property indicating the order segment version for this order transaction.
		/// </summary>
		public int SegmentVersion
			{
			get
				{
				if (m_aSegmentInfo == null)
					return 0;
				return m_aSegmentInfo.SegmentVersion;
				}
			}
		/// <summary>
		/// Property indicating the data element group number that contains the 
		/// transaction type-specific order parameters in the BPD
		/// </summary>
		public int ParameterDEG
			{
			get
				{
				if (m_aSegmentInfo == null)
					return 0;
				return m_aSegmentInfo.ParameterDEG;
				}
			}
		/// <summary>
		/// Property indicating the number of transaction type-specific order parameters provided by
		/// the BPD for this order.
		/// </summary>
		public int ParameterCount
			{
			get
				{
				if (m_aSegmentInfo != null && m_aBankParamSegment != null)
					return m_aBankParamSegment.MaxGD(m_aSegmentInfo.ParameterDEG);
				return 0;
				}
			}

		/// <summary>
		/// Protected method that constructs the order type-specific order segment as required for
		/// this type of order transaction.
		/// </summary>
		protected FinSegment BuildOrderSegment(FinAcct aOrderAcct)
			{
			// Init must have found a matching bank parameter segment; otherwise the order is
			// unsupported and no segment can be built.
			if (m_aBankParamSegment == null)
				throw new InvalidOperationException();

			FinOrderSegmentInfo aSegInfo = m_aSegmentInfo;
			// A SEPA-style segment needs both IBAN and BIC of the ordering account; without
			// either, the first non-SEPA version found in Init is used instead, if there is one.
			if (aSegInfo.SepaOrderCustAcct && m_aNonSepaSegmentInfo != null && aOrderAcct != null)
				{ // choose the non-SEPA order segment if the own local account does
				  // not have all required SEPA elements.
				if (aOrderAcct.IBAN == null || aOrderAcct.BIC == null)
					aSegInfo = m_aNonSepaSegmentInfo;
				}

			FinSegment aSegment = new FinSegment(aSegInfo.OrderSegmentType,
												 aSegInfo.SegmentVersion);

			if (aOrderAcct != null)
				{
				// The sub-account characteristic is filled in only for accounts not already taken
				// from the UPD and only when it is still empty, so a value set by the caller is
				// kept.
				if (aSegInfo.WithSubAcctCharacteristic && (! aOrderAcct.FromUPD))
					{ // augment sub-account characteristic from UPD, if not yet done
					if (aOrderAcct.SubAcctCharacteristic == null ||
						aOrderAcct.SubAcctCharacteristic == "")
						_AugmentSubAcctCharacteristic(aOrderAcct);
					}
				// Element group 2 holds the ordering account, written in either international or
				// domestic form to match the chosen segment version.
				if (aSegInfo.SepaOrderCustAcct)
					aSegment.SetIntlAccount(2, 1, aOrderAcct, SepaDomesticAcctAllowed);
				else
					aSegment.SetAccount(2, aSegInfo.WithSubAcctCharacteristic, aOrderAcct);
				}

			return aSegment;
			}

		/// <summary>
		/// Protected method that constructs the order type-specific order segment as required for
		/// this type of order transaction.
		/// </summary>
		protected FinSegment BuildOrderSegment()
			{ return BuildOrderSegment(null); }

		/// <summary>
		/// Method that retrieves a string-type transaction-specific order parameter for given
		/// GD index. The index (GD) is not zero-based, but starts from 1.
		/// </summary>
		public string GetStringParameter(int nGD)
			{
			if (m_aSegmentInfo == null || m_aBankParamSegment == null)
				throw new InvalidOperationException();

			return m_aBankParamSegment.GetStringElement(m_aSegmentInfo.ParameterDEG, nGD);
			}
		/// <summary>
		/// Method that retrieves an integer-type transaction-specific order parameter for given
		/// GD index. The index (GD) is not zero-based, but starts from 1.
		/// </summary>
		public int GetIntegerParameter(int nGD)
			{
			if (m_aSegmentInfo == null || m_aBankParamSegment == null)
				throw new InvalidOperationException();

			return m_aBankParamSegment.GetIntegerElement(m_aSegmentInfo.ParameterDEG, nGD);
			}
		/// <summary>
		/// Method that retrieves a boolean-type transaction-specific order parameter for given
		/// GD index. The index (GD) is not zero-based, but starts from 1.
		/// </summary>
		public bool GetBoolParameter(int nGD)
			{
			if (m_aSegmentInfo == null || m_aBankParamSegment == null)
				throw new InvalidOperationException();

			return m_aBankParamSegment.GetBoolElement(m_aSegmentInfo.ParameterDEG, nGD);
			}

		/// <summary>
		/// Property indicating the order segment info that was selected/identified
		/// for constructing order segments of this type of transaction.
		/// </summary>
		public FinOrderSegmentInfo OrderSegmentInfo
			{ get { return m_aSegmentInfo; } }

		/// <summary>
		/// Property indicating the bank parameter segment that was selected from BPD
		/// for identifying and constructing order segments of this type of transaction.
		/// </summary>
		public FinSegment BankParamSegment
			{ get { return m_aBankParamSegment; } }

		/// <summary>
		/// Property indicating the maximum number of such transactions that an order
		/// segment instance may contain.
		/// </summary>
		public int MaxOrders
			{
			get
				{
				if (m_aBankParamSegment == null)
					return 0;
				// Element group 2 of the bank parameter segment holds the maximum number of
				// orders; 0 means no parameter segment was found.
				return m_aBankParamSegment.GetIntegerElement(2, 1);
				}
			}
		/// <summary>
		/// Property indicating the minimum number of customer signatures required for
		/// submitting orders of this type.
		/// </summary>
		public int MinSignatures
			{
			get
				{
				if (m_aBankParamSegment == null)
					return 0;
				return m_aBankParamSegment.GetIntegerElement(3, 1);
				}
			}
		/// <summary>
		/// Property indicating the current security level for submitting orders of this type.
		/// This information may refer to transaction-specific parameters in newer FinTS protocol
		/// versions, or may be an overall bank/user parameter in older FinTS protocol versions.
		/// </summary>
		public int SecurityLevel
			{
			get
				{
				if (m_aSegmentInfo == null || m_aBankParamSegment == null)
					return 0;
				// Segment versions without a security level element report level 1 by default.
				if (! m_aSegmentInfo.WithSecurityLevel)
					return 1;
				return m_aBankParamSegment.GetIntegerElement(4, 1);
				}
			}
		/// <summary>
		/// Property indicating whether this type of order may be submitted with TAN,
		/// or must be submited without TAN.
		/// </summary>
		public bool TanSecuritySupported
			{ get { return m_fTanSecuritySupported; } }
		/// <summary>
		/// Property indicating whether each individual customer order message of this type
		/// and segment type requires TAN
		/// </summary>
		public bool TanRequired
			{ get { return m_fTanRequired; } }

		/// <summary>
		/// Protected method to initialize member elements (segment info and bank parameter segment)
		/// once possible order segment versions have been identified.
		/// </summary>
		protected bool Init(FinOrderSegmentInfo[] vaSegmentInfos)
			{
			if (vaSegmentInfos == null)
				throw new ArgumentNullException();
			if (vaSegmentInfos.Length < 1)
				throw new ArgumentException();
			// Init may run only once per builder; a second call would mix parameter data from two
			// different segment versions.
			if (m_aSegmentInfo != null || m_aBankParamSegment != null)
				throw new InvalidOperationException();

			// The candidates are tried in the given order, newest first, so the first version the
			// bank supports becomes the main one. The loop keeps going only to find a non-SEPA
			// fallback.
			foreach (FinOrderSegmentInfo aSegInfo in vaSegmentInfos)
				{
				FinSegment	aSegment = FindParameterSegment(aSegInfo);
				if (aSegment != null)
					{
					if (m_aSegmentInfo == null)
						Init(aSegInfo, aSegment);
					// The main version may itself be non-SEPA and then also serves as the
					// fallback.
					if (m_aNonSepaSegmentInfo == null && (! aSegInfo.SepaOrderCustAcct))
						m_aNonSepaSegmentInfo = aSegInfo;
					if (m_aSegmentInfo != null && m_aNonSepaSegmentInfo != null)
						break;
					}
				}

			// False means the bank offers none of the listed versions, and IsSupported stays
			// false.
			return (m_aSegmentInfo != null);
			}
		/// <summary>
		/// Protected method to initialize member elements (segment info and bank parameter segment)
		/// once possible order segment versions have been identified and a bank parameter segment
		/// has been found that can provide transaction-specific order parameters or restrictions.
		/// </summary>
		protected void Init(FinOrderSegmentInfo aOrderSegmentInfo, FinSegment aBankParamSegment)
			{
			m_aSegmentInfo = aOrderSegmentInfo;
			m_aBankParamSegment = aBankParamSegment;

			FinBankParamData aBPD = m_aContact.BPD;
			if (aBPD != null)
				{
				// -1 means TAN is not allowed for this order type, 0 means TAN is allowed but
				// optional, and 1 means TAN is required. Any other value, or no BPD, leaves both
				// flags false.
				switch (aBPD.TanRequired(aOrderSegmentInfo.OrderSegmentType))
					{
					case -1:
						m_fTanSecuritySupported = false;
						m_fTanRequired = false;
						break;
					case 0:
						m_fTanSecuritySupported = true;
						m_fTanRequired = false;
						break;
					case 1:
						m_fTanSecuritySupported = true;
						m_fTanRequired = true;
						break;
					}
				}
			}

		/// <summary>
		/// Protected method for identifying the FinTS bank parameter segment that corresponds
		/// with the order information captured in an order segment information object.
		/// </summary>
		protected FinSegment FindParameterSegment(FinOrderSegmentInfo aSegInfo)
			{
			FinBankParamData aBPD = m_aContact.BPD;
			if (aBPD == null)
				return null;

			FinSegment aSegment = aBPD.FindParameterSegment(aSegInfo.ParamSegmentType, aSegInfo.SegmentVersion);
			// The BPD lookup may return a different version than requested, so such a result is
			// rejected to keep the segment layout consistent.
			if (aSegment != null && aSegment.Version != aSegInfo.SegmentVersion)
				aSegment = null;

			return aSegment;
			}

		/// <summary>
		/// Internal helper method that attempts to complete a customer account with
		/// subaccount information from the UPD.
		/// </summary>
		private void _AugmentSubAcctCharacteristic(FinAcct aAcct)
			{
			FinUserParamData  aUPD = m_aContact.UPD;
			if (aUPD == null)
				return;
			// Matching is done by bank code, account number, currency and this builder's account
			// type class.
			FinAcctInfo aFinAcctInfo = aUPD.FindAccount(aAcct.BankCode, aAcct.AcctNo, aAcct.Currency, m_nAcctTypeClass);
			if (aFinAcctInfo != null)
				aAcct.SubAcctCharacteristic = aFinAcctInfo.Acct.SubAcctCharacteristic;
			}


		private FinContact			m_aContact;
		private FinAcctTypeClass	m_nAcctTypeClass;

		private FinOrderSegmentInfo	m_aSegmentInfo;
		private FinOrderSegmentInfo	m_aNonSepaSegmentInfo;
		private FinSegment			m_aBankParamSegment;

		private bool				m_fTanSecuritySupported;
		private bool				m_fTanRequired;
		}
	}
