/*
 * Wraps data from one of two sources behind one set of read-only members: a Finanzamt assignment,
 * a business year and a shareholder. The source is either a Vallalia.Stamm object or a
 * Steuerpflicht, Wirtschaftsjahr or DrariRia.Gesellschafter. Each class has one constructor per
 * source, and each constructor rejects null and fills only its own field. Every getter therefore
 * asks which field is set, taking the Stamm side first, and converts the value as needed. The
 * shareholder class also builds its address and postal-address helpers once in the constructor,
 * and its name and address properties read from those helpers.
 */
using System;
using System.Windows.Forms;

using Vallalia.Steuern;
using DrariRia;
using Vallalia.Stamm;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// Zusammenfassende Beschreibung für BausteinPersonFinanzamt.
	/// </summary>
	public sealed class BausteinPersonFinanzamt
	{
		#region Felder
		/// <summary>
		/// Only one of these two fields is set for an instance, by whichever constructor was
		/// called; the other stays null.
		/// </summary>
		private readonly MandantenFinanzamt vbMandFinanzamt = null;
		private readonly Steuerpflicht pgSteuerpflicht = null;
		#endregion

		#region Konstruktor(en)

		internal BausteinPersonFinanzamt(MandantenFinanzamt vbMandFinanzamt)
		{
			// Rejecting null here means at least one source field is set for the whole lifetime of
			// the instance.
			if(vbMandFinanzamt == null)
				throw new ArgumentNullException("vbMandFinanzamt");
			
			this.vbMandFinanzamt = vbMandFinanzamt;
		}

		internal BausteinPersonFinanzamt(Steuerpflicht pgSteuerpflicht)
		{
			if(pgSteuerpflicht == null)
				throw new ArgumentNullException("pgSteuerpflicht");
				
			this.pgSteuerpflicht = pgSteuerpflicht;
		}

		#endregion

		#region Eigenschaften

		public int FinanzamtsNummer
		{
			get
			{
				// The Stamm number is cast to int; the Steuerpflicht path yields 0 when no FA is
				// attached.
				if(vbMandFinanzamt != null)
					return (int)vbMandFinanzamt.FinanzamtsNummer;
				else if(pgSteuerpflicht != null && pgSteuerpflicht.FA != null)
					return pgSteuerpflicht.FA.Nummer;
				else
					return 0;
			}
		}

		/// <summary>
		/// FA-Steuerart
		/// </summary>
		internal Vallalia.Stamm.MandantFinanzamtSteuerArt SteuerArt
		{
			get
			{
				// A Stamm source already holds the target enum, so only the Steuerpflicht tax type
				// needs translating below.
				if(vbMandFinanzamt != null)
					return vbMandFinanzamt.SteuerArt;
				else
				{
					if(pgSteuerpflicht != null)
					{
						// The tax type is translated case by case, so ESt2 becomes Lohnsteuer,
						// Ertragsteuer becomes EStV and GewStMg becomes GewStMessbetrag.
						switch(pgSteuerpflicht.Steuerart)
						{
							case Steuerarten.Einkommensteuer:
								return Vallalia.Stamm.MandantFinanzamtSteuerArt.Einkommensteuer;
							case Steuerarten.Koerperschaftsteuer:
								return Vallalia.Stamm.MandantFinanzamtSteuerArt.Koerperschaftsteuer;
							case Steuerarten.Gewerbesteuer:
								return Vallalia.Stamm.MandantFinanzamtSteuerArt.Gewerbesteuer;
							case Steuerarten.GewStMg:
								return Vallalia.Stamm.MandantFinanzamtSteuerArt.GewStMessbetrag;
							case Steuerarten.Umsatzsteuer:
								return Vallalia.Stamm.MandantFinanzamtSteuerArt.Umsatzsteuer;
							case Steuerarten.ESt2:
								return Vallalia.Stamm.MandantFinanzamtSteuerArt.Lohnsteuer;
							case Steuerarten.Ertragsteuer:
								return Vallalia.Stamm.MandantFinanzamtSteuerArt.EStV;
						}
					}
					
					// Any tax type not handled above, or a missing source, yields the enum value 0
					// instead of throwing.
					return (Vallalia.Stamm.MandantFinanzamtSteuerArt)0;
				}
			}
		}

		/// <summary>
		/// FA-Steuernummer
		/// </summary>
		public string Steuernummer
		{
			get
			{
				// The Steuerpflicht path returns StNr as stored; the empty string is only the
				// result when neither source is set.
				if(vbMandFinanzamt != null)
					return vbMandFinanzamt.Steuernummer;
				else if(pgSteuerpflicht != null)
					return pgSteuerpflicht.StNr;
				else
					return string.Empty;
			}
		}

		#endregion
	}

	/// <summary>
	/// Zusammenfassende Beschreibung für BausteinZeitraum.
	/// </summary>
	public sealed class BausteinZeitraum
	{
		#region Felder
		/// <summary>
		/// Only one of these two fields is set, chosen by the constructor; the getters check
		/// vbZeitraum first.
		/// </summary>
		private readonly Vallalia.Stamm.Zeitraum vbZeitraum = null;
		private readonly Wirtschaftsjahr pgZeitraum = null;
		#endregion

		#region Konstruktor(en)

		internal BausteinZeitraum(Vallalia.Stamm.Zeitraum vbZeitraum)
		{
			if(vbZeitraum == null)
				throw new ArgumentNullException("vbZeitraum");
			
			this.vbZeitraum = vbZeitraum;
		}
		
		internal BausteinZeitraum(Wirtschaftsjahr pgZeitraum)
		{
			if(pgZeitraum == null)
				throw new ArgumentNullException("pgZeitraum");
			
			this.pgZeitraum = pgZeitraum; 
		}

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Beginn des Wirtschaftsjahr
		/// </summary>
		public DateTime Beginn
		{
			get
			{
				// DateTime.MinValue is the value returned when no source is present.
				if(vbZeitraum != null)
					return vbZeitraum.Beginn;
				else if(pgZeitraum != null)
					return pgZeitraum.Beginndatum;
				else
					return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Ende des Wirtschaftjahr
		/// </summary>
		public DateTime Ende
		{
			get
			{
				if(vbZeitraum != null)
					return vbZeitraum.Ende;
				else if(pgZeitraum != null)
					return pgZeitraum.Endedatum;
				else
					return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Wirtschaftsjahr nach BiLMoG?
		/// </summary>
		internal bool BilMoG
		{
			get
			{
				// For a Wirtschaftsjahr the flag is derived from AbschlussBilanz having exactly
				// two entries: length 2 gives true, while length 1 or 3 gives false.
				if(vbZeitraum != null)
					return vbZeitraum.BilMoG;
				else if(pgZeitraum != null)
					return pgZeitraum.AbschlussBilanz.Length == 2;
				else
					return false;
			}
		}

		/// <summary>
		/// VBL-Zeitraum
		/// </summary>
		public Vallalia.Stamm.Zeitraum VbZeitraum
		{
			// This is null when the instance was built from a Wirtschaftsjahr, so callers can use
			// it to tell which source is behind the object.
			get { return vbZeitraum; }
		}

		/// <summary>
		/// PG-Zeitraum
		/// </summary>
		public Wirtschaftsjahr PgZeitraum
		{
			get { return pgZeitraum; }
		}

		#endregion
	}

	/// <summary>
	/// Zusammenfassende Beschreibung für BausteinGesellschafter.
	/// </summary>
	public sealed class BausteinGesellschafter
	{
		#region Felder
		private readonly Vallalia.Stamm.Gesellschafter vbGesell = null;
		private readonly DrariRia.Gesellschafter pgGesell = null;
		/// <summary>
		/// Both helpers are assigned on every constructor path, so they are never null after
		/// construction and the name and address properties can dereference them directly.
		/// </summary>
		private readonly BausteinAdresse baAdresse;
		private readonly BausteinAnschrift baAnschrift;
		#endregion

		#region Konstruktor(en)

		internal BausteinGesellschafter(Vallalia.Stamm.Gesellschafter vbGesell)
		{
			if(vbGesell == null)
				throw new ArgumentNullException("vbGesell");
			
			this.vbGesell = vbGesell;
			// With no Adresse, empty helpers are created so that Vorname, Strasse and the like
			// still have an object to read from.
			if(vbGesell.Adresse != null)
			{
				this.baAdresse = new BausteinAdresse(vbGesell.Adresse);
				this.baAnschrift = new BausteinAnschrift(vbGesell.Adresse, null);
			}
			else
			{
				this.baAdresse = new BausteinAdresse();
				this.baAnschrift = new BausteinAnschrift();
			}
		}

		internal BausteinGesellschafter(DrariRia.Gesellschafter pgGesell)
		{
			if(pgGesell == null)
				throw new ArgumentNullException("pgGesell");
			
			// Empty helpers are set first so that a missing Person, or a person without a matching
			// address, still leaves usable objects.
			this.baAdresse = new BausteinAdresse();
			this.baAnschrift = new BausteinAnschrift();
			
			this.pgGesell = pgGesell;
			if(pgGesell.Person != null)
			{
				this.baAdresse = new BausteinAdresse(pgGesell.Person);
		
				// The person is either natural or juristic: a natural person's residential address
				// and a juristic person's company address are used, each with that address's Land.
				// If neither applies, baAnschrift stays empty even though baAdresse was filled
				// from the Person.
				NatuerlichePerson nat = pgGesell.Person as NatuerlichePerson;
				JuristischePerson jur = pgGesell.Person as JuristischePerson;
				if(nat != null && nat.AnschriftWohnort.Eigenschaft != null)
					this.baAnschrift = new BausteinAnschrift(nat.AnschriftWohnort.Eigenschaft, nat.AnschriftWohnort.Eigenschaft.Land);
				else if(jur != null && jur.AnschriftUntern.Eigenschaft != null)
					this.baAnschrift = new BausteinAnschrift(jur.AnschriftUntern.Eigenschaft, jur.AnschriftUntern.Eigenschaft.Land);
			}
		}

		#endregion

		#region zusätzliche Eigenschaften

		public int Nummer
		{
			get
			{
				if(vbGesell != null)
					return vbGesell.Nummer;
				else if(pgGesell != null)
					return pgGesell.Nummer;
				else
					return 0;
			}
		}

		public DateTime AbDatum
		{
			get
			{
				// For the DrariRia source the start date maps to Eintrittsdatum and the end date
				// (below) to Austrittsdatum.
				if(vbGesell != null)
					return vbGesell.AbDatum;
				else if(pgGesell != null)
					return pgGesell.Eintrittsdatum;
				else
					return DateTime.MinValue;
			}
		}

		public DateTime BisDatum
		{
			get
			{
				if(vbGesell != null)
					return vbGesell.BisDatum;
				else if(pgGesell != null)
					return pgGesell.Austrittsdatum;
				else
					return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Habenzinssatz Darlehen
		/// </summary>
		internal decimal ZinssatzDarlehen
		{
			get
			{
				// Only the Stamm source has this rate; a DrariRia shareholder always yields zero.
				if(vbGesell != null)
					return vbGesell.ZinssatzDarlehen;
				else
					return decimal.Zero;
			}
		}

		/// <summary>
		/// Sollzinssatz Tantiemen
		/// </summary>
		internal decimal ZinssatzTantiemen
		{
			get
			{
				if(vbGesell != null)
					return vbGesell.ZinssatzTantiemen;
				else
					return decimal.Zero;
			}
		}

		/// <summary>
		/// Steuernummer Gesellschafter
		/// </summary>
		/// <param name="stichtag">Stichtag für die Anzeige</param>
		internal string GetSteuernummer(DateTime stichtag)
		{
			// The Stamm tax number does not depend on the date, so stichtag is used only by the
			// DrariRia path.
			if(vbGesell != null)
				return vbGesell.Steuernummer;
			else if(pgGesell != null)
				return pgGesell.GetSteuerNr(stichtag);
			else
				return string.Empty;
		}

		/// <summary>
		/// Steuerpflicht zu einem Stichtag
		/// </summary>
		/// <param name="stichtag">Stichtag für die Anzeige</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void GetSteuerpflicht(DateTime stichtag, out int finanzamt, out string steuernummer)
		{
			// Both out values are assigned on every path. Unlike GetSteuernummer, a missing source
			// or Steuerpflicht gives a null tax number, not an empty string, together with
			// Finanzamt 0.
			if(vbGesell != null)
			{
				finanzamt = vbGesell.Finanzamt;
				steuernummer = vbGesell.Steuernummer;
			}
			else if(pgGesell != null)
			{
				// The DrariRia shareholder resolves the tax liability valid on stichtag; the
				// result may be null.
				Steuerpflicht pflicht = pgGesell.GetSteuerpflicht(stichtag);
				if(pflicht != null)
				{
					finanzamt = pflicht.FA != null ? pflicht.FA.Nummer : 0;
					steuernummer = pflicht.StNr;
				}
				else
				{
					finanzamt = 0;
					steuernummer = null;
				}
			}
			else
			{
				finanzamt = 0;
				steuernummer = null;
			}
		}

		/// <summary>
		/// Kapitalbeteiligung Gesellschafter zu einem Stichtag
		/// </summary>
		/// <param name="stichtag">Stichtag für die Anzeige</param>
		internal void GetKapital(DateTime stichtag, out decimal kapitalAnteil, out decimal kapitalAnteilProz)
		{
			// The Stamm amounts are returned unchanged and stichtag is ignored on that path.
			if(vbGesell != null)
			{
				kapitalAnteil = vbGesell.Stammkapital;
				kapitalAnteilProz = vbGesell.StammkapitalProzent;
			}
			else if(pgGesell != null)
			{
				var gesKapital = pgGesell.GetStammkapital(stichtag);
				if(gesKapital != null && gesKapital.Eigenschaft != null)
				{
					kapitalAnteil = gesKapital.Eigenschaft.KapitalAnteil;
					// The DrariRia percentage is multiplied by 100, so a stored 0.25 is returned
					// as 25.
					kapitalAnteilProz = gesKapital.Eigenschaft.KapitalAnteilProzent * 100;
				}
				else
				{
					// A missing capital record or missing Eigenschaft gives zero for both amount
					// and percentage.
					kapitalAnteil = 0;
					kapitalAnteilProz = 0;
				}
			}
			else
			{
				kapitalAnteil = 0;
				kapitalAnteilProz = 0;
			}
		}

		#region PG-Eigenschaften

		/// <summary>
		/// PG-Steuerident-Nr
		/// </summary>
		internal string SteuerId
		{
			get
			{
				// Only the DrariRia source carries this ID; a Stamm shareholder yields the empty
				// string.
				if(pgGesell != null)
					return pgGesell.SteuerIDNr;
				else
					return string.Empty;
			}
		}

		#endregion

		#region VBL-Eigenschaften

		/// <summary>
		/// Zeichnernummer
		/// </summary>
		internal string Zeichnernummer
		{
			get
			{
				// The DrariRia value comes from FSTZeichennummer.
				if(vbGesell != null)
					return vbGesell.Zeichnernummer;
				else if(pgGesell != null)
					return pgGesell.FSTZeichennummer;
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Gesellschafter-Finanzamt
		/// </summary>
		internal int Finanzamt
		{
			get
			{
				// Only the Stamm source is read here; for a DrariRia shareholder the office number
				// is available through GetSteuerpflicht.
				if(vbGesell != null)
					return vbGesell.Finanzamt;
				else
					return 0;
			}
		}

		/// <summary>
		/// Rechtsform
		/// </summary>
		internal GesellschafterRechtsform Rechtsform
		{
			get
			{
				// A Stamm shareholder has no legal form here and reports Undefiniert.
				if(pgGesell != null)
					return pgGesell.Rechtsform;
				else
					return GesellschafterRechtsform.Undefiniert;
			}
		}

		#endregion

		#region öffentliche Eigenschaften

		/// <summary>
		/// Adresse des Gesellschafters
		/// </summary>
		internal BausteinAdresse BaAdresse
		{
			get { return baAdresse; }
		}

		/// <summary>
		/// Anschrift des Gesellschafters
		/// </summary>
		internal BausteinAnschrift BaAnschrift
		{
			get { return baAnschrift; }
		}

		/// <summary>
		/// Vorname des Gesellschafters
		/// </summary>
		public string Vorname
		{
			// BaAdresse is never null after construction, so this delegation cannot fail on a
			// missing helper.
			get { return BaAdresse.PersonVorname; }
		}

		/// <summary>
		/// Nachname des Gesellschafters
		/// </summary>
		public string Name
		{
			get { return BaAdresse.PersonName; }
		}

		/// <summary>
		/// Strasse des Gesellschafters
		/// </summary>
		public string Strasse
		{
			// These address properties read from baAnschrift, which is an empty helper when no
			// usable address was found.
			get { return baAnschrift.StrasseNr; }
		}

		/// <summary>
		/// Postleitzahl des Gesellschafters
		/// </summary>
		public string PLZ
		{
			get { return baAnschrift.Postleitzahl; }
		}

		/// <summary>
		/// Ort des Gesellschafters
		/// </summary>
		public string Ort
		{
			get { return baAnschrift.Ort; }
		}

		/// <summary>
		/// Vbl-Gesellschafter des Gesellschafters
		/// </summary>
		internal Vallalia.Stamm.Gesellschafter VbGesell
		{
			// Exactly one of VbGesell and PgGesell is non-null, matching the constructor used.
			get { return vbGesell; }
		}

		/// <summary>
		/// PgGesell-Gesellschafter des Gesellschafters
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public DrariRia.Gesellschafter PgGesell
		{
			get { return pgGesell; }
		}

		#endregion

		#endregion
	}
}
