/*
 * Fills two lookup tables for the genInfo taxonomy elements. InitXbrlKeyGcd asks TryGetXbrl for
 * one dotted taxonomy path per XbrlKeyGcd value. When a path resolves, it stores the returned
 * XBRLName in gcdKeysEnum under that enum value. A path that does not resolve is skipped without
 * error, so gcdKeysEnum holds only the subset the consulted taxonomy contains. After every lookup
 * has run, the method walks gcdKeysEnum and fills gcdKeysString with the reverse direction, from
 * each stored name's Path back to its enum value. Code that resolves a genInfo element by enum
 * value or by path therefore needs this method to have finished first, and must handle keys that
 * were never added.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Xbrl
{
    /// <summary>
    ///     A collection of <see cref="XBRLName"/> structs.
    /// </summary>
    public abstract partial class XBRLNames : IEnumerable<XBRLName>, IEnumerable
    {
        private partial class XBRLNames64 : XBRLNames
        {
            /// <summary>
            /// Runs one guarded lookup per genInfo element in a fixed sequence, then derives the
            /// path-to-key table from whatever was stored. No lookup depends on another's result,
            /// so the sequence only decides insertion order. The XBRLName values are exactly what
            /// TryGetXbrl returns, and both tables expose those values unchanged. Because the
            /// method is protected and virtual, a derived class may override it. An override that
            /// does not call this implementation leaves both tables without these entries.
            /// </summary>
            protected virtual void InitXbrlKeyGcd()
            {
                // ESt 1A (EKS)
                // Bilanzart - Steuerliche Bilanzierung bei PersG/Mitunternehmern
                if (TryGetXbrl("genInfo.report.id.statementType.tax", out XBRLName name))
                {
                    // The out variable declared in this first condition is scoped to the whole
                    // method body, so every later lookup overwrites the same name. A value is
                    // stored only inside the block whose lookup has just succeeded, never one left
                    // over from an earlier call.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMituntern, name);
                }

                // Bilanzart - Steuerliche Bilanzierung bei PersG/Mitunternehmern - Gesamthandsbilanz
                if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.GHB", out name))
                {
                    // The tax statement-type options are children of the statementType.tax path
                    // above. Each option gets its own key, and any one of them can be present even
                    // when the parent or its siblings are missing.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternGesamthandsbilanz, name);
                }

                // Bilanzart - Steuerliche Bilanzierung bei PersG/Mitunternehmern - Sonderbilanz
                if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.SB", out name))
                {
                    // Looked up independently of the Gesamthandsbilanz entry. If the SB path is
                    // missing, only this key stays unmapped and the neighbouring keys are
                    // unaffected.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternSonderbilanz, name);
                }

                // Bilanzart - Steuerliche Bilanzierung bei PersG/Mitunternehmern - Ergänzungsbilanz
                if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.EB", out name))
                {
                    // The EB code appears again under reportElements and under
                    // statementType.statementType further down. Those are different full paths
                    // passed in separate lookups and stored under different keys.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternErgänzungsbilanz, name);
                }

                // Berichtsbestandteile
                if (TryGetXbrl("genInfo.report.id.reportElement", out name))
                {
                    // Parent element of the report components. The blocks that follow map its
                    // individual reportElements options to separate keys, so a consumer can
                    // address either the group element or a single option.
                    gcdKeysEnum.Add(XbrlKeyGcd.Berichtsbestandteile, name);
                }

                // Berichtsbestandteile - Eröffnungsbilanz ohne GuV
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EB", out name))
                {
                    // Worked case: suppose the taxonomy has ...reportElements.EB but not
                    // ...reportElements.B. Then this key is stored and BerichtsbestandteileBilanz
                    // stays absent from gcdKeysEnum. Only the EB name's path later appears in
                    // gcdKeysString.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEroeffnungsbilanzOhneGuV, name);
                }

                // Berichtsbestandteile - Bilanz
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.B", out name))
                {
                    // Only the full path separates option code B from the other short codes in
                    // this group, such as S and H further down.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileBilanz, name);
                }

                // Berichtsbestandteile - GuV
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuV", out name))
                {
                    // Stored independently of the GuVMicroBilG option below, which is its own
                    // lookup with its own key even though both paths share this prefix.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuv, name);
                }

                // Berichtsbestandteile - Ergebnisverwendung
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EV", out name))
                {
                    // The EV option is a child of reportElements. The allocation.incomeUse element
                    // below is a different branch of reportElement and gets a different key.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileErgebnisverwendung, name);
                }

                // Berichtsbestandteile - Steuerliche Überleitungsrechnung
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.STU", out name))
                {
                    // As with every reportElements child, an absent STU path leaves this key out
                    // of both tables instead of storing a default.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheUeberleitungsrechnung, name);
                }

                // Berichtsbestandteile - Steuerliche Gewinnermittlung
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGE", out name))
                {
                    // SGEP and SGEB below are separate lookups with their own keys. They are not
                    // found through this SGE entry.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlung, name);
                }

                // Berichtsbestandteile - Steuerliche Gewinnermittlung Personengesellschaften
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEP", out name))
                {
                    // The partnership variant is a lookup of its own on the path ending in SGEP.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungPersonengesellschaften, name);
                }

                // Berichtsbestandteile - Steuerliche Gewinnermittlung für besondere Fälle
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEB", out name))
                {
                    // Third of the profit-computation variants, each stored under a separate enum
                    // key.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungBesondereFaelle, name);
                }

                // Berichtsbestandteile - Kapitalkontenentwicklung Personenhandgesellschaften
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.KKE", out name))
                {
                    // The enum member serves only as the dictionary key. Whether anything is
                    // stored depends on the path string alone.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileKapitalkontenentwicklungPersonhandgesel, name);
                }

                // Berichtsbestandteile - GuV MicroBilG
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuVMicroBilG", out name))
                {
                    // A separate lookup from the plain GuV option above, even though this path
                    // extends that option's path.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG, name);
                }

                // Berichtsbestandteile - Einnahmen-Überschuss-Rechnung (EÜR)
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUEB", out name))
                {
                    // EUEB lives under reportElements. It is unrelated to the EUE option under
                    // reportType further down, which maps to a different key.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEUEB, name);
                }

                // Berichtsbestandteile - Einnahmen-Überschuss-Summierungsaufstellung
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUES", out name))
                {
                    // The summary option is stored under its own key next to EUEB. Either one can
                    // be present without the other.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEUES, name);
                }

                // Berichtsbestandteile - Anlagenspiegel, Brutto-Darstellung
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.BAL", out name))
                {
                    // A missing BAL path leaves this key out rather than storing a placeholder
                    // name.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAnlagenspiegelBrutto, name);
                }

                // Berichtsbestandteile - Anlagenverzeichnis
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.AV", out name))
                {
                    // Looked up by its full path, like every other entry in this method.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAnlagenverzeichnis, name);
                }

                // Berichtsbestandteile - Andere
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.S", out name))
                {
                    // This S code belongs to reportElements. The S paths under companyId and
                    // incomeStatementFormat further down are separate lookups for different keys.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAndere, name);
                }

                // Berichtsbestandteile - Kontensalden zu Position
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.KS", out name))
                {
                    // The KS option is mapped like its siblings. Its presence depends only on
                    // whether TryGetXbrl finds the path.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileKontensaldenZuPosition, name);
                }

                // Berichtsbestandteile - Angaben unterhalb der Bilanz
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.H", out name))
                {
                    // The H option uses the same reportElements prefix and is stored under its own
                    // key.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAngabenUnterhalbBilanz, name);
                }

                // Berichtsbestandteile - Steuerlicher Betriebsvermögensvergleich
                if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.BVV", out name))
                {
                    // Last of the reportElements options. Nothing after it depends on which of
                    // them were found.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicherBetriebsvermoegensvergleich, name);
                }

                // Bilanz enthält Ausweis des Bilanzgewinns
                if (TryGetXbrl("genInfo.report.id.incomeStatementendswithBalProfit", out name))
                {
                    // This path sits directly under genInfo.report.id rather than under
                    // reportElement. It is a sibling of the report-component group, not one of its
                    // options.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzEnthaeltAusweisDesBilanzgwinns, name);
                }

                // Allokation der Egebnisverwendung
                if (TryGetXbrl("genInfo.report.id.reportElement.allocation.incomeUse", out name))
                {
                    // incomeUse is reached through reportElement.allocation, a sub-branch separate
                    // from the reportElements options above.
                    gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendung, name);
                }

                // Allokation der Egebnisverwendung - Allocation of income use ends with loss brought forward or loss carried forward
                if (TryGetXbrl("genInfo.report.id.reportElement.allocation.reportElementsLayout.EG", out name))
                {
                    // EG lives under allocation.reportElementsLayout, not under incomeUse. The two
                    // allocation keys are therefore looked up and stored independently.
                    gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendungErgAlsGuV, name);
                }

                // Bericht gehört zu - Name Gesamthand
                if (TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.name", out name))
                {
                    // First compound path: two dotted segments joined by a slash, passed to
                    // TryGetXbrl unchanged. gcdKeysString is later filled from the stored name's
                    // Path, not from this literal string.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuNameGesamthand, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.1.9 HRN
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.HRN", out name))
                {
                    // The companyId.HRN segment appears again here after the accordingTo.idNo
                    // prefix and, further down, under company.id.idNo and parent.idNo. Each prefix
                    // maps to a different key, so three HRN entries can coexist.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuHandelsregisternummer, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.3.9 ST13
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.ST13", out name))
                {
                    // ST13 in the accordingTo group. The company-level and parent-level ST13
                    // lookups below map to their own keys.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuernummer, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.4.9 BFN
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BF4", out name))
                {
                    // The lookup path ends in BF4, and that string alone decides whether this key
                    // is stored.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesfinanzamtnummer, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.5.9 UID
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.UID", out name))
                {
                    // UID identifier of the accordingTo group, stored under the enum member as it
                    // is spelled.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertUStIdNr, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.6.9 STWID
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.STWID", out name))
                {
                    // A failed STWID lookup leaves only this key unmapped; the neighbouring
                    // identifier entries are unaffected.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuerlicheWIdNr, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.7.9 BKN
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BKN", out name))
                {
                    // BKN identifier, using the same slash-joined shape as its neighbours.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKonzernnummer, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.8.9 BUN
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BUN", out name))
                {
                    // BUN identifier of the accordingTo group.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKreditnehmernummer, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.10.9 IN
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.IN", out name))
                {
                    // These identifier blocks are independent of each other, so their order
                    // affects only insertion order.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuIndividuelleKennnumer, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.11.9 EN
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.EN", out name))
                {
                    // EN identifier of the accordingTo group.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerEmpfaenger, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.12.9 SN
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.SN", out name))
                {
                    // SN identifier of the accordingTo group.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerSender, name);
                }

                // Bericht gehört zu - Name Gesamthand - 2.9.9 S
                if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.S", out name))
                {
                    // The catch-all S identifier comes after the specific ones. Moving it would
                    // change nothing but insertion order.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAndereKennnummer, name);
                }

                // Bericht gehört zu - Stichtag der Gesamthand
                if (TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.yearEnd", out name))
                {
                    // Uses the same slash-joined form as the name entry of this group, with
                    // accordingTo as the first segment.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAbschlussstichtagGesamthand, name);
                }

                // Unternehmenskennummern - 2.1 HRN
                if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.HRN", out name))
                {
                    // Company-level HRN. Its prefix is company.id.idNo, so it is stored under a
                    // key of its own, apart from the accordingTo and parent HRN keys.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernHandelsregisternummer, name);
                }

                // Unternehmenskennummern - 2.3 ST13
                if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.ST13", out name))
                {
                    // Company-level ST13 lookup, independent of the accordingTo ST13 entry above.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernSteuernummer, name);
                }

                // Unternehmenskennummern - 2.4 BFN
                if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.BF4", out name))
                {
                    // A path ending in BF4 again, here with the company.id.idNo prefix, mapped to
                    // its own key.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernBundesfinanzamtnummer, name);
                }

                // Bilanzierungsstandard
                if (TryGetXbrl("genInfo.report.id.accountingStandard", out name))
                {
                    // Parent element of the accounting standard. Its three options follow as
                    // separate keys, and any combination of them may resolve.
                    gcdKeysEnum.Add(XbrlKeyGcd.Bilanzierungsstandard, name);
                }

                // Bilanzierungsstandard - Deutsches Handelsrecht
                if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HGBM", out name))
                {
                    // HGBM option, under the doubled accountingStandard.accountingStandard
                    // segment.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht, name);
                }

                // Bilanzierungsstandard - Deutsches Steuerrecht
                if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.AO", out name))
                {
                    // AO option, stored independently of HGBM and HAOE.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht, name);
                }

                // Bilanzierungsstandard - Deutsches Handelsrecht / Einheitsbilanz
                if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HAOE", out name))
                {
                    // HAOE option, the last of the accounting-standard choices.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz, name);
                }

                // GuV-Format
                if (TryGetXbrl("genInfo.report.id.incomeStatementFormat", out name))
                {
                    // Looked up here as a plain path. The options below use the slash-joined form
                    // with this same path as their first segment.
                    gcdKeysEnum.Add(XbrlKeyGcd.GuVFormat, name);
                }

                // GuV-Format - GKV
                if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.GKV", out name))
                {
                    // GKV option. Its first segment is the parent path mapped just above.
                    gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatGesamtkostenverfahren, name);
                }

                // GuV-Format - UKV
                if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.UKV", out name))
                {
                    // UKV option, stored independently of GKV.
                    gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatUmsatzkostenverfahren, name);
                }

                // GuV-Format - Andere
                if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.S", out name))
                {
                    // S option of the income-statement format, kept apart from the reportElements
                    // and companyId S codes.
                    gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatAndere, name);
                }

                // Branchen
                if (TryGetXbrl("genInfo.report.id.specialAccountingStandard", out name))
                {
                    // The specialAccountingStandard path feeds the Branchen key.
                    gcdKeysEnum.Add(XbrlKeyGcd.Branchen, name);
                }

                // Branche führend
                if (TryGetXbrl("genInfo.report.id.mainAccountingStandard", out name))
                {
                    // mainAccountingStandard is a sibling of the path above, not its child, and is
                    // looked up on its own.
                    gcdKeysEnum.Add(XbrlKeyGcd.BrancheFuehrend, name);
                }

                // Börsennotierung
                if (TryGetXbrl("genInfo.company.id.stockExch", out name))
                {
                    // stockExch sits under company.id, not report.id like the surrounding
                    // identification entries.
                    gcdKeysEnum.Add(XbrlKeyGcd.Boersennotierung, name);
                }

                // Identifikation - Art des Berichts
                if (TryGetXbrl("genInfo.report.id.reportType", out name))
                {
                    // reportType parent. The JA and EUE options below are slash-joined with this
                    // path as their first segment.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichts, name);
                }

                // Identifikation - Art des Berichts - JA
                if (TryGetXbrl("genInfo.report.id.reportType/genInfo.report.id.reportType.reportType.JA", out name))
                {
                    // JA option of reportType.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichtsJA, name);
                }

                // Identifikation - Art des Berichts - EUER
                if (TryGetXbrl("genInfo.report.id.reportType/genInfo.report.id.reportType.reportType.EUE", out name))
                {
                    // The path ends in EUE while the key is named EUER. The key stored is simply
                    // the enum member passed here.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichtsEUER, name);
                }

                // Identifikation - Fertig-Status
                if (TryGetXbrl("genInfo.report.id.reportStatus", out name))
                {
                    // reportStatus parent of the final and preliminary options.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatus, name);
                }

                // Identifikation - Fertig-Status - endgültig
                if (TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.E", out name))
                {
                    // E option of reportStatus. The revisionStatus E further down is a different
                    // path with a different key.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusEndgueltig, name);
                }

                // Identifikation - Fertig-Status - vorläufig
                if (TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.V", out name))
                {
                    // V option of reportStatus, stored independently of E.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusVorlaeufig, name);
                }

                // Identifikation - Status Bericht
                if (TryGetXbrl("genInfo.report.id.revisionStatus", out name))
                {
                    // revisionStatus parent. Only one of its options, E, is looked up below.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBericht, name);
                }

                // Identifikation - Status Bericht - "E"
                if (TryGetXbrl("genInfo.report.id.revisionStatus/genInfo.report.id.revisionStatus.revisionStatus.E",
                    out name))
                {
                    // The only revisionStatus option mapped here. Any other revisionStatus options
                    // in the taxonomy get no key from this method.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBerichtErstmalig, name);
                }

                // Identifikation - Konsolidierungsumfang
                if (TryGetXbrl("genInfo.report.id.consolidationRange", out name))
                {
                    // consolidationRange parent of the five consolidation options that follow.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfang, name);
                }

                // Identifikation - Konsolidierungsumfang - nicht konsolidiert
                if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.EA",
                    out name))
                {
                    // EA option of consolidationRange.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangNichtEinzel, name);
                }

                // Identifikation - Konsolidierungsumfang - Konzernabschluss
                if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KA",
                    out name))
                {
                    // KAI and KAW below are separate lookups, not found through this KA entry.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschluss, name);
                }

                // Identifikation - Konsolidierungsumfang - Konzernabschluss Inland
                if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAI",
                    out name))
                {
                    // KAI option, looked up on its own.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussInland, name);
                }

                // Identifikation - Konsolidierungsumfang - Konzernabschluss Welt
                if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAW",
                    out name))
                {
                    // KAW option, stored under its own key.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussWelt, name);
                }

                // Identifikation - Konsolidierungsumfang - Teilkonzernabschluss
                if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.TKA",
                    out name))
                {
                    // TKA option, last of the consolidation-range choices.
                    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangTeilkonzernabschluss, name);
                }

                // Firmensitz - Straße
                if (TryGetXbrl("genInfo.company.id.location.street", out name))
                {
                    // Registered-seat address fields sit under company.id.location, and each field
                    // is a separate lookup.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzStrasse, name);
                }

                // Firmensitz - Hausnummer
                if (TryGetXbrl("genInfo.company.id.location.houseNo", out name))
                {
                    // The adress branch below repeats the same field names under another prefix
                    // and maps them to different keys.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzHausnummer, name);
                }

                // Firmensitz - PLZ
                if (TryGetXbrl("genInfo.company.id.location.zipCode", out name))
                {
                    // zipCode of the registered seat.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzPLZ, name);
                }

                // Firmensitz - Ort
                if (TryGetXbrl("genInfo.company.id.location.city", out name))
                {
                    // city of the registered seat.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzOrt, name);
                }

                // Firmensitz - Land
                if (TryGetXbrl("genInfo.company.id.location.country", out name))
                {
                    // The isoCode entry below is a child path of this one and is looked up
                    // separately.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzLand, name);
                }

                // Firmensitz - ISO-Code
                if (TryGetXbrl("genInfo.company.id.location.country.isoCode", out name))
                {
                    // Child of the country path above. Either one can be stored without the other.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzIsoCode, name);
                }

                // Geschäftsleitungsanschrift - Straße
                if (TryGetXbrl("genInfo.company.id.adress.street", out name))
                {
                    // The path segment is spelled adress. That string, not the enum name, is what
                    // TryGetXbrl receives.
                    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftStrasse, name);
                }

                // Geschäftsleitungsanschrift - Hausnummer
                if (TryGetXbrl("genInfo.company.id.adress.houseNo", out name))
                {
                    // houseNo under adress, kept apart from the location houseNo above.
                    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftHausnummer, name);
                }

                // Geschäftsleitungsanschrift - PLZ
                if (TryGetXbrl("genInfo.company.id.adress.zipCode", out name))
                {
                    // zipCode under adress.
                    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftPLZ, name);
                }

                // Geschäftsleitungsanschrift - Ort
                if (TryGetXbrl("genInfo.company.id.adress.city", out name))
                {
                    // city under adress.
                    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftOrt, name);
                }

                // Geschäftsleitungsanschrift - Land
                if (TryGetXbrl("genInfo.company.id.adress.country", out name))
                {
                    // country under adress. Its isoCode child follows as a separate lookup.
                    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftLand, name);
                }

                // Geschäftsleitungsanschrift - ISO-Code
                if (TryGetXbrl("genInfo.company.id.adress.country.isoCode", out name))
                {
                    // isoCode child of the adress country path.
                    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftIsoCode, name);
                }

                // Firmen-Website
                if (TryGetXbrl("genInfo.company.id.internet.url", out name))
                {
                    // The description below shares the internet prefix but is its own entry.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsite, name);
                }

                // Firmen-Website - Beschreibung
                if (TryGetXbrl("genInfo.company.id.internet.description", out name))
                {
                    // internet.description, independent of the url entry.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsiteBeschreibung, name);
                }

                // Firma - Kontaktadresse Person - Name
                if (TryGetXbrl("genInfo.company.id.contactAddress.person.name", out name))
                {
                    // Contact-person fields sit under contactAddress.person.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonName, name);
                }

                // Firma - Kontaktadresse Person - Telefon
                if (TryGetXbrl("genInfo.company.id.contactAddress.person.phone", out name))
                {
                    // phone of the contact person.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonTelefon, name);
                }

                // Firma - Kontaktadresse Person - Internatadresse
                if (TryGetXbrl("genInfo.company.id.contactAddress.person.eMail", out name))
                {
                    // The eMail segment maps to the Mail key.
                    gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonMail, name);
                }

                // Unternehmensinformationen - Name des Unternehmens oder Name, Vorname bzw. Namensbestandteile
                if (TryGetXbrl("genInfo.company.id.name", out name))
                {
                    // The firstName lookup below is separate, so a taxonomy may supply the name
                    // without the first name or the other way round.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenNameDesUnternehmens, name);
                }

                // Unternehmensinformationen - Vorname
                if (TryGetXbrl("genInfo.company.id.firstName", out name))
                {
                    // firstName under company.id.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenVorname, name);
                }

                // Unternehmensinformationen - Rechtsform
                if (TryGetXbrl("genInfo.company.id.legalStatus", out name))
                {
                    // formerStatus below is a child of this legalStatus path and has its own key.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationRechtsform, name);
                }

                // Unternehmensinformationen - Frühere Rechtsform
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus", out name))
                {
                    // Child of legalStatus, stored independently of it.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationFruehereRechtsform, name);
                }

                // Unternehmensinformationen - Gründungsdatum
                if (TryGetXbrl("genInfo.company.id.FoundationDate", out name))
                {
                    // The FoundationDate segment is capitalised as written and passed to
                    // TryGetXbrl verbatim.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGruendungsdatum, name);
                }

                // Unternehmensinformationen - Geschäftstätigkeit
                if (TryGetXbrl("genInfo.company.id.business", out name))
                {
                    // business under company.id.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGeschaeftstaetigkeit, name);
                }

                // Unternehmensinformationen - Steuerliche IdNr. 2.13
                if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.STID",
                    out name))
                {
                    // STID uses the company.id.idNo prefix, like the company-level HRN, ST13 and
                    // BF4 lookups above.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenSteuerlIdNr, name);
                }

                // Unternehmensinformationen - Zuordnung Einkunftsart
                if (TryGetXbrl("genInfo.company.id/genInfo.company.id.incomeClassification", out name))
                {
                    // Slash-joined, with company.id as the first segment and incomeClassification
                    // as the second.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationZuordnungEinkunftsart, name);
                }

                // Unternehmensinformationen - Größenklasse
                if (TryGetXbrl("genInfo.company.id.sizeClass", out name))
                {
                    // sizeClass parent of the five size options that follow.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasse, name);
                }

                // Unternehmensinformationen - Größenklasse - Ga 2.7
                if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.GK",
                    out name))
                {
                    // GK option of sizeClass.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseGross, name);
                }

                // Unternehmensinformationen - Größenklasse - Ea 2.7 MK
                if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.MK",
                    out name))
                {
                    // MK option of sizeClass.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseMittel, name);
                }

                // Unternehmensinformationen - Größenklasse - Ea 2.7 KK
                if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.KK",
                    out name))
                {
                    // KK option of sizeClass.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleine, name);
                }

                // Unternehmensinformationen - Größenklasse - Ea 2.7 NK
                if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.NK",
                    out name))
                {
                    // NK option of sizeClass.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKeine, name);
                }

                // Unternehmensinformationen - Größenklasse - Ea 2.7 SolmerexK
                if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.SolmerexK",
                    out name))
                {
                    // The last sizeClass option is looked up by this path string exactly as
                    // written and stored under the Kleinst key.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleinst, name);
                }

                // Registereintrag - Registerart
                if (TryGetXbrl("genInfo.company.id.Incorporation.Type", out name))
                {
                    // Incorporation.Type parent. Its options further down are slash-joined with
                    // this path.
                    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterart, name);
                }

                // Registereintrag - Abteilung
                if (TryGetXbrl("genInfo.company.id.Incorporation.section", out name))
                {
                    // Incorporation.section, a sibling of Type.
                    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAbteilung, name);
                }

                // Registereintrag - Nummer
                if (TryGetXbrl("genInfo.company.id.Incorporation.number", out name))
                {
                    // Incorporation.number.
                    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragNummer, name);
                }

                // Registereintrag - Amtsgericht / Finanzamt
                if (TryGetXbrl("genInfo.company.id.Incorporation.court", out name))
                {
                    // Incorporation.court.
                    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAmtsgericht, name);
                }

                // Registereintrag - Datum der ersten Eintragung
                if (TryGetXbrl("genInfo.company.id.Incorporation.dateOfFirstRegistration",
                    out name))
                {
                    // The register-type options follow this entry, although they are children of
                    // the Type path looked up earlier.
                    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragDatumDerErstenEintragung, name);
                }

                // Registereintrag - Registerart - Häldelsregister
                if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.HR",
                    out name))
                {
                    // HR option of Incorporation.Type.
                    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartHandelsregister, name);
                }

                // Registereintrag - Registerart - Genossenschaftsregister
                if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.GR",
                    out name))
                {
                    // GR option of Incorporation.Type.
                    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartGenossenschaftsregister, name);
                }

                // Registereintrag - Registerart - Partnerschaftsregister
                if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.PR",
                    out name))
                {
                    // PR option of Incorporation.Type.
                    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartPartnerschaftsregister, name);
                }

                // Registereintrag - Registerart - Vereinsregister
                if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.VR",
                    out name))
                {
                    // VR option, the last register type.
                    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartVereinsregister, name);
                }

                // Unternehmensbankverbindung - Kontoinhaber
                if (TryGetXbrl("genInfo.company.id.bankAcct.acctHolderName", out name))
                {
                    // Bank-account fields sit under company.id.bankAcct, each as a separate
                    // lookup.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontoinhaber, name);
                }

                // Unternehmensbankverbindung - Kreditinstitut
                if (TryGetXbrl("genInfo.company.id.bankAcct.bankName", out name))
                {
                    // bankName under bankAcct.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKreditinstitut, name);
                }

                // Unternehmensbankverbindung - Bankleitzahl
                if (TryGetXbrl("genInfo.company.id.bankAcct.bankCode", out name))
                {
                    // bankCode under bankAcct.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBankleitzahl, name);
                }

                // Unternehmensbankverbindung - Kontonummer
                if (TryGetXbrl("genInfo.company.id.bankAcct.acctNo", out name))
                {
                    // acctNo under bankAcct.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontonummer, name);
                }

                // Unternehmensbankverbindung - IBAN
                if (TryGetXbrl("genInfo.company.id.bankAcct.IBAN", out name))
                {
                    // IBAN under bankAcct, independent of the account number and bank code
                    // entries.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungIBAN, name);
                }

                // Unternehmensbankverbindung - BIC
                if (TryGetXbrl("genInfo.company.id.bankAcct.BIC", out name))
                {
                    // BIC, the last bank-account field.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBIC, name);
                }

                // Dokumentenersteller - Firmenname, Name
                if (TryGetXbrl("genInfo.doc.author.compName", out name))
                {
                    // Document-author fields sit under genInfo.doc.author, a branch separate from
                    // company.id.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFirmenname, name);
                }

                // Dokumentenersteller - Straße
                if (TryGetXbrl("genInfo.doc.author.street", out name))
                {
                    // Author street.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerStrasse, name);
                }

                // Dokumentenersteller - Hausnummer
                if (TryGetXbrl("genInfo.doc.author.houseNo", out name))
                {
                    // Author house number.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerHausnummer, name);
                }

                // Dokumentenersteller - PLZ
                if (TryGetXbrl("genInfo.doc.author.zipCode", out name))
                {
                    // Author zipCode.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPostleitzahl, name);
                }

                // Dokumentenersteller - Ort
                if (TryGetXbrl("genInfo.doc.author.city", out name))
                {
                    // Author city.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerOrt, name);
                }

                // Dokumentenersteller - Land
                if (TryGetXbrl("genInfo.doc.author.country", out name))
                {
                    // Author country. Its isoCode child follows separately.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerLand, name);
                }

                // Dokumentenersteller - ISO-Code
                if (TryGetXbrl("genInfo.doc.author.country.isoCode", out name))
                {
                    // isoCode child of the author country.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerIsoCode, name);
                }

                // Dokumentenersteller - Telefon
                if (TryGetXbrl("genInfo.doc.author.phone", out name))
                {
                    // Author phone.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPhone, name);
                }

                // Dokumentenersteller - Fax
                if (TryGetXbrl("genInfo.doc.author.fax", out name))
                {
                    // Author fax.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFax, name);
                }

                // Dokumentenersteller - Internetadresse
                if (TryGetXbrl("genInfo.doc.author.eMail", out name))
                {
                    // Author eMail.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerEMail, name);
                }

                // Dokumentenersteller - Name Ansprechpartner
                if (TryGetXbrl("genInfo.doc.author.name", out name))
                {
                    // The author name is looked up separately from the company name compName
                    // above.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerName, name);
                }

                // Dokumentinformation - Nutzerspezifische Informationen
                if (TryGetXbrl("genInfo.doc.userSpecific", out name))
                {
                    // userSpecific sits directly under genInfo.doc.
                    gcdKeysEnum.Add(XbrlKeyGcd.DokumentinformationNutzerspezInfo, name);
                }

                // Berichtsperiode - Beginn des Wirtschaftjahres
                if (TryGetXbrl("genInfo.report.period.fiscalYearBegin", out name))
                {
                    // Reporting-period dates come from genInfo.report.period. The fiscal-year and
                    // report-period pairs are separate lookups.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahres, name);
                }

                // Berichtsperiode - Ende des Wirtschaftjahres
                if (TryGetXbrl("genInfo.report.period.fiscalYearEnd", out name))
                {
                    // End of the fiscal year, independent of its beginning.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahres, name);
                }

                // Berichtsperiode - Beginn des Wirtschaftsjahrs - Vorjahr
                if (TryGetXbrl("genInfo.report.period.fiscalPreviousYearBegin", out name))
                {
                    // Previous-year beginning, stored under the Vj key.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahresVj, name);
                }

                // Berichtsperiode - Ende des Wirtschaftsjahrs - Vorjahr
                if (TryGetXbrl("genInfo.report.period.fiscalPreviousYearEnd", out name))
                {
                    // Previous-year end.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahresVj, name);
                }

                // Berichtsperiode - Beginn der Berichtsperiode
                if (TryGetXbrl("genInfo.report.period.reportPeriodBegin", out name))
                {
                    // Beginning of the reporting period, kept apart from the fiscal-year dates.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDerBerichtsperiode, name);
                }

                // Berichtsperiode - Ende der Berichtsperiode
                if (TryGetXbrl("genInfo.report.period.reportPeriodEnd", out name))
                {
                    // End of the reporting period.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDerBerichtsperiode, name);
                }

                // Berichtsperiode - Bilanzstichtag
                if (TryGetXbrl("genInfo.report.period.balSheetClosingDate", out name))
                {
                    // Balance-sheet closing date.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtag, name);
                }

                // Berichtsperiode - Bilanzstichtag Vorjahr
                if (TryGetXbrl("genInfo.report.period.balSheetClosingDatePreviousYear", out name))
                {
                    // Previous-year closing date, a separate path from the current one.
                    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtagVj, name);
                }

                // Erstellungsbescheinigung - Ort der Erstellung
                if (TryGetXbrl("genInfo.report.preparationAttestation.city", out name))
                {
                    // preparationAttestation.city sits under genInfo.report, not under the author
                    // branch.
                    gcdKeysEnum.Add(XbrlKeyGcd.ErstellungsbescheinigungOrtDerErstellung, name);
                }

                // Mutterunternehmen
                if (TryGetXbrl("genInfo.company.id.parent", out name))
                {
                    // parent element under company.id. Its idNo and typed identifiers follow.
                    gcdKeysEnum.Add(XbrlKeyGcd.Mutterunternehmen, name);
                }

                // Unternehmenskennummern - Mutter
                if (TryGetXbrl("genInfo.company.id.parent.idNo", out name))
                {
                    // parent.idNo is the first segment of the three compound lookups below.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutter, name);
                }

                // Unternehmenskennummern - Mutter - 2.22.2 HRN
                if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN", out name))
                {
                    // Both segments carry the parent prefix here. In the accordingTo entries, by
                    // contrast, the second segment uses company.id.idNo.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterHandelsregisternummer, name);
                }

                // Unternehmenskennummern - Mutter - 2.24.2 ST13
                if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.ST13", out name))
                {
                    // ST13 under parent.idNo.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterSteuernummer, name);
                }

                // Unternehmenskennummern - Mutter - 2.25.2 BFN
                if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BF4", out name))
                {
                    // Parent-level path ending in BF4, stored under its own key.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterBundesfinanzamtnummer, name);
                }

                // Gesellschafter
                if (TryGetXbrl("genInfo.company.id.shareholder", out name))
                {
                    // shareholder parent. The shareholder fields and groups below are children of
                    // this path.
                    gcdKeysEnum.Add(XbrlKeyGcd.Gesellschafter, name);
                }

                // Gesellschafter - Gruppe - Informative Fiktion, dass Mitunternehmerschaft nur eine natürlichen Person beinhaltet
                if (TryGetXbrl("genInfo.company.id.shareholder.SpecialBalanceRequired", out name))
                {
                    // SpecialBalanceRequired, a child of shareholder.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSonderbilanz, name);
                }

                // Gesellschafter - Gruppe - Informative Fiktion, dass Mitunternehmerschaft keine Ergänzungsbilanz enthält
                if (TryGetXbrl("genInfo.company.id.shareholder.extensionRequired", out name))
                {
                    // extensionRequired, a child of shareholder.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterErgaenzungsbilanz, name);
                }

                // Gesellschafter - Name
                if (TryGetXbrl("genInfo.company.id.shareholder.name", out name))
                {
                    // Shareholder name.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterName, name);
                }

                // Gesellschafter - Vorname
                if (TryGetXbrl("genInfo.company.id.shareholder.FirstName", out name))
                {
                    // The FirstName segment is capitalised as written, unlike the company-level
                    // firstName above.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterVorname, name);
                }

                // Gesellschafter - Rechtsform
                if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus", out name))
                {
                    // legalStatus parent of the four shareholder legal-form options further down.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsform, name);
                }

                // Gesellschafter - Nummer
                if (TryGetXbrl("genInfo.company.id.shareholder.currentnumber", out name))
                {
                    // currentnumber under shareholder.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNummer, name);
                }

                // Gesellschafter - Gewinnverteilungsschlüssel - Zähler
                if (TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.numerator", out name))
                {
                    // Numerator and denominator are stored as separate keys. This method maps only
                    // element names and never reads or divides values.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZaehler, name);
                }

                // Gesellschafter - Gewinnverteilungsschlüssel - Nenner
                if (TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.denominator", out name))
                {
                    // Denominator of the share key, independent of the numerator entry.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNenner, name);
                }

                // Gesellschafter - Finanzamt
                if (TryGetXbrl("genInfo.company.id.shareholder.taxnumber", out name))
                {
                    // The path queried here ends in taxnumber.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterTaxnumber, name);
                }

                // Gesellschafter - ID
                if (TryGetXbrl("genInfo.company.id.shareholder.id", out name))
                {
                    // Shareholder id.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterId, name);
                }

                // Gesellschafter - Steuerl. IdNr
                if (TryGetXbrl("genInfo.company.id.shareholder.taxid", out name))
                {
                    // The path queried here ends in taxid.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSteuerlIdNr, name);
                }

                // Gesellschafter - Zeichennummer
                if (TryGetXbrl("genInfo.company.id.shareholder.signerId", out name))
                {
                    // signerId under shareholder.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZeichennummer, name);
                }

                // Gesellschafter - Gewinnverteilung
                if (TryGetXbrl("genInfo.company.id.shareholder.ProfitDivideKey", out name))
                {
                    // ProfitDivideKey is a separate path from the ShareDivideKey entries above.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGewinnverteilung, name);
                }

                // Gesellschafter - Rechtsform - Körperschaft
                if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.KOER", out name))
                {
                    // KOER option under shareholder.legalStatus.legalStatus.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformKoerperschaft, name);
                }

                // Gesellschafter - Rechtsform - Nat. Person; Privatvermögen
                if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPP", out name))
                {
                    // NPP option of the shareholder legal status.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatPrivat, name);
                }

                // Gesellschafter - Rechtsform - Nat. Person; Betriebsvermögen
                if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPB", out name))
                {
                    // NPB option of the shareholder legal status.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatBetrieb, name);
                }

                // Gesellschafter - Rechtsform - Personengesellschaft
                if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.PG", out name))
                {
                    // PG option, the last shareholder legal status.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformPersonengesellschaft, name);
                }

                // Gesellschafter - Gruppe
                if (TryGetXbrl("genInfo.company.id.shareholder.group", out name))
                {
                    // group parent of the partner-group paths that follow.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppe, name);
                }

                // Gesellschafter - Gruppe - Mittelbar beteiligt
                if (TryGetXbrl("genInfo.company.id.shareholder.group.indirectPartner", out name))
                {
                    // indirectPartner under group.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeMittelbarBeteiligt, name);
                }

                // Gesellschafter - Gruppe - Ausgeschieden
                if (TryGetXbrl("genInfo.company.id.shareholder.group.resignedPartnerAndSuccessorOrAssign", out name))
                {
                    // Resigned-partner path under group.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeAusgeschieden, name);
                }

                // Gesellschafter - Gruppe - Vollhafter PersHaftOHG
                if (TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerPersLiableOHG", out name))
                {
                    // genPartnerPersLiableOHG under group.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterPersHaftOHG, name);
                }

                // Gesellschafter - Gruppe - Vollhafter Komplementär
                if (TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerFullyLiable", out name))
                {
                    // genPartnerFullyLiable under group.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterKomplementaer, name);
                }

                // Gesellschafter - Gruppe - Vollhafter Sonst Mitunter ohne Haft
                if (TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerOther", out name))
                {
                    // genPartnerOther under group.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterSonstMitunterOhneHaft, name);
                }

                // Gesellschafter - Gruppe - Vollhafter Treuhänder
                if (TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerTrustee", out name))
                {
                    // genPartnerTrustee under group.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterTreuhaender, name);
                }

                // Gesellschafter - Gruppe - Teilhafter Kommanditist
                if (TryGetXbrl("genInfo.company.id.shareholder.group.limPartner", out name))
                {
                    // limPartner under group.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterKommanditist, name);
                }

                // Gesellschafter - Gruppe - Teilhafter Sonst Mitunter mit Haft
                if (TryGetXbrl("genInfo.company.id.shareholder.group.limPartnerOther", out name))
                {
                    // limPartnerOther under group.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterSonstMitunterMitHaft, name);
                }

                // Gesellschafter - Gruppe - Teilhafter Treuhänder
                if (TryGetXbrl("genInfo.company.id.shareholder.group.limPartnerTrustee", out name))
                {
                    // limPartnerTrustee under group.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterTreuhaender, name);
                }

                // Gesellschafter - Gruppe - Treuhänder für Teilhafterart
                if (TryGetXbrl("genInfo.company.id.shareholder.group.trusteeForLimPartner", out name))
                {
                    // trusteeForLimPartner, the last group path.
                    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterTreuhaenderFuerHaftTreugeber, name);
                }

                // Bilanzart
                if (TryGetXbrl("genInfo.report.id.statementType", out name))
                {
                    // statementType parent. The tax options at the start of the method sit under
                    // statementType.tax, a different branch from the statementType.statementType
                    // options here.
                    gcdKeysEnum.Add(XbrlKeyGcd.Bilanzart, name);
                }

                // Bilanzart - Jahresabschluss
                if (TryGetXbrl("genInfo.report.id.statementType.statementType.E", out name))
                {
                    // E option of statementType.statementType.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartJahresabschluss, name);
                }

                // Bilanzart - Eröffnungsbilanz
                if (TryGetXbrl("genInfo.report.id.statementType.statementType.EB", out name))
                {
                    // The EB code under statementType.statementType, distinct from the tax and
                    // reportElements EB paths.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartEroeffnungsbilanz, name);
                }

                // Bilanzart - Liquidationsanfangsbilanz
                if (TryGetXbrl("genInfo.report.id.statementType.statementType.LAB", out name))
                {
                    // LAB option.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationsanfangsbilanz, name);
                }

                // Bilanzart - Liquidationseröffnungsbilanz
                if (TryGetXbrl("genInfo.report.id.statementType.statementType.LEB", out name))
                {
                    // LEB option.
                    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationseroeffnungsbilanz, name);
                }

                // Instituttsschlüssel Kreditinstitute
                if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution", out name))
                {
                    // kindOfFinancialInstitution sits under report.id.
                    gcdKeysEnum.Add(XbrlKeyGcd.InstitutsschluesselKreditinstitute, name);
                }

                // Unternehmensinformationen - Unternehmen mit wirtschaftlichem Geschäftsbetrieb oder BgA
                if (TryGetXbrl("genInfo.company.id.entityWithTaxablePurposeBusiness", out name))
                {
                    // entityWithTaxablePurposeBusiness under company.id.
                    gcdKeysEnum.Add(XbrlKeyGcd.UnternWirtschaftlGeschOderBetriebGewerblArt, name);
                }

                // Unternehmensinformationen - Wirtschaftlicher Geschäftsbetrieb - Übermittlungsvariante
                if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination", out name))
                {
                    // Parent of the two transmission-option tables below.
                    gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvariante, name);
                }

                // Unternehmensinformationen - Wirtschaftlicher Geschäftsbetrieb - Übermittlungsvariante - Bilanz und GuV Gesamtkörperschaft und Bilanz und GuV Wirtschaftlicher Geschäftsbetrieb
                if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.umbrellaBodyTable", out name))
                {
                    // umbrellaBodyTable is a child of the transmission-option path above, with its
                    // own key.
                    gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVGesamtkoerperschaftUndBilanzGuVWirtschaftlicheGeschaeftsbetrieb, name);
                }

                // Unternehmensinformationen - Wirtschaftlicher Geschäftsbetrieb - Übermittlungsvariante - Bilanz und GuV Wirtschaftlichen Geschäftsbetrieb
                if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.taxablePurposeBusinessTable", out name))
                {
                    // taxablePurposeBusinessTable, the second child, stored independently of the
                    // first.
                    gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVWirtschaftlichenGeschaeftsbetrieb, name);
                }

                // Mapping of gcd enum keys to XBRL-Path
                foreach (XbrlKeyGcd key in gcdKeysEnum.Keys)
                {
                    // Runs only after every guarded lookup, so gcdKeysString covers exactly the
                    // keys stored above. It is keyed by each stored XBRLName's Path property, not
                    // by the literal query strings. The loop only reads gcdKeysEnum, so the
                    // collection being enumerated is never changed. Example: if only Bilanzart and
                    // GuVFormat resolved, gcdKeysString ends up with two entries, each from that
                    // name's Path to its enum value.
                    gcdKeysString.Add(gcdKeysEnum[key].Path, key);
                }
            }
        }
    }
}
