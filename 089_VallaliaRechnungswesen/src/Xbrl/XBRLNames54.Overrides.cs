/*
 * Holds the name tables and lookups for one taxonomy generation of the XBRL name catalogue, as a
 * nested subclass of XBRLNames that overrides its lookup hooks. The Init methods fill forward and
 * reverse dictionaries from names that TryGetXbrl can resolve. The paired Get methods then
 * translate in both directions between program enums and XBRL names, by Path or by NameOriginal.
 * TryGetXbrl rewrites a fixed set of name suffixes to their canonical paths before it delegates to
 * the base lookup. The remaining overrides supply per-category namespace and schema strings,
 * decide which keys are read from the catalogue, and return the report-element codes for each
 * report section.
 */
namespace Vallalia.Rechnungswesen.Xbrl
{
    using System;
    using System.Collections.Generic;

    public abstract partial class XBRLNames : System.Collections.Generic.IEnumerable<XBRLName>
    {
        /// <summary>
        /// ab der Version data14 alle Namen
        /// </summary>
        partial class XBRLNames54 : XBRLNames
        {
            #region Methoden (Protected)


            #region Initialisieren

            /// <summary>
            /// Fills xbrlKindOfFinancialInstitutions with one entry per institution kind, keyed by
            /// the resolved name's NameOriginal and mapped to the matching enum value. A name that
            /// TryGetXbrl cannot resolve is skipped without error, so the table holds only the
            /// kinds present in the loaded catalogue. Each entry is added with Add, so running this
            /// twice on the same instance would try to insert the same keys again.
            /// </summary>
            protected virtual void InitXBRLKindOfFinancialInstitutions()
            {
                // Reused as the out target for every lookup; a new value is read only inside the
                // branch where the lookup succeeded.
                XBRLName xbrl;
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.Bauspar",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.Bauspar);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.Finanzdienstl",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.Finanzdienstl);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.genossZentrB",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.GenossZentrB);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.Girozentralen",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.Girozentralen);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.Kapitalanlagegesellschaften",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.Kapitalanlagegesellschaften);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.Kreditgenossensch",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.Kreditgenossensch);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.KreditgenossenschWarengeschaeft",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.KreditgenossenschWarengeschaeft);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.PfandBG",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.PfandBG);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.Pfandbriefbanken",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.Pfandbriefbanken);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.PfandbriefbankenOERA",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.PfandbriefbankenOERA);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.Skontrofuehrer",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.Skontrofuehrer);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.Sparkassen",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.Sparkassen);
                }
                if (TryGetXbrl(
                    "genInfo.report.id.kindOfFinancialInstitution.Universalinstitute",
                    out xbrl))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(
                        xbrl.NameOriginal,
                        XBRLKindOfFinancialInstitutions.Universalinstitute);
                }
            }

            /// <summary>
            /// Builds the forward table from income classification to XBRL name, then derives the
            /// reverse table from NameOriginal to classification from it, so the two tables always
            /// hold the same pairs.
            /// </summary>
            protected virtual void InitXBRLZuordnungZurEinkunftsart()
            {
                XBRLName xbrl;
                // Missing names are skipped, so a catalogue without, for example, the "other"
                // classification yields a forward table of three entries and a reverse table of
                // the same three.
                if (TryGetXbrl(
                    "genInfo.company.id.incomeClassification.forestryAndAgriculture",
                    out xbrl))
                {
                    this.xbrlZuordnungZurEinkunftsartEnum.Add(
                        Vallalia.ZuordnungZurEinkunftsart.EinkuenfteAusLandUndForstwirtschaft,
                        xbrl);
                }
                if (TryGetXbrl(
                    "genInfo.company.id.incomeClassification.trade",
                    out xbrl))
                {
                    this.xbrlZuordnungZurEinkunftsartEnum.Add(
                        Vallalia.ZuordnungZurEinkunftsart.EinkuenfteAusGewerbebetrieb,
                        xbrl);
                }
                if (TryGetXbrl(
                    "genInfo.company.id.incomeClassification.selfEmployment",
                    out xbrl))
                {
                    this.xbrlZuordnungZurEinkunftsartEnum.Add(
                        Vallalia.ZuordnungZurEinkunftsart.EinkuenfteAusSelbststaendigerArbeit,
                        xbrl);
                }
                if (TryGetXbrl(
                    "genInfo.company.id.incomeClassification.other",
                    out xbrl))
                {
                    this.xbrlZuordnungZurEinkunftsartEnum.Add(
                        Vallalia.ZuordnungZurEinkunftsart.SonstigeFaelle,
                        xbrl);
                }
                // The reverse table is built only after all four forward lookups have run; moving
                // this loop earlier would leave classifications out of the string lookup. Two
                // classifications that resolved to the same NameOriginal would make this Add fail
                // on the second one.
                foreach (Vallalia.ZuordnungZurEinkunftsart art in this.xbrlZuordnungZurEinkunftsartEnum.Keys)
                {
                    this.xbrlZuordnungZurEinkunftsartString.Add(
                        this.xbrlZuordnungZurEinkunftsartEnum[art].NameOriginal,
                        art);
                }
            }

            #endregion Initialisieren


            /// <summary>
            /// Accepts every section; section-level filtering for this name set happens only per
            /// key in ReadFileKey.
            /// </summary>
            protected override bool ReadFileSection(XBRLSections sectionTyp)
            {
                return true;
            }

            /// <summary>
            /// Decides per catalogue key whether it is read; false for the listed names, true for
            /// every other one. Matching is exact on NameOriginal, so a name that differs in any
            /// character falls through to the default branch.
            /// </summary>
            protected override bool ReadFileKey(XBRLName xbrl)
            {
                switch (xbrl.NameOriginal)
                {
                    // These capital-adjustment, reserve, income-statement and other keys share one
                    // false result; they are stacked case labels, so adding a name here excludes
                    // it the same way.
                    case "bs.ass.deficitNotCoveredByCapital.lossUnlimitedLiablePartnerS.capAdjustBILMOG":
                    case "bs.ass.deficitNotCoveredByCapital.lossLimitedLiablePartnerS.capAdjustBILMOG":
                    case "bs.ass.deficitNotCoveredByCapital.withdrawalsUnlimitedLiablePartner.capAdjustBILMOG":
                    case "bs.ass.deficitNotCoveredByCapital.withdrawalLimitedLiablePartner.capAdjustBILMOG":
                    case "bs.eqLiab.equity.subscribed.privateAccountSP.capAdjustBILMOG":
                    case "bs.eqLiab.equity.subscribed.unlimitedLiablePartners.capAdjustBILMOG":
                    case "bs.eqLiab.equity.subscribed.limitedLiablePartners.beginYear.capAdjustBILMOG":
                    case "bs.eqLiab.equity.revenueRes.forOwnShares":
                    case "bs.eqLiab.equity.revenueRes.startUpCost":
                    case "bs.eqLiab.pretaxRes.res.spec":
                    case "bs.eqLiab.otherSpecRes.accountingConvenience":
                    case "bs.ass.currAss.securities.ownShares":
                    case "is.netIncome.regular.operatingTC.otherOpRevenue.releasePreTaxRes.EStG7g_7":
                    case "is.netIncome.regular.operatingTC.deprAmort.fixAss.startUpCost":
                    case "is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releasePreTaxRes.EStG7g_7":
                    case "is.netIncome.regular.operatingCOGS.deprAm.fixAss.startUpCost":
                    case "is.netIncome.regular.fin.netParticipation.amortFinanc.financials":
                    case "incomeUse.gainLoss.releaseRevenReserves.ownSharesRes":
                    case "incomeUse.gainLoss.additionRevenReserves.ownSharesRes":
                    case "fpl.deductions.jobConditChildcareCosts":
                        return false;
                    // Kept as separate false-returning groups; the result is the same as the block
                    // above.
                    case "bs.ass.fixAss.intan.concessionBrands.MilkTradeLicenses":
                        return false;
                    case "genInfo.company.id.transmissionOptionCorporateEntitySpecialCaseProfitDetermination.umbrellaBodyAdjustments":
                    case "genInfo.company.id.transmissionOptionCorporateEntitySpecialCaseProfitDetermination.AdjustmentsWithoutUmbrellaBody":
                        return false;
                    case "genInfo.company.id.shareholder.FirstName":
                        return false;
                    // Every key not excluded above ends here and is accepted; before returning,
                    // two keys have their display text replaced.
                    default:
                        // falls geändert werden muss, damit es nach dem Überspringen für den Konfigurationsdialog noch so gesetzt wird.
                        switch (xbrl.NameOriginal)
                        {
                            // Overwrites Bezeichnung on the passed XBRLName itself, so the new
                            // label is visible to anyone holding that instance after this call.
                            case "genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.umbrellaBodyTable":
                                xbrl.Bezeichnung = "Bilanz/GuV der Gesamtkörperschaft und Bilanz und/oder GuV für den wirtschaftlichen Geschäftsbetrieb / Betrieb gewerblicher Art";
                                break;
                            case "genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.taxablePurposeBusinessTable":
                                xbrl.Bezeichnung = "Bilanz und/oder GuV für den wirtschaftlichen Geschäftsbetrieb / Betrieb gewerblicher Art";
                                break;
                        }
                        return true;
                }
            }

            /// <summary>
            /// Returns the schema location string for a taxonomy category. It covers GCD, GAAP,
            /// BRA, FI and EUER; FI points at a shell that differs in form from the GAAP and BRA
            /// ones.
            /// </summary>
            public override string GetXmlXLink(XBRLCategoryTypes category)
            {
                if (category == XBRLCategoryTypes.GCD)
                    return "http://www.xbrl.de/taxonomies/de-gcd-2015-04-03/de-gcd-2015-04-03-shell.xsd";
                else if (category == XBRLCategoryTypes.GAAP)
                    return "http://www.xbrl.de/taxonomies/de-gaap-ci-2015-04-03/de-gaap-ci-2015-04-03-shell-fiscal.xsd";
                else if (category == XBRLCategoryTypes.BRA)
                    return "http://www.xbrl.de/taxonomies/de-bra-2015-04-03/de-bra-2015-04-03-shell-fiscal.xsd";
                else if (category == XBRLCategoryTypes.FI)
                    return "http://www.xbrl.de/taxonomies/de-fi-2015-04-03/de-fi-2015-04-03-shell-staffelform-fiscal.xsd";
                else if (category == XBRLCategoryTypes.EUER)
                    return "http://www.xbrl.de/taxonomies/de-euer-2015-12-03/de-euer-2015-12-03-shell.xsd";
                // Any other category, including Unknown, has no schema location here and stops
                // with InvalidOperationException rather than returning null.
                throw new InvalidOperationException("Categorie " + category + " noch ohne xlink.");
            }
            /// <summary>
            /// Maps a category to its namespace prefix; onlyGaap does not change the result. Unlike
            /// GetXmlXLink, an unhandled category raises ArgumentException naming the parameter.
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
                    case XBRLCategoryTypes.EUER:
                        return "de-euer";
                    default:
                        throw new System.ArgumentException("Kategorie " + category + " noch unbehandelt.", nameof(category));
                }
            }
            /// <summary>
            /// Returns either the short versioned namespace name or, when fullname is true, the
            /// full namespace URI for the same category; both forms share the versioned suffix, so
            /// the short name is the last path segment of the full one.
            /// </summary>
            public override string GetXmlXmlNs(XBRLCategoryTypes category, bool fullname)
            {
                if (category == XBRLCategoryTypes.GCD)
                {
                    // The short form for GCD is the value that appears as the last segment of the
                    // full URI below.
                    if (fullname == false)
                        return "de-gcd-2015-04-03";
                    else
                        return "http://www.xbrl.de/taxonomies/de-gcd-2015-04-03";
                }
                else if (category == XBRLCategoryTypes.GAAP)
                {
                    if (fullname == false)
                        return "de-gaap-ci-2015-04-03";
                    else
                        return "http://www.xbrl.de/taxonomies/de-gaap-ci-2015-04-03";
                }
                else if (category == XBRLCategoryTypes.BRA)
                {
                    if (fullname == false)
                        return "de-bra-2015-04-03";
                    else
                        return "http://www.xbrl.de/taxonomies/de-bra-2015-04-03";
                }
                else if (category == XBRLCategoryTypes.FI)
                {
                    if (fullname == false)
                        return "de-fi-2015-04-03";
                    else
                        return "http://www.xbrl.de/taxonomies/de-fi-2015-04-03";
                }
                else if (category == XBRLCategoryTypes.EUER)
                {
                    if (fullname == false)
                        return "de-euer-2015-12-03";
                    else
                        return "http://www.xbrl.de/taxonomies/de-euer-2015-12-03";
                }
                // Categories without an entry here, such as Unknown, raise
                // InvalidOperationException, matching the behaviour of GetXmlXLink.
                throw new InvalidOperationException("Categorie " + category + " noch ohne xmlns.");
            }

            /// <summary>
            /// Normalizes a requested name before the base lookup by testing its ending against
            /// fixed suffixes and, on a match, replacing the whole string with one canonical path.
            /// Any text before the matched suffix is dropped; for example
            /// "x/is.netIncome.regular.operatingCOGS.staff.salaries.other" becomes exactly
            /// "is.netIncome.regular.operatingCOGS.staff.salaries.nonAllocable" without the "x/"
            /// part.
            /// </summary>
            protected override bool TryGetXbrl(string name, XBRLCategoryTypes category, out XBRLName result)
            {
                // A null or empty name skips all rewriting and is passed to the base lookup
                // unchanged.
                if (!string.IsNullOrEmpty(name))
                {
                    // Set once a rewrite has happened so that the GAAP/BRA block below does not
                    // rewrite the result of a GCD rewrite again when the category is Unknown.
                    bool fertig = false;
                    // Identification-number rewrites apply only to GCD or to an unspecified
                    // category; FI and EUER requests are never rewritten.
                    if (category == XBRLCategoryTypes.Unknown ||
                        category == XBRLCategoryTypes.GCD)
                    {
                        // Each branch accepts either the underscore-suffixed form or the parent
                        // path whose last part lacks "parent", and both map to the same parent
                        // path. For example
                        // "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.HRN"
                        // becomes
                        // "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN".
                        if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.HRN_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.HRN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.UID_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.UID"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.UID";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.ST13_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.ST13"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.ST13";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.STID_____1")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STID"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.STID";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.STWID_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STWID"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.STWID";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.BF4_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BF4"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BF4";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.BKN_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BKN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BKN";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.BUN_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BUN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BUN";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.IN_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.IN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.IN";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.EN_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.EN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.EN";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.SN_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.SN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.SN";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("genInfo.company.id.idNo.type.companyId.S_____2")
                            || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.S"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.S";
                            fertig = true;
                        }
                    }
                    // Balance-sheet and income-statement rewrites apply to GAAP, BRA or an
                    // unspecified category.
                    if (category == XBRLCategoryTypes.Unknown ||
                        category == XBRLCategoryTypes.GAAP ||
                        category == XBRLCategoryTypes.BRA)
                    {
                        // The coop unpaid-capital position is moved from below the unpaid-capital
                        // node to directly below the assets node.
                        if (!fertig && name.EndsWith("bs.ass.unpaidCap/bs.ass.unpaidCap.dueCapOfCoop"))
                        {
                            name = "bs.ass/bs.ass.unpaidCap.dueCapOfCoop";
                            fertig = true;
                        }
                        else if (!fertig && name.EndsWith("is.netIncome.regular.operatingCOGS.staff.salaries.other"))
                        {
                            // Requests for the "other" salaries position are answered with the
                            // "nonAllocable" position.
                            name = "is.netIncome.regular.operatingCOGS.staff.salaries.nonAllocable";
                            fertig = true;
                        }
                    }
                }
                // The possibly rewritten name and the original category go to the base lookup,
                // which sets result and the return value.
                return base.TryGetXbrl(name, category, out result);
            }

            /// <summary>
            /// Manuell behandeln, wenn false, dann wird was anderes passiert.
            /// </summary>
            /// <param name="name"></param>
            /// <param name="xmlWriter"></param>
            /// <returns>
            /// true, wenn behandelt wurde
            /// false, wenn nicht behandelt wurde
            /// </returns>
            public override bool SpecialXmlHandling(XBRLName name, System.Xml.XmlTextWriter xmlWriter, int year, bool onlyGaap)
            {
                // Always reports the element as not handled, so every element goes through the
                // caller's normal writing path for this name set.
                return false;
            }

            /// <summary>
            /// Translates the stored value of the former-legal-form field into the name registered
            /// for that legal form in the former-legal-form table. Example: if the current value
            /// resolves to a name mapped to some legal form, the output is that form's NameOriginal
            /// from the table selected by true; any failed step leaves newValue null and returns
            /// false.
            /// </summary>
            public override bool ConvertXmlValue(XBRLName xbrl, string currentValue, out string newValue)
            {
                // All three conditions must hold: the field is the former legal form, the value is
                // not empty, and the value itself resolves as a catalogue name.
                if (this.GetXbrlKeyGcd(xbrl) == XbrlKeyGcd.UnternehmensinformationFruehereRechtsform &&
                    !string.IsNullOrEmpty(currentValue) &&
                    this.TryGetXbrl(currentValue, out XBRLName nameAlt))
                {
                    // A resolved name that is not in the legal-form table yields Unbekannt and
                    // ends the conversion here.
                    Vallalia.Rechtsformen rf = this.GetXbrlRechtsform(nameAlt);
                    if (rf != Rechtsformen.Unbekannt)
                    {
                        // The true flag selects the table for former legal forms; a form missing
                        // there returns null and the value is left unconverted.
                        nameAlt = this.GetXbrlRechtsform(rf, true);
                        if (nameAlt != null)
                        {
                            newValue = nameAlt.NameOriginal;
                            return true;
                        }
                    }
                }
                // Reached for every other field and for values that could not be mapped.
                newValue = null;
                return false;
            }

            /// <summary>
            /// Bestimmt, dass das Feld beim Speicher (Xml) übersprungen wird
            /// </summary>
            /// <param name="xbrl"></param>
            /// <param name="stichtag"></param>
            /// <returns></returns>
            public override bool IgnoreField(XBRLName xbrl, DateTime stichtag)
            {
                // No field is skipped when saving for this name set, whatever the balance-sheet
                // date.
                return false;
            }

            /// <summary>
            /// Returns null when the key has no entry, because TryGetValue sets the out value to
            /// its default on a miss.
            /// </summary>
            public override XBRLName GetXbrlKeyGcd(XbrlKeyGcd key)
            {
                this.gcdKeysEnum.TryGetValue(key, out XBRLName name);
                return name;
            }

            /// <summary>
            /// The reverse GCD lookup is keyed by Path, not NameOriginal, so two names with the
            /// same Path map to the same key. An unknown name returns the enum's default value
            /// rather than an error; only a null argument throws.
            /// </summary>
            public override XbrlKeyGcd GetXbrlKeyGcd(XBRLName name)
            {
                if (name == null) throw new ArgumentNullException("name");
                this.gcdKeysString.TryGetValue(name.Path, out XbrlKeyGcd key);
                return key;
            }

            /// <summary>
            /// Same pattern as the GCD pair: null for an unknown key.
            /// </summary>
            public override XBRLName GetXbrlKeyKke(XbrlKeyKke key)
            {
                this.kkeKeysEnum.TryGetValue(key, out XBRLName name);
                return name;
            }

            /// <summary>
            /// Looks up by Path; an unknown name yields the default XbrlKeyKke value.
            /// </summary>
            public override XbrlKeyKke GetXbrlKeyKke(XBRLName name)
            {
                if (name == null) throw new ArgumentNullException("name");
                this.kkeKeysString.TryGetValue(name.Path, out XbrlKeyKke key);
                return key;
            }

            /// <summary>
            /// Same pattern as the GCD pair: null for an unknown key.
            /// </summary>
            public override XBRLName GetXbrlKeyStGewBes(XbrlKeyStGewBes key)
            {
                this.stGewBesKeysEnum.TryGetValue(key, out XBRLName name);
                return name;
            }

            /// <summary>
            /// Looks up by Path; an unknown name yields the default XbrlKeyStGewBes value.
            /// </summary>
            public override XbrlKeyStGewBes GetXbrlKeyStGewBes(XBRLName name)
            {
                if (name == null) throw new ArgumentNullException("name");
                this.stGewBesKeysString.TryGetValue(name.Path, out XbrlKeyStGewBes key);
                return key;
            }

            /// <summary>
            /// Fiscal keys are held per category, so the same XbrlKeyFiscal can resolve to
            /// different names for GAAP and for another category.
            /// </summary>
            public override XBRLName GetXbrlKeyFiscal(XbrlKeyFiscal key, XBRLCategoryTypes cat)
            {
                // A category with no table returns null before the key is looked at.
                if (!this.fiscalKeysEnum.TryGetValue(cat, out Dictionary<XbrlKeyFiscal, XBRLName> dic))
                {
                    return null;
                }
                dic.TryGetValue(key, out XBRLName name);
                return name;
            }

            /// <summary>
            /// The reverse fiscal lookup is a single table by Path, not split by category as the
            /// forward one is.
            /// </summary>
            public override XbrlKeyFiscal GetXbrlKeyFiscal(XBRLName name)
            {
                if (name == null) throw new ArgumentNullException("name");
                this.fiscalKeysString.TryGetValue(name.Path, out XbrlKeyFiscal key);
                return key;
            }

            /// <summary>
            /// The flag chooses between the table for the current legal form and the one for a
            /// former legal form; a form missing from the chosen table returns null.
            /// </summary>
            public override XBRLName GetXbrlRechtsform(Rechtsformen rechtsform, bool fuerFruehereRechtsform)
            {
                this.xbrlRechtsformenEnum[fuerFruehereRechtsform].TryGetValue(rechtsform, out XBRLName xbrl);
                return xbrl;
            }

            /// <summary>
            /// Looks up by NameOriginal, unlike the key lookups above, and maps any unknown name to
            /// Unbekannt, which ConvertXmlValue relies on to stop.
            /// </summary>
            public override Rechtsformen GetXbrlRechtsform(XBRLName name)
            {
                if (name == null) throw new ArgumentNullException("name");
                if (this.xbrlRechtsformenString.TryGetValue(name.NameOriginal, out Rechtsformen rechtsform))
                {
                    return rechtsform;
                }
                return Rechtsformen.Unbekannt;
            }
            
            /// <summary>
            /// Returns the industry string for an enum value, or null when it has no entry.
            /// </summary>
            public override string GetXbrlBranche(XBRLBranchen key)
            {
                this.xbrlBranchenEnum.TryGetValue(key, out string item);
                return item;
            }

            /// <summary>
            /// Reverse of the method above; an unregistered string yields the default XBRLBranchen
            /// value.
            /// </summary>
            public override XBRLBranchen GetXbrlBranche(string nameOriginal)
            {
                this.xbrlBranchenString.TryGetValue(nameOriginal, out XBRLBranchen item);
                return item;
            }

            /// <summary>
            /// Returns null for a classification whose name was not found during
            /// InitXBRLZuordnungZurEinkunftsart.
            /// </summary>
            public override XBRLName GetXbrlZuordnungEinkunftsart(ZuordnungZurEinkunftsart art)
            {
                this.xbrlZuordnungZurEinkunftsartEnum.TryGetValue(art, out XBRLName item);
                return item;
            }

            /// <summary>
            /// Uses the reverse table built by InitXBRLZuordnungZurEinkunftsart; a name not in it
            /// yields the default ZuordnungZurEinkunftsart value.
            /// </summary>
            public override ZuordnungZurEinkunftsart GetXbrlZuordnungEinkunftsart(XBRLName name)
            {
                this.xbrlZuordnungZurEinkunftsartString.TryGetValue(name.NameOriginal, out ZuordnungZurEinkunftsart item);
                return item;
            }

            /// <summary>
            /// Picks the four reconciliation keys for the statement area of the given name: the
            /// sequence start, the position name, the current-period change and the previous-period
            /// change. The result is true when the first three were all found; the previous-period
            /// key is not part of that check and may be null.
            /// </summary>
            public override bool KeysUeberleitungBereich(XBRLName xn, out XBRLName keySeqBeginn, out XBRLName keyPosName, out XBRLName keyValueAkt, out XBRLName keyValueVj)
            {
                // The switch is on Bereich; only when no area case matches is the section type
                // consulted.
                switch (xn.Bereich)
                {
                    case GliederungBereich.BalanceSheetAssets:
                        this.TryGetXbrl("hbst.transfer.bsAss", out keySeqBeginn);
                        this.TryGetXbrl("hbst.transfer.bsAss.name", out keyPosName);
                        this.TryGetXbrl("hbst.transfer.bsAss.changeValueActualPeriod", out keyValueAkt);
                        this.TryGetXbrl("hbst.transfer.bsAss.changeValuePreviousPeriod", out keyValueVj);
                        // Both balance-sheet sides return a previous-period key when it exists,
                        // but a missing one does not turn the result false.
                        return ((keySeqBeginn != null) && (keyPosName != null) && (keyValueAkt != null));
                    case GliederungBereich.BalanceSheetEquityLiabilities:
                        this.TryGetXbrl("hbst.transfer.bsEqLiab", out keySeqBeginn);
                        this.TryGetXbrl("hbst.transfer.bsEqLiab.name", out keyPosName);
                        this.TryGetXbrl("hbst.transfer.bsEqLiab.changeValueActualPeriod", out keyValueAkt);
                        this.TryGetXbrl("hbst.transfer.bsEqLiab.changeValuePreviousPeriod", out keyValueVj);
                        return ((keySeqBeginn != null) && (keyPosName != null) && (keyValueAkt != null));
                    // All three profit-and-loss areas share one reconciliation key set.
                    case GliederungBereich.ProfitLossStatement:
                    case GliederungBereich.ProfitLossStatementEA:
                    case GliederungBereich.ProfitLossStatementTradeOrProfession:
                        this.TryGetXbrl("hbst.transfer.isChangeNetIncome", out keySeqBeginn);
                        this.TryGetXbrl("hbst.transfer.isChangeNetIncome.name", out keyPosName);
                        this.TryGetXbrl("hbst.transfer.isChangeNetIncome.changeValueActualPeriod", out keyValueAkt);
                        // The profit-and-loss reconciliation has no previous-period value, so
                        // callers get null here even on success.
                        keyValueVj = null;
                        return ((keySeqBeginn != null) && (keyPosName != null) && (keyValueAkt != null));
                    default:
                        // Profit appropriation is recognised by section type rather than area, and
                        // it also has no previous-period key.
                        if (xn.SectionType == XBRLSections.Ergebnisverwendung)
                        {
                            this.TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement", out keySeqBeginn);
                            this.TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.position", out keyPosName);
                            this.TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.changeValueActualPeriod", out keyValueAkt);
                            keyValueVj = null;
                            return ((keySeqBeginn != null) && (keyPosName != null) && (keyValueAkt != null));
                        }
                        // Any other area yields four nulls and false, so callers must check the
                        // result before using the keys.
                        keySeqBeginn = null;
                        keyPosName = null;
                        keyValueAkt = null;
                        keyValueVj = null;
                        return false;
                }
            }
            /// <summary>
            /// Returns the reconciliation-kind field and the choice value matching the booking
            /// kind; true only when both were found.
            /// </summary>
            public override bool KeysUeberleitungsart(BuchungUeberleitungsarten art, out XBRLName keyArt, out XBRLName keyArtChoice)
            {
                // Looked up for every kind, including Undefiniert, so keyArt can be set even when
                // the result is false.
                this.TryGetXbrl("hbst.transfer.kind", out keyArt);
                switch (art)
                {
                    case BuchungUeberleitungsarten.Wertanpassung:
                        this.TryGetXbrl("hbst.transfer.kind.changeValue", out keyArtChoice);
                        break;
                    case BuchungUeberleitungsarten.Umgliederung:
                        this.TryGetXbrl("hbst.transfer.kind.reclassification", out keyArtChoice);
                        break;
                    case BuchungUeberleitungsarten.WertanUmgl:
                        this.TryGetXbrl("hbst.transfer.kind.reclassificationChangeValue", out keyArtChoice);
                        break;
                    // Undefiniert and any unlisted kind have no choice value, which forces a false
                    // result.
                    case BuchungUeberleitungsarten.Undefiniert:
                    default:
                        keyArtChoice = null;
                        break;
                }
                return ((keyArt != null) && (keyArtChoice != null));
            }

            /// <summary>
            /// Builds a new dictionary on every call that maps each report section to the
            /// report-element codes it belongs to; callers may change the result without affecting
            /// later calls. GCD, Unknown and any other category not listed get an empty dictionary.
            /// </summary>
            public override Dictionary<XBRLSections, string[]> GetSectionBerichtsbetandteile(XBRLCategoryTypes category)
            {
                Dictionary<XBRLSections, string[]> dic = new Dictionary<XBRLSections, string[]>();
                if (category == XBRLCategoryTypes.GAAP ||
                    category == XBRLCategoryTypes.BRA)
                {
                    // Each Add uses a distinct section, so the block cannot hit a duplicate key;
                    // several sections share the same code, for example Haftungsverhaeltnis and
                    // AngabenUnterDerBilanz both map to the H code.
                    dic.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.KKE" });
                    dic.Add(XBRLSections.AndereBerichtsbestandteile, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
                    dic.Add(XBRLSections.DetailinfoPosition, new string[] { "genInfo.report.id.reportElement.reportElements.KS" });
                    dic.Add(XBRLSections.Lagebericht, new string[] { "genInfo.report.id.reportElement.reportElements.L" });
                    // A section can map to more than one code; here both the SEF and STU codes
                    // count for the tax modification section.
                    dic.Add(XBRLSections.SteuerlicheModifikation, new string[] { "genInfo.report.id.reportElement.reportElements.SEF", "genInfo.report.id.reportElement.reportElements.STU" });
                    dic.Add(XBRLSections.SteuerlicheGewinn, new string[] { "genInfo.report.id.reportElement.reportElements.SGE" });
                    dic.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
                    dic.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle, new string[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
                    dic.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart, new string[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
                    dic.Add(XBRLSections.Haftungsverhaeltnis, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
                    dic.Add(XBRLSections.AngabenUnterDerBilanz, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
                    dic.Add(XBRLSections.Ergebnisverwendung, new string[] { "genInfo.report.id.reportElement.reportElements.EV" });
                    dic.Add(XBRLSections.Anhang, new string[] { "genInfo.report.id.reportElement.reportElements.NA", "genInfo.report.id.reportElement.reportElements.BAL", "genInfo.report.id.reportElement.reportElements.BAK", "genInfo.report.id.reportElement.reportElements.SA" });
                    dic.Add(XBRLSections.Bilanz, new string[] { "genInfo.report.id.reportElement.reportElements.B", "genInfo.report.id.reportElement.reportElements.EB" });
                    dic.Add(XBRLSections.GewinnUndVerlustrechnung, new string[] { "genInfo.report.id.reportElement.reportElements.GuV" });
                    dic.Add(XBRLSections.Eigenkapitalspiegel, new string[] { "genInfo.report.id.reportElement.reportElements.EKE" });
                    dic.Add(XBRLSections.KapitalflussrechnungDRS21, new string[] { "genInfo.report.id.reportElement.reportElements.CFS" });
                    dic.Add(XBRLSections.ZusatzinformationKreditwuerdigkeitspruefung, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
                }
                else if (category == XBRLCategoryTypes.FI)
                {
                    // FI repeats most of the GAAP/BRA entries but uses the RechKredV sections for
                    // the notes, balance sheet and income statement, and adds AnhangInstKWG.
                    dic.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.KKE" });
                    dic.Add(XBRLSections.AndereBerichtsbestandteile, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
                    dic.Add(XBRLSections.DetailinfoPosition, new string[] { "genInfo.report.id.reportElement.reportElements.KS" });
                    dic.Add(XBRLSections.Lagebericht, new string[] { "genInfo.report.id.reportElement.reportElements.L" });
                    dic.Add(XBRLSections.SteuerlicheModifikation, new string[] { "genInfo.report.id.reportElement.reportElements.SEF", "genInfo.report.id.reportElement.reportElements.STU" });
                    dic.Add(XBRLSections.SteuerlicheGewinn, new string[] { "genInfo.report.id.reportElement.reportElements.SGE" });
                    dic.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
                    dic.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle, new string[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
                    dic.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart, new string[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
                    dic.Add(XBRLSections.Haftungsverhaeltnis, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
                    dic.Add(XBRLSections.AngabenUnterDerBilanz, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
                    dic.Add(XBRLSections.Ergebnisverwendung, new string[] { "genInfo.report.id.reportElement.reportElements.EV" });
                    dic.Add(XBRLSections.Eigenkapitalspiegel, new string[] { "genInfo.report.id.reportElement.reportElements.EKE" });
                    dic.Add(XBRLSections.KapitalflussrechnungDRS21, new string[] { "genInfo.report.id.reportElement.reportElements.CFS" });
                    // The SA code appears both here and under AnhangInstKWG below, so one code can
                    // select two FI sections.
                    dic.Add(XBRLSections.AnhangRechKredV, new string[] { "genInfo.report.id.reportElement.reportElements.NA", "genInfo.report.id.reportElement.reportElements.BAL", "genInfo.report.id.reportElement.reportElements.BAK", "genInfo.report.id.reportElement.reportElements.SA" });
                    dic.Add(XBRLSections.BilanzRechKredV, new string[] { "genInfo.report.id.reportElement.reportElements.B", "genInfo.report.id.reportElement.reportElements.EB" });
                    dic.Add(XBRLSections.GewinnUndVerlustrechnungRechKredV, new string[] { "genInfo.report.id.reportElement.reportElements.GuV" });
                    dic.Add(XBRLSections.AnhangInstKWG, new string[] { "genInfo.report.id.reportElement.reportElements.SA" });
                }
                else if (category == XBRLCategoryTypes.EUER)
                {
                    // EUER has only three sections, each with its own code, and none of the
                    // balance-sheet sections.
                    dic.Add(XBRLSections.SteuerlicheGewinn, new string[] { "genInfo.report.id.reportElement.reportElements.EUES" });
                    dic.Add(XBRLSections.BetrieblicherGewinnVerlust, new string[] { "genInfo.report.id.reportElement.reportElements.EUEB" });
                    dic.Add(XBRLSections.ErgaenzendeAngaben, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
                }
                return dic;
            }

            /// <summary>
            /// Gibt es nur ab data14
            /// </summary>
            /// <param name="rechtsformNameOriginal"></param>
            /// <returns></returns>
            public override XBRLLegalForms GetRechtsformLegalForm(string rechtsformNameOriginal)
            {
                // Maps a legal-form NameOriginal to its legal-form value; a name without an entry
                // yields the default XBRLLegalForms value.
                this.xbrlRechtformLegalForms.TryGetValue(rechtsformNameOriginal, out XBRLLegalForms item);
                return item;
            }

            #endregion Methoden (Protected)
        }
    }
}
