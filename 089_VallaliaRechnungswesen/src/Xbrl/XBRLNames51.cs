/*
 * Builds the two lookup tables that tie XbrlKeyGcd values to general-information taxonomy elements
 * for XBRLNames51. InitXbrlKeyGcd asks TryGetXbrl for each path in a fixed list of element paths.
 * Each path that resolves is stored in gcdKeysEnum under its matching XbrlKeyGcd value, and paths
 * that do not resolve are skipped without error. After all lookups it walks gcdKeysEnum and fills
 * gcdKeysString with the reverse mapping, from each element's Path back to its key. Both tables
 * are state shared with the rest of the XBRLNames instance, and the method only works if
 * TryGetXbrl can already resolve names when it is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Xbrl
{
	public abstract partial class XBRLNames : IEnumerable<XBRLName>
	{
		partial class XBRLNames51 : XBRLNames
		{
			/// <summary>
			/// Fills gcdKeysEnum and then gcdKeysString from the element names that TryGetXbrl can
			/// resolve at call time. It is virtual, so a derived class can replace or extend the
			/// mapping. Every path is tried on its own, so one missing element never stops the
			/// others. The result is that only keys whose element exists end up in either table,
			/// and readers of gcdKeysEnum must expect any XbrlKeyGcd value to be absent. Each
			/// mapping is added once with Add, and the method does not check whether a key is
			/// already present, so it is meant to run once per instance.
			/// </summary>
			protected virtual void InitXbrlKeyGcd()
            {
				// A single out variable is reused by every lookup. Its value is read only inside a
				// branch where TryGetXbrl returned true, so whatever a failed lookup leaves in it
				// is never stored.
				XBRLName cand;
				// Tax statement-type group. The parent element and its GHB, SB and EB values each
				// get their own key, so callers can reach both the field and each allowed choice
				// as separate XBRLName entries.
				if (TryGetXbrl("genInfo.report.id.statementType.tax", out cand))
				{
					// The key is the enum value and the value is the resolved XBRLName. Later code
					// reads its Path when the reverse table is built.
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMituntern, cand);
				}
				if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.GHB", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternGesamthandsbilanz, cand);
				}
				if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.SB", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternSonderbilanz, cand);
				}
				// This EB is a value under statementTypeTax. Paths under reportElements and
				// statementType also end in EB, but those are different full paths with their own
				// enum keys, so they do not collide.
				if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.EB", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternErgänzungsbilanz, cand);
				}
				// Report-element group. The reportElement field comes first, followed by one key
				// per value suffix: EB, B, GuV, EV, STU, SGE, SGEP, SGEB and KKE. If a value is
				// missing from the loaded names, only its own key is left out.
				if (TryGetXbrl("genInfo.report.id.reportElement", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.Berichtsbestandteile, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EB", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEroeffnungsbilanzOhneGuV, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.B", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileBilanz, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuV", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuv, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EV", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileErgebnisverwendung, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.STU", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheUeberleitungsrechnung, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGE", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlung, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEP", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungPersonengesellschaften, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEB", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungBesondereFaelle, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.KKE", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileKapitalkontenentwicklungPersonhandgesel, cand);
				}
				// This path hangs directly off genInfo.report.id as a single flag-like element,
				// not under reportElement. It maps to BilanzEnthaeltAusweisDesBilanzgwinns.
				if (TryGetXbrl("genInfo.report.id.incomeStatementendswithBalProfit", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzEnthaeltAusweisDesBilanzgwinns, cand);
				}
				// The allocation field and its EG value are looked up under
				// reportElement.allocation. The value path runs through reportElementsLayout, not
				// through incomeUse, so the two keys resolve independently.
				if (TryGetXbrl("genInfo.report.id.reportElement.allocation.incomeUse", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendung, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportElement.allocation.reportElementsLayout.EG", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendungErgAlsGuV, cand);
				}
				// Some lookup strings join two dotted paths with a slash. They are passed to
				// TryGetXbrl unchanged, like every other path. Only the element that comes back
				// decides which Path is later used in gcdKeysString.
				if (TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.name", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuNameGesamthand, cand);
				}
				// Identifier numbers for the entity the report belongs to (accordingTo). Each
				// string is the accordingTo.idNo path followed by a slash and one
				// genInfo.company.id.idNo.type.companyId value path, such as HRN, ST13, BF4, UID,
				// STWID, BKN, BUN, IN, EN, SN, S or SERL. The same value paths are reused with
				// other prefixes further down for the company itself and for the parent. Those are
				// separate lookup strings with separate enum keys.
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.HRN", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuHandelsregisternummer, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.ST13", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuernummer, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BF4", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesfinanzamtnummer, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.UID", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertUStIdNr, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.STWID", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuerlicheWIdNr, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BKN", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKonzernnummer, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BUN", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKreditnehmernummer, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.IN", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuIndividuelleKennnumer, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.EN", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerEmpfaenger, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.SN", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerSender, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.S", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAndereKennnummer, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.SERL", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuErlZuAndereKennnummer, cand);
				}
				// The year-end of the accordingTo entity uses the same slash form as the name
				// lookup above. It maps to the Gesamthand closing-date key.
				if (TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.yearEnd", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAbschlussstichtagGesamthand, cand);
				}
				// Company identifier numbers use the genInfo.company.id.idNo prefix. Only HRN,
				// ST13 and BF4 are mapped here. The STID variant with the same prefix is added
				// later, among the company information keys.
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.HRN", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernHandelsregisternummer, cand);
				}
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.ST13", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernSteuernummer, cand);
				}
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.BF4", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernBundesfinanzamtnummer, cand);
				}
				// Accounting-standard group: the field itself and its HGBM, AO and HAOE value
				// paths, which are written in plain dotted form without a slash.
				if (TryGetXbrl("genInfo.report.id.accountingStandard", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.Bilanzierungsstandard, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HGBM", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.AO", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht, cand);
				}
				if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HAOE", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz, cand);
				}
				// Income-statement format. The field is looked up by its plain path. Its GKV, UKV
				// and S values use the slash form, so the field path is repeated in front of each
				// value path.
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GuVFormat, cand);
				}
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.GKV", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatGesamtkostenverfahren, cand);
				}
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.UKV", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatUmsatzkostenverfahren, cand);
				}
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.S", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatAndere, cand);
				}
				// These are two single-element lookups, for specialAccountingStandard and
				// stockExch. Neither has value children mapped here.
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.Branchen, cand);
				}
				if (TryGetXbrl("genInfo.company.id.stockExch", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.Boersennotierung, cand);
				}
				// Report type and report status: each field is followed by its mapped values.
				// Report type maps only JA, and report status maps E and V. Any other value the
				// taxonomy may define gets no key in this method.
				if (TryGetXbrl("genInfo.report.id.reportType", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichts, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportType/genInfo.report.id.reportType.reportType.JA", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichtsJA, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportStatus", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatus, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.E", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusEndgueltig, cand);
				}
				if (TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.V", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusVorlaeufig, cand);
				}
				// Revision status maps the field and only its E value.
				if (TryGetXbrl("genInfo.report.id.revisionStatus", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBericht, cand);
				}
				if (TryGetXbrl("genInfo.report.id.revisionStatus/genInfo.report.id.revisionStatus.revisionStatus.E", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBerichtErstmalig, cand);
				}
				// Consolidation range maps the field plus the EA, KA, KAI, KAW and TKA values, all
				// in slash form. Each value gets its own enum key, so a caller can test which
				// value element exists by looking up that key.
				if (TryGetXbrl("genInfo.report.id.consolidationRange", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfang, cand);
				}
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.EA", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangNichtEinzel, cand);
				}
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KA", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschluss, cand);
				}
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAI", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussInland, cand);
				}
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAW", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussWelt, cand);
				}
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.TKA", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangTeilkonzernabschluss, cand);
				}
				// Registered-seat location fields: street, houseNo, zipCode, city, country and
				// country.isoCode. The isoCode entry is a child of country, so the two are
				// separate elements with separate keys.
				if (TryGetXbrl("genInfo.company.id.location.street", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzStrasse, cand);
				}
				if (TryGetXbrl("genInfo.company.id.location.houseNo", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzHausnummer, cand);
				}
				if (TryGetXbrl("genInfo.company.id.location.zipCode", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzPLZ, cand);
				}
				if (TryGetXbrl("genInfo.company.id.location.city", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzOrt, cand);
				}
				if (TryGetXbrl("genInfo.company.id.location.country", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzLand, cand);
				}
				if (TryGetXbrl("genInfo.company.id.location.country.isoCode", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzIsoCode, cand);
				}
				// The same six address fields, under company.id.adress. The path is spelled
				// adress, and it must stay exactly as written because the lookup is by exact path
				// string.
				if (TryGetXbrl("genInfo.company.id.adress.street", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftStrasse, cand);
				}
				if (TryGetXbrl("genInfo.company.id.adress.houseNo", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftHausnummer, cand);
				}
				if (TryGetXbrl("genInfo.company.id.adress.zipCode", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftPLZ, cand);
				}
				if (TryGetXbrl("genInfo.company.id.adress.city", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftOrt, cand);
				}
				if (TryGetXbrl("genInfo.company.id.adress.country", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftLand, cand);
				}
				if (TryGetXbrl("genInfo.company.id.adress.country.isoCode", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftIsoCode, cand);
				}
				// Website and contact-person elements. contactAddress.person is mapped on its own,
				// and its name, phone and eMail children are mapped as well.
				if (TryGetXbrl("genInfo.company.id.internet.url", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsite, cand);
				}
				if (TryGetXbrl("genInfo.company.id.internet.description", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsiteBeschreibung, cand);
				}
				if (TryGetXbrl("genInfo.company.id.contactAddress.person", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePerson, cand);
				}
				if (TryGetXbrl("genInfo.company.id.contactAddress.person.name", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonName, cand);
				}
				if (TryGetXbrl("genInfo.company.id.contactAddress.person.phone", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonTelefon, cand);
				}
				if (TryGetXbrl("genInfo.company.id.contactAddress.person.eMail", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonMail, cand);
				}
				// General company information: name, legal status and former status,
				// FoundationDate, business and the company's STID identifier. The casing of
				// FoundationDate differs from the neighbouring paths, and the lookup depends on
				// that exact spelling.
				if (TryGetXbrl("genInfo.company.id.name", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenNameDesUnternehmens, cand);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationRechtsform, cand);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationFruehereRechtsform, cand);
				}
				if (TryGetXbrl("genInfo.company.id.FoundationDate", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGruendungsdatum, cand);
				}
				if (TryGetXbrl("genInfo.company.id.business", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGeschaeftstaetigkeit, cand);
				}
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.STID", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenSteuerlIdNr, cand);
				}
				// Size class maps the field and its GK, MK, KK and NK values in slash form.
				if (TryGetXbrl("genInfo.company.id.sizeClass", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasse, cand);
				}
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.GK", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseGross, cand);
				}
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.MK", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseMittel, cand);
				}
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.KK", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleine, cand);
				}
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.NK", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKeine, cand);
				}
				// Incorporation (register entry) fields come first, then the HR, GR, PR and VR
				// values of Incorporation.Type. Type and the other capitalised segments are
				// matched exactly as written.
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterart, cand);
				}
				if (TryGetXbrl("genInfo.company.id.Incorporation.section", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAbteilung, cand);
				}
				if (TryGetXbrl("genInfo.company.id.Incorporation.number", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragNummer, cand);
				}
				if (TryGetXbrl("genInfo.company.id.Incorporation.court", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAmtsgericht, cand);
				}
				if (TryGetXbrl("genInfo.company.id.Incorporation.dateOfFirstRegistration", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragDatumDerErstenEintragung, cand);
				}
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.HR", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartHandelsregister, cand);
				}
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.GR", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartGenossenschaftsregister, cand);
				}
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.PR", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartPartnerschaftsregister, cand);
				}
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.VR", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartVereinsregister, cand);
				}
				// Bank-account fields, each a direct child of company.id.bankAcct. Each field is
				// looked up on its own, so IBAN and BIC can be present without acctNo and
				// bankCode, and the reverse is also true.
				if (TryGetXbrl("genInfo.company.id.bankAcct.acctHolderName", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontoinhaber, cand);
				}
				if (TryGetXbrl("genInfo.company.id.bankAcct.bankName", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKreditinstitut, cand);
				}
				if (TryGetXbrl("genInfo.company.id.bankAcct.bankCode", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBankleitzahl, cand);
				}
				if (TryGetXbrl("genInfo.company.id.bankAcct.acctNo", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontonummer, cand);
				}
				if (TryGetXbrl("genInfo.company.id.bankAcct.IBAN", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungIBAN, cand);
				}
				if (TryGetXbrl("genInfo.company.id.bankAcct.BIC", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBIC, cand);
				}
				// Document-author fields under genInfo.doc.author, ending with the author name.
				// The next entry maps the separate userSpecific element under genInfo.doc.
				if (TryGetXbrl("genInfo.doc.author.compName", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFirmenname, cand);
				}
				if (TryGetXbrl("genInfo.doc.author.street", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerStrasse, cand);
				}
				if (TryGetXbrl("genInfo.doc.author.houseNo", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerHausnummer, cand);
				}
				if (TryGetXbrl("genInfo.doc.author.zipCode", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPostleitzahl, cand);
				}
				if (TryGetXbrl("genInfo.doc.author.city", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerOrt, cand);
				}
				if (TryGetXbrl("genInfo.doc.author.country", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerLand, cand);
				}
				if (TryGetXbrl("genInfo.doc.author.country.isoCode", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerIsoCode, cand);
				}
				if (TryGetXbrl("genInfo.doc.author.phone", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPhone, cand);
				}
				if (TryGetXbrl("genInfo.doc.author.fax", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFax, cand);
				}
				if (TryGetXbrl("genInfo.doc.author.eMail", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerEMail, cand);
				}
				if (TryGetXbrl("genInfo.doc.author.name", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerName, cand);
				}
				if (TryGetXbrl("genInfo.doc.userSpecific", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentinformationNutzerspezInfo, cand);
				}
				// Reporting-period dates: begin and end of the current and previous fiscal year,
				// the report period, and the balance-sheet closing date for the current and
				// previous year. Each of the eight dates is a separate element and a separate key.
				if (TryGetXbrl("genInfo.report.period.fiscalYearBegin", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahres, cand);
				}
				if (TryGetXbrl("genInfo.report.period.fiscalYearEnd", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahres, cand);
				}
				if (TryGetXbrl("genInfo.report.period.fiscalPreviousYearBegin", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahresVj, cand);
				}
				if (TryGetXbrl("genInfo.report.period.fiscalPreviousYearEnd", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahresVj, cand);
				}
				if (TryGetXbrl("genInfo.report.period.reportPeriodBegin", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDerBerichtsperiode, cand);
				}
				if (TryGetXbrl("genInfo.report.period.reportPeriodEnd", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDerBerichtsperiode, cand);
				}
				if (TryGetXbrl("genInfo.report.period.balSheetClosingDate", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtag, cand);
				}
				if (TryGetXbrl("genInfo.report.period.balSheetClosingDatePreviousYear", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtagVj, cand);
				}
				// preparationAttestation.city is the only preparation-attestation element mapped
				// in this method.
				if (TryGetXbrl("genInfo.report.preparationAttestation.city", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.ErstellungsbescheinigungOrtDerErstellung, cand);
				}
				// Parent company. The parent element and parent.idNo are mapped by plain path.
				// Then HRN, ST13 and BF4 are mapped by combining parent.idNo with the same
				// companyId value paths used above, which gives three more keys distinct from the
				// company's own.
				if (TryGetXbrl("genInfo.company.id.parent", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.Mutterunternehmen, cand);
				}
				if (TryGetXbrl("genInfo.company.id.parent.idNo", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutter, cand);
				}
				if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.HRN", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterHandelsregisternummer, cand);
				}
				if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.ST13", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterSteuernummer, cand);
				}
				if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BF4", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterBundesfinanzamtnummer, cand);
				}
				// Shareholder group: the shareholder element, then its flags, name, legal status,
				// number, tax identifiers, signer id and profit-split key. Fields are looked up
				// independently, so a shareholder element can exist in the table while some of its
				// children do not.
				if (TryGetXbrl("genInfo.company.id.shareholder", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.Gesellschafter, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.SpecialBalanceRequired", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSonderbilanz, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.extensionRequired", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterErgaenzungsbilanz, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.name", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterName, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsform, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.currentnumber", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNummer, cand);
				}
				// The share split is kept as two separate elements, numerator and denominator,
				// each with its own key. Nothing here combines them into a fraction.
				if (TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.numerator", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZaehler, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.denominator", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNenner, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.taxnumber", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterTaxnumber, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.taxid", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSteuerlIdNr, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.signerId", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZeichennummer, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.ProfitDivideKey", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGewinnverteilung, cand);
				}
				// Shareholder legal-status values KOER, NPP, NPB and PG. These are plain dotted
				// children of shareholder.legalStatus, not slash-joined paths.
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.KOER", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformKoerperschaft, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPP", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatPrivat, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPB", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatBetrieb, cand);
				}
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.PG", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformPersonengesellschaft, cand);
				}
				// General statement type: the field and its E, EB, LAB and LEB values. These sit
				// directly under genInfo.report.id.statementType and are distinct from the
				// statementType.tax paths mapped at the start.
				if (TryGetXbrl("genInfo.report.id.statementType", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.Bilanzart, cand);
				}
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.E", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartJahresabschluss, cand);
				}
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.EB", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartEroeffnungsbilanz, cand);
				}
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.LAB", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationsanfangsbilanz, cand);
				}
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.LEB", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationseroeffnungsbilanz, cand);
				}
				// The financial-institution kind is mapped as one element with no value children.
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution", out cand))
				{
					gcdKeysEnum.Add(XbrlKeyGcd.InstitutsschluesselKreditinstitute, cand);
				}

				// The reverse table is built only after every lookup has run, so it reflects the
				// full content of gcdKeysEnum at this point. That includes any entries that were
				// already in gcdKeysEnum before this method ran, not just the ones added above.
				foreach (var key in gcdKeysEnum.Keys)
				{
					// The key is the resolved element's Path, not the lookup string. Where a
					// slash-joined string was used, the Path the element reports is what callers
					// must pass to find the key. If two enum keys resolve to elements with the
					// same Path, their entries collide in this table.
					gcdKeysString.Add(gcdKeysEnum[key].Path, key);
				}
			}
		}
	}
}
