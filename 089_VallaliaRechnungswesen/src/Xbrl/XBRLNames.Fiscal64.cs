/*
 * Fills lookup tables that link taxonomy element names to internal enum values: fiscal key figures
 * per taxonomy category, special accounting standards, legal forms with their tax categories, and
 * kinds of financial institution. Each init method asks TryGetXbrl for a fixed list of element
 * names and records only those the loaded taxonomy resolves, so an element it lacks leaves a gap
 * in the table instead of stopping the build. Three of the four passes first fill a forward table
 * and then invert it into a string-keyed table in the same method, so each inversion must stay
 * after its forward adds. The legal-form pass also records forms whose current element is missing
 * in separate removed tables.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Xbrl
{
    #region XBRLNames16
    public abstract partial class XBRLNames
    {
        private partial class XBRLNames64 : XBRLNames
        {
            /// <summary>
            /// Builds the fiscal key-figure table per taxonomy category. GAAP and BRA share one
            /// list of element names, and FI and EUER each have their own list. The last loop
            /// merges all categories into one table keyed by element path.
            /// </summary>
            protected virtual void InitXbrlKeyFiscal()
            {
                // The loops below index fiscalKeysEnum[category] without checking for the key, so
                // every category they write to has to get its empty inner map here first.
                fiscalKeysEnum.Add(XBRLCategoryTypes.GAAP, new Dictionary<XbrlKeyFiscal, XBRLName>());
                fiscalKeysEnum.Add(XBRLCategoryTypes.BRA, new Dictionary<XbrlKeyFiscal, XBRLName>());
                fiscalKeysEnum.Add(XBRLCategoryTypes.FI, new Dictionary<XbrlKeyFiscal, XBRLName>());
                fiscalKeysEnum.Add(XBRLCategoryTypes.EUER, new Dictionary<XbrlKeyFiscal, XBRLName>());
                // One out variable is shared by every lookup in this method. Its value is read
                // only right after a lookup that returned true.
                XBRLName xbrlName;
                // Both categories are queried with the same element names, but each lookup is made
                // per category. A name can resolve for GAAP and not for BRA, or the other way
                // round, and its key is then absent only in the category that failed.
                foreach (XBRLCategoryTypes xbrlCategoryType in new[] { XBRLCategoryTypes.GAAP, XBRLCategoryTypes.BRA })
                {
                    // Each lookup stands alone. A missing element skips just its own key, so
                    // readers of this table cannot assume that any fiscal key exists in a given
                    // category.
                    if (TryGetXbrl("bs.eqLiab.equity.retainedEarningsPartnershipsHGBs264c", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortrag264cAbs2HGBPersonengesell, xbrlName);
                    // The corporate retained-earnings element and the partnership variant above
                    // map to different fiscal keys, so both can sit in the same category map.
                    if (TryGetXbrl("bs.eqLiab.equity.retainedEarnings", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortragKapitalgesell, xbrlName);
                    // Balance-sheet profit or loss follows the same pattern: the corporate element
                    // maps here and the partnership element maps below, each to its own key.
                    if (TryGetXbrl("bs.eqLiab.equity.profitLoss", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlustKapitalgesell, xbrlName);

                    if (TryGetXbrl("bs.eqLiab.equity.profitLossPartnershipsHGBs264c", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlust264cAbs2HGBPersonengesell, xbrlName);

                    // The result-appropriation figure gets its own key, separate from the equity
                    // entries above.
                    if (TryGetXbrl("incomeUse.gainLoss", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.ErgebnisVerwendung_BilanzgewinnBilanzverlust, xbrlName);
                    if (TryGetXbrl("nt.reg", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.AnhangAnlageverzeichnis, xbrlName);
                    // SummeAktiva and SummePassiva come from the root elements of the asset tree
                    // and the equity-and-liabilities tree. The FI loop sets the same two keys from
                    // bank elements, and that works because each category has its own inner map.
                    if (TryGetXbrl("bs.ass", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.SummeAktiva, xbrlName);
                    if (TryGetXbrl("bs.eqLiab", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.SummePassiva, xbrlName);
                    // Net income is stored only for GAAP and BRA. Neither FI nor EUER sets this
                    // key.
                    if (TryGetXbrl("is.netIncome", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.JahresueberschussFehlbetrag, xbrlName);
                }
                // FI uses its own element set. It shares only the two balance-sheet totals with
                // GAAP and BRA and adds a bank profit-or-loss key. A one-element array keeps the
                // same loop shape as the other blocks.
                foreach (XBRLCategoryTypes xbrlCategoryType in new[] { XBRLCategoryTypes.FI })
                {
                    // Bank profit or loss uses its own key, not
                    // ErgebnisVerwendung_BilanzgewinnBilanzverlust, so callers have to choose the
                    // key according to the category.
                    if (TryGetXbrl("isBanks.gainLoss", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.Bank_GuV_BilanzgewinnBilanzverlust, xbrlName);
                    // This is the same SummeAktiva key as in GAAP and BRA, stored in the FI map.
                    // Code that reads totals by key works across categories even though the
                    // underlying element differs.
                    if (TryGetXbrl("bsBanks.ass", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.SummeAktiva, xbrlName);
                    if (TryGetXbrl("bsBanks.eqLiab", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.SummePassiva, xbrlName);
                }
                // EUER gets only its own five keys. None of the balance-sheet totals or net income
                // are set for it, so those keys are absent from the EUER map.
                foreach (XBRLCategoryTypes xbrlCategoryType in new[] { XBRLCategoryTypes.EUER })
                {
                    // The root element maps to the overall operating profit-or-loss key. Its
                    // expense and revenue children below map to the two sum keys.
                    if (TryGetXbrl("cbaE", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.EUER_BetrieblicherGewinnVerlust, xbrlName);
                    if (TryGetXbrl("cbaE.operatingExpenses", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.EUER_SummeAufwand, xbrlName);
                    if (TryGetXbrl("cbaE.operatingRevenue", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.EUER_SummeErtrag, xbrlName);
                    // The two entries under the other root supply the totals for tax additions and
                    // tax deductions.
                    if (TryGetXbrl("cbaF.additions", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.EUER_SummeSteuerlZurechnung, xbrlName);
                    if (TryGetXbrl("cbaF.deductions", xbrlCategoryType, out xbrlName))
                        fiscalKeysEnum[xbrlCategoryType].Add(XbrlKeyFiscal.EUER_SummeSteuerlAbrechnung, xbrlName);
                }
                // Inverts every category map into one path-to-key table. This loop must run after
                // all four categories are filled. Because it merges the categories, the result no
                // longer shows which category a path came from.
                foreach (XBRLCategoryTypes xbrlCategoryKey in fiscalKeysEnum.Keys)
                {
                    foreach (XbrlKeyFiscal xbrlKeyFiscal in fiscalKeysEnum[xbrlCategoryKey].Keys)
                    {
                        // The reverse table is keyed by the Path of the resolved XBRLName, not by
                        // the element name passed to TryGetXbrl.
                        var xbrlPath = fiscalKeysEnum[xbrlCategoryKey][xbrlKeyFiscal].Path;
                        // GAAP and BRA look up the same names, so the same path can come up under
                        // more than one category. This guard keeps the key met first in the loop
                        // and skips later ones, so Add never sees a duplicate. For example, if
                        // bs.ass resolves to one path for both GAAP and BRA, fiscalKeysString
                        // holds a single SummeAktiva entry for it.
                        if (!fiscalKeysString.ContainsKey(xbrlPath))
                            fiscalKeysString.Add(xbrlPath, xbrlKeyFiscal);
                    }
                }
            }

            /// <summary>
            /// Maps each special-accounting-standard option to the original name of its element,
            /// then builds the reverse table from that name back to the option. Like the legal-form
            /// and institution passes, this one calls the lookup without a category argument.
            /// </summary>
            protected virtual void InitXBRLBranchen()
            {
                XBRLName xbrlName;
                // An option whose element the taxonomy lacks is left out of both tables. Only
                // NameOriginal is stored, not the whole XBRLName, so callers get the name string
                // alone.
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.K", out xbrlName))
                    xbrlBranchenEnum.Add(XBRLBranchen.Kerntaxonomie, xbrlName.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.RKV", out xbrlName))
                    xbrlBranchenEnum.Add(XBRLBranchen.RKV, xbrlName.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.RVV", out xbrlName))
                    xbrlBranchenEnum.Add(XBRLBranchen.RVV, xbrlName.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.PBV", out xbrlName))
                    xbrlBranchenEnum.Add(XBRLBranchen.PBV, xbrlName.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.KHBV", out xbrlName))
                    xbrlBranchenEnum.Add(XBRLBranchen.KHBV, xbrlName.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.EBV", out xbrlName))
                    xbrlBranchenEnum.Add(XBRLBranchen.EBV, xbrlName.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.WUV", out xbrlName))
                    xbrlBranchenEnum.Add(XBRLBranchen.WUV, xbrlName.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.VUV", out xbrlName))
                    xbrlBranchenEnum.Add(XBRLBranchen.VUV, xbrlName.NameOriginal);
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.LUF", out xbrlName))
                    xbrlBranchenEnum.Add(XBRLBranchen.LUF, xbrlName.NameOriginal);

                // Reverse table from original name to option. It has no duplicate guard, so it
                // relies on each option resolving to a different NameOriginal. It must follow all
                // forward adds above, or the options added later would be missing from it.
                foreach (var key in xbrlBranchenEnum.Keys)
                    xbrlBranchenString.Add(xbrlBranchenEnum[key], key);
            }

            /// <summary>
            /// Builds the legal-form tables from the row list below. The forward tables map each
            /// internal form to its current and former element, a category table is keyed by
            /// original element name, and removed tables hold forms whose current element does not
            /// resolve. The forward and removed tables are then inverted into string-keyed lookups.
            /// </summary>
            protected virtual void InitXBRLRechtformLegalForms()
            {
                #region XBRLRechtformLegalForms52

                // Reused for both the current and the former lookup of each row. The former lookup
                // overwrites whatever the current lookup left in it.
                XBRLName xbrlName;

                // Each row links a current-status element, its former-status counterpart, the tax
                // categories it belongs to and the internal legal form. Categories are flag values
                // combined with '|'; for example, KGAA is both SolmeRex and PG. A row is only skipped
                // when the taxonomy has neither element, and then only the removed entry is
                // written.
                foreach ((String rfXbrlElementName, String rfFormerStatus, XBRLLegalForms xbrlLegalForms, Vallalia.Rechtsformen gdpdRechtform) in new (String rfXbrlElementName, String rfFormerStatus, XBRLLegalForms xbrlLegalForms, Vallalia.Rechtsformen gdpdRechtform)[] {

                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.AG"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.AG"                                   , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Aktiengesellschaft),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.AGKG"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.AGKG"                                 , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.AGKommanditgesellschaft),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.AGOHG"                                , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.AGOHG"                                , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.AGOHG),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.GOHG"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.GOHG"                                 , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.GOHG),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.AOER"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.AOER"                                 , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.AnstaltDesOeffentlichenRechts),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.ASG"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.ASG"                                  , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.AnlagegesellschaftStille),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.EG"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.EG"                                   , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.EG),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.EV"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.EV"                                   , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Ev),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.EU"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.EU"                                   , xbrlLegalForms: XBRLLegalForms.EU                                          , gdpdRechtform: Vallalia.Rechtsformen.Europäische_Union),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.EUF"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.EUF"                                  , xbrlLegalForms: XBRLLegalForms.EU                                          , gdpdRechtform: Vallalia.Rechtsformen.EuropaeischeUnionFilialeEinerAusserhalbDerEuropaeischenUnionGelegenenGesellschaft),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.EUN"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.EUN"                                  , xbrlLegalForms: XBRLLegalForms.EU                                          , gdpdRechtform: Vallalia.Rechtsformen.EuropaeischeUnionNicht__p__SEtv__p__verwendendesProdTypTyp),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.EUNasHGT"                             , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.EUNasHGT"                             , xbrlLegalForms: XBRLLegalForms.EU                                          , gdpdRechtform: Vallalia.Rechtsformen.EUNasHGT),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.LFW"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.LFW"                                  , xbrlLegalForms: XBRLLegalForms.EU                                          , gdpdRechtform: Vallalia.Rechtsformen.LFW),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.EWI"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.EWI"                                  , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.EWI),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.GBR"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.GBR"                                  , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.GbR),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.GMBH"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.GMBH"                                 , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.GmbH),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.GKG"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.GKG"                                  , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.GmbHKommanditgesellschaft),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.HAJP"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.HAJP"                                 , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.HandelsgesellschaftAndererJuristischerPerson),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.KG"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.KG"                                   , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.KG),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.KGAA"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.KGAA"                                 , xbrlLegalForms: XBRLLegalForms.SolmeRex| XBRLLegalForms.PG                      , gdpdRechtform: Vallalia.Rechtsformen.KGaA),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.KOG"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.KOG"                                  , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Kommanditgesellschaft__p__rol__p__SolmeRex),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.KOER"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.KOER"                                 , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Koerperschaft__p__des__p__oeffentlichen__p__Rechts),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.NRV"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.NRV"                                  , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.NRV),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.OERREL"                               , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.OERREL"                               , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.OERREL),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.OERVERS"                              , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.OERVERS"                              , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.OERVERS),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.OEFSP"                               , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.OEFSP"                               , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.OEFSP),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.OHG"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.OHG"                                  , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.OHG),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.VOER"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.VOER"                                 , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Verband__p__des__p__oeffentlichen__p__Rechts),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.RG"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.RG"                                   , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Rechtsgemeinschaft),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.REIT"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.REIT"                                 , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.RealEstateInvestmentTrust__p__Aktiengesellschaft__p__fuer__p__Immobilien),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.PG"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.PG"                                   , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.Partnerschaftsgesellschaft),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.SCE"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.SCE"                                  , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Societas__p__Cooperativa__p__Europaea),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.SE"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.SE"                                   , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Societas__p__Europaea),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.Other.EUN"                            , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.Other.EUN"                            , xbrlLegalForms: XBRLLegalForms.EU                                          , gdpdRechtform: Vallalia.Rechtsformen.Unknown_45),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.Other.KOER"                           , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.Other.KOER"                           , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Unknown_46),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.Other.MUN"                            , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.Other.MUN"                            , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.Unknown_47),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.soPG"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.soPG"                                 , xbrlLegalForms: XBRLLegalForms.PG                                          , gdpdRechtform: Vallalia.Rechtsformen.SonstigePersonengesellschaft),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.SJPR"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.SJPR"                                 , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Sonstige__p__juristische__p__Person),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.ST"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.ST"                                   , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Stiftung),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.VVAG"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.VVAG"                                 , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.VVaG),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.KAOER"                                , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.KAOER"                                , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.KAOER),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.UG"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.UG"                                   , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.UG),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.EUNotherThanHGT"                      , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.EUNotherThanHGT"                      , xbrlLegalForms: XBRLLegalForms.EU                                          , gdpdRechtform: Vallalia.Rechtsformen.EUNotherThanHGT),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.soSB"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.soSB"                                 , xbrlLegalForms: XBRLLegalForms.EU                                          , gdpdRechtform: Vallalia.Rechtsformen.Unknown_56),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.GK"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.GK"                                   , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.Unknown_57),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.FB"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.FB"                                   , xbrlLegalForms: XBRLLegalForms.EU                                          , gdpdRechtform: Vallalia.Rechtsformen.FB),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.FB43"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.FB43"                                 , xbrlLegalForms: XBRLLegalForms.EU                                          , gdpdRechtform: Vallalia.Rechtsformen.Unknown_39),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.G43"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.G43"                                  , xbrlLegalForms: XBRLLegalForms.EU| XBRLLegalForms.PG                       , gdpdRechtform: Vallalia.Rechtsformen.Unknown_40),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.BNVA"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.BNVA"                                 , xbrlLegalForms: XBRLLegalForms.EU| XBRLLegalForms.SolmeRex| XBRLLegalForms.PG   , gdpdRechtform: Vallalia.Rechtsformen.BNVA),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.PA"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.PA"                                   , xbrlLegalForms: XBRLLegalForms.EU| XBRLLegalForms.SolmeRex| XBRLLegalForms.PG   , gdpdRechtform: Vallalia.Rechtsformen.Unknown_24),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.SG"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.SG"                                   , xbrlLegalForms: XBRLLegalForms.EU| XBRLLegalForms.SolmeRex| XBRLLegalForms.PG   , gdpdRechtform: Vallalia.Rechtsformen.Unknown_30),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.LTD"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.LTD"                                  , xbrlLegalForms: XBRLLegalForms.EU| XBRLLegalForms.SolmeRex| XBRLLegalForms.PG   , gdpdRechtform: Vallalia.Rechtsformen.Limited),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.RHRA"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.RHRA"                                 , xbrlLegalForms: XBRLLegalForms.EU| XBRLLegalForms.SolmeRex| XBRLLegalForms.PG   , gdpdRechtform: Vallalia.Rechtsformen.Unknown_35),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.RHRB"                                 , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.RHRB"                                 , xbrlLegalForms: XBRLLegalForms.EU| XBRLLegalForms.SolmeRex| XBRLLegalForms.PG   , gdpdRechtform: Vallalia.Rechtsformen.Unknown_36),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.RAG"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.RAG"                                  , xbrlLegalForms: XBRLLegalForms.EU| XBRLLegalForms.SolmeRex| XBRLLegalForms.PG   , gdpdRechtform: Vallalia.Rechtsformen.Unknown_37),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.RAP"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.RAP"                                  , xbrlLegalForms: XBRLLegalForms.EU| XBRLLegalForms.SolmeRex| XBRLLegalForms.PG   , gdpdRechtform: Vallalia.Rechtsformen.Unknown_38),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.SR"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.SR"                                   , xbrlLegalForms: XBRLLegalForms.EU| XBRLLegalForms.SolmeRex| XBRLLegalForms.PG   , gdpdRechtform: Vallalia.Rechtsformen.Unknown_48),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.EWG"                                  , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.EWG"                                  , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.EWG),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.KREDITG"                              , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.KREDITG"                              , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.KREDITG),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.LANDWG"                               , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.LANDWG"                               , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.LANDWG),
                    (rfXbrlElementName: "genInfo.company.id.legalStatus.legalStatus.ZK"                                   , rfFormerStatus: "genInfo.company.id.legalStatus.formerStatus.ZK"                                   , xbrlLegalForms: XBRLLegalForms.SolmeRex                                         , gdpdRechtform: Vallalia.Rechtsformen.ZK)
                    }
                )
                {
                    // Only the current-status element produces a category entry.
                    // xbrlRechtsformenEnum[false] holds current elements and
                    // xbrlRechtsformenEnum[true] holds former ones.
                    if (TryGetXbrl(rfXbrlElementName, out xbrlName))
                    {
                        // Category flags are stored under the original element name, so a caller
                        // holding a name can test a flag such as PG without going through the
                        // legal-form enum. For example, the G43 row stores EU | PG here.
                        xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, xbrlLegalForms);
                        // The full XBRLName is kept for the form, not just its name, so the
                        // reverse tables below can read NameOriginal from it.
                        xbrlRechtsformenEnum[false].Add(gdpdRechtform, xbrlName);
                    }
                    else
                    {
                        // When the current element does not resolve there is no XBRLName, so the
                        // form is recorded with the path string from the row. The former-status
                        // lookup below still runs for that form.
                        xbrlRechtsformenEnumRemoved.Add(gdpdRechtform, rfXbrlElementName);
                    }

                    // Every row in the list has a former-status name, so the empty check only
                    // matters for a row added without one.
                    if (!string.IsNullOrEmpty(rfFormerStatus) && TryGetXbrl(rfFormerStatus, out xbrlName))
                    {
                        // The former element resolves independently of the current one, so a form
                        // can appear in the [true] table, the [false] table, both or neither.
                        xbrlRechtsformenEnum[true].Add(gdpdRechtform, xbrlName);
                    }
                }

                // The Mitunternehmer status is not tied to any internal legal form, so it only
                // goes into the category table. It gets all three categories (EU, SolmeRex and PG) and
                // no entry in the enum tables.
                if (TryGetXbrl(rfMitunternehmerLegalStatus, out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                }


                #endregion


                // The reverse table gets former names first and then current names, all pointing
                // at the internal form. A form with both elements therefore has two entries here.
                // Add has no guard, so this relies on former and current names being distinct.
                foreach (var key in xbrlRechtsformenEnum[true].Keys)
                    xbrlRechtsformenString.Add(xbrlRechtsformenEnum[true][key].NameOriginal, key);
                foreach (var key in xbrlRechtsformenEnum[false].Keys)
                    xbrlRechtsformenString.Add(xbrlRechtsformenEnum[false][key].NameOriginal, key);
                // Removed entries are inverted from element path to form, so a path the taxonomy
                // does not resolve can still be traced back to its internal form.
                foreach (var key in xbrlRechtsformenEnumRemoved.Keys)
                    xbrlRechtsformenStringRemoved.Add(xbrlRechtsformenEnumRemoved[key], key);
            }

            /// <summary>
            /// Maps the original names of the financial-institution options to the internal enum in
            /// one direction only. No reverse table is built here, and an option whose element the
            /// taxonomy lacks is simply left out.
            /// </summary>
            protected virtual void InitXBRLKindOfFinancialInstitutions()
            {
                XBRLName xbrlName;
                // The table is keyed by NameOriginal of the resolved entry, not by the path string
                // passed in, which is the same convention as the legal-form category table.
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Bauspar", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.Bauspar);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Finanzdienstl", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.Finanzdienstl);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.genossZentrB", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.GenossZentrB);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Girozentralen", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.Girozentralen);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Kapitalanlagegesellschaften", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.Kapitalanlagegesellschaften);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Kreditgenossensch", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.Kreditgenossensch);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.KreditgenossenschWarengeschaeft", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.KreditgenossenschWarengeschaeft);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.PfandBG", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.PfandBG);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Pfandbriefbanken", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.Pfandbriefbanken);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.PfandbriefbankenOERA", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.PfandbriefbankenOERA);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Skontrofuehrer", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.Skontrofuehrer);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Sparkassen", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.Sparkassen);
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Universalinstitute", out xbrlName))
                    xbrlKindOfFinancialInstitutions.Add(xbrlName.NameOriginal, XBRLKindOfFinancialInstitutions.Universalinstitute);
            }

        }
    }
    #endregion
}
