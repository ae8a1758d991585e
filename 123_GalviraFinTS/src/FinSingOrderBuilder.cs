using System;


namespace Galvira.FinTS
	{
	/// <summary>
	/// Base class for SEPA and non-SEPA credit transfers.
	/// </summary>
	public abstract class FinSingOrderBuilder : FinOrderBuilder
		{
		/// <summary>
		/// Constructor for inheritors.
		/// </summary>
		protected FinSingOrderBuilder(FinContact aContact)
					: base(aContact, FinAcctTypeClass.Giro)
			{ }

		/// <summary>
		/// Protected method to be used by inheritors. Sets GD indices for
		/// these order types.
		/// </summary>
		protected void SetParamsGD(int nMaxNoPaymtPurposeLinesGD, int nSupportedTextKeysGD)
			{
			m_nMaxNoPaymtPurposeLinesGD = nMaxNoPaymtPurposeLinesGD;
			m_nSupportedTextKeysGD = nSupportedTextKeysGD;
			}

		/// <summary>
		/// Property indicating the maximum number of payment purpose lines that may
		/// be specified in orders of this type.
		/// </summary>
		public int MaxNoPaymtPurposeLines
			{ get { return GetIntegerParameter(m_nMaxNoPaymtPurposeLinesGD); } }

		/// <summary>
		/// Property that returns the text keys supported for orders of this type
		/// in the form of a string array.
		/// </summary>
		public string[] SupportedTextKeys
			{
			get
				{
				// Text keys run from their start index to the end of the parameter group. For
				// example, 6 parameters starting at index 4 give 3 keys. A start beyond the end
				// gives a negative count, and creating the array then throws.
				int nCount = ParameterCount - m_nSupportedTextKeysGD + 1;
				String[] vsTextKeys = new String[nCount];
				for (int i = 0; i < nCount; i++)
					vsTextKeys[i] = GetStringParameter(i + m_nSupportedTextKeysGD);
				return vsTextKeys;
				}
			}

		/// <summary>
		/// Method that checks whether this txn type supports the text key given
		/// as method parameter.
		/// </summary>
		public bool IsSupportedTextKey(string sTextKey)
			{
			if (sTextKey == null)
				throw new ArgumentNullException();

			int nCount = ParameterCount - m_nSupportedTextKeysGD + 1;
			for (int i = 0; i < nCount; i++)
				{
				string sSupportedTextKey = GetStringParameter(i + m_nSupportedTextKeysGD);
				if (sTextKey == sSupportedTextKey)
					return true;
				}
			return false;
			}


		/// <summary>
		/// Method for constructing a transaction-specific order segment based on
		/// given financial remittance instructions. Sub-classes must override
		/// BuildOrderSegment.
		/// </summary>
		/// <param name="aRemitt">financial remittance data</param>
		/// <returns>this order data structure</returns>
		public virtual FinOrder Build(FinRemitt aRemitt)
			{
			if (aRemitt == null)
				throw new ArgumentNullException();

			FinSegment aSegment = BuildRemittSegment(aRemitt);
			FinOrder aOrder = CreateOrder(aSegment);

			aOrder.OrderAcct = aRemitt.OrderingCustAcct;
			aOrder.OrderAmount = aRemitt.Amount;

			// Class 10 puts the payee or payer account number into the TAN challenge.
			aOrder.OrderChallengeClass = 10; // HIRMS Kontonummer des Empfängers/Zahlungspflichtigen
			aOrder.OrderChallengeParameter = aRemitt.PayeePayerAcct.AcctNo;

			// The visualization parameters must follow the order the bank expects for each class;
			// the null entries in HKTUL keep positions unused by this order.
			switch (aSegment.Type)
				{
				case "HKUEB":
					aOrder.OrderVisualizationClass = 4; // HIRMS Überweisung
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.Amount.Value));
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.PayeePayerAcct.BankCode));
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.PayeePayerAcct.AcctNo));
					break;
				case "HKUMB":
					aOrder.OrderVisualizationClass = 5; // HIRMS Inländische Umbuchung
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.Amount.Value));
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.PayeePayerAcct.AcctNo));
					break;
				case "HKLAS":
					aOrder.OrderVisualizationClass = 15; // HIRMS Lastschrift
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.Amount.Value));
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.PayeePayerAcct.BankCode));
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.PayeePayerAcct.AcctNo));
					break;
				case "HKTUE":
					aOrder.OrderVisualizationClass = 22; // HIRMS Terminierte Überweisung
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.Amount.Value));
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.PayeePayerAcct.BankCode));
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.PayeePayerAcct.AcctNo));
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.ScheduledDate));
					break;
				case "HKTUL":
					aOrder.OrderVisualizationClass = 40; // HIRMS Terminierte Umbuchung
					aOrder.AddOrderVisualizationParameter(null);
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.OrderID));
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.Amount.Value));
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.OrderingCustAcct.AcctNo));
					aOrder.AddOrderVisualizationParameter(null);
					aOrder.AddOrderVisualizationParameter(new FinDataElement(aRemitt.PayeePayerAcct.AcctNo));
					break;
				}

			return aOrder;
			}

		/// <summary>
		/// Method for constructing a transaction-specific order segment based on
		/// given financial remittance instructions.
		/// </summary>
		/// <param name="aRemitt">financial remittance data</param>
		/// <returns>order-specific FinTS order segment representing the given remittance order</returns>
		protected FinSegment BuildRemittSegment(FinRemitt aRemitt)
			{
			FinSegment aSegment = BuildOrderSegment(aRemitt.OrderingCustAcct);

			bool fIBMCharCodeForTransaction = true;
			string sRemoteCommAddress = Contact.CommAddress;
			
			// For HKTUL orders sent to an address containing "fiducia", text is converted with the
			// IBM character code turned off.
			if (aSegment.Type == "HKTUL" && sRemoteCommAddress != null
				&& sRemoteCommAddress.IndexOf("fiducia") >= 0)
				{
				fIBMCharCodeForTransaction = false;
				}
			
			// From FinTS 2.2 on, the payee account is written with its sub-account characteristic.
			aSegment.SetAccount(3, FinTSVersion >= 220, aRemitt.PayeePayerAcct);

			string sTrimName;
			sTrimName = FinConvert.ToDta(aRemitt.PayeePayerName1, fIBMCharCodeForTransaction).Trim();
			aSegment.SetStringElement(4, 1, sTrimName);

			if (aRemitt.PayeePayerName2 != null)
				{
				sTrimName = FinConvert.ToDta(aRemitt.PayeePayerName2, fIBMCharCodeForTransaction).Trim();
				aSegment.SetStringElement(5, 1, sTrimName);
				}

			aSegment.SetAmount(6, 1, aRemitt.Amount);
			aSegment.SetStringElement(7, 1, aRemitt.TextKey);
			if (aRemitt.TextKeyExt != null)
				aSegment.SetStringElement(8, 1, aRemitt.TextKeyExt);

			String[] saPaymtPurpose = aRemitt.PaymtPurpose;
			if (saPaymtPurpose != null)
				for (int i = 0; i < saPaymtPurpose.Length; i++)
					{
					sTrimName = FinConvert.ToDta(saPaymtPurpose[i], fIBMCharCodeForTransaction).Trim();
					// Each purpose line goes into its own element of group 9, starting at index 1;
					// the number of lines is not checked against MaxNoPaymtPurposeLines here.
					aSegment.SetStringElement(9, 1 + i, sTrimName);
					}

			switch (aSegment.Type)
				{
				case "HKTUE":
					aSegment.SetDateElement(10, 1, aRemitt.ScheduledDate);
					break;
				case "HKTUL":
					aSegment.SetDateElement(10, 1, aRemitt.ScheduledDate);
					aSegment.SetStringElement(11, 1, aRemitt.OrderID);
					break;
				}

			return aSegment;
			}

		/// <summary>
		/// Returns an empty order object that is type-compatible with the order type of this builder.
		/// Sub-classes must override in order ensure this result.
		/// </summary>
		protected virtual FinOrder CreateOrder(FinSegment aSegment)
			{ return new FinOrder(aSegment, "FinOrder"); }


		/// <summary>
		/// These default indices apply unless a subclass calls SetParamsGD.
		/// </summary>
		private int m_nMaxNoPaymtPurposeLinesGD = 1;
		private int m_nSupportedTextKeysGD = 2;
		}
	}
