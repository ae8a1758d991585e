/*
 * Builds the lookup tables that tie taxonomy element paths to enum keys for two groups of items:
 * the capital account development ("kke") and the special-case taxable income determination. Each
 * Init method asks TryGetXbrl for a fixed list of path strings. Every path that resolves stores
 * its XBRLName under an enum key in the group's ...KeysEnum collection, and paths that do not
 * resolve are skipped. When all lookups are done, the method walks that collection and fills a
 * second collection that maps each name's Path back to its enum key. Both methods write into
 * fields declared outside this file, which code elsewhere reads when it resolves an enum key or a
 * path.
 */
namespace Vallalia.Rechnungswesen.Xbrl
{
    using Vallalia.BusinessObjects;
    using Vallalia.BusinessObjects.Factories;
    using Vallalia.BusinessObjects.Infos;
    using Vallalia.Interfaces;
    using Vallalia.Rechnungswesen.Xbrl.Year;
    using Xbrl.Common;
    using Xbrl.Essentials.References;
    using Xbrl.Essentials.XbrlNames.Essentials;
    using Xbrl.Essentials.XbrlNames.Essentials.Enum;
    using Xbrl.Essentials.XbrlNames.Essentials.Enum.AverageTaxRateDetermination;
    using Xbrl.Essentials.XbrlNames.Essentials.Enum.DeterminationOfTaxableIncomeSpec;
    using Xbrl.Essentials.XbrlNames.Essentials.Enum.MinRemunerationOfMgmtDetermination;
    using Xbrl.Essentials.XbrlSchema.Interfaces;
    using Xbrl.Essentials.XbrlSchema.ParseResults;
    using Xbrl.Essentials.XbrlTaxonomy.Interfaces;

    public abstract partial class XBRLNames : System.Collections.Generic.IEnumerable<XBRLName>
    {
        #region XBRLName62

        private partial class XBRLNames62 : XBRLNames
        {
            #region Methods

            /// <summary>
            /// Fills kkeKeysEnum with every kke element this taxonomy defines, then derives
            /// kkeKeysString from it. The lookups are independent, so a missing parent path, such
            /// as the unlimitedPartners node, does not stop its children from being registered. A
            /// consumer therefore cannot conclude from a child key being present that its parent
            /// key is also present. A path that is absent leaves its enum key out of both
            /// collections, so readers of these collections must treat every kke key as optional.
            /// </summary>
            protected virtual void InitXbrlKeyKke()
            {
                // Reused as the out target of every TryGetXbrl call below. It is read only inside
                // the branch taken when the call returns true, so a value left from an earlier
                // call is never stored under the wrong key.
                XBRLName name;

                // Root node of the capital account development. Its key is added only when the
                // taxonomy defines the path, the same as every other entry.
                if (this.TryGetXbrl("kke", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.Kapitalkontenentwicklung, name); }



                #region Eigenkapital

                // Heading node of the equity account part. The keys below split into the cube
                // dimensions, the PI table by partner group, and the development axis of the sums.
                if (this.TryGetXbrl("table.kke.equityAccounts", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.Eigenkapitalkonten, name); }

                #region Tabelle (Clark)

                // Cube paths use "/" to nest dimensions, with each level appended to its parent's
                // path. For example, dim_comBal and dim_diffComToTaxBal both sit under
                // dim_taxTrans/dim_taxBal, and these two levels map to the commercial balance
                // value and the reconciliation value keys.
                if (this.TryGetXbrl("cube.equityAccounts", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalkontenTabelle, name); }
                if (this.TryGetXbrl("cube.equityAccounts/dim_taxTrans", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimSteuerlicheUeberleitung, name); }
                if (this.TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimSteuerbilanzwert, name); }
                if (this.TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_comBal", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimHandelsbilanzwert, name); }
                if (this.TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_diffComToTaxBal", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimUeberleitungswert, name); }
                // dim_partnerKey and dim_kindsOfEquityAccounts hang directly off the cube root,
                // not under dim_taxTrans, so they are siblings of the tax transfer dimension.
                if (this.TryGetXbrl("cube.equityAccounts/dim_partnerKey", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimGesellschafterschluessel, name); }
                if (this.TryGetXbrl("cube.equityAccounts/dim_kindsOfEquityAccounts", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimKontenarten, name); }

                #endregion

                #region Tabelle (PI)

                // Parent node of the PI table. It is registered apart from its two partner-group
                // children, so this key can be present while either group is missing, or the other
                // way round.
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalAlleKontenarten, name); }

                #region Vollhafter

                // Unlimited partner accounts. The final path segment, such as FK, VK or VVK,
                // selects the account kind. The same segments appear again under limitedPartners,
                // but they map to separate Teilhafter enum values there, so the two partner groups
                // never share a key.
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAlleEigenkapitalkonten, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.FK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterFestkapital, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVariablesKapital, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VVK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerlustvortragskonto, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.DaEK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGesellschafterdarlehen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVgV", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckterVerlustanteil, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVgE", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckteEntnahmen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VkE", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrechnungskontoEinzahlungsverpflichtungen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.taxAdjustmentItem", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterSteuerlicherAusgleichsposten, name); }
                // The three keys starting here cover net income, retained profit and balance sheet
                // profit or loss. They are distinct enum values, each tied to its own path segment
                // (netIncomeLoss, retainedProfitLoss, profitLoss).
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.netIncomeLoss", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.retainedProfitLoss", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.profitLoss", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.profitParticipationCapital", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGenussrechtskapitalEigenkapitalCharakter, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordimatedCapital", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterNachrangigesKapitalEigenkapitalCharakter, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.revenueReserves", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGewinnruecklagenErgebnisruecklagen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.uncalledContributionsGenPartner", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterNichtEingeforderteAusstehendeEinlage, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.participationReserves", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAnteileRuecklagen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.foreignCurrTranslationDiff", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterWaehrungsumrechnungsdifferenzen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordinatedCapitalDeficitItem", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterNachrangigesKapitalAktivseite, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.endowmentCapital", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterDotationskapital, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVAaG", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerrechneteNichtVermoegenseinlagenGedeckteAbfindungenAnAusgeschiedene, name); }

                #endregion

                #region Teilhafter

                // Limited partner accounts follow the unlimited partner list but add KK,
                // contributionSilentPartners and contributionSilentPartnersDeficitItem. Several of
                // the shared segments map here to enum values with a Kommanditist suffix rather
                // than to the plain names used above.
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAlleEigenkapitalkonten, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.FK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterFestkapital, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.KK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterKommanditkapital, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVariablesKapital, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VVK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerlustvortragskonto, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.DaEK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGesellschafterdarlehenKommanditist, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVgV", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckterVerlustanteilKommanditist, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVgE", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckteEntnahmenKommanditist, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VkE", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrechnungskontoEinzahlungsverpflichtungen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.taxAdjustmentItem", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterSteuerlicherAusgleichspostenKommanditist, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.netIncomeLoss", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.retainedProfitLoss", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.profitLoss", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.profitParticipationCapital", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGenussrechtskapitalEigenkapitalCharakter, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.subordimatedCapital", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterNachrangigesKapitalEigenkapitalCharakter, name); }
                // contributionSilentPartners and its DeficitItem counterpart further down appear
                // only in this limited partner list. The unlimited partner group has no key for
                // them.
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.contributionSilentPartners", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEKCharakter, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.revenueReserves", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterGewinnruecklagenErgebnisruecklagen, name); }
                // This path segment matches the one probed for unlimited partners, but here it
                // maps to the Kommanditisten variant of the enum. The enum value, not the segment,
                // tells the two groups apart.
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.uncalledContributionsGenPartner", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterNichtEingeforderteAusstehendeEinlagenKommanditisten, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.participationReserves", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAnteileRuecklagen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.foreignCurrTranslationDiff", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterWaehrungsumrechnungsdifferenzen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.subordinatedCapitalDeficitItem", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterNachrangigesKapitalAktivseite, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.contributionSilentPartnersDeficitItem", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEigenkapitalCharakterAktivseite, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.endowmentCapital", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterDotationskapital, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVAaG", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerrechneteNichtVermoegenseinlagenGedeckteAbfindungenAnAusgeschiedene, name); }

                #endregion

                #endregion

                #region Kapitalkonto (Achsenknoten)

                // The development axis node uses the piTitle prefix and not table.kke. Every other
                // entry in this region hangs below table.kke.sumEquityAccounts.sumYearEnd.
                if (this.TryGetXbrl("piTitle.equityAccounts", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungWertentwicklungDimension, name); }
                // sumYearEnd is the closing balance node, and each movement below is one segment
                // deeper. For example, ".sumYearEnd.deposits.privateTax" is a "davon" part of
                // ".sumYearEnd.deposits", which is itself a part of ".sumYearEnd".
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEndbestandEigenkapitalkonto, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.begin", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungAnfangsbestandKapitalkonto, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagen, name); }
                // Four "davon" breakdowns of deposits follow: real estate income, private taxes,
                // contributions in kind at book value, and other contributions in kind. Each one
                // is looked up on its own, so a breakdown key may exist even when the deposits key
                // itself is missing.
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.incRealEst", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonGrundstuecksertrag, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.privateTax", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonPrivatsteuern, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.tanBookvalue", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonSacheinlagenZumBuchwert, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits.tanOther", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagenDavonUebrigeSacheinlagen, name); }
                // Withdrawals have five "davon" breakdowns. privateTax and tanBookvalue reuse
                // segment names from the deposits branch but map to withdrawal-specific enum
                // values, because the parent segment differs.
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmen, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.privateTax", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonPrivatsteuern, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.specialExtordExpenses", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonSonderausgabenUndAGB, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.costRealEst", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonGrundstuecksaufwand, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.nonCash", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonUnentgeltlicheWertabgaben, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.tanBookvalue", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonSachentnahmenZumBuchwert, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals.tanOther", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmenDavonUebrigeSachentnahmen, name); }
                // The remaining movements (the section 6b transfer, the income share, transfers to
                // other capital accounts and other adjustments) sit directly under sumYearEnd and
                // have no breakdowns.
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capAdjust6bRes", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungKapitalaenderungDurchUebertragungPara6bEStGRuecklage, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.incomeShare", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungErgebnisanteil, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capitalMovements", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungUmbuchungenAufAndereKapitalkonten, name); }
                if (this.TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capitalAdjustmentOther", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungAndereKapitalkontenanpassungen, name); }

                #endregion

                #endregion

                #region Fremdkapital

                // Heading node of the debt capital part. Its layout mirrors the equity part (cube,
                // PI table by partner group, development axis), but it has fewer account kinds and
                // movements.
                if (this.TryGetXbrl("table.kke.debtCreditAccounts", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.Fremdkapitalkonten, name); }

                #region Tabelle (Clark)

                // The debt cube uses the same nested dimension chain as the equity cube, rooted at
                // cube.debtCapitalAccounts instead. Its kinds dimension is
                // dim_kindsOfDebtCapitalAccounts, not the equity kinds dimension.
                if (this.TryGetXbrl("cube.debtCapitalAccounts", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalkontenTabelle, name); }
                if (this.TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimSteuerlicheUeberleitung, name); }
                if (this.TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimSteuerbilanzwert, name); }
                if (this.TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal/dim_comBal", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimHandelsbilanzwert, name); }
                if (this.TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal/dim_diffComToTaxBal", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimUeberleitungswert, name); }
                if (this.TryGetXbrl("cube.debtCapitalAccounts/dim_partnerKey", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimGesellschafterschluessel, name); }
                if (this.TryGetXbrl("cube.debtCapitalAccounts/dim_kindsOfDebtCapitalAccounts", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimKontenarten, name); }

                #endregion

                #region Tabelle (PI)

                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalAlleKontenarten, name); }

                #region Vollhafter

                // Each partner group has four debt account kinds: DaFK, FO, aEE and S. The same
                // segments under limitedPartners map to Teilhafter enum values.
                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAlleFremdkapitalkonten, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.DaFK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterDarlehenFremdkapitalcharakter, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.FO", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterForderungen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.aEE", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAusstehendeEinlagenEingefordert, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.S", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAndere, name); }

                #endregion

                #region Teilhafter

                // Limited partner debt accounts use exactly the four segments probed for unlimited
                // partners, with no extra kinds.
                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAlleFremdkapitalkonten, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.DaFK", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterDarlehenFremdkapitalcharakter, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.FO", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterForderungen, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.aEE", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAusstehendeEinlagenEingefordert, name); }
                if (this.TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.S", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAndere, name); }

                #endregion

                #endregion

                #region Kapitalkonto (Achsenknoten)

                // The debt development axis has only an opening balance, increases and decreases
                // under sumYearEnd. There is no breakdown like the deposit and withdrawal "davon"
                // nodes of the equity branch.
                if (this.TryGetXbrl("piTitle.debtCapitalAccounts", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungWertentwicklungDimension, name); }
                if (this.TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungEndbestandKapitalkonten, name); }
                if (this.TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.begin", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungAnfangsbestandKapitalkonto, name); }
                if (this.TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.increase", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungErhoehungen, name); }
                if (this.TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.decrease", out name)) { this.kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungVerminderungen, name); }

                #endregion

                #endregion



                // The reverse table is built only after every lookup, so it holds one entry for
                // each key in kkeKeysEnum at this point. That includes any entries already there
                // before this method ran, because nothing here clears either collection first.
                // Moving this loop above the lookups would leave kkeKeysString without the kke
                // entries.
                foreach (XbrlKeyKke key in this.kkeKeysEnum.Keys)
                {
                    // Keyed by the stored XBRLName's own Path, not by the string passed to
                    // TryGetXbrl. Two enum keys whose names share a Path would give the same key
                    // to Add twice. For example, if only "kke" resolves, this adds exactly one
                    // entry, mapping that name's Path to Kapitalkontenentwicklung.
                    this.kkeKeysString.Add(this.kkeKeysEnum[key].Path, key);
                }
            }
            /// <summary>
            /// Same pattern as InitXbrlKeyKke, applied to the special-case taxable income elements.
            /// It fills stGewBesKeysEnum from the path lookups and then derives stGewBesKeysString
            /// from it.
            /// </summary>
            protected virtual void InitXbrlKeyStGewBes()
            {
                // Shared out target for the lookups below. It is stored only when TryGetXbrl
                // returns true.
                XBRLName name;

                #region Kapitel 5: Besondere Bestimmungen für Körperschaften, Personenvereinigungen und Vermögensmassen

                // Root node of the special determination of taxable income. Every other path in
                // this method starts with this root, except dim_BgAKey and the two piTitle paths.
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlungFuerBesondereFaelle, name); }

                #region Wirtschaftliche Geschäftsbetriebe
                // Chapter 5 items live under the forProfitOrganization segment. The chapter 8
                // items below use forProfitOrganisationsAndUtilities, so the two chapters never
                // share a path prefix.
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlungFuerWirtschaftlicheGeschaeftsbetriebe, name); }
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization.taxableIncome", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicherGewinn, name); }
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization.determinationOfTaxableIncome", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlung, name); }
                #endregion

                #endregion

                #region Kapitel 8: Bilanzierung und Gewinnermittlung bei besonderen Bilanzierungsanlässe

                #region Bilanz

                // The Bilanz key is looked up under the segment "balance". Its table, its item and
                // its value node use "balanceSheet", so the presence of the Bilanz key says
                // nothing about the other three.
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balance", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.Bilanz, name); }
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.table", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.BilanzTabelle, name); }
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.table.item", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.BilanzPosition, name); }

                // dim_BgAKey is a top-level path outside the DeterminationOfTaxableIncomeSpec
                // tree, and it is stored under the key Name.
                if (this.TryGetXbrl("dim_BgAKey", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.Name, name); }
                // The income statement value dimension and value node are registered inside the
                // Bilanz region. Their paths point into IncomeStatement, so they belong to the GuV
                // keys in every respect except where they sit in the code.
                if (this.TryGetXbrl("piTitle.DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerGuvDimension, name); }
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.valueOfItem", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerGuVPosition, name); }

                // The balance sheet value dimension uses the piTitle prefix, while its value node
                // sits under the balanceSheet branch itself, the same pairing as the income
                // statement entries above.
                if (this.TryGetXbrl("piTitle.DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerBilanzDimension, name); }
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.valueOfItem", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerBilanzPosition, name); }
                #endregion

                #region GuV

                // The income statement root and its table and item follow the same three-level
                // shape (node, table, table.item) as the balanceSheet entries.
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuV, name); }
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.table", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuVTabelle, name); }
                if (this.TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.table.item", out name)) { this.stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuVPosition, name); }
                #endregion

                #endregion

                // Built after all lookups, for the same reason as the kke reverse table:
                // stGewBesKeysString can only contain keys that stGewBesKeysEnum already holds.
                // Entries left in stGewBesKeysEnum before this method ran are carried over too.
                foreach (XbrlKeyStGewBes key in this.stGewBesKeysEnum.Keys)
                {
                    // Maps the stored name's Path back to its enum key, so a caller that holds
                    // only a path can recover which StGewBes item it belongs to.
                    this.stGewBesKeysString.Add(this.stGewBesKeysEnum[key].Path, key);
                }
            }
            #endregion
        }
        #endregion
    }
}
