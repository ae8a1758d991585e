/*
 * Fills two pairs of lookup tables that tie enum keys to XBRL names: one pair for the capital
 * account development (kke) and one for the special-case taxable income determination (stGewBes).
 * Each method asks TryGetXbrl for one name per lookup path and stores every name it finds in an
 * enum-keyed collection. It then walks that collection to build a reverse table from each name's
 * Path back to its enum key. A path that TryGetXbrl does not resolve leaves its enum key out of
 * both tables. The two methods write to separate collections, so they can run in either order, but
 * each reverse table is complete only once its method has returned.
 */
using Vallalia.Rechnungswesen.Xbrl.DeterminationOfTaxableIncomeSpec16;
using Vallalia.Rechnungswesen.Xbrl.DeterminationOfTaxableIncomeSpec17;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : System.Collections.Generic.IEnumerable<XBRLName>
    {
        /// <summary>
        /// Kapitalkontenentwicklung
        /// </summary>
        private partial class XBRLNames54 : XBRLNames
        {
            /// <summary>
            /// Registers the kke names section by section, then derives kkeKeysString from
            /// kkeKeysEnum. The sections are the section root, the equity account table, cube and
            /// dimensions, the equity account kinds for unlimited and limited partners, and the
            /// equity development rows, followed by the same pattern for debt capital accounts. It
            /// only adds and never clears, so it expects both collections to lack these keys when
            /// it runs, and calling it a second time on the same instance repeats every Add.
            /// </summary>
            protected virtual void InitXbrlKeyKke()
            {
                // Reused as the out target of every TryGetXbrl call below. Each call overwrites
                // it, so each Add stores the name returned by the call directly above it, never
                // one left over from an earlier path.
                XBRLName xBRLName = null;

                // --- -------------------------------------
                // --- Kapitalkontenentwicklung
                // --- -------------------------------------

                if (TryGetXbrl("kke", out xBRLName))
                {
                    // Only names that TryGetXbrl resolves are stored. When the path "kke" is not
                    // found, XbrlKeyKke.Kapitalkontenentwicklung is simply absent, so readers of
                    // kkeKeysEnum have to cope with missing keys rather than expect one entry per
                    // enum value.
                    kkeKeysEnum.Add(XbrlKeyKke.Kapitalkontenentwicklung, xBRLName);
                }


                // --- Eigenkapitalkonten / Tabelle
                // --- -------------------------

                if (TryGetXbrl("table.kke.equityAccounts", out xBRLName))
                {
                    // The table entry and the cube entry come from different path families,
                    // "table.kke.*" and "cube.*". Each is stored under its own enum key, so either
                    // can be present without the other.
                    kkeKeysEnum.Add(XbrlKeyKke.Eigenkapitalkonten, xBRLName);
                }
                if (TryGetXbrl("cube.equityAccounts", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalkontenTabelle, xBRLName);
                }
                // Slash-separated paths name dimensions under the cube, and each extra segment
                // goes one level deeper. For example, dim_taxBal is looked up as a child of
                // dim_taxTrans, and dim_comBal and dim_diffComToTaxBal are both looked up as
                // children of dim_taxBal.
                if (TryGetXbrl("cube.equityAccounts/dim_taxTrans", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimSteuerlicheUeberleitung, xBRLName);
                }
                if (TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimSteuerbilanzwert, xBRLName);
                }
                if (TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_comBal", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimHandelsbilanzwert, xBRLName);
                }
                if (TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_diffComToTaxBal", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimUeberleitungswert, xBRLName);
                }
                // dim_partnerKey and dim_kindsOfEquityAccounts hang directly off the cube rather
                // than under dim_taxTrans, which is why their paths have only one slash.
                if (TryGetXbrl("cube.equityAccounts/dim_partnerKey", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimGesellschafterschluessel, xBRLName);
                }
                if (TryGetXbrl("cube.equityAccounts/dim_kindsOfEquityAccounts", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimKontenarten, xBRLName);
                }


                // --- Eigenkapitalkonten Alle Kontenarten / Tabelle
                // --- -------------------------------------------

                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts", out xBRLName))
                {
                    // The allKindsOfEquityAccounts root is registered on its own. The
                    // unlimitedPartners and limitedPartners groups below extend this path with one
                    // more segment, and their account kinds extend it with a second one.
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalAlleKontenarten, xBRLName);
                }


                // --- Eigenkapitalkonten Vollhafter
                // --- --------------------------

                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners", out xBRLName))
                {
                    // Every unlimited-partner suffix from here to endowmentCapital is looked up
                    // again under limitedPartners in the next block. Each is stored under a
                    // Vollhafter enum value here and a Teilhafter value there.
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAlleEigenkapitalkonten, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.FK", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterFestkapital, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VK", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVariablesKapital, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VVK", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerlustvortragskonto, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.DaEK", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGesellschafterdarlehen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVgV", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckterVerlustanteil, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVgE", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckteEntnahmen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VkE", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrechnungskontoEinzahlungsverpflichtungen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.taxAdjustmentItem", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterSteuerlicherAusgleichsposten, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.netIncomeLoss", out xBRLName))
                {
                    // netIncomeLoss, retainedProfitLoss and profitLoss are three separate lookups
                    // feeding three separate enum keys. Changing one of these path strings affects
                    // only the key registered directly beneath it.
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.retainedProfitLoss", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.profitLoss", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.profitParticipationCapital", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGenussrechtskapitalEigenkapitalCharakter, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordimatedCapital", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterNachrangigesKapitalEigenkapitalCharakter, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.revenueReserves", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGewinnruecklagenErgebnisruecklagen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.uncalledContributionsGenPartner", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterNichtEingeforderteAusstehendeEinlage, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.participationReserves", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAnteileRuecklagen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.foreignCurrTranslationDiff", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterWaehrungsumrechnungsdifferenzen, xBRLName);
                }
                // Path strings are matched exactly as written. subordinatedCapitalDeficitItem and
                // the subordimatedCapital entry above are therefore two unrelated lookups that
                // feed two different enum keys.
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordinatedCapitalDeficitItem", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterNachrangigesKapitalAktivseite, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.unpaidUncalledContributions", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAusstehendeEinlagenNichtEingefordert, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.endowmentCapital", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterDotationskapital, xBRLName);
                }


                // --- Eigenkapitalkonten Teilhafter
                // --- --------------------------

                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners", out xBRLName))
                {
                    // The limited-partner root and its kinds go to Teilhafter enum values distinct
                    // from the Vollhafter ones. This lets both groups coexist in kkeKeysEnum even
                    // though most path suffixes repeat.
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAlleEigenkapitalkonten, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.FK", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterFestkapital, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.KK", out xBRLName))
                {
                    // KK has no counterpart in the unlimited-partner block. It is one of three
                    // kinds looked up only for limited partners.
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterKommanditkapital, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VK", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVariablesKapital, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VVK", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerlustvortragskonto, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.DaEK", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGesellschafterdarlehenKommanditist, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVgV", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckterVerlustanteilKommanditist, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVgE", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckteEntnahmenKommanditist, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VkE", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrechnungskontoEinzahlungsverpflichtungen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.taxAdjustmentItem", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterSteuerlicherAusgleichspostenKommanditist, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.netIncomeLoss", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.retainedProfitLoss", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.profitLoss", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.profitParticipationCapital", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGenussrechtskapitalEigenkapitalCharakter, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.subordimatedCapital", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterNachrangigesKapitalEigenkapitalCharakter, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.contributionSilentPartners", out xBRLName))
                {
                    // contributionSilentPartners and, further down,
                    // contributionSilentPartnersDeficitItem are the other two kinds looked up only
                    // under limitedPartners.
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEKCharakter, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.revenueReserves", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGewinnruecklagenErgebnisruecklagen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.uncalledContributionsGenPartner", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterNichtEingeforderteAusstehendeEinlagenKommanditisten, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.participationReserves", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAnteileRuecklagen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.foreignCurrTranslationDiff", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterWaehrungsumrechnungsdifferenzen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.subordinatedCapitalDeficitItem", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterNachrangigesKapitalAktivseite, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.contributionSilentPartnersDeficitItem", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEigenkapitalCharakterAktivseite, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.unpaidUncalledContributions", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAusstehendeEinlagenNichtEingefordert, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.endowmentCapital", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterDotationskapital, xBRLName);
                }


                // --- Eigenkapitalentwicklung
                // --- ----------------------

                if (TryGetXbrl("piTitle.equityAccounts", out xBRLName))
                {
                    // The development rows start with a piTitle entry rather than a table path.
                    // That entry is stored under the WertentwicklungDimension key, while the
                    // sumYearEnd path and its children provide the row names.
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungWertentwicklungDimension, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd", out xBRLName))
                {
                    // sumYearEnd is the parent of every row in this block. begin, deposits,
                    // withdrawals and the four capital adjustment paths are direct children, and
                    // the deposit and withdrawal breakdowns sit one level further down.
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEndbestandEigenkapitalkonto, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.begin", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungAnfangsbestandKapitalkonto, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagen, xBRLName);
                }
                // The four deposits.* paths (incRealEst, privateTax, tanBookvalue, tanOther) are
                // registered under separate keys. Each child is added whenever its own lookup
                // succeeds, whether or not the deposits parent itself was found.
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.incRealEst", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonGrundstuecksertrag, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.privateTax", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonPrivatsteuern, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.tanBookvalue", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonSacheinlagenZumBuchwert, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.tanOther", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonUebrigeSacheinlagen, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmen, xBRLName);
                }
                // The withdrawals block has six child paths. privateTax, tanBookvalue and tanOther
                // reuse suffixes from the deposits block but map to Entnahmen keys, so each of
                // these suffixes can yield two entries.
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.privateTax", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonPrivatsteuern, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.specialExtordExpenses", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonSonderausgabenUndAGB, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.costRealEst", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonGrundstuecksaufwand, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.nonCash", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonUnentgeltlicheWertabgaben, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.tanBookvalue", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonSachentnahmenZumBuchwert, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.tanOther", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonUebrigeSachentnahmen, xBRLName);
                }
                // capAdjust6bRes, incomeShare, capitalMovements and capitalAdjustmentOther are
                // siblings of deposits and withdrawals under sumYearEnd, not children of them.
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capAdjust6bRes", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungKapitalaenderungDurchUebertragungPara6bEStGRuecklage, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.incomeShare", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungErgebnisanteil, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capitalMovements", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungUmbuchungenAufAndereKapitalkonten, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capitalAdjustmentOther", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungAndereKapitalkontenanpassungen, xBRLName);
                }


                // --- Fremdkapitalkonten
                // --- ---------------

                if (TryGetXbrl("table.kke.debtCreditAccounts", out xBRLName))
                {
                    // The debt capital section repeats the equity layout. It has a table path
                    // (debtCreditAccounts), a cube path (debtCapitalAccounts) and the same
                    // dimension chain under that cube, each stored under a Fremdkapital key.
                    kkeKeysEnum.Add(XbrlKeyKke.Fremdkapitalkonten, xBRLName);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalkontenTabelle, xBRLName);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimSteuerlicheUeberleitung, xBRLName);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimSteuerbilanzwert, xBRLName);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal/dim_comBal", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimHandelsbilanzwert, xBRLName);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal/dim_diffComToTaxBal", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimUeberleitungswert, xBRLName);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_partnerKey", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimGesellschafterschluessel, xBRLName);
                }
                // The kinds dimension here is dim_kindsOfDebtCapitalAccounts. Its lookup differs
                // from the equity cube's dim_kindsOfEquityAccounts even though the other dimension
                // names match.
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_kindsOfDebtCapitalAccounts", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimKontenarten, xBRLName);
                }


                // --- Fremdkapitalkonten Kontenart
                // --- --------------------------

                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalAlleKontenarten, xBRLName);
                }


                // --- Fremdkapitalkonten Vollhafter
                // --- ---------------------------

                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners", out xBRLName))
                {
                    // Debt accounts have four kinds per partner group: DaFK, FO, aEE and S. The
                    // limited-partner block below looks up the same four suffixes under its own
                    // Teilhafter keys.
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAlleFremdkapitalkonten, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.DaFK", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterDarlehenFremdkapitalcharakter, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.FO", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterForderungen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.aEE", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAusstehendeEinlagenEingefordert, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.S", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAndere, xBRLName);
                }


                // --- Fremdkapitalkonten Teilhafter
                // --- ---------------------------

                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAlleFremdkapitalkonten, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.DaFK", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterDarlehenFremdkapitalcharakter, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.FO", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterForderungen, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.aEE", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAusstehendeEinlagenEingefordert, xBRLName);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.S", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAndere, xBRLName);
                }


                // --- Fremdkapitalkonten Entwicklung
                // --- ----------------------------

                if (TryGetXbrl("piTitle.debtCapitalAccounts", out xBRLName))
                {
                    // Debt development has only begin, increase and decrease under sumYearEnd,
                    // without the deposit and withdrawal breakdowns of the equity block.
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungWertentwicklungDimension, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungEndbestandKapitalkonten, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.begin", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungAnfangsbestandKapitalkonto, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.increase", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungErhoehungen, xBRLName);
                }
                if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.decrease", out xBRLName))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungVerminderungen, xBRLName);
                }



                // Runs only after every Add above, so kkeKeysString receives one entry for each
                // name that was found; moving this loop earlier would leave later names without a
                // reverse entry. Example: if the KK lookup returned a name whose Path is P,
                // kkeKeysEnum maps EigenkapitalTeilhafterKommanditkapital to it, and this loop
                // adds P mapped back to EigenkapitalTeilhafterKommanditkapital.
                foreach (XbrlKeyKke key in kkeKeysEnum.Keys)
                {
                    // The reverse key is the stored name's Path, not the string passed to
                    // TryGetXbrl, so code resolving a key from a path must use the Path the name
                    // carries. Only kkeKeysString is written here, so kkeKeysEnum stays unchanged
                    // while its Keys are enumerated. If two stored names shared a Path, the second
                    // Add would target a key already present.
                    kkeKeysString.Add(kkeKeysEnum[key].Path, key);
                }
            }

            /// <summary>
            /// Follows the same pattern as InitXbrlKeyKke for the special-case taxable income
            /// names: each resolved path is added to stGewBesKeysEnum, and stGewBesKeysString is
            /// then derived from it. It touches neither kke collection, so the two methods do not
            /// depend on each other's order. Like the kke method, it only adds and expects the keys
            /// to be absent beforehand.
            /// </summary>
            protected virtual void InitXbrlKeyStGewBes()
            {
                // Out target shared by every lookup below and overwritten by each TryGetXbrl call.
                XBRLName xBRLName = null;

                // --- ------------------------------------------------------
                // --- Steuerliche Gewinnermittlung für besondere Fälle 
                // --- ------------------------------------------------------

                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec", out xBRLName))
                {
                    // The root path and the forProfitOrganization paths that follow each stand
                    // alone. A child such as taxableIncome is still registered when its parent
                    // path is not found.
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlungFuerBesondereFaelle, xBRLName);
                }


                // --- Steuerliche Gewinnermittlung für WE-Betriebe
                // --- -----------------------------------

                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlungFuerWirtschaftlicheGeschaeftsbetriebe, xBRLName);
                }


                // --- steuerlicher Gewinn WE-Betriebe
                // --- --------------------------

                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization.taxableIncome", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicherGewinn, xBRLName);
                }


                // --- Steuerliche Gewinnermittlung WE-Betriebe
                // --- ---------------------------------

                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization.determinationOfTaxableIncome", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlung, xBRLName);
                }


                // --- Bilanz
                // --- -----

                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balance", out xBRLName))
                {
                    // The balance sheet entries use the forProfitOrganisationsAndUtilities branch,
                    // a different segment from the forProfitOrganization branch above. They are
                    // stored as Bilanz, BilanzTabelle and BilanzPosition.
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.Bilanz, xBRLName);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.table", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.BilanzTabelle, xBRLName);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.table.item", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.BilanzPosition, xBRLName);
                }
                // dim_BgAKey is looked up as a top-level path, without the
                // DeterminationOfTaxableIncomeSpec prefix, and is stored under
                // XbrlKeyStGewBes.Name.
                if (TryGetXbrl("dim_BgAKey", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.Name, xBRLName);
                }


                // --- Wert GuV Dimension
                // --- ------------------

                if (TryGetXbrl("piTitle.DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement", out xBRLName))
                {
                    // The dimension title is a piTitle path that prefixes the income statement
                    // section path. The matching valueOfItem path beneath goes to the
                    // WertDerGuVPosition key.
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerGuvDimension, xBRLName);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.valueOfItem", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerGuVPosition, xBRLName);
                }


                // --- Bilanz Dimension
                // --- ----------------

                if (TryGetXbrl("piTitle.DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerBilanzDimension, xBRLName);
                }
                // Mirrors the income statement pair above for the balance sheet: a piTitle path
                // for the dimension and a valueOfItem path for the per-item value.
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.valueOfItem", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerBilanzPosition, xBRLName);
                }


                // --- Guv
                // --- ---

                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement", out xBRLName))
                {
                    // This root path is the same string as the one behind the piTitle entry above,
                    // minus its "piTitle." prefix. The two lookups therefore yield separate names,
                    // stored under GuV and WertDerGuvDimension.
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuV, xBRLName);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.table", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuVTabelle, xBRLName);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.table.item", out xBRLName))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuVPosition, xBRLName);
                }

                // As in InitXbrlKeyKke, the reverse map is filled last, so stGewBesKeysString
                // covers exactly the names added above, each keyed by its Path.
                foreach (XbrlKeyStGewBes key in stGewBesKeysEnum.Keys)
                {
                    stGewBesKeysString.Add(stGewBesKeysEnum[key].Path, key);
                }
            }
        }
    }
}
