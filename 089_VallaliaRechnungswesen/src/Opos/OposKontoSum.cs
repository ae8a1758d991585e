/*
 * Holds one account of the open-items view, with its ids, type and texts fixed at construction.
 * Its documents are exposed through Belege, a dictionary sorted case-insensitively by string key,
 * which callers fill and read directly. Accounts sort by account number with the same rule as
 * MahnungKonto.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Vallalia;

namespace Vallalia.Rechnungswesen.Opos
{
	[Serializable]
	[DebuggerDisplay("Kto.Id: {KontoId}")]
	public class OposKontoSum : IComparable<OposKontoSum>
	{
		private readonly long mandantId;
		private readonly long kontoId;
		private readonly KontenTypen kontoTyp;
		private readonly long personId;
		private readonly string kontonummer;
		private readonly string kontobezeichnung;
		private readonly string kontoselektion;
		private readonly SortedDictionary<string, OposKontoSumBeleg> belege;

		public OposKontoSum(long mandantId, long kontoId, KontenTypen kontoTyp, long personId,
			string kontonummer, string kontobezeichnung, string kontoselektion)
		{
			// Mandant and account ids must be positive; the other values are stored unchecked.
			if (mandantId <= 0)
				throw new ArgumentException("Ungültige Mandanten-id angegeben.", "mandantId");
			if (kontoId <= 0)
				throw new ArgumentException("Ungültige Konto-id angegeben.", "kontoId");

			// Belege returns this same dictionary instance for the object's lifetime, so additions
			// made by callers persist here.
			this.belege = new SortedDictionary<string, OposKontoSumBeleg>(StringComparer.OrdinalIgnoreCase);

			this.mandantId = mandantId;
			this.kontoId = kontoId;
			this.kontoTyp = kontoTyp;
			this.personId = personId;
			this.kontonummer = kontonummer;
			this.kontobezeichnung = kontobezeichnung;
			this.kontoselektion = kontoselektion;
		}

		public long MandantId
		{
			get
			{
				return this.mandantId;
			}
		}

		public long KontoId
		{
			get
			{
				return this.kontoId;
			}
		}

		public KontenTypen KontoTyp
		{
			get
			{
				return this.kontoTyp;
			}
		}

		public long PersonId
		{
			get
			{
				return this.personId;
			}
		}

		public string Kontonummer
		{
			get
			{
				return this.kontonummer;
			}
		}

		public string Kontobezeichnung
		{
			get
			{
				return this.kontobezeichnung;
			}
		}

		public string KontoSelektion
		{
			get
			{
				return this.kontoselektion;
			}
		}

		public SortedDictionary<string, OposKontoSumBeleg> Belege
		{
			get
			{
				return this.belege;
			}
		}

		public override string ToString()
		{
			return String.Format("Kto.Id: {0}", this.KontoId);
		}

		public int CompareTo(OposKontoSum other)
		{
			if (other == null)
				return 1;

			string thisKontonummer = this.kontonummer;
			string otherKontonummer = other.kontonummer;

			long thisKonto;
			// Numeric account numbers compare by value, so 9 precedes 10; a numeric number
			// precedes any non-numeric one, and two non-numeric numbers use culture-sensitive
			// string comparison.
			bool thisIsNumeric = long.TryParse(thisKontonummer, out thisKonto);
			long otherKonto;
			bool otherIsNumeric = long.TryParse(otherKontonummer, out otherKonto);

			if (thisIsNumeric && otherIsNumeric)
				return thisKonto.CompareTo(otherKonto);
			if (thisIsNumeric)
				return -1;
			if (otherIsNumeric)
				return 1;

			return thisKontonummer.CompareTo(otherKontonummer);
		}
	}
}
