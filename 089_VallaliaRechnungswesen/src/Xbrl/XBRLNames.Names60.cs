/*
 * Declares two nested XBRL name tables: a base table that creates its lookup dictionaries and runs
 * its Init methods in a fixed order, and a derived table that adjusts reading, filtering and
 * lookup for a later schema. The base constructor sets IsInitializing only while the Init methods
 * run, and the derived TryGetXbrl reads that flag. The derived class works through overrides.
 * ReadFileKey drops listed elements from the file read, and IgnoreField suppresses listed elements
 * after a cutoff reporting date. TryGetXbrl rewrites a requested name to its replacement before
 * passing it to the base lookup, and two getters return the schema location and namespace for each
 * category.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Vallalia;

namespace Vallalia.Rechnungswesen.Xbrl {
    public abstract partial class XBRLNames : IEnumerable<XBRLName> {
        [Serializable]
        private partial class XBRLNames54 : XBRLNames {
            /// <summary>
            /// Most categories use a pair of dictionaries: one maps a String to its key enum, the
            /// other maps the key enum to its XBRLName; the constructor creates them empty.
            /// </summary>
            protected readonly Dictionary<String, XbrlKeyGcd> gcdKeysString;
            protected readonly Dictionary<XbrlKeyGcd, XBRLName> gcdKeysEnum;
            protected readonly Dictionary<String, XbrlKeyKke> kkeKeysString;
            protected readonly Dictionary<XbrlKeyKke, XBRLName> kkeKeysEnum;
            protected readonly Dictionary<String, XbrlKeyStGewBes> stGewBesKeysString;
            protected readonly Dictionary<XbrlKeyStGewBes, XBRLName> stGewBesKeysEnum;
            protected readonly Dictionary<String, XbrlKeyFiscal> fiscalKeysString;
            /// <summary>
            /// Fiscal keys add one level: each category owns its own key-to-name dictionary, so the
            /// same fiscal key can resolve differently per category.
            /// </summary>
            protected readonly Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>> fiscalKeysEnum;
            protected readonly Dictionary<String, XBRLBranchen> xbrlBranchenString;
            protected readonly Dictionary<XBRLBranchen, String> xbrlBranchenEnum;
            protected readonly Dictionary<String, XBRLLegalForms> xbrlRechtformLegalForms;
            protected readonly Dictionary<String, XBRLKindOfFinancialInstitutions> xbrlKindOfFinancialInstitutions;
            /// <summary>
            /// The outer dictionary has exactly two entries, one for true and one for false, both
            /// added in the constructor.
            /// </summary>
            protected readonly Dictionary<Boolean, Dictionary<Rechtsformen, XBRLName>> xbrlRechtsformenEnum;
            protected readonly Dictionary<String, Rechtsformen> xbrlRechtsformenString;
            protected readonly Dictionary<String, ZuordnungZurEinkunftsart> xbrlZuordnungZurEinkunftsartString;
            protected readonly Dictionary<ZuordnungZurEinkunftsart, XBRLName> xbrlZuordnungZurEinkunftsartEnum;

            /// <summary>
            /// Every dictionary is created before IsInitializing is set and the Init methods run,
            /// so none of these fields is null by the time those methods execute.
            /// </summary>
            internal XBRLNames54(String path, String fileName) : base(path, fileName) {
                gcdKeysEnum = new Dictionary<XbrlKeyGcd, XBRLName>();
                gcdKeysString = new Dictionary<String, XbrlKeyGcd>();
                kkeKeysEnum = new Dictionary<XbrlKeyKke, XBRLName>();
                kkeKeysString = new Dictionary<String, XbrlKeyKke>();
                stGewBesKeysString = new Dictionary<String, XbrlKeyStGewBes>();
                stGewBesKeysEnum = new Dictionary<XbrlKeyStGewBes, XBRLName>();
                fiscalKeysString = new Dictionary<String, XbrlKeyFiscal>();
                fiscalKeysEnum = new Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>>();
                xbrlBranchenEnum = new Dictionary<XBRLBranchen, String>();
                xbrlBranchenString = new Dictionary<String, XBRLBranchen>();
                xbrlRechtformLegalForms = new Dictionary<String, XBRLLegalForms>();
                xbrlKindOfFinancialInstitutions = new Dictionary<String, XBRLKindOfFinancialInstitutions>();
                xbrlRechtsformenEnum = new Dictionary<Boolean, Dictionary<Rechtsformen, XBRLName>>();
                // Adding both Boolean entries up front lets code index this dictionary with either
                // value without a missing-key exception.
                xbrlRechtsformenEnum.Add(true, new Dictionary<Rechtsformen, XBRLName>());
                xbrlRechtsformenEnum.Add(false, new Dictionary<Rechtsformen, XBRLName>());
                xbrlRechtsformenString = new Dictionary<String, Rechtsformen>();
                xbrlZuordnungZurEinkunftsartString = new Dictionary<string, ZuordnungZurEinkunftsart>();
                xbrlZuordnungZurEinkunftsartEnum = new Dictionary<ZuordnungZurEinkunftsart, XBRLName>();
                // While this flag is true, the derived TryGetXbrl skips its legal-status
                // remapping, so lookups made by the Init methods see names unchanged.
                IsInitializing = true;
                InitXbrlKeyGcd();
                InitXbrlKeyKke();
                InitXbrlKeyStGewBes();
                InitXBRLBranchen();
                InitXBRLRechtformLegalForms();
                InitXBRLKindOfFinancialInstitutions();
                InitXBRLZuordnungZurEinkunftsart();
                InitXbrlKeyFiscal();
                // From here on the flag is false, and the legal-status remapping in TryGetXbrl
                // becomes active for every later lookup.
                IsInitializing = false;
            }

            public override EBilanzVersionen Version { get { return EBilanzVersionen.E507R32; } }
        }


        private partial class XBRLNames60 : XBRLNames54 {
            /// <summary>
            /// Prüfelement für 60er Schema, als Ausnahme aus Regelung für XBRL begonnen vor 2016-12-30?
            /// </summary>
            /// <param name="xbrl">Element</param>
            /// <returns>Soll Element eingelesen werden?</returns>
            protected override bool ReadFileKey(XBRLName xbrl) {
                // Matches the exact, case-sensitive NameOriginal. Returning false keeps the
                // element out of the read; every other name falls through to the base rules.
                switch (xbrl.NameOriginal) {
                    // nicht im 60er XML Schema, sind Untergeord im 54er XML Schema ... vereinfacht in Elementeliste genommen und im 60er Schema aussortiert
                    case "is.netIncome.regular.operatingCOGS.otherCost.amortGoodwillEtc":  // andere bank/2016-12-31/xbrl/instance.xml
                        // This element is carried in the element list for the older schema and is
                        // filtered out here for this schema.
                        return false;
                    // Elemente wurden gelöscht, dürfen im xbrl nicht mehr vorhanden sein
                    case "bsBanks.ass.publDebtRefCentralBanks.bills.BuBaRef":  // andere bank/2016-12-31/xbrl/instance.xml
                    case "bsBanks.ass.ownShares":
                    case "bsBanks.ass.ownShares.parValue":
                    case "bsBanks.ass.unpaidCap":  // german/2016-12-31/xbrl/instance.xml
                    case "bsBanks.ass.unpaidCap.called":
                    case "bsBanks.ass.surplusFromOffsetting":  // german/2016-12-31/xbrl/instance.xml
                    case "bsBanks.ass.defTaxHGB274_2":  // german/2016-12-31/xbrl/instance.xml
                    case "bsBanks.eqLiab.accruals.pensions.ast":  // german/2016-12-31/xbrl/instance.xml
                    case "bsBanks.eqLiab.accruals.pensions.ast.name":
                    case "bsBanks.eqLiab.equity.subscribed":  // bank/2016-12-31/xbrl/instance.xml
                    case "bsBanks.eqLiab.equity.subscribed.finalPrev":
                    case "bsBanks.eqLiab.equity.subscribed.changes":
                    case "bsBanks.eqLiab.equity.subscribed.adjustments":
                    case "bsBanks.eqLiab.equity.subscribed.reclassifications":
                    case "bsBanks.eqLiab.equity.revenueRes.ownSharesRes":  // bank/2016-12-31/xbrl/instance.xml
                    case "isBanks.releaseRevenReserves.ownSharesRes":  // andere bank/2016-12-31/xbrl/instance.xml, 0,- EUR gebucht
                    case "isBanks.additionRevenReserves.ownSharesRes":  // andere bank/2016-12-31/xbrl/instance.xml, 0,- EUR gebucht
                        return false;

                    default:
                        // Unlisted names still go through the base filter, so its exclusions stay
                        // in force.
                        return base.ReadFileKey(xbrl);
                }
            }

            /// <summary>
            /// Returns the schema location for the four supported categories. Any other value,
            /// including Unknown, throws InvalidOperationException instead of returning an empty
            /// link.
            /// </summary>
            public override string GetXmlXLink(XBRLCategoryTypes category) {
                switch (category) {
                    case XBRLCategoryTypes.GCD:
                        return "http://www.xbrl.de/taxonomies/de-gcd-2016-04-01/de-gcd-2016-04-01-shell.xsd";

                    case XBRLCategoryTypes.GAAP:
                        return "http://www.xbrl.de/taxonomies/de-gaap-ci-2016-04-01/de-gaap-ci-2016-04-01-shell-fiscal.xsd";

                    case XBRLCategoryTypes.BRA:
                        return "http://www.xbrl.de/taxonomies/de-bra-2016-04-01/de-bra-2016-04-01-shell-fiscal.xsd";

                    case XBRLCategoryTypes.FI:
                        return "http://www.xbrl.de/taxonomies/de-fi-2016-04-01/de-fi-2016-04-01-shell-staffelform-fiscal.xsd";

                    default:
                        throw new InvalidOperationException($"Categorie {category} noch ohne xlink.");
                }
            }

            /// <summary>
            /// With fullname true the full namespace URI is returned; with false only its last path
            /// segment. For GCD the short form is the taxonomy identifier without the host prefix.
            /// Unsupported categories throw, as in GetXmlXLink.
            /// </summary>
            public override String GetXmlXmlNs(XBRLCategoryTypes category, Boolean fullname) {
                switch (category) {
                    case XBRLCategoryTypes.GCD:
                        return fullname ? @"http://www.xbrl.de/taxonomies/de-gcd-2016-04-01" : @"de-gcd-2016-04-01";

                    case XBRLCategoryTypes.GAAP:
                        return fullname ? @"http://www.xbrl.de/taxonomies/de-gaap-ci-2016-04-01" : @"de-gaap-ci-2016-04-01";

                    case XBRLCategoryTypes.BRA:
                        return fullname ? @"http://www.xbrl.de/taxonomies/de-bra-2016-04-01" : @"de-bra-2016-04-01";

                    case XBRLCategoryTypes.FI:
                        return fullname ? @"http://www.xbrl.de/taxonomies/de-fi-2016-04-01" : @"de-fi-2016-04-01";

                    default:
                        throw new InvalidOperationException($"Categorie {category} noch ohne xmlns.");
                }
            }
            /// <summary>
            /// Each listed name gets a cutoff date; DateTime.MinValue stands for no cutoff. A
            /// listed element is ignored only when the reporting date is strictly later than the
            /// cutoff.
            /// </summary>
            public override Boolean IgnoreField(XBRLName xbrl, DateTime stichtag) {
                DateTime stichtagAbschaffung = DateTime.MinValue;
                switch (xbrl.NameOriginal) {
                    case "is.netIncome.extraord":  // VALLALIA-4141, Reaktion von XBRL auf Gesetz "anderenfalls Umstellung"
                    case "is.netIncome.extraord.income":
                    case "is.netIncome.extraord.income.group":
                    case "is.netIncome.extraord.income.discontOperation":
                    case "is.netIncome.extraord.income.other":
                    case "is.netIncome.extraord.income.misc":
                    case "is.netIncome.extraord.income.comment":
                    case "is.netIncome.extraord.expenses":
                    case "is.netIncome.extraord.expenses.group":
                    case "is.netIncome.extraord.expenses.discontOperation":
                    case "is.netIncome.extraord.expenses.damages":
                    case "is.netIncome.extraord.expenses.other":
                    case "is.netIncome.extraord.expenses.comment":
                    case "is.netIncome.taxes":
                    case "is.netIncome.regular":
                    case "is.netIncome.regular.operatingTC.otherOpRevenue.other":
                    case "is.netIncome.regular.operatingTC.otherOpRevenue.reimboursmtPriorPeriods":
                    case "is.netIncome.extraord.additional":
                    case "is.netIncome.extraord.additional.disposalFixedAssets":
                    case "is.netIncome.extraord.additional.reversalProvisions":
                    case "is.netIncome.extraord.additional.misc":
                        // Every income-statement element in this group shares the same cutoff.
                        stichtagAbschaffung = new DateTime(2016, 12, 30);
                        break;

                    #region Vorkehrungen, derzeit von Taxonomie noch nicht unterstützt
                    // Taxonomie unterstützt diese zusätzlichen Lagebericht-Abschnitte (derzeit) noch nicht
                    case "genInfo.report.id.reportElement.allocation.ntAss":
                    case "genInfo.report.id.reportElement.allocation.reportElementsLayout.AB":
                    case "genInfo.report.id.reportElement.allocation.reportElementsLayout.AA":
                        // These report-layout elements use the same cutoff as the income-statement
                        // group above.
                        stichtagAbschaffung = new DateTime(2016, 12, 30);
                        break;

                    default:
                        break;
                    #endregion
                }
                // The MinValue check keeps unlisted names out of this branch. For a listed name, a
                // reporting date equal to the cutoff is not ignored here; a date one day later
                // returns true.
                if ((stichtagAbschaffung > DateTime.MinValue) && (stichtagAbschaffung < stichtag)) {
                    return true;
                }
                // Names not ignored here still pass through the base check, which may ignore them
                // for its own reasons.
                return base.IgnoreField(xbrl, stichtag);
            }
            /// <summary>
            /// Rewrites the requested name in two stages before the base lookup. erledigt records
            /// that one rewrite has happened, so each name is rewritten at most once. A null or
            /// empty name skips both stages and reaches the base lookup unchanged.
            /// </summary>
            protected override Boolean TryGetXbrl(String name, XBRLCategoryTypes category, out XBRLName result) {
                if (!String.IsNullOrEmpty(name)) {
                    Boolean erledigt = false;
                    switch (category) {
                        case XBRLCategoryTypes.Unknown:
                        case XBRLCategoryTypes.GAAP:
                        // Wegen versehentlicher Zuordnung der Positionen zu sonstige Steuern
                        // VALLALIA-4141, Reaktion von XBRL auf Gesetz "anderenfalls Umstellung"
                        case XBRLCategoryTypes.BRA:
                            // Unknown, GAAP and BRA share this income-statement rewrite, which
                            // moves positions from the regular node to the eat node.
                            if (!erledigt) {
                                // is.netIncome.regular -> is.netIncome.eat
                                if (name == @"is/is.netIncome/is.netIncome.regular") {
                                    name = @"is/is.netIncome/is.netIncome.eat";
                                    erledigt = true;
                                }
                            }
                            // The exact path is tested first because it lacks the trailing "/is"
                            // and so never matches this prefix. For example,
                            // "is/is.netIncome/is.netIncome.regular/is.netIncome.regular.x"
                            // becomes "is/is.netIncome/is.netIncome.eat/is.netIncome.regular.x":
                            // only the parent segment changes, and the child segment keeps its old
                            // name.
                            if (!erledigt) {
                                // is.netIncome.regular/is -> is.netIncome.eat/is
                                String teilText = @"is/is.netIncome/is.netIncome.regular/is";
                                if (name.StartsWith(teilText)) {
                                    name = @"is/is.netIncome/is.netIncome.eat/is" + name.Substring(teilText.Length);
                                    erledigt = true;
                                }
                            }
                            break;

                        default:
                            break;
                    }
                    // Only GCD and Unknown reach the legal-status rewrite. For Unknown, a name
                    // already rewritten in the first stage is skipped because erledigt is set.
                    switch (category) {
                        case XBRLCategoryTypes.Unknown:
                        case XBRLCategoryTypes.GCD:
                            // While the base constructor runs, the flag is true, so these names
                            // pass to the base lookup unchanged.
                            if (!IsInitializing) {  // noetig fuer Absturz bei Programmstart beheben
                                if (!erledigt) {
                                    // genInfo.company.id.legalStatus.legalStatus.KG bleibt unveraendert (Personengesellschaft)
                                    if ((name.EndsWith(@"genInfo.company.id.legalStatus.legalStatus.MUnP")) ||
                                        (name.EndsWith(@"genInfo.company.id.legalStatus.legalStatus.MUKapG")) ||
                                        (name.EndsWith(@"genInfo.company.id.legalStatus.legalStatus.MUPersG"))) {
                                        // EndsWith matches the suffix under any path prefix. All
                                        // three suffixes collapse to the single name held in
                                        // rfMitunternehmerLegalStatus.
                                        name = rfMitunternehmerLegalStatus;
                                        erledigt = true;
                                    }
                                }
                                if (!erledigt) {
                                    // genInfo.company.id.legalStatus.formerStatus.KG bleibt unveraendert (Personengesellschaft)
                                    if ((name.EndsWith(@"genInfo.company.id.legalStatus.formerStatus.MUnP")) ||
                                        (name.EndsWith(@"genInfo.company.id.legalStatus.formerStatus.MUKapG")) ||
                                        (name.EndsWith(@"genInfo.company.id.legalStatus.formerStatus.MUPersG"))) {
                                        // The formerStatus suffixes follow the same rule and
                                        // collapse to the name held in
                                        // rfMitunternehmerFormerStatus.
                                        name = rfMitunternehmerFormerStatus;
                                        erledigt = true;
                                    }
                                }
                            }
                            break;

                        default:
                            break;
                    }
                }
                // The base lookup always gets the possibly rewritten name, and both the result and
                // the return value come from it.
                return base.TryGetXbrl(name, category, out result);
            }
        }
    }
}
