/*
 * Answers taxonomy queries for this taxonomy set. It looks up a financial-institution kind by its
 * original name. It classifies elements for the trade-tax profit calculation by exact path or
 * original name. It also narrows the child options of single- and multiple-choice elements for the
 * EBilanz and DiFin programs. The choice filtering runs in two steps. A program-specific helper
 * first reports whether it has a rule for the element's key and builds the list. Only when it has
 * no rule does the call fall back to the base class implementation.
 */
using Vallalia.Rechnungswesen.Xbrl.XbrlKeys;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        private partial class XBRLNames54 : XBRLNames
        {

            /// <summary>
            /// Resolves an institution kind from the lookup table keyed by original name.
            /// </summary>
            public override XBRLKindOfFinancialInstitutions GetKindOfFinancialInstitutions(string kindOfFinancialNameOriginal)
            {
                XBRLKindOfFinancialInstitutions bank;
                // The success flag of TryGetValue is ignored. For an unknown name the out variable
                // keeps the default value of its type, and that default is returned instead of an
                // exception being thrown.
                xbrlKindOfFinancialInstitutions.TryGetValue(kindOfFinancialNameOriginal, out bank);
                return bank;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool IsStGewJahresfehlbetrag(XBRLName xn)
            {
                // Matches the full path with ordinal, case-sensitive string equality. An element
                // with the same name under a different parent does not qualify.
                if (xn == null)
                    throw new ArgumentNullException("xn");
                return xn.Path == @"fpl/fpl.netIncome";
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool IsStGewBruttoVerlustNachNetto(XBRLName xn)
            {                
                // Uses the same exact-path test as the check above, but on the net-method branch
                // of the tree.
                if (xn == null)
                    throw new ArgumentNullException("xn");

                return xn.Path == @"fplgm.netmethod/fplgm.net";
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool StGewVorzeichenwechsel(XBRLName xn)
            {
                // Decides whether an element's value must enter the trade-tax profit calculation
                // with its sign reversed.
                if (xn == null)
                    throw new ArgumentNullException("xn");
                // Cash-basis (EUER) elements are judged only by section and area, so the path list
                // below is never consulted for them. Such an element returns true only if it is in
                // the tax profit section and in the EUER other-information area.
                if (xn.CategoryType == XBRLCategoryTypes.EUER)
                {
                    if (xn.SectionType == XBRLSections.SteuerlicheGewinn && xn.Bereich == GliederungBereich.EuerAnsatzSonstigeAngabe)
                        return true;
                    return false;
                }
                // For every other category, only the listed full paths return true. These are
                // deductions, additions, tax-group corrections and net-method partnership
                // corrections. Any unlisted path falls through to false.
                switch (xn.Path)
                {
                    case @"fpl/fpl.deductions/fpl.deductions.nonTaxableProfitsIncomeTax":
                    case @"fpl/fpl.deductions/fpl.deductions.nonTaxableProfitsIncomeTax/fpl.deductions.nonTaxableProfitsIncomeTax.investmentGrants":
                    case @"fpl/fpl.deductions/fpl.deductions.taxFreeProfitsDBA":
                    case @"fpl/fpl.deductions/fpl.deductions.taxFreeProfitsEStG3_40":
                    case @"fpl/fpl.deductions/fpl.deductions.taxFreeProfitsSolmeRexG8b":
                    case @"fpl/fpl.deductions/fpl.deductions.taxFreeProfitsSolmeRexG8b/fpl.deductions.taxFreeProfitsSolmeRexG8b.sub1_2":
                    case @"fpl/fpl.deductions/fpl.deductions.taxFrerProfitsOther":
                    case @"fpl/fpl.deductions/fpl.deductions.jobConditChildcareCosts":
                    case @"fpl/fpl.deductions/fpl.deductions.InvestmentDeductionEStG7g":
                    case @"fpl/fpl.deductions/fpl.deductions.Other":
                    case @"fpl/fpl.deductions/fpl.deductions.EarningsStrippingRuleEStG4h":

                    // Addition paths share the same true result as the deductions above.
                    case @"fpl/fpl.additions/fpl.additions.nonDeductableDeductionsESTG3c":
                    case @"fpl/fpl.additions/fpl.additions.nonDeductableDeductionsESTG3c/fpl.additions.nonDeductableDeductionsESTG3c.sub2":
                    case @"fpl/fpl.additions/fpl.additions.SolmeRexG8b":
                    case @"fpl/fpl.additions/fpl.additions.EStG4_4a":
                    case @"fpl/fpl.additions/fpl.additions.nonDeductableExpEStG4_5EStG4_7":
                    case @"fpl/fpl.additions/fpl.additions.tradeTaxEStG4_5b":
                    case @"fpl/fpl.additions/fpl.additions.releaseBalancePosEStG4g":
                    case @"fpl/fpl.additions/fpl.additions.EarningsStrippingRuleEStG4h":
                    case @"fpl/fpl.additions/fpl.additions.profitMarkupEStG6b_7":
                    case @"fpl/fpl.additions/fpl.additions.profitMarkupEStG6b_10":
                    case @"fpl/fpl.additions/fpl.additions.releaseInvestmentDeductionEStG7g_2":
                    case @"fpl/fpl.additions/fpl.additions.OtherEgAO160":

                    // Tax-group corrections, recorded with or compensated by the parent, also
                    // reverse sign.
                    case @"fpl/fpl.fiscalCorrectonsTaxGroup/fpl.fiscalCorrectonsTaxGroup.ProfitRecordedWithParent":
                    case @"fpl/fpl.fiscalCorrectonsTaxGroup/fpl.fiscalCorrectonsTaxGroup.LossCompensationByParent":

                    // These net-method paths sit outside the fpl tree but are treated the same
                    // way.
                    case @"fplgm.netmethod/fplgm.addPartnerships":
                    case @"fplgm.netmethod/fplgm.dedPartnerships":
                    case @"fplgm.netmethod/fplgm.correctionsEStG3_40EStG3c_2SolmeRexG8b":
                        return true;
                }
                return false;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool StGew40Prozent(XBRLName xn)
            {
                // Compares NameOriginal rather than Path, so a listed element matches wherever it
                // sits in the tree. The list includes names from both the fpl and the cbaF
                // branches.
                if (xn == null)
                    throw new ArgumentNullException("xn");
                return xn.NameOriginal == @"fpl.deductions.taxFreeProfitsEStG3_40" ||
                    xn.NameOriginal == @"fpl.additions.nonDeductableDeductionsESTG3c.sub2" ||
                    xn.NameOriginal == @"cbaF.deductions.taxFreeProfitsEStG3_40_SolmeRexG8b" ||
                    xn.NameOriginal == @"cbaF.additions.nonDeductableDeductionsEStG3c_2_SolmeRexG8b";
            }

            /// <summary>
            /// Returns the allowed options of a choice element, filtered for the target program
            /// and, for DiFin, the statement kind. An element whose data type is neither
            /// SingleChoice nor MultipleChoice is rejected. For any program other than EBilanz or
            /// DiFin the base result is returned unchanged.
            /// </summary>
            public override IEnumerable<XBRLName> GetChoiceItems(XBRLName xn, XbrlPrograms program, Abschlussarten abschluss)
            {
                if (xn == null)
                    throw new ArgumentNullException("xn");
                if (xn.DataType != XBRLTypes.SingleChoice && xn.DataType != XBRLTypes.MultipleChoice)
                    throw new ArgumentException("Es wurde kein Auswahlelement angegeben.", "xn");

                if (program == XbrlPrograms.EBilanz)
                {
                    List<XBRLName> l;
                    // A true result means the helper's list is final, even if it is empty. A false
                    // result falls through to the base class.
                    if (GetChoiceItemsEBilanz(xn, out l))
                        return l;
                }
                else if (program == XbrlPrograms.DiFin)
                {
                    List<XBRLName> l;
                    if (GetChoiceItemsDiFin(xn, abschluss, out l))
                        return l;
                }
                return base.GetChoiceItems(xn, program, abschluss);
            }

            /// <summary>
            /// Applies the EBilanz filtering. Every rule drops children flagged as not permitted
            /// for submission to the tax administration.
            /// </summary>
            private bool GetChoiceItemsEBilanz(XBRLName xn, out List<XBRLName> l)
            {
                var key = this.GetXbrlKeyGcd(xn);
                // Report-component choices need stricter filtering than other keys.
                if (key == XbrlKeyGcd.Berichtsbestandteile)
                {
                    l = new List<XBRLName>();
                    foreach (var xni in xn.Childs)
                    {
                        // Bitwise test: the child is skipped if the flag bit is set, whatever
                        // other bits are present.
                        if ((xni.NotPermittedFor & XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung) != 0)
                            continue;
                        var k = this.GetXbrlKeyGcd(xni);
                        // Children with these three report-component keys are excluded before the
                        // name check below.
                        if (k == XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG ||
                            k == XbrlKeyGcd.BerichtsbestandteileEUEB || k == XbrlKeyGcd.BerichtsbestandteileEUES)
                            continue;
                        // The listed report-element names are dropped. Every other child that got
                        // this far is offered.
                        switch (xni.NameOriginal)
                        {
                            case @"genInfo.report.id.reportElement.reportElements.L":
                            case @"genInfo.report.id.reportElement.reportElements.ZL":
                            case @"genInfo.report.id.reportElement.reportElements.BA":
                            case @"genInfo.report.id.reportElement.reportElements.BP":
                            case @"genInfo.report.id.reportElement.reportElements.BAK":
                            case @"genInfo.report.id.reportElement.reportElements.NA":
                            case @"genInfo.report.id.reportElement.reportElements.CFS":
                            case @"genInfo.report.id.reportElement.reportElements.EKE":
                            case @"genInfo.report.id.reportElement.reportElements.SEF":
                            case @"genInfo.report.id.reportElement.reportElements.SB":
                            case @"genInfo.report.id.reportElement.reportElements.ARB":
                            case @"genInfo.report.id.reportElement.reportElements.S":
                                break;
                            default:
                                l.Add(xni);
                                break;
                        }
                    }
                    return true;
                }
                // For these keys only the submission flag filters the children.
                if (key == XbrlKeyGcd.UnternehmensinformationRechtsform ||
                   key == XbrlKeyGcd.UnternehmensinformationFruehereRechtsform ||
                   key == XbrlKeyGcd.IdentifikationKonsolidierungsumfang ||
                   key == XbrlKeyGcd.GuVFormat ||
                   key == XbrlKeyGcd.Bilanzierungsstandard ||
                   key == XbrlKeyGcd.Bilanzart ||
                   key == XbrlKeyGcd.IdentifikationArtDesBerichts)
                {
                    l = new List<XBRLName>();
                    foreach (var xni in xn.Childs)
                    {
                        if ((xni.NotPermittedFor & XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung) != 0)
                            continue;
                        l.Add(xni);
                    }
                    return true;
                }
                // The out list must be assigned on every path. Because the method returns false,
                // the caller ignores this empty list and asks the base class.
                l = new List<XBRLName>();
                return false;
            }

            /// <summary>
            /// Applies the DiFin filtering. The rules depend on the statement kind: Guv (income
            /// statement only) differs from every other kind.
            /// </summary>
            private bool GetChoiceItemsDiFin(XBRLName xn, Abschlussarten abschluss, out List<XBRLName> l)
            {
                var k = this.GetXbrlKeyGcd(xn);
                // The kind of report offers only the EUER variant for Guv and only the JA variant
                // otherwise.
                if (k == XbrlKeyGcd.IdentifikationArtDesBerichts)
                {
                    l = new List<XBRLName>();
                    foreach (var input in xn.Childs)
                    {
                        // Reusing k for each child is harmless here, because this branch returns
                        // before k is tested again.
                        k = this.GetXbrlKeyGcd(input);
                        if (abschluss == Abschlussarten.Guv)
                        {
                            if (k == XbrlKeyGcd.IdentifikationArtDesBerichtsEUER)
                                l.Add(input);
                        }
                        else
                        {
                            if (k == XbrlKeyGcd.IdentifikationArtDesBerichtsJA)
                                l.Add(input);
                        }
                    }
                    return true;
                }
                // Report components under Guv are limited to the EUEB, EUES and other variants.
                // Any other statement kind gets balance sheet, opening balance without income
                // statement, income statement, appropriation of result, account balances per
                // position, or other.
                if (k == XbrlKeyGcd.Berichtsbestandteile)
                {
                    l = new List<XBRLName>();
                    foreach (var input in xn.Childs)
                    {
                        k = this.GetXbrlKeyGcd(input);
                        if (abschluss == Abschlussarten.Guv)
                        {
                            if (k == XbrlKeyGcd.BerichtsbestandteileEUEB ||
                                k == XbrlKeyGcd.BerichtsbestandteileEUES ||
                                k == XbrlKeyGcd.BerichtsbestandteileAndere)
                                l.Add(input);
                        }
                        else
                        {
                            if (k == XbrlKeyGcd.BerichtsbestandteileBilanz ||
                                k == XbrlKeyGcd.BerichtsbestandteileEroeffnungsbilanzOhneGuV ||
                                k == XbrlKeyGcd.BerichtsbestandteileGuv ||
                                k == XbrlKeyGcd.BerichtsbestandteileErgebnisverwendung ||
                                k == XbrlKeyGcd.BerichtsbestandteileKontensaldenZuPosition ||
                                k == XbrlKeyGcd.BerichtsbestandteileAndere)
                                l.Add(input);
                        }
                    }
                    return true;
                }
                // Balance type yields an empty list for Guv, since every child is skipped. It
                // still returns true, so the base options are not offered in that case.
                if (k == XbrlKeyGcd.Bilanzart)
                {
                    l = new List<XBRLName>();
                    foreach (var input in xn.Childs)
                    {
                        k = this.GetXbrlKeyGcd(input);
                        if (abschluss == Abschlussarten.Guv)
                            continue;
                        // Besides the annual and opening balance keys, three types are admitted
                        // only by their original names.
                        if (k == XbrlKeyGcd.BilanzartJahresabschluss ||
                            k == XbrlKeyGcd.BilanzartEroeffnungsbilanz ||
                            input.NameOriginal == @"genInfo.report.id.statementType.statementType.ZW" ||
                            input.NameOriginal == @"genInfo.report.id.statementType.statementType.UJ" ||
                            input.NameOriginal == @"genInfo.report.id.statementType.statementType.S")
                            l.Add(input);
                    }
                    return true;
                }
                // Both industry keys admit only the core taxonomy and the LUF industry.
                if (k == XbrlKeyGcd.Branchen || k == XbrlKeyGcd.BrancheFuehrend)
                {
                    // Under Guv, the leading-industry choice skips every child and returns an
                    // empty list. The general industry choice keeps its filtering.
                    var b = k == XbrlKeyGcd.BrancheFuehrend;
                    l = new List<XBRLName>();
                    foreach (var input in xn.Childs)
                    {
                        if (abschluss == Abschlussarten.Guv && b)
                            continue;
                        var br = this.GetXbrlBranche(input.NameOriginal);
                        if (br == XBRLBranchen.Kerntaxonomie || br == XBRLBranchen.LUF)
                            l.Add(input);
                    }
                    return true;
                }
                // Only total-cost and cost-of-sales formats are offered, whatever the statement
                // kind.
                if (k == XbrlKeyGcd.GuVFormat)
                {
                    l = new List<XBRLName>();
                    foreach (var xni in xn.Childs)
                    {
                        k = this.GetXbrlKeyGcd(xni);
                        if (k == XbrlKeyGcd.GuVFormatGesamtkostenverfahren || k == XbrlKeyGcd.GuVFormatUmsatzkostenverfahren)
                            l.Add(xni);
                    }
                    return true;
                }
                // For Guv every child is skipped, giving an empty list. Otherwise only German
                // commercial law, the commercial-law uniform balance, and German tax law are
                // admitted.
                if (k == XbrlKeyGcd.Bilanzierungsstandard)
                {
                    l = new List<XBRLName>();
                    foreach (var xni in xn.Childs)
                    {
                        k = this.GetXbrlKeyGcd(xni);
                        if (abschluss == Abschlussarten.Guv)
                            continue;
                        switch (k)
                        {
                            case XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht:
                            case XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz:
                            case XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht:
                                l.Add(xni);
                                break;
                        }
                    }
                    return true;
                }
                // Consolidation scope is restricted only for Guv. For other statement kinds, or
                // when the lookup below returns null, the method falls through to false and the
                // base options.
                if (k == XbrlKeyGcd.IdentifikationKonsolidierungsumfang &&
                    abschluss == Abschlussarten.Guv)
                {
                    // This overload takes a key and resolves it to a single element. The result
                    // becomes the only option offered.
                    var xni = this.GetXbrlKeyGcd(XbrlKeyGcd.IdentifikationKonsolidierungsumfangNichtEinzel);
                    if (xni != null)
                    {
                        l = new List<XBRLName>();
                        l.Add(xni);
                        return true;
                    }
                }
                // No DiFin rule applies, so the caller falls back to the base class.
                l = new List<XBRLName>();
                return false;
            }
        }
    }
}
