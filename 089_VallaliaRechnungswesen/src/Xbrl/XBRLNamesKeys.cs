/*
 * Holds the key lookup tables for one taxonomy version of XBRLNames, where paired maps turn
 * element name strings into enum keys and turn enum keys back into XBRLName entries or strings.
 * The constructor first runs the base constructor with the path and file name. It then creates
 * every map empty and calls the Init methods in a fixed order while IsInitializing is true, so
 * those methods find each map already allocated. Version reports E509R32 for this set.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        [Serializable]
        partial class XBRLNames65 : XBRLNames
        {
           
            /// <summary>
            /// Most key families are held as a pair of maps, one from name string to enum value and
            /// one from enum value to its XBRLName, so lookups work in both directions.
            /// </summary>
            protected readonly Dictionary<string, XbrlKeyGcd> gcdKeysString;
            protected readonly Dictionary<XbrlKeyGcd, XBRLName> gcdKeysEnum;
            protected readonly Dictionary<string, XbrlKeyKke> kkeKeysString;
            protected readonly Dictionary<XbrlKeyKke, XBRLName> kkeKeysEnum;
            protected readonly Dictionary<string, XbrlKeyStGewBes> stGewBesKeysString;
            protected readonly Dictionary<XbrlKeyStGewBes, XBRLName> stGewBesKeysEnum;
            protected readonly Dictionary<string, XbrlKeyFiscal> fiscalKeysString;
            /// <summary>
            /// Fiscal entries are grouped by XBRLCategoryTypes first, and the outer map starts
            /// empty in the constructor, so a category has no inner map until something adds one.
            /// </summary>
            protected readonly Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>> fiscalKeysEnum;

            protected readonly Dictionary<string, XBRLBranchen> xbrlBranchenString;
            protected readonly Dictionary<XBRLBranchen, string> xbrlBranchenEnum;
            /// <summary>
            /// Unlike the other families, financial institution kinds have only a string-to-enum
            /// direction here.
            /// </summary>
            protected readonly Dictionary<string, XBRLKindOfFinancialInstitutions> xbrlKindOfFinancialInstitutions;
            /// <summary>
            /// Rechtsform entries are split by a bool key into two separate inner maps.
            /// </summary>
            protected readonly Dictionary<bool, Dictionary<Rechtsformen, XBRLName>> xbrlRechtsformenEnum;
            protected readonly Dictionary<string, Rechtsformen> xbrlRechtsformenString;
            protected readonly Dictionary<string, ZuordnungZurEinkunftsart> xbrlZuordnungZurEinkunftsartString;
            protected readonly Dictionary<ZuordnungZurEinkunftsart, XBRLName> xbrlZuordnungZurEinkunftsartEnum;

            const string rfMitunternehmerLegalStatus = "genInfo.company.id.legalStatus.legalStatus.MU";
            const string rfMitunternehmerFormerStatus = "genInfo.company.id.legalStatus.formerStatus.MU";

            internal XBRLNames65(string path, string fileName)
                : base(path, fileName)
            {
                gcdKeysEnum = new Dictionary<XbrlKeyGcd, XBRLName>();
                gcdKeysString = new Dictionary<string, XbrlKeyGcd>();
                kkeKeysEnum = new Dictionary<XbrlKeyKke, XBRLName>();
                kkeKeysString = new Dictionary<string, XbrlKeyKke>();
                stGewBesKeysString = new Dictionary<string, XbrlKeyStGewBes>();
                stGewBesKeysEnum = new Dictionary<XbrlKeyStGewBes, XBRLName>();
                fiscalKeysString = new Dictionary<string, XbrlKeyFiscal>();
                fiscalKeysEnum = new Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>>();

                xbrlBranchenEnum = new Dictionary<XBRLBranchen, string>();
                xbrlBranchenString = new Dictionary<string, XBRLBranchen>();
                xbrlKindOfFinancialInstitutions = new Dictionary<string, XBRLKindOfFinancialInstitutions>();
                xbrlRechtsformenEnum = new Dictionary<bool, Dictionary<Rechtsformen, XBRLName>>();
                // The inner maps for true and false are both created up front, so indexing with
                // either bool value always finds an inner map, even before any entry is added.
                xbrlRechtsformenEnum.Add(true, new Dictionary<Rechtsformen, XBRLName>());
                xbrlRechtsformenEnum.Add(false, new Dictionary<Rechtsformen, XBRLName>());
                
                
                xbrlRechtsformenString = new Dictionary<string, Rechtsformen>();
                xbrlZuordnungZurEinkunftsartString = new Dictionary<string, ZuordnungZurEinkunftsart>();
                xbrlZuordnungZurEinkunftsartEnum = new Dictionary<ZuordnungZurEinkunftsart, XBRLName>();

                // The flag is raised only for the duration of the Init calls below and lowered
                // once they return.
                IsInitializing = true;
                InitXbrlKeyGcd();
                InitXbrlKeyKke();
                InitXbrlKeyStGewBes();

                InitXBRLBranchen();
                InitXBRLRechtformLegalForms();
                InitXBRLKindOfFinancialInstitutions();
                InitXBRLZuordnungZurEinkunftsart();
                // InitXbrlKeyFiscal runs last, after all the other key and list Init calls.
                InitXbrlKeyFiscal();
                IsInitializing = false;
            }

            /// <summary>
            /// The version is fixed for this class, whatever path and file name the constructor
            /// receives.
            /// </summary>
            public override EBilanzVersionen Version { get { return EBilanzVersionen.E509R32; } }
        }


    }
}
