/*
 * Wraps one managing director record from either a Vallalia.Stamm or a DrariRia source, so that
 * text output reads dates, signing rights, name and address the same way for both. Each
 * constructor fills one source field and always builds an address wrapper and a postal-address
 * wrapper, using empty ones when the source has no address. The properties check the Stamm record
 * first and fall back to neutral defaults, and the name and address texts are passed through from
 * the two wrappers.
 */
using System;

namespace Vallalia.Beratung.Objects
{
	#region BausteinGeschaeftsfuehrer

	public sealed class BausteinGeschaeftsfuehrer
	{
		/// <summary>
		/// Only one of vbGesch and pgGesch is non-null, depending on which constructor ran.
		/// </summary>
		private readonly Vallalia.Stamm.Geschaeftsfuehrer vbGesch;
		private readonly DrariRia.Geschaeftsfuehrer pgGesch;
		private readonly BausteinAdresse baAdresse;
		private readonly BausteinAnschrift baAnschrift;

		internal BausteinGeschaeftsfuehrer(Vallalia.Stamm.Geschaeftsfuehrer vbGesch)
		{
			if (vbGesch == null)
				throw new ArgumentNullException("vbGesch");

			this.vbGesch = vbGesch;
			if (vbGesch.Adresse != null)
			{
				baAdresse   = new BausteinAdresse(vbGesch.Adresse);
				// Unlike the DrariRia path, no Land value is passed here; null goes in as the
				// second argument.
				baAnschrift = new BausteinAnschrift(vbGesch.Adresse, null);
			}
			else
			{
				baAdresse   = new BausteinAdresse();
				baAnschrift = new BausteinAnschrift();
			}
		}

		internal BausteinGeschaeftsfuehrer(DrariRia.Geschaeftsfuehrer pgGesch)
		{
			if (pgGesch == null)
				throw new ArgumentNullException("pgGesch");

			this.pgGesch = pgGesch;
			if (pgGesch.Person != null)
			{
				baAdresse = new BausteinAdresse(pgGesch.Person);

				// A NatuerlichePerson uses its AnschriftWohnort and a JuristischePerson its
				// AnschriftUntern. Any other person type, or a missing address, gets an empty
				// BausteinAnschrift, so baAnschrift is never null after construction.
				if (pgGesch.Person is DrariRia.NatuerlichePerson && ((DrariRia.NatuerlichePerson)pgGesch.Person).AnschriftWohnort.Eigenschaft != null)
					baAnschrift = new BausteinAnschrift((DrariRia.Anschrift)((DrariRia.NatuerlichePerson)pgGesch.Person).AnschriftWohnort.Eigenschaft, ((DrariRia.Anschrift)((DrariRia.NatuerlichePerson)pgGesch.Person).AnschriftWohnort.Eigenschaft).Land);
				else if (pgGesch.Person is DrariRia.JuristischePerson && ((DrariRia.JuristischePerson)pgGesch.Person).AnschriftUntern.Eigenschaft != null)
					baAnschrift = new BausteinAnschrift(((DrariRia.JuristischePerson)pgGesch.Person).AnschriftUntern.Eigenschaft, ((DrariRia.JuristischePerson)pgGesch.Person).AnschriftUntern.Eigenschaft.Land);
				else
					baAnschrift = new BausteinAnschrift();
			}
			else
			{
				baAdresse   = new BausteinAdresse();
				baAnschrift = new BausteinAnschrift();
			}
		}

		#region Eigenschaften

		/// <summary>
		/// Nummer only exists in the Stamm record, so a DrariRia-backed instance always gives 0.
		/// </summary>
		public int Nummer
		{
			get
			{
				if (vbGesch != null)
					return vbGesch.Nummer;

				return 0;
			}
		}

		public DateTime AbDatum
		{
			get
			{
				if (vbGesch != null)
					return vbGesch.AbDatum;
				else if (pgGesch != null)
					return pgGesch.Eintrittsdatum;

				return DateTime.MinValue;
			}
		}

		public DateTime BisDatum
		{
			get
			{
				if (vbGesch != null)
					return vbGesch.BisDatum;
				else if (pgGesch != null)
					return pgGesch.Austrittsdatum;

				return DateTime.MinValue;
			}
		}

		public bool Zeichnungsberechtigt
		{
			get
			{
				if (vbGesch != null)
					return vbGesch.Zeichnungsberechtigt;
				else if (pgGesch != null)
					return pgGesch.Zeichnungsberechtigt;

				return false;
			}
		}

		/// <summary>
		/// The amount limit is only read from the Stamm record; a DrariRia-backed instance gives
		/// decimal.Zero even when Zeichnungsberechtigt is true.
		/// </summary>
		public decimal ZbBisBetrag
		{
			get
			{
				if (vbGesch != null)
					return vbGesch.ZbBisBetrag;

				return decimal.Zero;
			}
		}

		public BausteinAdresse BaAdresse
		{
			get { return baAdresse; }
		}

		public BausteinAnschrift BaAnschrift
		{
			get { return baAnschrift; }
		}

		#endregion

		#region Textbausteine

		/// <summary>
		/// baAdresse and baAnschrift are always set by the constructors, so these text properties
		/// need no null checks; without an address they return whatever the empty wrappers return.
		/// </summary>
		public string Vorname
		{
			get { return BaAdresse.PersonVorname; }
		}

		public string Name
		{
			get { return BaAdresse.PersonName; }
		}

		public string Strasse
		{
			get { return baAnschrift.StrasseNr; }
		}

		public string PLZ
		{
			get { return baAnschrift.Postleitzahl; }
		}

		public string Ort
		{
			get { return baAnschrift.Ort; }
		}

		#endregion

	}

	#endregion

}
