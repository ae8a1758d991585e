/*
 * Answers version-specific questions about XBRL taxonomy names through a chain of nested
 * subclasses, each of which handles a few cases itself and passes the rest to its base class with
 * a base call. XBRLNames62 maps report sections to report-element names, looks up legal forms and
 * kinds of financial institutions, marks tax-profit positions by path or name, and filters the
 * children of choice elements for E-Bilanz and DiFin. XBRLNames61 and XBRLNames60 override the
 * version number, which file keys are read, schema references and namespaces, sign handling, and a
 * partnership legal form. The dictionaries xbrlRechtformLegalForms and
 * xbrlKindOfFinancialInstitutions are shared state, and lookups find nothing in them until they
 * have been filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        #region Name

        private partial class XBRLNames62 : XBRLNames
        {
            #region Berichtsteilstrukturen

            /// <summary>
            /// Builds a new dictionary on every call, keyed by section, whose values are the names
            /// of the report-element choice items that make up that section. GAAP and BRA share one
            /// table. FI swaps in RechKredV variants of Anhang, Bilanz and GuV and adds
            /// AnhangInstKWG. EUER has three entries of its own. Any other category gets an empty
            /// dictionary. The mapping cannot be reversed reliably, because several sections share
            /// the same element name.
            /// </summary>
            public override Dictionary<XBRLSections, string[]> GetSectionBerichtsbetandteile(XBRLCategoryTypes category)
            {
                // Because the dictionary is created here, a caller can change the result without
                // affecting later calls.
                Dictionary<XBRLSections, string[]> dic = new Dictionary<XBRLSections, string[]>();
                // GAAP and BRA are handled together, so a change to this table applies to both
                // categories.
                if (category == XBRLCategoryTypes.GAAP || category == XBRLCategoryTypes.BRA)
                {

                    dic.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.KKE" });
                    dic.Add(XBRLSections.AndereBerichtsbestandteile, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
                    dic.Add(XBRLSections.DetailinfoPosition, new string[] { "genInfo.report.id.reportElement.reportElements.KS" });
                    dic.Add(XBRLSections.Lagebericht, new string[] { "genInfo.report.id.reportElement.reportElements.L" });
                    dic.Add(XBRLSections.SteuerlicheModifikation, new string[] { "genInfo.report.id.reportElement.reportElements.STU" });
                    dic.Add(XBRLSections.SteuerlicheGewinn, new string[] { "genInfo.report.id.reportElement.reportElements.SGE" });
                    dic.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
                    dic.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle, new string[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
                    dic.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart, new string[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
                    dic.Add(XBRLSections.Haftungsverhaeltnis, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
                    // Uses the same element name as Haftungsverhaeltnis on the line above, so both
                    // sections resolve to one report element.
                    dic.Add(XBRLSections.AngabenUnterDerBilanz, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
                    dic.Add(XBRLSections.Ergebnisverwendung, new string[] { "genInfo.report.id.reportElement.reportElements.EV" });
                    // One section can cover several report elements. Here, Anhang lists four
                    // names.
                    dic.Add(XBRLSections.Anhang, new string[] { "genInfo.report.id.reportElement.reportElements.NA", "genInfo.report.id.reportElement.reportElements.BAL", "genInfo.report.id.reportElement.reportElements.BAK", "genInfo.report.id.reportElement.reportElements.SA" });
                    dic.Add(XBRLSections.Bilanz, new string[] { "genInfo.report.id.reportElement.reportElements.B", "genInfo.report.id.reportElement.reportElements.EB" });
                    dic.Add(XBRLSections.GewinnUndVerlustrechnung, new string[] { "genInfo.report.id.reportElement.reportElements.GuV" });
                    dic.Add(XBRLSections.Eigenkapitalspiegel, new string[] { "genInfo.report.id.reportElement.reportElements.EKE" });
                    dic.Add(XBRLSections.KapitalflussrechnungDRS21, new string[] { "genInfo.report.id.reportElement.reportElements.CFS" });
                    // Shares the element name used by AndereBerichtsbestandteile.
                    dic.Add(XBRLSections.ZusatzinformationKreditwuerdigkeitspruefung, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
                    dic.Add(XBRLSections.SteuerlicherBetriebsvermoegensvergleich, new string[] { "genInfo.report.id.reportElement.reportElements.BVV" });
                }
                else if (category == XBRLCategoryTypes.FI)
                {

                    // Most entries repeat the GAAP/BRA table. The FI-specific changes begin at
                    // AnhangRechKredV further down.
                    dic.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.KKE" });
                    dic.Add(XBRLSections.AndereBerichtsbestandteile, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
                    dic.Add(XBRLSections.DetailinfoPosition, new string[] { "genInfo.report.id.reportElement.reportElements.KS" });
                    dic.Add(XBRLSections.Lagebericht, new string[] { "genInfo.report.id.reportElement.reportElements.L" });
                    dic.Add(XBRLSections.SteuerlicheModifikation, new string[] { "genInfo.report.id.reportElement.reportElements.STU" });
                    dic.Add(XBRLSections.SteuerlicheGewinn, new string[] { "genInfo.report.id.reportElement.reportElements.SGE" });
                    dic.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
                    dic.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle, new string[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
                    dic.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart, new string[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
                    dic.Add(XBRLSections.Haftungsverhaeltnis, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
                    dic.Add(XBRLSections.AngabenUnterDerBilanz, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
                    dic.Add(XBRLSections.Ergebnisverwendung, new string[] { "genInfo.report.id.reportElement.reportElements.EV" });
                    dic.Add(XBRLSections.Eigenkapitalspiegel, new string[] { "genInfo.report.id.reportElement.reportElements.EKE" });
                    dic.Add(XBRLSections.KapitalflussrechnungDRS21, new string[] { "genInfo.report.id.reportElement.reportElements.CFS" });
                    // Takes the place of the plain Anhang entry for this category, using the same
                    // four element names.
                    dic.Add(XBRLSections.AnhangRechKredV, new string[] { "genInfo.report.id.reportElement.reportElements.NA", "genInfo.report.id.reportElement.reportElements.BAL", "genInfo.report.id.reportElement.reportElements.BAK", "genInfo.report.id.reportElement.reportElements.SA" });
                    dic.Add(XBRLSections.BilanzRechKredV, new string[] { "genInfo.report.id.reportElement.reportElements.B", "genInfo.report.id.reportElement.reportElements.EB" });
                    dic.Add(XBRLSections.GewinnUndVerlustrechnungRechKredV, new string[] { "genInfo.report.id.reportElement.reportElements.GuV" });
                    // The SA element appears here and also in the AnhangRechKredV entry, so both
                    // sections point to it.
                    dic.Add(XBRLSections.AnhangInstKWG, new string[] { "genInfo.report.id.reportElement.reportElements.SA" });
                    dic.Add(XBRLSections.SteuerlicherBetriebsvermoegensvergleich, new string[] { "genInfo.report.id.reportElement.reportElements.BVV" });
                }
                else if (category == XBRLCategoryTypes.EUER)
                {

                    // For EUER the SteuerlicheGewinn section points to EUES, not to the SGE
                    // element used by the balance-sheet categories.
                    dic.Add(XBRLSections.SteuerlicheGewinn, new string[] { "genInfo.report.id.reportElement.reportElements.EUES" });
                    dic.Add(XBRLSections.BetrieblicherGewinnVerlust, new string[] { "genInfo.report.id.reportElement.reportElements.EUEB" });
                    dic.Add(XBRLSections.ErgaenzendeAngaben, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
                }
                // Categories other than GAAP, BRA, FI and EUER reach this line with the dictionary
                // still empty.
                return dic;
            }

            #endregion

            #region Abfragen b¯rokratischer Namen

            public override XBRLLegalForms GetRechtsformLegalForm(string rechtsformNameOriginal)
            {
                // If the name is not in the dictionary, TryGetValue sets form to the enum's
                // default value, so an unknown name returns that default and raises no exception.
                xbrlRechtformLegalForms.TryGetValue(rechtsformNameOriginal, out XBRLLegalForms form);
                return form;
            }

            public override XBRLKindOfFinancialInstitutions GetKindOfFinancialInstitutions(string kindOfFinancialNameOriginal)
            {
                // Uses the same lookup pattern as GetRechtsformLegalForm: an unknown name yields
                // the default value of XBRLKindOfFinancialInstitutions.
                xbrlKindOfFinancialInstitutions.TryGetValue(kindOfFinancialNameOriginal, out XBRLKindOfFinancialInstitutions form);
                return form;
            }

            #endregion

            #region Spezielle Abfragen

            /// <summary>
            /// Compares the full slash-separated Path, not NameOriginal, so the element matches
            /// only under this exact parent chain.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override bool IsStGewJahresfehlbetrag(XBRLName xn)
            {
                if (xn == null) throw new ArgumentNullException("xn");
                if (xn.Path == "fpl/fpl.netIncome") return true;
                return false;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override bool IsStGewBruttoVerlustNachNetto(XBRLName xn)
            {
                if (xn == null) throw new ArgumentNullException("xn");
                // Also an exact Path comparison, here under the fplgm.netmethod parent.
                if (xn.Path == "fplgm.netmethod/fplgm.net") return true;
                return false;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override bool StGewVorzeichenwechsel(XBRLName xn)
            {
                // For EUER names the result depends only on the section and area: true only for
                // SteuerlicheGewinn with Bereich A. The path list below is never consulted for
                // them.
                if (xn == null) throw new ArgumentNullException("xn");
                if (xn.CategoryType == XBRLCategoryTypes.EUER)
                {
                    if (xn.SectionType == XBRLSections.SteuerlicheGewinn && xn.Bereich == Vallalia.GliederungBereich.A)
                        return true;
                    return false;
                }

                // All other categories are decided by an exact match on the full path. A name
                // moved to another parent in the tree would no longer match.
                string path = xn.Path;
                switch (path)
                {
                    case "fpl/fpl.deductions/fpl.deductions.nonTaxableProfitsIncomeTax":
                    case "fpl/fpl.deductions/fpl.deductions.nonTaxableProfitsIncomeTax/fpl.deductions.nonTaxableProfitsIncomeTax.investmentGrants":
                    case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsDBA":
                    case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsEStG3_40":
                    case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsSolmeRexG8b":
                    case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsSolmeRexG8b/fpl.deductions.taxFreeProfitsSolmeRexG8b.sub1_2":
                    case "fpl/fpl.deductions/fpl.deductions.taxFrerProfitsOther":
                    case "fpl/fpl.deductions/fpl.deductions.jobConditChildcareCosts":
                    case "fpl/fpl.deductions/fpl.deductions.InvestmentDeductionEStG7g":
                    case "fpl/fpl.deductions/fpl.deductions.InvestmentDeductionEStG7g/fpl.deductions.InvestmentDeductionEStG7g.currYear":
                    case "fpl/fpl.deductions/fpl.deductions.Other":
                    case "fpl/fpl.deductions/fpl.deductions.EarningsStrippingRuleEStG4h":
                    case "fpl/fpl.additions/fpl.additions.nonDeductableDeductionsESTG3c":
                    case "fpl/fpl.additions/fpl.additions.nonDeductableDeductionsESTG3c/fpl.additions.nonDeductableDeductionsESTG3c.sub2":
                    case "fpl/fpl.additions/fpl.additions.SolmeRexG8b":
                    case "fpl/fpl.additions/fpl.additions.EStG4_4a":
                    case "fpl/fpl.additions/fpl.additions.nonDeductableExpEStG4_5EStG4_7":
                    case "fpl/fpl.additions/fpl.additions.tradeTaxEStG4_5b":
                    case "fpl/fpl.additions/fpl.additions.releaseBalancePosEStG4g":
                    case "fpl/fpl.additions/fpl.additions.EarningsStrippingRuleEStG4h":
                    case "fpl/fpl.additions/fpl.additions.profitMarkupEStG6b_7":
                    case "fpl/fpl.additions/fpl.additions.profitMarkupEStG6b_10":
                    case "fpl/fpl.additions/fpl.additions.releaseInvestmentDeductionEStG7g_2":
                    case "fpl/fpl.additions/fpl.additions.OtherEgAO160":
                    case "fpl/fpl.fiscalCorrectonsTaxGroup/fpl.fiscalCorrectonsTaxGroup.ProfitRecordedWithParent":
                    case "fpl/fpl.fiscalCorrectonsTaxGroup/fpl.fiscalCorrectonsTaxGroup.LossCompensationByParent":
                    case "fplgm.netmethod/fplgm.addPartnerships":
                    case "fplgm.netmethod/fplgm.dedPartnerships":
                    case "fplgm.netmethod/fplgm.correctionsEStG3_40EStG3c_2SolmeRexG8b":
                        // All the case labels above share this single return through C# case
                        // stacking. Adding a path only needs another label.
                        return true;
                }
                // Any path not listed, including a null Path, returns false.
                return false;
            }

            /// <summary>
            /// Matches on NameOriginal, not Path, so each of the four names counts wherever it sits
            /// in the tree. They cover both fpl and cbaF elements.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override bool StGew40Prozent(XBRLName xn)
            {
                if (xn == null) throw new ArgumentNullException("xn");
                if (xn.NameOriginal == "fpl.deductions.taxFreeProfitsEStG3_40") return true;
                if (xn.NameOriginal == "fpl.additions.nonDeductableDeductionsESTG3c.sub2") return true;
                if (xn.NameOriginal == "cbaF.deductions.taxFreeProfitsEStG3_40_SolmeRexG8b") return true;
                if (xn.NameOriginal == "cbaF.additions.nonDeductableDeductionsEStG3c_2_SolmeRexG8b") return true;
                return false;
            }

            /// <summary>
            /// First checks that xn is a single- or multiple-choice element. It then tries the
            /// helper for the given program. A helper returns false when it has no special rule for
            /// the element, and in that case the base implementation answers. Programs other than
            /// EBilanz and DiFin go straight to the base.
            /// </summary>
            public override IEnumerable<XBRLName> GetChoiceItems(XBRLName xn, XbrlPrograms program, Abschlussarten abschluss)
            {
                if (xn == null) throw new ArgumentNullException("xn");
                // Any other data type is rejected with an ArgumentException naming the parameter
                // xn.
                if (xn.DataType != XBRLTypes.SingleChoice && xn.DataType != XBRLTypes.MultipleChoice) throw new ArgumentException("Es wurde kein Auswahlelement angegeben.", "xn");
                if (program == XbrlPrograms.EBilanz)
                {
                    // When the E-Bilanz helper has no rule, this if fails and control falls
                    // through to the base call at the end.
                    if (GetChoiceItemsEBilanz(xn, out List<XBRLName> result))
                        return result;
                }
                else if (program == XbrlPrograms.DiFin && GetChoiceItemsDiFin(xn, abschluss, out List<XBRLName> result))
                {
                    return result;
                }
                // Reached when the helper returned false or when the program is neither EBilanz
                // nor DiFin.
                return base.GetChoiceItems(xn, program, abschluss);
            }

            /// <summary>
            /// Classifies the parent with GetXbrlKeyGcd. The report-element list gets its own
            /// filter. A fixed set of other choice lists is filtered only by permission. Any other
            /// element gets an empty list and false, so the caller uses its fallback.
            /// </summary>
            private bool GetChoiceItemsEBilanz(XBRLName xn, out List<XBRLName> l)
            {
                XbrlKeyGcd gcd = GetXbrlKeyGcd(xn);
                if (gcd == XbrlKeyGcd.Berichtsbestandteile)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName p in xn.Childs)
                    {
                        // A bitwise AND against the flag. If NotPermittedFor contains
                        // EinreichungAnFinanzverwaltung together with any other flags, the result
                        // is nonzero and the child is skipped.
                        if ((p.NotPermittedFor & XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung) != 0) continue;
                        // Reusing gcd for the child is harmless, because after the loop the method
                        // returns true without checking the parent's classification again.
                        gcd = GetXbrlKeyGcd(p);
                        // The micro-GuV element and both EUER report elements are excluded by
                        // classification before the name-based list below.
                        if (gcd == XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG) continue;
                        if (gcd == XbrlKeyGcd.BerichtsbestandteileEUEB) continue;
                        if (gcd == XbrlKeyGcd.BerichtsbestandteileEUES) continue;
                        // A continue inside this switch goes on to the next child of the foreach,
                        // so each listed name bypasses the Add below.
                        switch (p.NameOriginal)
                        {
                            //zeigt nur die Elemente an, die man auch steuerlichen Abschluss einreichen kann
                            case "genInfo.report.id.reportElement.reportElements.L": continue;
                            case "genInfo.report.id.reportElement.reportElements.ZL": continue;
                            case "genInfo.report.id.reportElement.reportElements.BA": continue;
                            case "genInfo.report.id.reportElement.reportElements.BP": continue;
                            case "genInfo.report.id.reportElement.reportElements.BAK": continue;
                            case "genInfo.report.id.reportElement.reportElements.NA": continue;
                            case "genInfo.report.id.reportElement.reportElements.CFS": continue;
                            case "genInfo.report.id.reportElement.reportElements.EKE": continue;
                            case "genInfo.report.id.reportElement.reportElements.SEF": continue;
                            case "genInfo.report.id.reportElement.reportElements.SB": continue;
                            case "genInfo.report.id.reportElement.reportElements.ARB": continue;
                            case "genInfo.report.id.reportElement.reportElements.S": continue;
                            case "genInfo.report.id.reportElement.reportElements.BVV": continue;
                        }
                        // Reached only by children that passed the permission flag, the three
                        // classification checks and the name list.
                        l.Add(p);
                    }
                    return true;
                }
                // For these seven choice lists the only filter is the permission flag. Every other
                // child is kept in its original order.
                if (gcd == XbrlKeyGcd.UnternehmensinformationRechtsform
                    || gcd == XbrlKeyGcd.UnternehmensinformationFruehereRechtsform
                    || gcd == XbrlKeyGcd.IdentifikationKonsolidierungsumfang
                    || gcd == XbrlKeyGcd.GuVFormat
                    || gcd == XbrlKeyGcd.Bilanzierungsstandard
                    || gcd == XbrlKeyGcd.Bilanzart
                    || gcd == XbrlKeyGcd.IdentifikationArtDesBerichts)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName p in xn.Childs)
                    {
                        if ((p.NotPermittedFor & XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung) != 0) continue;
                        l.Add(p);
                    }
                    return true;

                }
                // The out parameter must be assigned on every path. An empty list with false tells
                // GetChoiceItems to fall back to the base class.
                l = new List<XBRLName>();
                return false;
            }

            /// <summary>
            /// Filters choice children for DiFin according to whether the statement kind is Guv.
            /// Every matched parent returns true, even when the list comes out empty, so the base
            /// class is not consulted for it. Only unmatched parents, and a Konsolidierungsumfang
            /// with no target, return false.
            /// </summary>
            private bool GetChoiceItemsDiFin(XBRLName xn, Abschlussarten abschluss, out List<XBRLName> l)
            {
                XbrlKeyGcd gcd = GetXbrlKeyGcd(xn);
                // Report type: with Guv, only the EUER child is kept. Otherwise only the JA child
                // is kept. For example, with Guv a child classified as JA enters the first branch,
                // fails the EUER test and is skipped.
                if (gcd == XbrlKeyGcd.IdentifikationArtDesBerichts)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName p in xn.Childs)
                    {
                        gcd = GetXbrlKeyGcd(p);
                        // The continue statements in both branches are the last step of the loop
                        // body anyway, so children matching neither branch are dropped as well.
                        if (abschluss == Abschlussarten.Guv)
                        {
                            if (gcd == XbrlKeyGcd.IdentifikationArtDesBerichtsEUER) l.Add(p);
                            continue;
                        }
                        else if (gcd == XbrlKeyGcd.IdentifikationArtDesBerichtsJA)
                        {
                            l.Add(p);
                            continue;
                        }
                    }
                    return true;
                }

                // Report elements: Guv keeps the two EUER elements and Andere. Any other kind
                // keeps the six balance-sheet related classifications listed in the else branch.
                if (gcd == XbrlKeyGcd.Berichtsbestandteile)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName p in xn.Childs)
                    {
                        gcd = GetXbrlKeyGcd(p);
                        if (abschluss == Abschlussarten.Guv)
                        {
                            // A child with any other classification leaves this switch without an
                            // Add and reaches the end of the loop body, so it is not listed.
                            switch (gcd)
                            {
                                case XbrlKeyGcd.BerichtsbestandteileEUEB:
                                case XbrlKeyGcd.BerichtsbestandteileEUES:
                                case XbrlKeyGcd.BerichtsbestandteileAndere:
                                    l.Add(p);
                                    continue;
                            }
                        }
                        else
                        {
                            // Here break leaves the switch and reaches the Add, while default
                            // skips the child. Adding a kept classification means adding another
                            // case with break.
                            switch (gcd)
                            {
                                case XbrlKeyGcd.BerichtsbestandteileBilanz: break;
                                case XbrlKeyGcd.BerichtsbestandteileEroeffnungsbilanzOhneGuV: break;
                                case XbrlKeyGcd.BerichtsbestandteileGuv: break;
                                case XbrlKeyGcd.BerichtsbestandteileErgebnisverwendung: break;
                                case XbrlKeyGcd.BerichtsbestandteileKontensaldenZuPosition: break;
                                case XbrlKeyGcd.BerichtsbestandteileAndere: break;
                                default: continue;
                            }
                            l.Add(p);
                            continue;
                        }
                    }
                    return true;
                }
                // Balance-sheet type: only non-Guv statements get entries. With Guv the list stays
                // empty but true is still returned.
                if (gcd == XbrlKeyGcd.Bilanzart)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName p in xn.Childs)
                    {
                        gcd = GetXbrlKeyGcd(p);
                        if (abschluss != Abschlussarten.Guv)
                        {
                            // Mixes classification checks with three literal names, so those three
                            // entries depend on exact NameOriginal spelling.
                            if (gcd == XbrlKeyGcd.BilanzartJahresabschluss
                                || gcd == XbrlKeyGcd.BilanzartEroeffnungsbilanz
                                || p.NameOriginal == "genInfo.report.id.statementType.statementType.ZW"
                                || p.NameOriginal == "genInfo.report.id.statementType.statementType.UJ"
                                || p.NameOriginal == "genInfo.report.id.statementType.statementType.S")
                                l.Add(p);
                        }
                    }
                    return true;
                }
                // Industry lists keep only children that GetXbrlBranche maps to Kerntaxonomie or
                // LUF.
                if (gcd == XbrlKeyGcd.Branchen || gcd == XbrlKeyGcd.BrancheFuehrend)
                {
                    bool isBrancheFuehrend = (gcd == XbrlKeyGcd.BrancheFuehrend);
                    l = new List<XBRLName>();
                    foreach (XBRLName p in xn.Childs)
                    {
                        // Only the leading-industry list under Guv is left empty. For example, Guv
                        // with Branchen gives isBrancheFuehrend false, so the condition holds and
                        // children are still filtered.
                        if (abschluss != Abschlussarten.Guv || !isBrancheFuehrend)
                        {
                            XBRLBranchen b = GetXbrlBranche(p.NameOriginal);
                            if (b == XBRLBranchen.Kerntaxonomie || b == XBRLBranchen.LUF)
                                l.Add(p);
                        }
                    }
                    return true;
                }

                // Profit-and-loss format does not depend on abschluss: only the total-cost and
                // cost-of-sales children are kept.
                if (gcd == XbrlKeyGcd.GuVFormat)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName p in xn.Childs)
                    {
                        gcd = GetXbrlKeyGcd(p);
                        if (gcd == XbrlKeyGcd.GuVFormatGesamtkostenverfahren || gcd == XbrlKeyGcd.GuVFormatUmsatzkostenverfahren)
                            l.Add(p);
                    }
                    return true;
                }

                // Accounting standard: with Guv nothing is added and an empty list returns.
                // Otherwise only the three German commercial and tax law classifications are kept.
                if (gcd == XbrlKeyGcd.Bilanzierungsstandard)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName p in xn.Childs)
                    {
                        gcd = GetXbrlKeyGcd(p);
                        if (abschluss != Abschlussarten.Guv)
                        {
                            switch (gcd)
                            {
                                case XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht: break;
                                case XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz: break;
                                case XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht: break;
                                default: continue;
                            }
                            l.Add(p);
                        }
                    }
                    return true;
                }

                // Consolidation scope has a rule only for Guv. The list then holds the single
                // element found by the GetXbrlKeyGcd overload that takes a key.
                if (gcd == XbrlKeyGcd.IdentifikationKonsolidierungsumfang && abschluss == Abschlussarten.Guv)
                {
                    XBRLName xnN = GetXbrlKeyGcd(XbrlKeyGcd.IdentifikationKonsolidierungsumfangNichtEinzel);
                    // If that element does not exist in this taxonomy, execution falls through to
                    // the empty list and false, so the base class decides.
                    if (xnN != null)
                    {
                        l = new List<XBRLName>();
                        l.Add(xnN);
                        return true;
                    }
                }

                l = new List<XBRLName>();
                return false;
            }

            #endregion
        }

        #endregion

        #region Version 61

        /// <summary>
        /// Builds on XBRLNames60. It changes the version number, which file keys are read, the
        /// schema references and namespaces per category, and adds one path to the sign rule.
        /// </summary>
        [Serializable]
        private class XBRLNames61 : XBRLNames60
        {
            #region Konstruktor

            /// <summary>
            /// Only forwards path and fileName to the base constructor. All loading is done there.
            /// </summary>
            internal XBRLNames61(string path, string fileName) : base(path, fileName) { }

            #endregion

            #region Version

            /// <summary>
            /// Das Versionsnummer von der E-Bilanz.
            /// </summary>
            public override EBilanzVersionen Version { get { return EBilanzVersionen.E509R15; } }


            #endregion

            #region Lesen

            /// <summary>
            /// Gives a fixed answer for four names. Two return true and two return false, whatever
            /// the base would decide. Every other key is passed to the base.
            /// </summary>
            protected override bool ReadFileKey(XBRLName xbrl)
            {
                switch (xbrl.NameOriginal)
                {
                    case "genInfo.company.id.shareholder.FirstName":
                        return true; //anstelle von genInfo.company.id.shareholder.givenName
                    case "is.netIncome.regular.fin.netParticipation.amortFinanc.financials":
                        return true; //anstelle von is.netIncome.regular.fin.netParticipation.amortFinanc
                    // This case label has no statement of its own, so it shares the return false
                    // on the next line.
                    case "is.netIncome.regular.operatingTC.grossTradingProfit.materialServices.material.additPurchCost": 
                    case "is.netIncome.regular.operatingCOGS.materialServices.material.additPurchCost": return false;
                }
                return base.ReadFileKey(xbrl);
            }
            #endregion

            #region Sonderbehandlungen


            /// <summary>
            /// Returns the schema reference for the four categories GCD, GAAP, BRA and FI. Any
            /// other category, such as EUER, throws InvalidOperationException, so callers must only
            /// ask for these four.
            /// </summary>
            public override string GetXmlXLink(XBRLCategoryTypes category)
            {
                if (category == XBRLCategoryTypes.GCD) return @"http://www.xbrl.de/taxonomies/de-gcd-2017-04-01/de-gcd-2017-04-01-shell.xsd";
                if (category == XBRLCategoryTypes.GAAP) return @"http://www.xbrl.de/taxonomies/de-gaap-ci-2017-04-01/de-gaap-ci-2017-04-01-shell-fiscal.xsd";
                if (category == XBRLCategoryTypes.BRA) return @"http://www.xbrl.de/taxonomies/de-bra-2017-04-01/de-bra-2017-04-01-shell-fiscal.xsd";
                if (category == XBRLCategoryTypes.FI) return @"http://www.xbrl.de/taxonomies/de-fi-2017-04-01/de-fi-2017-04-01-shell-staffelform-fiscal.xsd";
                throw new InvalidOperationException("Categorie " + category.ToString() + " noch ohne xlink.");
            }

            /// <summary>
            /// When fullname is false, returns the short namespace identifier. Otherwise returns
            /// the full namespace URI. Both forms are defined for the same four categories as
            /// GetXmlXLink.
            /// </summary>
            public override string GetXmlXmlNs(XBRLCategoryTypes category, bool fullname)
            {
                if (category == XBRLCategoryTypes.GCD)
                {
                    if (fullname == false) return @"de-gcd-2017-04-01";
                    return @"http://www.xbrl.de/taxonomies/de-gcd-2017-04-01";
                }
                if (category == XBRLCategoryTypes.GAAP)
                {
                    if (fullname == false) return @"de-gaap-ci-2017-04-01";
                    return @"http://www.xbrl.de/taxonomies/de-gaap-ci-2017-04-01";
                }
                if (category == XBRLCategoryTypes.BRA)
                {
                    if (fullname == false) return @"de-bra-2017-04-01";
                    return @"http://www.xbrl.de/taxonomies/de-bra-2017-04-01";
                }
                if (category == XBRLCategoryTypes.FI)
                {
                    if (fullname == false) return @"de-fi-2017-04-01";
                    return @"http://www.xbrl.de/taxonomies/de-fi-2017-04-01";
                }
                // Reached only for categories without a namespace here. Like the xlink lookup, it
                // throws instead of returning null.
                throw new InvalidOperationException("Categorie " + category.ToString() + " noch ohne xmlns.");
            }

            /// <summary>
            /// Adds one current-year investment deduction path and then defers to the base
            /// implementation for every other name, including the null check repeated there.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override bool StGewVorzeichenwechsel(XBRLName xn)
            {
                if (xn == null) throw new ArgumentNullException("xn");
                string path = xn.Path;
                if (path == "fpl/fpl.deductions/fpl.deductions.InvestmentDeductionEStG7g/fpl.deductions.InvestmentDeductionEStG7g.currYear")
                    return true;
                return base.StGewVorzeichenwechsel(xn);
            }

            #endregion
        }

        #endregion

        #region Version 60

        [Serializable]
        private partial class XBRLNames60 : XBRLNames54
        {
            #region Konstruktor

            /// <summary>
            /// Only forwards path and fileName to the base constructor.
            /// </summary>
            internal XBRLNames60(string path, string fileName) : base(path, fileName) { }

            #endregion

            #region Version

            /// <summary>
            /// Das Versionsnummer von der E-Bilanz.
            /// </summary>
            public override EBilanzVersionen Version { get { return EBilanzVersionen.E509A; } }
            #endregion

            #region Rechtsformen

            /// <summary>
            /// Names of the Mitunternehmer entries in the current and former legal-status choice
            /// lists, used by InitXBRLRechtformLegalForms and GetXbrlRechtsform below.
            /// </summary>
            const string rfMitunternehmerLegalStatus = "genInfo.company.id.legalStatus.legalStatus.MU";
            const string rfMitunternehmerFormerStatus = "genInfo.company.id.legalStatus.formerStatus.MU";

            /// <summary>
            /// Adds the Mitunternehmer entry before the base initialisation runs, and only when the
            /// taxonomy contains that name.
            /// </summary>
            protected override void InitXBRLRechtformLegalForms()
            {
                // The three flags are combined with a bitwise OR, so a caller testing for any one
                // of EU, SolmeRex or PG will match this legal form.
                if (TryGetXbrl(rfMitunternehmerLegalStatus, out var xbrlLegalStatus)) xbrlRechtformLegalForms.Add(xbrlLegalStatus.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                base.InitXBRLRechtformLegalForms();
            }
            #endregion

            #region Rechtsformen Besonderheiten

            /// <summary>
            /// The three Mitunternehmerschaft legal forms map to the MU entry.
            /// fuerFruehereRechtsform chooses between the former-status name and the current-status
            /// name. Any other legal form, or an MU entry missing from the taxonomy, is answered by
            /// the base.
            /// </summary>
            public override XBRLName GetXbrlRechtsform(Vallalia.Rechtsformen rechtsform, bool fuerFruehereRechtsform)
            {
                if (rechtsform == Vallalia.Rechtsformen.FreierBerufMitunternehmerschaft || rechtsform == Vallalia.Rechtsformen.GewerblichMitunternehmerschaft || rechtsform == Vallalia.Rechtsformen.LandUndForstwAchtsClichMitunternehmerschaft)
                { 
                    XBRLName xn = null;
                    if (!fuerFruehereRechtsform) TryGetXbrl(rfMitunternehmerLegalStatus, out xn); else TryGetXbrl(rfMitunternehmerFormerStatus, out xn);
                    // If the lookup leaves xn null, execution continues to the base mapping, so a
                    // taxonomy without the MU entry still gets an answer.
                    if (xn != null) return xn;
                }
                return base.GetXbrlRechtsform(rechtsform, fuerFruehereRechtsform);
            }

            public override Vallalia.Rechtsformen GetXbrlRechtsform(XBRLName name)
            {
                // Only delegates to the base. The reverse mapping from name to legal form has no
                // special case in this version.
                return base.GetXbrlRechtsform(name); ;
            }
            #endregion
        }

        #endregion
    }
}
