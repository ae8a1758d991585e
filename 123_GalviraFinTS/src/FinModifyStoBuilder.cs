/*
 * Builds standing-order modification orders. The constructor registers segment versions 5 down to
 * 2 through Init and calls SetParamsGD. The properties read bank parameters by index: integers for
 * the scheduled-change limits and lead times, strings for the period and day lists, and booleans
 * for which fields may be changed. CreateOrder wraps a built segment in a FinModifySto.
 */
using System;
using Galvira.FinTS;

namespace Galvira.FinTS
{
    public class FinModifyStoBuilder : FinStoBuilder
    {
		public FinModifyStoBuilder(FinContact aContact)
			: base(aContact)
		{
            // Versions are listed newest first, each paired with its own number as the base class
            // expects.
            FinOrderSegmentInfo[] aSegInfo = new FinOrderSegmentInfo[] {
                  new FinOrderSegmentInfo("HKDAN", "HIDANS", 5, 300)
                , new FinOrderSegmentInfo("HKDAN", "HIDANS", 4, 220)
                , new FinOrderSegmentInfo("HKDAN", "HIDANS", 3, 210)
                , new FinOrderSegmentInfo("HKDAN", "HIDANS", 2, 201)
            };
            Init(aSegInfo);
			SetParamsGD(14, 19);
		}

		protected override bool ScheduledDateSupported
		{
			// True only when the bank allows at least one scheduled modification; a parameter
			// value of 0 gives false.
			get { return MaxScheduledModifications > 0; }
		}

		public int MaxScheduledModifications
		{
			get { return GetIntegerParameter(1); }
		}

		public int MinLeadTime
		{
			get { return GetIntegerParameter(2); }
		}

		public int MaxLeadTime
		{
			get { return GetIntegerParameter(3); }
		}

		public String PeriodLenInMonths
		{
            // Parameters 15 to 18 are read as strings, not integers, so they reach the caller
            // unparsed.
            get { return GetStringParameter(15); }
		}

		public String MonthDaysAvailable
		{
            get { return GetStringParameter(16); }
		}

        public String PeriodLenInWeeks
        {
            get { return GetStringParameter(17); }
        }

        public String WeekDaysAvailable
        {
            get { return GetStringParameter(18); }
        }

		public Boolean PayeeAcctModifiable
		{
			get { return GetBoolParameter(4); }
		}

		public Boolean PayeeNameModifiable
		{
			get { return GetBoolParameter(5); }
		}

		public Boolean AmtModifiable
		{
			get { return GetBoolParameter(6); }
		}

		public Boolean TextKeyModifiable
		{
			get { return GetBoolParameter(7); }
		}

		public Boolean PaymtPurposeModifiable
		{
			get { return GetBoolParameter(8); }
		}

		public Boolean FirstScheduledDateMod
		{
			get { return GetBoolParameter(9); }
		}

		public Boolean TimeUnitModifiable
		{
			get { return GetBoolParameter(10); }
		}

		public Boolean PeriodLenModifiable
		{
			get { return GetBoolParameter(11); }
		}

		public Boolean ExecDayModifiable
		{
			get { return GetBoolParameter(12); }
		}

		public Boolean LastScheduledDateModif
		{
			get { return GetBoolParameter(13); }
		}

        protected override FinOrder CreateOrder(FinSegment aSegment)
        {
            // The base builder supplies the finished segment; this override decides only which
            // order type wraps it.
            return new FinModifySto(aSegment);
        }

    } // FinModifyStoBuilder
} // Galvira.FinTS
