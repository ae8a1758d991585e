#pragma warning disable 1591

namespace Vallalia.Rechnungswesen.Xbrl
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

	/// <summary>
	///<para>
	/// Klasse: XBRLNames65
	/// Zweck: Auflistung aller Pfade zu XBRL-Namen
	/// </para>
	/// </summary>
    public abstract partial class XBRLNames : IEnumerable<XBRLName> 
    {
    
		private partial class XBRLNames65 : XBRLNames 
		{
			
			/// <summary>
			/// Builds the gcdKeysEnum and gcdKeysString entries for this name set. Each block calls
			/// TryGetXbrl with one path string and adds to gcdKeysEnum only on success. A path the
			/// loaded names lack therefore leaves its XbrlKeyGcd value with no entry, and callers
			/// must treat every key as optional. The method is protected virtual, so a subclass can
			/// replace or extend it. An override that skips this base body leaves both tables
			/// without these entries.
			/// </summary>
			protected virtual void InitXbrlKeyGcd()
			{
				// Reused as the out target of every TryGetXbrl call. Its value is read only inside
				// the matching if, right after a successful lookup, so whatever a failed call
				// leaves in it never reaches gcdKeysEnum.
				XBRLName tmp;

				// Lookups come in families: first a parent path such as this tax statement-type
				// element, then one path per code value beneath it, each mapped to its own enum
				// key. For example, when both this path and the GHB path below resolve,
				// gcdKeysEnum ends up with two entries, BilanzartSteuerlBeiPersGMituntern and
				// BilanzartSteuerlBeiPersGMitunternGesamthandsbilanz, each holding its own
				// XBRLName. If only the parent resolves, only the first key exists.
				if (TryGetXbrl("genInfo.report.id.statementType.tax", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMituntern, tmp);
				}
									
				// The three codes under the tax statement type use the dotted form
				// parent.statementTypeTax.<code>. The GHB, SB and EB keys are filled independently
				// of each other and of the parent, so any subset of them may be present.
				if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.GHB", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternGesamthandsbilanz, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.SB", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternSonderbilanz, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.statementType.tax.statementTypeTax.EB", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternErgänzungsbilanz, tmp);
				}
									
				// Report-element family: the parent element, then one path per listed code, from
				// EB through BVV. Each code gets a separate XbrlKeyGcd value. Adding a code
				// therefore needs both a new path string and a new enum member; reusing an
				// existing enum member would add the same key to gcdKeysEnum twice.
				if (TryGetXbrl("genInfo.report.id.reportElement", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.Berichtsbestandteile, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EB", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEroeffnungsbilanzOhneGuV, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.B", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileBilanz, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuV", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuv, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EV", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileErgebnisverwendung, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.STU", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheUeberleitungsrechnung, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGE", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlung, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEP", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungPersonengesellschaften, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.SGEB", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicheGewinnermittlungBesondereFaelle, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.KKE", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileKapitalkontenentwicklungPersonhandgesel, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.GuVMicroBilG", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUEB", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEUEB, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.EUES", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileEUES, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.BAL", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAnlagenspiegelBrutto, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.AV", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAnlagenverzeichnis, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.S", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAndere, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.KS", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileKontensaldenZuPosition, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.H", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileAngabenUnterhalbBilanz, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.reportElements.BVV", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsbestandteileSteuerlicherBetriebsvermoegensvergleich, tmp);
				}
									
				// This path sits directly under genInfo.report.id rather than under reportElement,
				// though it is placed next to the report-element keys. What ends up in both tables
				// depends only on which paths resolve, not on where the call sits in the method.
				if (TryGetXbrl("genInfo.report.id.incomeStatementendswithBalProfit", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzEnthaeltAusweisDesBilanzgwinns, tmp);
				}
									
				// Allocation pair: the incomeUse element and its EG layout code, each stored under
				// its own key.
				if (TryGetXbrl("genInfo.report.id.reportElement.allocation.incomeUse", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendung, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportElement.allocation.reportElementsLayout.EG", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.AllokationDerEgebnisverwendungErgAlsGuV, tmp);
				}
									
				// First path written in the slash form: a parent element path, a slash, then a
				// full child path. The whole string, slash included, goes to TryGetXbrl unchanged,
				// so the match depends on how TryGetXbrl treats that combined text. Changing
				// either half changes which entry is looked up.
				if (TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.name", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuNameGesamthand, tmp);
				}
									
				// In the accordingTo.idNo family, the part after the slash reuses the company's
				// idNo code paths (genInfo.company.id.idNo.type.companyId.*), with the
				// accordingTo.idNo element as prefix. The company identifier lookups further down
				// use the same suffixes under a different prefix, so the strings differ and fill
				// separate keys.
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.HRN", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuHandelsregisternummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.ST13", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuernummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BF4", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesfinanzamtnummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.UID", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertUStIdNr, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.STWID", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuSteuerlicheWIdNr, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BKN", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKonzernnummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.BUN", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuBundesbankKreditnehmernummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.IN", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuIndividuelleKennnumer, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.EN", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerEmpfaenger, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.SN", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuKennnumerSender, tmp);
				}
									
				// The S code closes this identifier list. Like every other code in the family it
				// is a separate lookup, so a missing S entry does not affect the other identifier
				// keys.
				if (TryGetXbrl("genInfo.report.id.accordingTo.idNo/genInfo.company.id.idNo.type.companyId.S", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAndereKennnummer, tmp);
				}
									
				// Returns to the accordingTo parent with yearEnd as the child. The prefix here is
				// genInfo.report.id.accordingTo, not the accordingTo.idNo element used just above.
				if (TryGetXbrl("genInfo.report.id.accordingTo/genInfo.report.id.accordingTo.yearEnd", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtGehoertZuAbschlussstichtagGesamthand, tmp);
				}
									
				// Company identifiers use genInfo.company.id.idNo as prefix, and only three codes
				// (HRN, ST13, BF4) are mapped at this point. The STID code under the same prefix
				// is looked up later, among the other company information keys.
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.HRN", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernHandelsregisternummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.ST13", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernSteuernummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.BF4", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernBundesfinanzamtnummer, tmp);
				}
									
				// Accounting-standard family, in the plain dotted form without a slash: the parent
				// first, then three codes.
				if (TryGetXbrl("genInfo.report.id.accountingStandard", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.Bilanzierungsstandard, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HGBM", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.AO", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.accountingStandard.accountingStandard.HAOE", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz, tmp);
				}
									
				// Income-statement format: the parent uses the plain path, while its three codes
				// use the slash form with that same path as prefix. Both styles appear in this
				// method, and nothing here converts one into the other. The right form for a new
				// path has to be taken from its neighbours.
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GuVFormat, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.GKV", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatGesamtkostenverfahren, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.UKV", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatUmsatzkostenverfahren, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.incomeStatementFormat/genInfo.report.id.incomeStatementFormat.incomeStatementFormat.S", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GuVFormatAndere, tmp);
				}
									
				// Two single lookups with no code values under them: the special and the main
				// accounting-standard elements.
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.Branchen, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.mainAccountingStandard", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BrancheFuehrend, tmp);
				}
									
				// The company's stock-exchange element, stored under its own key.
				if (TryGetXbrl("genInfo.company.id.stockExch", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.Boersennotierung, tmp);
				}
									
				// Report type: the parent plus two codes in the slash form.
				if (TryGetXbrl("genInfo.report.id.reportType", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichts, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportType/genInfo.report.id.reportType.reportType.JA", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichtsJA, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportType/genInfo.report.id.reportType.reportType.EUE", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationArtDesBerichtsEUER, tmp);
				}
									
				// Report status: the parent plus the E and V codes, each a separate key. A caller
				// can find the parent entry even when neither code resolved.
				if (TryGetXbrl("genInfo.report.id.reportStatus", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatus, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.E", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusEndgueltig, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.reportStatus/genInfo.report.id.reportStatus.reportStatus.V", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationFertigStatusVorlaeufig, tmp);
				}
									
				// Only one code, E, is mapped for the revision status.
				if (TryGetXbrl("genInfo.report.id.revisionStatus", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBericht, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.revisionStatus/genInfo.report.id.revisionStatus.revisionStatus.E", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationStatusBerichtErstmalig, tmp);
				}
									
				// Consolidation range: the parent plus five codes (EA, KA, KAI, KAW, TKA), all in
				// the slash form under the same prefix.
				if (TryGetXbrl("genInfo.report.id.consolidationRange", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfang, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.EA", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangNichtEinzel, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KA", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschluss, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAI", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussInland, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.KAW", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangKonzernabschlussWelt, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.consolidationRange/genInfo.report.id.consolidationRange.consolidationRange.TKA", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.IdentifikationKonsolidierungsumfangTeilkonzernabschluss, tmp);
				}
									
				// Two address blocks follow with the same field names: location here and adress in
				// the next group. They are different paths and fill different keys (Firmensitz*
				// versus Geschaeftleitunganschrift*), so one block's lookup never supplies the
				// other's. Each path string must stay exactly as written, since any change alters
				// the text TryGetXbrl receives.
				if (TryGetXbrl("genInfo.company.id.location.street", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzStrasse, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.location.houseNo", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzHausnummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.location.zipCode", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzPLZ, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.location.city", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzOrt, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.location.country", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzLand, tmp);
				}
									
				// The isoCode path is a child of country, and the two are looked up separately.
				// The table can end up with the country entry, the isoCode entry, both or neither.
				if (TryGetXbrl("genInfo.company.id.location.country.isoCode", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmensitzIsoCode, tmp);
				}
									
				// Second address block; its six keys are filled only from the adress paths, never
				// copied from the location entries above.
				if (TryGetXbrl("genInfo.company.id.adress.street", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftStrasse, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.adress.houseNo", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftHausnummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.adress.zipCode", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftPLZ, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.adress.city", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftOrt, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.adress.country", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftLand, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.adress.country.isoCode", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GeschaeftleitunganschriftIsoCode, tmp);
				}
									
				// Web address and its description, then the contact person's name, phone and
				// e-mail. Each is a separate key.
				if (TryGetXbrl("genInfo.company.id.internet.url", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsite, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.internet.description", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmenWebsiteBeschreibung, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.contactAddress.person.name", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonName, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.contactAddress.person.phone", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonTelefon, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.contactAddress.person.eMail", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.FirmaKontaktadressePersonMail, tmp);
				}
									
				// Core company details: name, first name, legal status with the former status
				// below it, foundation date and business. The path strings mix casing (firstName,
				// FoundationDate), and the text is passed unchanged, so casing is part of what
				// TryGetXbrl is asked for.
				if (TryGetXbrl("genInfo.company.id.name", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenNameDesUnternehmens, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.firstName", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenVorname, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.legalStatus", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationRechtsform, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationFruehereRechtsform, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.FoundationDate", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGruendungsdatum, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.business", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGeschaeftstaetigkeit, tmp);
				}
									
				// STID uses the company idNo slash prefix from the identifier group above, but its
				// result goes under an Unternehmensinformationen key.
				if (TryGetXbrl("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.STID", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationenSteuerlIdNr, tmp);
				}
									
				// Here the slash prefix is genInfo.company.id itself, one level above the idNo
				// prefixes used elsewhere.
				if (TryGetXbrl("genInfo.company.id/genInfo.company.id.incomeClassification", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationZuordnungEinkunftsart, tmp);
				}
									
				// Size class: the parent plus five codes in the slash form, each resolved
				// independently of the others.
				if (TryGetXbrl("genInfo.company.id.sizeClass", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasse, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.GK", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseGross, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.MK", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseMittel, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.KK", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleine, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.NK", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKeine, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.sizeClass/genInfo.company.id.sizeClass.sizeClass.SolmerexK", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleinst, tmp);
				}
									
				// Register entry: type, section, number, court and first-registration date. Four
				// type codes then follow, using the Incorporation.Type path as slash prefix.
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterart, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.Incorporation.section", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAbteilung, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.Incorporation.number", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragNummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.Incorporation.court", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragAmtsgericht, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.Incorporation.dateOfFirstRegistration", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragDatumDerErstenEintragung, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.HR", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartHandelsregister, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.GR", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartGenossenschaftsregister, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.PR", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartPartnerschaftsregister, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.Incorporation.Type/genInfo.company.id.Incorporation.Type.Type.VR", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.RegistereintragRegisterartVereinsregister, tmp);
				}
									
				// Bank account fields, one key each. Nothing here links them, so the table may
				// hold, for example, an IBAN entry without a BIC entry.
				if (TryGetXbrl("genInfo.company.id.bankAcct.acctHolderName", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontoinhaber, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.bankAcct.bankName", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKreditinstitut, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.bankAcct.bankCode", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBankleitzahl, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.bankAcct.acctNo", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungKontonummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.bankAcct.IBAN", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungIBAN, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.bankAcct.BIC", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmensbankverbindungBIC, tmp);
				}
									
				// Document author block: company name, postal fields, country with isoCode below
				// it, phone, fax, e-mail and name.
				if (TryGetXbrl("genInfo.doc.author.compName", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFirmenname, tmp);
				}
									
				if (TryGetXbrl("genInfo.doc.author.street", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerStrasse, tmp);
				}
									
				if (TryGetXbrl("genInfo.doc.author.houseNo", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerHausnummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.doc.author.zipCode", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPostleitzahl, tmp);
				}
									
				if (TryGetXbrl("genInfo.doc.author.city", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerOrt, tmp);
				}
									
				if (TryGetXbrl("genInfo.doc.author.country", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerLand, tmp);
				}
									
				if (TryGetXbrl("genInfo.doc.author.country.isoCode", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerIsoCode, tmp);
				}
									
				if (TryGetXbrl("genInfo.doc.author.phone", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerPhone, tmp);
				}
									
				if (TryGetXbrl("genInfo.doc.author.fax", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerFax, tmp);
				}
									
				if (TryGetXbrl("genInfo.doc.author.eMail", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerEMail, tmp);
				}
									
				if (TryGetXbrl("genInfo.doc.author.name", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentenerstellerName, tmp);
				}
									
				// User-specific document information, stored under one key.
				if (TryGetXbrl("genInfo.doc.userSpecific", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.DokumentinformationNutzerspezInfo, tmp);
				}
									
				// Report period: fiscal year begin and end, the same pair for the previous year,
				// report period begin and end, and the balance sheet date for the current and
				// previous year. Previous-year values have their own paths and keys; this method
				// never derives them from the current-year entries.
				if (TryGetXbrl("genInfo.report.period.fiscalYearBegin", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahres, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.period.fiscalYearEnd", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahres, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.period.fiscalPreviousYearBegin", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahresVj, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.period.fiscalPreviousYearEnd", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahresVj, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.period.reportPeriodBegin", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBeginnDerBerichtsperiode, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.period.reportPeriodEnd", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeEndeDerBerichtsperiode, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.period.balSheetClosingDate", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtag, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.period.balSheetClosingDatePreviousYear", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BerichtsperiodeBilanzstichtagVj, tmp);
				}
									
				// Only the city of the preparation attestation is mapped.
				if (TryGetXbrl("genInfo.report.preparationAttestation.city", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.ErstellungsbescheinigungOrtDerErstellung, tmp);
				}
									
				// Parent company: the parent element, its idNo element, then three identifier
				// codes with parent.idNo as slash prefix. They mirror the company identifier
				// codes, but because the prefix differs they fill the Mutter keys, not the company
				// ones.
				if (TryGetXbrl("genInfo.company.id.parent", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.Mutterunternehmen, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.parent.idNo", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutter, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterHandelsregisternummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.ST13", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterSteuernummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BF4", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternehmenskennummernMutterBundesfinanzamtnummer, tmp);
				}
									
				// Shareholder family, the longest block. It covers flags for special and extension
				// balances, personal data, identifiers, share and profit keys, legal-status codes
				// and group membership.
				if (TryGetXbrl("genInfo.company.id.shareholder", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.Gesellschafter, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.SpecialBalanceRequired", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSonderbilanz, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.extensionRequired", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterErgaenzungsbilanz, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.name", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterName, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.FirstName", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterVorname, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsform, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.currentnumber", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNummer, tmp);
				}
									
				// Numerator and denominator of the share key are stored as two unrelated entries.
				// This method does not combine them, so a caller that needs both must handle the
				// case where only one resolved.
				if (TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.numerator", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZaehler, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.ShareDivideKey.denominator", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterNenner, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.taxnumber", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterTaxnumber, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.id", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterId, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.taxid", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterSteuerlIdNr, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.signerId", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterZeichennummer, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.ProfitDivideKey", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGewinnverteilung, tmp);
				}
									
				// Shareholder legal-status codes use the dotted form
				// legalStatus.legalStatus.<code>, not the slash form used for the company's coded
				// fields.
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.KOER", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformKoerperschaft, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPP", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatPrivat, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.NPB", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformNatBetrieb, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.legalStatus.legalStatus.PG", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterRechtsformPersonengesellschaft, tmp);
				}
									
				// The group element and its ten membership kinds, each under its own key.
				if (TryGetXbrl("genInfo.company.id.shareholder.group", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppe, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.group.indirectPartner", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeMittelbarBeteiligt, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.group.resignedPartnerAndSuccessorOrAssign", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeAusgeschieden, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerPersLiableOHG", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterPersHaftOHG, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerFullyLiable", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterKomplementaer, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerOther", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterSonstMitunterOhneHaft, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.group.genPartnerTrustee", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeVollhafterTreuhaender, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.group.limPartner", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterKommanditist, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.group.limPartnerOther", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterSonstMitunterMitHaft, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.group.limPartnerTrustee", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterTreuhaender, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.shareholder.group.trusteeForLimPartner", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.GesellschafterGruppeTeilhafterTreuhaenderFuerHaftTreugeber, tmp);
				}
									
				// General statement type: the parent and four codes (E, EB, LAB, LEB). The tax
				// variant at the top of the method is a distinct path,
				// genInfo.report.id.statementType.tax. The two families therefore fill different
				// keys even though they share the statementType prefix.
				if (TryGetXbrl("genInfo.report.id.statementType", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.Bilanzart, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.E", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzartJahresabschluss, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.EB", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzartEroeffnungsbilanz, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.LAB", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationsanfangsbilanz, tmp);
				}
									
				if (TryGetXbrl("genInfo.report.id.statementType.statementType.LEB", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.BilanzartLiquidationseroeffnungsbilanz, tmp);
				}
									
				// Single lookup for the kind of financial institution.
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.InstitutsschluesselKreditinstitute, tmp);
				}
									
				// Last group: a company flag, then the transmission option element with its two
				// table children, each stored separately.
				if (TryGetXbrl("genInfo.company.id.entityWithTaxablePurposeBusiness", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.UnternWirtschaftlGeschOderBetriebGewerblArt, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvariante, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.umbrellaBodyTable", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVGesamtkoerperschaftUndBilanzGuVWirtschaftlicheGeschaeftsbetrieb, tmp);
				}
									
				if (TryGetXbrl("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.taxablePurposeBusinessTable", out tmp))
				{   
				   gcdKeysEnum.Add(XbrlKeyGcd.WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVWirtschaftlichenGeschaeftsbetrieb, tmp);
				}
				
				// Runs only after every lookup above, so gcdKeysString gets one entry for each key
				// gcdKeysEnum holds at this point. That includes any keys that were already there
				// before this method ran. Building it earlier would leave out the entries added
				// afterwards.
				foreach (XbrlKeyGcd k in gcdKeysEnum.Keys)
				{
					// Maps the stored name's Path back to its enum value, reading Path from the
					// XBRLName rather than reusing the lookup string. For example, after the city
					// lookup succeeds, gcdKeysString at that name's Path yields FirmensitzOrt. Two
					// enum keys whose names share one Path would present the same string key
					// twice.
					gcdKeysString.Add(gcdKeysEnum[k].Path, k);
				}
			}
		}
	}

}
