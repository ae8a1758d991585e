using System;

using Vallalia.Rechnungswesen;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// An account for letter templates: a VB general-ledger or personal account, or a PG
	/// general-ledger or personal account; at most one source is set (written from
	/// its callers). Accounts are equal when their numbers are equal and sort by the order number
	/// of their assignment, then by number.
	/// </summary>
	public sealed partial class BausteinKonto : IComparable<BausteinKonto>
	{
		private readonly Vallalia.Stamm.Konto vbSachkonto;
		private readonly Vallalia.Stamm.PersKonto vbPersKonto;
		private readonly Sachkonto pgSachkonto;
		private readonly Personenkonto pgPersKonto;
		private readonly string nummer;
		private readonly int ordnungszahl;

		internal BausteinKonto(Vallalia.Stamm.Konto vbSachkonto)
		{
			if (vbSachkonto == null)
				throw new ArgumentNullException("vbSachkonto");
			this.vbSachkonto = vbSachkonto;
			this.nummer = vbSachkonto.Nummer.ToString();
		}

		internal BausteinKonto(Vallalia.Stamm.PersKonto vbPersKonto)
		{
			if (vbPersKonto == null)
				throw new ArgumentNullException("vbPersKonto");
			this.vbPersKonto = vbPersKonto;
			this.nummer = vbPersKonto.Nummer.ToString();
		}

		/// <summary>
		/// A PG general-ledger account with its number in the client's chart of accounts.
		/// </summary>
		internal BausteinKonto(Sachkonto pgSachkonto, string nummer, int ordnungszahl)
		{
			if (pgSachkonto == null)
				throw new ArgumentNullException("pgSachkonto");
			this.pgSachkonto = pgSachkonto;
			this.nummer = nummer ?? string.Empty;
			this.ordnungszahl = ordnungszahl;
		}

		internal BausteinKonto(Personenkonto pgPersKonto)
		{
			if (pgPersKonto == null)
				throw new ArgumentNullException("pgPersKonto");
			this.pgPersKonto = pgPersKonto;
			this.nummer = pgPersKonto.Nummer ?? string.Empty;
		}

		/// <summary>
		/// The same account with the order number of a structure position's assignment.
		/// </summary>
		internal BausteinKonto(BausteinKonto konto, int ordnungszahl)
		{
			if (konto == null)
				throw new ArgumentNullException("konto");
			vbSachkonto = konto.vbSachkonto;
			vbPersKonto = konto.vbPersKonto;
			pgSachkonto = konto.pgSachkonto;
			pgPersKonto = konto.pgPersKonto;
			nummer = konto.nummer;
			this.ordnungszahl = ordnungszahl;
		}

		private BausteinKonto(string nummer)
		{
			this.nummer = nummer;
		}

		/// <summary>
		/// An account known only by its number, for numbers the VB structure calculator gives
		/// that are not in the chart of accounts (zero or negative).
		/// </summary>
		public static BausteinKonto GetKonto(long nummer)
		{
			return new BausteinKonto(nummer.ToString());
		}

		public string Nummer
		{
			get { return nummer; }
		}

		public string NummerDisplay
		{
			get { return nummer; }
		}

		/// <summary>
		/// The account number as text, as the AfA account numbers are compared with it.
		/// </summary>
		public string AKNr
		{
			get { return nummer; }
		}

		/// <summary>
		/// Id of a PG account; 0 for VB accounts.
		/// </summary>
		public long KontoId
		{
			get
			{
				if (pgSachkonto != null)
					return pgSachkonto.Id;
				else if (pgPersKonto != null)
					return pgPersKonto.Id;
				return 0;
			}
		}

		public int Ordnungszahl
		{
			get { return ordnungszahl; }
		}

		public Vallalia.Stamm.Konto VbSachkonto
		{
			get { return vbSachkonto; }
		}

		public Vallalia.Stamm.PersKonto VbPersKonto
		{
			get { return vbPersKonto; }
		}

		public Sachkonto PgSachkonto
		{
			get { return pgSachkonto; }
		}

		public Personenkonto PgPersKonto
		{
			get { return pgPersKonto; }
		}

		/// <summary>
		/// Kind of a general-ledger account; PG accounts take the kind of their function. Null
		/// for personal accounts.
		/// </summary>
		public Vallalia.Stamm.KontoArt KontoArt
		{
			get
			{
				if (vbSachkonto != null)
					return vbSachkonto.KontoArt;
				Vallalia.Stamm.KontoArt art;
				if (pgSachkonto != null && Vallalia.Stamm.KontoArt.TryGetKontoArt(pgSachkonto.Funktion, out art))
					return art;
				return null;
			}
		}

		public string BezeichnungFibu
		{
			get
			{
				if (vbSachkonto != null)
					return vbSachkonto.BezeichnungFibu;
				else if (vbPersKonto != null)
					return vbPersKonto.Bezeichnung;
				else if (pgSachkonto != null)
					return pgSachkonto.BezeichnungFibu;
				else if (pgPersKonto != null)
					return pgPersKonto.BezeichnungFibu;
				return string.Empty;
			}
		}

		/// <summary>
		/// Name in the annual accounts (VB: balance sheet, PG: JAB); personal accounts have none.
		/// </summary>
		public string BezeichnungAbschluss
		{
			get
			{
				if (vbSachkonto != null)
					return vbSachkonto.BezeichnungBilanz;
				else if (pgSachkonto != null)
					return pgSachkonto.BezeichnungJAB;
				return string.Empty;
			}
		}

		public string FremdBezeichnungFibu
		{
			get
			{
				if (vbSachkonto != null)
					return vbSachkonto.FremdBezeichnungFibu;
				else if (pgSachkonto != null)
					return pgSachkonto.BezeichnungFremd;
				else if (pgPersKonto != null)
					return pgPersKonto.BezeichnungFremd;
				return string.Empty;
			}
		}

		public string FremdBezeichnungAbschluss
		{
			get
			{
				if (vbSachkonto != null)
					return vbSachkonto.FremdBezeichnungBilanz;
				else if (pgSachkonto != null)
					return pgSachkonto.BezeichnungFremdJAB;
				return string.Empty;
			}
		}

		/// <summary>
		/// The name of the account: with <paramref name="abschluss"/> the annual-accounts name
		/// where one is set, else the bookkeeping name; with <paramref name="fremd"/> the
		/// foreign-language name where one is set.
		/// </summary>
		public string GetBezeichnung(bool abschluss, bool fremd)
		{
			string bez = abschluss && !string.IsNullOrEmpty(BezeichnungAbschluss) ? BezeichnungAbschluss : BezeichnungFibu;
			if (fremd)
			{
				string fremdBez = abschluss && !string.IsNullOrEmpty(FremdBezeichnungAbschluss) ? FremdBezeichnungAbschluss : FremdBezeichnungFibu;
				if (!string.IsNullOrEmpty(fremdBez))
					return fremdBez;
			}
			return bez ?? string.Empty;
		}

		public int CompareTo(BausteinKonto other)
		{
			if (other == null)
				return 1;
			int result = ordnungszahl.CompareTo(other.ordnungszahl);
			if (result != 0)
				return result;
			long a, b;
			if (long.TryParse(nummer, out a) && long.TryParse(other.nummer, out b))
				return a.CompareTo(b);
			return string.CompareOrdinal(nummer, other.nummer);
		}

		public override bool Equals(object obj)
		{
			BausteinKonto other = obj as BausteinKonto;
			return other != null && string.Equals(nummer, other.nummer);
		}

		public override int GetHashCode()
		{
			return nummer.GetHashCode();
		}

		public override string ToString()
		{
			return nummer;
		}
	}
}
