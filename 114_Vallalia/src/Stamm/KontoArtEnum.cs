/*
 * Enumerates account kinds as single bytes, with display text on most members through Description
 * attributes and the DescriptiveEnumConverter type converter named on the enum. Values 0 to 156
 * are assigned implicitly in declaration order, and 157 to 208 are written out, so the numbering
 * runs without gaps from 0 through 208. The type is Serializable, so a serialized value is the
 * number, not the member name, and the order of the implicit block is part of that contract.
 * Inserting, removing or reordering a member above 157 shifts every later implicit value.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Vallalia.Stamm
{
	/// <summary>
	/// The byte base caps values at 255; the highest member uses 208, which leaves 47 free values.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum KontoArtEnum : byte
	{
		/// <summary>
		/// Zero is the default of any unassigned KontoArtEnum field or array slot, so an account
		/// that was never given a kind reads as Keine_Belegung.
		/// </summary>
		[Description("Keine Belegung")]
		Keine_Belegung = 0,

		/// <summary>
		/// Implicit numbering starts here: Anlagevermoegen is 1, Bank 2, Bestandskonto 3, and each
		/// later member without an explicit value is one more than the member before it.
		/// </summary>
		[Description("Anlagevermögen")]
		Anlagevermoegen,


		/// <summary>
		/// Bank, Bestandskonto and several other members carry no Description attribute, unlike
		/// their neighbours, so no attribute text exists for them.
		/// </summary>
		Bank,


		Bestandskonto,


		/// <summary>
		/// Debitoren_Sammelkonto is 4 and Debitoren_EBWert 5, while the creditor pair sits at 17
		/// and 16 in reverse order, so one pair cannot be derived from the other by a fixed offset.
		/// </summary>
		[Description("Debitoren Sammelkonto")]
		Debitoren_Sammelkonto,


		[Description("Debitoren EB-Vortrag")]
		Debitoren_EBWert,


		[Description("EG-Erlöse steuerfrei")]
		EG_Erloese_steuerfrei,


		[Description("Euro-Umrechnungsdifferenz")]
		Euro_Umrechnungsdifferenz,


		Gewerbesteuer,


		Gewinnverteilung,


		/// <summary>
		/// GSt_Forderung, GSt_Rueckstellung and GSt_Vorauszahlung take 10, 11 and 12;
		/// GSt_neue_Fassung stands apart from them at 37.
		/// </summary>
		[Description("GewSt-Forderung")]
		GSt_Forderung,


		[Description("GewSt-Rückstellung")]
		GSt_Rueckstellung,


		[Description("GewSt-Vorauszahlung")]
		GSt_Vorauszahlung,


		Interimskonto,


		[Description("JVZ-Vortrag")]
		JVZ_Vortrag,


		Kasse,


		[Description("Kreditoren EB-Vortrag")]
		Kreditoren_EBWert,


		[Description("Kreditoren Sammelkonto")]
		Kreditoren_Sammelkonto,


		[Description("Körperschaftsteuer")]
		Koerperschaftsteuer,


		/// <summary>
		/// Member names in this group begin with SolmeRex while their Description text uses a
		/// different prefix, so any lookup by member name must use the SolmeRex spelling; the four
		/// members here take 19 to 22.
		/// </summary>
		[Description("KöSt-Forderung")]
		SolmeRex_Forderung,


		[Description("KöSt-Rückstellung")]
		SolmeRex_Rueckstellung,


		[Description("KöSt-Vorauszahlung")]
		SolmeRex_Vorauszahlung,


		[Description("KöSt-Vorjahr")]
		SolmeRex_Vorjahr,


		/// <summary>
		/// SolmeRex_Solidaritaetszuschlag is 23; the four SolmeRex_SolZ members after it take 24 to
		/// 27 in the same Forderung, Rueckstellung, Vorauszahlung, Vorjahr order as 19 to 22, so
		/// each is its plain counterpart plus 5.
		/// </summary>
		[Description("KöSt Solidaritaetszuschlag")]
		SolmeRex_Solidaritaetszuschlag,


		[Description("KöSt/SolZ Forderung")]
		SolmeRex_SolZ_Forderung,


		[Description("KöSt/SolZ Rückstellung")]
		SolmeRex_SolZ_Rueckstellung,


		[Description("KöSt/SolZ Vorauszahlung")]
		SolmeRex_SolZ_Vorauszahlung,


		[Description("KöSt/SolZ Vorjahr")]
		SolmeRex_SolZ_Vorjahr,


		[Description("Sachkonten EB-Vortrag")]
		Sachkonten_EBWert,


		Statistikkonto,


		Steuerverrechnungskonto,


		Umsatzsteuerkonto,


		/// <summary>
		/// USt_Vorauszahlung is 32, between Umsatzsteuerkonto at 31 and Vorsteuerkonto at 33.
		/// </summary>
		[Description("USt Vorauszahlung")]
		USt_Vorauszahlung,


		Vorsteuerkonto,


		[Description("Aktive Rechnungsabgrenzung")]
		Aktive_Rechnungsabgrenzung,


		[Description("Passive Rechnungsabgrenzung")]
		Passive_Rechnungsabgrenzung,


		PoolGWG,


		[Description("GewSt neue Fassung")]
		GSt_neue_Fassung,


		/// <summary>
		/// The six IAB members starting here take 38 to 43: the Hinzurechnung pair 38 and 39, the
		/// Rueckgaengigmachung pair 40 and 41, then IABKonto 42 and IABGKonto 43.
		/// </summary>
		[Description("Hinzurechnung IAB (Soll)")]
		HinzurechnungIABSoll,


		[Description("Hinzurechnung IAB (Haben)")]
		HinzurechnungIABHaben,


		[Description("Rückgängigmachung IAB (Konto)")]
		RueckgaengigmachungIABKonto,


		[Description("Rückgängigmachung IAB (G-Konto)")]
		RueckgaengigmachungIABGKonto,


		[Description("IAB Konto")]
		IABKonto,


		[Description("IAB G-Konto")]
		IABGKonto,


		Darlehenskonto,


		/// <summary>
		/// The latent tax members run from 45 to 50, with the two RST variants at 49 and 50 after
		/// the four base members.
		/// </summary>
		[Description("Aktive latente Steuern")]
		AktiveLatenteSteuern,


		[Description("Passive latente Steuern")]
		PassiveLatenteSteuern,


		[Description("Ertrag latente Steuern")]
		ErtragLatenteSteuern,


		[Description("Aufwand latente Steuern")]
		AufwandLatenteSteuern,


		[Description("Passive latente Steuern (RST)")]
		PassiveLatenteSteuernRST,


		[Description("Aufwand latente Steuern (RST)")]
		AufwandLatenteSteuernRST,


		/// <summary>
		/// AHKMinderungMitKfz is 51 and AHKMinderungOhneKfz 52; the Leistungs-AfA members after
		/// them are 53 for the G-Konto and 54 for the Konto.
		/// </summary>
		[Description("AHK-Minderung mit Kfz")]
		AHKMinderungMitKfz,

		[Description("AHK-Minderung ohne Kfz")]
		AHKMinderungOhneKfz,


		[Description("Leistungs-AfA Gegenkonto")]
		LeistungsAfaGKonto,


		[Description("Leistungs-AfA Konto")]
		LeistungsAfaKonto,


		/// <summary>
		/// Sale proceeds and disposals here run 55 to 58, each gain member before its loss
		/// counterpart: 55 and 56 for proceeds, 57 and 58 for disposals.
		/// </summary>
		[Description("Erlöse SA-Verkäufe (BG)")]
		ErloesAnlagenVerkauf,


		[Description("Erlöse SA-Verkäufe (BV)")]
		ErloesAnlagenVerkaufBuchverlust,


		[Description("Abgang SA (BG)")]
		AbgangBuchGewinn,


		[Description("Abgang SA (BV)")]
		AbgangBuchVerlust,


		[Description("Zuschreibung")]
		Zuschreibung,


		[Description("Korrektur BilMoG")]
		KorrekturBilMoG,


		[Description("Außerplanm. AfA")]
		UebertragWGAusserplanmAfA,


		[Description("IAB Bildung AHK (Konto)")]
		IabBildungAhkKonto,


		[Description("IAB Bildung AHK (G-Konto)")]
		IabBildungAhkGKonto,


		[Description("AHK-Alternativ")]
		AhkAlternativ,


		[Description("BP-Anpassung")]
		BpAnpassung,


		[Description("manuelle Abschreibung")]
		ManuelleAbschreibung,


		[Description("Privatkonto")]
		Privatkonto,


		[Description("Kapitalkonto")]
		Kapitalkonto,


		/// <summary>
		/// From 69 to 76 the IVG and FA members list Buchverlust before Buchgewinn, the reverse of
		/// the 55 to 58 group, so AbgangIvgBv is 69 and AbgangIvgBg 70; gain does not always
		/// precede loss.
		/// </summary>
		[Description("Abgang IVG Buchverlust")]
		AbgangIvgBv,


		[Description("Abgang IVG Buchgewinn")]
		AbgangIvgBg,


		[Description("Abgang FA Buchverlust")]
		AbgangFaBv,


		[Description("Abgang FA Buchgewinn")]
		AbgangFaBg,


		[Description("Erlöse IVG-Verkäufe Buchverlust")]
		ErloeseIvgVerkaufBv,


		[Description("Erlöse IVG-Verkäufe Buchgewinn")]
		ErloeseIvgVerkaufBg,


		[Description("Erlöse FA-Verkäufe Buchverlust")]
		ErloeseFaVerkaufBv,


		[Description("Erlöse FA-Verkäufe Buchgewinn")]
		ErloeseFaVerkaufBg,


		/// <summary>
		/// EgErloesStFreiSaVerkaufBg is 77 and EgErloesStFreiSaVerkaufBv 78, with gain before loss
		/// again.
		/// </summary>
		[Description("EG-Erlös steuerfrei/SA-Verkäufe (BG)")]
		EgErloesStFreiSaVerkaufBg,


		[Description("EG-Erlös steuerfrei/SA-Verkäufe (BV)")]
		EgErloesStFreiSaVerkaufBv,


		/// <summary>
		/// The VH block holds 30 members, 79 through 108. The TH block has three members VH lacks
		/// (Kommanditkapital, Hafteinlage, Verlustausgleichskonto), so the VH-to-TH offset varies:
		/// Festkapital is 79 and 109, an offset of 30, but VariablesKapital is 80 and 112, an
		/// offset of 32, and from the Gesellschafterdarlehen members on it is 33.
		/// </summary>
		[Description("Festkapital (VH)")]
		VHFestkapital,


		[Description("Variables Kapital (VH)")]
		VHVariablesKapital,


		[Description("Verlustvortragskonto (VH)")]
		VHVerlustvortragskonto,


		[Description("Gesellschafterdarlehen als EK (VH)")]
		VHGesellschafterdarlehenAlsEK,


		[Description("steuerlicher Ausgleichsposten (VH)")]
		VHSteuerlicherAusgleichsposten,


		[Description("Darlehen mit FK-Charakter (VH)")]
		VHDarlehenMitFKCharakter,


		[Description("Forderungen (VH)")]
		VHForderungen,


		[Description("Verrechnungskonto Einzahlungsverpfl. (VH)")]
		VHVerrechnungskontoEinzahlungsverpfl,


		[Description("ausstehende Einlagen eingefordert (VH)")]
		VHAusstehendeEinlagenEingefordert,


		[Description("ausstehende Einlagen n. eingefordert (VH)")]
		VHAusstehendeEinlagenNEingefordert,


		[Description("Anteile an den Rücklagen (VH)")]
		VHAnteileAnDenRuecklagen,


		[Description("verr. n. d.Vermögenseinl. ged. Verlustanteil (VH)")]
		VHVerrNDVermoegenseinlGedVerlustanteil,


		[Description("verr. n. d. Vermögenseinl. ged. Entnahmen (VH)")]
		VHVerrNDVermoegenseinlGedEntnahmen,


		[Description("andere (VH)")]
		VHAndere,


		[Description("Einlagen  (VH)")]
		VHEinlagen,


		[Description("Einlagen Grundstücksertrag (VH)")]
		VHEinlagenGrundstuecksertrag,


		[Description("Einlagen Privatsteuern (VH)")]
		VHEinlagenPrivatsteuern,


		[Description("Einlagen (Sacheinlagen zum BW) (VH)")]
		VHEinlagenSacheinlagenZumBW,


		[Description("Einlagen übrige Sacheinlagen (VH)")]
		VHEinlagenUebrigeSacheinlagen,


		/// <summary>
		/// VHEntnahmen is 98; its six Entnahmen variants run 99 to 104, then the Kapitalaenderung
		/// member takes 105 and VHErgebnisanteil 106.
		/// </summary>
		[Description("Entnahmen (VH)")]
		VHEntnahmen,


		[Description("Entnahmen Privatsteuern (VH)")]
		VHEntnahmenPrivatsteuern,


		[Description("Entnahmen Sonderausgaben und AGB (VH)")]
		VHEntnahmenSonderausgabenUndAGB,


		[Description("Entnahmen Grundstücksaufwand (VH)")]
		VHEntnahmenGrundstuecksaufwand,


		[Description("Entnahmen unentgeltliche Wertabgaben (VH)")]
		VHEntnahmenUnentgeltlicheWertabgaben,


		[Description("Entnahmen Sachentnahmen zum BW (VH)")]
		VHEntnahmenSachentnahmenZumBW,


		[Description("Entnahmen übrige Sachentnahmen (VH)")]
		VHEntnahmenUebrigeSachentnahmen,


		[Description("Kapitaländerung d. Übertragung § 6b EStG RL (VH)")]
		VHKapitalaenderungUebertragungPara6bEStGRL,


		[Description("Ergebnisanteil (VH)")]
		VHErgebnisanteil,


		[Description("Umbuchungen auf andere Kapitalkonten (VH)")]
		VHUmbuchungenAufAndereKapitalkonten,


		[Description("andere Kapitalkontenanpassungen (VH)")]
		VHAndereKapitalkontenanpassungen,


		/// <summary>
		/// THFestkapital opens the TH block at 109, which ends with
		/// THAndereKapitalkontenanpassungen at 141, 33 members in all.
		/// </summary>
		[Description("Festkapital (TH)")]
		THFestkapital,


		[Description("Kommanditkapital (TH)")]
		THKommanditkapital,


		[Description("Hafteinlage (TH)")]
		THHafteinlage,


		[Description("Variables Kapital (TH)")]
		THVariablesKapital,


		[Description("Verlustvortragskonto (TH)")]
		THVerlustvortragskonto,


		[Description("Verlustausgleichskonto (TH)")]
		THVerlustausgleichskonto,


		[Description("Gesellschafterdarlehen m. EK-Charakter (TH)")]
		THGesellschafterdarlehenMEKCharakter,


		[Description("steuerlicher Ausgleichsposten (TH)")]
		THSteuerlicherAusgleichsposten,


		[Description("Darlehen mit FK-Charakter (TH)")]
		THDarlehenMitFKCharakter,


		[Description("Forderungen (TH)")]
		THForderungen,


		[Description("Verrechnungskonto Einzahlungsverpflichtungen (TH)")]
		THVerrechnungskontoEinzahlungsverpflichtungen,


		[Description("ausstehende Einlagen eingefordert (TH)")]
		THAusstehendeEinlagenEingefordert,


		[Description("ausstehende Einlagen n. eingefordert (TH)")]
		THAusstehendeEinlagenNEingefordert,


		[Description("Anteile an den Rücklagen (TH)")]
		THAnteileAnDenRuecklagen,


		[Description("verr. n. d. Vermögenseinlagen ged.Verlustanteil (TH)")]
		THVerrNDVermoegenseinlagenGedVerlustanteil,


		[Description("ver. n. d. Vermögenseinlagen ged. Entnahmen (TH)")]
		THVerNDVermoegenseinlagenGedEntnahmen,


		[Description("Andere (TH)")]
		THAndere,


		[Description("Einlagen (TH)")]
		THEinlagen,


		[Description("Einlagen Grundstücksertrag (TH)")]
		THEinlagenGrundstuecksertrag,


		[Description("Einlagen Privatsteuern (TH)")]
		THEinlagenPrivatsteuern,


		[Description("Einlagen Sacheinlagen zum BW (TH)")]
		THEinlagenSacheinlagenZumBW,


		[Description("Einlagen übrige Sacheinlagen (TH)")]
		THEinlagenUebrigeSacheinlagen,


		[Description("Entnahmen (TH)")]
		THEntnahmen,


		[Description("Entnahmen Privatsteuern (TH)")]
		THEntnahmenPrivatsteuern,


		[Description("Entnahmen Sonderausgaben und AGB (TH)")]
		THEntnahmenSonderausgabenUndAGB,


		[Description("Entnahmen Grundstücksaufwand (TH)")]
		THEntnahmenGrundstuecksaufwand,


		[Description("Entnahmen unentgeltliche Wertabgaben (TH)")]
		THEntnahmenUnentgeltlicheWertabgaben,


		[Description("Entnahmen Sachentnahmen zum BW (TH)")]
		THEntnahmenSachentnahmenZumBW,


		[Description("Entnahmen übrige Sachentnahmen (TH)")]
		THEntnahmenUebrigeSachentnahmen,


		[Description("Kapitaländerung d. Übertragung e. § 6 b EStG RL (TH)")]
		THKapitalaenderungUebertragungPara6bEStGRL,


		/// <summary>
		/// THErgebnisanteil is 139, which is 33 above VHErgebnisanteil at 106.
		/// </summary>
		[Description("Ergebnisanteil (TH)")]
		THErgebnisanteil,


		[Description("Umbuchungen auf andere Kapitalkonten (TH)")]
		THUmbuchungenAufAndereKapitalkonten,


		[Description("andere Kapitalkontenanpassungen (TH)")]
		THAndereKapitalkontenanpassungen,


		/// <summary>
		/// Sondermeldung is 142 and SondermeldungDienstleistungen 151; their Description texts
		/// differ only by the trailing (elektronisch), so text matching must compare the whole
		/// string.
		/// </summary>
		[Description("Sondermeldung Dienstleistungen (elektronisch)")]
		Sondermeldung,


		/// <summary>
		/// IAB follow-year members are interleaved with other kinds: Folgejahr 2 and 3 Haben take
		/// 143 and 144, with their Rueckgaengigmachung partners at 145 and 146, Folgejahr 4 takes
		/// 149 and 150, and Folgejahr 5 takes 155 and 156.
		/// </summary>
		[Description("Hinzurechnung IAB Folgejahr 2 (Haben)")]
		HinzurechnungIABHabenJFj2,


		[Description("Hinzurechnung IAB Folgejahr 3 (Haben)")]
		HinzurechnungIABHabenJFj3,


		[Description("Rückgängigmachung IAB Folgejahr 2 (Konto)")]
		RueckgaengigmachungIABKontoFj2,


		[Description("Rückgängigmachung IAB Folgejahr 3 (Konto)")]
		RueckgaengigmachungIABKontoFj3,


		/// <summary>
		/// VStAbgrenzung is 147 and UStAbgrenzung 148.
		/// </summary>
		[Description("VSt-Abgrenzung")]
		VStAbgrenzung,


		[Description("USt-Abgrenzung")]
		UStAbgrenzung,


		[Description("Hinzurechnung IAB Folgejahr 4 der Bildung (Haben)")]
		HinzurechnungIABHabenJFj4,


		[Description("Rückgängigmachung IAB Folgejahr 4 der Bildung (Konto)")]
		RueckgaengigmachungIABKontoFj4,


		/// <summary>
		/// The four Sondermeldung variants starting here take 151 to 154.
		/// </summary>
		[Description("Sondermeldung Dienstleistungen")]
		SondermeldungDienstleistungen,


		[Description("Sondermeldung ig Fernverkäufe")]
		SondermeldungIgFernverkaeufe,


		[Description("Sondermeldung Dienstleistungen - feste Niederlassungen")]
		SondermeldungDienstleistungenFesteNiederlassungen,


		[Description("Sondermeldung ig Fernverkäufe aus anderen Mitgliedstaaten")]
		SondermeldungIgFernverkaeufeAandereMitgliedstaaten,


		[Description("Hinzurechnung IAB Folgejahr 5 der Bildung (Haben)")]
		HinzurechnungIABHabenJFj5,


		/// <summary>
		/// RueckgaengigmachungIABKontoFj5 is 156, the last implicitly numbered member.
		/// </summary>
		[Description("Rückgängigmachung IAB Folgejahr 5 der Bildung (Konto)")]
		RueckgaengigmachungIABKontoFj5,

		/// <summary>
		/// Values are explicit from here, continuing at 157. C# accepts duplicate enum values, so a
		/// member inserted above would move RueckgaengigmachungIABKontoFj5 to 157 and make it share
		/// that value with AbgangsKonto without any error.
		/// </summary>
		AbgangsKonto = 157, // guess: appended for 015 AfaBuchungsChecker.cs
		AfaFinBg = 158, // guess: appended for 015 AfaCalculator.cs
		AfaFinBv = 159, // guess: appended for 015 AfaCalculator.cs
		AfaImmBg = 160, // guess: appended for 015 AfaCalculator.cs
		AfaImmBv = 161, // guess: appended for 015 AfaCalculator.cs
		AfaSachBg = 162, // guess: appended for 015 AfaCalculator.cs
		AfaSachBv = 163, // guess: appended for 015 AfaCalculator.cs
		AfaSalden = 164, // guess: appended for 015 AfaWirtschaftsgutManager.cs
		Aktiv = 165, // guess: appended for 015 WgFilter.cs
		Anzahlung = 166, // guess: appended for 015 AfaAccessMandant.cs
		AnzahlungsAbschreibung = 167, // guess: appended for 015 AfaAccessMandant.cs
		AnzahlungsZugang = 168, // guess: appended for 015 AfaAccessMandant.cs
		/// <summary>
		/// The BG and BV Jahrgang groups mirror each other three values apart: BGJahrgang is 169
		/// and BVJahrgang 172, each followed by its Finanziell and Immateriell Gegenkonto members
		/// in the same order.
		/// </summary>
		BGJahrgang = 169, // guess: appended for 015 AfaAccessMandant.cs
		BGJahrgangGegenkontoFinanziell = 170, // guess: appended for 015 AfaAccessMandant.cs
		BGJahrgangGegenkontoImmateriell = 171, // guess: appended for 015 AfaAccessMandant.cs
		BVJahrgang = 172, // guess: appended for 015 AfaAccessMandant.cs
		BVJahrgangGegenkontoFinanziell = 173, // guess: appended for 015 AfaAccessMandant.cs
		BVJahrgangGegenkontoImmateriell = 174, // guess: appended for 015 AfaAccessMandant.cs
		/// <summary>
		/// The Im1000950 members take 175 to 180 and the Im7SonderfallIAB members 181 to 194; the
		/// Folgejahr entries run consecutively within each subgroup, so Folgejahr 2 is 185 in one
		/// and 191 in the other, six apart.
		/// </summary>
		Im1000950Afa = 175, // guess: appended for 015 AfaAccessMandant.cs
		Im1000950BGKonto = 176, // guess: appended for 015 AfaAccessMandant.cs
		Im1000950BGKontoMobil = 177, // guess: appended for 015 AfaAccessMandant.cs
		Im1000950BVKonto = 178, // guess: appended for 015 AfaAccessMandant.cs
		Im1000950BVKontoMobil = 179, // guess: appended for 015 AfaAccessMandant.cs
		Im1000950ZuschreibungsKonto = 180, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIAB = 181, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABErtrag = 182, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABHinzurechnung = 183, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABHinzurechnungGegen = 184, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABHinzurechnungGegenFolgejahr2 = 185, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABHinzurechnungGegenFolgejahr3 = 186, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABHinzurechnungGegenFolgejahr4 = 187, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABHinzurechnungGegenFolgejahr5 = 188, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABRueckgaengig = 189, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABRueckgaengigHinzurechnung = 190, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABRueckgaengigHinzurechnungFolgejahr2 = 191, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABRueckgaengigHinzurechnungFolgejahr3 = 192, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABRueckgaengigHinzurechnungFolgejahr4 = 193, // guess: appended for 015 AfaAccessMandant.cs
		Im7SonderfallIABRueckgaengigHinzurechnungFolgejahr5 = 194, // guess: appended for 015 AfaAccessMandant.cs
		ImWBBis950Afa = 195, // guess: appended for 015 AfaAccessMandant.cs
		ImWBErgebnisgleich1000950Afa = 196, // guess: appended for 015 AfaAccessMandant.cs
		ImZugangsKonto = 197, // guess: appended for 015 AfaAccessMandant.cs
		ImmEinzelZugang = 198, // guess: appended for 015 AfaAccessMandant.cs
		Immimobilien = 199, // guess: appended for 015 AfaAccessMandant.cs
		Poolankauf = 200, // guess: appended for 015 AfaWirtschaftsgutManager.cs
		Zugang = 201, // guess: appended for 015 AfaAccessMandant.cs
		/// <summary>
		/// The members from 202 to 208 close the enum; none of the members from 157 on carries a
		/// Description attribute.
		/// </summary>
		ErgebnisvortragAufneh = 202, // guess: appended for 032 Auswertung/BilanzAuswertungManager
		ErgebnisvortragVorjahr = 203, // guess: appended for 032 Auswertung/BilanzAuswertungManager
		Gewinnvortrag = 204, // guess: appended for 032 Auswertung/BilanzAuswertungManager
		EntnahmenOffeneHg = 205, // guess: appended for 032 Auswertung/BilanzAuswertungManager
		Zurverfuegungsstellung = 206, // guess: appended for 032 Auswertung/BilanzAuswertungManager
		EntnahmenKommanditist = 207, // guess: appended for 032 Auswertung/BilanzAuswertungManager
		/// <summary>
		/// 208 is the highest value; because the base is byte, any member given a value above 255
		/// fails to compile.
		/// </summary>
		EntnahmenKommanditistVj = 208, // guess: appended for 032 Auswertung/BilanzAuswertungManager
	}
} // end namespace
