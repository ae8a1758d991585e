using System;

using Vallalia.Stamm;
using Vallalia.Interop.Utils;
using Vallalia.Interop.Auswertungen;

namespace Vallalia.Bilanz.Berechnung
{
	/// <summary>Lightweight struct used to represent a specific date and time for the bilanz interface manager.</summary>
	internal struct BilanzDate : IEquatable<BilanzDate>, IComparable<BilanzDate>
	{
		/// <summary>
		/// zeitraumNr is part of the key, so the same months in two periods give different columns.
		/// </summary>
		internal BilanzDate(DateTime beginnForFibu, DateTime endeOrDateForBilanz, uint zeitraumNr)
		{
			this.beginnForFibu = beginnForFibu;
			this.endeOrDateForBilanz = endeOrDateForBilanz;
			this.zeitraumNr = zeitraumNr;

			// Only year and month of both dates enter, matching Equals; day and time are ignored.
			// Example: zeitraumNr 2, Beginn DateTime.MinValue (year 1, month 1) and an end in year
			// 10, month 6 give 200000 + 101 + 1006 = 201107.
			hashCode = (int)((this.zeitraumNr * 100000) + (this.beginnForFibu.Year * 100) + (this.beginnForFibu.Month) + (this.endeOrDateForBilanz.Year * 100) + this.endeOrDateForBilanz.Month);
		}

		/// <summary>Beginn des Fibu-Zeitraums.</summary>
		public readonly DateTime BeginnForFibu { get { return beginnForFibu; } }

		/// <summary>Ende oder Stichtagsdatum.</summary>
		public readonly DateTime EndeOrDateForBilanz { get { return endeOrDateForBilanz; } }

		/// <summary>
		/// Serves as a hash function for this type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
		public override int GetHashCode() { return hashCode; }

		/// <summary>
		/// This method returns a value that indicates whether the current instance and the  specified <see cref="T:System.Object"/> are equal.
		/// </summary>
		/// <returns>
		/// true if the current <see cref="T:System.Object"/> and  <paramref name="obj"/> are equal; otherwise false.
		/// </returns>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param>
		/// <filterpriority>2</filterpriority>
		public override bool Equals(object obj) { return (obj is BilanzDate) && Equals((BilanzDate)obj); }

		/// <summary>
		/// This method returns a value that indicates whether the current instance and the  specified <see cref="T:System.Object"/> are equal.
		/// </summary>
		/// <returns>
		/// true if the current <see cref="T:System.Object"/> and  <paramref name="other"/> are equal; otherwise false.
		/// </returns>
		/// <param name="other">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param>
		public bool Equals(BilanzDate other)
		{
			// Two dates in the same month are equal even when their days differ. Monthly
			// preloading in BilanzInterface relies on this.
			return (BeginnForFibu.Year == other.BeginnForFibu.Year) && (BeginnForFibu.Month == other.BeginnForFibu.Month)
				&& (EndeOrDateForBilanz.Year == other.EndeOrDateForBilanz.Year) && (EndeOrDateForBilanz.Month == other.EndeOrDateForBilanz.Month)
				&& (zeitraumNr == other.zeitraumNr);
		}

		/// <summary>
		/// Compares the current BilanzDate with another BilanzDate and returns an
		/// integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.  Value Meaning Less than zero The current instance precedes the <paramref name="other"/> parameter. Zero This instance occurs in the same position in the sort order as the <paramref name="other"/> parameter. Greater than zero This instance follows the <paramref name="other"/> parameter. 
		/// </returns>
		/// <param name="other">A BilanzDate to compare with this instance.</param>
		public int CompareTo(BilanzDate other)
		{
			// Orders by end first, then by begin, on full DateTime values, then by zeitraumNr. Two values that Equals
			// treats as equal can still compare unequal when their days differ.
			int retVal = EndeOrDateForBilanz.CompareTo(other.EndeOrDateForBilanz);
			if (retVal == 0)
				retVal = BeginnForFibu.CompareTo(other.BeginnForFibu);
			if (retVal == 0)
				retVal = zeitraumNr.CompareTo(other.zeitraumNr);

			return retVal;
		}

		private readonly DateTime beginnForFibu;
		private readonly DateTime endeOrDateForBilanz;
		private readonly uint zeitraumNr;
		private readonly int hashCode;
	}
}
