/*
 * Carries one document of an OposKontoSum: amounts, dates and a dunning counter, all set once in
 * the constructor and read-only afterwards. Faelligkeitsdatum, Belegdatum and Mahnzaehler return
 * the maximum due date, minimum document date and maximum counter that the caller passes in.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen.Opos
{
	[Serializable]
	[DebuggerDisplay("Kto.Id: {KontoId}, Bel: {Belegnummer}, Betrag: {Rechnung}, Zahlung:{Zahlung}")]
	public class OposKontoSumBeleg
	{
		private readonly OposKontoSum oposKonto;
		private readonly long oposBelegId;
		private readonly string belegnummer;
		private readonly DateTime maxFaelligkeitsdatum;
		private readonly DateTime minBelegdatum;
		private readonly decimal rechnung;
		private readonly decimal zahlung;
		private readonly short maxMahnzaehler;

		public OposKontoSumBeleg(OposKontoSum oposKonto, long oposBelegId, string belegnummer, DateTime minBelegdatum, DateTime maxFaelligkeitsdatum, decimal rechnung, decimal zahlung, short maxMahnzaehler)
		{
			// Only the owning account is checked; the document is not added to its Belege here.
			if (oposKonto == null)
				throw new ArgumentNullException("oposKonto");

			this.oposKonto = oposKonto;
			this.oposBelegId = oposBelegId;
			this.belegnummer = belegnummer;
			this.maxFaelligkeitsdatum = maxFaelligkeitsdatum;
			this.minBelegdatum = minBelegdatum;
			this.rechnung = rechnung;
			this.zahlung = zahlung;
			this.maxMahnzaehler = maxMahnzaehler;
		}

		public OposKontoSum OposKonto
		{
			get
			{
				return this.oposKonto;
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
				// Open amount as invoice minus payments, so 250 minus 100 gives 150; an
				// overpayment gives a negative value.
				return this.Rechnung - this.Zahlung;
			}
		}

		public short Mahnzaehler
		{
			get
			{
				return this.maxMahnzaehler;
			}
		}

		public override string ToString()
		{
			// Uses the owning account's Kontonummer, not its id.
			return String.Format("Kto.Nr: {0}, Bel: {1}, Betrag: {2}, Zahlung:{3}",
				this.OposKonto.Kontonummer, this.Belegnummer, this.Rechnung, this.Zahlung);
		}
	}
}
