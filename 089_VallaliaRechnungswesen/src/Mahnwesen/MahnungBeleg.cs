/*
 * Holds one open document of a dunning account: amounts, dates and previous dunning data are fixed
 * in the constructor, while Mahnstufe, Mahngebuehr and Zinsen stay writable so they can be filled
 * in afterwards. MahnungKonto reads these values from each document to build its totals, stage
 * groups and fees. Due-based values use the due date when one is set and otherwise fall back to
 * the document date.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
	[Serializable]
	[DebuggerDisplay("Kto.Id: {KontoId}, Bel: {Belegnummer}, MS: {Mahnstufe}, Betrag: {Rechnung}, Zahlung:{Zahlung}, Mahngeb.: {Mahngebuehr}, Zinsen: {Zinsen}")]
	public class MahnungBeleg
	{
		private readonly MahnungKonto mahnungKonto;
		private readonly long oposBelegId;
		private readonly string belegnummer;
		private readonly DateTime maxFaelligkeitsdatum;
		private readonly DateTime minBelegdatum;
		private readonly decimal rechnung;
		private readonly decimal zahlung;
		private readonly DateTime letzteMahnDatum;
		private readonly int letzteMahnstufe;

		private int mahnstufe;
		private decimal mahngebuehr;
		private decimal zinsen;

		/// <summary>
		/// Only mahnungKonto is checked; a null belegnummer or belegSelektion is stored as given,
		/// and the document is not added to the account's Belege here.
		/// </summary>
		public MahnungBeleg(MahnungKonto mahnungKonto, long oposBelegId, string belegnummer, DateTime minBelegdatum, DateTime maxFaelligkeitsdatum, DateTime letzteMahnDatum, int letzteMahnstufe, decimal rechnung, decimal zahlung, string belegSelektion)
		{
			if (mahnungKonto == null)
				throw new ArgumentNullException("mahnungKonto");

			this.mahnungKonto = mahnungKonto;
			this.oposBelegId = oposBelegId;
			this.belegnummer = belegnummer;
			this.maxFaelligkeitsdatum = maxFaelligkeitsdatum;
			this.minBelegdatum = minBelegdatum;
			this.letzteMahnDatum = letzteMahnDatum;
			this.letzteMahnstufe = letzteMahnstufe;
			this.rechnung = rechnung;
			this.zahlung = zahlung;
			this.BelegSelektion = belegSelektion;
		}

		public MahnungKonto MahnungKonto
		{
			get
			{
				return this.mahnungKonto;
			}
		}

		public long OposBelegId
		{
			get
			{
				return this.oposBelegId;
			}
		}

		public string Belegnummer
		{
			get
			{
				return this.belegnummer;
			}
		}

		public string BelegSelektion { get; }

		public DateTime Faelligkeitsdatum
		{
			get
			{
				return this.maxFaelligkeitsdatum;
			}
		}

		public DateTime Belegdatum
		{
			get
			{
				return this.minBelegdatum;
			}
		}
		
		public DateTime FaelligBelegDatum
		{
			get
			{
				// A due date counts as set only when it is later than DateTime.FromOADate(0), the
				// OLE Automation zero date; a default DateTime lies earlier, so an unset due date
				// falls back to Belegdatum.
				return Faelligkeitsdatum > DateTime.FromOADate(0d) ? Faelligkeitsdatum : Belegdatum;
			}
		}

		public decimal Rechnung
		{
			get
			{
				return this.rechnung;
			}
		}

		public decimal Zahlung
		{
			get
			{
				return this.zahlung;
			}
		}

		public decimal Rest
		{
			get
			{
				// Open amount, for example 100 invoiced minus 30 paid gives 70; an overpayment
				// gives a negative value.
				return this.Rechnung - this.Zahlung;
			}
		}

		public DateTime LetzteMahnDatum
		{
			get
			{
				return letzteMahnDatum;
			}
		}
		
		public int LetzteMahnstufe
		{
			get
			{
				return letzteMahnstufe;
			}
		}
		
		public int Mahnstufe
		{
			get
			{
				return this.mahnstufe;
			}
			set
			{
				this.mahnstufe = value;
			}
		}

		public decimal Mahngebuehr
		{
			get
			{
				return this.mahngebuehr;
			}
			set
			{
				this.mahngebuehr = value;
			}
		}

		public decimal Zinsen
		{
			get
			{
				return this.zinsen;
			}
			set
			{
				this.zinsen = value;
			}
		}

		public int FaelligeTage
		{
			get
			{
				// Whole days from FaelligBelegDatum to the current local time, truncated by
				// TimeSpan.Days; a date still in the future gives zero or a negative count.
				return (DateTime.Now - FaelligBelegDatum).Days;
			}
		}

		public override string ToString()
		{
			return string.Format("Kto.Nr: {0}, Bel: {1}, MS: {2}, Betrag: {3}, Zahlung:{4}, Mahngeb.: {5}, Zinsen: {6}",
				this.MahnungKonto.Kontonummer, this.Belegnummer, this.Mahnstufe, this.Rechnung, this.Zahlung, this.Mahngebuehr, this.Zinsen);
		}
	}
}
