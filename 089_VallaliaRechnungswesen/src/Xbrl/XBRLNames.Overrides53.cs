/*
 * Answers taxonomy-specific questions for one set of German XBRL taxonomies across the GCD, GAAP,
 * BRA and FI categories. It gives schema locations and namespace names per category and rewrites
 * element names to canonical paths before the base lookup. It also translates between application
 * enums and XBRL names through dictionaries held on the instance, and names the elements that make
 * up report parts and reconciliation entries. The nested class overrides members of the abstract
 * XBRLNames, so callers work through the base type. Every lookup through the protected TryGetXbrl
 * passes the rename rules before it reaches the base implementation.
 */
using System;
using System.Collections.Generic;
using Vallalia;
using System.ComponentModel;
using System.Xml;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        private partial class XBRLNames53 : XBRLNames
        {

            /// <summary>
            /// Returns the absolute location of the shell schema for the category. GAAP and BRA
            /// point to their fiscal shells and FI to its fiscal shell in staffelform layout. Any
            /// other category, Unknown included, throws InvalidOperationException, so callers must
            /// pass one of these four.
            /// </summary>
            public override string GetXmlXLink(XBRLCategoryTypes category)
            {
                if (category == XBRLCategoryTypes.GCD)
                    return "http://www.xbrl.de/taxonomies/de-gcd-2014-04-02/de-gcd-2014-04-02-shell.xsd";
                else if (category == XBRLCategoryTypes.GAAP)
                    return "http://www.xbrl.de/taxonomies/de-gaap-ci-2014-04-02/de-gaap-ci-2014-04-02-shell-fiscal.xsd";
                else if (category == XBRLCategoryTypes.BRA)
                    return "http://www.xbrl.de/taxonomies/de-bra-2014-04-02/de-bra-2014-04-02-shell-fiscal.xsd";
                else if (category == XBRLCategoryTypes.FI)
                    return "http://www.xbrl.de/taxonomies/de-fi-2014-04-02/de-fi-2014-04-02-shell-staffelform-fiscal.xsd";
                else
                    throw new InvalidOperationException("Categorie " + category + " noch ohne xlink.");
            }
            /// <summary>
            /// Maps the category to the short namespace prefix used when writing element names, for
            /// example GAAP gives "de-gaap-ci". Unhandled categories end in the default branch.
            /// </summary>
            public override string GetXmlXmlNsName(XBRLCategoryTypes category, bool onlyGaap)
            {
                switch (category)
                {
                    case XBRLCategoryTypes.GCD:
                        return "de-gcd";
                    case XBRLCategoryTypes.GAAP:
                        return "de-gaap-ci";
                    case XBRLCategoryTypes.BRA:
                        return "de-bra";
                    case XBRLCategoryTypes.FI:
                        return "de-fi";
                    default:
                        // This member throws ArgumentException naming the parameter, while
                        // GetXmlXLink and GetXmlXmlNs throw InvalidOperationException for the same
                        // unhandled categories. Callers catching by exception type need to handle
                        // both.
                        throw new ArgumentException("Kategorie " + category + " noch unbehandelt.", "category");
                }
            }

            /// <summary>
            /// With fullname true this returns the full namespace URI. With false it returns only
            /// the identifier that ends that URI, which carries a suffix after the short prefix.
            /// For GAAP, for instance, the false result starts with "de-gaap-ci" but is longer than
            /// what GetXmlXmlNsName returns.
            /// </summary>
            public override string GetXmlXmlNs(XBRLCategoryTypes category, bool fullname)
            {
                if (category == XBRLCategoryTypes.GCD)
                    return fullname ? "http://www.xbrl.de/taxonomies/de-gcd-2014-04-02" : "de-gcd-2014-04-02";
                else if (category == XBRLCategoryTypes.GAAP)
                    return fullname ? "http://www.xbrl.de/taxonomies/de-gaap-ci-2014-04-02" : "de-gaap-ci-2014-04-02";
                else if (category == XBRLCategoryTypes.BRA)
                    return fullname ? "http://www.xbrl.de/taxonomies/de-bra-2014-04-02" : "de-bra-2014-04-02";
                else if (category == XBRLCategoryTypes.FI)
                    return fullname ? "http://www.xbrl.de/taxonomies/de-fi-2014-04-02" : "de-fi-2014-04-02";
                else
                    throw new InvalidOperationException("Categorie " + category + " noch ohne xmlns.");
            }


            /// <summary>
            /// Rewrites known variant element names to the canonical path this taxonomy uses, then
            /// delegates to the base lookup. A null or empty name skips all rewriting but still
            /// reaches the base call. Each rule replaces the whole name, not just the matched
            /// suffix, so any leading text before the suffix is discarded.
            /// </summary>
            protected override bool TryGetXbrl(string name, XBRLCategoryTypes category, out XBRLName result)
            {
                if (!String.IsNullOrEmpty(name))
                {
                    // Set once a rule has rewritten the name. Every condition in the GAAP/BRA
                    // block starts with !replace. With category Unknown, a name already rewritten
                    // by a company-id rule is therefore not tested again by those rules.
                    bool replace = false;

                    // Company-id rules apply to GCD and to Unknown. Each rule accepts two
                    // spellings, a numbered suffix form and a parent path whose leaf still sits
                    // under the own company's idNo. Both spellings map to the leaf under
                    // parent.idNo. For example, a name ending in
                    // "genInfo.company.id.idNo.type.companyId.HRN_____2" becomes
                    // "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN".
                    if (category == XBRLCategoryTypes.Unknown || category == XBRLCategoryTypes.GCD)
                    {
                        // Matching is by EndsWith on the full name string. Each companyId code is
                        // preceded by "companyId.", so a shorter code such as S does not match a
                        // name ending in SN or BUN.
                        if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.HRN_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.HRN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.UID_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.UID"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.UID";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.ST13_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.ST13"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.ST13";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.STID_____1"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STID"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.STID";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.STWID_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STWID"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.STWID";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.BF4_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BF4"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BF4";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.BKN_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BKN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BKN";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.BUN_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BUN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BUN";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.IN_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.IN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.IN";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.EN_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.EN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.EN";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.SN_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.SN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.SN";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("genInfo.company.id.idNo.type.companyId.S_____2"))
                          || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.S"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.S";
                            replace = true;
                        }
                    }
                    // Balance-sheet and income-statement renames apply to GAAP, BRA and Unknown.
                    // Only two element names are handled, each matched by suffix and replaced by a
                    // fixed path.
                    if (category == XBRLCategoryTypes.Unknown || category == XBRLCategoryTypes.GAAP || category == XBRLCategoryTypes.BRA)
                    {
                        // Moves the due-capital-of-cooperatives element from under unpaidCap
                        // directly under bs.ass, keeping its leaf name.
                        if ((!replace && name.EndsWith("bs.ass.unpaidCap/bs.ass.unpaidCap.dueCapOfCoop")))
                        {
                            name = "bs.ass/bs.ass.unpaidCap.dueCapOfCoop";
                            replace = true;
                        }
                        else if ((!replace && name.EndsWith("is.netIncome.regular.operatingCOGS.staff.salaries.other")))
                        {
                            name = "is.netIncome.regular.operatingCOGS.staff.salaries.nonAllocable";
                            replace = true;
                        }
                    }
                }
                // The base lookup receives the possibly rewritten name. The result therefore
                // describes the canonical element rather than the spelling the caller passed in.
                return base.TryGetXbrl(name, category, out result);
            }

            #region Handbücher z.B. Formatierung von Werten oder Zusatztexten

            /// <summary>
            /// Returns false for every element, year and onlyGaap value, and never touches
            /// xmlWriter.
            /// </summary>
            public override bool SpecialXmlHandling(XBRLName name, XmlTextWriter xmlWriter, int year, bool onlyGaap)
            {
                return false;
            }

            #region Von XML-Export in XBRL-Speicher und umgekehrt
            /// <summary>
            /// Always sets newValue to null and returns false. Callers following the Try pattern
            /// must not use newValue when the result is false.
            /// </summary>
            public override bool ConvertXmlValue(XBRLName xbrl, string currentValue, out string newValue)
            {
                newValue = null;
                return false;
            }
            #endregion // Von XML-Export in XBRL-Speicher und umgekehrt

            #region CheckTaxYear

            /// <summary>
            /// No element is skipped for any reporting date in this taxonomy.
            /// </summary>
            public override bool IgnoreField(XBRLName xbrl, DateTime stichtag)
            {
                return false;
            }
            #endregion // CheckTaxYear



            #endregion // Handbücher z.B. Formatierung von Werten oder Zusatztexten

            #region Cast Keys

            /// <summary>
            /// Enum-to-element lookup. TryGetValue leaves result null when the key has no mapping,
            /// so an unmapped key returns null instead of throwing.
            /// </summary>
            public override XBRLName GetXbrlKeyGcd(XbrlKeyGcd key)
            {
                XBRLName result;
                this.gcdKeysEnum.TryGetValue(key, out result);
                return result;
            }
            /// <summary>
            /// Reverse lookup keyed by the element's full Path. A path with no mapping returns
            /// default(XbrlKeyGcd), the enum's zero value. A null name throws before the dictionary
            /// is touched.
            /// </summary>
            public override XbrlKeyGcd GetXbrlKeyGcd(XBRLName name)
            {
                if (name == null) throw new ArgumentNullException("name");

                XbrlKeyGcd result;
                this.gcdKeysString.TryGetValue(name.Path, out result);
                return result;
            }

            /// <summary>
            /// Same pattern as the GCD lookup but on the capital-account keys; returns null when
            /// the key is unmapped.
            /// </summary>
            public override XBRLName GetXbrlKeyKke(XbrlKeyKke key)
            {
                XBRLName result;
                this.kkeKeysEnum.TryGetValue(key, out result);
                return result;
            }
            /// <summary>
            /// Looks up by name.Path; an unmapped path returns default(XbrlKeyKke).
            /// </summary>
            public override XbrlKeyKke GetXbrlKeyKke(XBRLName name)
            {
                if (name == null) throw new ArgumentNullException("name");

                XbrlKeyKke result;
                this.kkeKeysString.TryGetValue(name.Path, out result);
                return result;
            }

            /// <summary>
            /// Enum-to-element lookup for the StGewBes keys; returns null when unmapped.
            /// </summary>
            public override XBRLName GetXbrlKeyStGewBes(XbrlKeyStGewBes key)
            {
                XBRLName result;
                this.stGewBesKeysEnum.TryGetValue(key, out result);
                return result;
            }
            /// <summary>
            /// Looks up by name.Path; an unmapped path yields default(XbrlKeyStGewBes).
            /// </summary>
            public override XbrlKeyStGewBes GetXbrlKeyStGewBes(XBRLName name)
            {
                if (name == null) throw new ArgumentNullException("name");

                XbrlKeyStGewBes result;
                this.stGewBesKeysString.TryGetValue(name.Path, out result);
                return result;
            }

            /// <summary>
            /// Two-level lookup, first by category and then by key. A category without its own
            /// dictionary returns null before any key lookup, and a missing key inside a found
            /// dictionary also returns null. The same key can resolve to different elements per
            /// category.
            /// </summary>
            public override XBRLName GetXbrlKeyFiscal(XbrlKeyFiscal key, XBRLCategoryTypes cat)
            {
                Dictionary<XbrlKeyFiscal, XBRLName> fiscalKeysEnumAktuell;
                if (!this.fiscalKeysEnum.TryGetValue(cat, out fiscalKeysEnumAktuell))
                    return null;
                XBRLName result;
                fiscalKeysEnumAktuell.TryGetValue(key, out result);
                return result;
            }
            /// <summary>
            /// Unlike the forward direction, the reverse map is a single dictionary by Path across
            /// all categories. Elements of different categories therefore share one key space here.
            /// </summary>
            public override XbrlKeyFiscal GetXbrlKeyFiscal(XBRLName name)
            {
                if (name == null) throw new ArgumentNullException("name");

                XbrlKeyFiscal result;
                this.fiscalKeysString.TryGetValue(name.Path, out result);
                return result;
            }

            /// <summary>
            /// Returns the element mapped to the legal form, or null when there is none.
            /// </summary>
            public override XBRLName GetXbrlRechtsform(Rechtsformen rechtsform, bool fuerFruehereRechtsform)
            {
                XBRLName result;
                this.xbrlRechtsformenEnum.TryGetValue(rechtsform, out result);
                return result;
            }
            /// <summary>
            /// Keyed by NameOriginal, not by Path as the key lookups are. An unmatched name returns
            /// Rechtsformen.Unknown explicitly rather than the enum's default value.
            /// </summary>
            public override Rechtsformen GetXbrlRechtsform(XBRLName name)
            {
                if (name == null)
                    throw new ArgumentNullException("name");

                Rechtsformen result;
                if (this.xbrlRechtsformenString.TryGetValue(name.NameOriginal, out result))
                    return result;
                else
                    return Rechtsformen.Unknown;
            }

            /// <summary>
            /// Returns the original name of the element for the industry value, or null when the
            /// value has no mapping.
            /// </summary>
            public override string GetXbrlBranche(XBRLBranchen key)
            {
                string result;
                this.xbrlBranchenEnum.TryGetValue(key, out result);
                return result;
            }
            /// <summary>
            /// Keyed by original element name. A null argument makes Dictionary.TryGetValue throw
            /// ArgumentNullException, and an unknown name returns default(XBRLBranchen).
            /// </summary>
            public override XBRLBranchen GetXbrlBranche(string nameOriginal)
            {
                XBRLBranchen result;
                this.xbrlBranchenString.TryGetValue(nameOriginal, out result);
                return result;
            }



            /// <summary>
            /// This taxonomy defines no element for any income-type assignment, so every call
            /// returns null.
            /// </summary>
            public override XBRLName GetXbrlZuordnungEinkunftsart(ZuordnungZurEinkunftsart art)
            {
                return null;
            }
            /// <summary>
            /// The reverse direction likewise returns Unbekannt for every element, including null.
            /// </summary>
            public override ZuordnungZurEinkunftsart GetXbrlZuordnungEinkunftsart(XBRLName name)
            {
                return ZuordnungZurEinkunftsart.Unbekannt;
            }

            #endregion // Cast Keys

            #region Keys besondere Funktionen (Überleitung etc.)
            /// <summary>
            /// Picks the elements that make up one reconciliation entry for the area of xn: the
            /// sequence start, the position name, the current-period value and, for balance-sheet
            /// areas, the previous-period value. xn must not be null, since xn.Bereich is read
            /// first. The result is true only when start, name and current value all resolve. A
            /// missing previous-period element does not make it false.
            /// </summary>
            public override bool KeysUeberleitungBereich(XBRLName xn, out XBRLName keySeqBeginn, out XBRLName keyPosName, out XBRLName keyValueAkt, out XBRLName keyValueVj)
            {
                switch (xn.Bereich)
                {
                    case GliederungBereich.Aktiva:
                        TryGetXbrl("hbst.transfer.bsAss", out keySeqBeginn);
                        TryGetXbrl("hbst.transfer.bsAss.name", out keyPosName);
                        TryGetXbrl("hbst.transfer.bsAss.changeValueActualPeriod", out keyValueAkt);
                        TryGetXbrl("hbst.transfer.bsAss.changeValuePreviousPeriod", out keyValueVj);
                        return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
                    // Equity-and-liabilities side; same four roles as the assets side but under
                    // bsEqLiab.
                    case GliederungBereich.Passiva:
                        TryGetXbrl("hbst.transfer.bsEqLiab", out keySeqBeginn);
                        TryGetXbrl("hbst.transfer.bsEqLiab.name", out keyPosName);
                        TryGetXbrl("hbst.transfer.bsEqLiab.changeValueActualPeriod", out keyValueAkt);
                        TryGetXbrl("hbst.transfer.bsEqLiab.changeValuePreviousPeriod", out keyValueVj);
                        return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
                    // All three income-tax methods share one element group. The income-statement
                    // change has no previous-period column, so keyValueVj is null.
                    case GliederungBereich.ErtragsteuerMethode1:
                    case GliederungBereich.ErtragsteuerMethode2:
                    case GliederungBereich.ErtragsteuerMethode3:
                        TryGetXbrl("hbst.transfer.isChangeNetIncome", out keySeqBeginn);
                        TryGetXbrl("hbst.transfer.isChangeNetIncome.name", out keyPosName);
                        TryGetXbrl("hbst.transfer.isChangeNetIncome.changeValueActualPeriod", out keyValueAkt);
                        keyValueVj = null;
                        return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
                    default:
                        // Areas outside the balance sheet and income-tax methods are decided by
                        // section type. Only profit-use sections get a group, and its name role is
                        // the ".position" element instead of ".name".
                        if (xn.SectionType == XBRLSections.Ergebnisverwendung)
                        {
                            TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement", out keySeqBeginn);
                            TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.position", out keyPosName);
                            TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.changeValueActualPeriod", out keyValueAkt);
                            keyValueVj = null;
                            return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
                        }
                        else
                        {
                            // Every out parameter must be assigned before returning, so all four
                            // are cleared. The false result tells callers no reconciliation group
                            // applies.
                            keySeqBeginn = null;
                            keyPosName = null;
                            keyValueAkt = null;
                            keyValueVj = null;
                            return false;
                        }
                }
            }
            /// <summary>
            /// Returns the reconciliation-kind element and the choice element for the given kind.
            /// keyArt is looked up for every kind, so it can be set even when the result is false.
            /// </summary>
            public override bool KeysUeberleitungsart(BuchungUeberleitungsarten art, out XBRLName keyArt, out XBRLName keyArtChoice)
            {
                TryGetXbrl("hbst.transfer.kind", out keyArt);
                switch (art)
                {
                    case BuchungUeberleitungsarten.Wertanpassung:
                        TryGetXbrl("hbst.transfer.kind.changeValue", out keyArtChoice);
                        break;
                    case BuchungUeberleitungsarten.Umgliederung:
                        TryGetXbrl("hbst.transfer.kind.reclassification", out keyArtChoice);
                        break;
                    case BuchungUeberleitungsarten.WertanUmgl:
                        TryGetXbrl("hbst.transfer.kind.reclassificationChangeValue", out keyArtChoice);
                        break;
                    // An unhandled kind leaves keyArtChoice null, which makes the method return
                    // false whatever keyArt resolved to.
                    default:
                        keyArtChoice = null;
                        break;
                }

                return keyArt != null && keyArtChoice != null;
            }
            #endregion // Keys besondere Funktionen (Überleitung etc.)

            #region Berichtestandteil für einen Bereich
            /// <summary>
            /// Builds a fresh dictionary on each call, mapping sections to the report-element paths
            /// that represent them. Several paths per section are allowed, for example
            /// SteuerlicheModifikation maps to both SEF and STU. Haftungsverhaeltnis and
            /// AngabenUnterDerBilanz both map to H. Categories other than GAAP, BRA and FI get an
            /// empty dictionary, not an exception.
            /// </summary>
            public override Dictionary<XBRLSections, string[]> GetSectionBerichtsbetandteile(XBRLCategoryTypes category)
            {
                Dictionary<XBRLSections, string[]> result = new Dictionary<XBRLSections, string[]>();
                // GAAP and BRA share one table. Each section is added once, so Dictionary.Add
                // never meets a duplicate key here.
                if (category == XBRLCategoryTypes.GAAP || category == XBRLCategoryTypes.BRA)
                {
                    result.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften,
                      new[] { "genInfo.report.id.reportElement.reportElements.KKE" });
                    result.Add(XBRLSections.AndereBerichtsbestandteile,
                      new[] { "genInfo.report.id.reportElement.reportElements.S" });
                    result.Add(XBRLSections.DetailinfoPosition,
                      new[] { "genInfo.report.id.reportElement.reportElements.KS" });
                    result.Add(XBRLSections.Lagebericht,
                      new[] { "genInfo.report.id.reportElement.reportElements.L" });
                    result.Add(XBRLSections.SteuerlicheModifikation,
                      new[] { "genInfo.report.id.reportElement.reportElements.SEF"
                      , "genInfo.report.id.reportElement.reportElements.STU" });
                    result.Add(XBRLSections.SteuerlicheGewinn,
                      new[] { "genInfo.report.id.reportElement.reportElements.SGE" });
                    result.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften,
                      new[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
                    result.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle,
                      new[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
                    result.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart,
                      new[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
                    result.Add(XBRLSections.Haftungsverhaeltnis,
                      new[] { "genInfo.report.id.reportElement.reportElements.H" });
                    result.Add(XBRLSections.AngabenUnterDerBilanz,
                      new[] { "genInfo.report.id.reportElement.reportElements.H" });
                    result.Add(XBRLSections.Ergebnisverwendung,
                      new[] { "genInfo.report.id.reportElement.reportElements.EV" });
                    result.Add(XBRLSections.Anhang,
                      new[] { "genInfo.report.id.reportElement.reportElements.NA"
                      , "genInfo.report.id.reportElement.reportElements.BAL"
                      , "genInfo.report.id.reportElement.reportElements.BAK"
                      , "genInfo.report.id.reportElement.reportElements.SA" });
                    result.Add(XBRLSections.Bilanz,
                      new[] { "genInfo.report.id.reportElement.reportElements.B"
                      , "genInfo.report.id.reportElement.reportElements.EB" });
                    result.Add(XBRLSections.GewinnUndVerlustrechnung,
                      new[] { "genInfo.report.id.reportElement.reportElements.GuV" });
                }
                else if (category == XBRLCategoryTypes.FI)
                {
                    result.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften,
                      new[] { "genInfo.report.id.reportElement.reportElements.KKE" });
                    result.Add(XBRLSections.AndereBerichtsbestandteile,
                      new[] { "genInfo.report.id.reportElement.reportElements.S" });
                    result.Add(XBRLSections.DetailinfoPosition,
                      new[] { "genInfo.report.id.reportElement.reportElements.KS" });
                    result.Add(XBRLSections.Lagebericht,
                      new[] { "genInfo.report.id.reportElement.reportElements.L" });
                    result.Add(XBRLSections.SteuerlicheModifikation,
                      new[] { "genInfo.report.id.reportElement.reportElements.SEF"
                      , "genInfo.report.id.reportElement.reportElements.STU" });
                    result.Add(XBRLSections.SteuerlicheGewinn,
                      new[] { "genInfo.report.id.reportElement.reportElements.SGE" });
                    result.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften,
                      new[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
                    result.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle,
                      new[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
                    result.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart,
                      new[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
                    result.Add(XBRLSections.Haftungsverhaeltnis,
                      new[] { "genInfo.report.id.reportElement.reportElements.H" });
                    result.Add(XBRLSections.AngabenUnterDerBilanz,
                      new[] { "genInfo.report.id.reportElement.reportElements.H" });
                    result.Add(XBRLSections.Ergebnisverwendung,
                      new[] { "genInfo.report.id.reportElement.reportElements.EV" });
                    result.Add(XBRLSections.AnhangRechKredV,
                      new[] { "genInfo.report.id.reportElement.reportElements.NA"
                      , "genInfo.report.id.reportElement.reportElements.BAL"
                      , "genInfo.report.id.reportElement.reportElements.BAK"
                      , "genInfo.report.id.reportElement.reportElements.SA" });
                    result.Add(XBRLSections.BilanzRechKredV,
                      new[] { "genInfo.report.id.reportElement.reportElements.B"
                      , "genInfo.report.id.reportElement.reportElements.EB" });
                    result.Add(XBRLSections.GewinnUndVerlustrechnungRechKredV,
                      new[] { "genInfo.report.id.reportElement.reportElements.GuV" });
                }
                return result;
            }
            #endregion // Berichtestandteil für einen Bereich

            #region Institute
            /// <summary>
            /// Maps a legal-form element name to its legal-form enum. An unknown name returns the
            /// enum's default value, and a null name throws from the dictionary.
            /// </summary>
            public override XBRLLegalForms GetRechtsformLegalForm(string rechtsformNameOriginal)
            {
                XBRLLegalForms result;
                this.xbrlRechtformLegalForms.TryGetValue(rechtsformNameOriginal, out result);
                return result;
            }

            /// <summary>
            /// Same lookup pattern for the kind of financial institution: unknown names yield the
            /// default value and null throws.
            /// </summary>
            public override XBRLKindOfFinancialInstitutions GetKindOfFinancialInstitutions(string kindOfFinancialNameOriginal)
            {
                XBRLKindOfFinancialInstitutions result;
                this.xbrlKindOfFinancialInstitutions.TryGetValue(kindOfFinancialNameOriginal, out result);
                return result;
            }
            #endregion // Institute

            #region StGew - Methode G&M

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool IsStGewJahresfehlbetrag(XBRLName xn)
            {
                // Explicit null check so callers get ArgumentNullException instead of a failure on
                // xn.Path.
                if (xn == null) throw new ArgumentNullException("xn");

                // Exact comparison of the full path, so only this element at this position in the
                // tree counts as the annual result.
                return xn.Path == "fpl/fpl.netIncome"; // GCD 2014
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool IsStGewBruttoVerlustNachNetto(XBRLName xn)
            {
                if (xn == null) throw new ArgumentNullException("xn");

                // Identifies the single net-method element that receives the gross-to-net loss;
                // matched by full path.
                return xn.Path == "fplgm.netmethod/fplgm.net"; // GCD 2014
            }

            /// <summary>
            ///  Alle Keys der Methode Brutto auflisten, bei denen das Vorzeichen eines Werten in die Methode Netto übernommen wird.
            /// </summary>
            /// <param name="xn">BasisName</param>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool StGewVorzeichenwechsel(XBRLName xn)
            {
                if (xn == null) throw new ArgumentNullException("xn");

                // Matching is by full Path. The same leaf under a different parent does not match.
                // The listed cases cover deductions, additions, tax-group corrections and three
                // net-method elements, and any other path returns false.
                switch (xn.Path)
                {
                    #region Abrechnungen methode G & M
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
                    #endregion // Abrechnungen methode G & M
                    #region Hinzurechnungen methode G & M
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
                    #endregion // Hinzurechnungen methode G & M
                    #region Korrekturen Organschaft
                    case "fpl/fpl.fiscalCorrectonsTaxGroup/fpl.fiscalCorrectonsTaxGroup.ProfitRecordedWithParent":
                    case "fpl/fpl.fiscalCorrectonsTaxGroup/fpl.fiscalCorrectonsTaxGroup.LossCompensationByParent":
                    #endregion // Korrekturen Organschaft
                    case "fplgm.netmethod/fplgm.addPartnerships":
                    case "fplgm.netmethod/fplgm.dedPartnerships":
                    case "fplgm.netmethod/fplgm.correctionsEStG3_40EStG3c_2SolmeRexG8b":
                        return true;
                    default:
                        return false;
                }

            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool StGew40Prozent(XBRLName xn)
            {
                if (xn == null)
                    throw new ArgumentNullException("xn");

                // Compares NameOriginal rather than Path, so these two leaves match wherever they
                // sit in the tree. One is a deduction and one an addition.
                return
                  xn.NameOriginal == "fpl.deductions.taxFreeProfitsEStG3_40"
                  || xn.NameOriginal == "fpl.additions.nonDeductableDeductionsESTG3c.sub2";
            }
            #endregion // StGew - Methode G&M

            /// <summary>
            /// Returns the selectable items of a choice element. A null element or one that is
            /// neither single nor multiple choice is rejected before any lookup. Only the
            /// report-components choice is filtered here, and every other choice element goes to
            /// the base implementation.
            /// </summary>
            public override IEnumerable<XBRLName> GetChoiceItems(XBRLName xn, XbrlPrograms program, Abschlussarten abschluss)
            {
                if (xn == null)
                    throw new ArgumentNullException("xn");
                else if (!(xn.DataType == XBRLTypes.SingleChoice || xn.DataType == XBRLTypes.MultipleChoice))
                    throw new ArgumentException("Es wurde kein Auswahlelement angegeben.", "xn");

                // The element is identified through the path-based GCD reverse map, so only the
                // element whose Path is mapped to Berichtsbestandteile takes this branch.
                if (GetXbrlKeyGcd(xn) == XbrlKeyGcd.Berichtsbestandteile)
                {
                    List<XBRLName> result = new List<XBRLName>();
                    // Keeps all children in their Childs order except the three components matched
                    // in the switch, which are never offered as choices here.
                    foreach (XBRLName childXn in xn.Childs)
                    {
                        switch (GetXbrlKeyGcd(childXn))
                        {
                            case XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG:
                            case XbrlKeyGcd.BerichtsbestandteileEUEB:
                            case XbrlKeyGcd.BerichtsbestandteileEUES:
                                break;
                            default:
                                result.Add(childXn);
                                break;
                        }

                    }
                    return result;
                }
                return base.GetChoiceItems(xn, program, abschluss);
            }
        }
    }
}
