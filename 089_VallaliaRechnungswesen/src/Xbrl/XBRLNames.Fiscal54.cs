/*
 * Builds lookup tables that tie taxonomy element paths to the program's own fiscal and industry
 * keys. InitXbrlKeyFiscal first gives each of the four categories an empty table, then, per
 * category, asks TryGetXbrl for each known path and records a key only when that path resolves.
 * Once all categories are filled, it derives the reverse map from element Path to key.
 * InitXBRLBranchen does the same for the special accounting standards, using the category-less
 * TryGetXbrl overload, and then inverts its result into a name-to-branch map.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Schema;
using Vallalia.BusinessObjects;
namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        private partial class XBRLNames54 : XBRLNames
        {
            /// <summary>
            /// Erstellung der Propertie fiscalKeys.
            /// </summary>
            protected virtual void InitXbrlKeyFiscal()
            {
                #region Alle XBRL-Leistungsbereiche
                // All four category tables must exist before the loops below, because each loop
                // indexes fiscalKeysEnum[a] directly and adds into it.
                fiscalKeysEnum.Add(XBRLCategoryTypes.GAAP, new Dictionary<XbrlKeyFiscal, XBRLName>());
                fiscalKeysEnum.Add(XBRLCategoryTypes.BRA, new Dictionary<XbrlKeyFiscal, XBRLName>());
                fiscalKeysEnum.Add(XBRLCategoryTypes.FI, new Dictionary<XbrlKeyFiscal, XBRLName>());
                fiscalKeysEnum.Add(XBRLCategoryTypes.EUER, new Dictionary<XbrlKeyFiscal, XBRLName>());

                #endregion Alle XBRL-Leistungsbereiche

                #region GAAP, BRA                

                // One out variable is reused by every lookup; its value only matters inside the
                // branch where TryGetXbrl returned true.
                XBRLName x;
                // GAAP and BRA are filled from the same list of paths, so each gets its own entry
                // for the same key, e.g. SummeAktiva from "bs.ass" in both. Since each category
                // has its own Dictionary, this causes no duplicate key.
                foreach (XBRLCategoryTypes a in new XBRLCategoryTypes[] { XBRLCategoryTypes.GAAP, XBRLCategoryTypes.BRA })
                {
                    // A path the category does not resolve is skipped silently, so a category's
                    // table may hold fewer keys than listed here.
                    if (TryGetXbrl("bs.eqLiab.equity.retainedEarningsPartnershipsHGBs264c", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortrag264cAbs2HGBPersonengesell, x);
                    }
                    if (TryGetXbrl("bs.eqLiab.equity.retainedEarnings", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortragKapitalgesell, x);
                    }
                    if (TryGetXbrl("bs.eqLiab.equity.profitLoss", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlustKapitalgesell, x);
                    }
                    if (TryGetXbrl("bs.eqLiab.equity.profitLossPartnershipsHGBs264c", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlust264cAbs2HGBPersonengesell, x);
                    }
                    if (TryGetXbrl("incomeUse.gainLoss", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.ErgebnisVerwendung_BilanzgewinnBilanzverlust, x);
                    }
                    if (TryGetXbrl("nt.reg", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.AnhangAnlageverzeichnis, x);
                    }
                    if (TryGetXbrl("bs.ass", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.SummeAktiva, x);
                    }
                    if (TryGetXbrl("bs.eqLiab", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.SummePassiva, x);
                    }

                    // The net income key is resolved in the same way as the balance sheet keys
                    // above.
                    if (TryGetXbrl("is.netIncome", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.JahresueberschussFehlbetrag, x);
                    }
                }

                #endregion GAAP, BRA

                #region FI

                // The single-element array keeps the same loop shape as the other sections. Banks
                // use the bsBanks and isBanks paths, yet map to the same SummeAktiva and
                // SummePassiva keys as GAAP and BRA.
                foreach (XBRLCategoryTypes a in new XBRLCategoryTypes[] { XBRLCategoryTypes.FI })
                {
                    if (TryGetXbrl("isBanks.gainLoss", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.Bank_GuV_BilanzgewinnBilanzverlust, x);
                    }
                    if (TryGetXbrl("bsBanks.ass", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.SummeAktiva, x);
                    }
                    if (TryGetXbrl("bsBanks.eqLiab", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.SummePassiva, x);
                    }
                }

                #endregion FI

                #region EÜR
                // Each key in this section is specific to EUER, so the table for this category
                // never shares keys with the balance sheet categories.
                foreach (XBRLCategoryTypes a in new XBRLCategoryTypes[] { XBRLCategoryTypes.EUER })
                {
                    if (TryGetXbrl("cbaE", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.EUER_BetrieblicherGewinnVerlust, x);
                    }
                    if (TryGetXbrl("cbaE.operatingExpenses", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.EUER_SummeAufwand, x);
                    }
                    if (TryGetXbrl("cbaE.operatingRevenue", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.EUER_SummeErtrag, x);
                    }
                    if (TryGetXbrl("cbaF.additions", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.EUER_SummeSteuerlZurechnung, x);
                    }
                    if (TryGetXbrl("cbaF.deductions", a, out x))
                    {
                        fiscalKeysEnum[a].Add(XbrlKeyFiscal.EUER_SummeSteuerlAbrechnung, x);
                    }
                }
                #endregion EÜR

                #region Property fiscalKeysString erstellen

                // Runs only after all categories are filled, so the reverse map covers every key
                // found above.
                foreach (XBRLCategoryTypes catTyp in fiscalKeysEnum.Keys)
                {
                    foreach (XbrlKeyFiscal fiscalKey in fiscalKeysEnum[catTyp].Keys)
                    {
                        string path = fiscalKeysEnum[catTyp][fiscalKey].Path;
                        // If two entries share a Path, for example when the same element resolves
                        // for both GAAP and BRA, only the key seen first is kept. A later
                        // duplicate is dropped, not overwritten.
                        if (!fiscalKeysString.ContainsKey(path))
                        {
                            fiscalKeysString.Add(path, fiscalKey);
                        }
                    }
                }
                #endregion Property fiscalKeysString erstellen

            }

            /// <summary>
            /// Erstellung der Propertie xbrlBranchenString und xbrlBrnachenEnum.
            /// </summary>
            protected virtual void InitXBRLBranchen()
            {
                XBRLName x;
                // This overload takes no category, so each industry is resolved once, not once per
                // category.
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.K", out x))
                {
                    // The table stores the element's NameOriginal string rather than the XBRLName
                    // itself, and that string becomes the key of the reverse map below.
                    xbrlBranchenEnum.Add(XBRLBranchen.Kerntaxonomie, x.NameOriginal);
                }
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.RKV", out x))
                {
                    xbrlBranchenEnum.Add(XBRLBranchen.RKV, x.NameOriginal);
                }
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.RVV", out x))
                {
                    xbrlBranchenEnum.Add(XBRLBranchen.RVV, x.NameOriginal);
                }
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.PBV", out x))
                {
                    xbrlBranchenEnum.Add(XBRLBranchen.PBV, x.NameOriginal);
                }
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.KHBV", out x))
                {
                    xbrlBranchenEnum.Add(XBRLBranchen.KHBV, x.NameOriginal);
                }
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.EBV", out x))
                {
                    xbrlBranchenEnum.Add(XBRLBranchen.EBV, x.NameOriginal);
                }
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.WUV", out x))
                {
                    xbrlBranchenEnum.Add(XBRLBranchen.WUV, x.NameOriginal);
                }
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.VUV", out x))
                {
                    xbrlBranchenEnum.Add(XBRLBranchen.VUV, x.NameOriginal);
                }
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.LUF", out x))
                {
                    xbrlBranchenEnum.Add(XBRLBranchen.LUF, x.NameOriginal);
                }

                // Inverts xbrlBranchenEnum into xbrlBranchenString, so it has to run after all
                // nine lookups. Industries whose path did not resolve are absent from both maps.
                foreach (XBRLBranchen xBranchenKey in xbrlBranchenEnum.Keys)
                {
                    // Unlike the fiscal reverse map, this has no ContainsKey check, so two
                    // industries with the same NameOriginal would both reach Add with the same
                    // key.
                    xbrlBranchenString.Add(xbrlBranchenEnum[xBranchenKey], xBranchenKey);
                }
            }
        }
    }
}
