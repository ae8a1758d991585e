/*
 * Builds, for the XBRLNames62 variant, a two-way mapping between XbrlKeyGcd members and XBRLName
 * entries. InitXbrlKeyGcd passes a fixed list of path strings to TryGetXbrl, one at a time. For
 * every lookup that succeeds it adds the pair of key and found name to gcdKeysEnum; lookups that
 * fail are skipped without any error, so the forward map holds only keys whose paths were found.
 * After the last lookup it walks gcdKeysEnum and fills gcdKeysString with the reverse direction,
 * from each found name's Path to its key. Both maps are fields shared with the outer class, and
 * the reverse pass must stay last so that it sees every key added before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Xbrl
{
    /// <summary>
    /// Enthält die Liste aller XBRL-Namen und, soweit möglich, eine Abbildung von diesen auf <see cref="XbrlKeyGcd"/>.
    /// </summary>
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        private partial class XBRLNames62 : XBRLNames
        {
            /// <summary>
            /// Fills both key maps in one pass. The method is protected and virtual, so a subclass
            /// may replace the whole list of lookups. Every Add assumes its key is not yet in
            /// gcdKeysEnum and its path is not yet in gcdKeysString. No entry is checked or removed
            /// first, so running the method twice on one instance would try to add every found key
            /// a second time.
            /// </summary>
            protected virtual void InitXbrlKeyGcd()
            {
                // One variable serves as the out target of every lookup. Its value is read only
                // inside a branch whose lookup has just returned true. A name found by an earlier
                // lookup is therefore never added under a later key whose own lookup failed.
                XBRLName xbrl;
                // The tax statement type group comes first: the container path, then one lookup
                // per option (GHB, SB, EB). The container and each option get separate keys. A
                // caller that needs a specific option must ask for that option's key, because the
                // container key maps only to the container's own name.
                if (this.TryGetXbrl("genInfo.report.id.statementType.tax", out xbrl))
                {
                    //Bilanzart - steuerlich bei Personengesellschaften und Mitunternehmerschaften.
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMituntern, xbrl);
                }
                // Each option lookup stands on its own. If the GHB path is not found but SB is,
                // only the SB key is mapped. The missing key is simply absent from gcdKeysEnum
                // rather than mapped to a placeholder, so readers of the map must allow for a key
                // that is not there.
                if (this.TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.GHB", out xbrl))
                {
                    //Bilanzart - steuerlich bei Personengesellschaften und Mitunternehmerschaften - Gesamthandsbilanz bzw. Hauptbilanz bei Gesellschaftern.
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternGesamthandsbilanz, xbrl);
                }
                // The lookup string is passed verbatim. Any change to its spelling, case or
                // separators changes which name is looked up. A typo raises no error here; it only
                // leaves the key unmapped, and the key then never appears in the reverse map
                // either.
                if (this.TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.SB", out xbrl))
                {
                    //Bilanzart - steuerlich bei Personengesellschaften und Mitunternehmerschaften - Die Sonderbilanz erbringt den Nachweis über einen Entnahme- bzw. Einlagesaldo für ein Gesellschafterdarlehen zur Verrechnung mit Sondervergütungen.
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternSonderbilanz, xbrl);
                }
                // Last of the three tax statement options. The general statement type and its own
                // options use different paths and different keys, and they are looked up near the
                // end of the method.
                if (this.TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.EB", out xbrl))
                {
                    //Bilanzart - steuerlich bei Personengesellschaften und Mitunternehmerschaften - Die Ergänzungsbilanz stellt die anteilige Bewertung aufseiten einzelner Gesellschafter dar.
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternErgänzungsbilanz, xbrl);
                }
                // The report element group follows the same pattern: the container path first,
                // then one lookup per element option under reportElements, each tied to its own
                // key.
                if (this.TryGetXbrl("genInfo.report.id.reportElement", out xbrl))
                {
                    //Berichtsbestandteile
                    this.gcdKeysEnum.Add(XbrlKeyGcd.Berichtsbestandteile, xbrl);
                }
                // The suffix EB also appears under statementTypeTax and under the general
                // statementType. The full path differs each time, and that difference is what
                // keeps these keys apart in both maps.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.EB", out xbrl))
                {
                    //Berichtsbestandteile - Eröffnungsbilanz ohne GuV
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEroeffnungsbilanzOhneGuV, xbrl);
                }
                // Lookups are independent of one another. Their order only sets the order in which
                // entries are added to gcdKeysEnum; it does not decide which keys are found.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.B", out xbrl))
                {
                    //Berichtsbestandteile - Bilanz
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileBilanz, xbrl);
                }
                // Only the final path segment changes from one report element lookup to the next.
                // Each lookup is still a separate call with its own complete string.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuV", out xbrl))
                {
                    //Berichtsbestandteile - GuV
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuv, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.EV", out xbrl))
                {
                    //Berichtsbestandteile - Ergebnisverwendung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileErgebnisverwendung, xbrl);
                }
                // STU, SGE, SGEP and SGEB are separate report element options, and each has its
                // own key.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.STU", out xbrl))
                {
                    //Berichtsbestandteile - steuerliche Überleitungsrechnung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheUeberleitungsrechnung, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGE", out xbrl))
                {
                    //Berichtsbestandteile - steuerliche Gewinnermittlung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlung, xbrl);
                }
                // SGEP and SGEB begin with the same letters as SGE, but they are distinct path
                // strings. A hit on one tells nothing about whether the others are found.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEP", out xbrl))
                {
                    //Berichtsbestandteile - steuerliche Gewinnermittlung - Personengesellschaften
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungPersonengesellschaften, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEB", out xbrl))
                {
                    //Berichtsbestandteile - steuerliche Gewinnermittlung - Besondere Fälle
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungBesondereFaelle, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.KKE", out xbrl))
                {
                    //Berichtsbestandteile - Kapitalkontenentwicklung Personhandgesel
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileKapitalkontenentwicklungPersonhandgesel, xbrl);
                }
                // The option segment GuVMicroBilG is used exactly as written, mixed case included.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuVMicroBilG", out xbrl))
                {
                    //Berichtsbestandteile - GuVMicroBilG
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG, xbrl);
                }
                // EUEB and EUES are two separate lookups. Either can be mapped without the other.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUEB", out xbrl))
                {
                    //Berichtsbestandteile - EÜR-Bescheinigung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEUEB, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUES", out xbrl))
                {
                    //Berichtsbestandteile - Selbstangaben zur Einnahmen-Überschuss-Rechnung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEUES, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.BAL", out xbrl))
                {
                    //Berichtsbestandteile - Anlagenspiegel Brutto
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAnlagenspiegelBrutto, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.AV", out xbrl))
                {
                    //Berichtsbestandteile - Anlagenverzeichnis
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAnlagenverzeichnis, xbrl);
                }
                // The option S also ends several other groups: accordingTo idNo types, income
                // statement formats and more. Each occurrence sits under a different prefix and
                // maps to a different key, so the bare suffix never identifies a key on its own.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.S", out xbrl))
                {
                    //Berichtsbestandteile - andere
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAndere, xbrl);
                }
                // KS and H close the report element options. Options not listed in this block have
                // no key and cannot be reached through gcdKeysEnum.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.KS", out xbrl))
                {
                    //Berichtsbestandteile - Kontensalden zu Position
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileKontensaldenZuPosition, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportElement.reportElements.H", out xbrl))
                {
                    //Berichtsbestandteile - Angaben unterhalb Bilanz
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAngabenUnterhalbBilanz, xbrl);
                }
                // The path segment incomeStatementendswithBalProfit is used exactly as it stands.
                // It is a single lookup with no option children in this list.
                if (this.TryGetXbrl("genInfo.report.id.incomeStatementendswithBalProfit", out xbrl))
                {
                    //Bilanz - enthaelt Ausweis des Bilanzgewinns
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzEnthaeltAusweisDesBilanzgwinns, xbrl);
                }
                // Allocation is probed with two unrelated subpaths. incomeUse sits directly under
                // allocation, while the next lookup goes through reportElementsLayout.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.allocation.incomeUse", out xbrl))
                {
                    //Alloaktion der Ergebnisverwendung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendung, xbrl);
                }
                // This option lives under allocation.reportElementsLayout, not under
                // allocation.incomeUse. It is therefore looked up by its own full path, not
                // derived from the lookup above.
                if (this.TryGetXbrl("genInfo.report.id.reportElement.allocation.reportElementsLayout.EG", out xbrl))
                {
                    //Alloaktion der Ergebnisverwendung - Ergänzung als GuV
                    this.gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendungErgAlsGuV, xbrl);
                }
                // From here on, many lookup strings contain a slash joining two paths. The whole
                // string, slash included, is the argument to TryGetXbrl; nothing in this method
                // splits it or looks up either half on its own.
                if (this.TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.name", out xbrl))
                {
                    //Bericht gehoert zu - Name (Gesamthand)
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuNameGesamthand, xbrl);
                }
                // The left part names the report's accordingTo idNo, and the right part reuses the
                // company idNo type path. The same right parts appear again below under
                // genInfo.company.id.idNo, where they map to different keys.
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.HRN", out xbrl))
                {
                    //Bericht gehoert zu - Handelsregisternummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuHandelsregisternummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.ST13", out xbrl))
                {
                    //Bericht gehoert zu - Steuernummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuernummer, xbrl);
                }
                // ST13 and BF4 each appear three times in this method, with the accordingTo idNo,
                // the company idNo and the parent idNo on the left. All three are separate keys.
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BF4", out xbrl))
                {
                    //Bericht gehoert zu - Bundesfinanzamtnummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesfinanzamtnummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.UID", out xbrl))
                {
                    //Bericht gehört zu - USt-Id-Nr.
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertUStIdNr, xbrl);
                }
                // Each accordingTo idNo type is one lookup. The ten types in this group all share
                // the same left part before the slash.
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.STWID", out xbrl))
                {
                    //Bericht gehoert zu - steuerliche W-Id-Nr.
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuerlicheWIdNr, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BKN", out xbrl))
                {
                    //Bericht gehoert zu - Bundesbank-Konzernnummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKonzernnummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BUN", out xbrl))
                {
                    //Bericht gehoert zu - Bundesbank-Kreditnehmernummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKreditnehmernummer, xbrl);
                }
                // IN, EN and SN are consecutive idNo types under the accordingTo prefix. Each maps
                // to its own key or is left out on its own.
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.IN", out xbrl))
                {
                    //Bericht gehoert zu - individuelle Kennnumer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuIndividuelleKennnumer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.EN", out xbrl))
                {
                    //Bericht gehoert zu - Kennnumer Empfaenger
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerEmpfaenger, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.SN", out xbrl))
                {
                    //Bericht gehoert zu - Kennnumer Sender
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerSender, xbrl);
                }
                // The S type closes the accordingTo idNo types as the other kind of identifier.
                if (this.TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.S", out xbrl))
                {
                    //Bericht gehoert zu - anderen Kennnummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAndereKennnummer, xbrl);
                }
                // Like the name lookup at the start of this group, the year-end lookup uses the
                // accordingTo path as its left part, not accordingTo.idNo.
                if (this.TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.yearEnd", out xbrl))
                {
                    //Bericht gehoert zu - Abschlussstichtag (Gesamthand)
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAbschlussstichtagGesamthand, xbrl);
                }
                // These are the same HRN, ST13 and BF4 suffixes as in the accordingTo group, but
                // with genInfo.company.id.idNo on the left. Only these three company id types are
                // mapped in this block; STID for the company is looked up further down with a
                // different key family.
                if (this.TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.HRN", out xbrl))
                {
                    //Unternehmenskennummern - Handelsregisternummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernHandelsregisternummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.ST13", out xbrl))
                {
                    //Unternehmenskennummern - Steuernummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernSteuernummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.BF4", out xbrl))
                {
                    //Unternehmenskennummern - Bundesfinanzamtnummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernBundesfinanzamtnummer, xbrl);
                }
                // The accounting standard container is followed by three options: HGBM, AO and
                // HAOE. Options not listed have no key here.
                if (this.TryGetXbrl("genInfo.report.id.accountingStandard", out xbrl))
                {
                    //Bilanzierungsstandard
                    this.gcdKeysEnum.Add(XbrlKeyGcd.Bilanzierungsstandard, xbrl);
                }
                // The options use the dotted form accountingStandard.accountingStandard.X with no
                // slash, unlike the income statement format options that follow.
                if (this.TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HGBM", out xbrl))
                {
                    //Bilanzierungsstandard - deutsches Handelsrecht (Mutterperspektive)
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.AO", out xbrl))
                {
                    //Bilanzierungsstandard - deutsches Steuerrecht
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HAOE", out xbrl))
                {
                    //Bilanzierungsstandard - deutsches Handelsrecht (Einheitsbilanz)
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz, xbrl);
                }
                // The container lookup has no slash, while its three options do. Both forms are
                // written out literally, so an option string cannot be rewritten from one form to
                // the other without changing what is looked up.
                if (this.TryGetXbrl("genInfo.report.id.incomeStatementFormat", out xbrl))
                {
                    //GuV - Format
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GuVFormat, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.GKV", out xbrl))
                {
                    //GuV - Format - Gesamtkostenverfahren
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatGesamtkostenverfahren, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.UKV", out xbrl))
                {
                    //GuV - Format - Umsatzkostenverfahren
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatUmsatzkostenverfahren, xbrl);
                }
                // The left part before the slash repeats the container path exactly as it is
                // looked up just above.
                if (this.TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.S", out xbrl))
                {
                    //GuV - Format - andere
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatAndere, xbrl);
                }
                // specialAccountingStandard and mainAccountingStandard are looked up as plain
                // paths, with no option children in this list.
                if (this.TryGetXbrl("genInfo.report.id.specialAccountingStandard", out xbrl))
                {
                    //Branchen
                    this.gcdKeysEnum.Add(XbrlKeyGcd.Branchen, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.mainAccountingStandard", out xbrl))
                {
                    //Branche - fuehrend
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BrancheFuehrend, xbrl);
                }
                // The stock exchange path sits under genInfo.company.id, not genInfo.report.id
                // like the lookups around it. The grouping of keys does not follow the path
                // prefixes.
                if (this.TryGetXbrl("genInfo.company.id.stockExch", out xbrl))
                {
                    //Boersennotierung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.Boersennotierung, xbrl);
                }
                // Report type has only two options mapped here, JA and EUE. For EUE the key is
                // named IdentifikationArtDesBerichtsEUER, so key name and path suffix differ.
                if (this.TryGetXbrl("genInfo.report.id.reportType", out xbrl))
                {
                    //Identifikation - Art des Berichts
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichts, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportType/genInfo.report.id.reportType.reportType.JA", out xbrl))
                {
                    //Identifikation - Art des Berichts - JA
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichtsJA, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportType/genInfo.report.id.reportType.reportType.EUE", out xbrl))
                {
                    //Identifikation - Art des Berichts - EÜR
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichtsEUER, xbrl);
                }
                // Report status has two options mapped, E and V. Both use the slash form with the
                // container path on the left.
                if (this.TryGetXbrl("genInfo.report.id.reportStatus", out xbrl))
                {
                    //Identifikation - Fertigstellungsstatus
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatus, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.E", out xbrl))
                {
                    //Identifikation - Fertigstellungsstatus - endgueltig
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusEndgueltig, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.V", out xbrl))
                {
                    //Identifikation - Fertigstellungsstatus - vorlaeufig
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusVorlaeufig, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.revisionStatus", out xbrl))
                {
                    //Identifikation - Status des Berichts
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBericht, xbrl);
                }
                // Only option E is mapped for revisionStatus. The revision status container
                // therefore has a single option key, while reportStatus above has two.
                if (this.TryGetXbrl("genInfo.report.id.revisionStatus/genInfo.report.id.revisionStatus.revisionStatus.E", out xbrl))
                {
                    //Identifikation - Status des Berichts - erstmalig
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBerichtErstmalig, xbrl);
                }
                // Five consolidation range options follow. Each succeeds or fails independently of
                // this container lookup; a missing container does not stop its options from being
                // mapped.
                if (this.TryGetXbrl("genInfo.report.id.consolidationRange", out xbrl))
                {
                    //Identifikation - Konsolidierungsumfang
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfang, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.EA", out xbrl))
                {
                    //Identifikation - Konsolidierungsumfang - nichtkonsolidierender Einzelabschluss
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangNichtEinzel, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KA", out xbrl))
                {
                    //Identifikation - Konsolidierungsumfang - Konzernabschluss
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschluss, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAI", out xbrl))
                {
                    //Identifikation - Konsolidierungsumfang - Konzernabschluss Inland
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussInland, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAW", out xbrl))
                {
                    //Identifikation - Konsolidierungsumfang - Konzernabschluss Welt
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussWelt, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.TKA", out xbrl))
                {
                    //Identifikation - Konsolidierungsumfang - Teilkonzernabschluss
                    this.gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangTeilkonzernabschluss, xbrl);
                }
                // These are the seat address fields: five plain lookups plus an isoCode lookup
                // nested under country. The same field names appear next under the adress prefix
                // and later under the author prefix, each time with their own keys.
                if (this.TryGetXbrl("genInfo.company.id.location.street", out xbrl))
                {
                    //Firmensitz - Strasse
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzStrasse, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.location.houseNo", out xbrl))
                {
                    //Firmensitz - Hausnummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzHausnummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.location.zipCode", out xbrl))
                {
                    //Firmensitz - PLZ
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzPLZ, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.location.city", out xbrl))
                {
                    //Firmensitz - Ort
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzOrt, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.location.country", out xbrl))
                {
                    //Firmensitz - Land
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzLand, xbrl);
                }
                // The isoCode path extends the country path by one segment. Both lookups run, so
                // country and its ISO code can both be mapped, and each lands in the reverse map
                // under its own path.
                if (this.TryGetXbrl("genInfo.company.id.location.country.isoCode", out xbrl))
                {
                    //Firmensitz - Land - ISO-Code
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzIsoCode, xbrl);
                }
                // The prefix segment adress is used as it stands. It must match the lookup source
                // exactly for these six keys to be found.
                if (this.TryGetXbrl("genInfo.company.id.adress.street", out xbrl))
                {
                    //Geschaeftleitunganschrift - Strasse
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftStrasse, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.adress.houseNo", out xbrl))
                {
                    //Geschaeftleitunganschrift - Hausnummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftHausnummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.adress.zipCode", out xbrl))
                {
                    //Geschaeftleitunganschrift - PLZ
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftPLZ, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.adress.city", out xbrl))
                {
                    //Geschaeftleitunganschrift - Ort
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftOrt, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.adress.country", out xbrl))
                {
                    //Geschaeftleitunganschrift - Land
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftLand, xbrl);
                }
                // The same pattern as the seat address: isoCode is one segment below country and
                // is looked up on its own.
                if (this.TryGetXbrl("genInfo.company.id.adress.country.isoCode", out xbrl))
                {
                    //Geschaeftleitunganschrift - Land - ISO-Code
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftIsoCode, xbrl);
                }
                // The internet url and description are two plain lookups under
                // genInfo.company.id.internet.
                if (this.TryGetXbrl("genInfo.company.id.internet.url", out xbrl))
                {
                    //Firmen Website
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsite, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.internet.description", out xbrl))
                {
                    //Firmen Website - Beschreibung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsiteBeschreibung, xbrl);
                }
                // The contact person fields name, phone and eMail are three separate lookups under
                // contactAddress.person. Any of them can be mapped without the others.
                if (this.TryGetXbrl("genInfo.company.id.contactAddress.person.name", out xbrl))
                {
                    //Firma - Kontaktadresse - Person - Name (Ansprechpartner)
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonName, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.contactAddress.person.phone", out xbrl))
                {
                    //Firma - Kontaktadresse - Person - Telefon (Ansprechpartner)
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonTelefon, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.contactAddress.person.eMail", out xbrl))
                {
                    //Firma - Kontaktadresse - Person - E-Mail (Ansprechpartner)
                    this.gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonMail, xbrl);
                }
                // The company name and first name are plain lookups. Keys for the same fields of
                // shareholders come much later, under the shareholder prefix.
                if (this.TryGetXbrl("genInfo.company.id.name", out xbrl))
                {
                    //Unternehmensinformationen - Name des Unternehmens
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenNameDesUnternehmens, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.firstName", out xbrl))
                {
                    //Unternehmensinformationen - Vorname
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenVorname, xbrl);
                }
                // legalStatus and legalStatus.formerStatus are container and subfield. Both are
                // mapped when found, and each has its own path in the reverse map.
                if (this.TryGetXbrl("genInfo.company.id.legalStatus", out xbrl))
                {
                    //Unternehmensinformation - Rechtsform
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationRechtsform, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.legalStatus.formerStatus", out xbrl))
                {
                    //Unternehmensinformation - fruehere Rechtsform
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationFruehereRechtsform, xbrl);
                }
                // The segment FoundationDate starts with a capital F. The lookup uses that exact
                // spelling, unlike most of the lowercase segments around it.
                if (this.TryGetXbrl("genInfo.company.id.FoundationDate", out xbrl))
                {
                    //Unternehmensinformation - Gruendungsdatum
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGruendungsdatum, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.business", out xbrl))
                {
                    //Unternehmensinformationen - Geschaeftstaetigkeit
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGeschaeftstaetigkeit, xbrl);
                }
                // STID uses the same company idNo slash form as the HRN, ST13 and BF4 lookups
                // earlier, but is mapped to an Unternehmensinformationen key instead of an
                // Unternehmenskennummern key.
                if (this.TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.STID", out xbrl))
                {
                    //Unternehmensinformationen - steuerliche Id-Nr.
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenSteuerlIdNr, xbrl);
                }
                // The left part before the slash is the whole genInfo.company.id node, not an idNo
                // path. The right part names incomeClassification beneath it.
                if (this.TryGetXbrl("genInfo.company.id/genInfo.company.id.incomeClassification", out xbrl))
                {
                    //Unternehmensinformationen - Zuordnung Einkunftsart
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationZuordnungEinkunftsart, xbrl);
                }
                // The size class container is a plain path. Its five options that follow use the
                // slash form with this same path on the left.
                if (this.TryGetXbrl("genInfo.company.id.sizeClass", out xbrl))
                {
                    //Unternehmensinformationen - Groessenklasse
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasse, xbrl);
                }
                // The size class options GK, MK, KK and NK follow; each is mapped or skipped on
                // its own.
                if (this.TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.GK", out xbrl))
                {
                    //Unternehmensinformationen - Groessenklasse - groß
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseGross, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.MK", out xbrl))
                {
                    //Unternehmensinformationen - Groessenklasse - mittel
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseMittel, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.KK", out xbrl))
                {
                    //Unternehmensinformationen - Groessenklasse - klein
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleine, xbrl);
                }
                // The NK option maps to the key named UnternehmensinformationGroessenklasseKeine;
                // key name and suffix are paired exactly as written.
                if (this.TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.NK", out xbrl))
                {
                    //Unternehmensinformationen - Groessenklasse - nicht groß
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKeine, xbrl);
                }
                // The option segment SolmerexK is used exactly as it stands and maps to the key
                // named UnternehmensinformationGroessenklasseKleinst.
                if (this.TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.SolmerexK", out xbrl))
                {
                    //Unternehmensinformationen - Groessenklasse - Kleinstkapitalgesellschaft
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleinst, xbrl);
                }
                // The segment Incorporation.Type carries capitals in both parts. The same spelling
                // reappears as the left part of the register type options below.
                if (this.TryGetXbrl("genInfo.company.id.Incorporation.Type", out xbrl))
                {
                    //Registereintrag - Registerart
                    this.gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterart, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.Incorporation.section", out xbrl))
                {
                    //Registereintrag - Abteilung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAbteilung, xbrl);
                }
                // Section, number, court and date of first registration are plain subfields of
                // Incorporation. Each is one independent lookup.
                if (this.TryGetXbrl("genInfo.company.id.Incorporation.number", out xbrl))
                {
                    //Registereintrag - Nummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragNummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.Incorporation.court", out xbrl))
                {
                    //Registereintrag - Amtsgericht
                    this.gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAmtsgericht, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.Incorporation.dateOfFirstRegistration", out xbrl))
                {
                    //Registereintrag - Datum der ersten Eintragung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragDatumDerErstenEintragung, xbrl);
                }
                // The register type options HR, GR, PR and VR use the slash form with
                // Incorporation.Type on the left and Type.Type.X on the right.
                if (this.TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.HR", out xbrl))
                {
                    //Registereintrag - Registerart - Handelsregister
                    this.gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartHandelsregister, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.GR", out xbrl))
                {
                    //Registereintrag - Registerart - Genossenschaftsregister
                    this.gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartGenossenschaftsregister, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.PR", out xbrl))
                {
                    //Registereintrag - Registerart - Partnerschaftsregister
                    this.gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartPartnerschaftsregister, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.VR", out xbrl))
                {
                    //Registereintrag - Registerart - Vereinsregister
                    this.gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartVereinsregister, xbrl);
                }
                // The six bank account fields under bankAcct are independent lookups. The domestic
                // fields and IBAN or BIC can be mapped in any combination.
                if (this.TryGetXbrl("genInfo.company.id.bankAcct.acctHolderName", out xbrl))
                {
                    //Unternehmensbankverbindung - Kontoinhaber
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontoinhaber, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.bankAcct.bankName", out xbrl))
                {
                    //Unternehmensbankverbindung - Kreditinstitut
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKreditinstitut, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.bankAcct.bankCode", out xbrl))
                {
                    //Unternehmensbankverbindung - Bankleitzahl
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBankleitzahl, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.bankAcct.acctNo", out xbrl))
                {
                    //Unternehmensbankverbindung - Kontonummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontonummer, xbrl);
                }
                // IBAN and BIC are upper-case path segments and are looked up with that exact
                // case.
                if (this.TryGetXbrl("genInfo.company.id.bankAcct.IBAN", out xbrl))
                {
                    //Unternehmensbankverbindung - IBAN
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungIBAN, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.bankAcct.BIC", out xbrl))
                {
                    //Unternehmensbankverbindung - BIC
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBIC, xbrl);
                }
                // The document author block repeats the address fields under the
                // genInfo.doc.author prefix and adds phone, fax, eMail and name. Each is a
                // separate lookup with its own key.
                if (this.TryGetXbrl("genInfo.doc.author.compName", out xbrl))
                {
                    //Dokumenterstellerinformationen - Firmenname
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFirmenname, xbrl);
                }
                if (this.TryGetXbrl("genInfo.doc.author.street", out xbrl))
                {
                    //Dokumenterstellerinformationen - Strasse
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerStrasse, xbrl);
                }
                if (this.TryGetXbrl("genInfo.doc.author.houseNo", out xbrl))
                {
                    //Dokumenterstellerinformationen - Hausnummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerHausnummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.doc.author.zipCode", out xbrl))
                {
                    //Dokumenterstellerinformationen - Postleitzahl
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPostleitzahl, xbrl);
                }
                if (this.TryGetXbrl("genInfo.doc.author.city", out xbrl))
                {
                    //Dokumenterstellerinformationen - Ort
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerOrt, xbrl);
                }
                if (this.TryGetXbrl("genInfo.doc.author.country", out xbrl))
                {
                    //Dokumenterstellerinformationen - Land
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerLand, xbrl);
                }
                // As in the two address blocks above, isoCode is one segment below the author's
                // country path.
                if (this.TryGetXbrl("genInfo.doc.author.country.isoCode", out xbrl))
                {
                    //Dokumenterstellerinformationen - Land - ISO-Code
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerIsoCode, xbrl);
                }
                if (this.TryGetXbrl("genInfo.doc.author.phone", out xbrl))
                {
                    //Dokumenterstellerinformationen - Phone
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPhone, xbrl);
                }
                if (this.TryGetXbrl("genInfo.doc.author.fax", out xbrl))
                {
                    //Dokumenterstellerinformation - Fax
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFax, xbrl);
                }
                if (this.TryGetXbrl("genInfo.doc.author.eMail", out xbrl))
                {
                    //Dokumenterstellerinformationen - EMail
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerEMail, xbrl);
                }
                // The author's name is looked up after the contact fields. Its order here has no
                // effect on whether it is found.
                if (this.TryGetXbrl("genInfo.doc.author.name", out xbrl))
                {
                    //Dokumenterstellerinformation - Name
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerName, xbrl);
                }
                // userSpecific is a plain lookup under genInfo.doc and stands alone in its group.
                if (this.TryGetXbrl("genInfo.doc.userSpecific", out xbrl))
                {
                    //Dokumeninformation - nutzerspezifische Informationen
                    this.gcdKeysEnum.Add(XbrlKeyGcd.DokumentinformationNutzerspezInfo, xbrl);
                }
                // There are eight period lookups. Current-year and previous-year values use
                // separate paths and separate keys, so one may be mapped without the other.
                if (this.TryGetXbrl("genInfo.report.period.fiscalYearBegin", out xbrl))
                {
                    //Berichtsperiode - Beginn des Wirtschaftsjahres
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahres, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.period.fiscalYearEnd", out xbrl))
                {
                    //Berichtsperiode - Ende des Wirtschaftsjahres
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahres, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.period.fiscalPreviousYearBegin", out xbrl))
                {
                    //Berichtsperiode - Beginn des Wirtschaftsjahres VJ
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahresVj, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.period.fiscalPreviousYearEnd", out xbrl))
                {
                    //Berichtsperiode - Ende des Wirtschaftsjahres VJ
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahresVj, xbrl);
                }
                // The report period bounds are separate from the fiscal year bounds, with their
                // own paths and keys.
                if (this.TryGetXbrl("genInfo.report.period.reportPeriodBegin", out xbrl))
                {
                    //Berichtsperiode - Beginn der Berichtsperiode
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDerBerichtsperiode, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.period.reportPeriodEnd", out xbrl))
                {
                    //Berichtsperiode - Ende der Berichtsperiode
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDerBerichtsperiode, xbrl);
                }
                // The closing-date pair follows the same rule: balSheetClosingDate and
                // balSheetClosingDatePreviousYear are two lookups and two keys.
                if (this.TryGetXbrl("genInfo.report.period.balSheetClosingDate", out xbrl))
                {
                    //Berichtsperiode - Bilanzstichtag
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtag, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.period.balSheetClosingDatePreviousYear", out xbrl))
                {
                    //Berichtsperiode - Bilanzstichtag VJ
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtagVj, xbrl);
                }
                // preparationAttestation.city is the only lookup under preparationAttestation in
                // this list.
                if (this.TryGetXbrl("genInfo.report.preparationAttestation.city", out xbrl))
                {
                    //Erstellungsbescheinigung - Ort der Erstellung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.ErstellungsbescheinigungOrtDerErstellung, xbrl);
                }
                // Next come the parent company container, its idNo, and then three idNo types in
                // the slash form with genInfo.company.id.parent.idNo on the left.
                if (this.TryGetXbrl("genInfo.company.id.parent", out xbrl))
                {
                    //Mutterunternehmen
                    this.gcdKeysEnum.Add(XbrlKeyGcd.Mutterunternehmen, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.parent.idNo", out xbrl))
                {
                    //Unternehmenskennummern - Mutter
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutter, xbrl);
                }
                // The right part here is the parent's own idNo type path, not the company idNo
                // type path used in the earlier groups.
                if (this.TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN", out xbrl))
                {
                    //Unternehmenskennummern - Mutter - Handelsregisternummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterHandelsregisternummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.ST13", out xbrl))
                {
                    //Unternehmenskennummern - Mutter - Steuernummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterSteuernummer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BF4", out xbrl))
                {
                    //Unternehmenskennummern - Mutter - Bundesfinanzamtnummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterBundesfinanzamtnummer, xbrl);
                }
                // This is the shareholder container, followed by its fields. Several segments
                // start with a capital letter, such as SpecialBalanceRequired, FirstName,
                // ShareDivideKey and ProfitDivideKey, and are looked up with that exact case.
                if (this.TryGetXbrl("genInfo.company.id.shareholder", out xbrl))
                {
                    //Gesellschafter
                    this.gcdKeysEnum.Add(XbrlKeyGcd.Gesellschafter, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.SpecialBalanceRequired", out xbrl))
                {
                    //Gesellschafter - Sonderbilanz?
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSonderbilanz, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.extensionRequired", out xbrl))
                {
                    //Gesellschafter - Ergänzungsbilanz?
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterErgaenzungsbilanz, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.name", out xbrl))
                {
                    //Gesellschafter - Name
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterName, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.FirstName", out xbrl))
                {
                    //Gesellschafter - Vorname
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterVorname, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.legalStatus", out xbrl))
                {
                    //Gesellschafter - Rechtsform
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsform, xbrl);
                }
                // The segment currentnumber is all lowercase and is used as it stands.
                if (this.TryGetXbrl("genInfo.company.id.shareholder.currentnumber", out xbrl))
                {
                    //Gesellschafter - Nummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNummer, xbrl);
                }
                // The numerator and denominator of ShareDivideKey are two separate lookups. The
                // code maps each one that is found and never checks that both are present
                // together.
                if (this.TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.numerator", out xbrl))
                {
                    //Gesellschafter - Zaehler
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZaehler, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.denominator", out xbrl))
                {
                    //Gesellschafter - Nenner
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNenner, xbrl);
                }
                // taxnumber, id, taxid and signerId are each one independent lookup under
                // shareholder.
                if (this.TryGetXbrl("genInfo.company.id.shareholder.taxnumber", out xbrl))
                {
                    //Gesellschafter - Taxnumber
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterTaxnumber, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.id", out xbrl))
                {
                    //Gesellschafter - Id
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterId, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.taxid", out xbrl))
                {
                    //Gesellschafter - Steuerliche Id-Nr.
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSteuerlIdNr, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.signerId", out xbrl))
                {
                    //Gesellschafter - Zeichennummer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZeichennummer, xbrl);
                }
                // ProfitDivideKey is looked up as a single node, with no numerator or denominator
                // children in this list.
                if (this.TryGetXbrl("genInfo.company.id.shareholder.ProfitDivideKey", out xbrl))
                {
                    //Gesellschafter - Gewinnverteilung
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGewinnverteilung, xbrl);
                }
                // The shareholder legal status options use the dotted form
                // legalStatus.legalStatus.X rather than a slash form, matching the report element
                // options rather than the company idNo types.
                if (this.TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.KOER", out xbrl))
                {
                    //Gesellschafter - Rechtsform - Körperschaft
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformKoerperschaft, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPP", out xbrl))
                {
                    //Gesellschafter - Rechtsform - natürliche Person - privat
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatPrivat, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPB", out xbrl))
                {
                    //Gesellschafter - Rechtsform - natürliche Person - Betrieb
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatBetrieb, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.PG", out xbrl))
                {
                    //Gesellschafter - Rechtsform - Personengesellschaft
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformPersonengesellschaft, xbrl);
                }
                // This is the shareholder group container, followed by ten group options. Each is
                // a direct child of group, written out in full.
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group", out xbrl))
                {
                    //Gesellschafter - Gruppe
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppe, xbrl);
                }
                // indirectPartner and resignedPartnerAndSuccessorOrAssign are the first two group
                // options and are independent of the liability groups that follow.
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group.indirectPartner", out xbrl))
                {
                    //Gesellschafter - Gruppe - mittelbar beteiligt
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeMittelbarBeteiligt, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group.resignedPartnerAndSuccessorOrAssign", out xbrl))
                {
                    //Gesellschafter - Gruppe - ausgeschieden
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeAusgeschieden, xbrl);
                }
                // The four genPartner options each map to a Vollhafter key. Their path prefix is
                // the only thing they share.
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerPersLiableOHG", out xbrl))
                {
                    //Gesellschafter - Gruppe - Vollhafter - persoenlich haftend OHG
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterPersHaftOHG, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerFullyLiable", out xbrl))
                {
                    //Gesellschafter - Gruppe - Vollhafter - Komplementaer
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterKomplementaer, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerOther", out xbrl))
                {
                    //Gesellschafter - Gruppe - Vollhafter - sonstiger (mitunter ohne Haftung)
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterSonstMitunterOhneHaft, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerTrustee", out xbrl))
                {
                    //Gesellschafter - Gruppe - Vollhafter - Treuhänder
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterTreuhaender, xbrl);
                }
                // The limPartner options and trusteeForLimPartner map to Teilhafter keys. The last
                // of them has its own segment name instead of a limPartner prefix.
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group.limPartner", out xbrl))
                {
                    //Gesellschafter - Gruppe - Teilhafter - Kommanditist
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterKommanditist, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group.limPartnerOther", out xbrl))
                {
                    //Gesellschafter - Gruppe - Teilhafter - sonstiger (mitunter mit Haftung)
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterSonstMitunterMitHaft, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group.limPartnerTrustee", out xbrl))
                {
                    //Gesellschafter - Gruppe - Teilhafter - Treuhänder
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterTreuhaender, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.shareholder.group.trusteeForLimPartner", out xbrl))
                {
                    //Gesellschafter - Gruppe - Teilhafter - Treuhaender fuer Haft-Treugeber
                    this.gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterTreuhaenderFuerHaftTreugeber, xbrl);
                }
                // The general statement type container is looked up here, after all the
                // shareholder entries, even though its tax variant was looked up first. The order
                // of lookups does not affect which keys are found.
                if (this.TryGetXbrl("genInfo.report.id.statementType", out xbrl))
                {
                    //Bilanzart - allgemein
                    this.gcdKeysEnum.Add(XbrlKeyGcd.Bilanzart, xbrl);
                }
                // The general statement type options E, EB, LAB and LEB use the dotted form
                // statementType.statementType.X. The tax options used
                // statementType.tax.statementTypeTax.X.
                if (this.TryGetXbrl("genInfo.report.id.statementType.statementType.E", out xbrl))
                {
                    //Bilanzart - allgemein - Jahresabschluss
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzartJahresabschluss, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.statementType.statementType.EB", out xbrl))
                {
                    //Bilanzart - allgemein - Eröffnungsbilanz
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzartEroeffnungsbilanz, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.statementType.statementType.LAB", out xbrl))
                {
                    //Bilanzart - allgemein - Liquidationsanfangsbilanz
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationsanfangsbilanz, xbrl);
                }
                if (this.TryGetXbrl("genInfo.report.id.statementType.statementType.LEB", out xbrl))
                {
                    //Bilanzart - allgemein - Liquidationseröffnungsbilanz
                    this.gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationseroeffnungsbilanz, xbrl);
                }
                // kindOfFinancialInstitution is a plain lookup under genInfo.report.id and maps to
                // the key for credit institutions.
                if (this.TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution", out xbrl))
                {
                    //Institutsschluessel - Kreditinstitute
                    this.gcdKeysEnum.Add(XbrlKeyGcd.InstitutsschluesselKreditinstitute, xbrl);
                }
                // entityWithTaxablePurposeBusiness is a plain lookup under genInfo.company.id.
                if (this.TryGetXbrl("genInfo.company.id.entityWithTaxablePurposeBusiness", out xbrl))
                {
                    //Unternehm - wirtschaftl - Gesch oder Betrieb - gewerbl Art
                    this.gcdKeysEnum.Add(XbrlKeyGcd.UnternWirtschaftlGeschOderBetriebGewerblArt, xbrl);
                }
                // This is the transmission option container. Its two tables below are nested one
                // segment deeper under this same path.
                if (this.TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination", out xbrl))
                {
                    //wirtschaftliche Geschaeftsbetrieb - Uebermittlungsvariante
                    this.gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvariante, xbrl);
                }
                // The two transmission option tables are looked up by their full dotted paths. A
                // failure of the container lookup above does not stop them from being mapped.
                if (this.TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.umbrellaBodyTable", out xbrl))
                {
                    //wirtschaftliche Geschaeftsbetrieb - Uebermittlungsvariante - Bilanz/GuV-Gesamtkoerperschaft und Bilanz/GuV wirtschaftl. Geschaeftsbetrieb
                    this.gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVGesamtkoerperschaftUndBilanzGuVWirtschaftlicheGeschaeftsbetrieb, xbrl);
                }
                if (this.TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.taxablePurposeBusinessTable", out xbrl))
                {
                    //wirtschaftliche Geschaeftsbetrieb - Uebermittlungsvariante - Bilanz/GuV wirtschaftl Geschaeftsbetrieb
                    this.gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVWirtschaftlichenGeschaeftsbetrieb, xbrl);
                }
                // Builds the reverse index after every lookup has run, so it covers exactly the
                // keys added above; moving it earlier would leave later keys out of gcdKeysString.
                // The loop only reads gcdKeysEnum, so the collection whose Keys it walks is not
                // changed during the walk.
                foreach (XbrlKeyGcd key in this.gcdKeysEnum.Keys)
                {
                    // The string key is the found name's Path, not the lookup string passed to
                    // TryGetXbrl, so the two need not be equal. For example, if the GHB lookup
                    // found a name whose Path is P, then gcdKeysString[P] gives
                    // BilanzartSteuerlBeiPersGMitunternGesamthandsbilanz. Two keys whose names
                    // share one Path would add that path twice, so the reverse map relies on each
                    // found name having a distinct Path.
                    this.gcdKeysString.Add(gcdKeysEnum[key].Path, key);
                }
            }
        }
    }
}
