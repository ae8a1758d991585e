/*
 * Maps between application enums and XBRL taxonomy element names, and marks which elements need
 * special handling in tax calculations. XBRLNames51 answers lookups from dictionaries the class
 * holds (Rechtsform, Branche, legal form, kind of financial institution). It also resolves element
 * keys under hbst.transfer by name through TryGetXbrl, and lists which report-element names stand
 * for each section. XBRLNames52 derives from it, reports version E507R21, reads only the kke key
 * of the capital-account section, and extends the GCD key tables after the base initialisation has
 * run. Most lookups that miss return the type's default (null for names and strings, the zero enum
 * value otherwise) instead of throwing.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;

#endregion

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        partial class XBRLNames51 : XBRLNames
        {
            #region XBRLMappings of Rechtsformen

            /// <summary>Rückgabe der XBRL-Bezeichnung für eine Rechtsform.</summary>
            /// <param name="rechtsform"></param>Rechtsform.
            /// <returns>XBRL-Bezeichnung.</returns>
            public override XBRLName GetXbrlRechtsform(Rechtsformen rechtsform, bool fuerFruehereRechtsform)
            {
                // Left at its default when the key has no entry, so a Rechtsform without a mapping
                // yields null. fuerFruehereRechtsform is not read here, so current and former
                // legal forms get the same mapping.
                XBRLName result;

                xbrlRechtsformenEnum.TryGetValue(rechtsform, out result);
                return result;
            }

            /// <summary>Rückgabe des Enums für die XBRL-Bezeichnung einer Rechtsform.</summary>
            /// <param name="name"></param>XBRL-Bezeichnung der Rechtsform.
            /// <returns>Rechtsform-Enum.</returns>
            public override Rechtsformen GetXbrlRechtsform(XBRLName name)
            {
                // Rejected up front because NameOriginal is read for the lookup below.
                if (name == null) { throw new ArgumentNullException("name"); }

                // The lookup goes by NameOriginal and is the reverse of the xbrlRechtsformenEnum
                // mapping used by the overload above.
                if (xbrlRechtsformenString.TryGetValue(name.NameOriginal, out Rechtsformen result))
                {
                    return result;
                }

                // An unknown name gives default(Rechtsformen), the enum's zero value, which
                // callers cannot tell apart from a real mapping to that value.
                return default(Rechtsformen);
            }

            #endregion XBRLMappings of Rechtsformen

            #region XBRLMappings of Branchen

            /// <summary>
            /// Returns the taxonomy string for a Branche, or null when key has no entry in
            /// xbrlBranchenEnum.
            /// </summary>
            public override String GetXbrlBranche(XBRLBranchen key)
            {
                string result;

                xbrlBranchenEnum.TryGetValue(key, out result);
                return result;
            }

            /// <summary>
            /// Reverse of the overload above. An unknown nameOriginal yields default(XBRLBranchen).
            /// </summary>
            public override XBRLBranchen GetXbrlBranche(String nameOriginal)
            {
                XBRLBranchen result;

                xbrlBranchenString.TryGetValue(nameOriginal, out result);
                return result;
            }

            #endregion XBRLMappings of Branchen

            #region XBRLMappings of ZuordnungZurEinkunftsart

            /// <summary>
            /// Returns null for every art, so no ZuordnungZurEinkunftsart gets an XBRL name through
            /// this class.
            /// </summary>
            public override XBRLName GetXbrlZuordnungEinkunftsart(ZuordnungZurEinkunftsart art)
            {
                return null;
            }

            /// <summary>
            /// Returns default(ZuordnungZurEinkunftsart) for every name, including null, because
            /// name is never read.
            /// </summary>
            public override ZuordnungZurEinkunftsart GetXbrlZuordnungEinkunftsart(XBRLName name)
            {
                return default(ZuordnungZurEinkunftsart);
            }

            #endregion XBRLMappings of ZuordnungZurEinkunftsart

            #region XbrlNames Keys

            /// <summary>
            /// Chooses four transfer keys by the area of xn: the sequence start, the position name,
            /// the current-period value and the previous-period value. xn must not be null, because
            /// Bereich is read without a check.
            /// </summary>
            public override Boolean KeysUeberleitungBereich(XBRLName xn, out XBRLName keySeqBeginn, out XBRLName keyPosName, out XBRLName keyValueAkt, out XBRLName keyValueVj)
            {
                switch (xn.Bereich)
                {
                    // Both balance-sheet areas have values for both periods, under bsAss for
                    // assets and under bsEqLiab for equity and liabilities.
                    case GliederungBereich.Aktiva:
                        TryGetXbrl("hbst.transfer.bsAss", out keySeqBeginn);
                        TryGetXbrl("hbst.transfer.bsAss.name", out keyPosName);
                        TryGetXbrl("hbst.transfer.bsAss.changeValueActualPeriod", out keyValueAkt);
                        TryGetXbrl("hbst.transfer.bsAss.changeValuePreviousPeriod", out keyValueVj);
                        break;
                    case GliederungBereich.Passiva:
                        TryGetXbrl("hbst.transfer.bsEqLiab", out keySeqBeginn);
                        TryGetXbrl("hbst.transfer.bsEqLiab.name", out keyPosName);
                        TryGetXbrl("hbst.transfer.bsEqLiab.changeValueActualPeriod", out keyValueAkt);
                        TryGetXbrl("hbst.transfer.bsEqLiab.changeValuePreviousPeriod", out keyValueVj);
                        break;
                    // All three income-statement areas share the isChangeNetIncome keys. There is
                    // no previous-period key for them, so keyValueVj is set to null.
                    case GliederungBereich.GuvHb:
                    case GliederungBereich.GuvPreKomp:
                    case GliederungBereich.GuvWithKomp:
                        TryGetXbrl("hbst.transfer.isChangeNetIncome", out keySeqBeginn);
                        TryGetXbrl("hbst.transfer.isChangeNetIncome.name", out keyPosName);
                        TryGetXbrl("hbst.transfer.isChangeNetIncome.changeValueActualPeriod", out keyValueAkt);
                        keyValueVj = null;
                        break;
                    // Every out parameter must be assigned before the method returns. Other areas
                    // get no keys and report false.
                    default:
                        keySeqBeginn = null;
                        keyPosName = null;
                        keyValueAkt = null;
                        keyValueVj = null;
                        return false;
                }

                // keyValueVj is left out of the check because the income-statement branch never
                // sets it. For example, a GuvHb name whose three keys are all found returns true
                // with keyValueVj null.
                return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
            }

            /// <summary>
            /// Resolves the transfer-kind key and the choice key that matches art. The method
            /// returns true only when both are non-null.
            /// </summary>
            public override Boolean KeysUeberleitungsart(BuchungUeberleitungsarten art, out XBRLName keyArt, out XBRLName keyArtChoice)
            {
                // Fetched before the switch, so keyArt is set even when art has no choice key and
                // the method returns false.
                TryGetXbrl("hbst.transfer.kind", out keyArt);

                switch (art)
                {
                    case BuchungUeberleitungsarten.Wertanpassung:
                        TryGetXbrl("hbst.transfer.kind.changeValue", out keyArtChoice);
                        break;
                    case BuchungUeberleitungsarten.Umbuchung:
                        TryGetXbrl("hbst.transfer.kind.reclassification", out keyArtChoice);
                        break;
                    case BuchungUeberleitungsarten.WertanUmgl:
                        TryGetXbrl("hbst.transfer.kind.reclassificationChangeValue", out keyArtChoice);
                        break;
                    // Opening-balance entries share the default branch. They get no choice key, so
                    // the method returns false for them.
                    case BuchungUeberleitungsarten.AnfangsbilanzEroeffungsbilanz:
                    default:
                        keyArtChoice = null;
                        break;
                }

                return keyArt != null && keyArtChoice != null;
            }

            /// <summary>
            /// Builds a new dictionary on every call. It maps each XBRLSections value to the
            /// report-element names that stand for that section, so changes made by one caller
            /// never reach another.
            /// </summary>
            public override Dictionary<XBRLSections, String[]> GetSectionBerichtsbetandteile(XBRLCategoryTypes category)
            {
                Dictionary<XBRLSections, String[]> sections = new Dictionary<XBRLSections, String[]>();

                // GAAP and BRA share one list. FI differs only by using the RechKredV variants of
                // the notes, balance-sheet and income-statement sections, which carry the same
                // element names.
                if (category == XBRLCategoryTypes.GAAP || category == XBRLCategoryTypes.BRA)
                {
                    // A section may map to several elements; for example, Bilanz maps to both B
                    // and EB.
                    sections.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften, new String[] { "genInfo.report.id.reportElement.reportElements.KKE" });
                    sections.Add(XBRLSections.AndereBerichtsbestandteile, new String[] { "genInfo.report.id.reportElement.reportElements.S" });
                    sections.Add(XBRLSections.DetailinfoPosition, new String[] { "genInfo.report.id.reportElement.reportElements.KS" });
                    sections.Add(XBRLSections.Lagebericht, new String[] { "genInfo.report.id.reportElement.reportElements.L" });
                    sections.Add(XBRLSections.SteuerlicheModifikation, new String[] { "genInfo.report.id.reportElement.reportElements.SEF", "genInfo.report.id.reportElement.reportElements.STU" });
                    sections.Add(XBRLSections.SteuerlicheGewinn, new String[] { "genInfo.report.id.reportElement.reportElements.SGE" });
                    sections.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften, new String[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
                    sections.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle, new String[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
                    sections.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart, new String[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
                    // Haftungsverhaeltnis and AngabenUnterDerBilanz both map to element H, so that
                    // one report element covers both sections.
                    sections.Add(XBRLSections.Haftungsverhaeltnis, new String[] { "genInfo.report.id.reportElement.reportElements.H" });
                    sections.Add(XBRLSections.AngabenUnterDerBilanz, new String[] { "genInfo.report.id.reportElement.reportElements.H" });
                    sections.Add(XBRLSections.Ergebnisverwendung, new String[] { "genInfo.report.id.reportElement.reportElements.EV" });
                    sections.Add(XBRLSections.Anhang, new String[] { "genInfo.report.id.reportElement.reportElements.NA", "genInfo.report.id.reportElement.reportElements.BAL", "genInfo.report.id.reportElement.reportElements.BAK", "genInfo.report.id.reportElement.reportElements.SA" });
                    sections.Add(XBRLSections.Bilanz, new String[] { "genInfo.report.id.reportElement.reportElements.B", "genInfo.report.id.reportElement.reportElements.EB" });
                    sections.Add(XBRLSections.GewinnUndVerlustrechnung, new String[] { "genInfo.report.id.reportElement.reportElements.GuV" });
                }
                else if (category == XBRLCategoryTypes.FI)
                {
                    sections.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften, new String[] { "genInfo.report.id.reportElement.reportElements.KKE" });
                    sections.Add(XBRLSections.AndereBerichtsbestandteile, new String[] { "genInfo.report.id.reportElement.reportElements.S" });
                    sections.Add(XBRLSections.DetailinfoPosition, new String[] { "genInfo.report.id.reportElement.reportElements.KS" });
                    sections.Add(XBRLSections.Lagebericht, new String[] { "genInfo.report.id.reportElement.reportElements.L" });
                    sections.Add(XBRLSections.SteuerlicheModifikation, new String[] { "genInfo.report.id.reportElement.reportElements.SEF", "genInfo.report.id.reportElement.reportElements.STU" });
                    sections.Add(XBRLSections.SteuerlicheGewinn, new String[] { "genInfo.report.id.reportElement.reportElements.SGE" });
                    sections.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften, new String[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
                    sections.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle, new String[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
                    sections.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart, new String[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
                    sections.Add(XBRLSections.Haftungsverhaeltnis, new String[] { "genInfo.report.id.reportElement.reportElements.H" });
                    sections.Add(XBRLSections.AngabenUnterDerBilanz, new String[] { "genInfo.report.id.reportElement.reportElements.H" });
                    sections.Add(XBRLSections.Ergebnisverwendung, new String[] { "genInfo.report.id.reportElement.reportElements.EV" });
                    sections.Add(XBRLSections.AnhangRechKredV, new String[] { "genInfo.report.id.reportElement.reportElements.NA", "genInfo.report.id.reportElement.reportElements.BAL", "genInfo.report.id.reportElement.reportElements.BAK", "genInfo.report.id.reportElement.reportElements.SA" });
                    sections.Add(XBRLSections.BilanzRechKredV, new String[] { "genInfo.report.id.reportElement.reportElements.B", "genInfo.report.id.reportElement.reportElements.EB" });
                    sections.Add(XBRLSections.GewinnUndVerlustrechnungRechKredV, new String[] { "genInfo.report.id.reportElement.reportElements.GuV" });
                }

                // Any category other than GAAP, BRA or FI gets an empty dictionary, not null.
                return sections;
            }

            /// <summary>
            /// An unknown rechtsformNameOriginal yields default(XBRLLegalForms), the enum's zero
            /// value.
            /// </summary>
            public override XBRLLegalForms GetRechtsformLegalForm(String rechtsformNameOriginal)
            {
                xbrlRechtformLegalForms.TryGetValue(rechtsformNameOriginal, out XBRLLegalForms result);
                return result;
            }

            /// <summary>
            /// As above, a missing entry gives default(XBRLKindOfFinancialInstitutions).
            /// </summary>
            public override XBRLKindOfFinancialInstitutions GetKindOfFinancialInstitutions(String kindOfFinancialNameOriginal)
            {
                xbrlKindOfFinancialInstitutions.TryGetValue(kindOfFinancialNameOriginal, out XBRLKindOfFinancialInstitutions result);
                return result;
            }

            /// <summary>
            /// The attribute hides this member from editor member lists, but it stays public.
            /// Returns true only when the path equals fpl/fpl.netIncome exactly. String equality is
            /// ordinal and case-sensitive, so a child element below that path gives false.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override Boolean IsStGewJahresfehlbetrag(XBRLName xn)
            {
                if (xn == null) { throw new ArgumentNullException(nameof(xn)); }

                return xn.Path == "fpl/fpl.netIncome";
            }

            /// <summary>
            /// The same exact path test, here for fplgm.netmethod/fplgm.net.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override Boolean IsStGewBruttoVerlustNachNetto(XBRLName xn)
            {
                if (xn == null) { throw new ArgumentNullException(nameof(xn)); }

                return xn.Path == "fplgm.netmethod/fplgm.net";
            }

            /// <summary>
            /// Returns true for a fixed set of 28 full paths among the deduction, addition,
            /// tax-group correction and net-method elements. Any other path, including children of
            /// the listed elements, gives false.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override Boolean StGewVorzeichenwechsel(XBRLName xn)
            {
                if (xn == null) { throw new ArgumentNullException(nameof(xn)); }

                // Matches the whole path, so an element counts only at its exact place in the tree
                // and not by its name alone.
                switch (xn.Path)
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
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Unlike the methods above, this one matches NameOriginal rather than Path, so the two
            /// names are found wherever they sit in the tree.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override Boolean StGew40Prozent(XBRLName xn)
            {
                if (xn == null) { throw new ArgumentNullException(nameof(xn)); }

                switch (xn.NameOriginal)
                {
                    case "fpl.deductions.taxFreeProfitsEStG3_40":
                        return true;
                    case "fpl.additions.nonDeductableDeductionsESTG3c.sub2":
                        return true;
                }

                return false;
            }

            #endregion XbrlNames Keys
        }

        [Serializable]
        partial class XBRLNames52 : XBRLNames51
        {
            #region Constructors

            /// <summary>
            /// Passes path and fileName on to the base constructor unchanged.
            /// </summary>
            internal XBRLNames52(string path, string fileName)
                : base(path, fileName)
            {
            }
            #endregion

            #region Properties
            /// <summary>
            /// Reports the version this derived mapping stands for. Every member not overridden
            /// here is inherited from XBRLNames51.
            /// </summary>
            public override EBilanzVersionen Version
            {
                get { return EBilanzVersionen.E507R21; }
            }
            #endregion

            #region methods

            /// <summary>
            /// Adds nothing of its own and leaves section reading entirely to the base.
            /// </summary>
            protected override Boolean ReadFileSection(XBRLSections sectionTyp)
            {
                return base.ReadFileSection(sectionTyp);
            }

            /// <summary>
            /// In the capital-account section, only the key with NameOriginal kke is accepted.
            /// Every other key of that section returns false without reaching the base check, and
            /// keys of other sections go through the base logic.
            /// </summary>
            protected override Boolean ReadFileKey(XBRLName xbrl)
            {
                if (xbrl.SectionType == XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften)
                {
                    if (xbrl.NameOriginal == "kke")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                return base.ReadFileKey(xbrl);
            }

            /// <summary>
            /// Extends the GCD key tables with keys that are resolved by name from the loaded
            /// taxonomy.
            /// </summary>
            protected override void InitXbrlKeyGcd()
            {
                // Runs first so that the entries added below extend what the base put into
                // gcdKeysEnum and gcdKeysString.
                base.InitXbrlKeyGcd();

                // Report-element keys are gathered here and added to both tables in the loop
                // below. A name that TryGetXbrl does not find is skipped, so that key is missing
                // from the tables rather than mapped to null.
                Dictionary<XbrlKeyGcd, XBRLName> keysAdd = new Dictionary<XbrlKeyGcd, XBRLName>();
                XBRLName xn;

                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuVMicroBilG", out xn))
                {
                    keysAdd.Add(XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG, xn);
                }
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUEB", out xn))
                {
                    keysAdd.Add(XbrlKeyGcd.BerichtsbestandteileEUEB, xn);
                }
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUES", out xn))
                {
                    keysAdd.Add(XbrlKeyGcd.BerichtsbestandteileEUES, xn);
                }
                // The shareholder group keys go straight into gcdKeysEnum only. Unlike the
                // report-element keys, they get no reverse entry by path in gcdKeysString.
                if (TryGetXbrl("genInfo.company.id.shareholder.group", out xn))
                {
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppe, xn);
                }
                if (TryGetXbrl("genInfo.company.id.shareholder.group.unlimitedPartner", out xn))
                {
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafter, xn);
                }
                if (TryGetXbrl("genInfo.company.id.shareholder.group.limitedPartner", out xn))
                {
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafter, xn);
                }

                // enum
                foreach (XbrlKeyGcd gcd in keysAdd.Keys)
                {
                    // Each gathered key is registered both ways: by enum value, and by its path
                    // for the reverse lookup.
                    gcdKeysEnum.Add(gcd, keysAdd[gcd]);
                    gcdKeysString.Add(keysAdd[gcd].Path, gcd);
                }
            }

            #endregion methods
        }
    }
}
