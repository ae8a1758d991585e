/*
 * Holds the client number, a Zeitraeume list, a year and a date range as read-only values fixed at
 * construction. The three internal constructors differ only in how the year and the range are
 * derived.
 */
using System;
using Vallalia.Stamm;

namespace Vallalia.Archiv.Kontenzuordnung
{
	/// <summary>
	/// Kontenzuordnungseigenschaften für VTS
	/// </summary>
	[Serializable]
	public class KontenzuordnungenProperties
	{
		private uint mandantenNummer;
		private Zeitraeume zrList;
		private UInt16 jahr;
		private DateTime von;
		private DateTime bis;

		/// <summary>
		/// With only a year given, the range covers the whole calendar year: jahr N gives 1 January
		/// N to 31 December N. A year of 0 makes the DateTime constructor throw.
		/// </summary>
		internal KontenzuordnungenProperties(uint mandantenNummer, Zeitraeume liste, UInt16 jahr)
		{
			this.mandantenNummer = mandantenNummer;
			this.zrList = liste;
			this.jahr = jahr;
			this.von = new DateTime(jahr, 1, 1);
			this.bis = new DateTime(jahr, 12, 31);
		}

		internal KontenzuordnungenProperties(uint mandantenNummer, Zeitraeume liste,
			DateTime von, DateTime bis)
		{
			this.mandantenNummer = mandantenNummer;
			this.zrList = liste;
			// The year is taken from the end date, so a range that crosses a year boundary belongs
			// to the later year.
			this.jahr = (UInt16) bis.Year;
			this.von = von;
			this.bis = bis;
		}

		internal KontenzuordnungenProperties(uint mandantenNummer, Zeitraeume liste,
			DateTime von, DateTime bis, UInt16 jahr)
		{
			this.mandantenNummer = mandantenNummer;
			this.zrList = liste;
			// Year and range are stored as given, independently of each other.
			this.jahr = jahr;
			this.von = von;
			this.bis = bis;
		}

        [CLSCompliant(false)]
		public uint MandantenNummer
		{
			get { return mandantenNummer; }
		}

		public Zeitraeume Zeitraeume
		{
			get { return zrList; }
		}

        [CLSCompliant(false)]
		public UInt16 Jahr
		{
			get { return jahr; }
		}

		public DateTime DatumVon
		{
			get { return von; }
		}

		public DateTime DatumBis
		{
			get { return bis; }
		}
	}
}
