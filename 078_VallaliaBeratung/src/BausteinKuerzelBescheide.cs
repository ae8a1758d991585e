/*
 * Turns a text-block abbreviation for tax assessments into the single string it stands for, for
 * the client address held by a Baustein. GetKuerzelValue chooses the branch by the abbreviation's
 * Typ. It either reads a stored value directly, or resolves the assessment definition through
 * GetBescheidTyp and the assessment through the Baustein and hands the argument-selected field to
 * GetBescheidValue. Per-assessment extra columns are loaded once through GetBescheidDetail and
 * kept in a cache keyed by address and assessment id. ClearOnDispose empties that cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;

using Vallalia.Data;
using Vallalia.Kanzlei.Bescheide;
using Vallalia.ComponentModel;
using Vallalia.Reporting.Controls;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Kanzlei.Bilanz.Bilanzen;

namespace Vallalia.Beratung
{
	#region BausteinKuerzelBescheide

	/// <summary>
	/// Abbreviation handler for the Bescheide group; its Typ decides which arguments it accepts and
	/// which lookup GetKuerzelValue performs.
	/// </summary>
	[Serializable]
	class BausteinKuerzelBescheide : BausteinKuerzelBase
	{
        /// <summary>
        /// Passed to GetBescheidKuerzel and BescheidDefinitionManager.GetDefinition, so both the
        /// set of abbreviations and their definitions depend on it.
        /// </summary>
        private readonly string laufwerk;
		/// <summary>
		/// Cache of BescheidDetail rows: outer key is the address, inner key is the assessment Id.
		/// Filled only by GetBescheidDetail and emptied by ClearOnDispose.
		/// </summary>
		private readonly Dictionary<BausteinAdresse, Dictionary<int, BescheidDetail>> bescheidDetails;

		internal BausteinKuerzelBescheide(string laufwerk, BausteinKuerzelTyp typ)
			: base(typ)
		{
			this.laufwerk = laufwerk;
			this.bescheidDetails = new Dictionary<BausteinAdresse, Dictionary<int, BescheidDetail>>();
		}

		public override BausteinGruppen Gruppe
		{
			get
			{
				return BausteinGruppen.Bescheide;
			}
		}

		/// <summary>
		/// BeschFeststellung takes one set with Zahl1 only. A Typ found in GetBescheidKuerzel takes
		/// one set with Zahl1 and Zahl2. Any other Typ, BeschVJ included, gets an empty list.
		/// </summary>
		public override List<List<ArgumentenNamen>> GetAllowedArguments()
		{
			List<List<ArgumentenNamen>> ret = new List<List<ArgumentenNamen>>();
			if (this.Typ == BausteinKuerzelTyp.BeschFeststellung)
			{
				ret.Add(new List<ArgumentenNamen> { ArgumentenNamen.Zahl1 });
			}
			else foreach (BausteinKuerzelTyp kuerzel in BausteinKuerzelTyp.GetBescheidKuerzel(this.laufwerk))
			{
				if (this.Typ == kuerzel)
				{
					ret.Add(new List<ArgumentenNamen> { ArgumentenNamen.Zahl1, ArgumentenNamen.Zahl2 });
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Both return paths add exactly one string to the list, so callers always get a
		/// single-element result.
		/// </summary>
		public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
		{
			List<string> ret = new List<string>();
			// Abbreviations outside a client (Mandant) address cannot be resolved, so the result
			// is one empty string.
			if (!baustein.BausteinAdresse.IsMandant)
			{
				ret.Add(string.Empty);
				return ret;
			}

			string value = string.Empty;
			List<BausteinKuerzelTyp> kuerzelArten = new List<BausteinKuerzelTyp>(BausteinKuerzelTyp.GetBescheidKuerzel(this.laufwerk));
			// This check comes before the Contains test, so BeschFeststellung keeps its own query
			// even if it were also in kuerzelArten.
			if (this.Typ == BausteinKuerzelTyp.BeschFeststellung)
			{
				// A missing Zahl1 argument falls back to id 0.
				decimal id = (arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : decimal.Zero);
				int adresse = baustein.BausteinAdresse.Mandantennummer;
				DateTime stichTag = baustein.StichTagBilanz;
				int vjahr = stichTag.Year;

				// The event lets the Baustein's handler fill in GesellschafterNr, which is used as
				// the Betriebsstaette filter in the query below.
				NeedGesellschafterEventArgs gsf = new NeedGesellschafterEventArgs();
				baustein.OnNeedGesellschafter(gsf);

				// Set before the query so that, when no row matches, the result is the formatted
				// zero and not an empty string.
				value = Baustein.FormattedValue(arguments, decimal.Zero);
				using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(baustein.GetConnPool().GetVCfg(),
					"SELECT Wert FROM BescheidWerte WHERE MdNr = " + adresse + " AND VJahr = " + vjahr + " AND ID = " + id + " AND Betriebsstaette = " + gsf.GesellschafterNr))
				{
					if (rdr.Read())
						value = Baustein.FormattedValue(arguments, VallaliaSQLValues.GetDecimal(rdr, 0));
				}
			}
			else if (kuerzelArten.Contains(this.Typ))
			{
				value = GetBescheidValue(baustein, baustein.BausteinAdresse, arguments);
			}
			else if (this.Typ == BausteinKuerzelTyp.BeschVJ)
			{
				// BeschVJ yields the stichtag year as plain text, e.g. a stichtag in 2021 gives
				// "2021".
				value = baustein.StichTagBilanz.Year.ToString();
			}
			else
				value = string.Format("Unbekannter Adressenkürzel {0}!", this.Typ.Nummer);

			ret.Add(value);

			return ret;
		}

		/// <summary>
		/// Zahl1 selects the row or value id and Zahl2 selects which Bescheidwerte field to return.
		/// Any field not handled by the switch leaves the empty string.
		/// </summary>
		string GetBescheidValue(Baustein baustein, BausteinAdresse adresse, ArgumentNameCollection arguments)
		{
			string wert = string.Empty;

			BescheidDefinition bescheidArt = GetBescheidTyp(this.laufwerk, Typ);
			// The decimal Zahl2 is cast straight to the enum, so a missing argument becomes the
			// enum member with value 0.
			Bescheidwerte kuerzelWert = (Bescheidwerte)(arguments[ArgumentenNamen.Zahl2] != null ? arguments[ArgumentenNamen.Zahl2].Zahl : decimal.Zero);
			decimal id = (arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : decimal.Zero);
			int menr = adresse.Mandantennummer;
			DateTime stichtag = baustein.StichTagBilanz;
			int vjahr = stichtag.Year;

			BescheidBase breport = null;
			// The assessment is loaded only for fields that need it. Berechnungswert, Bescheidtyp
			// and BescheidtypKurz work from the definition alone. Without a definition, breport
			// stays null and every breport-based case returns the empty string.
			if (kuerzelWert != Bescheidwerte.Berechnungswert && kuerzelWert != Bescheidwerte.Bescheidtyp && kuerzelWert != Bescheidwerte.BescheidtypKurz && bescheidArt != null)
				breport = baustein.GetBescheid(adresse, bescheidArt, stichtag);

			switch (kuerzelWert)
			{
				#region Berechnungswert

				// Reads from the configuration connection, not from the assessment. Definition Id
				// 40 matches only rows with Betriebsstaette 2. Any other non-zero Id matches rows
				// with any other Betriebsstaette.
				case Bescheidwerte.Berechnungswert:
					// Preset to the formatted zero, which stays the result when there is no
					// definition or no matching row.
					wert = Baustein.FormattedValue(arguments, decimal.Zero);

					if (bescheidArt != null && bescheidArt.Id == 40)
					{
						using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(baustein.GetConnPool().GetVCfg(),
							"SELECT Wert FROM BescheidWerte WHERE MdNr = " + menr + " AND VJahr = " + vjahr + " AND ID = " + id + " AND Betriebsstaette = 2"))
						{
							if (rdr.Read())
								wert = Baustein.FormattedValue(arguments, VallaliaSQLValues.GetDecimal(rdr, 0));
						}
					}
					else if (bescheidArt != null && bescheidArt.Id != 0)
					{
						using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(baustein.GetConnPool().GetVCfg(),
							"SELECT Wert FROM BescheidWerte WHERE MdNr = " + menr + " AND VJahr = " + vjahr + " AND ID = " + id + " AND Betriebsstaette <> 2"))
						{
							if (rdr.Read())
								wert = Baustein.FormattedValue(arguments, VallaliaSQLValues.GetDecimal(rdr, 0));
						}
					}
					break;

				#endregion

				#region Bescheidwert
				// Reads from the Postbuch connection, filtered by the loaded assessment's Id, with
				// Zahl1 as Row and the column fixed at 2. Without an assessment the formatted zero
				// remains.
				case Bescheidwerte.Bescheidwert:
					wert = Baustein.FormattedValue(arguments, decimal.Zero);
					if (breport != null)
					{ 
						using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(baustein.GetConnPool().GetPostbuch(),
							"SELECT Wert FROM BescheidWerte WHERE BescheidID = " + breport.Id + " AND Row = " + id + " AND Col = 2"))
						{
							if (rdr.Read())
								wert = Baustein.FormattedValue(arguments, VallaliaSQLValues.GetDecimal(rdr, 0));
						}
					}
					break;
				#endregion

				#region Typbezeichnung
				case Bescheidwerte.Bescheidtyp:
					if (bescheidArt != null)
						wert = bescheidArt.Bezeichnung;
					break;
				#endregion

				#region KurzTypbezeichnung
				case Bescheidwerte.BescheidtypKurz:
					if (bescheidArt != null)
						wert = bescheidArt.Kurzbezeichnung;
					break;
				#endregion

				#region Auftragskuerzel
				case Bescheidwerte.Auftrag:

					// Needs a positive BereichNr and a non-empty code. The code itself is the
					// fallback result.
					if (breport != null && breport.BereichNr > 0 && !string.IsNullOrEmpty(breport.Auftragscode))
					{
						wert = breport.Auftragscode;
						//der Auftrag bezieht sich nicht immer direkt auf den Mandanten
						if (VallaliaDbUtils.DatabaseExists(Data.VallaliaDbTypEnum.Vorg, baustein.VallaliaLw, (uint)breport.BereichNr))
						{
							// Only reached when the Vorg database for that BereichNr exists. The
							// code is replaced by the order's Bezeichnung only when an order is
							// found.
							Standardauftrag auftrag = AuftragManager.LoadStandardAuftrag(baustein.GetConnPool().GetVorg((uint)breport.BereichNr), breport.Auftragscode);
							if (auftrag != null)
								wert = auftrag.Bezeichnung;
						}
					}

					break;
				#endregion

				#region Steuernummer
				case Bescheidwerte.Steuernummer:
					if (breport != null)
						wert = breport.Steuernummer;
					break;
				#endregion

				#region SteuerArt
				case Bescheidwerte.Steuerart:
					if (breport != null)
						wert = breport.Steuerart;
					break;
				#endregion

				#region MdBankleitzahl
				case Bescheidwerte.MdBankleitzahl:

					if (breport != null)
					{
						// The detail values come from the cache, so repeated abbreviations for the
						// same assessment share one query.
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						// A Bankleitzahl of 0 or less leaves the empty string.
						if (detail.MdBankleitzahl > 0)
							wert = detail.MdBankleitzahl.ToString();
					}
					break;
				#endregion

				#region MdKontonummer
				case Bescheidwerte.MdKontonummer:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						wert = detail.MdKontonummer;
					}
					break;
				#endregion

				#region MdBankName
				case Bescheidwerte.MdBankname:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						wert = detail.MdBankname;
					}
					break;
				#endregion

				#region BescheiDatum
				case Bescheidwerte.Bescheiddatum:
					// Dates with a year of 1900 or earlier are treated as not set. The same cutoff
					// is used for FristBeginn, FristAblauf and both Festsetzung dates.
					if (breport != null && breport.BescheidDatum.Year > 1900)
						wert = Baustein.FormattedValue(arguments, breport.BescheidDatum);
					break;
				#endregion

				#region Bescheidart
				case Bescheidwerte.Bescheidart:
					if (breport != null)
					{
						// Turns the enum value into its descriptive text rather than the member
						// name. The Erledigung case does the same with BescheidStatus.
						DescriptiveEnumConverter c = new DescriptiveEnumConverter(typeof(BescheidArten));
						wert = c.ConvertToString(breport.Art);
					}
					break;
				#endregion

				#region Erledigung
				case Bescheidwerte.Erledigung:
					if (breport != null)
					{
						DescriptiveEnumConverter c = new DescriptiveEnumConverter(typeof(BescheidStatus));
						wert = c.ConvertToString(breport.Status);
					}
					break;
				#endregion

				#region Fristanfang
				case Bescheidwerte.FristBeginn:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						// An assessment without a detail row keeps DateTime's default (year 1), so
						// the 1900 cutoff suppresses it.
						if (detail.FristBeginn.Year > 1900)
							wert = Baustein.FormattedValue(arguments, detail.FristBeginn);
					}
					break;
				#endregion

				#region Fristablauf
				case Bescheidwerte.FristAblauf:
					if (breport != null && breport.FristAblauf.Year > 1900)
					{
						wert = Baustein.FormattedValue(arguments, breport.FristAblauf);
					}
					break;
				#endregion

				#region Beginnfestsetzungsfrist
				case Bescheidwerte.BeginnFestsetzung:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						if (detail.BeginnFestsetzung.Year > 1900)
							wert = Baustein.FormattedValue(arguments, detail.BeginnFestsetzung);
					}
					break;
				#endregion

				#region Endefestsetzungsfrist
				case Bescheidwerte.AblaufFestsetzung:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						if (detail.AblaufFestsetzung.Year > 1900)
							wert = Baustein.FormattedValue(arguments, detail.AblaufFestsetzung);
					}
					break;
				#endregion

				#region FIN Nummer
				case Bescheidwerte.FinNr:

					if (breport != null)
						wert = GetBescheidDetail(baustein, adresse, breport).FinNummer.ToString();
					break;
				#endregion

				#region FIN Name
				case Bescheidwerte.FinName:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						// The tax office is looked up only for a positive FinNummer. The four Fin
						// cases share this pattern and differ only in the field they return.
						if (detail.FinNummer > 0)
						{
							Objects.BausteinFinanzamt fa = baustein.GetFinanzaemter()[detail.FinNummer];
							if (fa != null)
								wert = fa.Name;
						}
					}
					break;
				#endregion

				#region FIN Blz
				case Bescheidwerte.FinBLZ:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						if (detail.FinNummer > 0)
						{
							Objects.BausteinFinanzamt fa = baustein.GetFinanzaemter()[detail.FinNummer];
							// Bankleitzahl and BankKontonummer are numeric and are suppressed when
							// 0. Name and Bankbezeichnung are returned as they are.
							if (fa != null && fa.Bankleitzahl > 0)
								wert = fa.Bankleitzahl.ToString();
						}
					}
					break;
				#endregion

				#region FIN Konto
				case Bescheidwerte.FinKto:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						if (detail.FinNummer > 0)
						{
							Objects.BausteinFinanzamt fa = baustein.GetFinanzaemter()[detail.FinNummer];
							if (fa != null && fa.BankKontonummer > 0)
								wert = fa.BankKontonummer.ToString();
						}
					}
					break;
				#endregion

				#region FIN Name Kreditinstitut
				case Bescheidwerte.FinBankName:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						if (detail.FinNummer > 0)
						{
							Objects.BausteinFinanzamt fa = baustein.GetFinanzaemter()[detail.FinNummer];
							if (fa != null)
								wert = fa.Bankbezeichnung;
						}
					}
					break;
				#endregion
					#region GEM Nummer
				case Bescheidwerte.GemNr:

					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						// Unlike FinNr, an unset municipality number gives the empty string.
						if (detail.GemNr > 0)
							wert = detail.GemNr.ToString();
					}

					break;
				#endregion

					#region Kassenzeichen
				case Bescheidwerte.Kassenzeichen:

					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						wert = detail.Kassenzeichen;
					}

					break;
				#endregion

				#region GEM Name
				case Bescheidwerte.GemName:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						// As in the Fin cases, the municipality is looked up only for a positive
						// GemNr.
						if (detail.GemNr > 0)
						{
							Objects.BausteinGemeinde gem = baustein.GetGemeinden()[detail.GemNr];
							if (gem != null)
								wert = gem.Name;
						}
					}
					break;
				#endregion

				#region GEM Blz
				case Bescheidwerte.GemBLZ:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						if (detail.GemNr > 0)
						{
							Objects.BausteinGemeinde gem = baustein.GetGemeinden()[detail.GemNr];
							// Only the Bankleitzahl is checked for zero. Kontonummer and Bankname
							// are strings and are returned unchanged.
							if (gem != null && gem.Bankleitzahl > 0)
								wert = gem.Bankleitzahl.ToString();
						}
					}
					break;
				#endregion

				#region GEM Konto
				case Bescheidwerte.GemKto:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						if (detail.GemNr > 0)
						{
							Objects.BausteinGemeinde gem = baustein.GetGemeinden()[detail.GemNr];
							if (gem != null)
								wert = gem.Kontonummer;
						}
					}
					break;
				#endregion

				#region GEM Name Kreditinstitut
				case Bescheidwerte.GemBankName:
					if (breport != null)
					{
						BescheidDetail detail = GetBescheidDetail(baustein, adresse, breport);
						if (detail.GemNr > 0)
						{
							Objects.BausteinGemeinde gem = baustein.GetGemeinden()[detail.GemNr];
							if (gem != null)
								wert = gem.Bankname;
						}
					}
					break;
				#endregion
			}
			return wert;
		}

		/// <summary>
		/// Maps an abbreviation to its assessment definition number. BeschFeststellung maps to
		/// -1000. A listed abbreviation maps to its Nummer minus 1000, e.g. 1012 gives 12.
		/// </summary>
		internal static BescheidDefinition GetBescheidTyp(string laufwerk, BausteinKuerzelTyp typ)
		{
			int typNr = 0;
			if (typ == BausteinKuerzelTyp.BeschFeststellung)
			{
				//besonderer Fall
				typNr = -1000;
			}
			else 
				foreach (BausteinKuerzelTyp kuerzel in BausteinKuerzelTyp.GetBescheidKuerzel(laufwerk))
				{
					if (kuerzel == typ)
					{
						typNr = kuerzel.Nummer - 1000;
						break;
					}
				}

			// 0 means the Typ was not in the list (or its Nummer was exactly 1000), and null is
			// returned. Otherwise the definition from TryGetDefinition is returned, which is null
			// when no definition has that number.
			if (typNr != 0)
			{
				BescheidDefinition reportType;
				BescheidDefinitionManager.GetDefinition(laufwerk).TryGetDefinition(typNr, out reportType);
				return reportType;
			}
			return null;
		}


		#region BescheidDetail

		/// <summary>
		/// Holds the columns of one assessment row that the Bescheid object itself does not carry.
		/// Its values are filled only by GetBescheidDetail.
		/// </summary>
		private sealed class BescheidDetail
		{
			#region Felder

			/// <summary>
			/// Unset fields keep their defaults: DateTime.MinValue, 0 and null. Callers check years
			/// against 1900 and numbers against 0 to detect them.
			/// </summary>
			DateTime fristBeginn;
			DateTime beginnFestsetzung;
			DateTime ablaufFestsetzung;
			int mdBankleitzahl;
			string mdKontonummer;
			string mdBankname;
			int finNummer;
			int gemNr;
			string kassenzeichen;

			#endregion

			#region Propertys

			public DateTime FristBeginn
			{
				get { return fristBeginn; }
				set { fristBeginn = value; }
			}

			public DateTime BeginnFestsetzung
			{
				get { return beginnFestsetzung; }
				set { beginnFestsetzung = value; }
			}

			public DateTime AblaufFestsetzung
			{
				get { return ablaufFestsetzung; }
				set { ablaufFestsetzung = value; }
			}

			public int MdBankleitzahl
			{
				get { return mdBankleitzahl; }
				set { mdBankleitzahl = value; }
			}

			public string MdKontonummer
			{
				get { return mdKontonummer; }
				set { mdKontonummer = value; }
			}

			public string MdBankname
			{
				get { return mdBankname; }
				set { mdBankname = value; }
			}

			public int FinNummer
			{
				get { return finNummer; }
				set { finNummer = value; }
			}

			public int GemNr
			{
				get { return gemNr; }
				set { gemNr = value; }
			}

			public string Kassenzeichen
			{
				get { return kassenzeichen; }
				set { kassenzeichen = value; }
			}

			#endregion
		}

		#endregion

		/// <summary>
		/// Looks up the assessment first in the cache, under the address and then the assessment
		/// Id, and queries the bescheide table only on a miss.
		/// </summary>
		BescheidDetail GetBescheidDetail(Baustein baustein, BausteinAdresse adresse, BescheidBase bescheid)
		{
			Dictionary<int, BescheidDetail> detail;
			// The inner dictionary for an address is created on first use, so later calls for
			// other assessments of that address reuse it.
			if (!bescheidDetails.TryGetValue(adresse, out detail))
			{
				detail = new Dictionary<int, BescheidDetail>();
				bescheidDetails.Add(adresse, detail);
			}
			BescheidDetail ret;

			if (detail.TryGetValue(bescheid.Id, out ret))
				return ret;

			// When the query finds no row, this empty instance is still cached. The table is
			// therefore not read again for that Id until ClearOnDispose.
			ret = new BescheidDetail();
			using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(baustein.GetConnPool().GetPostbuch(),
				"SELECT FristBeginn, BeginnFestsetzung, EndeFestsetzung, BLZ, Konto, Bankname, FinaNr, gemeindenr, kassenzeichen FROM bescheide WHERE id = " + bescheid.Id))
			{
				if (rdr.Read())
				{
					ret.FristBeginn = VallaliaSQLValues.GetDateTime(rdr, "FristBeginn");
					ret.BeginnFestsetzung = VallaliaSQLValues.GetDateTime(rdr, "BeginnFestsetzung");
					ret.AblaufFestsetzung = VallaliaSQLValues.GetDateTime(rdr, "EndeFestsetzung");
					ret.MdBankleitzahl = VallaliaSQLValues.GetInt(rdr, "BLZ");
					ret.MdKontonummer = VallaliaSQLValues.GetString(rdr, "Konto");
					ret.MdBankname = VallaliaSQLValues.GetString(rdr, "Bankname");
					ret.FinNummer = VallaliaSQLValues.GetInt(rdr, "FinaNr");
					ret.GemNr = VallaliaSQLValues.GetInt(rdr, "gemeindenr");
					ret.Kassenzeichen = VallaliaSQLValues.GetString(rdr, "kassenzeichen");
				}
			}

			// Add cannot meet a duplicate, because the TryGetValue check above returned early for
			// an existing Id.
			detail.Add(bescheid.Id, ret);
			return ret;
		}

		/// <summary>
		/// The cache is cleared first, then the base class cleanup runs.
		/// </summary>
		protected internal override void ClearOnDispose()
		{
			this.bescheidDetails.Clear();
			base.ClearOnDispose();
		}
	}
	#endregion
}
