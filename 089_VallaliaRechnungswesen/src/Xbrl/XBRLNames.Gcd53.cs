/*
 * Fills two lookup tables that connect XbrlKeyGcd members to the taxonomy's general-information
 * elements. One is a forward map from each key to the XBRLName found for its element path; the
 * other is a reverse map from that XBRLName's Path back to the key. InitXbrlKeyGcd does this in
 * one pass: it tries each candidate path string with TryGetXbrl, stores only the hits, and then
 * builds the reverse map from whatever the forward map ended up holding. Both maps are members the
 * method writes into rather than creates, so code that reads gcdKeysEnum or gcdKeysString depends
 * on this method having run first.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen.Xbrl.Parameters.Definitions;
using Vallalia.Rechnungswesen.Xbrl.XbrlPara;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
    private partial class XBRLNames53 : XBRLNames
    {
    /// <summary>
    /// The method is virtual, so a derived type can replace or extend the mapping. The reverse map
    /// is filled only in the final loop here, so an override that adds forward entries after
    /// calling this version must also add the matching gcdKeysString entries itself.
    /// </summary>
    protected virtual void InitXbrlKeyGcd()
    {
    // A single out variable serves every lookup. Its value is read only inside the if that tested
    // the TryGetXbrl result, so a failed lookup never leaves a stale XBRLName in either map.
    XBRLName xbrl;
    // Every pair of lines follows the same rule. A path that resolves adds exactly one entry, and
    // a path that does not resolve is skipped without error. How many entries the map holds
    // therefore depends on which elements the loaded taxonomy contains, and callers must treat any
    // XbrlKeyGcd as possibly absent.
    if (TryGetXbrl("genInfo.report.id.statementType.tax", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMituntern, xbrl);
    // The values GHB, SB and EB are joined to their parent path with a dot. Many value lookups
    // further down join parent and value with a slash instead. Each string goes to TryGetXbrl
    // exactly as written.
    if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.GHB", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternGesamthandsbilanz, xbrl);
    if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.SB", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternSonderbilanz, xbrl);
    if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.EB", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternErgänzungsbilanz, xbrl);
    // The report element parent gets its own key, independent of the value keys that follow. The
    // parent can resolve while some values do not, or the other way round.
    if (TryGetXbrl("genInfo.report.id.reportElement", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.Berichtsbestandteile, xbrl);
    // Each listed report element value is looked up on its own full path, so a missing value does
    // not stop the lookups for the rest.
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EB", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEroeffnungsbilanzOhneGuV, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.B", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileBilanz, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuV", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuv, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EV", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileErgebnisverwendung, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.STU", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheUeberleitungsrechnung, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGE", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlung, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEP", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungPersonengesellschaften, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEB", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungBesondereFaelle, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.KKE", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileKapitalkontenentwicklungPersonhandgesel, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuVMicroBilG", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUEB", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEUEB, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUES", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEUES, xbrl);
    // This is a single element with no listed values, mapped one to one.
    if (TryGetXbrl("genInfo.report.id.incomeStatementendswithBalProfit", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzEnthaeltAusweisDesBilanzgwinns, xbrl);
    // The allocation of income use comes first, then its layout value EG. EG is looked up by its
    // own complete dotted path, not relative to the incomeUse path on this line.
    if (TryGetXbrl("genInfo.report.id.reportElement.allocation.incomeUse", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendung, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportElement.allocation.reportElementsLayout.EG", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendungErgAlsGuV, xbrl);
    // From here on, many strings hold two dotted names joined by a slash: a parent element first,
    // then a specific item. The whole string, slash included, is the lookup key.
    if (TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.name", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuNameGesamthand, xbrl);
    // The companyId values HRN, ST13, BF4 and others under report.id.accordingTo.idNo go to
    // BerichtGehoertZu keys. The same companyId text after the slash reappears below under
    // company.id.idNo and company.id.parent.idNo with different keys, so only the part before the
    // slash tells these lookups apart.
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.HRN", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuHandelsregisternummer, xbrl);
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.ST13", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuernummer, xbrl);
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BF4", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesfinanzamtnummer, xbrl);
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.UID", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertUStIdNr, xbrl);
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.STWID", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuerlicheWIdNr, xbrl);
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BKN", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKonzernnummer, xbrl);
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BUN", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKreditnehmernummer, xbrl);
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.IN", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuIndividuelleKennnumer, xbrl);
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.EN", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerEmpfaenger, xbrl);
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.SN", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerSender, xbrl);
    if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.S", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAndereKennnummer, xbrl);
    // This is the second accordingTo lookup in slash form, for the year end; the name lookup above
    // uses the same parent prefix.
    if (TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.yearEnd", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAbschlussstichtagGesamthand, xbrl);
    // Under the company.id.idNo prefix, this group maps only HRN, ST13 and BF4. The STID value
    // under the same prefix is mapped further down, to an Unternehmensinformationen key.
    if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.HRN", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernHandelsregisternummer, xbrl);
    if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.ST13", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernSteuernummer, xbrl);
    if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.BF4", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernBundesfinanzamtnummer, xbrl);
    // These are the accounting standard parent and its values HGBM, AO and HAOE. The values use
    // the dotted form without a slash, unlike the income statement format values just below.
    if (TryGetXbrl("genInfo.report.id.accountingStandard", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.Bilanzierungsstandard, xbrl);
    if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HGBM", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht, xbrl);
    if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.AO", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht, xbrl);
    if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HAOE", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz, xbrl);
    // These are the income statement format parent and its values GKV, UKV and S, each value in
    // slash form. S also ends a companyId lookup above, but the different prefix makes these
    // separate lookups with separate keys.
    if (TryGetXbrl("genInfo.report.id.incomeStatementFormat", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GuVFormat, xbrl);
    if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.GKV", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatGesamtkostenverfahren, xbrl);
    if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.UKV", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatUmsatzkostenverfahren, xbrl);
    if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.S", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatAndere, xbrl);
    // Special accounting standard and stock exchange listing are single elements without listed
    // values, so each maps one to one.
    if (TryGetXbrl("genInfo.report.id.specialAccountingStandard", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.Branchen, xbrl);
    if (TryGetXbrl("genInfo.company.id.stockExch", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.Boersennotierung, xbrl);
    // Report type adds its parent element and only the JA value, so other report type values get
    // no key from this method.
    if (TryGetXbrl("genInfo.report.id.reportType", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichts, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportType/genInfo.report.id.reportType.reportType.JA", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichtsJA, xbrl);
    // Report status maps its parent plus the E and V values, both in slash form.
    if (TryGetXbrl("genInfo.report.id.reportStatus", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatus, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.E", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusEndgueltig, xbrl);
    if (TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.V", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusVorlaeufig, xbrl);
    // Revision status maps its parent and only the E value.
    if (TryGetXbrl("genInfo.report.id.revisionStatus", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBericht, xbrl);
    if (TryGetXbrl("genInfo.report.id.revisionStatus/genInfo.report.id.revisionStatus.revisionStatus.E", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBerichtErstmalig, xbrl);
    // Consolidation range maps its parent plus five values, EA, KA, KAI, KAW and TKA, all in slash
    // form under the same parent prefix.
    if (TryGetXbrl("genInfo.report.id.consolidationRange", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfang, xbrl);
    if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.EA", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangNichtEinzel, xbrl);
    if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KA", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschluss, xbrl);
    if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAI", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussInland, xbrl);
    if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAW", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussWelt, xbrl);
    if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.TKA", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangTeilkonzernabschluss, xbrl);
    // The location fields and the adress fields further down are parallel groups of six: street,
    // house number, zip code, city, country and country ISO code. They differ only in the segment
    // after company.id.
    if (TryGetXbrl("genInfo.company.id.location.street", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzStrasse, xbrl);
    if (TryGetXbrl("genInfo.company.id.location.houseNo", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzHausnummer, xbrl);
    if (TryGetXbrl("genInfo.company.id.location.zipCode", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzPLZ, xbrl);
    if (TryGetXbrl("genInfo.company.id.location.city", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzOrt, xbrl);
    if (TryGetXbrl("genInfo.company.id.location.country", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzLand, xbrl);
    if (TryGetXbrl("genInfo.company.id.location.country.isoCode", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzIsoCode, xbrl);
    // The management address group repeats the six fields of the location group. Its keys are
    // distinct members, so both addresses can be present at the same time.
    if (TryGetXbrl("genInfo.company.id.adress.street", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftStrasse, xbrl);
    if (TryGetXbrl("genInfo.company.id.adress.houseNo", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftHausnummer, xbrl);
    if (TryGetXbrl("genInfo.company.id.adress.zipCode", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftPLZ, xbrl);
    if (TryGetXbrl("genInfo.company.id.adress.city", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftOrt, xbrl);
    if (TryGetXbrl("genInfo.company.id.adress.country", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftLand, xbrl);
    if (TryGetXbrl("genInfo.company.id.adress.country.isoCode", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftIsoCode, xbrl);
    // The website URL and its description are separate elements with separate keys.
    if (TryGetXbrl("genInfo.company.id.internet.url", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsite, xbrl);
    if (TryGetXbrl("genInfo.company.id.internet.description", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsiteBeschreibung, xbrl);
    // The contact person parent element gets its own key, in addition to the keys for its name,
    // phone and e-mail children on the following lines.
    if (TryGetXbrl("genInfo.company.id.contactAddress.person", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePerson, xbrl);
    if (TryGetXbrl("genInfo.company.id.contactAddress.person.name", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonName, xbrl);
    if (TryGetXbrl("genInfo.company.id.contactAddress.person.phone", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonTelefon, xbrl);
    if (TryGetXbrl("genInfo.company.id.contactAddress.person.eMail", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonMail, xbrl);
    // General company information follows: name, legal form, former legal form, foundation date
    // and business activity. Each is a plain dotted path.
    if (TryGetXbrl("genInfo.company.id.name", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenNameDesUnternehmens, xbrl);
    if (TryGetXbrl("genInfo.company.id.legalStatus", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationRechtsform, xbrl);
    if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationFruehereRechtsform, xbrl);
    if (TryGetXbrl("genInfo.company.id.FoundationDate", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGruendungsdatum, xbrl);
    if (TryGetXbrl("genInfo.company.id.business", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGeschaeftstaetigkeit, xbrl);
    // The tax ID number uses slash form under company.id.idNo, the same prefix as the three
    // identifier lookups above. It is stored under an Unternehmensinformationen key rather than an
    // Unternehmenskennummern key.
    if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.STID", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenSteuerlIdNr, xbrl);
    // This is the size class parent. Each of the five values below is tried on its own, so a
    // parent key being present says nothing about which value keys exist.
    if (TryGetXbrl("genInfo.company.id.sizeClass", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasse, xbrl);
    if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.GK", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseGross, xbrl);
    if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.MK", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseMittel, xbrl);
    if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.KK", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleine, xbrl);
    if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.NK", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKeine, xbrl);
    if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.SolmerexK", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleinst, xbrl);
    // The register entry fields come first: type, section, number, court and date of first
    // registration.
    if (TryGetXbrl("genInfo.company.id.Incorporation.Type", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterart, xbrl);
    if (TryGetXbrl("genInfo.company.id.Incorporation.section", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAbteilung, xbrl);
    if (TryGetXbrl("genInfo.company.id.Incorporation.number", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragNummer, xbrl);
    if (TryGetXbrl("genInfo.company.id.Incorporation.court", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAmtsgericht, xbrl);
    if (TryGetXbrl("genInfo.company.id.Incorporation.dateOfFirstRegistration", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragDatumDerErstenEintragung, xbrl);
    // Four register type values, HR, GR, PR and VR, follow in slash form under the
    // Incorporation.Type parent mapped above.
    if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.HR", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartHandelsregister, xbrl);
    if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.GR", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartGenossenschaftsregister, xbrl);
    if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.PR", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartPartnerschaftsregister, xbrl);
    if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.VR", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartVereinsregister, xbrl);
    // The company bank account is mapped as six plain dotted paths. Holder, bank name, bank code,
    // account number, IBAN and BIC are looked up independently of one another.
    if (TryGetXbrl("genInfo.company.id.bankAcct.acctHolderName", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontoinhaber, xbrl);
    if (TryGetXbrl("genInfo.company.id.bankAcct.bankName", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKreditinstitut, xbrl);
    if (TryGetXbrl("genInfo.company.id.bankAcct.bankCode", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBankleitzahl, xbrl);
    if (TryGetXbrl("genInfo.company.id.bankAcct.acctNo", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontonummer, xbrl);
    if (TryGetXbrl("genInfo.company.id.bankAcct.IBAN", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungIBAN, xbrl);
    if (TryGetXbrl("genInfo.company.id.bankAcct.BIC", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBIC, xbrl);
    // The document author fields are eleven plain dotted paths under doc.author. They include a
    // country and ISO code pair like the address groups above.
    if (TryGetXbrl("genInfo.doc.author.compName", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFirmenname, xbrl);
    if (TryGetXbrl("genInfo.doc.author.street", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerStrasse, xbrl);
    if (TryGetXbrl("genInfo.doc.author.houseNo", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerHausnummer, xbrl);
    if (TryGetXbrl("genInfo.doc.author.zipCode", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPostleitzahl, xbrl);
    if (TryGetXbrl("genInfo.doc.author.city", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerOrt, xbrl);
    if (TryGetXbrl("genInfo.doc.author.country", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerLand, xbrl);
    if (TryGetXbrl("genInfo.doc.author.country.isoCode", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerIsoCode, xbrl);
    if (TryGetXbrl("genInfo.doc.author.phone", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPhone, xbrl);
    if (TryGetXbrl("genInfo.doc.author.fax", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFax, xbrl);
    if (TryGetXbrl("genInfo.doc.author.eMail", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerEMail, xbrl);
    if (TryGetXbrl("genInfo.doc.author.name", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerName, xbrl);
    // User-specific document information is a single element.
    if (TryGetXbrl("genInfo.doc.userSpecific", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.DokumentinformationNutzerspezInfo, xbrl);
    // The report period takes eight lookups: begin and end of the fiscal year and of the previous
    // fiscal year, begin and end of the reporting period, and the balance sheet closing dates for
    // the current and previous year.
    if (TryGetXbrl("genInfo.report.period.fiscalYearBegin", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahres, xbrl);
    if (TryGetXbrl("genInfo.report.period.fiscalYearEnd", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahres, xbrl);
    if (TryGetXbrl("genInfo.report.period.fiscalPreviousYearBegin", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahresVj, xbrl);
    if (TryGetXbrl("genInfo.report.period.fiscalPreviousYearEnd", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahresVj, xbrl);
    if (TryGetXbrl("genInfo.report.period.reportPeriodBegin", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDerBerichtsperiode, xbrl);
    if (TryGetXbrl("genInfo.report.period.reportPeriodEnd", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDerBerichtsperiode, xbrl);
    if (TryGetXbrl("genInfo.report.period.balSheetClosingDate", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtag, xbrl);
    if (TryGetXbrl("genInfo.report.period.balSheetClosingDatePreviousYear", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtagVj, xbrl);
    // This maps the city of the preparation attestation, the only preparationAttestation element
    // this method maps.
    if (TryGetXbrl("genInfo.report.preparationAttestation.city", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.ErstellungsbescheinigungOrtDerErstellung, xbrl);
    // The parent company element and its idNo element each get their own key before the specific
    // identifier values.
    if (TryGetXbrl("genInfo.company.id.parent", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.Mutterunternehmen, xbrl);
    if (TryGetXbrl("genInfo.company.id.parent.idNo", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutter, xbrl);
    // In these parent company identifiers, the text after the slash also carries the
    // company.id.parent prefix. In the company identifier lookups above, it reads
    // genInfo.company.id.idNo.
    if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterHandelsregisternummer, xbrl);
    if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.ST13", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterSteuernummer, xbrl);
    if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BF4", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterBundesfinanzamtnummer, xbrl);
    // The shareholder parent element comes first, followed by its special balance and extension
    // flags, name, legal form, running number, tax number, id, tax ID, signer id and profit split
    // key.
    if (TryGetXbrl("genInfo.company.id.shareholder", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.Gesellschafter, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.SpecialBalanceRequired", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSonderbilanz, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.extensionRequired", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterErgaenzungsbilanz, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.name", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterName, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsform, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.currentnumber", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNummer, xbrl);
    // The share split key is stored as two separate entries, numerator and denominator. A caller
    // that needs both parts has to read both keys and cope with either one being absent.
    if (TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.numerator", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZaehler, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.denominator", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNenner, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.taxnumber", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterTaxnumber, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.id", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterId, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.taxid", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSteuerlIdNr, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.signerId", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZeichennummer, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.ProfitDivideKey", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGewinnverteilung, xbrl);
    // The shareholder legal form values KOER, NPP, NPB and PG use the dotted form with no slash.
    if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.KOER", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformKoerperschaft, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPP", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatPrivat, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPB", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatBetrieb, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.PG", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformPersonengesellschaft, xbrl);
    // The shareholder group parent is followed by its unlimitedPartner and limitedPartner
    // children, each with its own key.
    if (TryGetXbrl("genInfo.company.id.shareholder.group", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppe, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.group.unlimitedPartner", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafter, xbrl);
    if (TryGetXbrl("genInfo.company.id.shareholder.group.limitedPartner", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafter, xbrl);
    // This is the general statement type, a different element from statementType.tax at the top of
    // the method. The value EB exists under both, and the two are stored under different keys.
    if (TryGetXbrl("genInfo.report.id.statementType", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.Bilanzart, xbrl);
    if (TryGetXbrl("genInfo.report.id.statementType.statementType.E", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartJahresabschluss, xbrl);
    if (TryGetXbrl("genInfo.report.id.statementType.statementType.EB", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartEroeffnungsbilanz, xbrl);
    if (TryGetXbrl("genInfo.report.id.statementType.statementType.LAB", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationsanfangsbilanz, xbrl);
    if (TryGetXbrl("genInfo.report.id.statementType.statementType.LEB", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationseroeffnungsbilanz, xbrl);
    // The kind of financial institution is a single element.
    if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.InstitutsschluesselKreditinstitute, xbrl);
    // The taxable purpose business element is followed by its transmission option. The two table
    // children of that option each get their own key, in addition to the option's key.
    if (TryGetXbrl("genInfo.company.id.entityWithTaxablePurposeBusiness", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.UnternWirtschaftlGeschOderBetriebGewerblArt, xbrl);
    if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvariante, xbrl);
    if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.umbrellaBodyTable", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVGesamtkoerperschaftUndBilanzGuVWirtschaftlicheGeschaeftsbetrieb, xbrl);
    if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.taxablePurposeBusinessTable", out xbrl))
    gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVWirtschaftlichenGeschaeftsbetrieb, xbrl);
    // The reverse map is built only now, after every lookup, so it gets one Add for each entry
    // that reached gcdKeysEnum. Its key is the Path property of the stored XBRLName, not the
    // string passed to TryGetXbrl, so code that holds an element's Path can find its XbrlKeyGcd
    // here.
    foreach (XbrlKeyGcd key in gcdKeysEnum.Keys)
    gcdKeysString.Add(gcdKeysEnum[key].Path, key);
    }
    }
    }
}
