/*
 * Holds one logged dunning print: account, document number, print date and the print's counter,
 * with setters open only inside the assembly, as LoadMahnungsdrucke uses them.
 */
using System;

namespace Vallalia.Fibu
{
	public class Mahnungsdruck
	{
		private UInt64 kontonummer;
		private string belegnummer;
		private DateTime mahnDatum;
		private int mahnzaehler;

		public Mahnungsdruck()
		{ }

		public UInt64 Kontonummer
		{
			get { return kontonummer; }
			internal set { this.kontonummer = value; }
		}

		public string Belegnummer
		{
			get { return belegnummer; }
			internal set { this.belegnummer = value; }
		}

		public DateTime MahnDatum
		{
			get { return mahnDatum; }
			internal set { this.mahnDatum = value; }
		}

		public int Mahnzaehler
		{
			get { return this.mahnzaehler; }
			internal set { this.mahnzaehler = value; }
		}
	}
}
