/*
 * Answers taxonomy-specific questions for one XBRL version by overriding two base-class hooks.
 * StGew40Prozent is a fixed name check. GetChoiceItems checks its input, then sends EBilanz and
 * DiFin requests to private filters that narrow a choice element's children by the element's GCD
 * key and, for DiFin, by the Abschlussart. Each filter returns true with its own list when it has
 * a rule for that key. Otherwise it returns false with an empty list, and the request goes on to
 * the base implementation. The only lookups are GetXbrlKeyGcd and GetXbrlBranche, which resolve
 * elements to keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Xbrl
{
    /// <summary>
    /// Definition der XBRL-Schlüssel für Taxonomien der Datenübermittlungsverordnung 2020 (DÜV 2020), gültig ab 01.01.2021.
    /// </summary>
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        #region Class: XBRLNames65

        /// <summary>
        /// Definition der XBRL-Schlüssel für Taxonomien der Datenübermittlungsverordnung 2020 (DÜV 2020), gültig ab 01.01.2021.
        /// </summary>
        private partial class XBRLNames65 : XBRLNames
        {
            #region Functions: GetCorrespondingValue & Searches

            /// <summary>
            /// Prüfung, ob eine StGew40-Obergruppe vorliegt.
            /// </summary>
            /// <param name="xn">Element</param>
            /// <returns>true für Untergruppe der Obergruppe StGew40 Prozent, false wenn nicht</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool StGew40Prozent(XBRLName xn)
            {
                // The null check comes before any NameOriginal access. The result is an exact,
                // case-sensitive string comparison against four fixed original names, and any
                // other element, including names with similar prefixes, yields false.
                if (xn == null)
                {
                    throw new ArgumentNullException(nameof(xn));
                }

                // GCD Taxonomie 6.5
                return
                    xn.NameOriginal == "fpl.deductions.taxFreeProfitsEStG3_40"
                    || xn.NameOriginal == "fpl.additions.nonDeductableDeductionsESTG3c.sub2"
                    || xn.NameOriginal == "cbaF.deductions.taxFreeProfitsEStG3_40_SolmeRexG8b"
                    || xn.NameOriginal == "cbaF.additions.nonDeductableDeductionsEStG3c_2_SolmeRexG8b"
                    ;
            }

            /// <summary>
            /// Untergruppen des Auswahlelements anhand eines beliebigen Elements in der Auswahl
            /// Beispiel: GCD-Taxonomie 6.5: In der Struktur "XbrlKeyGcd.IDArtDesBerichtJahresabschluss" ist die "Artdesbericht" enthalten, 
            /// jedoch kann auch von "XbrlKeyGcd.IDArtDesBerichtEinnahmenueberschussrechnung" oder auch "XbrlKeyGcd.IDArtDesBerichtSonstiges" auf alle Elemente der Auswahl zugegriffen werden.
            /// </summary>
            /// <param name="xn">Element</param>
            /// <param name="program">XBRL-Programm</param>
            /// <param name="abschluss">Abschlussart</param>
            /// <returns>Liste mit Untergruppen oder unverändert</returns>
            public override IEnumerable<XBRLName> GetChoiceItems(XBRLName xn, XbrlPrograms program, Abschlussarten abschluss)
            {
                if (xn == null)
                {
                    throw new ArgumentNullException(nameof(xn));
                }

                // Only SingleChoice and MultipleChoice elements are accepted; any other data type
                // throws, so callers must check DataType before asking for choice items.
                if (xn.DataType != XBRLTypes.SingleChoice && xn.DataType != XBRLTypes.MultipleChoice)
                {
                    throw new ArgumentException("Es wurde kein Auswahlelement angegeben.", nameof(xn));
                }

                // A helper's list is used only when the helper returns true; when it returns false
                // its empty list is discarded. Programs other than EBilanz and DiFin get no
                // specific filtering.
                if (program == XbrlPrograms.EBilanz)
                {
                    if (GetChoiceItemsEBilanz(xn, out List<XBRLName> l1))
                    {
                        return l1;
                    }
                }
                else if (program == XbrlPrograms.DiFin)
                {
                    if (GetChoiceItemsDiFin(xn, abschluss, out List<XBRLName> l2))
                    {
                        return l2;
                    }
                }

                // Reached when the program has no specific rule or the helper has none for this
                // key; the base implementation then decides the result.
                return base.GetChoiceItems(xn, program, abschluss);
            }

            /// <summary>
            /// Spezifische Methode
            /// </summary>
            /// <param name="xn"></param>
            /// <param name="l"></param>
            /// <returns>true: Berichtsform spezifische Behandlung; false: alle Berichtsformen</returns>
            private bool GetChoiceItemsEBilanz(XBRLName xn, out List<XBRLName> l)
            {
                // The key of the choice element itself selects the branch; the same variable is
                // later reused to hold each child's key.
                XbrlKeyGcd xkGcd = GetXbrlKeyGcd(xn);
                if (xkGcd == XbrlKeyGcd.Berichtsbestandteile)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName item in xn.Childs)
                    {
                        // This bit test drops any child flagged as not permitted for submission to
                        // the Finanzverwaltung before any key or name check runs.
                        if ((item.NotPermittedFor & XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung) != 0)
                        {
                            // nur für Unternehmensregister und/oder Bundesanzeiger
                            continue;
                        }

                        xkGcd = GetXbrlKeyGcd(item);
                        // These three keys are removed even when the child is permitted for
                        // submission.
                        if (xkGcd == XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG
                            || xkGcd == XbrlKeyGcd.BerichtsbestandteileEUEB
                            || xkGcd == XbrlKeyGcd.BerichtsbestandteileEUES)
                        {
                            continue;
                        }

                        // A continue inside this switch applies to the enclosing foreach, so any
                        // child whose original name matches one of the ten listed names is skipped
                        // rather than added.
                        switch (item.NameOriginal)
                        {
                            case "genInfo.report.id.reportElement.reportElements.L":
                            case "genInfo.report.id.reportElement.reportElements.ZL":
                            case "genInfo.report.id.reportElement.reportElements.BAK":
                            case "genInfo.report.id.reportElement.reportElements.NA":
                            case "genInfo.report.id.reportElement.reportElements.CFS":
                            case "genInfo.report.id.reportElement.reportElements.EKE":
                            case "genInfo.report.id.reportElement.reportElements.SEF":
                            case "genInfo.report.id.reportElement.reportElements.SB":
                            case "genInfo.report.id.reportElement.reportElements.ARB":
                            case "genInfo.report.id.reportElement.reportElements.S":
                                continue;
                            default:
                                // The break only leaves the switch, so a child that passed every
                                // filter falls through to be added.
                                break;
                        }

                        //Änderungen aus der Taxonomie 6.2: 
                        // Berichtsbestandteil EUEB (7) und EUES (8) entfernt
                        // Berichtsbestandteil => Abschlussbestandteil

                        l.Add(item);
                    }
                    // True is returned even if every child was filtered out, so the caller gets an
                    // empty list and the base implementation is never consulted for
                    // Berichtsbestandteile.
                    return true;
                }

                // For these seven keys only the permission flag filters the children, and the
                // children keep their original order.
                if (xkGcd == XbrlKeyGcd.UnternehmensinformationRechtsform
                    || xkGcd == XbrlKeyGcd.UnternehmensinformationFruehereRechtsform
                    || xkGcd == XbrlKeyGcd.IdentifikationKonsolidierungsumfang
                    || xkGcd == XbrlKeyGcd.GuVFormat
                    || xkGcd == XbrlKeyGcd.Bilanzierungsstandard
                    || xkGcd == XbrlKeyGcd.Bilanzart
                    || xkGcd == XbrlKeyGcd.IdentifikationArtDesBerichts)
                {
                    l = new List<XBRLName>();

                    //Änderungen aus der Taxonomie 6.2: 
                    // Entität "Bilanzierungsstandard" für eEB nicht mehr zulässigen XBRL-Elemente entfernen
                    foreach (XBRLName item in xn.Childs)
                    {
                        if ((item.NotPermittedFor & XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung) == 0)
                        {
                            l.Add(item);
                        }
                    }
                    return true;
                }

                // No EBilanz rule for this key: an empty list with false makes GetChoiceItems
                // defer to the base implementation.
                l = new List<XBRLName>();
                return false;
            }

            /// <summary>
            /// Spezifische Methode
            /// </summary>
            /// <param name="xn"></param>
            /// <param name="l"></param>
            /// <returns>true: Berichtsform spezifische Behandlung; false: alle Berichtsformen</returns>
            private bool GetChoiceItemsDiFin(XBRLName xn, Abschlussarten abschluss, out List<XBRLName> l)
            {
                XbrlKeyGcd xkGcd = GetXbrlKeyGcd(xn);
                // For Abschlussarten.Guv only children keyed EUER are kept; for every other
                // Abschlussart only children keyed JA are kept.
                if (xkGcd == XbrlKeyGcd.IdentifikationArtDesBerichts)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName item in xn.Childs)
                    {
                        xkGcd = GetXbrlKeyGcd(item);
                        //Nur Einnahmen-Ueberschuss-Rechnung
                        if (abschluss == Abschlussarten.Guv)
                        {
                            if (xkGcd == XbrlKeyGcd.IdentifikationArtDesBerichtsEUER)
                            {
                                l.Add(item);
                            }
                        }
                        else
                        {
                            if (xkGcd == XbrlKeyGcd.IdentifikationArtDesBerichtsJA)
                            {
                                l.Add(item);
                            }
                        }
                    }
                    return true;
                }
                else if (xkGcd == XbrlKeyGcd.Berichtsbestandteile)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName item in xn.Childs)
                    {
                        xkGcd = GetXbrlKeyGcd(item);
                        //Nur Einnahmen-Ueberschuss-Rechnung
                        if (abschluss == Abschlussarten.Guv)
                        {
                            // BerichtsbestandteileAndere is kept in both branches. Guv adds EUEB
                            // and EUES, while other Abschlussarten add the balance sheet, opening
                            // balance sheet without GuV, GuV, Ergebnisverwendung and
                            // KontensaldenZuPosition components.
                            if (xkGcd == XbrlKeyGcd.BerichtsbestandteileEUEB
                                || xkGcd == XbrlKeyGcd.BerichtsbestandteileEUES
                                || xkGcd == XbrlKeyGcd.BerichtsbestandteileAndere)
                            {
                                l.Add(item);
                            }
                        }
                        else
                        {
                            if (xkGcd == XbrlKeyGcd.BerichtsbestandteileBilanz
                                || xkGcd == XbrlKeyGcd.BerichtsbestandteileEroeffnungsbilanzOhneGuV
                                || xkGcd == XbrlKeyGcd.BerichtsbestandteileGuv
                                || xkGcd == XbrlKeyGcd.BerichtsbestandteileErgebnisverwendung
                                || xkGcd == XbrlKeyGcd.BerichtsbestandteileKontensaldenZuPosition
                                || xkGcd == XbrlKeyGcd.BerichtsbestandteileAndere
                                )
                            {
                                l.Add(item);
                            }
                        }
                    }
                    return true;
                }
                else if (xkGcd == XbrlKeyGcd.Bilanzart)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName item in xn.Childs)
                    {
                        // For Abschlussarten.Guv nothing is ever added, so the Bilanzart choice
                        // comes back as an empty list but with true, and the base list is not
                        // used.
                        xkGcd = GetXbrlKeyGcd(item);
                        //Alle außer Einnahmen-Ueberschuss-Rechnung
                        if (abschluss != Abschlussarten.Guv)
                        {
                            // Sporadische (einzige) oder regelmäßige (erstmalige) Einreichung
                            if (xkGcd == XbrlKeyGcd.BilanzartJahresabschluss
                                || xkGcd == XbrlKeyGcd.BilanzartEroeffnungsbilanz
                                || item.NameOriginal == "genInfo.report.id.statementType.statementType.ZW"
                                || item.NameOriginal == "genInfo.report.id.statementType.statementType.UJ"
                                || item.NameOriginal == "genInfo.report.id.statementType.statementType.S")
                            {
                                // A child is kept if it matches either of two keys or one of three
                                // fixed original names, so elements without a GCD key can still
                                // qualify.
                                l.Add(item);
                            }
                        }
                    }
                    return true;
                }
                else if (xkGcd == XbrlKeyGcd.Branchen || xkGcd == XbrlKeyGcd.BrancheFuehrend)
                {
                    // Records whether this is the leading industry choice, because that one is
                    // emptied entirely for Guv, while the plain Branchen choice is not.
                    bool bfuehrend = xkGcd == XbrlKeyGcd.BrancheFuehrend;

                    l = new List<XBRLName>();
                    foreach (XBRLName item in xn.Childs)
                    {
                        //Einnahmen-Ueberschuss-Rechnung und BrancheFuehrend: keine Auswahl
                        if (abschluss == Abschlussarten.Guv && bfuehrend == true)
                        {
                            // Example: with Abschlussarten.Guv and BrancheFuehrend, every child is
                            // skipped and true is returned with an empty list.
                            continue;
                        }

                        // The industry is resolved from the child's original name, and only
                        // Kerntaxonomie and LUF children are kept; all other industries are
                        // removed.
                        XBRLBranchen branche = GetXbrlBranche(item.NameOriginal);
                        if (branche == XBRLBranchen.Kerntaxonomie || branche == XBRLBranchen.LUF)
                        {
                            l.Add(item);
                        }
                    }
                    return true;
                }
                else if (xkGcd == XbrlKeyGcd.GuVFormat)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName item in xn.Childs)
                    {
                        xkGcd = GetXbrlKeyGcd(item);
                        // Unlike the other branches, this filter ignores the Abschlussart and
                        // always keeps only the total cost and cost of sales formats.
                        if (xkGcd == XbrlKeyGcd.GuVFormatGesamtkostenverfahren
                            || xkGcd == XbrlKeyGcd.GuVFormatUmsatzkostenverfahren)
                        {
                            l.Add(item);
                        }
                    }
                    return true;
                }
                else if (xkGcd == XbrlKeyGcd.Bilanzierungsstandard)
                {
                    l = new List<XBRLName>();
                    foreach (XBRLName item in xn.Childs)
                    {
                        xkGcd = GetXbrlKeyGcd(item);
                        // For Abschlussarten.Guv no standard is added, giving an empty list.
                        // Otherwise only the commercial law, Einheitsbilanz and tax law standards
                        // pass.
                        if (abschluss != Abschlussarten.Guv)
                        {
                            //Nur HGB, EBilanz oder Steuerrecht
                            if (xkGcd != XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht
                                && xkGcd != XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz
                                && xkGcd != XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht)
                            {
                                continue;
                            }
                            l.Add(item);
                        }
                    }
                    return true;
                }
                else if (xkGcd == XbrlKeyGcd.IdentifikationKonsolidierungsumfang)
                {
                    // Only Guv gets a specific answer here. For other Abschlussarten execution
                    // falls through to the shared false return, so the base implementation
                    // supplies the items.
                    if (abschluss == Abschlussarten.Guv)
                    {
                        // This overload resolves a key to its element. If the taxonomy has no
                        // element for the key, item is null, and the result falls through to false
                        // as well.
                        XBRLName item = GetXbrlKeyGcd(XbrlKeyGcd.IdentifikationKonsolidierungsumfangNichtEinzel);
                        if (item != null)
                        {
                            l = new List<XBRLName>();
                            // Guv reports are restricted to exactly one option, the
                            // non-single-entity consolidation scope.
                            l.Add(item);
                            return true;
                        }
                    }
                }

                // This is the shared fallback for keys without a DiFin rule and for the unresolved
                // consolidation case. It returns an empty list with false so that GetChoiceItems
                // defers to the base implementation.
                l = new List<XBRLName>();
                return false;
            }

            #endregion
        }
        #endregion
    }
}
