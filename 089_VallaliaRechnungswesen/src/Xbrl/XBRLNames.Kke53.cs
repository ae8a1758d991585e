/*
 * Populates two pairs of lookup tables that link enum keys to XBRLName entries for the capital
 * account development (kke) area and for special-case tax profit determination. Each init method
 * calls TryGetXbrl once per fixed name or path string and adds the enum-to-name pair to
 * kkeKeysEnum or stGewBesKeysEnum only when the lookup succeeds. A name that cannot be found is
 * skipped without error. Each method then builds a reverse table (kkeKeysString,
 * stGewBesKeysString) from XBRLName.Path back to the enum key. Because of this, the reverse table
 * only holds names that were actually found, and it can only be filled after the forward table is
 * complete.
 */
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Xbrl
{
  /// <summary>
  /// XBRL-Namespace sowie XML-Namespace für ein bestimmtes Taxonomi welches ein bestimmtes Schema nutzt.
  /// </summary>
  public abstract partial class XBRLNames : System.Collections.Generic.IEnumerable<XBRLName>
  {
    /// <summary>
    /// XBRL Versionsnummern für eine Hierarchische Sortierung
    /// </summary>
    private partial class XBRLNames53 : XBRLNames
    {
      /// <summary>
      /// Erstellt alle XBRLKeys einer XBRLKey-Variante
      /// </summary>
      /// <remarks>http://www.xbrl.de/taxonomies/de-gaap-2009-07-03-pre/egbilkores_alle-2009-07-14_pre.xml</remarks>
      protected virtual void InitXbrlKeyKke()
      {
        // A single out variable is reused for every lookup below. Its value is read only inside
        // the success branch of the call that set it. So a name returned by an earlier lookup is
        // never stored under a later enum key, even when the later lookup fails.
        XBRLName xbrlName;
        // Every block follows this pattern. When TryGetXbrl returns true, the pair is added. When
        // it returns false, nothing happens and the enum key is simply missing from kkeKeysEnum.
        // Callers should therefore test whether a key is present rather than assume that every
        // XbrlKeyKke value has an entry.
        if (TryGetXbrl("kke", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.Kapitalkontenentwicklung, xbrlName);
        }
        #region Eigenkapital

        // The equity section starts with its table entry, then moves on to the cube name and the
        // dimension paths nested beneath it.
        if (TryGetXbrl("table.kke.equityAccounts", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.Eigenkapitalkonten, xbrlName);
        }
        // Dimension paths use slashes, and each level extends the one before it. For example,
        // "cube.equityAccounts/dim_taxTrans/dim_taxBal" is "cube.equityAccounts/dim_taxTrans" plus
        // one more segment. Each level is looked up on its own, so a child entry can be added even
        // if its parent was not found.
        if (TryGetXbrl("cube.equityAccounts", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalkontenTabelle, xbrlName);
        }
        if (TryGetXbrl("cube.equityAccounts/dim_taxTrans", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimSteuerlicheUeberleitung, xbrlName);
        }
        if (TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimSteuerbilanzwert, xbrlName);
        }
        // This lookup and the next one share the same parent path ".../dim_taxTrans/dim_taxBal",
        // which makes dim_comBal and dim_diffComToTaxBal siblings rather than one nested inside
        // the other.
        if (TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_comBal", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimHandelsbilanzwert, xbrlName);
        }
        if (TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_diffComToTaxBal", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimUeberleitungswert, xbrlName);
        }
        // dim_partnerKey and dim_kindsOfEquityAccounts sit directly under the cube name, on the
        // same level as dim_taxTrans and not inside it.
        if (TryGetXbrl("cube.equityAccounts/dim_partnerKey", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimGesellschafterschluessel, xbrlName);
        }
        if (TryGetXbrl("cube.equityAccounts/dim_kindsOfEquityAccounts", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimKontenarten, xbrlName);
        }
        // This is the group entry for every kind of equity account. The partner-specific names
        // that follow extend this string with dot-separated segments.
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalAlleKontenarten, xbrlName);
        }
        #region PersonS1
        // These entries cover the unlimitedPartners branch. Most of its suffixes appear again
        // under limitedPartners further down, and each suffix is mapped to a matching enum member
        // whose name differs only in the partner part.
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAlleEigenkapitalkonten, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.FK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterFestkapital, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVariablesKapital, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VVK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerlustvortragskonto, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.DaEK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGesellschafterdarlehen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVgV", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckterVerlustanteil, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVgE", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckteEntnahmen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.taxAdjustmentItem", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterSteuerlicherAusgleichsposten, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.netIncomeLoss", out xbrlName))
        {
          // netIncomeLoss, retainedProfitLoss and profitLoss are three separate lookups mapped to
          // three separate enum members, so setting up one of them says nothing about the other
          // two.
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.retainedProfitLoss", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.profitLoss", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.profitParticipationCapital", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGenussrechtskapitalEigenkapitalCharakter, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordimatedCapital", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterNachrangigesKapitalEigenkapitalCharakter, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.revenueReserves", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGewinnruecklagenErgebnisruecklagen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.uncalledContributionsGenPartner", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterNichtEingeforderteAusstehendeEinlage, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.participationReserves", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAnteileRuecklagen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.foreignCurrTranslationDiff", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterWaehrungsumrechnungsdifferenzen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordinatedCapitalDeficitItem", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterNachrangigesKapitalAktivseite, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.unpaidUncalledContributions", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAusstehendeEinlagenNichtEingefordert, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.endowmentCapital", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterDotationskapital, xbrlName);
        }
        #endregion
        #region PersonS2
        // The limitedPartners branch repeats the suffixes of the unlimitedPartners branch. It also
        // has KK, contributionSilentPartners and contributionSilentPartnersDeficitItem, which have
        // no counterpart in the unlimitedPartners branch.
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAlleEigenkapitalkonten, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.FK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterFestkapital, xbrlName);
        }
        // KK is looked up only under limitedPartners. The enum member it fills has no Vollhafter
        // equivalent in this method.
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.KK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterKommanditkapital, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVariablesKapital, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VVK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerlustvortragskonto, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.DaEK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGesellschafterdarlehenKommanditist, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVgV", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckterVerlustanteilKommanditist, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVgE", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckteEntnahmenKommanditist, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.taxAdjustmentItem", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterSteuerlicherAusgleichspostenKommanditist, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.netIncomeLoss", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.retainedProfitLoss", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.profitLoss", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.profitParticipationCapital", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGenussrechtskapitalEigenkapitalCharakter, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.subordimatedCapital", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterNachrangigesKapitalEigenkapitalCharakter, xbrlName);
        }
        // This entry and the deficit-item entry further below exist only in the limitedPartners
        // branch.
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.contributionSilentPartners", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEKCharakter, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.revenueReserves", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGewinnruecklagenErgebnisruecklagen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.uncalledContributionsGenPartner", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterNichtEingeforderteAusstehendeEinlagenKommanditisten, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.participationReserves", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAnteileRuecklagen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.foreignCurrTranslationDiff", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterWaehrungsumrechnungsdifferenzen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.subordinatedCapitalDeficitItem", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterNachrangigesKapitalAktivseite, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.contributionSilentPartnersDeficitItem", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEigenkapitalCharakterAktivseite, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.unpaidUncalledContributions", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAusstehendeEinlagenNichtEingefordert, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.endowmentCapital", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterDotationskapital, xbrlName);
        }
        #endregion

        // The piTitle name uses its own root instead of the "table.kke" prefix. It is mapped to a
        // separate dimension key for the equity development values.
        if (TryGetXbrl("piTitle.equityAccounts", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungWertentwicklungDimension, xbrlName);
        }
        // The year-end sum is the parent of every development entry that follows. Child strings
        // add segments to it. For example,
        // "table.kke.sumEquityAccounts.sumYearEnd.deposits.incRealEst" lies two levels below
        // sumYearEnd, under deposits.
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEndbestandEigenkapitalkonto, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.begin", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungAnfangsbestandKapitalkonto, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagen, xbrlName);
        }
        // These four lookups are children of deposits. Each one is added on its own, whether or
        // not the deposits entry itself was found.
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.incRealEst", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonGrundstuecksertrag, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.privateTax", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonPrivatsteuern, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.tanBookvalue", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonSacheinlagenZumBuchwert, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.tanOther", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonUebrigeSacheinlagen, xbrlName);
        }
        // The withdrawals entries mirror the deposits block but have more sub-items: privateTax,
        // specialExtordExpenses, costRealEst, nonCash, tanBookvalue and tanOther.
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmen, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.privateTax", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonPrivatsteuern, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.specialExtordExpenses", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonSonderausgabenUndAGB, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.costRealEst", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonGrundstuecksaufwand, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.nonCash", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonUnentgeltlicheWertabgaben, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.tanBookvalue", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonSachentnahmenZumBuchwert, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.tanOther", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonUebrigeSachentnahmen, xbrlName);
        }
        // From here until the end of the equity section, the entries sit directly under sumYearEnd
        // and not under deposits or withdrawals.
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capAdjust6bRes", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungKapitalaenderungDurchUebertragungPara6bEStGRuecklage, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.incomeShare", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungErgebnisanteil, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capitalMovements", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungUmbuchungenAufAndereKapitalkonten, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capitalAdjustmentOther", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungAndereKapitalkontenanpassungen, xbrlName);
        }
        #endregion

        #region Fremdkapital
        // The debt capital section follows the same order as the equity section: the table entry,
        // then the cube and its dimension paths, then the per-partner accounts, then the
        // development sums.
        if (TryGetXbrl("table.kke.debtCreditAccounts", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.Fremdkapitalkonten, xbrlName);
        }
        if (TryGetXbrl("cube.debtCapitalAccounts", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalkontenTabelle, xbrlName);
        }
        // These dimension paths have the same slash-separated shape as the equity cube, only under
        // "cube.debtCapitalAccounts". They fill the matching Fremdkapital dimension keys.
        if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimSteuerlicheUeberleitung, xbrlName);
        }
        if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimSteuerbilanzwert, xbrlName);
        }
        if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal/dim_comBal", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimHandelsbilanzwert, xbrlName);
        }
        if (TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal/dim_diffComToTaxBal", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimUeberleitungswert, xbrlName);
        }
        if (TryGetXbrl("cube.debtCapitalAccounts/dim_partnerKey", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimGesellschafterschluessel, xbrlName);
        }
        // The kinds-of-accounts dimension here carries its own name,
        // dim_kindsOfDebtCapitalAccounts, and is not shared with the equity cube.
        if (TryGetXbrl("cube.debtCapitalAccounts/dim_kindsOfDebtCapitalAccounts", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimKontenarten, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalAlleKontenarten, xbrlName);
        }
        #region PersonS1
        // The unlimitedPartners debt branch has six lookups, the group entry plus DaFK, FO, VkE,
        // aEE and S. The limitedPartners branch below uses exactly the same set of suffixes.
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAlleFremdkapitalkonten, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.DaFK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterDarlehenFremdkapitalcharakter, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.FO", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterForderungen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.VkE", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterVerrechnungskontoEinzahlungsverpflichtungen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.aEE", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAusstehendeEinlagenEingefordert, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.S", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAndere, xbrlName);
        }
        #endregion
        #region PersonS2
        // This branch mirrors the unlimitedPartners debt block one to one, with the same suffix
        // strings mapped to the Teilhafter members.
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAlleFremdkapitalkonten, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.DaFK", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterDarlehenFremdkapitalcharakter, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.FO", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterForderungen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.VkE", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterVerrechnungskontoEinzahlungsverpflichtungen, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.aEE", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAusstehendeEinlagenEingefordert, xbrlName);
        }
        if (TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.S", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAndere, xbrlName);
        }
        #endregion
        // Debt development has fewer sum entries than equity development. Under sumYearEnd there
        // are only begin, increase and decrease, with no deposit or withdrawal breakdown.
        if (TryGetXbrl("piTitle.debtCapitalAccounts", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungWertentwicklungDimension, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungEndbestandKapitalkonten, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.begin", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungAnfangsbestandKapitalkonto, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.increase", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungErhoehungen, xbrlName);
        }
        if (TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.decrease", out xbrlName))
        {
          kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungVerminderungen, xbrlName);
        }

        #endregion

        // The reverse table is built only after all forward entries are in place. Moving this loop
        // higher would leave out every name added after it.
        foreach (var key in kkeKeysEnum.Keys)
        {
          // The reverse key is the Path of the XBRLName that was found, not the string passed to
          // TryGetXbrl. For example, if the "kke" lookup returned a name whose Path is P, then
          // kkeKeysString[P] yields XbrlKeyKke.Kapitalkontenentwicklung. Two found names with the
          // same Path would both try to use the same reverse key.
          kkeKeysString.Add(kkeKeysEnum[key].Path, key);
        }
      }

      /// <summary>
      /// Erstellt alle XBRLKeys einer XBRLKey-Variante
      /// </summary>
      /// <remarks>http://www.xbrl.de/taxonomies/de-gaap-2009-07-03-pre/egbilkores_alle-2009-07-14_pre.xml</remarks>
      protected virtual void InitXbrlKeyStGewBes()
      {
        // This method uses the same find-then-add pattern as the kke method, filling
        // stGewBesKeysEnum and then stGewBesKeysString.
        XBRLName xbrlName;

        // This root entry is added on its own. The more specific entries below do not require it
        // to be present.
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlungFuerBesondereFaelle, xbrlName);
        }
        // These entries extend the root with ".forProfitOrganization" and cover the taxable income
        // value and the income determination.
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlungFuerWirtschaftlicheGeschaeftsbetriebe, xbrlName);
        }
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization.taxableIncome", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicherGewinn, xbrlName);
        }
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization.determinationOfTaxableIncome", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlung, xbrlName);
        }
        // The entries from here on use the prefix
        // "DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities". They are looked
        // up exactly as written, without depending on the forProfitOrganization entries above.
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balance", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.Bilanz, xbrlName);
        }
        // The balance sheet table and its item entry extend ".balanceSheet.table" step by step, so
        // the item path is the table path plus ".item".
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.table", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.BilanzTabelle, xbrlName);
        }
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.table.item", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.BilanzPosition, xbrlName);
        }
        // dim_BgAKey is looked up as a top-level name, without the
        // DeterminationOfTaxableIncomeSpec prefix, and is stored under the Name key.
        if (TryGetXbrl("dim_BgAKey", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.Name, xbrlName);
        }
        // Each piTitle entry is paired with a valueOfItem entry: first for the income statement,
        // then for the balance sheet. The piTitle string is the section path with "piTitle." added
        // in front.
        if (TryGetXbrl("piTitle.DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerGuvDimension, xbrlName);
        }
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.valueOfItem", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerGuVPosition, xbrlName);
        }
        if (TryGetXbrl("piTitle.DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerBilanzDimension, xbrlName);
        }
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.valueOfItem", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerBilanzPosition, xbrlName);
        }
        // The income statement section entry and its table and item entries are looked up in the
        // same parent-table-item order as the balance sheet entries above.
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuV, xbrlName);
        }
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.table", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuVTabelle, xbrlName);
        }
        if (TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.table.item", out xbrlName))
        {
          stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuVPosition, xbrlName);
        }

        // As in the kke method, the reverse table has to be filled after every forward entry has
        // been added. Otherwise names added later would have no Path mapping.
        foreach (var key in stGewBesKeysEnum.Keys)
        {
          // Each found name's Path maps back to its enum key. For example, if the lookup
          // "DeterminationOfTaxableIncomeSpec" returned a name with Path Q, then
          // stGewBesKeysString[Q] yields SteuerlicheGewinnermittlungFuerBesondereFaelle.
          stGewBesKeysString.Add(stGewBesKeysEnum[key].Path, key);
        }
      }


    }
  }
}
