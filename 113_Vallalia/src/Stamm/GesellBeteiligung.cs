using System;
using System.Diagnostics;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Beteiligung
	/// </summary>
	[Serializable]
    [DebuggerDisplay("{Ab} - {Zaehler} / {Nenner} - {Kapital}")]
    public class GesellBeteiligung
	{
		/// <summary>
		/// Ab is the date from which this share applies. It stays in force until the next share's
		/// Ab date or the partner's end.
		/// </summary>
		private DateTime ab;
		/// <summary>
		/// The share is the fraction Zaehler/Nenner. Kapital is used instead when shares are
		/// computed by capital.
		/// </summary>
		private int zaehler;
		private int nenner;
		private decimal kapital;

		/// <summary>
		/// Stichtag
		/// </summary>
		public DateTime Ab
		{
			get
			{
				return this.ab;
			}
			set
			{
				this.ab = value;
			}
		}


		/// <summary>
		/// Zaehler des Anteil
		/// </summary>
		public int Zaehler
		{
			get
			{
				return this.zaehler;
			}
			set
			{
				this.zaehler = value;
			}
		}


		/// <summary>
		/// Nenner des Anteils
		/// </summary>
		public int Nenner
		{
			get
			{
				return this.nenner;
			}
			set
			{
				this.nenner = value;
			}
		}

		/// <summary>
		/// Angabe des Kapitals wenn die Beteiligung nach Höhe des Kapitals ermittelt wird.
		/// </summary>
		public decimal Kapital
		{
			get
			{
				return this.kapital;
			}
			set
			{
				this.kapital = value;
			}
		}

	}
}
