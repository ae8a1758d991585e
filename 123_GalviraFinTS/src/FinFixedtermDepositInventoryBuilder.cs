namespace Galvira.FinTS
{
	/// <summary>
	/// FinOrderBuilder specialization for fixed-term deposit inventory orders.
	/// </summary>
	public class FinFixedtermDepositInventoryBuilder : FinOrderBuilder
		{
		/// <summary>
		/// Method for constructing a transaction-specific order segment that represents this order.
		/// </summary>
		public FinFixedtermDepositInventory Build(FinAcct aDepositAcct, string sContractRef,
												  bool fAllAcct, int nMaxNoEntries, string sScrollRef)
			{
			FinSegment aSegment = BuildOrderSegment(aDepositAcct);

			// Optional elements are set only when given. A maximum of 0 or less means no limit is
			// sent.
			if (sContractRef != null)
				aSegment.SetStringElement(3, 1, sContractRef);
			aSegment.SetBoolElement(4, 1, fAllAcct);
			if (nMaxNoEntries > 0)
				aSegment.SetIntegerElement(5, 1, nMaxNoEntries);
			if (sScrollRef != null)
				aSegment.SetStringElement(6, 1, sScrollRef);

			return new FinFixedtermDepositInventory(aSegment);
			}

		/// <summary>
		/// Constructor.
		/// </summary>
		public FinFixedtermDepositInventoryBuilder(FinContact aContact)
					: base(aContact, FinAcctTypeClass.FixedtermDeposit)
			{
			// Newest versions are listed first so Init picks the highest one the bank supports.
			// The last number is the FinTS version; two entries share segment version 2 for
			// different FinTS versions.
			FinOrderSegmentInfo[] aInfos = 
				{
				new FinOrderSegmentInfo("HKFGB", "HIFGBS", 4, 300),
				new FinOrderSegmentInfo("HKFGB", "HIFGBS", 3, 220),
				new FinOrderSegmentInfo("HKFGB", "HIFGBS", 2, 210),
				new FinOrderSegmentInfo("HKFGB", "HIFGBS", 2, 201),
				};
			Init(aInfos);
			}
		}
	}
