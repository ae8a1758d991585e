/*
 * Fills two lookup tables for XBRL taxonomy entries: one for the capital account development (kke)
 * and one for the special-case taxable income section (StGewBes). Each virtual Init method asks
 * TryGetXbrl for a fixed list of taxonomy path strings and adds only the names it finds to an
 * enum-keyed collection, so a path the loaded taxonomy lacks just leaves that enum value absent.
 * After all lookups, each method walks the enum-keyed collection and builds a reverse map from the
 * found name's Path back to the enum key. The reverse pass reads whatever the forward collection
 * holds at that moment, so it must stay the last step of each method.
 */
using System;
using System.Dynamic;

#pragma warning disable CA2225 // Provide an explicit conversion named op_Explicit as an alternative to overloaded operator 'operator'
#pragma warning disable CS0659 // 'X' overrides Object.Equals(object o) but does not override Object.GetHashCode()
#pragma warning disable CS0661 // 'X' defines operator == or operator != but does not override Object.GetHashCode()
#pragma warning disable CA2225 // Provide an explicit conversion named op_Explicit as an alternative to overloaded operator 'operator'
#pragma warning disable CA1062 // In externally visible method, validate parameter 'argument' is non-null before using it
#pragma warning disable CS0649 // Field is never assigned to, and will always have its default value
namespace Vallalia.Rechnungswesen.Xbrl {
    public abstract partial class XBRLNames {
        private partial class XBRLNames64 : XBRLNames {

            /// <summary>
            /// Maps each XbrlKeyKke value to its XBRLName and then builds kkeKeysString as the
            /// inverse, keyed by Path. There are up to 88 lookups, and any that fail are skipped
            /// without error. Code that reads kkeKeysEnum therefore cannot assume every XbrlKeyKke
            /// value is present. For example, if the taxonomy has no
            /// "table.kke.allKindsOfEquityAccounts.limitedPartners.KK",
            /// EigenkapitalTeilhafterKommanditkapital is in neither collection. The method is
            /// virtual, so an override can swap in other paths. The method never clears either
            /// collection, so running it a second time would Add the same keys again.
            /// </summary>
            protected virtual void InitXbrlKeyKke()
                {

                
                // The bare "kke" path is the root of the whole section. In C#, out variables
                // declared in an if condition stay in scope for the rest of the method, which is
                // why every lookup below needs its own name (value, value2, and so on).
                if( TryGetXbrl("kke" , out XBRLName value ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.Kapitalkontenentwicklung , value);
                    }

                // Names the equity account table. The "cube." paths further down name its
                // dimensional cube.
                if( TryGetXbrl("table.kke.equityAccounts" , out XBRLName value2 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.Eigenkapitalkonten , value2);
                    }

                // Cube paths use "/" to chain dimensions, each segment nesting under the one
                // before it. The equity cube and the debt capital cube further down follow the
                // same shape.
                if( TryGetXbrl("cube.equityAccounts" , out XBRLName value3 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalkontenTabelle , value3);
                    }

                // This is the first dimension level, dim_taxTrans, under the equity cube.
                if( TryGetXbrl("cube.equityAccounts/dim_taxTrans" , out XBRLName value4 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimSteuerlicheUeberleitung , value4);
                    }

                // dim_taxBal nests under dim_taxTrans. The next two paths both continue from
                // dim_taxBal, so they are siblings and neither is a child of the other.
                if( TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal" , out XBRLName value5 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimSteuerbilanzwert , value5);
                    }

                // dim_comBal is one of the two children of dim_taxBal.
                if( TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_comBal" , out XBRLName value6 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimHandelsbilanzwert , value6);
                    }

                // dim_diffComToTaxBal is the second child of dim_taxBal, next to dim_comBal.
                if( TryGetXbrl("cube.equityAccounts/dim_taxTrans/dim_taxBal/dim_diffComToTaxBal" , out XBRLName value7 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimUeberleitungswert , value7);
                    }

                // dim_partnerKey hangs directly off the cube, not off the dim_taxTrans chain.
                if( TryGetXbrl("cube.equityAccounts/dim_partnerKey" , out XBRLName value8 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimGesellschafterschluessel , value8);
                    }

                // dim_kindsOfEquityAccounts is also a direct child of the cube. The debt cube uses
                // dim_kindsOfDebtCapitalAccounts in the same place.
                if( TryGetXbrl("cube.equityAccounts/dim_kindsOfEquityAccounts" , out XBRLName value9 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalDimKontenarten , value9);
                    }

                // This is the parent of the two partner branches below, unlimitedPartners and
                // limitedPartners. Each leaf path is that branch prefix plus a short suffix.
                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts" , out XBRLName value10 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalAlleKontenarten , value10);
                    }

                // This branch has 20 leaf suffixes. The limitedPartners branch further down
                // repeats all of them and adds KK, contributionSilentPartners and
                // contributionSilentPartnersDeficitItem, so the same suffix maps to a different
                // enum value depending on its branch.
                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners" , out XBRLName value11 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAlleEigenkapitalkonten , value11);
                    }

                // FK, VK and VVK in this branch map to the Vollhafter Festkapital, variables
                // Kapital and Verlustvortragskonto keys.
                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.FK" , out XBRLName value12 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterFestkapital , value12);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VK" , out XBRLName value13 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVariablesKapital , value13);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VVK" , out XBRLName value14 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterVerlustvortragskonto , value14);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.DaEK" , out XBRLName value15 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterGesellschafterdarlehen , value15);
                    }

                // The suffix strings are used exactly as written. Changing one changes which
                // taxonomy entry is matched, while the enum key stays the same.
                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVgV" , out XBRLName value16 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckterVerlustanteil , value16 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVgE" , out XBRLName value17 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckteEntnahmen , value17 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.VkE" , out XBRLName value18 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterVerrechnungskontoEinzahlungsverpflichtungen , value18 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.taxAdjustmentItem" , out XBRLName value19 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterSteuerlicherAusgleichsposten , value19 );
                    }

                // The next three suffixes (netIncomeLoss, retainedProfitLoss, profitLoss) map to
                // the keys whose names carry the Para264cAbs2HGBbeiPG suffix.
                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.netIncomeLoss" , out XBRLName value20 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke
                            .EigenkapitalVollhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG ,
                        value20);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.retainedProfitLoss" , out XBRLName value21 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG , value21 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.profitLoss" , out XBRLName value22 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG , value22 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.profitParticipationCapital" , out XBRLName value23 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterGenussrechtskapitalEigenkapitalCharakter , value23 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordimatedCapital" , out XBRLName value24 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterNachrangigesKapitalEigenkapitalCharakter , value24 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.revenueReserves" , out XBRLName value25 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterGewinnruecklagenErgebnisruecklagen , value25 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.uncalledContributionsGenPartner" , out XBRLName value26 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterNichtEingeforderteAusstehendeEinlage , value26 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.participationReserves" , out XBRLName value27 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterAnteileRuecklagen , value27);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.foreignCurrTranslationDiff" , out XBRLName value28 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterWaehrungsumrechnungsdifferenzen , value28 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordinatedCapitalDeficitItem" , out XBRLName value29 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalVollhafterNachrangigesKapitalAktivseite , value29 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.endowmentCapital" , out XBRLName value30 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalVollhafterDotationskapital , value30);
                    }

                // nVAaG is the last unlimitedPartners leaf. After it the same pattern restarts
                // under limitedPartners.
                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.unlimitedPartners.nVAaG" , out XBRLName value31 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke
                            .EigenkapitalVollhafterVerrechneteNichtVermoegenseinlagenGedeckteAbfindungenAnAusgeschiedene ,
                        value31);
                    }

                // This is the limitedPartners branch. Its suffixes follow the unlimitedPartners
                // order, with the three extra ones inserted. Each maps to a Teilhafter key,
                // several of which end in Kommanditist.
                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners" , out XBRLName value32 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAlleEigenkapitalkonten , value32);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.FK" , out XBRLName value33 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterFestkapital , value33);
                    }

                // KK appears only in this branch and has no counterpart under unlimitedPartners.
                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.KK" , out XBRLName value34 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterKommanditkapital , value34);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VK" , out XBRLName value35 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVariablesKapital , value35);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VVK" , out XBRLName value36 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterVerlustvortragskonto , value36);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.DaEK" , out XBRLName value37 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterGesellschafterdarlehenKommanditist , value37 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVgV" , out XBRLName value38 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke
                            .EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckterVerlustanteilKommanditist ,
                        value38);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVgE" , out XBRLName value39 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke
                            .EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckteEntnahmenKommanditist ,
                        value39);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.VkE" , out XBRLName value40 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterVerrechnungskontoEinzahlungsverpflichtungen ,
                        value40 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.taxAdjustmentItem" , out XBRLName value41 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterSteuerlicherAusgleichspostenKommanditist ,
                        value41);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.netIncomeLoss" , out XBRLName value42 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke
                            .EigenkapitalTeilhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG ,
                        value42);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.retainedProfitLoss" , out XBRLName value43 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG ,
                        value43);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.profitLoss" , out XBRLName value44 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG ,
                        value44);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.profitParticipationCapital" , out XBRLName value45 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterGenussrechtskapitalEigenkapitalCharakter ,
                        value45);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.subordimatedCapital" , out XBRLName value46 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterNachrangigesKapitalEigenkapitalCharakter , value46 );
                    }

                // contributionSilentPartners appears only under limitedPartners.
                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.contributionSilentPartners" , out XBRLName value47 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterEinlagenStillerGesellschafterEKCharakter ,
                        value47);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.revenueReserves" , out XBRLName value48 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterGewinnruecklagenErgebnisruecklagen , value48 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.uncalledContributionsGenPartner" , out XBRLName value49 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterNichtEingeforderteAusstehendeEinlagenKommanditisten ,
                        value49);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.participationReserves" , out XBRLName value50 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterAnteileRuecklagen , value50);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.foreignCurrTranslationDiff" , out XBRLName value51 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterWaehrungsumrechnungsdifferenzen , value51 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.subordinatedCapitalDeficitItem" , out XBRLName value52 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.EigenkapitalTeilhafterNachrangigesKapitalAktivseite , value52 );
                    }

                // contributionSilentPartnersDeficitItem is the third suffix with no counterpart in
                // the unlimitedPartners branch.
                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.contributionSilentPartnersDeficitItem" , out XBRLName value53 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke
                            .EigenkapitalTeilhafterEinlagenStillerGesellschafterEigenkapitalCharakterAktivseite ,
                        value53);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.endowmentCapital" , out XBRLName value54 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalTeilhafterDotationskapital , value54);
                    }

                if( TryGetXbrl("table.kke.allKindsOfEquityAccounts.limitedPartners.nVAaG" , out XBRLName value55 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke
                            .EigenkapitalTeilhafterVerrechneteNichtVermoegenseinlagenGedeckteAbfindungenAnAusgeschiedene ,
                        value55);
                    }

                // The piTitle path is the title of the value-development dimension, not a table or
                // cube. It is stored under the ...WertentwicklungDimension key.
                if( TryGetXbrl("piTitle.equityAccounts" , out XBRLName value56 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungWertentwicklungDimension , value56);
                    }

                // sumYearEnd is the year-end total. Its children are the opening balance and the
                // movements between the two (deposits, withdrawals, 6b transfer, income share,
                // reclassifications, other adjustments).
                if( TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd" , out XBRLName value57 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEndbestandEigenkapitalkonto , value57);
                    }

                if( TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.begin" , out XBRLName value58 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungAnfangsbestandKapitalkonto , value58);
                    }

                if( TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.deposits" , out XBRLName value59 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEinlagen , value59);
                    }

                if( TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.withdrawals" , out XBRLName value60 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungEntnahmen , value60);
                    }

                if( TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capAdjust6bRes" , out XBRLName value61 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke
                            .EigenkapitalEntwicklungKapitalaenderungDurchUebertragungPara6bEStGRuecklage ,
                        value61);
                    }

                if( TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.incomeShare" , out XBRLName value62 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungErgebnisanteil , value62);
                    }

                if( TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capitalMovements" , out XBRLName value63 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungUmbuchungenAufAndereKapitalkonten , value63);
                    }

                if( TryGetXbrl("table.kke.sumEquityAccounts.sumYearEnd.capitalAdjustmentOther" , out XBRLName value64 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.EigenkapitalEntwicklungAndereKapitalkontenanpassungen , value64);
                    }

                // The debt capital section mirrors the equity section from here on: a table, a
                // cube with the same dimension chain, a kinds-of-accounts table, two partner
                // branches, a piTitle and a sum tree.
                if( TryGetXbrl("table.kke.debtCreditAccounts" , out XBRLName value65 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.Fremdkapitalkonten , value65);
                    }

                // These are the same dim_taxTrans/dim_taxBal/dim_comBal/dim_diffComToTaxBal
                // segments as the equity cube, under cube.debtCapitalAccounts, and they map to
                // Fremdkapital keys.
                if( TryGetXbrl("cube.debtCapitalAccounts" , out XBRLName value66 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalkontenTabelle , value66);
                    }

                if( TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans" , out XBRLName value67 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimSteuerlicheUeberleitung , value67);
                    }

                if( TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal" , out XBRLName value68 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimSteuerbilanzwert , value68);
                    }

                if( TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal/dim_comBal" , out XBRLName value69 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimHandelsbilanzwert , value69);
                    }

                if( TryGetXbrl("cube.debtCapitalAccounts/dim_taxTrans/dim_taxBal/dim_diffComToTaxBal" , out XBRLName value70 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimUeberleitungswert , value70);
                    }

                if( TryGetXbrl("cube.debtCapitalAccounts/dim_partnerKey" , out XBRLName value71 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimGesellschafterschluessel , value71);
                    }

                // This kinds-of-accounts dimension ends in dim_kindsOfDebtCapitalAccounts, where
                // the equity cube has dim_kindsOfEquityAccounts.
                if( TryGetXbrl("cube.debtCapitalAccounts/dim_kindsOfDebtCapitalAccounts" , out XBRLName value72 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalDimKontenarten , value72);
                    }

                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts" , out XBRLName value73 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalAlleKontenarten , value73);
                    }

                // Debt capital branches are much shorter than equity ones. Each partner branch has
                // the same four suffixes: DaFK, FO, aEE and S.
                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners" , out XBRLName value74 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAlleFremdkapitalkonten , value74);
                    }

                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.DaFK" , out XBRLName value75 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.FremdkapitalVollhafterDarlehenFremdkapitalcharakter , value75 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.FO" , out XBRLName value76 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterForderungen , value76);
                    }

                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.aEE" , out XBRLName value77 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.FremdkapitalVollhafterAusstehendeEinlagenEingefordert , value77 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.unlimitedPartners.S" , out XBRLName value78 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalVollhafterAndere , value78);
                    }

                // This limitedPartners branch repeats the four unlimitedPartners suffixes, mapped
                // to Teilhafter keys.
                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners" , out XBRLName value79 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAlleFremdkapitalkonten , value79);
                    }

                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.DaFK" , out XBRLName value80 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.FremdkapitalTeilhafterDarlehenFremdkapitalcharakter , value80 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.FO" , out XBRLName value81 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterForderungen , value81);
                    }

                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.aEE" , out XBRLName value82 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.FremdkapitalTeilhafterAusstehendeEinlagenEingefordert , value82 );
                    }

                if( TryGetXbrl("table.kke.allKindsOfDebtCapitalAccounts.limitedPartners.S" , out XBRLName value83 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalTeilhafterAndere , value83);
                    }

                // This is the title of the debt capital value-development dimension, the
                // counterpart of piTitle.equityAccounts.
                if( TryGetXbrl("piTitle.debtCapitalAccounts" , out XBRLName value84 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungWertentwicklungDimension , value84);
                    }

                // The debt capital sum tree has only the opening balance plus increase and
                // decrease as children, where the equity tree breaks movements into six kinds.
                if( TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd" , out XBRLName value85 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.FremdkapitalEntwicklungEndbestandKapitalkonten , value85 );
                    }

                if( TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.begin" , out XBRLName value86 ))
                    {
                    kkeKeysEnum.Add(
                        XbrlKeyKke.FremdkapitalEntwicklungAnfangsbestandKapitalkonto , value86 );
                    }

                // increase and decrease map to the Erhoehungen and Verminderungen keys.
                if( TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.increase" , out XBRLName value87 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungErhoehungen , value87);
                    }

                if( TryGetXbrl("table.kke.sumDebtCapitalAccounts.sumYearEnd.decrease" , out XBRLName value88 ))
                    {
                    kkeKeysEnum.Add(XbrlKeyKke.FremdkapitalEntwicklungVerminderungen , value88);
                    }
                // Builds the reverse map only after every lookup has run. Moving this loop earlier
                // would leave later entries without a reverse entry. It also picks up any entries
                // that were already in kkeKeysEnum before this method ran.
                foreach ( XbrlKeyKke key in kkeKeysEnum.Keys )
                    {
                    // The key is the found XBRLName's Path, not the string passed to TryGetXbrl.
                    // This relies on each found name having a distinct Path, because a repeated
                    // Path would make the second Add collide on the same key.
                    kkeKeysString.Add(kkeKeysEnum[ key ].Path, key);
                    }
                }


            /// <summary>
            /// Does for XbrlKeyStGewBes what InitXbrlKeyKke does for XbrlKeyKke: up to 15 lookups,
            /// each added to stGewBesKeysEnum only when found, then a reverse map in
            /// stGewBesKeysString keyed by Path. It is virtual and does not clear either
            /// collection, so the same rules about absent keys, call order and repeated calls
            /// apply.
            /// </summary>
            protected virtual void InitXbrlKeyStGewBes()
                {

                
                // This is the root of the special-case taxable income section.
                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec" , out XBRLName value ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlungFuerBesondereFaelle , value);
                    }

                // Only the next two lookups sit under the forProfitOrganization prefix. From
                // balance onward, the paths use the separate prefix
                // forProfitOrganisationsAndUtilities, so each string is matched as written and not
                // derived from this one.
                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization" , out XBRLName value2 ))
                    {
                    stGewBesKeysEnum.Add(
                        XbrlKeyStGewBes.SteuerlicheGewinnermittlungFuerWirtschaftlicheGeschaeftsbetriebe ,
                        value2);
                    }

                // taxableIncome and determinationOfTaxableIncome are children of
                // forProfitOrganization.
                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization.taxableIncome" , out XBRLName value3 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicherGewinn , value3);
                    }

                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganization.determinationOfTaxableIncome" , out XBRLName value4 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.SteuerlicheGewinnermittlung , value4);
                    }

                // This path ends in ".balance", while the table paths after it go through
                // ".balanceSheet". They are separate lookups with separate enum keys.
                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balance" , out XBRLName value5 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.Bilanz , value5);
                    }

                // The balance sheet has a table and then a table item. The income statement
                // further down has the same table/item pair.
                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.table" , out XBRLName value6 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.BilanzTabelle , value6);
                    }

                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.table.item" , out XBRLName value7 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.BilanzPosition , value7);
                    }

                // dim_BgAKey is a top-level path outside the section prefix. It is stored under
                // the key XbrlKeyStGewBes.Name.
                if( TryGetXbrl("dim_BgAKey" , out XBRLName value8 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.Name , value8);
                    }

                // Each statement gets a piTitle dimension path paired with a valueOfItem path.
                // This piTitle is for the income statement and the next pair is for the balance
                // sheet.
                if( TryGetXbrl("piTitle.DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement" , out XBRLName value9 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerGuvDimension , value9);
                    }

                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.valueOfItem" , out XBRLName value10 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerGuVPosition , value10);
                    }

                // This is the balance sheet counterpart of the income statement dimension title
                // and value path above.
                if( TryGetXbrl("piTitle.DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet" , out XBRLName value11 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerBilanzDimension , value11);
                    }

                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.balanceSheet.valueOfItem" , out XBRLName value12 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.WertDerBilanzPosition , value12);
                    }

                // The IncomeStatement node and its table and item come after the value paths. The
                // lookup order only affects which entries the reverse loop adds first.
                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement" , out XBRLName value13 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuV , value13);
                    }

                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.table" , out XBRLName value14 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuVTabelle , value14);
                    }

                if( TryGetXbrl("DeterminationOfTaxableIncomeSpec.forProfitOrganisationsAndUtilities.IncomeStatement.table.item" , out XBRLName value15 ))
                    {
                    stGewBesKeysEnum.Add(XbrlKeyStGewBes.GuVPosition , value15);
                    }
                // As in InitXbrlKeyKke, this runs after all lookups so every found name gets a
                // reverse entry, including entries that were already in stGewBesKeysEnum.
                foreach ( XbrlKeyStGewBes key in stGewBesKeysEnum.Keys )
                    {
                    // The key is the found name's Path. If two found names share a Path, the
                    // second Add collides with the first.
                    stGewBesKeysString.Add(stGewBesKeysEnum[ key ].Path, key);
                    }
                }



            }




        }
    }
