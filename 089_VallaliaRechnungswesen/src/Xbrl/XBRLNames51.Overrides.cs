/*
 * Configures one taxonomy variant of XBRLNames by building lookup tables between program enums and
 * taxonomy element names, and by answering the schema location and namespace for each report
 * category. The enums cover fiscal key figures, industry variants, legal forms and kinds of
 * financial institution. Each Init method fills its forward tables through TryGetXbrl, skipping
 * silently any name the taxonomy lacks, and then derives its reverse tables from them, so a
 * reverse table only ever holds what its forward table found. The lookup overrides read these
 * tables, and TryGetXbrl rewrites parent company identifier names before the base lookup sees
 * them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VallaliaBo = Vallalia.BusinessObjects;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames
    {
        private partial class XBRLNames51 : XBRLNames
        {
            #region variablen






            #endregion
            /// <summary>
            /// Builds, per report category, a table from XbrlKeyFiscal to taxonomy element, then a
            /// single reverse table from element path back to XbrlKeyFiscal. Only GAAP, BRA and FI
            /// get tables, so GetXbrlKeyFiscal returns null for any other category, GCD included.
            /// Each key is added only when TryGetXbrl finds its name, so a table can be partial or
            /// even empty if the taxonomy lacks those elements.
            /// </summary>
            protected virtual void InitXbrlKeyFiscal()
            {
                // The three category tables are created up front because every loop below indexes
                // fiscalKeysEnum[cat] directly and adds into it.
                this.fiscalKeysEnum.Add(XBRLCategoryTypes.GAAP, new Dictionary<XbrlKeyFiscal, XBRLName>());
                this.fiscalKeysEnum.Add(XBRLCategoryTypes.BRA, new Dictionary<XbrlKeyFiscal, XBRLName>());
                this.fiscalKeysEnum.Add(XBRLCategoryTypes.FI, new Dictionary<XbrlKeyFiscal, XBRLName>());

                XBRLName name;
                // GAAP and BRA are asked for the same element names, so both categories end up
                // with the same keys wherever the lookup succeeds for both.
                foreach (XBRLCategoryTypes cat in new[] { XBRLCategoryTypes.GAAP, XBRLCategoryTypes.BRA })
                {
                    // The out variable name is reused for every lookup, so it is read only inside
                    // the branch whose TryGetXbrl returned true.
                    if (this.TryGetXbrl("bs.eqLiab.equity.retainedEarningsPartnershipsHGBs264c", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortrag264cAbs2HGBPersonengesell, name);
                    }

                    if (this.TryGetXbrl("bs.eqLiab.equity.retainedEarnings", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortragKapitalgesell, name);
                    }

                    if (this.TryGetXbrl("bs.eqLiab.equity.profitLoss", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlustKapitalgesell, name);
                    }

                    if (this.TryGetXbrl("bs.eqLiab.equity.profitLossPartnershipsHGBs264c", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlust264cAbs2HGBPersonengesell, name);
                    }

                    if (this.TryGetXbrl("incomeUse.gainLoss", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.ErgebnisVerwendung_BilanzgewinnBilanzverlust, name);
                    }

                    // The totals for assets and equity plus liabilities are taken from the root
                    // nodes of the balance sheet subtrees, not from a leaf element.
                    if (this.TryGetXbrl("bs.ass", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.SummeAktiva, name);
                    }

                    if (this.TryGetXbrl("bs.eqLiab", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.SummePassiva, name);
                    }
                    if (this.TryGetXbrl("is.netIncome", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.JahresueberschussFehlbetrag, name);
                    }
                }

                // FI uses the bank balance sheet and income statement nodes instead of the ones
                // above. It still fills the same SummeAktiva and SummePassiva keys, so callers can
                // ask for the totals without knowing which statement layout applies.
                foreach (XBRLCategoryTypes cat in new[] { XBRLCategoryTypes.FI })
                {
                    if (this.TryGetXbrl("isBanks.gainLoss", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.Bank_GuV_BilanzgewinnBilanzverlust, name);
                    }

                    if (this.TryGetXbrl("bsBanks.ass", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.SummeAktiva, name);
                    }

                    if (this.TryGetXbrl("bsBanks.eqLiab", cat, out name))
                    {
                        this.fiscalKeysEnum[cat].Add(XbrlKeyFiscal.SummePassiva, name);
                    }
                }

                // Builds the reverse table across all categories. When the same path is reached
                // from more than one category or key, only the first pairing met is kept and later
                // ones are dropped by the ContainsKey check. Example: if GAAP and BRA both resolve
                // SummeAktiva to an element with the same Path, that path is stored once.
                foreach (XBRLCategoryTypes cat in this.fiscalKeysEnum.Keys)
                {
                    foreach (XbrlKeyFiscal key in this.fiscalKeysEnum[cat].Keys)
                    {
                        // Path, not NameOriginal, is the reverse key here, matching the lookup in
                        // GetXbrlKeyFiscal(XBRLName), which reads name.Path.
                        string path = this.fiscalKeysEnum[cat][key].Path;
                        if (!this.fiscalKeysString.ContainsKey(path))
                        {
                            this.fiscalKeysString.Add(path, key);
                        }
                    }
                }
            }

            /// <summary>
            /// Maps each XBRLBranchen value to the original element name of its special accounting
            /// standard, then builds the reverse table from that name back to the enum. This method
            /// uses the TryGetXbrl overload that takes no category.
            /// </summary>
            protected virtual void InitXBRLBranchen()
            {
                XBRLName name;
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard.K", out name))
                {
                    this.xbrlBranchenEnum.Add(XBRLBranchen.Kerntaxonomie, name.NameOriginal);
                }
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard.RKV", out name))
                {
                    this.xbrlBranchenEnum.Add(XBRLBranchen.RKV, name.NameOriginal);
                }
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard.RVV", out name))
                {
                    this.xbrlBranchenEnum.Add(XBRLBranchen.RVV, name.NameOriginal);
                }
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard.PBV", out name))
                {
                    this.xbrlBranchenEnum.Add(XBRLBranchen.PBV, name.NameOriginal);
                }
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard.KHBV", out name))
                {
                    this.xbrlBranchenEnum.Add(XBRLBranchen.KHBV, name.NameOriginal);
                }
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard.EBV", out name))
                {
                    this.xbrlBranchenEnum.Add(XBRLBranchen.EBV, name.NameOriginal);
                }
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard.WUV", out name))
                {
                    this.xbrlBranchenEnum.Add(XBRLBranchen.WUV, name.NameOriginal);
                }
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard.VUV", out name))
                {
                    this.xbrlBranchenEnum.Add(XBRLBranchen.VUV, name.NameOriginal);
                }
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard.LUF", out name))
                {
                    this.xbrlBranchenEnum.Add(XBRLBranchen.LUF, name.NameOriginal);
                }

                // The reverse table is filled with Add and no duplicate check, so it relies on
                // every found element having a distinct NameOriginal.
                foreach (XBRLBranchen taxonomy in this.xbrlBranchenEnum.Keys)
                {
                    this.xbrlBranchenString.Add(this.xbrlBranchenEnum[taxonomy], taxonomy);
                }
            }



            /// <summary>
            /// Fills three tables for company legal forms: original element name to XBRLLegalForms
            /// flags, Vallalia.Rechtsformen to element, and, at the end, original element name back
            /// to Vallalia.Rechtsformen. A legal form whose element is missing gets no entry in any
            /// of the three tables.
            /// </summary>
            protected virtual void InitXBRLRechtformLegalForms()
            {
                XBRLName name;
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AG", out name))
                {
                    // XBRLLegalForms values are combined with the bitwise OR operator further
                    // down, so a single entry can carry several categories at once. This entry
                    // carries only SolmeRex.
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.Aktiengesellschaft, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AGKG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.AlleInhaberhaftenderGesellKommanditGes, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AOER", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.AnderePersonenvereinigung, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ASG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.AndereSondergemeinschaften, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.BG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.BergrechtlicheGewerkschaft, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.EG, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EV", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.eV_EingetragenerVerein, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EU", out name))
                {
                    // EU and the "Other.EUN" entry further down both get only the EU flag, but
                    // they map to different Vallalia.Rechtsformen members and to different element
                    // names.
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.eUEuropGesellschaft, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUN", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.eUKaufmEinzelunternehmen, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EWI", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.EWI, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GBR", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.GbR, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GMBH", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.GmbH, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GKG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.GK, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.HAJP", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.HandelsgesHRBbeiHRAgesetzeldPers, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.KG, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KGAA", out name))
                {
                    // The tax category is a flag combination. This legal form counts both as SolmeRex
                    // and as PG.
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.KommanditGesellschaftAufAktien, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KOG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.KapitalGes_Gewo44bis79Genossensch, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KOER", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.KoerperschaftOeffnRechts_45bisGen, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUKapG", out name))
                {
                    // These multi-form entries carry all three flags, so a caller that tests any
                    // one of EU, SolmeRex or PG with a bit mask will match them.
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.MehrmodKapitalGesellschaft, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUnP", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.MehrmodUntBesondererArt, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUPersG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.MehrmodPersongesellschaft, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OHG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.OHG, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.VOER", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.VerbandOeffentlRechts, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.PG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.PartgGesPartnerschaftsgesellschaft, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SCE", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.SCEEuropaeischeGesellschaft, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SE", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.S_Erfurt_Od_Gleichwertigen_LandesGes, name);
                }
                // The "Other." names are separate elements nested one level deeper than the plain
                // legal status values. Because they have their own NameOriginal, they can sit
                // beside EUN and KOER in the name-keyed tables.
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.EUN", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.EU_KauflUntEinzelUnternehmen, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.KOER", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.Kran_od_Land_a_Weitere_Korp_Wie_Kom_Zuss, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.MUN", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.Mehrr_Organisationen_Ohne_Rechtp, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SJPR", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.StillegerJurPerson_LIQ, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ST", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.Stiftung, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.VVAG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.VVaG, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.FB43", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.FB43_Freie_Berufe, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.G43", out name))
                {
                    // This entry carries EU and PG but not SolmeRex, unlike the all-three entries
                    // that follow it.
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.Gemeinschaftspraxen, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.BNVA", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.BNVA, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.PA", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.Personenaussengesellschaft, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.Sondergemeinschaften, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LTD", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.Limited, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RHRA", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.HBesHRAUnterbleibenden, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RHRB", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.HBesHRBUnterbleibenden, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RAG", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.HBesHRAUnterbleibenden2, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RAP", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.HBesHRBUnterbleibenden2, name);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SR", out name))
                {
                    this.xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    this.xbrlRechtsformenEnum.Add(Vallalia.Rechtsformen.SitzverlegteRechtstraeger, name);
                }

                // The reverse table is derived from xbrlRechtsformenEnum, not from
                // xbrlRechtformLegalForms, and uses Add without a duplicate check. It therefore
                // relies on each found element having a unique NameOriginal across every legal
                // form above.
                foreach (var item in this.xbrlRechtsformenEnum.Keys)
                {
                    this.xbrlRechtsformenString.Add(this.xbrlRechtsformenEnum[item].NameOriginal, item);
                }



            }

            /// <summary>
            /// Maps the original element name of each kind of financial institution to its
            /// XBRLKindOfFinancialInstitutions value. Unlike the other Init methods, it builds no
            /// reverse table from enum to name.
            /// </summary>
            protected virtual void InitXBRLKindOfFinancialInstitutions()
            {
                XBRLName name;
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Bauspar", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.Bauspar);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.DtGenB", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.DtGenB);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Finanzdienstl", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.Finanzdienstl);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.genossZentrB", out name))
                {
                    // The element name uses a lowercase "genossZentrB", while the enum member is
                    // written GenossZentrB. The lookup string must keep the taxonomy's own
                    // spelling.
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.GenossZentrB);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Girozentralen", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.Girozentralen);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Kapitalanlagegesellschaften", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.Kapitalanlagegesellschaften);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Kreditgenossensch", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.Kreditgenossensch);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.KreditgenossenschWarengeschaeft", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.KreditgenossenschWarengeschaeft);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.PfandBG", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.PfandBG);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Pfandbriefbanken", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.Pfandbriefbanken);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.PfandbriefbankenOERA", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.PfandbriefbankenOERA);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Skontrofuehrer", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.Skontrofuehrer);
                }
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Sparkassen", out name))
                {
                    this.xbrlKindOfFinancialInstitutions.Add(name.NameOriginal, XBRLKindOfFinancialInstitutions.Sparkassen);
                }
            }



            /// <summary>
            /// Returns false for exactly two sections, Kapitalflussrechnung and Anhang, and true
            /// for every other XBRLSections value.
            /// </summary>
            protected override bool ReadFileSection(XBRLSections sectionTyp)
            {
                if (sectionTyp == XBRLSections.Kapitalflussrechnung || sectionTyp == XBRLSections.Anhang)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Accepts every key without filtering, so the per-section check above is the only
            /// reading filter this variant applies.
            /// </summary>
            protected override bool ReadFileKey(XBRLName xbrl)
            {
                return true;
            }

            #region override XBRLNames
            /// <summary>
            /// Returns the schema location of the shell for each category, with a different shell
            /// for GAAP, BRA and FI. Any other category, Unknown included, raises
            /// InvalidOperationException, so a new category needs a branch here and in GetXmlXmlNs.
            /// </summary>
            public override string GetXmlXLink(XBRLCategoryTypes category)
            {
                if (category == XBRLCategoryTypes.GCD)
                {
                    return @"http://www.xbrl.de/taxonomies/de-gcd-2012-06-01/de-gcd-2012-06-01-shell.xsd";
                }
                else if (category == XBRLCategoryTypes.GAAP)
                {
                    return @"http://www.xbrl.de/taxonomies/de-gaap-ci-2012-06-01/de-gaap-ci-2012-06-01-shell-fiscal.xsd";
                }
                else if (category == XBRLCategoryTypes.BRA)
                {
                    return @"http://www.xbrl.de/taxonomies/de-bra-2012-06-01/de-bra-2012-06-01-shell-fiscal.xsd";
                }
                else if (category == XBRLCategoryTypes.FI)
                {
                    return @"http://www.xbrl.de/taxonomies/de-fi-2012-06-01/de-fi-2012-06-01-shell-staffelform-fiscal.xsd";
                }
                else
                {
                    throw new InvalidOperationException("Categorie " + category + " noch ohne xlink.");
                }
            }

            /// <summary>
            /// Returns the namespace prefix for a category. For GAAP the prefix depends on
            /// onlyGaap: "de-gaap-ci" when true and "de-gaap-ci0" when false. BRA and FI always get
            /// "de-gaap-ci". Unhandled categories raise ArgumentException naming the category
            /// parameter, not the InvalidOperationException used by the sibling methods.
            /// </summary>
            public override string GetXmlXmlNsName(XBRLCategoryTypes category, bool onlyGaap)
            {
                switch (category)
                {
                    case XBRLCategoryTypes.GCD: return "de-gcd";
                    case XBRLCategoryTypes.GAAP:
                        {
                            if (onlyGaap)
                            {
                                return "de-gaap-ci";
                            }
                            else
                            {
                                return "de-gaap-ci0";
                            }
                        }
                    case XBRLCategoryTypes.BRA:
                    case XBRLCategoryTypes.FI:
                        return "de-gaap-ci";
                    default: throw new ArgumentException("Kategorie " + category + " noch unbehandelt.", "category");
                }
            }

            /// <summary>
            /// With fullname false it returns the short taxonomy identifier, and with fullname true
            /// the full namespace URI built from that same identifier. Unknown categories raise
            /// InvalidOperationException, as GetXmlXLink does.
            /// </summary>
            public override string GetXmlXmlNs(XBRLCategoryTypes category, bool fullname)
            {
                if (category == XBRLCategoryTypes.GCD)
                {
                    if (!fullname) return @"de-gcd-2012-06-01";
                    else return @"http://www.xbrl.de/taxonomies/de-gcd-2012-06-01";
                }
                else if (category == XBRLCategoryTypes.GAAP)
                {
                    if (!fullname) return @"de-gaap-ci-2012-06-01";
                    else return @"http://www.xbrl.de/taxonomies/de-gaap-ci-2012-06-01";
                }
                else if (category == XBRLCategoryTypes.BRA)
                {
                    if (!fullname) return @"de-bra-2012-06-01";
                    else return @"http://www.xbrl.de/taxonomies/de-bra-2012-06-01";
                }
                else if (category == XBRLCategoryTypes.FI)
                {
                    if (!fullname) return @"de-fi-2012-06-01";
                    else return @"http://www.xbrl.de/taxonomies/de-fi-2012-06-01";
                }
                else
                {
                    throw new InvalidOperationException("Categorie " + category + " noch ohne xmlns.");
                }
            }

            /// <summary>
            /// Rewrites, for the Unknown and GCD categories only, any name ending in one of the
            /// parent idNo company id suffixes into a combined path: the parent node, a slash, then
            /// the matching company idNo type element. The whole name is replaced, so any text
            /// before the suffix is dropped. Example: a name ending in
            /// "genInfo.company.id.parent.idNo.type.companyId.UID" becomes the fixed
            /// "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.UID". Null or
            /// empty names, other categories and non-matching names reach the base lookup
            /// unchanged.
            /// </summary>
            protected override bool TryGetXbrl(string name, XBRLCategoryTypes category, out XBRLName result)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    if (category == XBRLCategoryTypes.Unknown || category == XBRLCategoryTypes.GCD)
                    {
                        if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.HRN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.HRN";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.UID"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.UID";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.ST13"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.ST13";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.STID"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STID";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.STWID"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STWID";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.BF4"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BF4";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.BKN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BKN";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.BUN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BUN";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.IN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.IN";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.EN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.EN";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.SN"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.SN";
                        }
                        else if (name.EndsWith("genInfo.company.id.parent.idNo.type.companyId.S"))
                        {
                            name = "genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.S";
                        }
                    }
                }
                return base.TryGetXbrl(name, category, out result);
            }

            /// <summary>
            /// Returning false here means this variant writes no element by its own special XML
            /// code, whatever the year or the onlyGaap flag.
            /// </summary>
            public override bool SpecialXmlHandling(XBRLName name, XmlTextWriter xmlWriter, int year, bool onlyGaap)
            {
                return false;
            }

            /// <summary>
            /// Never converts a value: newValue is set to null and false is returned, so the caller
            /// keeps currentValue.
            /// </summary>
            public override bool ConvertXmlValue(XBRLName xbrl, string currentValue, out string newValue)
            {
                newValue = null;
                return false;
            }

            /// <summary>
            /// No field is ignored for any reporting date in this variant.
            /// </summary>
            public override bool IgnoreField(XBRLName xbrl, DateTime stichtag)
            {
                return false;
            }

            /// <summary>
            /// Returns null when key has no entry in gcdKeysEnum, because TryGetValue leaves result
            /// at its default.
            /// </summary>
            public override XBRLName GetXbrlKeyGcd(XbrlKeyGcd key)
            {
                XBRLName result;
                this.gcdKeysEnum.TryGetValue(key, out result);
                return result;
            }

            /// <summary>
            /// Looks up by name.Path, not by NameOriginal. An unknown path yields the enum's
            /// default value rather than an exception, while a null name throws.
            /// </summary>
            public override XbrlKeyGcd GetXbrlKeyGcd(XBRLName name)
            {
                if (name == null)
                {
                    throw new ArgumentNullException("name");
                }
                XbrlKeyGcd result;
                this.gcdKeysString.TryGetValue(name.Path, out result);
                return result;
            }

            /// <summary>
            /// This variant maps no XbrlKeyKke keys: the forward lookup always gives null and the
            /// reverse lookup always gives XbrlKeyKke.Unbekannt.
            /// </summary>
            public override XBRLName GetXbrlKeyKke(XbrlKeyKke key)
            {
                return null;
            }

            public override XbrlKeyKke GetXbrlKeyKke(XBRLName name)
            {
                return XbrlKeyKke.Unbekannt;
            }

            /// <summary>
            /// XbrlKeyStGewBes is unmapped in the same way, with null forward and Unbekannt in
            /// reverse.
            /// </summary>
            public override XBRLName GetXbrlKeyStGewBes(XbrlKeyStGewBes key)
            {
                return null;
            }

            public override XbrlKeyStGewBes GetXbrlKeyStGewBes(XBRLName name)
            {
                return XbrlKeyStGewBes.Unbekannt;
            }

            /// <summary>
            /// Returns null in two cases: the category has no table, which is true for every
            /// category except GAAP, BRA and FI, or that category's table lacks the key. Example:
            /// SummeAktiva with FI gives whatever element InitXbrlKeyFiscal found under the bank
            /// balance sheet root.
            /// </summary>
            public override XBRLName GetXbrlKeyFiscal(XbrlKeyFiscal key, XBRLCategoryTypes cat)
            {
                Dictionary<XbrlKeyFiscal, XBRLName> keys;
                if (!this.fiscalKeysEnum.TryGetValue(cat, out keys))
                {
                    return null;
                }
                XBRLName result;
                keys.TryGetValue(key, out result);
                return result;
            }

            /// <summary>
            /// Reads the path-keyed reverse table built at the end of InitXbrlKeyFiscal. The result
            /// does not depend on category, and an unknown path yields the enum default.
            /// </summary>
            public override XbrlKeyFiscal GetXbrlKeyFiscal(XBRLName name)
            {
                if (name == null)
                {
                    throw new ArgumentNullException("name");
                }
                XbrlKeyFiscal result;
                this.fiscalKeysString.TryGetValue(name.Path, out result);
                return result;
            }
            #endregion
        }
    }
}
