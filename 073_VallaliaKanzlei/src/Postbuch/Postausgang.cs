using System;

namespace Vallalia.Kanzlei.Postbuch
{
	/// <summary>
	/// Outgoing mail entry, with the return (Rücklauf) it expects and, once it came, where or when.
	/// </summary>
	[Serializable]
	public class Postausgang : PostbuchEntry
	{
		public Postausgang()
		{
			base.Eingang = false;
			RuecklaufPostbuch = Postbuecher.Undefined;
		}

		public sealed override bool Eingang
		{
			get => false;
			set { }
		}

		public PostbuchRuecklauf RuecklaufErwartet { get; set; }

		public DateTime RuecklaufErwartetBis { get; set; }

		/// <summary>The incoming entry that answered this one; Undefined/0 when none.</summary>
		public Postbuecher RuecklaufPostbuch { get; private set; }

		public int RuecklaufBelegID { get; private set; }

		/// <summary>The day the return came without an entry of its own.</summary>
		public DateTime RuecklaufAm { get; private set; }

		public void SetRuecklaufinfo(Postbuecher postbuch, int belegId)
		{
			RuecklaufPostbuch = postbuch;
			RuecklaufBelegID = belegId;
		}

		public void SetRuecklaufinfo(DateTime datum)
		{
			RuecklaufAm = datum;
		}
	}
}
