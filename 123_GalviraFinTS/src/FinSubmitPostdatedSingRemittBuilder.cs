namespace Galvira.FinTS
	{
	/// <summary>
	/// FinSingOrderBuilder specialization for submitting postdated single remittal orders.
	/// </summary>
	public class FinSubmitPostdatedSingRemittBuilder : FinSingOrderBuilder
		{
		/// <summary>
		/// Property that returns the minimum lead time between order submission and execution
		/// day.
		/// </summary>
		public int MinLeadTime
			{ get { return GetIntegerParameter(1); } }
		/// <summary>
		/// Property that returns the maximum lead time between order submission and execution
		/// day.
		/// </summary>
		public int MaxLeadTime
			{ get { return GetIntegerParameter(2); } }

		/// <summary>
		/// Overriding the base class method that returns an empty order object
		/// of the matching order type.
		/// </summary>
		protected override FinOrder CreateOrder(FinSegment aSegment)
			{ return new FinSubmitPostdatedSingRemitt(aSegment); }


		/// <summary>
		/// Constructor.
		/// </summary>
		public FinSubmitPostdatedSingRemittBuilder(FinContact aContact) : base(aContact)
			{
			// Listed newest first so Init picks the highest version the bank supports; the last
			// number is the FinTS version.
			FinOrderSegmentInfo[] aInfos =
				{
				new FinOrderSegmentInfo("HKTUE", "HITUES", 4, 300),
				new FinOrderSegmentInfo("HKTUE", "HITUES", 3, 220),
				new FinOrderSegmentInfo("HKTUE", "HITUES", 2, 210),
				new FinOrderSegmentInfo("HKTUE", "HITUES", 2, 201),
				};
			Init(aInfos);

			// For HKTUE, parameters 1 and 2 are the lead times, 3 is the maximum number of purpose
			// lines, and text keys start at 4.
			SetParamsGD(3, 4);
			}
		}
	}
