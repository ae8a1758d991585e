/*
 * Fills lookup tables that tie taxonomy element names to the program's enums for industry, legal
 * form, kind of financial institution and income classification. It also supplies the namespace
 * prefixes, namespace strings and schema locations for four taxonomy categories. Each Init method
 * asks TryGetXbrl for fixed element names and records only the ones it finds. Where a reverse
 * table exists, that method builds it from the forward table afterwards, so name-to-enum and
 * enum-to-name stay in step. ReadFileKey excludes or relabels single elements by exact name, and
 * ReadFileSection accepts every section.
 */
using System;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames
    {
        private partial class XBRLNames65 : XBRLNames
        {
            /// <summary>
            /// Builds the industry tables in two steps. First, the forward table maps each
            /// XBRLBranchen value to the element's NameOriginal. Then the final loop inverts it
            /// into xbrlBranchenString. A name that TryGetXbrl does not find is skipped, so both
            /// tables hold only the industries that were found, possibly none.
            /// </summary>
            protected virtual void InitXBRLBranchen()
            {
                // Each block follows one pattern: when TryGetXbrl returns true for the fixed name,
                // its out value supplies NameOriginal. For example, a hit on the .K name stores
                // Kerntaxonomie -> that name, and the inversion later adds that name ->
                // Kerntaxonomie.
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.K", out var xbrl))
                    xbrlBranchenEnum.Add(XBRLBranchen.Kerntaxonomie, xbrl.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.RKV", out xbrl))
                    xbrlBranchenEnum.Add(XBRLBranchen.RKV, xbrl.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.RVV", out xbrl))
                    xbrlBranchenEnum.Add(XBRLBranchen.RVV, xbrl.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.PBV", out xbrl))
                    xbrlBranchenEnum.Add(XBRLBranchen.PBV, xbrl.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.KHBV", out xbrl))
                    xbrlBranchenEnum.Add(XBRLBranchen.KHBV, xbrl.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.EBV", out xbrl))
                    xbrlBranchenEnum.Add(XBRLBranchen.EBV, xbrl.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.WUV", out xbrl))
                    xbrlBranchenEnum.Add(XBRLBranchen.WUV, xbrl.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.VUV", out xbrl))
                    xbrlBranchenEnum.Add(XBRLBranchen.VUV, xbrl.NameOriginal);
                // The same out variable xbrl is reused by every block, and each successful call
                // overwrites it, so its value must be used before the next lookup.
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.LUF", out xbrl))
                    xbrlBranchenEnum.Add(XBRLBranchen.LUF, xbrl.NameOriginal);

                // The inversion runs after all nine lookups so it sees every stored industry. Each
                // NameOriginal becomes a key, so two industries sharing one element name would
                // both try to add the same key.
                foreach (var branche in xbrlBranchenEnum.Keys)
                    xbrlBranchenString.Add(xbrlBranchenEnum[branche], branche);
            }

            /// <summary>
            /// Builds the legal-form tables for current and former status. xbrlRechtsformenEnum is
            /// indexed by a bool: false holds the current-status element for each Rechtsformen
            /// value, and true holds the former-status element. Both halves then feed one
            /// string-to-enum table.
            /// </summary>
            protected virtual void InitXBRLRechtformLegalForms()
            {
                // Each tuple pairs a current-status name, a former-status name and the
                // Rechtsformen value, the last stored in the element named branche. The name
                // suffix and the enum member do not always match: suffix EU maps to EK, EUN to EU,
                // GKG to GK, GK to GMX and RG to HANDWE. Check a new entry by its pairing, not by
                // its spelling.
                foreach (var rechtsform in new (string nameLegalForms, string nameFormerLegalForms, Rechtsformen branche)[]
                {
                    ("genInfo.company.id.legalStatus.legalStatus.AG", "genInfo.company.id.legalStatus.formerStatus.AG",
                        Rechtsformen.Aktiengesellschaft),
                    ("genInfo.company.id.legalStatus.legalStatus.AGKG", "genInfo.company.id.legalStatus.formerStatus.AGKG",
                        Rechtsformen.KAG),
                    ("genInfo.company.id.legalStatus.legalStatus.AGOHG", "genInfo.company.id.legalStatus.formerStatus.AGOHG",
                        Rechtsformen.AGOHG),
                    ("genInfo.company.id.legalStatus.legalStatus.GOHG", "genInfo.company.id.legalStatus.formerStatus.GOHG",
                        Rechtsformen.GOHG),
                    ("genInfo.company.id.legalStatus.legalStatus.AOER", "genInfo.company.id.legalStatus.formerStatus.AOER",
                        Rechtsformen.AOER),
                    ("genInfo.company.id.legalStatus.legalStatus.ASG", "genInfo.company.id.legalStatus.formerStatus.ASG",
                        Rechtsformen.AS),
                    ("genInfo.company.id.legalStatus.legalStatus.EG", "genInfo.company.id.legalStatus.formerStatus.EG",
                        Rechtsformen.EG),
                    ("genInfo.company.id.legalStatus.legalStatus.EV", "genInfo.company.id.legalStatus.formerStatus.EV",
                        Rechtsformen.EV),
                    ("genInfo.company.id.legalStatus.legalStatus.EU", "genInfo.company.id.legalStatus.formerStatus.EU",
                        Rechtsformen.EK),
                    ("genInfo.company.id.legalStatus.legalStatus.EUF", "genInfo.company.id.legalStatus.formerStatus.EUF",
                        Rechtsformen.EUF),
                    ("genInfo.company.id.legalStatus.legalStatus.EUN", "genInfo.company.id.legalStatus.formerStatus.EUN",
                        Rechtsformen.EU),
                    ("genInfo.company.id.legalStatus.legalStatus.EUNasHGT", "genInfo.company.id.legalStatus.formerStatus.EUNasHGT",
                        Rechtsformen.EUNasHGT),
                    ("genInfo.company.id.legalStatus.legalStatus.LFW", "genInfo.company.id.legalStatus.formerStatus.LFW",
                        Rechtsformen.LFW),
                    ("genInfo.company.id.legalStatus.legalStatus.EWI", "genInfo.company.id.legalStatus.formerStatus.EWI",
                        Rechtsformen.EWI),
                    ("genInfo.company.id.legalStatus.legalStatus.GBR", "genInfo.company.id.legalStatus.formerStatus.GBR",
                        Rechtsformen.GbR),
                    ("genInfo.company.id.legalStatus.legalStatus.GMBH", "genInfo.company.id.legalStatus.formerStatus.GMBH",
                        Rechtsformen.GmbH),
                    ("genInfo.company.id.legalStatus.legalStatus.GKG", "genInfo.company.id.legalStatus.formerStatus.GKG",
                        Rechtsformen.GK),
                    ("genInfo.company.id.legalStatus.legalStatus.HAJP", "genInfo.company.id.legalStatus.formerStatus.HAJP",
                        Rechtsformen.HAJP),
                    ("genInfo.company.id.legalStatus.legalStatus.KG", "genInfo.company.id.legalStatus.formerStatus.KG",
                        Rechtsformen.KG),
                    ("genInfo.company.id.legalStatus.legalStatus.KGAA", "genInfo.company.id.legalStatus.formerStatus.KGAA",
                        Rechtsformen.KGaA),
                    ("genInfo.company.id.legalStatus.legalStatus.KOG", "genInfo.company.id.legalStatus.formerStatus.KOG",
                        Rechtsformen.KOG),
                    ("genInfo.company.id.legalStatus.legalStatus.KOER", "genInfo.company.id.legalStatus.formerStatus.KOER",
                        Rechtsformen.KOER),
                    ("genInfo.company.id.legalStatus.legalStatus.NRV", "genInfo.company.id.legalStatus.formerStatus.NRV",
                        Rechtsformen.NRV),
                    ("genInfo.company.id.legalStatus.legalStatus.OERREL", "genInfo.company.id.legalStatus.formerStatus.OERREL",
                        Rechtsformen.OERREL),
                    ("genInfo.company.id.legalStatus.legalStatus.OERVERS", "genInfo.company.id.legalStatus.formerStatus.OERVERS",
                        Rechtsformen.OERVERS),
                    ("genInfo.company.id.legalStatus.legalStatus.OEFSP", "genInfo.company.id.legalStatus.formerStatus.OEFSP",
                        Rechtsformen.OEFSP),
                    ("genInfo.company.id.legalStatus.legalStatus.OHG", "genInfo.company.id.legalStatus.formerStatus.OHG",
                        Rechtsformen.OHG),
                    ("genInfo.company.id.legalStatus.legalStatus.VOER", "genInfo.company.id.legalStatus.formerStatus.VOER",
                        Rechtsformen.VOER),
                    ("genInfo.company.id.legalStatus.legalStatus.RG", "genInfo.company.id.legalStatus.formerStatus.RG",
                        Rechtsformen.HANDWE),
                    ("genInfo.company.id.legalStatus.legalStatus.REIT", "genInfo.company.id.legalStatus.formerStatus.REIT",
                        Rechtsformen.REIT),
                    ("genInfo.company.id.legalStatus.legalStatus.PG", "genInfo.company.id.legalStatus.formerStatus.PG",
                        Rechtsformen.PARTG),
                    ("genInfo.company.id.legalStatus.legalStatus.SCE", "genInfo.company.id.legalStatus.formerStatus.SCE",
                        Rechtsformen.SCE),
                    ("genInfo.company.id.legalStatus.legalStatus.SE", "genInfo.company.id.legalStatus.formerStatus.SE",
                        Rechtsformen.SE),
                    ("genInfo.company.id.legalStatus.legalStatus.Other.EUN", "genInfo.company.id.legalStatus.formerStatus.Other.EUN",
                        Rechtsformen.OTHEREUN),
                    ("genInfo.company.id.legalStatus.legalStatus.Other.KOER", "genInfo.company.id.legalStatus.formerStatus.Other.KOER",
                        Rechtsformen.OTHERKOER),
                    ("genInfo.company.id.legalStatus.legalStatus.Other.MUN", "genInfo.company.id.legalStatus.formerStatus.Other.MUN",
                        Rechtsformen.MUN),
                    ("genInfo.company.id.legalStatus.legalStatus.soPG", "genInfo.company.id.legalStatus.formerStatus.soPG",
                        Rechtsformen.SPG),
                    ("genInfo.company.id.legalStatus.legalStatus.SJPR", "genInfo.company.id.legalStatus.formerStatus.SJPR",
                        Rechtsformen.SJPR),
                    ("genInfo.company.id.legalStatus.legalStatus.ST", "genInfo.company.id.legalStatus.formerStatus.ST",
                        Rechtsformen.STIFT),
                    ("genInfo.company.id.legalStatus.legalStatus.VVAG", "genInfo.company.id.legalStatus.formerStatus.VVAG",
                        Rechtsformen.VVaG),
                    ("genInfo.company.id.legalStatus.legalStatus.KAOER", "genInfo.company.id.legalStatus.formerStatus.KAOER",
                        Rechtsformen.KAOER),
                    ("genInfo.company.id.legalStatus.legalStatus.UG", "genInfo.company.id.legalStatus.formerStatus.UG",
                        Rechtsformen.UG),
                    ("genInfo.company.id.legalStatus.legalStatus.EUNotherThanHGT", "genInfo.company.id.legalStatus.formerStatus.EUNotherThanHGT",
                        Rechtsformen.EUNotherThanHGT),
                    ("genInfo.company.id.legalStatus.legalStatus.soSB", "genInfo.company.id.legalStatus.formerStatus.soSB",
                        Rechtsformen.SBG),
                    ("genInfo.company.id.legalStatus.legalStatus.GK", "genInfo.company.id.legalStatus.formerStatus.GK",
                        Rechtsformen.GMX),
                    ("genInfo.company.id.legalStatus.legalStatus.FB", "genInfo.company.id.legalStatus.formerStatus.FB",
                        Rechtsformen.FB),
                    ("genInfo.company.id.legalStatus.legalStatus.FB43", "genInfo.company.id.legalStatus.formerStatus.FB43",
                        Rechtsformen.SBA43),
                    ("genInfo.company.id.legalStatus.legalStatus.G43", "genInfo.company.id.legalStatus.formerStatus.G43",
                        Rechtsformen.SBG43),
                        ("genInfo.company.id.legalStatus.legalStatus.BNVA", "genInfo.company.id.legalStatus.formerStatus.BNVA",
                        Rechtsformen.BNVA),
                        ("genInfo.company.id.legalStatus.legalStatus.PA", "genInfo.company.id.legalStatus.formerStatus.PA",
                        Rechtsformen.PA),
                                                ("genInfo.company.id.legalStatus.legalStatus.SG", "genInfo.company.id.legalStatus.formerStatus.SG",
                        Rechtsformen.SG),
                        ("genInfo.company.id.legalStatus.legalStatus.LTD", "genInfo.company.id.legalStatus.formerStatus.LTD",
                        Rechtsformen.Limited),
                        ("genInfo.company.id.legalStatus.legalStatus.RHRA", "genInfo.company.id.legalStatus.formerStatus.RHRA",
                        Rechtsformen.RHRA),
                        ("genInfo.company.id.legalStatus.legalStatus.RHRB", "genInfo.company.id.legalStatus.formerStatus.RHRB",
                        Rechtsformen.RHRB),
                        ("genInfo.company.id.legalStatus.legalStatus.RAG", "genInfo.company.id.legalStatus.formerStatus.RAG",
                        Rechtsformen.RAG),
                        ("genInfo.company.id.legalStatus.legalStatus.RAP", "genInfo.company.id.legalStatus.formerStatus.RAP",
                        Rechtsformen.RAP),
                        ("genInfo.company.id.legalStatus.legalStatus.SR", "genInfo.company.id.legalStatus.formerStatus.SR",
                         Rechtsformen.SR)
                }
                )
                {
                    // Current status goes under false. The stored value is the whole XBRLName
                    // object rather than just its name, unlike the industry table.
                    if (TryGetXbrl(rechtsform.nameLegalForms, out var xbrlLegal))
                        xbrlRechtsformenEnum[false].Add(rechtsform.branche, xbrlLegal);
                    // The empty check lets an entry leave out a former-status name and still
                    // register its current status. Every entry listed above supplies both names,
                    // so for them the lookup alone decides.
                    if (!string.IsNullOrEmpty(rechtsform.nameFormerLegalForms) && TryGetXbrl(rechtsform.nameFormerLegalForms, out var xbrlFormer))
                        xbrlRechtsformenEnum[true].Add(rechtsform.branche, xbrlFormer);
                }

                // Both halves go into the same reverse table, former names first. Current and
                // former names differ in the segment naming legal versus former status. So one
                // legal form found in both forms yields two keys that lead back to the same
                // Rechtsformen value.
                foreach (var rechtsform in xbrlRechtsformenEnum[true].Keys)
                    xbrlRechtsformenString.Add(xbrlRechtsformenEnum[true][rechtsform].NameOriginal, rechtsform);
                // This runs after the former-status loop. The order changes nothing unless the
                // same NameOriginal turns up in both halves.
                foreach (var rechtsform in xbrlRechtsformenEnum[false].Keys)
                    xbrlRechtsformenString.Add(xbrlRechtsformenEnum[false][rechtsform].NameOriginal, rechtsform);
            }



            /// <summary>
            /// Fills only a one-way table from element NameOriginal to
            /// XBRLKindOfFinancialInstitutions. Unlike the other Init methods, there is no
            /// enum-keyed table and no inversion step. Names that TryGetXbrl does not find are left
            /// out.
            /// </summary>
            protected virtual void InitXBRLKindOfFinancialInstitutions()
            {
                // Each entry is keyed by the found element's NameOriginal, so looking up a name
                // read from a report yields the institution kind directly.
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Bauspar", out var xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Bauspar);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Finanzdienstl", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Finanzdienstl);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.genossZentrB", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.GenossZentrB);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Girozentralen", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Girozentralen);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Kapitalanlagegesellschaften", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Kapitalanlagegesellschaften);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Kreditgenossensch", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Kreditgenossensch);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.KreditgenossenschWarengeschaeft", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.KreditgenossenschWarengeschaeft);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.PfandBG", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.PfandBG);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Pfandbriefbanken", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Pfandbriefbanken);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.PfandbriefbankenOERA", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.PfandbriefbankenOERA);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Skontrofuehrer", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Skontrofuehrer);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Sparkassen", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Sparkassen);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Universalinstitute", out xbrl))
                    xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Universalinstitute);
            }


            /// <summary>
            /// Builds the income-classification tables. The forward table maps
            /// ZuordnungZurEinkunftsart to the found XBRLName object, and the loop after the four
            /// lookups inverts it by NameOriginal.
            /// </summary>
            protected virtual void InitXBRLZuordnungZurEinkunftsart()
            {
                if (TryGetXbrl("genInfo.company.id.incomeClassification.forestryAndAgriculture", out var xbrl))
                    xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.EinkuenfteAusLandUndForstwirtschaft, xbrl);
                if (TryGetXbrl("genInfo.company.id.incomeClassification.trade", out xbrl))
                    xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.EinkuenfteAusGewerbebetrieb, xbrl);
                if (TryGetXbrl("genInfo.company.id.incomeClassification.selfEmployment", out xbrl))
                    xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.EinkuenfteAusSelbststaendigerArbeit, xbrl);
                // The other element maps to SonstigeFaelle. At most these four values can appear
                // in either table.
                if (TryGetXbrl("genInfo.company.id.incomeClassification.other", out xbrl))
                    xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.SonstigeFaelle, xbrl);

                // This must follow the lookups. A value missing from the forward table has no
                // string entry either.
                foreach (var zuordnung in xbrlZuordnungZurEinkunftsartEnum.Keys)
                    xbrlZuordnungZurEinkunftsartString.Add(xbrlZuordnungZurEinkunftsartEnum[zuordnung].NameOriginal, zuordnung);
            }

            /// <summary>
            /// Returns true for every section type, so no section is filtered out at this level.
            /// </summary>
            protected override bool ReadFileSection(XBRLSections sectionTyp)
            {
                return true;
            }


            /// <summary>
            /// Returns false for a fixed list of exact names and true for everything else. For two
            /// names it also overwrites Bezeichnung on the passed object before returning true.
            /// </summary>
            protected override bool ReadFileKey(XBRLName xbrl)
            {
                var nameXBRL = xbrl.NameOriginal;
                // A switch on a string compares ordinally. A name that differs only in case, or
                // has extra whitespace, skips every label and returns true.
                switch (nameXBRL)
                {
                    // The first two names use the segment
                    // transmissionOptionCorporateEntitySpecialCaseProfitDetermination. The
                    // relabelled cases below use
                    // transmissionOptionofCorpWithSpecialCaseProfitDetermination. The two
                    // spellings are distinct keys and take different paths.
                    case "genInfo.company.id.transmissionOptionCorporateEntitySpecialCaseProfitDetermination.umbrellaBodyAdjustments":
                    case "genInfo.company.id.transmissionOptionCorporateEntitySpecialCaseProfitDetermination.AdjustmentsWithoutUmbrellaBody":
                    case "bsBanks.ass.unpaidCap":
                    case "bsBanks.ass.surplusFromOffsetting":
                    case "is.netIncome.regular.operatingTC.grossTradingProfit.materialServices.material.additPurchCost":
                    case "is.netIncome.regular.operatingCOGS.materialServices.material.additPurchCost":
                    case "fpl.fiscalCorrectionsEStG4f":
                    // Every audit-certificate element in this group returns false, from the
                    // heading variants through to the certificate opinion codes.
                    case "genInfo.report.audit.certificateText2017":
                    case "genInfo.report.audit.certificateText.heading":
                    case "genInfo.report.audit.certificateText.heading.BV":
                    case "genInfo.report.audit.certificateText.heading.BVA":
                    case "genInfo.report.audit.certificateText.heading.BVKA":
                    case "genInfo.report.audit.certificateText.heading.VV":
                    case "genInfo.report.audit.certificateText.heading.VVA":
                    case "genInfo.report.audit.certificateText.heading.VVKA":
                    case "genInfo.report.audit.certificateText.heading.BT":
                    case "genInfo.report.audit.certificateText":
                    case "genInfo.report.audit.certificateText.pre":
                    case "genInfo.report.audit.certificateText.desc":
                    case "genInfo.report.audit.certificateText.opin":
                    case "genInfo.report.audit.certificateText.comm":
                    case "genInfo.report.audit.certificateText.hardcoment":
                    case "genInfo.report.audit.certificateOpinion":
                    case "genInfo.report.audit.certificateOpinion.certificate.BVU":
                    case "genInfo.report.audit.certificateOpinion.certificate.BVV":
                    case "genInfo.report.audit.certificateOpinion.certificate.BVE":
                    case "genInfo.report.audit.certificateOpinion.certificate.VS":
                    case "genInfo.report.audit.certificateOpinion.certificate.DU":
                    // The pre-tax reserve elements and all their listed sub-items return false.
                    case "bs.eqLiab.pretaxRes.equityShare":
                    case "bs.eqLiab.pretaxRes.liabShare":
                    case "bs.eqLiab.pretaxRes.res":
                    case "bs.eqLiab.pretaxRes.res.gainAssetSale":
                    case "bs.eqLiab.pretaxRes.res.subsidies":
                    case "bs.eqLiab.pretaxRes.res.replacement":
                    case "bs.eqLiab.pretaxRes.res.taxRelifAct":
                    case "bs.eqLiab.pretaxRes.res.other":
                    case "bs.eqLiab.pretaxRes.specAmort.currAss":
                    case "bs.ass.deficitNotCoveredByCapital.lastrange":
                    case "bs.eqLiab.equity.lastrangecapital":
                    case "is.netIncome.incomeSharing.gain.incomeStatement":
                    case "table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordimatedCapital":
                    case "table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordinatedCapitalDeficitItem":
                    case "table.kke.allKindsOfEquityAccounts.limitedPartners.subordimatedCapital":
                    case "table.kke.allKindsOfEquityAccounts.limitedPartners.subordinatedCapitalDeficitItem":
                    // The per-person board salary elements and their details return false, for
                    // active and former members alike, along with the remuneration-report entries.
                    case "nt.relationships.salariesActiveMembers.BoardsSpecification.personal":
                    case "nt.relationships.salariesActiveMembers.BoardsSpecification.personal.name":
                    case "nt.relationships.salariesActiveMembers.BoardsSpecification.personal.value":
                    case "nt.relationships.salariesActiveMembers.BoardsSpecification.personal.details":
                    case "nt.relationships.salariesActiveMembers.BoardsSpecification.personal.details.fixum":
                    case "nt.relationships.salariesActiveMembers.BoardsSpecification.personal.details.profitbenfit":
                    case "nt.relationships.salariesActiveMembers.BoardsSpecification.personal.details.longTermBenefit":
                    case "nt.relationships.salariesActiveMembers.BoardsSpecification.personal.details.DCGK_545_3value":
                    case "nt.relationships.salariesActiveMembers.BoardsSpecification.personal.details.DCGK_545_3comment":
                    case "nt.relationships.remunerationReport":
                    case "nt.relationships.salariesFormerMembers.BoardsSpecification.personal":
                    case "nt.relationships.salariesFormerMembers.BoardsSpecification.personal.name":
                    case "nt.relationships.salariesFormerMembers.BoardsSpecification.personal.value":
                    case "nt.relationships.salariesFormerMembers.BoardsSpecification.personal.details":
                    case "nt.relationships.DCGK_713_423":
                    case "mgmtRep.salariesSystem":
                    // The silent-participation asset and liability elements close the list; a name
                    // added to this group returns false as well.
                    case "bs.ass.fixAss.fin.loansToSharehold.gmbhSilent":
                    case "bs.ass.fixAss.fin.particip.silent.typical":
                    case "bs.ass.fixAss.fin.particip.silent.atypical":
                    case "bs.ass.fixAss.fin.particip.silent.misc":
                    case "bs.ass.fixAss.fin.otherFinAss.silent":
                    case "bs.ass.currAss.receiv.shareholders.silent":
                    case "bs.eqLiab.liab.shareholders.gmbhSilent":
                    case "bs.ass.currAss.securities.KHG":
                    case "bs.eqLiab.liab.shareholdersKHBV.gmbhSilent":
                        // Every case label above falls through to this single return. Adding a
                        // label to the group therefore excludes that name with no further code.
                        return false;

                    // This name is not in the false list. The element is kept, and only its
                    // Bezeichnung is replaced with a fixed German label before leaving the switch
                    // to return true.
                    case "genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.umbrellaBodyTable":
                        xbrl.Bezeichnung = "Bilanz/GuV der Gesamtkörperschaft und Bilanz und/oder GuV für den wirtschaftlichen Geschäftsbetrieb / Betrieb gewerblicher Art";
                        break;

                    // Gets the same treatment with a shorter label. The assignment changes the
                    // passed object, so the caller sees the new Bezeichnung.
                    case "genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.taxablePurposeBusinessTable":
                        xbrl.Bezeichnung = "Bilanz und/oder GuV für den wirtschaftlichen Geschäftsbetrieb / Betrieb gewerblicher Art";
                        break;
                }


                // Reached by the two relabelled names and by every name not listed.
                return true;
            }



            /// <summary>
            /// Returns the schema location for a category: a shared root, plus a versioned taxonomy
            /// folder and the shell file inside it. GCD uses the plain shell file, GAAP and BRA the
            /// fiscal shell, and FI the fiscal shell in its staffelform variant.
            /// </summary>
            public override string GetXmlXLink(XBRLCategoryTypes category)
            {

                // Only the four categories below append to this root. The folder name repeats as
                // the file-name prefix. For example, GAAP gives root + folder + "/" + folder +
                // "-shell-fiscal.xsd".
                var rootMain = "http://www.xbrl.de/taxonomies/";

                if (category == XBRLCategoryTypes.GCD)
                    return rootMain + "de-gcd-2021-04-14/de-gcd-2021-04-14-shell.xsd";


                if (category == XBRLCategoryTypes.GAAP)
                    return rootMain + "de-gaap-ci-2021-04-14/de-gaap-ci-2021-04-14-shell-fiscal.xsd";


                if (category == XBRLCategoryTypes.BRA)
                    return rootMain + "de-bra-2021-04-14/de-bra-2021-04-14-shell-fiscal.xsd";

                // FI differs from the GAAP and BRA pattern only by the staffelform part of the
                // file name.
                if (category == XBRLCategoryTypes.FI)
                    return rootMain + "de-fi-2021-04-14/de-fi-2021-04-14-shell-staffelform-fiscal.xsd";

                // Any other category ends here with InvalidOperationException instead of a
                // fallback path.
                throw new InvalidOperationException("Categorie " + category + " noch ohne xlink.");
            }
            /// <summary>
            /// Maps a category to its short namespace prefix. Categories other than GCD, GAAP, BRA
            /// and FI raise ArgumentException naming the category parameter.
            /// </summary>
            public override string GetXmlXmlNsName(XBRLCategoryTypes category, bool onlyGaap)
            {
                switch (category)
                {
                    // The prefix has no version suffix; GetXmlXmlNs with fullname false returns
                    // the versioned form.
                    case XBRLCategoryTypes.GCD:
                        return "de-gcd";
                    case XBRLCategoryTypes.GAAP:
                        return "de-gaap-ci";
                    case XBRLCategoryTypes.BRA:
                        return "de-bra";
                    case XBRLCategoryTypes.FI:
                        return "de-fi";
                    default:
                        throw new ArgumentException("Kategorie " + category + " noch unbehandelt.", nameof(category));
                }
            }

            /// <summary>
            /// Returns the versioned namespace for a category: the bare versioned name when
            /// fullname is false, or the same name under the shared root when true. GetXmlXLink
            /// carries the same taxonomy version, so both methods must change together when the
            /// version moves.
            /// </summary>
            public override string GetXmlXmlNs(XBRLCategoryTypes category, bool fullname)
            {

                if (category == XBRLCategoryTypes.GCD)
                {
                    if (!fullname)
                        return "de-gcd-2021-04-14";
                    else
                        return "http://www.xbrl.de/taxonomies/de-gcd-2021-04-14";
                }

                // Without braces, the else binds to the inner if (!fullname). Each category
                // therefore still returns one of its two strings and never reaches the next test.
                if (category == XBRLCategoryTypes.GAAP)
                    if (!fullname)
                        return "de-gaap-ci-2021-04-14";
                    else
                        return "http://www.xbrl.de/taxonomies/de-gaap-ci-2021-04-14";

                if (category == XBRLCategoryTypes.BRA)
                    if (!fullname)
                        return "de-bra-2021-04-14";
                    else
                        return "http://www.xbrl.de/taxonomies/de-bra-2021-04-14";

                if (category == XBRLCategoryTypes.FI)
                    if (!fullname)
                        return "de-fi-2021-04-14";
                    else
                        return "http://www.xbrl.de/taxonomies/de-fi-2021-04-14";

                // Reached only by categories outside the four handled ones.
                throw new InvalidOperationException("Categorie " + category + " noch ohne xmlns.");
            }
        }
    }



}
