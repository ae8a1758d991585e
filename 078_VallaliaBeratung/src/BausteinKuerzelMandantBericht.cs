/*
 * Produces the text for mandate report shortcuts in a Baustein. GetAllowedArguments declares which
 * single argument a shortcut type accepts. GetKuerzelValue first copies the mandate's report data
 * into a private BausteinBerichtsdaten, taking it either from VbMandant report data or from the
 * PgMandant's legal form and period. It then picks one field by Typ and formats it. Every path
 * returns a list with exactly one string: the value, an empty string, or an error text.
 */
using System;
using System.Collections.Generic;
using Vallalia.Framework;
using Vallalia.Stamm;
using DrariRia;

using MandantBase = Vallalia.Stamm.MandantBase;
using Vallalia.Beratung.Objects;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung
{
	/// <summary>
	/// Kürzel für alle Bausteine, die Mandanteninformationen herausgeben (z.B. Anschrift)
	/// </summary>
	[Serializable]
	internal class BausteinKuerzelMandantBericht : BausteinKuerzelBase
	{
		internal BausteinKuerzelMandantBericht(BausteinKuerzelTyp typ) : base(typ)
		{
		}

		public override BausteinGruppen Gruppe
		{
			get { return BausteinGruppen.MandantBericht; }
		}

		/// <summary>
		/// Only three types take an argument, and each accepts one list with one name. Every other
		/// type gets an empty list, meaning no arguments.
		/// </summary>
		public override List<List<ArgumentenNamen>> GetAllowedArguments()
		{
			var ret = new List<List<ArgumentenNamen>>();
			if (this.Typ == BausteinKuerzelTyp.MdBerZusatzdaten)
				ret.Add(new List<ArgumentenNamen>(new []{ArgumentenNamen.Nummer}));
			else if (this.Typ == BausteinKuerzelTyp.MdBerRegistereintrag)
				ret.Add(new List<ArgumentenNamen>(new[] { ArgumentenNamen.Zahl1 }));
			else if (this.Typ == BausteinKuerzelTyp.MdBerRechtsform)
				ret.Add(new List<ArgumentenNamen>(new[] { ArgumentenNamen.Zahl2 }));
			return ret;
		}

		public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
		{
			var ret = new List<string>();

			// Addresses that are not a mandate yield one empty string, so the caller still gets a
			// one-element list.
			if (!baustein.BausteinAdresse.IsMandant)
			{
				ret.Add(string.Empty);
				return ret;
			}

			BausteinBerichtsdaten bausteinBerichtsdaten = null;

			if(baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
			{
				// Report data is looked up by the VbMandant number; if none is found,
				// bausteinBerichtsdaten stays null and the result is an empty string.
				var bd = baustein.GetBerichtsdaten(((MandantBase)baustein.BausteinAdresse.VbMandant).Nummer);
				if (bd != null)
				{
					// The fields are copied one by one into the derived class. Registerart,
					// Registergericht, DatumEintragung, RechtsformFruehere and GuVFormat are not
					// set on this path and keep their defaults.
					bausteinBerichtsdaten = new BausteinBerichtsdaten(bd.MandantNr, bd.Zusatzdaten);
					bausteinBerichtsdaten.Gesellschaftervertrag = bd.Gesellschaftervertrag;
					bausteinBerichtsdaten.Rechtsform = bd.Rechtsform;
					bausteinBerichtsdaten.Handelsregisternummer = bd.Handelsregisternummer;
					bausteinBerichtsdaten.AnzahlAngestellte = bd.AnzahlAngestellte;
					bausteinBerichtsdaten.AnzahlArbeiter = bd.AnzahlArbeiter;
					bausteinBerichtsdaten.AnzahlAuszubildende = bd.AnzahlAuszubildende;
					bausteinBerichtsdaten.AnzahlBeschaeftigte = bd.AnzahlBeschaeftigte;
					bausteinBerichtsdaten.Delkredere = bd.Delkredere;
					bausteinBerichtsdaten.Betriebsflaeche = bd.Betriebsflaeche;
					bausteinBerichtsdaten.Gewaehrleistung1 = bd.Gewaehrleistung1;
					bausteinBerichtsdaten.Gewaehrleistung2 = bd.Gewaehrleistung2;
					bausteinBerichtsdaten.UnternehmensGegenstand = bd.UnternehmensGegenstand;
					bausteinBerichtsdaten.Geschaeftsjahr = bd.Geschaeftsjahr;
				}
			}
			else if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
			{
				// The legal forms must be loaded before FindRechtsform below searches them for the
				// balance sheet date.
				if(!baustein.BausteinAdresse.PgMandant.MandantRechtsformLoaded)
					baustein.GetManagerPool().GetManager<MandantManager>().LoadRechtsform(baustein.BausteinAdresse.PgMandant);
				var zr = baustein.GetZeitraeume(baustein.BausteinAdresse).GetZeitraumByDate(baustein.StichTagBilanz);
				var mr = baustein.BausteinAdresse.PgMandant.FindRechtsform(baustein.StichTagBilanz);

				// An empty Zusatzdaten array is passed, so this path carries no additional data
				// for MdBerZusatzdaten.
				bausteinBerichtsdaten = new BausteinBerichtsdaten((uint)baustein.BausteinAdresse.PgMandantVbNummer, new BerichtZusatzdaten[0]);
				// Without a legal form valid at StichTagBilanz, all register fields fall back to
				// empty, Unbekannt or MinValue, which later print as empty.
				bausteinBerichtsdaten.Rechtsform = mr != null ? mr.Rechtsform.Bezeichnung : string.Empty;
				bausteinBerichtsdaten.Handelsregisternummer = mr != null ? mr.Registernummer : string.Empty;
				if (zr != null && zr.PgZeitraum != null)
				{
					bausteinBerichtsdaten.AnzahlAngestellte = zr.PgZeitraum.AnzahlAngestellte;
					bausteinBerichtsdaten.AnzahlArbeiter = zr.PgZeitraum.AnzahlArbeiter;
					bausteinBerichtsdaten.AnzahlAuszubildende = zr.PgZeitraum.AnzahlAzubis;
					// Employees are the sum of the three period counts, e.g. 10 employees + 5
					// workers + 2 trainees = 17.
					bausteinBerichtsdaten.AnzahlBeschaeftigte = zr.PgZeitraum.AnzahlAngestellte + zr.PgZeitraum.AnzahlArbeiter + zr.PgZeitraum.AnzahlAzubis;
				}
				bausteinBerichtsdaten.UnternehmensGegenstand = baustein.BausteinAdresse.PgMandant.GegenstandDesUnternehmens;
				bausteinBerichtsdaten.Registerart = mr != null ? mr.Registerart : Registerart.Unbekannt;
				bausteinBerichtsdaten.Registergericht = mr != null ? mr.Registergericht : string.Empty;
				bausteinBerichtsdaten.DatumEintragung = mr != null ? mr.DatumDerEintragung : DateTime.MinValue;

				//Liste verläuft absteigend, aktuellste über der Rechtsform an erster Stelle, daher GueltigAb-1 Tag
				var mrFrueher = mr != null && mr.GueltigAb > DateTime.MinValue ? baustein.BausteinAdresse.PgMandant.FindRechtsform(mr.GueltigAb.AddDays(-1.0)) : null;
				// The earlier legal form is searched one day before the current form's GueltigAb.
				// The MinValue guard above keeps AddDays(-1) from going out of DateTime's range.
				bausteinBerichtsdaten.RechtsformFruehere = mrFrueher != null ? mrFrueher.Rechtsform.Bezeichnung : string.Empty;
				// The change date is the current form's GueltigAb, but only when an earlier form
				// was actually found.
				bausteinBerichtsdaten.RechtsformAenderungsdatum = mrFrueher != null ? mr.GueltigAb : DateTime.MinValue;
				bausteinBerichtsdaten.GuVFormat = zr != null && zr.PgZeitraum != null ? zr.PgZeitraum.GewinnVerlustRechnung : RechtsformGewinnVerlustRechnung.Undefiniert;
			}

			// A mandate address that is neither VbMandant nor PgMandant, or VbMandant without
			// report data, leaves this null and yields an empty string.
			if(bausteinBerichtsdaten != null)
			{
				if(this.Typ == BausteinKuerzelTyp.MdBerGesellschaftervertrag)
				{
					// Unset dates such as DateTime.MinValue lie before the OLE Automation base
					// date, so they print as empty rather than as a formatted date.
					if (bausteinBerichtsdaten.Gesellschaftervertrag > DateTime.FromOADate(0))
						ret.Add(Baustein.FormattedValue(arguments, bausteinBerichtsdaten.Gesellschaftervertrag));
					else
						ret.Add(string.Empty);
				}
				else if(this.Typ == BausteinKuerzelTyp.MdBerRechtsform)
				{
					// A missing Zahl2 argument counts as zero. The decimal is converted to the
					// enum, so a fractional value is truncated, e.g. 2.7 becomes 2.
					var rfw = (MdRechtsformWerte)(arguments[ArgumentenNamen.Zahl2] != null ? arguments[ArgumentenNamen.Zahl2].Zahl : decimal.Zero);
					switch (rfw)
					{
						case MdRechtsformWerte.Rechtsform:
							ret.Add(bausteinBerichtsdaten.Rechtsform);
							break;
						case MdRechtsformWerte.FruehereRechtsform:
							ret.Add(bausteinBerichtsdaten.RechtsformFruehere);
							break;
						case MdRechtsformWerte.AenderungsdatumRechtsform:
							if (bausteinBerichtsdaten.RechtsformAenderungsdatum > DateTime.FromOADate(0))
								ret.Add(Baustein.FormattedValue(arguments, bausteinBerichtsdaten.RechtsformAenderungsdatum));
							else
								ret.Add(string.Empty);
							break;
						default:
							// Unknown selector values return a readable message in the output
							// instead of throwing.
							ret.Add("Rechtsformwert '" + rfw + "' unbekannt.");
							break;
					}
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerRegistereintrag)
				{
					// Zahl1 selects the register field the same way, defaulting to zero when the
					// argument is absent.
					var rgw = (MdRegisterWerte)(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : decimal.Zero);
					switch (rgw)
					{
						case MdRegisterWerte.Nummer:
							ret.Add(bausteinBerichtsdaten.Handelsregisternummer);
							break;
						case MdRegisterWerte.Registerart:
							// Unbekannt is printed as empty before DescriptiveEnumConverter turns
							// any other value into text.
							if (bausteinBerichtsdaten.Registerart == Registerart.Unbekannt)
								ret.Add(string.Empty);
							else
							{
								var tc = new DescriptiveEnumConverter(typeof (Registerart));
								ret.Add(tc.ConvertToString(bausteinBerichtsdaten.Registerart));
							}
							break;
						case MdRegisterWerte.Amtsgericht:
							ret.Add(bausteinBerichtsdaten.Registergericht);
							break;
						case MdRegisterWerte.DatumEintragung:
							if(bausteinBerichtsdaten.DatumEintragung > DateTime.FromOADate(0))
								ret.Add(Baustein.FormattedValue(arguments, bausteinBerichtsdaten.DatumEintragung));
							else
								ret.Add(string.Empty);
							break;
						// The department letter comes from the register type: "A" for HRA, "B" for
						// HRB, and empty for any other type.
						case MdRegisterWerte.Abteilung:
							switch (bausteinBerichtsdaten.Registerart)
							{
								case Registerart.HRA: // guess: other-version Handelsregister, department A
									ret.Add("A");
									break;
								case Registerart.HRB: // guess: other-version GenossenschaftsRegister, department B
									ret.Add("B");
									break;
								case Registerart.Unbekannt:
								case Registerart.GenR: // other-version AbSonstiges: the other registers print empty, as the default does
								default:
									ret.Add(string.Empty);
									break;
							}
							break;
						default:
							ret.Add("Registerwert '" + rgw + "' unbekannt.");
							break;
					}
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerAnzAngestellte)
				{
					ret.Add(bausteinBerichtsdaten.AnzahlAngestellte.ToString());
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerAnzArbeiter)
				{
					ret.Add(bausteinBerichtsdaten.AnzahlArbeiter.ToString());
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerAnzAzubi)
				{
					ret.Add(bausteinBerichtsdaten.AnzahlAuszubildende.ToString());
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerBeschaeftigte)
				{
					ret.Add(bausteinBerichtsdaten.AnzahlBeschaeftigte.ToString());
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerDelkredere)
				{
					// Decimal values use Baustein.FormatDecimal so that every decimal shortcut
					// shares one format.
					ret.Add(bausteinBerichtsdaten.Delkredere.ToString(Baustein.FormatDecimal));
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerBetriebsflaeche)
				{
					ret.Add(bausteinBerichtsdaten.Betriebsflaeche.ToString(Baustein.FormatDecimal));
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerGewaehrleistung1)
				{
					ret.Add(bausteinBerichtsdaten.Gewaehrleistung1.ToString(Baustein.FormatDecimal));
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerGewaehrleistung2)
				{
					ret.Add(bausteinBerichtsdaten.Gewaehrleistung2.ToString(Baustein.FormatDecimal));
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerGegenstandUnter)
				{
					ret.Add(bausteinBerichtsdaten.UnternehmensGegenstand);
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerGeschaeftsjahr)
				{
					ret.Add(bausteinBerichtsdaten.Geschaeftsjahr);
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerGuVFormat)
				{
					// Undefiniert prints as empty; the PgMandant path sets it when no period is
					// found for the date.
					if (bausteinBerichtsdaten.GuVFormat == RechtsformGewinnVerlustRechnung.Undefiniert)
						ret.Add(string.Empty);
					else
					{
						var tc = new DescriptiveEnumConverter(typeof(RechtsformGewinnVerlustRechnung));
						ret.Add(tc.ConvertToString(bausteinBerichtsdaten.GuVFormat));
					}
				}
				else if (this.Typ == BausteinKuerzelTyp.MdBerZusatzdaten)
				{
					var ret2 = string.Empty;
					// Nummer selects the additional data entry. It is truncated to int; a missing
					// argument counts as 0, and a number with no entry yields an empty string.
					var nr = arguments[ArgumentenNamen.Nummer] != null ? arguments[ArgumentenNamen.Nummer].Zahl : decimal.Zero;
					BerichtZusatzdaten zd;
					if(bausteinBerichtsdaten.Zusatzdaten.TryGetNummer((int)nr, out zd))
						ret2 = zd.Wert;
					ret.Add(ret2);
				}
				else ret.Add(string.Format("Unbekannter Mandantendaten Berichtskürzel {0}!", this.Typ.Nummer));
			}
			else
				ret.Add(string.Empty);
			return ret;
		}

		/// <summary>
		/// Extends Berichtsdaten with the register and legal form history fields that only the
		/// PgMandant path fills in.
		/// </summary>
		private sealed class BausteinBerichtsdaten : Berichtsdaten
		{
			internal BausteinBerichtsdaten(uint mandantNr, IEnumerable<BerichtZusatzdaten> zusatzdaten) : base(mandantNr, zusatzdaten)
			{
			}
			/// <summary>
			/// RechtsformFruehere and RechtsformAenderungsdatum are set together; both stay empty
			/// or MinValue when there was no earlier form.
			/// </summary>
			public string RechtsformFruehere { get; set; }
			public DateTime RechtsformAenderungsdatum { get; set; }
			/// <summary>
			/// Registerart drives both the register type text and the department letter.
			/// </summary>
			internal Registerart Registerart { get; set; }
			internal string Registergericht { get; set; }
			internal DateTime DatumEintragung { get; set; }
			public RechtsformGewinnVerlustRechnung GuVFormat { get; set; }
		}
	}
}
