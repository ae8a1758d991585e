using System;
using System.ComponentModel;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// Die Anschrift (Straße, PLZ, Ort, Land) einer Baustein-Adresse für die Platzhalter, entweder aus einer
	/// Vb-Adresse (mit ihrem Land) oder aus einer Pg-Anschrift (mit ihrem Land); ohne beides leer.
	/// </summary>
	public sealed class BausteinAnschrift
	{
		private readonly Vallalia.Stamm.Adresse vbAdresse;
		private readonly Vallalia.Stamm.Land vbLand;
		private readonly DrariRia.Anschrift pgAnschrift;
		private readonly DrariRia.Land pgLand;

		/// <summary>Eine leere Anschrift.</summary>
		public BausteinAnschrift()
		{
		}

		/// <summary>Die Anschrift einer Vb-Adresse; <paramref name="land"/> darf fehlen.</summary>
		public BausteinAnschrift(Vallalia.Stamm.Adresse adresse, Vallalia.Stamm.Land land)
		{
			vbAdresse = adresse;
			vbLand = land;
		}

		/// <summary>Eine Pg-Anschrift; <paramref name="land"/> darf fehlen.</summary>
		public BausteinAnschrift(DrariRia.Anschrift anschrift, DrariRia.Land land)
		{
			pgAnschrift = anschrift;
			pgLand = land;
		}

		/// <summary>Die Vb-Adresse oder null.</summary>
		public Vallalia.Stamm.Adresse VbAdresse
		{
			get { return vbAdresse; }
		}

		/// <summary>Straße und Hausnummer.</summary>
		public string StrasseNr
		{
			get
			{
				if (vbAdresse != null)
					return vbAdresse.StrasseNr;
				DrariRia.StrassenAnschrift strasse = pgAnschrift as DrariRia.StrassenAnschrift;
				if (strasse == null)
					return string.Empty;
				return (strasse.Strasse + " " + strasse.Hausnummer + strasse.HausnummerZusatz).Trim();
			}
		}

		public string Postleitzahl
		{
			get
			{
				if (vbAdresse != null)
					return vbAdresse.Postleitzahl;
				return pgAnschrift != null ? pgAnschrift.PLZ : string.Empty;
			}
		}

		/// <summary>Die Postleitzahl des Postfachs (nur Vb-Adressen kennen sie).</summary>
		public string VbPostleitzahlPostfach
		{
			get { return vbAdresse != null ? vbAdresse.PostleitzahlPostfach : string.Empty; }
		}

		public string Ort
		{
			get
			{
				if (vbAdresse != null)
					return vbAdresse.Ort;
				return pgAnschrift != null ? pgAnschrift.Ort : string.Empty;
			}
		}

		/// <summary>Das Bundesland als Text.</summary>
		public string Bundesland
		{
			get
			{
				if (vbAdresse != null)
					return TypeDescriptor.GetConverter(vbAdresse.Bundesland).ConvertToString(vbAdresse.Bundesland);
				return pgAnschrift != null ? pgAnschrift.Bundesland : string.Empty;
			}
		}

		/// <summary>Die Bezeichnung des Landes; bei einer Vb-Adresse ohne Land ihr Landtext.</summary>
		public string LandBezeichnung
		{
			get
			{
				if (vbAdresse != null)
					return vbLand != null ? vbLand.Bezeichnung : vbAdresse.Land;
				return pgLand != null ? pgLand.Name : string.Empty;
			}
		}

		/// <summary>Das Länderkennzeichen (Vb: Kennung des Landes, Pg: ISO-Code mit zwei Buchstaben).</summary>
		public string LandIso
		{
			get
			{
				if (vbAdresse != null)
					return vbLand != null ? vbLand.Kennung : vbAdresse.LandKennung;
				return pgLand != null ? pgLand.ISOCode2 : string.Empty;
			}
		}

		/// <summary>Das Wort für "Postfach" in der Sprache des Landes der Vb-Adresse.</summary>
		public string LandPostfachBezeichnung
		{
			get { return vbLand != null ? vbLand.PostfachBezeichnung : string.Empty; }
		}
	}
}
