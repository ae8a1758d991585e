using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel
{
    /// <summary>
    /// Diese Klasse entspricht der Tabelle, die für die XBRL-Bilanz relevant ist.
    /// </summary>
    [Serializable()]
    public sealed class XbrlAnlagenspiegelTabelleBrutto : XbrlAnlagenspiegelTabelle
    {
        /// <summary>
        /// Ruft den internen Key für die Positionen des Anlagenspiegels ab.
        /// </summary>
        protected override string KeyPositionenNameOriginal
        {
            get { return "dim_changes.nt.ass.gross"; }
        }

        /// <summary>
        /// Ruft den internen Key für die Werteentwicklung des Anlagenspiegels ab.
        /// </summary>
        protected override string KeyWertentwicklungNameOriginal
        {
            get { return "piTitle.nt.ass.gross"; }
        }

        /// <summary>
        /// Ruft die Entwicklung des zum Ende der Periode bestehenden Buchwerts ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwBuchwertEnde { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der zum Ende der Periode kumulierten AK/HK
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKEnde { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der AK/HK-Differenzen zum Vorjahr ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKDiffVj { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der Währungsdifferenz zum Vorjahr ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKWaehrungsdiffVj { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der Anderen Differenzen AK/HK zum Vorjahr ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKAndereDiffVj { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der Erläuterung der Differenz AK/HK zum Vorjahr ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKErlaeuterungDiffVj { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung des Zugangs des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKZugang { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der davon aktivierten Zinsen für Fremdkapital im Zugangs des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKZugangDavonZinsFremdkap { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung des Abgangs des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKAbgang { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der Umbuchungen des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKUmbuchung { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der Währungsdifferenzen des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKWaehrungsdiff { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der zum Ende der Periode kumulierten AfA ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwKumAfaEnde { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der kum. AfA Differenz zum Vorjahr ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwKumAfaDiffVj { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der kum. Währungsdifferenz AfA zum Vorjahr ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwKumAfaWaehrungsdiffVj { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der kum. AfA andere Differenz zum Vorjahr ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwKumAfaAndereDiffVj { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der kum. AfA Erläuterung Differenz zum Vorjahr ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwKumAfaErlaeuterungDiffVj { get; private set; }

        /// <summary>
        /// Ruft die Summe der Abschreibungen des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAfaSAfaSonstSumme { get; private set; }

        /// <summary>
        /// Ruft die planmäßige Abschreibung des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAfaSAfaSonstPlanmaessigAbsch { get; private set; }

        /// <summary>
        /// Ruft die außerplanmäßige Abschreibung des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAfaSAfaSonstAusserplanmaessigAbsch { get; private set; }

        /// <summary>
        /// Ruft die Sonderabschreibungen des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAfaSAfaSonstSonderAbsch { get; private set; }

        /// <summary>
        /// Ruft den Herabsetzungsbetrag des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAfaSAfaSonstHerabsetzung7gAbs2EStG { get; private set; }

        /// <summary>
        /// Ruft die nicht zuordbaren Abschreibungen des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwAfaSAfaSonstNichtZuordbar { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der erfolgsneutralen Zugänge des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwKumAfaZugang { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der erfolgsneutralen Abgänge des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwKumAfaAbgang { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der Umbuchungen der kum. AfA des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwKumAfaUmbuchung { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der Währungsdifferenz der kum. AfA des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwKumAfaWaehrungsdiff { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der Zuschreibungen des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwZuschreibungen { get; private set; }

        /// <summary>
        /// Ruft die Entwicklung der Begründung der Zuschreibungen des lfd. WJ ab.
        /// </summary>
        public XbrlAnlagenspiegelEntwicklung EntwZuschreibungenBegruendung { get; private set; }

        /// <summary>
        /// Initialisiert alle Spezialklassen.
        /// </summary>
        /// <remarks>Hinweis: diese Methode soll <b>nicht</b> von außerhalb des Konstruktors benutzt werden.</remarks>
        protected override List<XbrlAnlagenspiegelEntwicklung> InitializeCreateEntwicklungen()
        {
            // Builds one development column per child of the value-development key, then reorders
            // the columns into display groups; the order of the returned list is the column order.
            List<XbrlAnlagenspiegelEntwicklung> entw = new List<XbrlAnlagenspiegelEntwicklung>();
            // Children are visited in taxonomy order, so columns not named in the grouping below
            // keep that order at the end.
            foreach (XBRLName child in this.KeyWertentwicklung.GetFlatChilds())
            {
                string original = child.NameOriginal;
                switch (original)
                {
                    // The three flags passed to each column differ by item; text items such as the
                    // comment entries get false, false, false, and the summary columns all and
                    // accDepr.DeprPeriod get true as the first flag.
                    case "all":
                        entw.Add(this.EntwBuchwertEnde = new XbrlAnlagenspiegelEntwicklung(this, child, "Buchwert\r\nEnde", true, true, true));
                        break;
                    case "gross":
                        entw.Add(this.EntwAKHKEnde = new XbrlAnlagenspiegelEntwicklung(this, child, "AK/HK zum Ende\r\nder Periode", false, true, true));
                        break;
                    // EntwAKHKAnfang, EntwKumAfaAnfang and EntwBuchwertEndeVj are assigned here
                    // but not declared in this class, so they come from the base class.
                    case "grossCost.beginning":
                        entw.Add(this.EntwAKHKAnfang = new XbrlAnlagenspiegelEntwicklung(this, child, "AK/HK zum Anfang\r\nder Periode", false, true, true));
                        break;
                    case "gross.diff":
                        entw.Add(this.EntwAKHKDiffVj = new XbrlAnlagenspiegelEntwicklung(this, child, "AK/HK Differenz\r\nz.Vorjahr", false, false, false));
                        break;
                    case "gross.diff.currDiff":
                        entw.Add(this.EntwAKHKWaehrungsdiffVj = new XbrlAnlagenspiegelEntwicklung(this, child, "AK/HK\r\nWährungsdiff.\r\nz.Vorjahr", false, false, false));
                        break;
                    case "gross.diff.otherDiff":
                        entw.Add(this.EntwAKHKAndereDiffVj = new XbrlAnlagenspiegelEntwicklung(this, child, "AK/HK Andere\r\nDifferenz\r\nz.Vorjahr", false, false, false));
                        break;
                    case "gross.diff.otherDiff.comment":
                        entw.Add(this.EntwAKHKErlaeuterungDiffVj = new XbrlAnlagenspiegelEntwicklung(this, child, "AK/HK\r\nErläuterung\r\nDifferenz\r\nz.Vorjahr", false, false, false));
                        break;
                    case "gross.addition":
                        entw.Add(this.EntwAKHKZugang = new XbrlAnlagenspiegelEntwicklung(this, child, "AK/HK\r\nZugang", false, true, true));
                        break;
                    case "gross.addition.interest":
                        entw.Add(this.EntwAKHKZugangDavonZinsFremdkap = new XbrlAnlagenspiegelEntwicklung(this, child, "davon aktivierte\r\nZinsen für\r\nFremdkapital", false, true, false));
                        break;
                    case "gross.release":
                        entw.Add(this.EntwAKHKAbgang = new XbrlAnlagenspiegelEntwicklung(this, child, "AK/HK\r\nAbgang", false, true, true));
                        break;
                    case "gross.movements":
                        entw.Add(this.EntwAKHKUmbuchung = new XbrlAnlagenspiegelEntwicklung(this, child, "AK/HK\r\nUmbuchungen", false, true, true));
                        break;
                    case "gross.currChanges":
                        entw.Add(this.EntwAKHKWaehrungsdiff = new XbrlAnlagenspiegelEntwicklung(this, child, "AK/HK\r\nWährungsdiff.", false, false, false));
                        break;
                    case "accDepr":
                        entw.Add(this.EntwKumAfaEnde = new XbrlAnlagenspiegelEntwicklung(this, child, "kum. AfA zum\r\nEnde der\r\nPeriode", false, true, true));
                        break;
                    case "accDepr.beginning":
                        entw.Add(this.EntwKumAfaAnfang = new XbrlAnlagenspiegelEntwicklung(this, child, "kum. AfA zum\r\nAnfang der\r\nPeriode", false, true, true));
                        break;
                    case "accDepr.diff":
                        entw.Add(this.EntwKumAfaDiffVj = new XbrlAnlagenspiegelEntwicklung(this, child, "kum. AfA\r\nDifferenz\r\nz. Vorjahr", false, false, false));
                        break;
                    case "accDepr.diff.currDiff":
                        entw.Add(this.EntwKumAfaWaehrungsdiffVj = new XbrlAnlagenspiegelEntwicklung(this, child, "kum. AfA\r\nWährungsdiff.\r\nz. Vorjahr", false, false, false));
                        break;
                    case "accDepr.diff.otherDiff":
                        entw.Add(this.EntwKumAfaAndereDiffVj = new XbrlAnlagenspiegelEntwicklung(this, child, "kum. AfA\r\nandere Differenz\r\nz. Vorjahr", false, false, false));
                        break;
                    case "accDepr.diff.otherDiff.comment":
                        entw.Add(this.EntwKumAfaErlaeuterungDiffVj = new XbrlAnlagenspiegelEntwicklung(this, child, "kum. AfA\r\nErläuterung\r\nDifferenz\r\nz. Vorjahr", false, false, false));
                        break;
                    case "accDepr.DeprPeriod":
                        entw.Add(this.EntwAfaSAfaSonstSumme = new XbrlAnlagenspiegelEntwicklung(this, child, "Summe AfA und\r\nsonst. Abzüge\r\nlfd. WJ", true, true, true));
                        break;
                    case "accDepr.DeprPeriod.regular":
                        entw.Add(this.EntwAfaSAfaSonstPlanmaessigAbsch = new XbrlAnlagenspiegelEntwicklung(this, child, "planmäßige\r\nAbschreibung", false, true, false));
                        break;
                    case "accDepr.DeprPeriod.extraordinary":
                        entw.Add(this.EntwAfaSAfaSonstAusserplanmaessigAbsch = new XbrlAnlagenspiegelEntwicklung(this, child, "außerplan-\r\nmäßige\r\nAbschreibung", false, true, false));
                        break;
                    case "accDepr.DeprPeriod.impairment":
                        entw.Add(this.EntwAfaSAfaSonstSonderAbsch = new XbrlAnlagenspiegelEntwicklung(this, child, "Sonder-\r\nabschreibung", false, true, false));
                        break;
                    case "accDepr.DeprPeriod.EStG7g_2":
                        entw.Add(this.EntwAfaSAfaSonstHerabsetzung7gAbs2EStG = new XbrlAnlagenspiegelEntwicklung(this, child, "Herabsetzungs-\r\nbetrag § 7g (2)", false, true, false));
                        break;
                    case "accDepr.DeprPeriod.misc":
                        entw.Add(this.EntwAfaSAfaSonstNichtZuordbar = new XbrlAnlagenspiegelEntwicklung(this, child, "AfA nicht\r\nzuordenbar", false, true, false));
                        break;
                    case "accDepr.addition":
                        entw.Add(this.EntwKumAfaZugang = new XbrlAnlagenspiegelEntwicklung(this, child, "erfolgsneutrale\r\nZugänge\r\n(kum. AfA Zugang)", false, true, true));
                        break;
                    case "accDepr.release":
                        entw.Add(this.EntwKumAfaAbgang = new XbrlAnlagenspiegelEntwicklung(this, child, "erfolgsneutrale\r\nAbgänge\r\n(kum. AfA Abgang)", false, true, true));
                        break;
                    case "accDepr.movements":
                        entw.Add(this.EntwKumAfaUmbuchung = new XbrlAnlagenspiegelEntwicklung(this, child, "kum. AfA\r\nUmbuchungen", false, true, true));
                        break;
                    case "accDepr.currChanges":
                        entw.Add(this.EntwKumAfaWaehrungsdiff = new XbrlAnlagenspiegelEntwicklung(this, child, "kum. AfA\r\nWährungsdiff.", false, false, false));
                        break;
                    case "revaluation":
                        entw.Add(this.EntwZuschreibungen = new XbrlAnlagenspiegelEntwicklung(this, child, "Zuschreibungen", false, true, true));
                        break;
                    case "revaluation.comment":
                        entw.Add(this.EntwZuschreibungenBegruendung = new XbrlAnlagenspiegelEntwicklung(this, child, "Begründung der\r\nZuschreibungen", false, false, false));
                        break;
                    case "all_Prev_period":
                        entw.Add(this.EntwBuchwertEndeVj = new XbrlAnlagenspiegelEntwicklung(this, child, "Buchwert\r\nzum Ende\r\nder Vorperiode", false, true, true));
                        break;
                    // Any taxonomy item without a named case still becomes a column labelled with
                    // its own designation; it is not stored in a property and can only be reached
                    // through the returned list.
                    default:
                        entw.Add(new XbrlAnlagenspiegelEntwicklung(this, child, child.Bezeichnung, false, true, false));
                        break;
                }
            }
            // Each case adds a newly constructed object, so no null enters here; the removal only
            // guards the list before grouping.
            entw.RemoveAll(x => x == null);

            #region gruppierte Entwicklung
            // Group numbers start at 1; a column whose InternalGroup is still 0 has not been
            // grouped yet, which is what each ForEach below tests.
            UInt16 internalGroup = 0;

            // Properties whose taxonomy item did not occur are still null and are added anyway;
            // nulls are skipped when numbering and removed before returning.
            List<XbrlAnlagenspiegelEntwicklung> newEntwickWz31 = new List<XbrlAnlagenspiegelEntwicklung>();
            // Group 1 holds the acquisition and production cost columns from opening value through
            // changes to closing value, in that display order.
            newEntwickWz31.Add(this.EntwAKHKAnfang);
            newEntwickWz31.Add(this.EntwAKHKWaehrungsdiffVj);
            newEntwickWz31.Add(this.EntwAKHKAndereDiffVj);
            newEntwickWz31.Add(this.EntwAKHKErlaeuterungDiffVj);
            newEntwickWz31.Add(this.EntwAKHKDiffVj);
            newEntwickWz31.Add(this.EntwAKHKZugang);
            newEntwickWz31.Add(this.EntwAKHKZugangDavonZinsFremdkap);
            newEntwickWz31.Add(this.EntwAKHKAbgang);
            newEntwickWz31.Add(this.EntwAKHKUmbuchung);
            newEntwickWz31.Add(this.EntwAKHKWaehrungsdiff);
            newEntwickWz31.Add(this.EntwAKHKEnde);
            internalGroup++;
            // The check on InternalGroup == 0 matters because the list keeps growing: each pass
            // sees earlier columns again and must not renumber them.
            newEntwickWz31.ForEach(x => { if (x != null && x.InternalGroup == 0) { x.InternalGroup = internalGroup; } });

            // Group 2 holds the accumulated depreciation columns; the sum of depreciation for the
            // year comes after its breakdown rather than before it.
            newEntwickWz31.Add(this.EntwKumAfaAnfang);
            newEntwickWz31.Add(this.EntwKumAfaDiffVj);
            newEntwickWz31.Add(this.EntwKumAfaWaehrungsdiffVj);
            newEntwickWz31.Add(this.EntwKumAfaAndereDiffVj);
            newEntwickWz31.Add(this.EntwKumAfaErlaeuterungDiffVj);
            newEntwickWz31.Add(this.EntwAfaSAfaSonstPlanmaessigAbsch);
            newEntwickWz31.Add(this.EntwAfaSAfaSonstAusserplanmaessigAbsch);
            newEntwickWz31.Add(this.EntwAfaSAfaSonstSonderAbsch);
            newEntwickWz31.Add(this.EntwAfaSAfaSonstHerabsetzung7gAbs2EStG);
            newEntwickWz31.Add(this.EntwAfaSAfaSonstNichtZuordbar);
            newEntwickWz31.Add(this.EntwAfaSAfaSonstSumme);
            newEntwickWz31.Add(this.EntwKumAfaZugang);
            newEntwickWz31.Add(this.EntwKumAfaAbgang);
            newEntwickWz31.Add(this.EntwKumAfaUmbuchung);
            newEntwickWz31.Add(this.EntwKumAfaWaehrungsdiff);
            newEntwickWz31.Add(this.EntwKumAfaEnde);
            internalGroup++;
            newEntwickWz31.ForEach(x => { if (x != null && x.InternalGroup == 0) { x.InternalGroup = internalGroup; } });

            // Group 3 holds the write-ups and their explanation.
            newEntwickWz31.Add(this.EntwZuschreibungen);
            newEntwickWz31.Add(this.EntwZuschreibungenBegruendung);
            internalGroup++;
            newEntwickWz31.ForEach(x => { if (x != null && x.InternalGroup == 0) { x.InternalGroup = internalGroup; } });

            // Group 4 holds the book values at the end of this period and of the previous period.
            newEntwickWz31.Add(this.EntwBuchwertEnde);
            newEntwickWz31.Add(this.EntwBuchwertEndeVj);

            internalGroup++;
            newEntwickWz31.ForEach(x => { if (x != null && x.InternalGroup == 0) { x.InternalGroup = internalGroup; } });

            #region restliche Entwicklungen
            // Leftover columns are appended in their original order and together form group 5.
            foreach (XbrlAnlagenspiegelEntwicklung binh in entw)
            {
                if (binh == null)
                    continue;

                // Skips columns that already have a place in the groups above, so none appears
                // twice.
                if (newEntwickWz31.Contains(binh))
                    continue;

                // A leftover column with no aggregation rule is shown only if it sits directly
                // under the value-development key; deeper non-aggregating items are left out of
                // the result.
                if (binh.AggregationRule == XBRLAggregationRules.None && binh.Key.Parent != this.KeyWertentwicklung)
                    continue;

                newEntwickWz31.Add(binh);
            }
            internalGroup++;
            newEntwickWz31.ForEach(x => { if (x != null && x.InternalGroup == 0) { x.InternalGroup = internalGroup; } });
            #endregion

            // Removes the null entries left by items that do not occur in the taxonomy, so callers
            // get only real columns.
            newEntwickWz31.RemoveAll(x => x == null);
            return newEntwickWz31;
            #endregion
        }

        /// <summary>
        /// The cube key passed to the base class selects the gross table; the position and
        /// value-development keys come from the two overrides above.
        /// </summary>
        internal XbrlAnlagenspiegelTabelleBrutto(XBRLNames keyList, XBRLCategoryTypes category, BuchungBilanzTypen buchungstyp, string buchungstypText)
            : base(keyList, "cube_.nt.ass.gross", category, buchungstyp, buchungstypText)
        {
        }
    }
}
