using System;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// A municipality for letter templates; exactly one source is set (written
	/// from its callers).
	/// </summary>
	public sealed class BausteinGemeinde
	{
		private readonly GemeindeVb vbGemeinde;
		private readonly DrariRia.Gemeinde pgGemeinde;

		internal BausteinGemeinde(GemeindeVb vbGemeinde)
		{
			if (vbGemeinde == null)
				throw new ArgumentNullException("vbGemeinde");
			this.vbGemeinde = vbGemeinde;
		}

		internal BausteinGemeinde(DrariRia.Gemeinde pgGemeinde)
		{
			if (pgGemeinde == null)
				throw new ArgumentNullException("pgGemeinde");
			this.pgGemeinde = pgGemeinde;
		}

		public int Nummer
		{
			get { return vbGemeinde != null ? vbGemeinde.Nummer : pgGemeinde.Nummer; }
		}

		public string Name
		{
			get { return vbGemeinde != null ? vbGemeinde.Name : pgGemeinde.Name; }
		}

		/// <summary>
		/// The PG bank connection valid today; deleted ones are skipped.
		/// </summary>
		private DrariRia.Bankverbindung PgBankverbindung
		{
			get
			{
				if (pgGemeinde == null || pgGemeinde.Bankverbindungen == null)
					return null;
				StichtagZuordnung<DrariRia.Bankverbindung> z = pgGemeinde.Bankverbindungen.GetItemByStichtag(DateTime.Today);
				return z != null && z.Eigenschaft != null && !z.Eigenschaft.Geloescht ? z.Eigenschaft : null;
			}
		}

		public int Bankleitzahl
		{
			get
			{
				if (vbGemeinde != null)
					return vbGemeinde.Bankleitzahl;
				DrariRia.Bankverbindung bv = PgBankverbindung;
				int blz;
				return bv != null && int.TryParse(bv.BankBLZ, out blz) ? blz : 0;
			}
		}

		public string Kontonummer
		{
			get
			{
				if (vbGemeinde != null)
					return vbGemeinde.Kontonummer;
				DrariRia.Bankverbindung bv = PgBankverbindung;
				return bv != null ? bv.Kontonummer : string.Empty;
			}
		}

		public string Bankname
		{
			get
			{
				if (vbGemeinde != null)
					return vbGemeinde.Bankname;
				DrariRia.Bankverbindung bv = PgBankverbindung;
				return bv != null ? bv.BankName : string.Empty;
			}
		}
	}
}
