using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Xbrl
{
    /// <summary>
    /// Definition der XBRL-Schlüssel für Taxonomien der Datenübermittlungsverordnung 2020 (DÜV 2020), gültig ab 01.01.2020.
    /// </summary>
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        #region Class: XBRLNames64

        /// <summary>
        /// Definition der XBRL-Schlüssel für Taxonomien der Datenübermittlungsverordnung 2020 (DÜV 2020), gültig ab 01.01.2020.
        /// </summary>
        [Serializable]
        private partial class XBRLNames64 : XBRLNames
        {
            #region Enums

            /// <summary>
            /// XBRL-Schlüssel in Mapping Datei (Dialog Mapping XBRL allgemeine Angaben)
            /// </summary>
            protected readonly Dictionary<string, XbrlKeyGcd> gcdKeysString;
            /// <summary>
            /// XBRL-Schlüssel in Mapping Datei (Dialog Mapping XBRL allgemeine Angaben)
            /// </summary>
            protected readonly Dictionary<XbrlKeyGcd, XBRLName> gcdKeysEnum;

            /// <summary>
            /// XBRL-Schlüssel in Mapping Datei (Dialog Mapping XBRL Anhang)
            /// </summary>
            protected readonly Dictionary<string, XbrlKeyKke> kkeKeysString;
            /// <summary>
            /// XBRL-Schlüssel in Mapping Datei (Dialog Mapping XBRL Anhang)
            /// </summary>
            protected readonly Dictionary<XbrlKeyKke, XBRLName> kkeKeysEnum;

            /// <summary>
            /// XBRL-Schlüssel in Mapping Datei (Gestaltbare Einzelelemente)
            /// </summary>
            protected readonly Dictionary<string, XbrlKeyStGewBes> stGewBesKeysString;
            /// <summary>
            /// XBRL-Schlüssel in Mapping Datei (Gestaltbare Einzelelemente)
            /// </summary>
            protected readonly Dictionary<XbrlKeyStGewBes, XBRLName> stGewBesKeysEnum;

            /// <summary>
            /// XBRL-Schlüssel in Mapping Datei (Steuerberechnung)
            /// </summary>
            protected readonly Dictionary<string, XbrlKeyFiscal> fiscalKeysString;
            /// <summary>
            /// XBRL-Schlüssel in Mapping Datei (Steuerberechnung)
            /// </summary>
            protected readonly Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>> fiscalKeysEnum;

            /// <summary>
            /// Accessor auf lufBranchen (Key: LUF-Branchen Code; Data: LUF-Branchen Id)
            /// </summary>
            protected readonly Dictionary<string, XBRLBranchen> xbrlBranchenString;
            /// <summary>
            /// Accessor auf lufBranchen (Key: LUF-Branchen Id; Data: LUF-Branchen Code)
            /// </summary>
            protected readonly Dictionary<XBRLBranchen, string> xbrlBranchenEnum;

            /// <summary>
            /// Accessor auf RechtsformLegalForms (Key: LegalForm; Data: Rechtsformen Id)
            /// </summary>
            protected readonly Dictionary<string, XBRLLegalForms> xbrlRechtformLegalForms;

            /// <summary>
            /// Der Finanzinstitutbetrieb (Uebergeordnetennot)
            /// </summary>
            protected readonly Dictionary<string, XBRLKindOfFinancialInstitutions> xbrlKindOfFinancialInstitutions;

            /// <summary>
            /// Accessor auf Rechtsformen (LegalStatus(true) / FormerStatus(false); Key: Rechtsformen Id; Data: XBRL-QName)
            /// </summary>
            protected readonly Dictionary<bool, Dictionary<Rechtsformen, XBRLName>> xbrlRechtsformenEnum;
            /// <summary>
            /// Accessor auf Rechtsformen (Key: 4-stelliger XBRL-QName, enthält seit ULD1.15 auch den Wert für entfernte Rechtsformen; Data: Rechtsformen Id)
            /// </summary>
            protected readonly Dictionary<string, Rechtsformen> xbrlRechtsformenString;
            /// <summary>
            /// Accessor auf Rechtsformen (Key: Rechtsformen Id; Data: XBRL-QName)
            /// Entfernte Rechtsformen
            /// </summary>
            protected readonly Dictionary<Rechtsformen, string> xbrlRechtsformenEnumRemoved;
            /// <summary>
            /// Accessor auf Rechtsformen (Key: 4-stelliger XBRL-QName; Data: Rechtsformen Id)
            /// Entfernte Rechtsformen
            /// </summary>
            protected readonly Dictionary<string, Rechtsformen> xbrlRechtsformenStringRemoved;

            /// <summary>
            /// Accessor auf Einkunftsart-Zuordnungen (Key: 4-stelliger XBRL-QName; Data: Zuordnungen Id)
            /// </summary>
            protected readonly Dictionary<string, ZuordnungZurEinkunftsart> xbrlZuordnungZurEinkunftsartString;
            /// <summary>
            /// Accessor auf Einkunftsart-Zuordnungen (Key: Zuordnungen Id; Data: XBRL-QName)
            /// </summary>
            protected readonly Dictionary<ZuordnungZurEinkunftsart, XBRLName> xbrlZuordnungZurEinkunftsartEnum;

            /// <summary>
            /// Rechtsform Mitunternehmerschaft (LegalStatus)
            /// </summary>
            private const string rfMitunternehmerLegalStatus = "genInfo.company.id.legalStatus.legalStatus.MU";
            /// <summary>
            /// Rechtsform Mitunternehmerschaft (FormerStatus)
            /// </summary>
            private const string rfMitunternehmerFormerStatus = "genInfo.company.id.legalStatus.formerStatus.MU";
            #endregion

            #region XBRLNames64 member

            /// <summary>
            /// Initialisierung
            /// </summary>
            /// <param name="path">Pfad zur Taxonomie.xml</param>
            /// <param name="fileName">Dateiname der Taxonomie</param>
            internal XBRLNames64(string path, string fileName)
                : base(path, fileName)
            {
                // All lookup tables are created before IsInitializing is set and any Init method
                // runs, so the Init methods can fill them without null checks; readonly fields can
                // only be assigned here in the constructor.
                gcdKeysEnum = new Dictionary<XbrlKeyGcd, XBRLName>();
                gcdKeysString = new Dictionary<string, XbrlKeyGcd>();

                kkeKeysEnum = new Dictionary<XbrlKeyKke, XBRLName>();
                kkeKeysString = new Dictionary<string, XbrlKeyKke>();

                stGewBesKeysString = new Dictionary<string, XbrlKeyStGewBes>();
                stGewBesKeysEnum = new Dictionary<XbrlKeyStGewBes, XBRLName>();

                // The fiscal enum table is keyed first by category type; its inner dictionaries
                // are not created here, so whatever fills them must add one per category before
                // adding keys.
                fiscalKeysString = new Dictionary<string, XbrlKeyFiscal>();
                fiscalKeysEnum = new Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>>();

                xbrlBranchenEnum = new Dictionary<XBRLBranchen, string>();
                xbrlBranchenString = new Dictionary<string, XBRLBranchen>();

                xbrlRechtformLegalForms = new Dictionary<string, XBRLLegalForms>();

                xbrlKindOfFinancialInstitutions = new Dictionary<string, XBRLKindOfFinancialInstitutions>();

                // Both the true (LegalStatus) and false (FormerStatus) sub-tables are added up
                // front, so a lookup by either flag always finds a dictionary and never throws
                // KeyNotFoundException for the outer key.
                xbrlRechtsformenEnum = new Dictionary<bool, Dictionary<Rechtsformen, XBRLName>>();
                xbrlRechtsformenEnum.Add(true, new Dictionary<Rechtsformen, XBRLName>());
                xbrlRechtsformenEnum.Add(false, new Dictionary<Rechtsformen, XBRLName>());
                xbrlRechtsformenString = new Dictionary<string, Rechtsformen>();
                xbrlRechtsformenEnumRemoved = new Dictionary<Rechtsformen, string>();
                xbrlRechtsformenStringRemoved = new Dictionary<string, Rechtsformen>();

                xbrlZuordnungZurEinkunftsartString = new Dictionary<string, ZuordnungZurEinkunftsart>();
                xbrlZuordnungZurEinkunftsartEnum = new Dictionary<ZuordnungZurEinkunftsart, XBRLName>();

                // IsInitializing stays true for the whole fill sequence and is reset only if every
                // Init call returns; an exception in any of them leaves it true and aborts
                // construction.
                IsInitializing = true;
                // The Init calls run in a fixed order; InitXbrlKeyFiscal comes last, after the
                // report keys, industries, legal forms, institution kinds and income types are set
                // up, so moving it earlier could change what it finds already filled.
                InitXbrlKeyGcd();
                InitXbrlKeyKke();
                InitXbrlKeyStGewBes();
                InitXBRLBranchen();
                InitXBRLRechtformLegalForms();
                InitXBRLKindOfFinancialInstitutions();
                InitXBRLZuordnungZurEinkunftsart();
                InitXbrlKeyFiscal();
                IsInitializing = false;
            }
            #endregion
            #region Properties (overrides)

            /// <summary>
            /// Gibt die Version der XBRLNames an
            /// </summary>
            public override EBilanzVersionen Version => EBilanzVersionen.E509R31;
            #endregion
        }
        #endregion
    }
}
