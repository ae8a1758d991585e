/*
 * Two nested name tables sit inside the abstract XBRLNames partial class. XBRLNames52 builds on
 * XBRLNames51. It narrows the choice list for one report-component element and adds a fallback
 * that finds reconciliation keys for the Ergebnisverwendung section. XBRLNames53 derives straight
 * from XBRLNames. It creates paired lookup dictionaries that link strings, enum keys and XBRLName
 * entries. It fills them in a fixed sequence of Init calls while IsInitializing is true, and
 * reports E507R22 as its version.
 */
using System;
using System.Collections.Generic;
using Vallalia;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        private partial class XBRLNames52 : XBRLNames51
        {
            /// <summary>
            /// Returns the selectable items of a choice element. Only for the Berichtsbestandteile
            /// key does it build its own list. Every other choice element is answered by the base
            /// class.
            /// </summary>
            public override IEnumerable<XBRLName> GetChoiceItems(XBRLName xn, XbrlPrograms program, Abschlussarten abschluss)
            {
                if (xn == null)
                    throw new ArgumentNullException("xn");
    
                // Any data type other than SingleChoice or MultipleChoice is rejected before a key
                // lookup happens.
                if (xn.DataType != XBRLTypes.SingleChoice && xn.DataType != XBRLTypes.MultipleChoice)
                    throw new ArgumentException("Es wurde kein Auswahlelement angegeben.", "xn");
    
                var key = GetXbrlKeyGcd(xn);
    
                if (key == XbrlKeyGcd.Berichtsbestandteile)
                {
                    // A new list is built on each call and keeps the order of xn.Childs. A node
                    // with no children gives an empty list, not null.
                    List<XBRLName> result = new List<XBRLName>();
                    foreach (var item in xn.Childs)
                    {
                        // The key variable is reused for each child. Children whose key is one of
                        // the three listed Berichtsbestandteile variants are left out, and all
                        // other children are kept.
                        key = GetXbrlKeyGcd(item);
                        if (key != XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG && key != XbrlKeyGcd.BerichtsbestandteileEUEB &&
                            key != XbrlKeyGcd.BerichtsbestandteileEUES)
                            result.Add(item);
                    }
                    return result;
                }
    
                // Only reached when the element is a choice but its key is not
                // Berichtsbestandteile.
                return base.GetChoiceItems(xn, program, abschluss);
            }
    
            /// <summary>
            /// Finds the four keys that describe a reconciliation range. The base class is asked
            /// first. This override only adds a case for the Ergebnisverwendung section.
            /// </summary>
            public override bool KeysUeberleitungBereich(XBRLName xn, out XBRLName keySeqBeginn, out XBRLName keyPosName,
                                                         out XBRLName keyValueAkt, out XBRLName keyValueVj)
            {
                // If the base succeeds, its out values are returned unchanged and the section
                // check below is skipped.
                if (base.KeysUeberleitungBereich(xn, out keySeqBeginn, out keyPosName, out keyValueAkt, out keyValueVj))
                    return true;
    
                // Looks up three fixed taxonomy names through TryGetXbrl. These overwrite whatever
                // the base call wrote to the out parameters. There is no previous-year value here,
                // so keyValueVj is always null in this branch.
                if (xn.SectionType == XBRLSections.Ergebnisverwendung)
                {
                    TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement", out keySeqBeginn);
                    TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.position", out keyPosName);
                    TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.changeValueActualPeriod", out keyValueAkt);
                    keyValueVj = null;
                    // Succeeds only if all three names were found. Otherwise it returns false, and
                    // any keys that were found stay in the out parameters.
                    return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
                }
    
                // Clears all four out values so a false result outside the section comes with
                // nulls, whatever the failed base call left behind.
                keySeqBeginn = null;
                keyPosName = null;
                keyValueAkt = null;
                keyValueVj = null;
                return false;
            }
        }
    
        [Serializable]
        private partial class XBRLNames53 : XBRLNames
        {
            #region Felder
    
            /// <summary>
            /// Dictionary für GCD-Keys/Strings
            /// </summary>
            protected readonly Dictionary<string, XbrlKeyGcd> gcdKeysString;
    
            /// <summary>
            /// Dictionary für GCD-Keys/Enum
            /// </summary>
            protected readonly Dictionary<XbrlKeyGcd, XBRLName> gcdKeysEnum;
    
            /// <summary>
            /// Dictionary für KKE-Keys/Strings
            /// </summary>
            protected readonly Dictionary<string, XbrlKeyKke> kkeKeysString;
    
            /// <summary>
            /// Dictionary für KKE-Keys/Enum
            /// </summary>
            protected readonly Dictionary<XbrlKeyKke, XBRLName> kkeKeysEnum;
    
            /// <summary>
            /// Dictionary für STGewBes-Keys/Strings
            /// </summary>
            protected readonly Dictionary<string, XbrlKeyStGewBes> stGewBesKeysString;
    
            /// <summary>
            /// Dictionary für STGewBes-Keys/Enum
            /// </summary>
            protected readonly Dictionary<XbrlKeyStGewBes, XBRLName> stGewBesKeysEnum;
    
            /// <summary>
            /// Dictionary für Fiscal-Keys/Strings
            /// </summary>
            protected readonly Dictionary<string, XbrlKeyFiscal> fiscalKeysString;
    
            /// <summary>
            /// Dictionary für fiscal-Keys/Enum
            /// </summary>
            protected readonly Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>> fiscalKeysEnum;
    
            /// <summary>
            /// Dictionary für XBRLBranchen/Strings
            /// </summary>
            protected readonly Dictionary<string, XBRLBranchen> xbrlBranchenString;
    
            /// <summary>
            /// Dictionary für XBRLBranchen/Enum
            /// </summary>
            protected readonly Dictionary<XBRLBranchen, string> xbrlBranchenEnum;
    
            /// <summary>
            /// Dictionary für XBRLLegalForms/Strings
            /// </summary>
            protected readonly Dictionary<string, XBRLLegalForms> xbrlRechtformLegalForms;
    
            /// <summary>
            /// Dictionary für XBRLKindOfFinancialInstitutions/Strings.
            /// </summary>
            protected readonly Dictionary<string, XBRLKindOfFinancialInstitutions> xbrlKindOfFinancialInstitutions;
    
            /// <summary>
            /// Dictionary für XBRLNames/Rechtsformen
            /// </summary>
            protected readonly Dictionary<Rechtsformen, XBRLName> xbrlRechtsformenEnum;
    
            /// <summary>
            /// Dictionary für Rechtsformen/XBRLNames
            /// </summary>
            protected readonly Dictionary<string, Rechtsformen> xbrlRechtsformenString;
    
            #endregion
    
    
            #region Konstruktor
    
            /// <summary>
            /// The base constructor runs first with path and fileName. The dictionaries are then
            /// created before any Init call, because those calls fill them.
            /// </summary>
            internal XBRLNames53(string path, string fileName) : base(path, fileName)
            {
    
                gcdKeysEnum = new Dictionary<XbrlKeyGcd, XBRLName>();
                gcdKeysString = new Dictionary<string, XbrlKeyGcd>();
                kkeKeysEnum = new Dictionary<XbrlKeyKke, XBRLName>();
                kkeKeysString = new Dictionary<string, XbrlKeyKke>();
                stGewBesKeysString = new Dictionary<string, XbrlKeyStGewBes>();
                stGewBesKeysEnum = new Dictionary<XbrlKeyStGewBes, XBRLName>();
                fiscalKeysString = new Dictionary<string, XbrlKeyFiscal>();
                // Holds one inner dictionary per XBRLCategoryTypes, so the same fiscal key can map
                // to a different XBRLName in each category.
                fiscalKeysEnum = new Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>>();
                xbrlBranchenEnum = new Dictionary<XBRLBranchen, string>();
                xbrlBranchenString = new Dictionary<string, XBRLBranchen>();
                xbrlRechtformLegalForms = new Dictionary<string, XBRLLegalForms>();
                xbrlKindOfFinancialInstitutions = new Dictionary<string, XBRLKindOfFinancialInstitutions>();
                xbrlRechtsformenEnum = new Dictionary<Rechtsformen, XBRLName>();
                xbrlRechtsformenString = new Dictionary<string, Rechtsformen>();
    
                // IsInitializing is true for the whole fill sequence and is set back to false
                // after the last Init call returns.
                IsInitializing = true;
                InitXbrlKeyGcd();
                InitXbrlKeyKke();
                InitXbrlKeyStGewBes();
                InitXBRLBranchen();
                InitXBRLRechtformLegalForms();
                InitXBRLKindOfFinancialInstitutions();
                InitXbrlKeyFiscal();
                IsInitializing = false;
            }
    
            #endregion
    
    
            #region Implementierung IXBRLNames
    
            /// <summary>
            /// Identifies the taxonomy version this table serves.
            /// </summary>
            public override EBilanzVersionen Version => EBilanzVersionen.E507R22;
    
            #endregion
        }
    }
}
