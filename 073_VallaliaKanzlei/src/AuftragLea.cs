namespace Vallalia.Kanzlei
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics;

	///<summary>Business Klasse für LEA Datensätze aggregiert nach Sachbearbeiter.</summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability","CA1501:AvoidExcessiveInheritance")]
	[DebuggerDisplay("Sb: {SbNummer}, Vorgänge: {VorgCount}, Aufwand: {Aufwand}, Stunden: {Stunden}")]
	public class AuftragLea
	{
		/// <summary>
		/// Key of the aggregation; read-only so it always matches the dictionary key it was stored
		/// under.
		/// </summary>
		private readonly UInt32 sbNummer;
		private decimal aufwand;
		private decimal stunden;
		private int vorgCount;
		/// <summary>
		/// MinValue in either date means no dated entry has been recorded yet;
		/// AuftragLeaCollection.AddLeaData relies on this marker.
		/// </summary>
		private DateTime datumErsterVorgang;
		private DateTime datumLetzterVorgang;

		/// <summary>Vollständiger Konstruktor.</summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal AuftragLea( UInt32 sbNummer )
		{
			this.sbNummer = sbNummer;
		}

		///<summary>
		/// SB Nummer des sachbearbeiters, für den die Aggregation vorliegt.
		/// </summary>
		[CLSCompliant( false )]
		public UInt32 SbNummer
		{
			get { return this.sbNummer; }
		}

		///<summary>
		/// Anzahl der Geschäftsvorgänge der Person für den spezifizierten Auftrag.
		/// </summary>
		public int VorgCount
		{
			// Setters are public and perform no checks, so the collection totals only reflect
			// these values after the owner recalculates.
			get { return this.vorgCount; }
			set { this.vorgCount = value; }
		}

		///<summary>Summe der Aufwandentschädigungen</summary>
		public decimal Aufwand
		{
			get { return this.aufwand; }
			set { this.aufwand = value; }
		}

		///<summary>Anzahl der Stunden, die der Sachbearbeiter mit dem gesamten Auftrag verbracht hat</summary>
		public decimal Stunden
		{
			get { return this.stunden; }
			set { this.stunden = value; }
		}

		/// <summary>
		/// Letztes Vorgangsdatum des Sachbearbeiters.
		/// </summary>
		public DateTime DatumLetzterVorgang
		{
			get { return this.datumLetzterVorgang; }
			set { this.datumLetzterVorgang = value; }
		}

		/// <summary>
		/// Erstes Vorgangsdatum des Sachbearbeiters.
		/// </summary>
		public DateTime DatumErsterVorgang
		{
			get { return this.datumErsterVorgang; }
			set { this.datumErsterVorgang = value; }
		}
	}
}
