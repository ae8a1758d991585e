/*
 * Builds two pairs of lookup tables that link fixed program keys to XBRL tag names in this
 * taxonomy: fiscal figures grouped by category (GAAP, BRA, FI, EUER), and special accounting
 * standards for industries. Each method first fills an enum-keyed table, adding only the tags that
 * TryGetXbrl resolves. It then inverts that table into a reverse map keyed by tag path or original
 * name. The enum-keyed tables must be complete before the inversion runs, because the final loops
 * read them.
 */
using System;
using System.Collections.Generic;


namespace Vallalia.Rechnungswesen.Xbrl
{
    /// <summary>
    /// Listing of possable names (XML Tag Names) inside a XBRL-Document.
    /// Structure of possible XBRL Tag:
    /// category.share.path
    /// <code>Example: us-gaap, de-gaap-ci,etc..</code>
    /// </summary>
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {





        private partial class XBRLNames62 : XBRLNames
        {
            /// <summary>
            /// Fills fiscalKeysEnum with one inner dictionary per category, then derives
            /// fiscalKeysString, which maps an XBRLName path back to its fiscal key.
            /// </summary>
            protected virtual void InitXbrlKeyFiscal()
            {
                // All four categories get an empty inner dictionary before anything is added,
                // because the later loops index fiscalKeysEnum[item] directly. A category whose
                // tags are all missing still has an entry, but that entry is empty.
                this.fiscalKeysEnum.Add(XBRLCategoryTypes.GAAP, new Dictionary<XbrlKeyFiscal, XBRLName>());
                this.fiscalKeysEnum.Add(XBRLCategoryTypes.BRA, new Dictionary<XbrlKeyFiscal, XBRLName>());
                this.fiscalKeysEnum.Add(XBRLCategoryTypes.FI, new Dictionary<XbrlKeyFiscal, XBRLName>());
                this.fiscalKeysEnum.Add(XBRLCategoryTypes.EUER, new Dictionary<XbrlKeyFiscal, XBRLName>());

                // This out variable is shared by every lookup below and is overwritten on each
                // TryGetXbrl call.
                XBRLName xbrlName;

                // GAAP und Branchen
                foreach (XBRLCategoryTypes item in new XBRLCategoryTypes[] { XBRLCategoryTypes.GAAP, XBRLCategoryTypes.BRA })
                {
                    // When the tag path is not found for this category, the call is skipped
                    // silently and the fiscal key is simply absent from that category's
                    // dictionary.
                    if (this.TryGetXbrl("bs.eqLiab.equity.retainedEarningsPartnershipsHGBs264c", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                        XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortrag264cAbs2HGBPersonengesell,
                                        xbrlName);
                    }

                    
                    // Retained earnings for corporations and for partnerships (the 264c variants)
                    // are separate tags with separate keys. A report can therefore carry either
                    // one, and callers must check for both.
                    if (this.TryGetXbrl("bs.eqLiab.equity.retainedEarnings", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                        XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortragKapitalgesell,
                                        xbrlName);
                    }

                    if (this.TryGetXbrl("bs.eqLiab.equity.profitLoss", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlustKapitalgesell,
                                xbrlName);
                    }

                    if (this.TryGetXbrl("bs.eqLiab.equity.profitLossPartnershipsHGBs264c", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                             XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlust264cAbs2HGBPersonengesell,
                             xbrlName);
                    }

                    // This figure comes from the income-use section, not the balance sheet, so it
                    // sits under a different path root.
                    if (this.TryGetXbrl("incomeUse.gainLoss", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.ErgebnisVerwendung_BilanzgewinnBilanzverlust,
                                xbrlName);
                    }

                    if (this.TryGetXbrl("nt.reg", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.AnhangAnlageverzeichnis,
                                xbrlName);
                    }

                    // The parent nodes of the two balance-sheet sides stand for the totals:
                    // "bs.ass" for assets and "bs.eqLiab" for equity and liabilities.
                    if (this.TryGetXbrl("bs.ass", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.SummeAktiva,
                                xbrlName);
                    }

                    if (this.TryGetXbrl("bs.eqLiab", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.SummePassiva,
                                xbrlName);
                    }

                    // This is the last key that GAAP and BRA receive. Both categories try the
                    // identical set of paths.
                    if (this.TryGetXbrl("is.netIncome", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.JahresueberschussFehlbetrag,
                                xbrlName);
                    }

                }



                // Banken
                foreach (XBRLCategoryTypes item in new XBRLCategoryTypes[] { XBRLCategoryTypes.FI })
                {
                    // Banks use their own statement roots, "isBanks" and "bsBanks", in place of
                    // "is" and "bs".
                    if (this.TryGetXbrl("isBanks.gainLoss", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.Bank_GuV_BilanzgewinnBilanzverlust,
                                xbrlName);
                    }

                    // FI reuses the keys SummeAktiva and SummePassiva but with bank-specific
                    // paths. Looking up the same key therefore yields a different tag depending on
                    // the category. For example, SummeAktiva resolves to "bs.ass" under GAAP but
                    // to "bsBanks.ass" under FI.
                    if (this.TryGetXbrl("bsBanks.ass", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.SummeAktiva,
                                xbrlName);
                    }

                    if (this.TryGetXbrl("bsBanks.eqLiab", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.SummePassiva,
                                xbrlName);
                    }
                }

                // EUER
                foreach (XBRLCategoryTypes item in new XBRLCategoryTypes[] { XBRLCategoryTypes.EUER })
                {
                    // For EUER, the root node "cbaE" itself is registered as the operating profit
                    // or loss, and its children hold the expense and revenue totals.
                    if (this.TryGetXbrl("cbaE", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.EUER_BetrieblicherGewinnVerlust,
                                xbrlName);
                    }

                    if (this.TryGetXbrl("cbaE.operatingExpenses", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.EUER_SummeAufwand,
                                xbrlName);
                    }

                    if (this.TryGetXbrl("cbaE.operatingRevenue", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.EUER_SummeErtrag,
                                xbrlName);
                    }

                    // The tax additions and deductions live under a separate "cbaF" root, not
                    // under "cbaE".
                    if (this.TryGetXbrl("cbaF.additions", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.EUER_SummeSteuerlZurechnung,
                                xbrlName);
                    }

                    if (this.TryGetXbrl("cbaF.deductions", item, out xbrlName))
                    {
                        this.fiscalKeysEnum[item].Add(
                                XbrlKeyFiscal.EUER_SummeSteuerlAbrechnung,
                                xbrlName);
                    }
                }

                // Inverts every category into one map from path to fiscal key. Because GAAP and
                // BRA try the same path strings, the same path can appear more than once. The
                // ContainsKey guard keeps only the first occurrence reached while enumerating, so
                // duplicates are skipped instead of added again.
                foreach (XBRLCategoryTypes category in this.fiscalKeysEnum.Keys)
                {
                    foreach (XbrlKeyFiscal fiscalKey in this.fiscalKeysEnum[category].Keys)
                    {
                        // The key is taken from the resolved XBRLName's Path property, not from
                        // the string that was passed to TryGetXbrl.
                        String xbrlKey = this.fiscalKeysEnum[category][fiscalKey].Path;
                        if (!this.fiscalKeysString.ContainsKey(xbrlKey))
                        {
                            this.fiscalKeysString.Add(xbrlKey, fiscalKey);
                        }
                    }
                }
            }

            /// <summary>
            /// Registers each special accounting standard whose tag exists, using the TryGetXbrl
            /// overload that takes no category. It then builds the reverse map from the tag's
            /// original name to the XBRLBranchen value.
            /// </summary>
            protected virtual void InitXBRLBranchen()
            {
                XBRLName name;
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard.K", out name))
                {
                    // NameOriginal is stored rather than the XBRLName itself, so both tables work
                    // with plain tag names.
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

                // Runs only after every standard has been tried. It inverts xbrlBranchenEnum so
                // that a name read from a document can be mapped back to its XBRLBranchen value.
                // Standards whose tag was not found appear in neither table.
                foreach (XBRLBranchen enumKey in this.xbrlBranchenEnum.Keys)
                {
                    this.xbrlBranchenString.Add(this.xbrlBranchenEnum[enumKey], enumKey);
                }
            }
        }
    }
}
