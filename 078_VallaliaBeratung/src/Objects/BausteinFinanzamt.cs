using System;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// A tax office for letter templates; exactly one of vbFinanzamt and pgFinanzamt is set
	/// (written from its callers).
	/// </summary>
	public sealed class BausteinFinanzamt
	{
		private readonly Vallalia.Stamm.Finanzamt vbFinanzamt;
		private readonly DrariRia.Finanzamt pgFinanzamt;

		internal BausteinFinanzamt(Vallalia.Stamm.Finanzamt vbFinanzamt)
		{
			if (vbFinanzamt == null)
				throw new ArgumentNullException("vbFinanzamt");
			this.vbFinanzamt = vbFinanzamt;
		}

		internal BausteinFinanzamt(DrariRia.Finanzamt pgFinanzamt)
		{
			if (pgFinanzamt == null)
				throw new ArgumentNullException("pgFinanzamt");
			this.pgFinanzamt = pgFinanzamt;
		}

		public bool IsVb
		{
			get { return vbFinanzamt != null; }
		}

		public int Nummer
		{
			get
			{
				if (vbFinanzamt != null)
					return (int)vbFinanzamt.Nummer;
				else if (pgFinanzamt != null)
					return pgFinanzamt.Nummer;
				return 0;
			}
		}

		public string Name
		{
			get
			{
				if (vbFinanzamt != null)
					return vbFinanzamt.Name;
				else if (pgFinanzamt != null)
					return pgFinanzamt.Name;
				return string.Empty;
			}
		}

		/// <summary>
		/// Address code of a VB tax office (empty for PG).
		/// </summary>
		public string VbAdresscode
		{
			get { return vbFinanzamt != null ? vbFinanzamt.Adresscode : string.Empty; }
		}

		/// <summary>
		/// Street address of a PG tax office (null for VB).
		/// </summary>
		public DrariRia.StrassenAnschrift PgAnschrift
		{
			get { return pgFinanzamt != null ? pgFinanzamt.StrAnschrift : null; }
		}

		/// <summary>
		/// The PG bank connection valid today; deleted ones are skipped.
		/// </summary>
		private DrariRia.Bankverbindung PgBankverbindung
		{
			get
			{
				if (pgFinanzamt == null || pgFinanzamt.Bankverbindungen == null)
					return null;
				StichtagZuordnung<DrariRia.Bankverbindung> z = pgFinanzamt.Bankverbindungen.GetItemByStichtag(DateTime.Today);
				return z != null && z.Eigenschaft != null && !z.Eigenschaft.Geloescht ? z.Eigenschaft : null;
			}
		}

		public int Bankleitzahl
		{
			get
			{
				if (vbFinanzamt != null)
					return vbFinanzamt.Bankleitzahl;
				DrariRia.Bankverbindung bv = PgBankverbindung;
				int blz;
				return bv != null && int.TryParse(bv.BankBLZ, out blz) ? blz : 0;
			}
		}

		public string Bankbezeichnung
		{
			get
			{
				if (vbFinanzamt != null)
					return vbFinanzamt.Bankbezeichnung;
				DrariRia.Bankverbindung bv = PgBankverbindung;
				return bv != null ? bv.BankName : string.Empty;
			}
		}

		public long BankKontonummer
		{
			get
			{
				if (vbFinanzamt != null)
					return vbFinanzamt.BankKontonummer;
				DrariRia.Bankverbindung bv = PgBankverbindung;
				long nr;
				return bv != null && long.TryParse(bv.Kontonummer, out nr) ? nr : 0;
			}
		}

		public string BankBic
		{
			get
			{
				if (vbFinanzamt != null)
					return vbFinanzamt.BankBic;
				DrariRia.Bankverbindung bv = PgBankverbindung;
				return bv != null ? bv.BankBIC : string.Empty;
			}
		}

		public string BankIban
		{
			get
			{
				if (vbFinanzamt != null)
					return vbFinanzamt.BankIban;
				DrariRia.Bankverbindung bv = PgBankverbindung;
				return bv != null ? bv.IBAN : string.Empty;
			}
		}
	}
}
