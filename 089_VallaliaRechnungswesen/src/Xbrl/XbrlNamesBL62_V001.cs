/*
 * Builds the name tables for the XBRLNames variant whose Version reports EBilanzVersionen.E509R16.
 * The constructor hands path and fileName to the base class and allocates one or two dictionaries
 * per key family. It then runs the Init methods for each family while IsInitializing is true and
 * sets the flag back to false afterwards. Most families get a pair of tables: string to enum for
 * reading XBRL names, and enum to XBRLName for the reverse lookup. The class is private, so it is
 * only reachable through the enclosing XBRLNames type.
 */
using System;
using System.Collections.Generic;
using Vallalia.Utility;
using Gcd = Vallalia.Rechnungswesen.Xbrl.XbrlKeyGcd;
using Schluesselzahlen = Vallalia.Rechnungswesen.Xbrl.XbrlKeyKke;
using StGewBesSchluesselzahlen = Vallalia.Rechnungswesen.Xbrl.XbrlKeyStGewBes;
using Geschaeftsjahr = Vallalia.Rechnungswesen.Xbrl.XbrlKeyFiscal;

namespace Vallalia.Rechnungswesen.Xbrl
{
  /// <summary>
  /// Zuordnungstabelle: XBRL-Namen => Enumerationswerte
  /// </summary>
  public abstract partial class XBRLNames : IEnumerable<XBRLName>
  {
    #region XBRLNames 62
    /// <summary>
    /// 62. Steuerdatenbasis ab Veranlagungszeitraum 2011 (EBV 5)
    /// </summary>
    [Serializable()]
    private partial class XBRLNames62 : XBRLNames
    {
      #region public / override / const / readonly

      /// <summary>
      /// The base constructor runs first with path and fileName, so whatever it sets up already
      /// exists before the dictionaries below are created.
      /// </summary>
      internal XBRLNames62(string path, string fileName) : base(path, fileName)
      {
        // Every dictionary is created before the first Init call, so no field is null by the time
        // the Init methods run.
        gcdKeysEnum = new Dictionary<XbrlKeyGcd, XBRLName>();
        gcdKeysString = new Dictionary<string, XbrlKeyGcd>();
        kkeKeysEnum = new Dictionary<XbrlKeyKke, XBRLName>();
        kkeKeysString = new Dictionary<string, XbrlKeyKke>();
        stGewBesKeysString = new Dictionary<string, XbrlKeyStGewBes>();
        stGewBesKeysEnum = new Dictionary<XbrlKeyStGewBes, XBRLName>();
        fiscalKeysString = new Dictionary<string, XbrlKeyFiscal>();
        // Only the outer dictionary is created here and it holds no XBRLCategoryTypes entry yet. A
        // per-category inner dictionary has to be added before a fiscal key can be stored under
        // that category.
        fiscalKeysEnum = new Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>>();
        // Unlike the other enum-side tables, this one maps XBRLBranchen to a plain string rather
        // than to an XBRLName.
        xbrlBranchenEnum = new Dictionary<XBRLBranchen, string>();
        xbrlBranchenString = new Dictionary<string, XBRLBranchen>();
        // The legal-form and financial-institution tables go one way only, from string to enum,
        // and no enum-side dictionary is declared for them in this class.
        xbrlRechtformLegalForms = new Dictionary<string, XBRLLegalForms>();
        xbrlKindOfFinancialInstitutions = new Dictionary<string, XBRLKindOfFinancialInstitutions>();
        xbrlRechtsformenEnum = new Dictionary<bool, Dictionary<Rechtsformen, XBRLName>>();
        // Both boolean keys get an empty inner dictionary up front, so an indexer lookup with true
        // or false finds a dictionary instead of throwing KeyNotFoundException, even before any
        // entries are added.
        xbrlRechtsformenEnum.Add(true, new Dictionary<Rechtsformen, XBRLName>());
        xbrlRechtsformenEnum.Add(false, new Dictionary<Rechtsformen, XBRLName>());
        xbrlRechtsformenString = new Dictionary<string, Rechtsformen>();
        xbrlZuordnungZurEinkunftsartString = new Dictionary<string, ZuordnungZurEinkunftsart>();
        xbrlZuordnungZurEinkunftsartEnum = new Dictionary<ZuordnungZurEinkunftsart, XBRLName>();
        // IsInitializing stays true for the whole sequence of Init calls and is reset only after
        // the last one, InitXbrlKeyFiscal, returns.
        IsInitializing = true;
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

      /// <summary>
      /// Gibt die Versionsnr. zurück
      /// </summary>
      public override EBilanzVersionen Version { get => EBilanzVersionen.E509R16; }
      #endregion public / override / const / readonly

      #region protected (virtual) / readonly / variables
      /// <summary>
      /// Wörterbuch: (Enumerationswert => XBRL-Key/-Name)
      /// </summary>
      protected readonly Dictionary<Gcd, XBRLName> gcdKeysEnum;
      /// <summary>
      /// Wörterbuch: (XBRL-Key/-Name => Enumerationswert)
      /// </summary>
      protected readonly Dictionary<string, Gcd> gcdKeysString;
      /// <summary>
      /// Wörterbuch: (Enumerationswert => XBRL-Key/-Name)
      /// </summary>
      protected readonly Dictionary<Schluesselzahlen, XBRLName> kkeKeysEnum;
      /// <summary>
      /// Wörterbuch: (XBRL-Key/-Name => Enumerationswert)
      /// </summary>
      protected readonly Dictionary<string, Schluesselzahlen> kkeKeysString;
      /// <summary>
      /// Wörterbuch: (XBRL-Key/-Name => Enumerationswert)
      /// </summary>
      protected readonly Dictionary<string, StGewBesSchluesselzahlen> stGewBesKeysString;
      /// <summary>
      /// Wörterbuch: (Enumerationswert => XBRL-Key/-Name)
      /// </summary>
      protected readonly Dictionary<StGewBesSchluesselzahlen, XBRLName> stGewBesKeysEnum;
      /// <summary>
      /// Wörterbuch: (XBRL-Key/-Name => Enumerationswert)
      /// </summary>
      protected readonly Dictionary<string, Geschaeftsjahr> fiscalKeysString;
      /// <summary>
      /// Wörterbuch: (Enumerationswert => XBRL-Key/-Name)
      /// </summary>
      protected readonly Dictionary<XBRLCategoryTypes, Dictionary<Geschaeftsjahr, XBRLName>> fiscalKeysEnum;
      /// <summary>
      /// Wörterbuch: (XBRL-Key/-Name => Enumerationswert)
      /// </summary>
      protected readonly Dictionary<string, XBRLBranchen> xbrlBranchenString;
      /// <summary>
      /// Wörterbuch: (Enumerationswert => XBRL-Key/-Name)
      /// </summary>
      protected readonly Dictionary<XBRLBranchen, string> xbrlBranchenEnum;
      /// <summary>
      /// Wörterbuch: (XBRL-Key/-Name => Enumerationswert)
      /// </summary>
      protected readonly Dictionary<string, XBRLLegalForms> xbrlRechtformLegalForms;
      /// <summary>
      /// Wörterbuch: (XBRL-Key/-Name => Enumerationswert)
      /// </summary>
      protected readonly Dictionary<string, XBRLKindOfFinancialInstitutions> xbrlKindOfFinancialInstitutions;
      /// <summary>
      /// Wörterbuch: (Enumerationswert => XBRL-Key/-Name)
      /// </summary>

      protected readonly Dictionary<bool, Dictionary<Rechtsformen, XBRLName>> xbrlRechtsformenEnum;
      /// <summary>
      /// Wörterbuch: (XBRL-Key/-Name => Enumerationswert)
      /// </summary>
      protected readonly Dictionary<string, Rechtsformen> xbrlRechtsformenString;
      /// <summary>
      /// Wörterbuch: (XBRL-Key/-Name => Enumerationswert)
      /// </summary>
      protected readonly Dictionary<string, ZuordnungZurEinkunftsart> xbrlZuordnungZurEinkunftsartString;
      /// <summary>
      /// Wörterbuch: (Enumerationswert => XBRL-Key/-Name)
      /// </summary>
      protected readonly Dictionary<ZuordnungZurEinkunftsart, XBRLName> xbrlZuordnungZurEinkunftsartEnum;


      #endregion protected /(virtual) readonly / variables     

      #region Konstanten
      /// <summary>
      /// Compile-time constant holding the full dotted XBRL element name for the current legal
      /// status, ending in the MU suffix.
      /// </summary>
      const string rfMitunternehmerLegalStatus = "genInfo.company.id.legalStatus.legalStatus.MU";


      /// <summary>
      /// Same element path as the constant above, but under formerStatus instead of legalStatus,
      /// with the same MU suffix.
      /// </summary>
      const string rfMitunternehmerFormerStatus = "genInfo.company.id.legalStatus.formerStatus.MU";
      #endregion Konstanten
    }
    #endregion XBRLNames 62
  }
}
