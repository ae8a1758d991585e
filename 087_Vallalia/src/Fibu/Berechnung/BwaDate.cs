/*
 * Describes a comparison period from a start month (von) to an end month (bis), together with a
 * definition string, as an immutable value type that can be compared and hashed. Both constructors
 * end in the short-based one, which also packs year and month into one number per end of the
 * period; only GetHashCode reads those. GetVonDate and GetBisDate turn the stored months back into
 * dates, on either the first or the last day of the month. Equality compares the four year and
 * month parts and the definition string.
 */
using Vallalia.Core.BusinessObjects.Interfaces;
using Vallalia.Core.BusinessObjects.Structs;
using Vallalia.Framework.Formatter;
using Vallalia.Framework.General;
using System;
using System.Data.SqlClient;

namespace Vallalia.Fibu.Berechnung
{
    /// <summary>
    /// beschreibung des benötigten vergleichszeitraums und die entsprechenden
    /// werte der komponte, dient dem wechsel dieser 
    /// werte zum wechseln der spalten in der BWA
    /// </summary>
    internal struct BwaDate: IEquatable<BwaDate>
    {
        #region attributs
		private readonly string solmerexKtrDefinition;

		private readonly short vonYear;

		private readonly short vonMonth;
		/// <summary>
		/// Year and month packed as year*100+month, e.g. 2024 and 3 give 202403.
		/// </summary>
		private readonly int vonYearMonth;

		private readonly short bisYear;

		private readonly short bisMonth;
        private readonly int bisYearMonth;
        #endregion

        /// <summary>
        /// Keeps only year and month of both dates; day and time of von and bis are dropped.
        /// </summary>
        internal BwaDate(DateTime von, DateTime bis, string solmerexKtrDefinition) :
            this((short)von.Year, (short)von.Month, (short)bis.Year, (short)bis.Month, solmerexKtrDefinition)
        {
            
        }

		internal BwaDate(short vonYear, short vonMonth, short bisYear, short bisMonth, string solmerexKtrDefinition)
		{

			this.vonYear = vonYear;
			this.vonMonth = vonMonth;
			this.bisYear = bisYear;
			this.bisMonth = bisMonth;
			// String interpolation turns a null definition into an empty string. SolmerexKtrDefinition
			// is therefore never null, GetHashCode cannot fail on it, and null and "" compare as
			// equal.
			this.solmerexKtrDefinition = $"{solmerexKtrDefinition}";

            // The short operands are promoted to int before multiplying, so 2024*100 cannot
            // overflow the short range.
            this.vonYearMonth = (this.vonYear * 100) + this.vonMonth;
            this.bisYearMonth = (this.bisYear * 100) + this.bisMonth;
		}

       
        public readonly string SolmerexKtrDefinition
        {
            get { return this.solmerexKtrDefinition; }
        }

		#region getter /setter
		public short VonYear
		{
			get { return this.vonYear; }
		}

		public short VonMonth
		{
			get { return this.vonMonth; }
		}

		public short BisYear
		{
			get { return this.bisYear; }
		}

		public short BisMonth
		{
			get { return this.bisMonth; }
		}
		#endregion

		/// <summary>
		/// Defaults to the last day of the start month.
		/// </summary>
		public DateTime GetVonDate()
		{
			return this.GetVonDate(false);
        }

		public DateTime GetVonDate(bool beginMonth)
		{
			// Without beginMonth the day is the last of the month, e.g. February 2024 gives
			// 29.02.2024 and February 2023 gives 28.02.2023. A month outside 1 to 12 makes the
			// DateTime constructor throw at this point, not in the BwaDate constructors.
			return new DateTime(this.vonYear, this.vonMonth, beginMonth ? 1 : DateTime.DaysInMonth(this.vonYear, this.vonMonth));
        }

		/// <summary>
		/// Defaults to the last day of the end month.
		/// </summary>
		public DateTime GetBisDate()
		{
            return this.GetBisDate(false);
        }

		public DateTime GetBisDate(bool beginMonth)
		{
		    return new DateTime(this.bisYear, this.bisMonth, beginMonth ? 1 : DateTime.DaysInMonth(this.bisYear, this.bisMonth));
        }

        public override int GetHashCode()
        {
            // Adds both packed keys and the hash of the definition string; two values that are
            // Equal share all these fields and therefore the same hash.
            return this.vonYearMonth + this.bisYearMonth + this.SolmerexKtrDefinition.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is BwaDate)
            {
                BwaDate other = (BwaDate)obj;
                return this.Equals(other);
            }
            return false;
        }

        /// <summary>
        /// Compares field by field; the definition string is compared by value, not by reference.
        /// </summary>
        public bool Equals(BwaDate other)
        {
            return 
                this.vonYear == other.vonYear &&
                this.vonMonth == other.vonMonth &&
                this.bisYear == other.bisYear &&
                this.bisMonth == other.bisMonth &&
                this.SolmerexKtrDefinition == other.SolmerexKtrDefinition;
        }
    }
}
