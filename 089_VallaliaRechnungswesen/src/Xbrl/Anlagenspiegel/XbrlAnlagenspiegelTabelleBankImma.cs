/*
 * Turns the child elements of the table's value-development key into column objects
 * (XbrlAnlagenspiegelEntwicklung) and returns them in a fixed display order. Each known
 * NameOriginal gets a caption and is stored in its own property, so other code can compare a
 * column by reference: XbrlAnlagenspiegelPosition.AlwaysNil does this with EntwBuchwertEndeVj for
 * this table type. The ordered list is then split into numbered groups (AK/HK, cumulative
 * depreciation, write-ups, book values, remaining columns). InitializeCreateEntwicklungen is an
 * override, so the base class decides when it runs; the properties are only filled once it has.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel
{
	/*
	/// <summary>
	/// Stellt eine Tabelle im Kontext eine Anlagenspiegels bereit.
	/// </summary>
	*/
	[Serializable]
	public sealed class XbrlAnlagenspiegelTabelleBankImma : XbrlAnlagenspiegelTabelle
	{
		/*
		/// <summary>
		/// Initialisiert ein neues Element.
		/// </summary>
		/// <param name="keyList">Bezug auf die Namensliste, die im Kontext Verwendet werden soll.</param>
		/// <param name="category">Die Kategorie der Bilanz.</param>
		/// <param name="buchungstyp">Der Buchungstyp (StB, HB1, HB2, MicroBil).</param>
		/// <param name="buchungstypText">Ggf. Text zum Buchungstyp.</param>
		*/
		internal XbrlAnlagenspiegelTabelleBankImma(XBRLNames keyList, XBRLCategoryTypes category, Vallalia.BuchungBilanzTypen buchungstyp, string buchungstypText) :
			base(keyList, "cubeBanksTanIntan.nt.ass.gross", category, buchungstyp, buchungstypText)
		{
		}//ctor


		/*
		/// <summary>
		/// Gibt den NameOriginal-Wert des Keys an, über den die Positionen im Kontext
		/// einer Tabelle identifiziert werden.
		/// </summary>
		*/
		protected override string KeyPositionenNameOriginal => "dim_changesBanksTanIntan.nt.ass";


		/*
		/// <summary>
		/// Gibt den NameOriginal-Wert des Keys des ´Bezeichners der Wertentwicklung der Tabelle an.
		/// </summary>
		*/
		protected override string KeyWertentwicklungNameOriginal => "piTitleBanksTanIntan.nt.ass.gross";

        /// <summary>
        /// These properties are set only inside InitializeCreateEntwicklungen. Each one stays null
        /// if the taxonomy has no child with the matching NameOriginal, and the ordering code below
        /// allows for that.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwBuchwertEnde { get; private set; }
        public XbrlAnlagenspiegelEntwicklung EntwAKHKEnde { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwAKHKDiffVj { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwAKHKWaehrungsdiffVj { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwAKHKAndereDiffVj { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwAKHKErlaeuterungDiffVj { get; private set; }
        public XbrlAnlagenspiegelEntwicklung EntwAKHKZugang { get; private set; }
        public XbrlAnlagenspiegelEntwicklung EntwAKHKAbgang { get; private set; }
        public XbrlAnlagenspiegelEntwicklung EntwAKHKUmbuchung { get; private set; }
        public XbrlAnlagenspiegelEntwicklung EntwAKHKWaehrungsdiff { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwKumAfaEnde { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwKumAfaDiffVj { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwKumAfaWaehrungsdiffVj { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwKumAfaAndereDiffVj { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwKumAfaErlaeuterungDiffVj { get; private set; }
        public XbrlAnlagenspiegelEntwicklung EntwAbschreibungenPeriode { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwAbschreibungenPeriodeDavonAusserplanSonderSonst { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwKumAfaZugang { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwKumAfaAbgang { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwKumAfaUmbuchung { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwKumAfaWaehrungsdiff { get; private set; }
        public XbrlAnlagenspiegelEntwicklung EntwZuschreibungen { get; private set; }
		public XbrlAnlagenspiegelEntwicklung EntwZuschreibungenBegruendung { get; private set; }

		/*
		/// <summary>
		/// Erstellt die Spaltenausprägung der Wertentwicklungen.
		/// </summary>
		/// <return>Liste mit den erstellten Elementen.</return>
		*/
		protected override List<XbrlAnlagenspiegelEntwicklung> InitializeCreateEntwicklungen()
		{
			// Collects the columns in taxonomy order. The list that is returned is a separate,
			// reordered list built from these entries.
			var retval = new List<XbrlAnlagenspiegelEntwicklung>();
			// Each element that GetFlatChilds returns for the development key becomes exactly one
			// column, whether or not its name is known.
			foreach (var itm in this.KeyWertentwicklung.GetFlatChilds())
			{
				string nameorig = itm.NameOriginal;
				switch (nameorig)
				{
					case "allBanksTanIntan":
                        // Of the named cases, only this call passes true as the first flag; every
                        // other case passes false.
                        retval.Add(EntwBuchwertEnde = new XbrlAnlagenspiegelEntwicklung(this, itm, "Buchwert\r\nEnde", true, true, true));
						break;

					case "allBanks_Prev_periodTanIntan":
                        // For the Gcd_61_ohne_Fehler and Ktr_14 name-list versions,
                        // XbrlAnlagenspiegelPosition.AlwaysNil returns true for this column. It
                        // recognises the column by reference to this property.
                        retval.Add(EntwBuchwertEndeVj = new XbrlAnlagenspiegelEntwicklung(this, itm, "Buchwert\r\nzum Ende\r\nder Vorperiode", false, true, true));
						break;

					case "grossBanksTanIntan":
                        retval.Add(EntwAKHKEnde = new XbrlAnlagenspiegelEntwicklung(this, itm, "AK/HK zum Ende\r\nder Periode", false, true, true));
						break;

					case "grossCostBanksTanIntan.beginning":
						retval.Add(this.EntwAKHKAnfang = new XbrlAnlagenspiegelEntwicklung(this, itm, "AK/HK zum Anfang\r\nder Periode", false, true, true));
						break;

					case "grossBanksTanIntan.diff":
						// The difference-to-prior-year columns and their comment columns pass
						// false for all three flags, like the currency-change columns.
						retval.Add(this.EntwAKHKDiffVj = new XbrlAnlagenspiegelEntwicklung(this, itm, "AK/HK Differenz\r\nz.Vorjahr", false, false, false));
						break;

					case "grossBanksTanIntan.diff.currDiff":
						retval.Add(this.EntwAKHKWaehrungsdiffVj = new XbrlAnlagenspiegelEntwicklung(this, itm, "AK/HK\r\nWährungsdiff.\r\nz.Vorjahr", false, false, false));
						break;

					case "grossBanksTanIntan.diff.otherDiff":
						retval.Add(this.EntwAKHKAndereDiffVj = new XbrlAnlagenspiegelEntwicklung(this, itm, "AK/HK Andere\r\nDifferenz\r\nz.Vorjahr", false, false, false));
						break;

					case "grossBanksTanIntan.diff.otherDiff.comment":
						retval.Add(this.EntwAKHKErlaeuterungDiffVj = new XbrlAnlagenspiegelEntwicklung(this, itm, "AK/HK\r\nErläuterung\r\nDifferenz\r\nz.Vorjahr", false, false, false));
						break;

					case "grossBanksTanIntan.addition":
                        retval.Add(this.EntwAKHKZugang = new XbrlAnlagenspiegelEntwicklung(this, itm, "AK/HK\r\nZugang", false, true, true));
						break;

					case "grossBanksTanIntan.release":
                        retval.Add(this.EntwAKHKAbgang = new XbrlAnlagenspiegelEntwicklung(this, itm, "AK/HK\r\nAbgang", false, true, true));
						break;

					case "grossBanksTanIntan.movements":
                        retval.Add(this.EntwAKHKUmbuchung = new XbrlAnlagenspiegelEntwicklung(this, itm, "AK/HK\r\nUmbuchungen", false, true, true));
						break;

					case "grossBanksTanIntan.currChanges":
                        retval.Add(this.EntwAKHKWaehrungsdiff = new XbrlAnlagenspiegelEntwicklung(this, itm, "AK/HK\r\nWährungsdiff.", false, false, false));
						break;

					case "accDeprBanksTanIntan":
                        retval.Add(EntwKumAfaEnde = new XbrlAnlagenspiegelEntwicklung(this, itm, "kum. AfA zum\r\nEnde der\r\nPeriode", false, true, true));
						break;

					case "accDeprBanksTanIntan.beginning":
						retval.Add(this.EntwKumAfaAnfang = new XbrlAnlagenspiegelEntwicklung(this, itm, "kum. AfA zum\r\nAnfang der\r\nPeriode", false, true, true));
						break;

					case "accDeprBanksTanIntan.diff":
						retval.Add(this.EntwKumAfaDiffVj = new XbrlAnlagenspiegelEntwicklung(this, itm, "kum. AfA\r\nDifferenz\r\nz. Vorjahr", false, false, false));
						break;

					case "accDeprBanksTanIntan.diff.currDiff":
						retval.Add(this.EntwKumAfaWaehrungsdiffVj = new XbrlAnlagenspiegelEntwicklung(this, itm, "kum. AfA\r\nWährungsdiff.\r\nz. Vorjahr", false, false, false));
						break;

					case "accDeprBanksTanIntan.diff.otherDiff":
						retval.Add(this.EntwKumAfaAndereDiffVj = new XbrlAnlagenspiegelEntwicklung(this, itm, "kum. AfA\r\nandere Differenz\r\nz. Vorjahr", false, false, false));
						break;

					case "accDeprBanksTanIntan.diff.otherDiff.comment":
						retval.Add(this.EntwKumAfaErlaeuterungDiffVj = new XbrlAnlagenspiegelEntwicklung(this, itm, "kum. AfA\r\nErläuterung\r\nDifferenz\r\nz. Vorjahr", false, false, false));
						break;

					case "accDeprBanksTanIntan.DeprPeriod":
                        retval.Add(this.EntwAbschreibungenPeriode = new XbrlAnlagenspiegelEntwicklung(this, itm, "Abschreibungen\r\nder Periode", false, true, true));
						break;

					case "accDeprBanksTanIntan.DeprPeriod.specific":
						// Uses the flag pattern (false, true, false), which differs from the other
						// depreciation columns. The default case below uses the same pattern.
						retval.Add(this.EntwAbschreibungenPeriodeDavonAusserplanSonderSonst = new XbrlAnlagenspiegelEntwicklung(this, itm, "Abschreibungen\r\nder Periode,\r\ndavon außerplanmäßige,\r\nSonderabschreibungen,\r\nsonstige Abzüge", false, true, false));
						break;

					case "accDeprBanksTanIntan.addition":
                        retval.Add(this.EntwKumAfaZugang = new XbrlAnlagenspiegelEntwicklung(this, itm, "erfolgsneutrale\r\nZugänge\r\n(kum. AfA Zugang)", false, true, true));
						break;

					case "accDeprBanksTanIntan.release":
                        retval.Add(this.EntwKumAfaAbgang = new XbrlAnlagenspiegelEntwicklung(this, itm, "erfolgsneutrale\r\nAbgänge\r\n(kum. AfA Abgang)", false, true, true));
						break;

					case "accDeprBanksTanIntan.movements":
                        retval.Add(this.EntwKumAfaUmbuchung = new XbrlAnlagenspiegelEntwicklung(this, itm, "kum. AfA\r\nUmbuchungen", false, true, true));
						break;

					case "accDeprBanksTanIntan.currChanges":
                        retval.Add(this.EntwKumAfaWaehrungsdiff = new XbrlAnlagenspiegelEntwicklung(this, itm, "kum. AfA\r\nWährungsdiff.", false, false, false));
						break;

					case "revaluationBanksTanIntan":
                        retval.Add(this.EntwZuschreibungen = new XbrlAnlagenspiegelEntwicklung(this, itm, "Zuschreibungen", false, true, true));
						break;

					// This case's name has no TanIntan part, unlike every other case here. A child
					// whose NameOriginal differs from it falls through to the default branch.
					case "revaluationBanksFixedAssets.comment":
                        retval.Add(this.EntwZuschreibungenBegruendung = new XbrlAnlagenspiegelEntwicklung(this, itm, "Begründung der\r\nZuschreibungen", false, false, false));
						break;

					default:
						// A child with an unknown name still becomes a column, captioned with its
						// own Bezeichnung. It reaches the returned list only if it passes the
						// check further down.
						retval.Add(new XbrlAnlagenspiegelEntwicklung(this, itm, itm.Bezeichnung, false, true, false));
						break;
				}//end select
			}//next
			// Every branch above adds a newly constructed object, so this removal only matters if
			// a constructed entry could be null.
			retval.RemoveAll(x => x == null);

			// Group counter. It is raised before each block is tagged, so the blocks are numbered
			// 1 to 5 in the order they are appended.
			ushort internalGroup = 0;

			var order = new List<XbrlAnlagenspiegelEntwicklung>();

			//AK/HK-Block
			order.Add(this.EntwAKHKAnfang);
			// AK/HK order: the beginning value, then the prior-year currency, other and comment
			// differences, then the total difference, then movements, and the end value last.
			order.Add(this.EntwAKHKWaehrungsdiffVj);
			order.Add(this.EntwAKHKAndereDiffVj);
			order.Add(this.EntwAKHKErlaeuterungDiffVj);
			order.Add(this.EntwAKHKDiffVj);
			order.Add(this.EntwAKHKZugang);
			order.Add(this.EntwAKHKAbgang);
			order.Add(this.EntwAKHKUmbuchung);
			order.Add(this.EntwAKHKWaehrungsdiff);
			order.Add(this.EntwAKHKEnde);

			internalGroup++;
			// Tags only entries that are not null and still have InternalGroup 0. Because order
			// keeps growing and the AK/HK entries already hold 1, the later passes leave them
			// alone. Example: the KumAfa pass runs over 22 entries but assigns 2 only to the
			// twelve new ones.
			order.ForEach(x => { if (x != null && x.InternalGroup == 0) x.InternalGroup = internalGroup; });

			//KumAfa-Block
			order.Add(this.EntwKumAfaAnfang);
			// In the cumulative depreciation block the total prior-year difference comes before
			// its currency, other and comment parts, unlike the AK/HK block.
			order.Add(this.EntwKumAfaDiffVj);
			order.Add(this.EntwKumAfaWaehrungsdiffVj);
			order.Add(this.EntwKumAfaAndereDiffVj);
			order.Add(this.EntwKumAfaErlaeuterungDiffVj);
			order.Add(this.EntwAbschreibungenPeriode);
			order.Add(this.EntwAbschreibungenPeriodeDavonAusserplanSonderSonst);
			order.Add(this.EntwKumAfaZugang);
			order.Add(this.EntwKumAfaAbgang);
			order.Add(this.EntwKumAfaUmbuchung);
			order.Add(this.EntwKumAfaWaehrungsdiff);
			order.Add(this.EntwKumAfaEnde);
			internalGroup++;
			// The depreciation-for-the-period columns are placed inside the KumAfa block, so they
			// also get group 2.
			order.ForEach(x => { if (x != null && x.InternalGroup == 0) x.InternalGroup = internalGroup; });

			//Zuschreibung
			order.Add(this.EntwZuschreibungen);
			order.Add(this.EntwZuschreibungenBegruendung);
			internalGroup++;
			// Write-ups and their justification column make up group 3.
			order.ForEach(x => { if (x != null && x.InternalGroup == 0) x.InternalGroup = internalGroup; });

			//Buchwerte
            order.Add(EntwBuchwertEnde);
			order.Add(EntwBuchwertEndeVj);
			internalGroup++;
			// The two book-value columns come after all movement columns and get group 4.
			order.ForEach(x => { if (x != null && x.InternalGroup == 0) x.InternalGroup = internalGroup; });

			// Entries from retval that are not yet in the order go at the end, in taxonomy order.
			// Any other entry is left out of the returned list.
			foreach (var itm in retval)
			{
				if (itm != null && !order.Contains(itm))
				{
					// An unlisted column is kept only if it has an aggregation rule or is a direct
					// child of the development key. Deeper children without a rule are dropped.
					if (itm.AggregationRule != XBRLAggregationRules.None || itm.Key.Parent == this.KeyWertentwicklung)
						order.Add(itm);
				}//endif
			}//next

			internalGroup++;
			// Every appended extra column gets group 5.
			order.ForEach(x => { if (x != null && x.InternalGroup == 0) x.InternalGroup = internalGroup; });

			// Removes the null slots for columns the taxonomy did not supply. The removal happens
			// after grouping, which is why each ForEach checks for null. Group numbers are not
			// renumbered, so a missing block leaves a gap in the numbering.
			order.RemoveAll(x => x == null);
			return order;
		}//InitializeCreateEntwicklungen

	}//class XbrlAnlagenspiegelTabelleBankImma
}//ns
