/*
 * Populates lookup tables that tie enum keys to XBRLName entries in three groups: XbrlKeyKke keys,
 * XbrlKeyStGewBes keys and XbrlKeyFiscal keys, the last split by XBRLCategoryTypes. Each method
 * asks TryGetXbrl for a fixed path string and records the result under an enum key only when the
 * lookup succeeds. A path the loaded taxonomy lacks therefore leaves its key out rather than
 * storing a placeholder. Once a forward table is filled, the method walks it to build a reverse
 * table from XBRLName.Path back to the key, so a path met in data can be turned into its enum
 * member.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Xbrl
{
    /// <summary>
    /// XbrlName factory
    /// </summary>
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        #region CLASS IMPLEMENTATION

        /// <summary>
        /// XBRLNames65 factory implementation
        /// </summary>
        private partial class XBRLNames65 : XBRLNames
        {
            #region XBRL INTIALIZATION METHODS

            /// <summary>
            /// InitXbrlKeyKke
            /// </summary>
            protected virtual void InitXbrlKeyKke()
            {
                // The single out variable is reused by every lookup below. Each TryGetXbrl call
                // overwrites it, and it is only read inside the branch where that call returned
                // true, so a value from an earlier lookup never reaches a later key.
                XBRLName xbrl = null;
                // This is the root of the capital account development group. The paths below
                // either extend it under table.kke, sit under the cube.equityAccounts or
                // cube.debtCapitalAccounts prefixes, or sit under piTitle. Each string must match
                // the taxonomy path exactly; a mismatch makes TryGetXbrl fail and the key simply
                // stays absent, with no error.
                if (TryGetXbrl("kke", out xbrl))
                {
                    // Each enum member in this method appears in exactly one branch, so
                    // kkeKeysEnum receives any given key at most once per call.
                    kkeKeysEnum.Add(XbrlKeyKke.Kapitalkontenentwicklung, xbrl);
                }
                // The equity block is mirrored later by a debt block. table.kke.equityAccounts
                // corresponds to table.kke.debtCreditAccounts, and cube.equityAccounts to
                // cube.debtCapitalAccounts, each mapped to its own Eigenkapital or Fremdkapital
                // key.
                if (TryGetXbrl("table.kke.equityAccounts", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.Eigenkapitalkonten, xbrl);
                }
                // Cube paths use a slash to step into a dimension, so each dimension key below is
                // the cube path plus one or more /dim_ segments. For example,
                // cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_comBal lies three dimension
                // levels under the cube.
                if (TryGetXbrl("cube.equityAccounts", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalkontenTabelle, xbrl);
                }
                // dim_taxTrans is the first dimension level under the equity cube, and the deeper
                // lookups that follow extend this exact string.
                if (TryGetXbrl("cube.equityAccounts/dim_taxTrans", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimSteuerlicheUeberleitung, xbrl);
                }
                // dim_taxBal has two children, dim_comBal and dim_diffComToTaxBal. Both share the
                // prefix cube.equityAccounts/dim_taxTrans/dim_taxBal and are looked up as separate
                // keys.
                if (TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimSteuerbilanzwert, xbrl);
                }
                if (TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_comBal", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimHandelsbilanzwert, xbrl);
                }
                if (TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_diffComToTaxBal", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimUeberleitungswert, xbrl);
                }
                // dim_partnerKey and dim_kindsOfEquityAccounts hang directly off the cube rather
                // than under dim_taxTrans, so they are siblings of that dimension, not nested in
                // it.
                if (TryGetXbrl("cube.equityAccounts/dim_partnerKey", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimGesellschafterschluessel, xbrl);
                }
                if (TryGetXbrl("cube.equityAccounts/dim_kindsOfEquityAccounts", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimKontenarten, xbrl);
                }
                // From here the table.kke.allKindsOfEquityAccounts tree is walked in order: the
                // node itself, then the unlimitedPartners node and its leaves, then the
                // limitedPartners node and its leaves. Each leaf path is its parent path plus one
                // dot-separated segment.
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalAlleKontenarten, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAlleEigenkapitalkonten, xbrl);
                }
                // Leaf suffixes such as FK, VK and VVK are taxonomy segment names used as they
                // appear. The same suffix under unlimitedPartners and limitedPartners maps to a
                // different enum key (Vollhafter versus Teilhafter), so the two branches never
                // share an entry.
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.FK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterFestkapital, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVariablesKapital, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VVK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerlustvortragskonto, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.DaEK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGesellschafterdarlehen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVgV", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckterVerlustanteil, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVgE", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckteEntnahmen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VkE", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrechnungskontoEinzahlungsverpflichtungen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.taxAdjustmentItem", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterSteuerlicherAusgleichsposten, xbrl);
                }
                // netIncomeLoss, retainedProfitLoss and profitLoss map to keys carrying the
                // Para264cAbs2HGBbeiPG suffix. The same three suffixes recur under limitedPartners
                // with Teilhafter keys.
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.netIncomeLoss", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.retainedProfitLoss", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.profitLoss", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.profitParticipationCapital", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGenussrechtskapitalEigenkapitalCharakter, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.revenueReserves", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGewinnruecklagenErgebnisruecklagen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.uncalledContributionsGenPartner", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterNichtEingeforderteAusstehendeEinlage, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.participationReserves", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAnteileRuecklagen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.foreignCurrTranslationDiff", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterWaehrungsumrechnungsdifferenzen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.endowmentCapital", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterDotationskapital, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVAaG", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrechneteNichtVermoegenseinlagenGedeckteAbfindungenAnAusgeschiedene, xbrl);
                }
                // The limitedPartners branch repeats the unlimitedPartners suffixes and adds three
                // found only here: KK, contributionSilentPartners and
                // contributionSilentPartnersDeficitItem. Adding a suffix to one branch does not
                // add it to the other, because every path needs its own lookup.
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAlleEigenkapitalkonten, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.FK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterFestkapital, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.KK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterKommanditkapital, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVariablesKapital, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VVK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerlustvortragskonto, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.DaEK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGesellschafterdarlehenKommanditist, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVgV", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckterVerlustanteilKommanditist, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVgE", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckteEntnahmenKommanditist, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VkE", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrechnungskontoEinzahlungsverpflichtungen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.taxAdjustmentItem", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterSteuerlicherAusgleichspostenKommanditist, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.netIncomeLoss", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.retainedProfitLoss", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.profitLoss", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.profitParticipationCapital", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGenussrechtskapitalEigenkapitalCharakter, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.contributionSilentPartners", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEKCharakter, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.revenueReserves", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGewinnruecklagenErgebnisruecklagen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.uncalledContributionsGenPartner", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterNichtEingeforderteAusstehendeEinlagenKommanditisten, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.participationReserves", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAnteileRuecklagen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.foreignCurrTranslationDiff", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterWaehrungsumrechnungsdifferenzen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.contributionSilentPartnersDeficitItem", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEigenkapitalCharakterAktivseite, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.endowmentCapital", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterDotationskapital, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVAaG", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrechneteNichtVermoegenseinlagenGedeckteAbfindungenAnAusgeschiedene, xbrl);
                }
                // The piTitle prefix is a root separate from table.kke. This entry is stored under
                // the equity WertentwicklungDimension key, and piTitle.debtCapitalAccounts further
                // down plays the same part for the Fremdkapital keys.
                if (TryGetXbrl("piTitle.equityAccounts", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungWertentwicklungDimension, xbrl);
                }
                // sumYearEnd is the parent of the movement items that follow. They append begin,
                // deposits, withdrawals, capAdjust6bRes, incomeShare, capitalMovements and
                // capitalAdjustmentOther to table.kke.sumEquityAccounts.sumYearEnd.
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEndbestandEigenkapitalkonto, xbrl);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.begin", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungAnfangsbestandKapitalkonto, xbrl);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagen, xbrl);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmen, xbrl);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capAdjust6bRes", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungKapitalaenderungDurchUebertragungPara6bEStGRuecklage, xbrl);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.incomeShare", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungErgebnisanteil, xbrl);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capitalMovements", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungUmbuchungenAufAndereKapitalkonten, xbrl);
                }
                if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capitalAdjustmentOther", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungAndereKapitalkontenanpassungen, xbrl);
                }
                // The debt side starts here with the same layering as the equity side: table node,
                // cube, cube dimensions, then the table.kke.allKindsOfDebtCapitalAccounts tree.
                // The table node uses debtCreditAccounts while the cube and the tree use
                // debtCapitalAccounts, and each string is looked up verbatim.
                if (TryGetXbrl("table.kke.debtCreditAccounts", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.Fremdkapitalkonten, xbrl);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalkontenTabelle, xbrl);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimSteuerlicheUeberleitung, xbrl);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimSteuerbilanzwert, xbrl);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal/dim_comBal", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimHandelsbilanzwert, xbrl);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal/dim_diffComToTaxBal", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimUeberleitungswert, xbrl);
                }
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_partnerKey", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimGesellschafterschluessel, xbrl);
                }
                // Here the kinds-of-accounts segment is dim_kindsOfDebtCapitalAccounts, not the
                // equity name. The debt dimension strings therefore cannot be built from the
                // equity ones by swapping only the cube prefix.
                if (TryGetXbrl("cube.debtCapitalAccounts/dim_kindsOfDebtCapitalAccounts", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimKontenarten, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalAlleKontenarten, xbrl);
                }
                // Unlike the equity tree, both debt branches carry the same four leaf suffixes:
                // DaFK, FO, aEE and S. Each is mapped to a separate Vollhafter or Teilhafter key.
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAlleFremdkapitalkonten, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.DaFK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterDarlehenFremdkapitalcharakter, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.FO", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterForderungen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.aEE", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAusstehendeEinlagenEingefordert, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.S", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAndere, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAlleFremdkapitalkonten, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.DaFK", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterDarlehenFremdkapitalcharakter, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.FO", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterForderungen, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.aEE", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAusstehendeEinlagenEingefordert, xbrl);
                }
                if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.S", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAndere, xbrl);
                }
                if (TryGetXbrl("piTitle.debtCapitalAccounts", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungWertentwicklungDimension, xbrl);
                }
                // The debt totals use only begin, increase and decrease under
                // table.kke.sumDebtCapitalAccounts.sumYearEnd, a shorter set than the seven equity
                // movement items.
                if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungEndbestandKapitalkonten, xbrl);
                }
                if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.begin", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungAnfangsbestandKapitalkonto, xbrl);
                }
                if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.increase", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungErhoehungen, xbrl);
                }
                if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.decrease", out xbrl))
                {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungVerminderungen, xbrl);
                }

                //Mapping
                foreach (XbrlKeyKke ekKeys in kkeKeysEnum.Keys)
                {
                    // Builds the reverse lookup from each found XBRLName's Path to its key. Only
                    // keys added above are visited, so paths the taxonomy lacks get no reverse
                    // entry either. Unlike the fiscal method there is no ContainsKey check here,
                    // and the lookup strings in this method are all distinct.
                    kkeKeysString.Add(kkeKeysEnum[ekKeys].Path, ekKeys);
                }
            }

            /// <summary>
            /// InitXbrlKeyStGewBes
            /// </summary>
            protected virtual void InitXbrlKeyStGewBes()
            {
                // Follows the same pattern as the capital account method: one reused out variable,
                // one TryGetXbrl per fixed path, an entry only on success, then a reverse map.
                XBRLName xbrl = null;
                // This is the group root. Its children sit under two sub-prefixes:
                // forProfitOrganization for the taxable income items, and
                // forProfitOrganisationsAndUtilities for the balance sheet and income statement
                // items. Each string is matched exactly as written.
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlungFuerBesondereFaelle, xbrl);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlungFuerWirtschaftlicheGeschaeftsbetriebe, xbrl);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization.taxableIncome", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicherGewinn, xbrl);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization.determinationOfTaxableIncome", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlung, xbrl);
                }
                // balance is mapped to the Bilanz key, while the table and item keys below extend
                // balanceSheet rather than balance. BilanzTabelle and BilanzPosition are therefore
                // not path descendants of the Bilanz entry.
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balance", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.Bilanz, xbrl);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.table", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.BilanzTabelle, xbrl);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.table.item", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.BilanzPosition, xbrl);
                }
                // dim_BgAKey stands outside the DeterminationOfTaxableIncomeSpec prefix. It is
                // looked up as given and stored under the Name key.
                if (TryGetXbrl("dim_BgAKey", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.Name, xbrl);
                }
                // Each piTitle path is the matching section path with piTitle. in front, and is
                // stored under the dimension key. The valueOfItem path under the section itself is
                // stored under the position key.
                if (TryGetXbrl("piTitle.DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerGuvDimension, xbrl);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.valueOfItem", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerGuVPosition, xbrl);
                }
                if (TryGetXbrl("piTitle.DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerBilanzDimension, xbrl);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.valueOfItem", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerBilanzPosition, xbrl);
                }
                // The income statement node, its table and its item are looked up after their
                // piTitle and valueOfItem entries. Each lookup is independent, so this order has
                // no effect on which keys end up present.
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuV, xbrl);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.table", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuVTabelle, xbrl);
                }
                if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.table.item", out xbrl))
                {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuVPosition, xbrl);
                }

                //Mapping
                foreach (XbrlKeyStGewBes ekKeys in stGewBesKeysEnum.Keys)
                {
                    // Reverse mapping works as in the capital account method, from each found
                    // entry's Path to its XbrlKeyStGewBes key, again with no duplicate check. The
                    // lookup strings in this method are all distinct.
                    stGewBesKeysString.Add(stGewBesKeysEnum[ekKeys].Path, ekKeys);
                }
            }

            /// <summary>
            /// InitXbrlKeyFiscal
            /// </summary>
            protected virtual void InitXbrlKeyFiscal()
            {
                // Every category gets its own empty inner dictionary before any lookup, because
                // the loops below index fiscalKeysEnum[category] directly and call Add on it. A
                // category whose lookups all fail still ends up with an empty dictionary rather
                // than no entry.
                fiscalKeysEnum.Add(XBRLCategoryTypes.GAAP, new Dictionary<XbrlKeyFiscal, XBRLName>());
                fiscalKeysEnum.Add(XBRLCategoryTypes.BRA, new Dictionary<XbrlKeyFiscal, XBRLName>());
                fiscalKeysEnum.Add(XBRLCategoryTypes.FI, new Dictionary<XbrlKeyFiscal, XBRLName>());
                fiscalKeysEnum.Add(XBRLCategoryTypes.EUER, new Dictionary<XbrlKeyFiscal, XBRLName>());

                XBRLName xbrl = null;

                // GAAP and BRA share one list of paths: the loop runs the same lookups once per
                // category through the category-aware TryGetXbrl overload. For example, bs.ass is
                // looked up twice, once for GAAP and once for BRA, and stored under SummeAktiva in
                // each category's own dictionary.
                foreach (XBRLCategoryTypes category in new XBRLCategoryTypes[] { XBRLCategoryTypes.GAAP, XBRLCategoryTypes.BRA })
                {
                    // The equity lines come in pairs: retainedEarnings and profitLoss, each with
                    // and without the PartnershipsHGBs264c suffix. They are stored under separate
                    // keys ending in Personengesell or Kapitalgesell.
                    if (TryGetXbrl("bs.eqLiab.equity.retainedEarningsPartnershipsHGBs264c", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortrag264cAbs2HGBPersonengesell, xbrl);
                    }
                    if (TryGetXbrl("bs.eqLiab.equity.retainedEarnings", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortragKapitalgesell, xbrl);
                    }
                    if (TryGetXbrl("bs.eqLiab.equity.profitLoss", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlustKapitalgesell, xbrl);
                    }
                    if (TryGetXbrl("bs.eqLiab.equity.profitLossPartnershipsHGBs264c", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlust264cAbs2HGBPersonengesell, xbrl);
                    }
                    if (TryGetXbrl("incomeUse.gainLoss", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.ErgebnisVerwendung_BilanzgewinnBilanzverlust, xbrl);
                    }
                    if (TryGetXbrl("nt.reg", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.AnhangAnlageverzeichnis, xbrl);
                    }
                    // bs.ass and bs.eqLiab give the two balance sheet totals. The FI loop fills
                    // the same SummeAktiva and SummePassiva keys from bsBanks paths, which works
                    // because each category has its own inner dictionary.
                    if (TryGetXbrl("bs.ass", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.SummeAktiva, xbrl);
                    }
                    if (TryGetXbrl("bs.eqLiab", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.SummePassiva, xbrl);
                    }
                    if (TryGetXbrl("is.netIncome", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.JahresueberschussFehlbetrag, xbrl);
                    }
                }
                // FI uses a one-element array so it follows the same loop shape as the other
                // categories. Its paths use the isBanks and bsBanks prefixes instead of is and bs.
                foreach (XBRLCategoryTypes category in new XBRLCategoryTypes[] { XBRLCategoryTypes.FI })
                {
                    if (TryGetXbrl("isBanks.gainLoss", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.Bank_GuV_BilanzgewinnBilanzverlust, xbrl);
                    }
                    if (TryGetXbrl("bsBanks.ass", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.SummeAktiva, xbrl);
                    }
                    if (TryGetXbrl("bsBanks.eqLiab", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.SummePassiva, xbrl);
                    }
                }
                // EUER also runs as a one-element loop. Its keys all start with EUER_ and are
                // filled only for this category, so the GAAP, BRA and FI dictionaries never
                // contain them.
                foreach (XBRLCategoryTypes category in new XBRLCategoryTypes[] { XBRLCategoryTypes.EUER })
                {
                    // cbaE is both a key of its own and the parent of operatingExpenses and
                    // operatingRevenue. The additions and deductions come from the separate cbaF
                    // prefix.
                    if (TryGetXbrl("cbaE", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.EUER_BetrieblicherGewinnVerlust, xbrl);
                    }
                    if (TryGetXbrl("cbaE.operatingExpenses", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.EUER_SummeAufwand, xbrl);
                    }
                    if (TryGetXbrl("cbaE.operatingRevenue", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.EUER_SummeErtrag, xbrl);
                    }
                    if (TryGetXbrl("cbaF.additions", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.EUER_SummeSteuerlZurechnung, xbrl);
                    }
                    if (TryGetXbrl("cbaF.deductions", category, out xbrl))
                    {
                        fiscalKeysEnum[category].Add(XbrlKeyFiscal.EUER_SummeSteuerlAbrechnung, xbrl);
                    }
                }

                // Builds the flat reverse map from Path to XbrlKeyFiscal across all categories.
                // The key collections are copied with ToList before iterating, so the loops walk
                // snapshots rather than the live collections.
                foreach (XBRLCategoryTypes category in fiscalKeysEnum.Keys.ToList())
                {
                    foreach (XbrlKeyFiscal key in fiscalKeysEnum[category].Keys.ToList())
                    {
                        // Reads the path from the stored XBRLName instead of reusing the lookup
                        // string, so the reverse map is keyed by Path as the XBRLName reports it.
                        string path = fiscalKeysEnum[category][key].Path;
                        // GAAP and BRA are looked up with identical strings, so the same path can
                        // appear under several categories. This check keeps the key from the first
                        // category visited and skips later repeats. Different paths can still map
                        // to one key, as bs.ass and bsBanks.ass both give SummeAktiva, because the
                        // map is keyed by path.
                        if (!fiscalKeysString.ContainsKey(path)) fiscalKeysString.Add(path, key);
                    }
                }
            }

            #endregion
        }

        #endregion    
    }
}
