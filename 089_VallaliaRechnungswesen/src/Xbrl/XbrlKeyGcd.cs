/*
 * Declares the integer-backed key enumerations XbrlKeyGcd, XbrlKeyIntern, XbrlKeyKke and
 * XbrlKeyStGewBes, plus the bit-flag set XbrlWizardPrograms. There are no methods and no shared
 * state: the only behaviour is the numbering the compiler assigns. Each key enum sets its first
 * member to 0 and leaves every later member implicit, one above the member before it, so a
 * member's number depends only on its position in the declaration. Members that share a name
 * prefix are often not adjacent, which matters to any code that works with raw numbers or ranges.
 * XbrlWizardPrograms instead gives explicit powers of two so that its members can be combined.
 */
using System;

using Vallalia.BusinessObjects;

namespace Vallalia.Rechnungswesen.Xbrl {
	/// <summary>
	///  All Keys in GENERALDESCRIPTION taxonomy are listed here, even they are not used in Vallalia Software
	/// </summary>
	public enum XbrlKeyGcd {
		/// <summary>
		/// As the zero member, this is also the value of any XbrlKeyGcd field that was never
		/// assigned, since default(XbrlKeyGcd) is 0; every member after it counts upward from here.
		/// </summary>
		Unbekannt = 0,
		/// <summary>
		/// Bilanzart bei steuerlichen Personengesellschaften
		/// </summary>
		BilanzartSteuerlBeiPersGMituntern,
		/// <summary>
		/// Gesamthandbilanz
		/// </summary>
		BilanzartSteuerlBeiPersGMitunternGesamthandsbilanz,
		/// <summary>
		/// Sonderbilanz
		/// </summary>
		BilanzartSteuerlBeiPersGMitunternSonderbilanz,
		/// <summary>
		/// Ergänzungsbilanz
		/// </summary>
		BilanzartSteuerlBeiPersGMitunternErgänzungsbilanz,
		/// <summary>
		/// Sonderbilanz
		/// </summary>
		GesellschafterSonderbilanz,
		/// <summary>
		/// Ergänzungsbilanz
		/// </summary>
		GesellschafterErgaenzungsbilanz,
		/// <summary>
		/// Worked numbering: Unbekannt is 0 and the six Bilanzart and Gesellschafter members take 1
		/// to 6, so Berichtsbestandteile is 7, BerichtsbestandteileEroeffnungsbilanzOhneGuV 8,
		/// BerichtsbestandteileBilanz 9 and BerichtsbestandteileGuv 10. Inserting a member above
		/// this point would shift every one of these numbers.
		/// </summary>
		Berichtsbestandteile,
		BerichtsbestandteileEroeffnungsbilanzOhneGuV,
		BerichtsbestandteileBilanz,
		BerichtsbestandteileGuv,
		/// <summary>
		/// Ergebnisverwendung
		/// </summary>
		BerichtsbestandteileErgebnisverwendung,
		/// <summary>
		/// Bilanzgewinn
		/// </summary>
		BilanzEnthaeltAusweisDesBilanzgwinns,
		/// <summary>
		/// Ergebnisverwendung
		/// </summary>
		AllokationDerEgebnisverwendung,
		/// <summary>
		/// Ergebnisrechnung
		/// </summary>
		AllokationDerEgebnisverwendungErgAlsGuV,
		/// <summary>
		/// Name des Hauptgesellschafters
		/// </summary>
		BerichtGehoertZuNameGesamthand,
		/// <summary>
		/// Handelsregisternummer des Hauptgesellschafters
		/// </summary>
		BerichtGehoertZuHandelsregisternummer,
		/// <summary>
		/// Steuernummer des Hauptgesellschafters
		/// </summary>
		BerichtGehoertZuSteuernummer,
		/// <summary>
		/// Bundesfinanzamt des Hauptgesellschafter
		/// </summary>
		BerichtGehoertZuBundesfinanzamtnummer,
		/// <summary>
		/// Abschlussstichtag des Hauptgesellschafter
		/// </summary>
		BerichtGehoertZuAbschlussstichtagGesamthand,
		/// <summary>
		/// Continuing the count, UnternehmenskennummernHandelsregisternummer is 20, because
		/// BerichtGehoertZuAbschlussstichtagGesamthand just above it is 19.
		/// </summary>
		UnternehmenskennummernHandelsregisternummer,
		UnternehmenskennummernSteuernummer,
		UnternehmenskennummernBundesfinanzamtnummer,
		/// <summary>
		/// This Berichtsbestandteile member sits apart from the run that starts at
		/// Berichtsbestandteile, and more appear further down, so a numeric range between
		/// Berichtsbestandteile and BerichtsbestandteileGuv does not cover the whole prefix group.
		/// </summary>
		BerichtsbestandteileSteuerlicheUeberleitungsrechnung,
		Bilanzierungsstandard,
		/// <summary>
		/// DSB.04000
		/// </summary>
		BilanzierungsstandardDeutschesHandelsrecht,
		/// <summary>
		/// USt-IdNr.
		/// </summary>
		BerichtGehoertUStIdNr,
		BerichtGehoertZuSteuerlicheWIdNr,
		BerichtGehoertZuBundesbankKonzernnummer,
		BerichtGehoertZuBundesbankKreditnehmernummer,
		BerichtGehoertZuIndividuelleKennnumer,
		BerichtGehoertZuKennnumerEmpfaenger,
		BerichtGehoertZuKennnumerSender,
		BerichtGehoertZuAndereKennnummer,
		BerichtGehoertZuErlZuAndereKennnummer,
		GesellschafterTaxnumber,
		FirmensitzStrasse,
		FirmensitzHausnummer,
		FirmensitzPLZ,
		FirmensitzOrt,
		FirmensitzLand,
		FirmensitzIsoCode,
		GeschaeftleitunganschriftStrasse,
		GeschaeftleitunganschriftHausnummer,
		GeschaeftleitunganschriftPLZ,
		GeschaeftleitunganschriftOrt,
		GeschaeftleitunganschriftLand,
		GeschaeftleitunganschriftIsoCode,
		FirmenWebsite,
		UnternehmensinformationRechtsform,
		UnternehmensinformationFruehereRechtsform,
		UnternehmensinformationGruendungsdatum,
		UnternehmensbankverbindungKontoinhaber,
		UnternehmensbankverbindungKreditinstitut,
		UnternehmensbankverbindungBankleitzahl,
		UnternehmensbankverbindungKontonummer,
		UnternehmensbankverbindungIBAN,
		UnternehmensbankverbindungBIC,
		DokumentenerstellerFirmenname,
		DokumentenerstellerStrasse,
		DokumentenerstellerHausnummer,
		DokumentenerstellerPostleitzahl,
		DokumentenerstellerOrt,
		DokumentenerstellerLand,
		DokumentenerstellerIsoCode,
		DokumentenerstellerPhone,
		DokumentenerstellerFax,
		DokumentenerstellerEMail,
		RegistereintragRegisterart,
		RegistereintragAbteilung,
		RegistereintragNummer,
		RegistereintragAmtsgericht,
		RegistereintragDatumDerErstenEintragung,
		/// <summary>
		/// Wirtschaftsjahresbeginn
		/// </summary>
		BerichtsperiodeBeginnDesWirtschaftsjahres,
		/// <summary>
		/// Wirtschaftsjahresende
		/// </summary>
		BerichtsperiodeEndeDesWirtschaftsjahres,
		/// <summary>
		/// BerichtsperiodeBeginnDesWirtschaftsjahresVj
		/// </summary>
		BerichtsperiodeBeginnDesWirtschaftsjahresVj,
		/// <summary>
		/// BerichtsperiodeEndeDesWirtschaftsjahresVj
		/// </summary>
		BerichtsperiodeEndeDesWirtschaftsjahresVj,
		ErstellungsbescheinigungOrtDerErstellung,
		GesellschafterName,
		GesellschafterNummer,
		GesellschafterRechtsform,
		GesellschafterZaehler,
		GesellschafterNenner,
		GesellschafterSteuerlIdNr,
		Gesellschafter,
		UnternehmensinformationenSteuerlIdNr,
		UnternehmensinformationenNameDesUnternehmens,
		UnternehmensinformationGroessenklasse,
		UnternehmensinformationGeschaeftstaetigkeit,
		GesellschafterZeichennummer,
		GesellschafterGewinnverteilung,
		GesellschafterRechtsformKoerperschaft,
		/// <summary>
		/// Bilanzart is followed directly by two of its option members, but
		/// BilanzartLiquidationsanfangsbilanz and BilanzartLiquidationseroeffnungsbilanz are
		/// declared much later, so the options of one key do not form a contiguous block.
		/// </summary>
		Bilanzart,
		BilanzartJahresabschluss,
		BilanzartEroeffnungsbilanz,
		BerichtsperiodeBeginnDerBerichtsperiode,
		BerichtsperiodeEndeDerBerichtsperiode,
		BerichtsperiodeBilanzstichtag,
		BerichtsperiodeBilanzstichtagVj,
		RegistereintragRegisterartHandelsregister,
		RegistereintragRegisterartGenossenschaftsregister,
		RegistereintragRegisterartPartnerschaftsregister,
		RegistereintragRegisterartVereinsregister,
		/// <summary>
		/// GuVFormat is likewise followed by its format options, Gesamtkostenverfahren,
		/// Umsatzkostenverfahren and Andere, each one number higher than the last.
		/// </summary>
		GuVFormat,
		/// <summary>
		/// GuvFormat Gesamtkosten
		/// </summary>
		GuVFormatGesamtkostenverfahren,
		GuVFormatUmsatzkostenverfahren,
		GuVFormatAndere,
		UnternehmensinformationGroessenklasseGross,
		UnternehmensinformationGroessenklasseMittel,
		UnternehmensinformationGroessenklasseKleine,
		UnternehmensinformationGroessenklasseKeine,
		UnternehmenskennummernMutter,
		/// <summary>
		/// Mutterunternehmen Handelsregisternummer
		/// </summary>
		UnternehmenskennummernMutterHandelsregisternummer,
		/// <summary>
		/// Mutterunternehmen Steuernummer
		/// </summary>
		UnternehmenskennummernMutterSteuernummer,
		/// <summary>
		/// Mutterunternehmen Bundesfinanzamtnummer
		/// </summary>
		UnternehmenskennummernMutterBundesfinanzamtnummer,
		/// <summary>
		/// DSB.04000 DSB.04010
		/// </summary>
		BilanzierungsstandardDeutschesSteuerrecht,
		Branchen,
		BerichtsbestandteileSteuerlicheGewinnermittlung,
		BerichtsbestandteileSteuerlicheGewinnermittlungPersonengesellschaften,
		/// <summary>
		/// EB.05600
		/// </summary>
		BerichtsbestandteileSteuerlicheGewinnermittlungBesondereFaelle,
		Boersennotierung,
		Mutterunternehmen,
		IdentifikationArtDesBerichts,
		/// <summary>
		/// Jahresabschluss
		/// </summary>
		IdentifikationArtDesBerichtsJA,
		IdentifikationFertigStatus,
		IdentifikationFertigStatusEndgueltig,
		IdentifikationStatusBericht,
		IdentifikationStatusBerichtErstmalig,
		IdentifikationKonsolidierungsumfang,
		IdentifikationKonsolidierungsumfangNichtEinzel,
		BerichtsbestandteileKapitalkontenentwicklungPersonhandgesel,
		GesellschafterRechtsformNatPrivat,
		GesellschafterRechtsformNatBetrieb,
		GesellschafterRechtsformPersonengesellschaft,
		BerichtsbestandteileGuVMicroBilG,
		/// <summary>
		/// Eröffnungsbilanz
		/// </summary>
		BerichtsbestandteileEUEB,
		/// <summary>
		/// Steuererklärung
		/// </summary>
		BerichtsbestandteileEUES,
		InstitutsschluesselKreditinstitute,
		GesellschafterId,
		GesellschafterGruppe,
		/// <summary>
		/// Vollhafter 
		/// </summary>
		GesellschafterGruppeVollhafter,
		GesellschafterGruppeTeilhafter,
		UnternWirtschaftlGeschOderBetriebGewerblArt,
		UnternehmensinformationenVorname,
		GesellschafterVorname,
		GesellschafterGruppeMittelbarBeteiligt,
		GesellschafterGruppeAusgeschieden,
		UnternehmensinformationGroessenklasseKleinst,
		WirtschaftlicheGeschaeftsbetriebUebermittlungsvariante,
		WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVGesamtkoerperschaftUndBilanzGuVWirtschaftlicheGeschaeftsbetrieb,//Solmerex
		WirtschaftlicheGeschaeftsbetriebUebermittlungsvarianteBilanzGuVWirtschaftlichenGeschaeftsbetrieb,
		UnternehmensinformationZuordnungEinkunftsart,
		BerichtsbestandteileAnlagenspiegelBrutto,
		/// <summary>
		/// These two Bilanzart options are separated from BilanzartJahresabschluss and
		/// BilanzartEroeffnungsbilanz by many unrelated members, so code must name each option
		/// rather than rely on adjacency.
		/// </summary>
		BilanzartLiquidationsanfangsbilanz,
		BilanzartLiquidationseroeffnungsbilanz,
		BerichtsbestandteileAnlagenverzeichnis,
		IdentifikationArtDesBerichtsEUER,
		BerichtsbestandteileAndere,
		BerichtsbestandteileKontensaldenZuPosition,
		BerichtsbestandteileAngabenUnterhalbBilanz,
		BrancheFuehrend,
		DokumentenerstellerName,
		FirmenWebsiteBeschreibung,
		DokumentinformationNutzerspezInfo,
		FirmaKontaktadressePerson,
		FirmaKontaktadressePersonName,
		FirmaKontaktadressePersonTelefon,
		FirmaKontaktadressePersonMail,
		IdentifikationFertigStatusVorlaeufig,
		IdentifikationKonsolidierungsumfangKonzernabschluss,
		IdentifikationKonsolidierungsumfangKonzernabschlussInland,
		IdentifikationKonsolidierungsumfangKonzernabschlussWelt,
		IdentifikationKonsolidierungsumfangTeilkonzernabschluss,
		BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz,
		GesellschafterGruppeVollhafterPersHaftOHG,
		GesellschafterGruppeVollhafterKomplementaer,
		GesellschafterGruppeVollhafterSonstMitunterOhneHaft,
		GesellschafterGruppeVollhafterTreuhaender,
		GesellschafterGruppeTeilhafterKommanditist,
		GesellschafterGruppeTeilhafterSonstMitunterMitHaft,
		GesellschafterGruppeTeilhafterTreuhaender,
		GesellschafterGruppeTeilhafterTreuhaenderFuerHaftTreugeber,
		BerichtsbestandteileSteuerlicherBetriebsvermoegensvergleich,
		/// <summary>
		/// The members from here to the end of XbrlKeyGcd come after
		/// BerichtsbestandteileSteuerlicherBetriebsvermoegensvergleich, so the numbers of every
		/// earlier member stay unchanged.
		/// </summary>
		AccountantEmployment, // guess: appended for 087 GliederungCalculator
		DormantCompany, // guess: appended for 087 GliederungCalculator
		FinancialStatementPreparationOpinion, // guess: appended for 087 GliederungCalculator
		GcdBilanzgewinn, // guess: appended for 087 GliederungCalculator
		GcdJahresueberschuss, // guess: appended for 087 GliederungCalculator
	}

	/// <summary>
	///  Enum defined Persistence Key for Attributes defined in Enum XbrlKeyGcd
	///  Only Keys used in Vallalia Software are listed here
	/// </summary>
	public enum XbrlKeyIntern {
		/// <summary>
		/// None is 0, so an unassigned XbrlKeyIntern field reads as None; the remaining members
		/// count upward in declaration order.
		/// </summary>
		None = 0,
		Rebooking,
		NoEBilanz,
		/// <summary>
		/// Worked numbering: Rebooking is 1 and NoEBilanz 2, so AnlagenspiegelCalcType is 3,
		/// AnlagenspiegelColumnViewType 4, AnlagenspiegelColumnViewTypeManual 5 and
		/// AnlagenspiegelRowViewType 6.
		/// </summary>
		AnlagenspiegelCalcType,
		AnlagenspiegelColumnViewType,
		AnlagenspiegelColumnViewTypeManual,
		AnlagenspiegelRowViewType,
		AnlagenspiegelValuesOtherMandant,
		DokumenterstellerVorname,
		DokumenterstellerNachname,
		DokumenterstellerLandIsoNum,
		UnternehmensbankverbindungBankSachbearbeiterAnrede,
		UnternehmensbankverbindungBankSachbearbeiterVorname,
		UnternehmensbankverbindungBankSachbearbeiterNachname,
		FirmaKontaktadressePersonVorname,
		FirmaKontaktadressePersonNachname,
		FirmensitzLandIsoNum,
		UnternehmensbankverbindungBankHausanschriftStrNr,
		UnternehmensbankverbindungBankHausanschriftPLZ,
		UnternehmensbankverbindungBankHausanschriftOrt,
		/// <summary>
		/// These three members come last in XbrlKeyIntern, so the numbers of the members above them
		/// are unchanged.
		/// </summary>
		AlleXBRL_EURO, // guess: appended for 087 GliederungCalculator
		BilanzsummeVerlustvortrag, // guess: appended for 087 GliederungCalculator
		ab3101, // guess: appended for 087 GliederungCalculator
	}

	/// <summary>
	/// Each key enum reuses small numbers for unrelated members, so a raw int is only meaningful
	/// together with its enum type: (XbrlKeyKke)1 is Kapitalkontenentwicklung, while (XbrlKeyGcd)1
	/// is BilanzartSteuerlBeiPersGMituntern.
	/// </summary>
	public enum XbrlKeyKke {
		Unbekannt = 0,
		Kapitalkontenentwicklung,
		Eigenkapitalkonten,
		EigenkapitalkontenTabelle,
		EigenkapitalDimSteuerlicheUeberleitung,
		EigenkapitalDimSteuerbilanzwert,
		EigenkapitalDimHandelsbilanzwert,
		EigenkapitalDimUeberleitungswert,
		EigenkapitalDimGesellschafterschluessel,
		EigenkapitalDimKontenarten,
		/// <summary>
		/// Counting from Unbekannt at 0, EigenkapitalAlleKontenarten is 10, so the Vollhafter block
		/// below starts at 11 with EigenkapitalVollhafterAlleEigenkapitalkonten.
		/// </summary>
		EigenkapitalAlleKontenarten,
		/// <summary>
		/// Eigenkapital -> Eigenkapitalkonten -> Vollhafter -> AlleEigenkapitalkonten (hat Kind)
		/// </summary>
		EigenkapitalVollhafterAlleEigenkapitalkonten,
		EigenkapitalVollhafterFestkapital,
		EigenkapitalVollhafterVariablesKapital,
		EigenkapitalVollhafterVerlustvortragskonto,
		EigenkapitalVollhafterGesellschafterdarlehen,
		EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckterVerlustanteil,
		EigenkapitalVollhafterVerrNichtDurchVermoegenGedeckteEntnahmen,
		EigenkapitalVollhafterSteuerlicherAusgleichsposten,
		EigenkapitalVollhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG,
		EigenkapitalVollhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG,
		EigenkapitalVollhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG,
		EigenkapitalVollhafterGenussrechtskapitalEigenkapitalCharakter,
		EigenkapitalVollhafterNachrangigesKapitalEigenkapitalCharakter,
		EigenkapitalVollhafterGewinnruecklagenErgebnisruecklagen,
		EigenkapitalVollhafterNichtEingeforderteAusstehendeEinlage,
		EigenkapitalVollhafterAnteileRuecklagen,
		EigenkapitalVollhafterWaehrungsumrechnungsdifferenzen,
		EigenkapitalVollhafterNachrangigesKapitalAktivseite,
		EigenkapitalVollhafterAusstehendeEinlagenNichtEingefordert,

		EigenkapitalVollhafterDotationskapital,
		/// <summary>
		/// The Teilhafter block holds 23 members against 20 in the Vollhafter block, because
		/// Kommanditkapital and two EinlagenStillerGesellschafter members are added. No fixed
		/// offset therefore maps one block onto the other: Vollhafter Festkapital is 12 and
		/// Teilhafter Festkapital 32, a gap of 20, but Vollhafter VariablesKapital is 13 and
		/// Teilhafter VariablesKapital 34, a gap of 21.
		/// </summary>
		EigenkapitalTeilhafterAlleEigenkapitalkonten,
		EigenkapitalTeilhafterFestkapital,
		EigenkapitalTeilhafterKommanditkapital,
		EigenkapitalTeilhafterVariablesKapital,
		EigenkapitalTeilhafterVerlustvortragskonto,
		EigenkapitalTeilhafterGesellschafterdarlehenKommanditist,
		EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckterVerlustanteilKommanditist,
		EigenkapitalTeilhafterVerrNichtDurchVermoegenGedeckteEntnahmenKommanditist,
		EigenkapitalTeilhafterSteuerlicherAusgleichspostenKommanditist,
		EigenkapitalTeilhafterJahresueberschussFehlbetragBilanzPara264cAbs2HGBbeiPG,
		EigenkapitalTeilhafterGewinnVerlustvortragPara264cAbs2HGBbeiPG,
		EigenkapitalTeilhafterBilanzgewinnVerlustBilanzPara264cAbs2HGBbeiPG,
		EigenkapitalTeilhafterGenussrechtskapitalEigenkapitalCharakter,
		EigenkapitalTeilhafterNachrangigesKapitalEigenkapitalCharakter,
		EigenkapitalTeilhafterEinlagenStillerGesellschafterEKCharakter,
		EigenkapitalTeilhafterGewinnruecklagenErgebnisruecklagen,
		EigenkapitalTeilhafterNichtEingeforderteAusstehendeEinlagenKommanditisten,
		EigenkapitalTeilhafterAnteileRuecklagen,
		EigenkapitalTeilhafterWaehrungsumrechnungsdifferenzen,
		EigenkapitalTeilhafterNachrangigesKapitalAktivseite,
		EigenkapitalTeilhafterEinlagenStillerGesellschafterEigenkapitalCharakterAktivseite,
		EigenkapitalTeilhafterAusstehendeEinlagenNichtEingefordert,
		EigenkapitalTeilhafterDotationskapital,
		/// <summary>
		/// The Entwicklung members differ between Eigenkapital and Fremdkapital: the Eigenkapital
		/// side has many Einlagen and Entnahmen sub-items, while the Fremdkapital side has only
		/// Erhoehungen and Verminderungen besides the balances.
		/// </summary>
		EigenkapitalEntwicklungWertentwicklungDimension,
		EigenkapitalEntwicklungEndbestandEigenkapitalkonto,
		EigenkapitalEntwicklungAnfangsbestandKapitalkonto,
		EigenkapitalEntwicklungEinlagen,
		EigenkapitalEntwicklungEinlagenDavonGrundstuecksertrag,
		EigenkapitalEntwicklungEinlagenDavonPrivatsteuern,
		EigenkapitalEntwicklungEinlagenDavonSacheinlagenZumBuchwert,
		EigenkapitalEntwicklungEinlagenDavonUebrigeSacheinlagen,
		EigenkapitalEntwicklungEntnahmen,
		/// <summary>
		/// Withdrawal on taxes and other personal expenses
		/// </summary>
		EigenkapitalEntwicklungEntnahmenDavonPrivatsteuern,
		EigenkapitalEntwicklungEntnahmenDavonSonderausgabenUndAGB,
		/// <summary>
		/// Withdrawal on property taxes and charges (Property income)
		/// </summary>
		EigenkapitalEntwicklungEntnahmenDavonGrundstuecksaufwand,
		EigenkapitalEntwicklungEntnahmenDavonUnentgeltlicheWertabgaben,
		EigenkapitalEntwicklungEntnahmenDavonSachentnahmenZumBuchwert,
		EigenkapitalEntwicklungEntnahmenDavonUebrigeSachentnahmen,
		EigenkapitalEntwicklungKapitalaenderungDurchUebertragungPara6bEStGRuecklage,
		EigenkapitalEntwicklungErgebnisanteil,
		EigenkapitalEntwicklungUmbuchungenAufAndereKapitalkonten,
		EigenkapitalEntwicklungAndereKapitalkontenanpassungen,
		/// <summary>
		/// The Fremdkapital members repeat the Eigenkapital pattern of table, dimension and
		/// Kontenarten keys, followed by Vollhafter and Teilhafter blocks, each with six members.
		/// </summary>
		Fremdkapitalkonten,
		FremdkapitalkontenTabelle,
		FremdkapitalDimSteuerlicheUeberleitung,
		FremdkapitalDimSteuerbilanzwert,
		FremdkapitalDimHandelsbilanzwert,
		FremdkapitalDimUeberleitungswert,
		FremdkapitalDimGesellschafterschluessel,
		FremdkapitalDimKontenarten,
		FremdkapitalAlleKontenarten,
		FremdkapitalVollhafterAlleFremdkapitalkonten,
		FremdkapitalVollhafterDarlehenFremdkapitalcharakter,
		FremdkapitalVollhafterForderungen,
		FremdkapitalVollhafterVerrechnungskontoEinzahlungsverpflichtungen,
		FremdkapitalVollhafterAusstehendeEinlagenEingefordert,
		FremdkapitalVollhafterAndere,
		FremdkapitalTeilhafterAlleFremdkapitalkonten,
		FremdkapitalTeilhafterDarlehenFremdkapitalcharakter,
		FremdkapitalTeilhafterForderungen,
		FremdkapitalTeilhafterVerrechnungskontoEinzahlungsverpflichtungen,
		FremdkapitalTeilhafterAusstehendeEinlagenEingefordert,
		FremdkapitalTeilhafterAndere,
		FremdkapitalEntwicklungWertentwicklungDimension,
		FremdkapitalEntwicklungEndbestandKapitalkonten,
		FremdkapitalEntwicklungAnfangsbestandKapitalkonto,
		FremdkapitalEntwicklungErhoehungen,
		FremdkapitalEntwicklungVerminderungen,
		/// <summary>
		/// These four Eigenkapital members are declared after the whole Fremdkapital group, so the
		/// Eigenkapital keys do not form one contiguous numeric range. A check such as "value
		/// between EigenkapitalVollhafterAlleEigenkapitalkonten and
		/// EigenkapitalEntwicklungAndereKapitalkontenanpassungen" would miss them.
		/// </summary>
		EigenkapitalTeilhafterVerrechnungskontoEinzahlungsverpflichtungen,
		EigenkapitalVollhafterVerrechnungskontoEinzahlungsverpflichtungen,
		EigenkapitalVollhafterVerrechneteNichtVermoegenseinlagenGedeckteAbfindungenAnAusgeschiedene,
		EigenkapitalTeilhafterVerrechneteNichtVermoegenseinlagenGedeckteAbfindungenAnAusgeschiedene,
	}

	/// <summary>
	/// Again 0 is Unbekannt; counting on, BilanzTabelle is 6 and BilanzPosition 7, while GuVTabelle
	/// is 14 and GuVPosition 15, with the four Buchwerte members following at 16 to 19.
	/// </summary>
	public enum XbrlKeyStGewBes {
		Unbekannt = 0,
		SteuerlicheGewinnermittlungFuerBesondereFaelle,
		SteuerlicheGewinnermittlungFuerWirtschaftlicheGeschaeftsbetriebe,
		SteuerlicherGewinn,
		SteuerlicheGewinnermittlung,
		Bilanz,
		BilanzTabelle,
		BilanzPosition,
		Name,
		WertDerGuvDimension,
		WertDerGuVPosition,
		WertDerBilanzDimension,
		WertDerBilanzPosition,
		GuV,
		GuVTabelle,
		GuVPosition,
		BesondereBuchwerte, // guess: appended for 025
		BesondereBuchwerte03, // guess: appended for 025
		ErbschaftsteuerlicheBuchwerte, // guess: appended for 025
		ErbschaftsteuerlicheBuchwerte03, // guess: appended for 025
	}

	/// <summary>
	/// Because of the Flags attribute and the single-bit values, programs can be combined with |
	/// and tested with &amp;. For example, (value &amp; DiFinEUER) != 0 checks for DiFinEUER
	/// whatever else is set.
	/// </summary>
	[Flags]
	public enum XbrlWizardPrograms {
		/// <summary>
		/// None carries no bits, so value.HasFlag(None) returns true for every value; test for
		/// "nothing selected" with value == None instead.
		/// </summary>
		None = 0,
		EBilanz = 1,
		/// <summary>
		/// E-Bilanz oder e-Jahresabschluss zu übermitteln
		/// </summary>
		DiFinBilanz = 2,
		/// <summary>
		/// E-Überschußrechnung oder E-Vermögensvergleich zu übermitteln
		/// </summary>
		DiFinEUER = 4,
		/// <summary>
		/// All is 1|2|4 = 7 and OnlyDifin is 2|4 = 6. Because these combinations are named,
		/// Enum.ToString prints 6 as "OnlyDifin", while an unnamed mix such as 3 prints as
		/// "EBilanz, DiFinBilanz". HasFlag(All) is true only when all three bits are set.
		/// </summary>
		All = EBilanz | DiFinBilanz | DiFinEUER,
		OnlyDifin = DiFinBilanz | DiFinEUER
	}
}
