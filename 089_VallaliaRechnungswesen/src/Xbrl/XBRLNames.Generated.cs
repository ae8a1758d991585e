/*
 * Fills the two lookup tables of the XBRLNames54 variant, which map XbrlKeyGcd members to XBRLName
 * entries and back. It probes for one fixed path string at a time through TryGetXbrl and, for each
 * hit, records the returned XBRLName in gcdKeysEnum under a fixed XbrlKeyGcd member. A path that
 * is not found is skipped without an error, so the forward table holds only the subset that
 * TryGetXbrl could resolve when this ran. Once every probe has been made, a final pass walks the
 * forward table and fills gcdKeysString, mapping each recorded name's Path back to its key. Both
 * tables are instance state that this method only adds to and never clears.
 */
using System;
using System.IO;

namespace Vallalia.Rechnungswesen.Xbrl
{
	public abstract partial class XBRLNames
	{
		private partial class XBRLNames54 : XBRLNames
		{
			/// <summary>
			/// Protected and virtual, so a derived variant can replace the whole set of probes or
			/// call this one and add its own. Nothing here clears gcdKeysEnum or gcdKeysString or
			/// checks for an existing key first. A second call on the same instance would therefore
			/// pass every found key and every Path to Add again, and those tables then decide what
			/// happens with a repeated key. Call it once per instance, after whatever TryGetXbrl
			/// searches is in place.
			/// </summary>
			protected virtual void InitXbrlKeyGcd()
			{
				// One variable serves as the out target of every TryGetXbrl call below. It is read
				// only inside the branch taken when the call returned true, so a name left over
				// from an earlier hit is never stored under a later key after a miss.
				XBRLName foo;
				// Every pair from here down has the same shape. An exact path string goes to
				// TryGetXbrl, and only on success is the found XBRLName added under one fixed
				// XbrlKeyGcd member. A miss leaves no entry and raises nothing, so any code that
				// reads gcdKeysEnum later must allow each of these keys to be absent. For example,
				// if the tax statement-type path is not found, BilanzartSteuerlBeiPersGMituntern
				// gets no entry, and the three child probes that follow still run on their own.
				if (TryGetXbrl("genInfo.report.id.statementType.tax", out foo)) //BilanzartSteuerlBeiPersGMituntern
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMituntern, foo);
				// A parent field and each of its listed values are registered as separate keys.
				// The tax statement type itself comes from the previous pair, and its values come
				// from this pair and the next two, each found or missed independently. A value can
				// therefore be present even when its parent is absent, or the other way round.
				if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.GHB", out foo)) //BilanzartSteuerlBeiPersGMitunternGesamthandsbilanz
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternGesamthandsbilanz, foo);
				if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.SB", out foo)) //BilanzartSteuerlBeiPersGMitunternSonderbilanz
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternSonderbilanz, foo);
				if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.EB", out foo)) //BilanzartSteuerlBeiPersGMitunternErgänzungsbilanz
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternErgänzungsbilanz, foo);
				// The report-element group starts with its parent path. It is followed by one
				// probe per element suffix under reportElement.reportElements, through the H entry
				// further down. Each suffix string is passed verbatim, so renaming or adding an
				// element means adding or editing a pair here and a matching XbrlKeyGcd member.
				if (TryGetXbrl("genInfo.report.id.reportElement", out foo)) //Berichtsbestandteile
					gcdKeysEnum.Add(XbrlKeyGcd.Berichtsbestandteile, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EB", out foo)) //BerichtsbestandteileEroeffnungsbilanzOhneGuV
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEroeffnungsbilanzOhneGuV, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.B", out foo)) //BerichtsbestandteileBilanz
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileBilanz, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuV", out foo)) //BerichtsbestandteileGuv
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuv, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EV", out foo)) //BerichtsbestandteileErgebnisverwendung
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileErgebnisverwendung, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.STU", out foo)) //BerichtsbestandteileSteuerlicheUeberleitungsrechnung
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheUeberleitungsrechnung, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGE", out foo)) //BerichtsbestandteileSteuerlicheGewinnermittlung
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlung, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEP", out foo)) //BerichtsbestandteileSteuerlicheGewinnermittlungPersonengesellschaften
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungPersonengesellschaften, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEB", out foo)) //BerichtsbestandteileSteuerlicheGewinnermittlungBesondereFaelle
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungBesondereFaelle, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.KKE", out foo)) //BerichtsbestandteileKapitalkontenentwicklungPersonhandgesel
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileKapitalkontenentwicklungPersonhandgesel, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuVMicroBilG", out foo)) //BerichtsbestandteileGuVMicroBilG
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG, foo);
				// These two suffixes are mapped to members that repeat the suffix in their names,
				// unlike the neighbouring entries. The mechanics are identical: one probe and one
				// conditional Add.
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUEB", out foo)) //BerichtsbestandteileEUEB
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEUEB, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUES", out foo)) //BerichtsbestandteileEUES
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEUES, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.BAL", out foo)) //BerichtsbestandteileAnlagenspiegelBrutto
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAnlagenspiegelBrutto, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.AV", out foo)) //BerichtsbestandteileAnlagenverzeichnis
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAnlagenverzeichnis, foo);
				// The single-letter suffix S here is a different lookup string from the S suffixes
				// used under the identifier and income-statement-format groups below. Each differs
				// from the others by its full prefix, so the keys do not clash.
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.S", out foo)) //BerichtsbestandteileAndere
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAndere, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.KS", out foo)) //BerichtsbestandteileKontensaldenZuPosition
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileKontensaldenZuPosition, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.H", out foo)) //BerichtsbestandteileAngabenUnterhalbBilanz
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAngabenUnterhalbBilanz, foo);
				// This path hangs directly under genInfo.report.id rather than under
				// reportElement, even though it sits between the report-element and allocation
				// probes. Its position in the list has no effect on the result.
				if (TryGetXbrl("genInfo.report.id.incomeStatementendswithBalProfit", out foo)) //BilanzEnthaeltAusweisDesBilanzgwinns
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzEnthaeltAusweisDesBilanzgwinns, foo);
				// The allocation parent and its single layout value under reportElementsLayout are
				// again two separate keys. Either can be present without the other.
				if (TryGetXbrl("genInfo.report.id.reportElement.allocation.incomeUse", out foo)) //AllokationDerEgebnisverwendung
					gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendung, foo);
				if (TryGetXbrl("genInfo.report.id.reportElement.allocation.reportElementsLayout.EG", out foo)) //AllokationDerEgebnisverwendungErgAlsGuV
					gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendungErgAlsGuV, foo);
				// This is the first lookup string made of two paths joined by '/'. It is passed to
				// TryGetXbrl as it stands, and that call alone decides how the form is resolved.
				// The reverse pass at the end uses the Path of the returned XBRLName, not this
				// lookup string, so the Path stored in gcdKeysString need not equal the text
				// written here.
				if (TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.name", out foo)) //BerichtGehoertZuNameGesamthand
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuNameGesamthand, foo);
				// This block joins the fixed first part accordingTo.idNo with the company
				// identifier suffixes under genInfo.company.id.idNo.type.companyId, through the S
				// entry. Several of the same second parts appear again below after
				// genInfo.company.id.idNo and genInfo.company.id.parent.idNo. Only the first part
				// separates those probes from these.
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.HRN", out foo)) //BerichtGehoertZuHandelsregisternummer
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuHandelsregisternummer, foo);
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.ST13", out foo)) //BerichtGehoertZuSteuernummer
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuernummer, foo);
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BF4", out foo)) //BerichtGehoertZuBundesfinanzamtnummer
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesfinanzamtnummer, foo);
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.UID", out foo)) //BerichtGehoertUStIdNr
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertUStIdNr, foo);
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.STWID", out foo)) //BerichtGehoertZuSteuerlicheWIdNr
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuerlicheWIdNr, foo);
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BKN", out foo)) //BerichtGehoertZuBundesbankKonzernnummer
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKonzernnummer, foo);
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BUN", out foo)) //BerichtGehoertZuBundesbankKreditnehmernummer
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKreditnehmernummer, foo);
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.IN", out foo)) //BerichtGehoertZuIndividuelleKennnumer
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuIndividuelleKennnumer, foo);
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.EN", out foo)) //BerichtGehoertZuKennnumerEmpfaenger
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerEmpfaenger, foo);
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.SN", out foo)) //BerichtGehoertZuKennnumerSender
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerSender, foo);
				// The last identifier suffix of this group maps to
				// BerichtGehoertZuAndereKennnummer. As with every other pair, it is added only
				// when the probe succeeds.
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.S", out foo)) //BerichtGehoertZuAndereKennnummer
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAndereKennnummer, foo);
				// yearEnd shares the accordingTo first part with the name probe at the top of this
				// block, yet it comes after the identifier group. Every XbrlKeyGcd member used in
				// this method is different, so the order of the pairs does not change what ends up
				// in gcdKeysEnum.
				if (TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.yearEnd", out foo)) //BerichtGehoertZuAbschlussstichtagGesamthand
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAbschlussstichtagGesamthand, foo);
				// These three company identifiers repeat second parts that also appear under
				// accordingTo.idNo above, and STID further down uses the same
				// genInfo.company.id.idNo first part. If two different probes ever returned
				// XBRLNames carrying the same Path, the reverse pass would hand that Path to
				// gcdKeysString.Add twice.
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.HRN", out foo)) //UnternehmenskennummernHandelsregisternummer
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernHandelsregisternummer, foo);
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.ST13", out foo)) //UnternehmenskennummernSteuernummer
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernSteuernummer, foo);
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.BF4", out foo)) //UnternehmenskennummernBundesfinanzamtnummer
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernBundesfinanzamtnummer, foo);
				// The accounting-standard parent is followed by three values. These values use a
				// dotted child path without the '/' form that the income-statement-format values
				// below use, and both forms go to TryGetXbrl unchanged.
				if (TryGetXbrl("genInfo.report.id.accountingStandard", out foo)) //Bilanzierungsstandard
					gcdKeysEnum.Add(XbrlKeyGcd.Bilanzierungsstandard, foo);
				if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HGBM", out foo)) //BilanzierungsstandardDeutschesHandelsrecht
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht, foo);
				if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.AO", out foo)) //BilanzierungsstandardDeutschesSteuerrecht
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht, foo);
				if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HAOE", out foo)) //BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz, foo);
				// The income-statement-format values use the slash form, with the parent field
				// path as the first part. GKV, UKV and S each become their own key next to the
				// parent key.
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat", out foo)) //GuVFormat
					gcdKeysEnum.Add(XbrlKeyGcd.GuVFormat, foo);
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.GKV", out foo)) //GuVFormatGesamtkostenverfahren
					gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatGesamtkostenverfahren, foo);
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.UKV", out foo)) //GuVFormatUmsatzkostenverfahren
					gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatUmsatzkostenverfahren, foo);
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.S", out foo)) //GuVFormatAndere
					gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatAndere, foo);
				// These three probes are single fields with no listed values, so each adds at most
				// one entry.
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard", out foo)) //Branchen
					gcdKeysEnum.Add(XbrlKeyGcd.Branchen, foo);
				if (TryGetXbrl("genInfo.report.id.mainAccountingStandard", out foo)) //BrancheFuehrend
					gcdKeysEnum.Add(XbrlKeyGcd.BrancheFuehrend, foo);
				if (TryGetXbrl("genInfo.company.id.stockExch", out foo)) //Boersennotierung
					gcdKeysEnum.Add(XbrlKeyGcd.Boersennotierung, foo);
				// Report type, completion status, revision status and consolidation range follow
				// one layout: the parent field, then its values in slash form with the parent path
				// as the first part. The revision status group probes only one value, E.
				if (TryGetXbrl("genInfo.report.id.reportType", out foo)) //IdentifikationArtDesBerichts
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichts, foo);
				if (TryGetXbrl("genInfo.report.id.reportType/genInfo.report.id.reportType.reportType.JA", out foo)) //IdentifikationArtDesBerichtsJA
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichtsJA, foo);
				if (TryGetXbrl("genInfo.report.id.reportType/genInfo.report.id.reportType.reportType.EUE", out foo)) //IdentifikationArtDesBerichtsEUER
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichtsEUER, foo);
				// The status parent and its two values, E and V, are separate keys. A reader that
				// needs to know which value applies must look up the value keys and not the
				// parent.
				if (TryGetXbrl("genInfo.report.id.reportStatus", out foo)) //IdentifikationFertigStatus
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatus, foo);
				if (TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.E", out foo)) //IdentifikationFertigStatusEndgueltig
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusEndgueltig, foo);
				if (TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.V", out foo)) //IdentifikationFertigStatusVorlaeufig
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusVorlaeufig, foo);
				if (TryGetXbrl("genInfo.report.id.revisionStatus", out foo)) //IdentifikationStatusBericht
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBericht, foo);
				if (TryGetXbrl("genInfo.report.id.revisionStatus/genInfo.report.id.revisionStatus.revisionStatus.E", out foo)) //IdentifikationStatusBerichtErstmalig
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBerichtErstmalig, foo);
				// The consolidation-range group probes five values after its parent: EA, KA, KAI,
				// KAW and TKA. Each value adds an entry only if its own slash-form string is
				// found.
				if (TryGetXbrl("genInfo.report.id.consolidationRange", out foo)) //IdentifikationKonsolidierungsumfang
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfang, foo);
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.EA", out foo)) //IdentifikationKonsolidierungsumfangNichtEinzel
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangNichtEinzel, foo);
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KA", out foo)) //IdentifikationKonsolidierungsumfangKonzernabschluss
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschluss, foo);
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAI", out foo)) //IdentifikationKonsolidierungsumfangKonzernabschlussInland
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussInland, foo);
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAW", out foo)) //IdentifikationKonsolidierungsumfangKonzernabschlussWelt
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussWelt, foo);
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.TKA", out foo)) //IdentifikationKonsolidierungsumfangTeilkonzernabschluss
					gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangTeilkonzernabschluss, foo);
				// Two parallel six-field address blocks follow, one under location and one under
				// adress. Each ends with country and the isoCode child of country, which are
				// probed as two separate keys.
				if (TryGetXbrl("genInfo.company.id.location.street", out foo)) //FirmensitzStrasse
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzStrasse, foo);
				if (TryGetXbrl("genInfo.company.id.location.houseNo", out foo)) //FirmensitzHausnummer
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzHausnummer, foo);
				if (TryGetXbrl("genInfo.company.id.location.zipCode", out foo)) //FirmensitzPLZ
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzPLZ, foo);
				if (TryGetXbrl("genInfo.company.id.location.city", out foo)) //FirmensitzOrt
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzOrt, foo);
				if (TryGetXbrl("genInfo.company.id.location.country", out foo)) //FirmensitzLand
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzLand, foo);
				if (TryGetXbrl("genInfo.company.id.location.country.isoCode", out foo)) //FirmensitzIsoCode
					gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzIsoCode, foo);
				// The second address block probes genInfo.company.id.adress exactly as spelled
				// here. A different spelling is a different lookup string and would change which
				// entries TryGetXbrl finds.
				if (TryGetXbrl("genInfo.company.id.adress.street", out foo)) //GeschaeftleitunganschriftStrasse
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftStrasse, foo);
				if (TryGetXbrl("genInfo.company.id.adress.houseNo", out foo)) //GeschaeftleitunganschriftHausnummer
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftHausnummer, foo);
				if (TryGetXbrl("genInfo.company.id.adress.zipCode", out foo)) //GeschaeftleitunganschriftPLZ
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftPLZ, foo);
				if (TryGetXbrl("genInfo.company.id.adress.city", out foo)) //GeschaeftleitunganschriftOrt
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftOrt, foo);
				if (TryGetXbrl("genInfo.company.id.adress.country", out foo)) //GeschaeftleitunganschriftLand
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftLand, foo);
				if (TryGetXbrl("genInfo.company.id.adress.country.isoCode", out foo)) //GeschaeftleitunganschriftIsoCode
					gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftIsoCode, foo);
				// The website fields and the contact person fields are single probes. The contact
				// person parent and its name, phone and eMail children are registered separately.
				if (TryGetXbrl("genInfo.company.id.internet.url", out foo)) //FirmenWebsite
					gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsite, foo);
				if (TryGetXbrl("genInfo.company.id.internet.description", out foo)) //FirmenWebsiteBeschreibung
					gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsiteBeschreibung, foo);
				if (TryGetXbrl("genInfo.company.id.contactAddress.person", out foo)) //FirmaKontaktadressePerson
					gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePerson, foo);
				if (TryGetXbrl("genInfo.company.id.contactAddress.person.name", out foo)) //FirmaKontaktadressePersonName
					gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonName, foo);
				if (TryGetXbrl("genInfo.company.id.contactAddress.person.phone", out foo)) //FirmaKontaktadressePersonTelefon
					gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonTelefon, foo);
				if (TryGetXbrl("genInfo.company.id.contactAddress.person.eMail", out foo)) //FirmaKontaktadressePersonMail
					gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonMail, foo);
				// These company information fields are plain dotted paths, each mapped to one key.
				// Some segments start with an upper-case letter, for example FoundationDate, and
				// each string is passed with its case as written.
				if (TryGetXbrl("genInfo.company.id.name", out foo)) //UnternehmensinformationenNameDesUnternehmens
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenNameDesUnternehmens, foo);
				if (TryGetXbrl("genInfo.company.id.firstName", out foo)) //UnternehmensinformationenVorname
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenVorname, foo);
				if (TryGetXbrl("genInfo.company.id.legalStatus", out foo)) //UnternehmensinformationRechtsform
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationRechtsform, foo);
				if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus", out foo)) //UnternehmensinformationFruehereRechtsform
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationFruehereRechtsform, foo);
				if (TryGetXbrl("genInfo.company.id.FoundationDate", out foo)) //UnternehmensinformationGruendungsdatum
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGruendungsdatum, foo);
				if (TryGetXbrl("genInfo.company.id.business", out foo)) //UnternehmensinformationGeschaeftstaetigkeit
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGeschaeftstaetigkeit, foo);
				// STID uses the same genInfo.company.id.idNo first part as the three identifier
				// probes further up. It is kept here next to the other company information keys,
				// and its position has no effect on the tables.
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.STID", out foo)) //UnternehmensinformationenSteuerlIdNr
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenSteuerlIdNr, foo);
				// In this slash form the first part is the parent genInfo.company.id, not the
				// field itself as in the value lists. The string still goes to TryGetXbrl
				// unchanged.
				if (TryGetXbrl("genInfo.company.id/genInfo.company.id.incomeClassification", out foo)) //UnternehmensinformationZuordnungEinkunftsart
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationZuordnungEinkunftsart, foo);
				// The size-class parent is followed by five values in slash form. As elsewhere,
				// any subset of the six keys may end up present.
				if (TryGetXbrl("genInfo.company.id.sizeClass", out foo)) //UnternehmensinformationGroessenklasse
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasse, foo);
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.GK", out foo)) //UnternehmensinformationGroessenklasseGross
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseGross, foo);
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.MK", out foo)) //UnternehmensinformationGroessenklasseMittel
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseMittel, foo);
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.KK", out foo)) //UnternehmensinformationGroessenklasseKleine
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleine, foo);
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.NK", out foo)) //UnternehmensinformationGroessenklasseKeine
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKeine, foo);
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.SolmerexK", out foo)) //UnternehmensinformationGroessenklasseKleinst
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleinst, foo);
				// The register-entry block probes five plain fields first. It then probes the four
				// values of the Type field in slash form, with the Type path as the first part, so
				// the Type key and its value keys are independent entries.
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type", out foo)) //RegistereintragRegisterart
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterart, foo);
				if (TryGetXbrl("genInfo.company.id.Incorporation.section", out foo)) //RegistereintragAbteilung
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAbteilung, foo);
				if (TryGetXbrl("genInfo.company.id.Incorporation.number", out foo)) //RegistereintragNummer
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragNummer, foo);
				if (TryGetXbrl("genInfo.company.id.Incorporation.court", out foo)) //RegistereintragAmtsgericht
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAmtsgericht, foo);
				if (TryGetXbrl("genInfo.company.id.Incorporation.dateOfFirstRegistration", out foo)) //RegistereintragDatumDerErstenEintragung
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragDatumDerErstenEintragung, foo);
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.HR", out foo)) //RegistereintragRegisterartHandelsregister
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartHandelsregister, foo);
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.GR", out foo)) //RegistereintragRegisterartGenossenschaftsregister
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartGenossenschaftsregister, foo);
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.PR", out foo)) //RegistereintragRegisterartPartnerschaftsregister
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartPartnerschaftsregister, foo);
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.VR", out foo)) //RegistereintragRegisterartVereinsregister
					gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartVereinsregister, foo);
				// Six bank account fields follow, each a single dotted probe mapped to one key.
				if (TryGetXbrl("genInfo.company.id.bankAcct.acctHolderName", out foo)) //UnternehmensbankverbindungKontoinhaber
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontoinhaber, foo);
				if (TryGetXbrl("genInfo.company.id.bankAcct.bankName", out foo)) //UnternehmensbankverbindungKreditinstitut
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKreditinstitut, foo);
				if (TryGetXbrl("genInfo.company.id.bankAcct.bankCode", out foo)) //UnternehmensbankverbindungBankleitzahl
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBankleitzahl, foo);
				if (TryGetXbrl("genInfo.company.id.bankAcct.acctNo", out foo)) //UnternehmensbankverbindungKontonummer
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontonummer, foo);
				if (TryGetXbrl("genInfo.company.id.bankAcct.IBAN", out foo)) //UnternehmensbankverbindungIBAN
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungIBAN, foo);
				if (TryGetXbrl("genInfo.company.id.bankAcct.BIC", out foo)) //UnternehmensbankverbindungBIC
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBIC, foo);
				// Eleven document author fields run from compName to name, followed by the
				// userSpecific document field. Each is a plain dotted probe.
				if (TryGetXbrl("genInfo.doc.author.compName", out foo)) //DokumentenerstellerFirmenname
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFirmenname, foo);
				if (TryGetXbrl("genInfo.doc.author.street", out foo)) //DokumentenerstellerStrasse
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerStrasse, foo);
				if (TryGetXbrl("genInfo.doc.author.houseNo", out foo)) //DokumentenerstellerHausnummer
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerHausnummer, foo);
				if (TryGetXbrl("genInfo.doc.author.zipCode", out foo)) //DokumentenerstellerPostleitzahl
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPostleitzahl, foo);
				if (TryGetXbrl("genInfo.doc.author.city", out foo)) //DokumentenerstellerOrt
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerOrt, foo);
				if (TryGetXbrl("genInfo.doc.author.country", out foo)) //DokumentenerstellerLand
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerLand, foo);
				if (TryGetXbrl("genInfo.doc.author.country.isoCode", out foo)) //DokumentenerstellerIsoCode
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerIsoCode, foo);
				if (TryGetXbrl("genInfo.doc.author.phone", out foo)) //DokumentenerstellerPhone
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPhone, foo);
				if (TryGetXbrl("genInfo.doc.author.fax", out foo)) //DokumentenerstellerFax
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFax, foo);
				if (TryGetXbrl("genInfo.doc.author.eMail", out foo)) //DokumentenerstellerEMail
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerEMail, foo);
				if (TryGetXbrl("genInfo.doc.author.name", out foo)) //DokumentenerstellerName
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerName, foo);
				if (TryGetXbrl("genInfo.doc.userSpecific", out foo)) //DokumentinformationNutzerspezInfo
					gcdKeysEnum.Add(XbrlKeyGcd.DokumentinformationNutzerspezInfo, foo);
				// Eight period fields cover the fiscal year, the previous fiscal year, the report
				// period and the two balance sheet closing dates. Each date field is its own key,
				// so a missing previous-year entry does not affect the current-year ones.
				if (TryGetXbrl("genInfo.report.period.fiscalYearBegin", out foo)) //BerichtsperiodeBeginnDesWirtschaftsjahres
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahres, foo);
				if (TryGetXbrl("genInfo.report.period.fiscalYearEnd", out foo)) //BerichtsperiodeEndeDesWirtschaftsjahres
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahres, foo);
				if (TryGetXbrl("genInfo.report.period.fiscalPreviousYearBegin", out foo)) //BerichtsperiodeBeginnDesWirtschaftsjahresVj
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahresVj, foo);
				if (TryGetXbrl("genInfo.report.period.fiscalPreviousYearEnd", out foo)) //BerichtsperiodeEndeDesWirtschaftsjahresVj
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahresVj, foo);
				if (TryGetXbrl("genInfo.report.period.reportPeriodBegin", out foo)) //BerichtsperiodeBeginnDerBerichtsperiode
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDerBerichtsperiode, foo);
				if (TryGetXbrl("genInfo.report.period.reportPeriodEnd", out foo)) //BerichtsperiodeEndeDerBerichtsperiode
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDerBerichtsperiode, foo);
				if (TryGetXbrl("genInfo.report.period.balSheetClosingDate", out foo)) //BerichtsperiodeBilanzstichtag
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtag, foo);
				if (TryGetXbrl("genInfo.report.period.balSheetClosingDatePreviousYear", out foo)) //BerichtsperiodeBilanzstichtagVj
					gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtagVj, foo);
				// preparationAttestation is probed only for its city field, which gives one
				// optional key.
				if (TryGetXbrl("genInfo.report.preparationAttestation.city", out foo)) //ErstellungsbescheinigungOrtDerErstellung
					gcdKeysEnum.Add(XbrlKeyGcd.ErstellungsbescheinigungOrtDerErstellung, foo);
				// The parent-company block probes the parent, then its idNo, then three identifier
				// values in slash form with parent.idNo as the first part. That makes five
				// independent keys.
				if (TryGetXbrl("genInfo.company.id.parent", out foo)) //Mutterunternehmen
					gcdKeysEnum.Add(XbrlKeyGcd.Mutterunternehmen, foo);
				if (TryGetXbrl("genInfo.company.id.parent.idNo", out foo)) //UnternehmenskennummernMutter
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutter, foo);
				if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN", out foo)) //UnternehmenskennummernMutterHandelsregisternummer
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterHandelsregisternummer, foo);
				if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.ST13", out foo)) //UnternehmenskennummernMutterSteuernummer
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterSteuernummer, foo);
				if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BF4", out foo)) //UnternehmenskennummernMutterBundesfinanzamtnummer
					gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterBundesfinanzamtnummer, foo);
				// The shareholder block probes the shareholder parent and its fields. The
				// numerator and denominator of ShareDivideKey are two separate keys, so anything
				// that needs the share as one fraction must read both entries and handle either
				// one being absent.
				if (TryGetXbrl("genInfo.company.id.shareholder", out foo)) //Gesellschafter
					gcdKeysEnum.Add(XbrlKeyGcd.Gesellschafter, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.SpecialBalanceRequired", out foo)) //GesellschafterSonderbilanz
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSonderbilanz, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.extensionRequired", out foo)) //GesellschafterErgaenzungsbilanz
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterErgaenzungsbilanz, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.name", out foo)) //GesellschafterName
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterName, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.FirstName", out foo)) //GesellschafterVorname
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterVorname, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus", out foo)) //GesellschafterRechtsform
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsform, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.currentnumber", out foo)) //GesellschafterNummer
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNummer, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.numerator", out foo)) //GesellschafterZaehler
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZaehler, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.denominator", out foo)) //GesellschafterNenner
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNenner, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.taxnumber", out foo)) //GesellschafterTaxnumber
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterTaxnumber, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.id", out foo)) //GesellschafterId
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterId, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.taxid", out foo)) //GesellschafterSteuerlIdNr
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSteuerlIdNr, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.signerId", out foo)) //GesellschafterZeichennummer
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZeichennummer, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.ProfitDivideKey", out foo)) //GesellschafterGewinnverteilung
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGewinnverteilung, foo);
				// The shareholder legal-status values use a dotted child path with no '/' part,
				// while the company-level value lists above mostly use the slash form. Each string
				// is passed as written.
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.KOER", out foo)) //GesellschafterRechtsformKoerperschaft
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformKoerperschaft, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPP", out foo)) //GesellschafterRechtsformNatPrivat
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatPrivat, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPB", out foo)) //GesellschafterRechtsformNatBetrieb
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatBetrieb, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.PG", out foo)) //GesellschafterRechtsformPersonengesellschaft
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformPersonengesellschaft, foo);
				// The shareholder group parent is followed by four member groups, each its own
				// key.
				if (TryGetXbrl("genInfo.company.id.shareholder.group", out foo)) //GesellschafterGruppe
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppe, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.group.unlimitedPartner", out foo)) //GesellschafterGruppeVollhafter
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafter, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.group.limitedPartner", out foo)) //GesellschafterGruppeTeilhafter
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafter, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.group.indirectPartner", out foo)) //GesellschafterGruppeMittelbarBeteiligt
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeMittelbarBeteiligt, foo);
				if (TryGetXbrl("genInfo.company.id.shareholder.group.resignedPartnerAndSuccessorOrAssign", out foo)) //GesellschafterGruppeAusgeschieden
					gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeAusgeschieden, foo);
				// The general statement-type field and its four values form a hierarchy separate
				// from the .tax statement-type probes at the top of the method. Both sets are
				// kept, and each uses its own keys.
				if (TryGetXbrl("genInfo.report.id.statementType", out foo)) //Bilanzart
					gcdKeysEnum.Add(XbrlKeyGcd.Bilanzart, foo);
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.E", out foo)) //BilanzartJahresabschluss
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartJahresabschluss, foo);
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.EB", out foo)) //BilanzartEroeffnungsbilanz
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartEroeffnungsbilanz, foo);
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.LAB", out foo)) //BilanzartLiquidationsanfangsbilanz
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationsanfangsbilanz, foo);
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.LEB", out foo)) //BilanzartLiquidationseroeffnungsbilanz
					gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationseroeffnungsbilanz, foo);
				// These two probes are single fields with no listed values.
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution", out foo)) //InstitutsschluesselKreditinstitute
					gcdKeysEnum.Add(XbrlKeyGcd.InstitutsschluesselKreditinstitute, foo);
				if (TryGetXbrl("genInfo.company.id.entityWithTaxablePurposeBusiness", out foo)) //UnternWirtschaftlGeschOderBetriebGewerblArt
					gcdKeysEnum.Add(XbrlKeyGcd.UnternWirtschaftlGeschOderBetriebGewerblArt, foo);
				// The transmission-option parent is followed by two table variants as dotted
				// children. All three are independent keys, so either variant can be present
				// without the parent.
				if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination", out foo)) //WirtschaftlicheGeschaeftsbetriebUebermittlungsvariante
					gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvariante, foo);
				if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.umbrellaBodyTable", out foo)) //WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVGesamtkoerperschaftUndBilanzGuVWirtschaftlicheGeschaeftsbetrieb
					gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVGesamtkoerperschaftUndBilanzGuVWirtschaftlicheGeschaeftsbetrieb, foo);
				if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.taxablePurposeBusinessTable", out foo)) //WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVWirtschaftlichenGeschaeftsbetrieb
					gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVWirtschaftlichenGeschaeftsbetrieb, foo);
				// The reverse pass runs only after every forward probe, so it sees the complete
				// forward table, including any entries gcdKeysEnum already held before this method
				// was called. It writes only to gcdKeysString, so the collection being enumerated
				// is not changed during the loop. For example, if the probe for
				// genInfo.company.id.name returned a name whose Path is P, gcdKeysString gains P
				// mapped to UnternehmensinformationenNameDesUnternehmens. Keys that were never
				// found contribute nothing.
				foreach (var xbrlKey in gcdKeysEnum.Keys)
					gcdKeysString.Add(gcdKeysEnum[xbrlKey].Path, xbrlKey);
			}
		}
	}
}
