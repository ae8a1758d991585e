namespace Vallalia
{
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;

	#region Aufzählungsdatentypen

	/// <summary>
	/// Spezifiziert den Herkunfts des enstprechenden Wertes
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum SteuernWertHerkunft
	{
		/// <summary>
		/// Eingabe
		/// </summary>
		[Description("Eingabe")]
		Nutzer = 0,
		/// <summary>
		/// Vorjahreswert
		/// </summary>
		[Description("Vorjahreswert")]
		Vorjahr = 1,
		/// <summary>
		/// Kontenwert (aus Kontenzuordnung)
		/// </summary>
		[Description("Wert aus Kontenzuordnung (Mandant)")]
		Kontenwert = 2,
		/// <summary>
		/// Elster intern
		/// </summary>
		[Description("Elster Intern")]
		ElsterIntern = 3,
		/// <summary>
		/// Elster extern
		/// </summary>
		[Description("Elster Extern")]
		ElsterExtern = 4,
		/// <summary>
		/// Textanlagenwert
		/// </summary>
		[Description("Wert aus einer Textanlage")]
		Textanlage = 5,
		/// <summary>
		/// Beratungsmanager
		/// </summary>
		[Description("Wert aus Beratungsmanager")]
		Beratungsmanager = 6,
		/// <summary>
		/// Bescheiddaten Steuerkonto
		/// </summary>
		[Description("Wert aus Bescheid")]
		ElsterBescheid = 7,
		/// <summary>
		/// Berechneter Wert. 
		/// Es wird grundsätzlich der berechnete Wert angezeigt.
		/// Dieser wird durch individuelle Schalter beeinflusst.
		/// </summary>
		[Description("Wert aus Berechnung")]
		Calculation = 8,
	}

	/// <summary>
	/// Alle bisherigen Steuerarten für die Steuerkonto-Abfrage
	/// </summary>
	[Flags]
	[Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	[Description("alle bisherigen Steuerarten für Steuerkonto-Abfrage")]
	public enum SteuerkontoSteuerart
	{
		/// <summary>
		/// keine(r)
		/// </summary>
		[Description("keine")]
		Keine = 0,
		/// <summary>
		/// Einkommensteuer
		/// </summary>
		[Description("Einkommensteuer")]
		ESt = 1,
		/// <summary>
		/// Lohnsteuer
		/// </summary>
		[Description("Lohnsteuer")]
		LSt = 2,
		/// <summary>
		/// Umsatzsteuer
		/// </summary>
		[Description("Umsatzsteuer")]
		USt = 4,
		/// <summary>
		/// Körperschaftssteuer
		/// </summary>
		[Description("Körperschaftsteuer")]
		SolmeRex = 8,
		/// <summary>
		/// Kapitalertragssteuer
		/// </summary>
		[Description("Kapitalertragsteuer")]
		KapESt = 16,
		/// <summary>
		/// Zinsabschlagssteuer
		/// </summary>
		[Description("Zinsabschlagsteuer")]
		ZaSt = 32,
		/// <summary>
		/// Gewerbesteuer
		/// </summary>
		[Description("Gewerbesteuer")]
		GewSt = 64
	}

	/// <summary>
	/// Spezifiziert den Wertstellungszeitraum in Steuerkonto-Umsätzen
	/// </summary>
	[Flags]
	[Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum SteuerkontoWertstellungSpanne
	{
		/// <summary>
		/// Keine Angabe.
		/// Es wird der aktuelle Zeitraum des Wertstellungsdatums genutzt.
		/// </summary>
		[Description("nichts bestimmt")]
		Keine = 0,
		/// <summary>
		/// Zahlungen vom Wertstellungsdatum bis heute
		/// </summary>
		[Description("Zahlungen vom Wertstellungsdatum bis heute")]
		V = 1,
		/// <summary>
		/// Zahlungen vom Wertstellungsdatum plus ein Jahr
		/// </summary>
		[Description("Zahlungen vom Wertstellungsdatum plus ein Jahr")]
		J = 2
	}

	/// <summary>
	/// Spezifiziert die Rahmen einer Tabellenzelle
	/// </summary>
	[Flags]
	[Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
	[Description("Zellenrahmen")]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum TableBorder
	{
		/// <summary>Kein Rahmen</summary>
		[Description("Kein Rahmen")]
		None = 0,
		/// <summary>Links</summary>
		[Description("Links")]
		Left = 1,
		/// <summary>Rechts</summary>
		[Description("Rechts")]
		Right = 2,
		/// <summary>Oben</summary>
		[Description("Oben")]
		Top = 4,
		/// <summary>Unten</summary>
		[Description("Unten")]
		Bottom = 8,
		/// <summary>Alle Rahmen</summary>
		[Description("Alle Rahmen")]
		All = 15
	}

	/// <summary>
	/// Spezifiziert die Textausrichtung einer Tabellenzelle
	/// </summary>
	[Description("Textausrichtung")]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum TableTextAlignment
	{
		/// <summary>Standard</summary>
		[Description("Standard")]
		Default = 0,
		/// <summary>Links oben</summary>
		[Description("Links oben")]
		LeftTop = 1,
		/// <summary>Links zentriert</summary>
		[Description("Links zentriert")]
		LeftCenter = 2,
		/// <summary>Links unten</summary>
		[Description("Links unten")]
		LeftBottom = 3,
		/// <summary>Zentriert oben</summary>
		[Description("Zentriert oben")]
		CenterTop = 4,
		/// <summary>Zentriert</summary>
		[Description("Zentriert")]
		CenterCenter = 5,
		/// <summary>Zentriert unten</summary>
		[Description("Zentriert unten")]
		CenterBottom = 6,
		/// <summary>Rechts oben</summary>
		[Description("Rechts oben")]
		RightTop = 7,
		/// <summary>Rechts zentriert</summary>
		[Description("Rechts zentriert")]
		RightCenter = 8,
		/// <summary>Rechts unten</summary>
		[Description("Rechts unten")]
		RightBottom = 9,
	}

	/// <summary>
	/// Verwendung einer Textanlage
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum TextanlageVerwendung
	{
		/// <summary>Unbekannt</summary>
		Unbekannt = 0,
		/// <summary>Arbeitsmittel</summary>
		Arbeitsmittel = 1,
		/// <summary>Berechnung</summary>
		Berechnung = 2,
	}

	/// <summary>
	/// Legt fest, welcher physische Typ für ein Dokument verwendet wird. 
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum TransferDokumentTyp
	{
		/// <summary>Unbekannt</summary>
		[Description("Unbekannt")]
		Unknown = 0,
		/// <summary>Rechnungswesen</summary>
		[Description("vallalia.DTS Rechnungswesen")]
		DTS_Rechnungswesen = 1,
		/// <summary>Manuelles Rechnungswesen Dokument</summary>
		[Description("Manuelles Rechnungswesendokument")]
		Manuell_Rechnungswesen = 2,
		/// <summary>Rechnungswesen Scan-Dokument</summary>
		[Description("Rechnungswesen Scandokument")]
		Scan_Rechnungswesen = 3,
		/// <summary>Sparbuch-Dokument</summary>
		[Description("Sparbucher")]
		Sparbuch_Rechnungswesen = 4,
		/// <summary>Workflow Kreditorrechnung</summary>
		[Description("Workflow Kreditorrechnung")]
		Workflow_Kreditorrechnung = 5,
		/// <summary>E-Rechnung Dokument</summary>
		[Description("vallalia.e-rechnung")]
		ERechnung_Rechnungswesen = 6,
		/// <summary>Fax</summary>
		[Description("Fax")]
		Fax = 7,
		/// <summary>belegonline Dokument</summary>
		[Description("belegonline Dokument")]
		BelegOnline_Rechnungswesen = 8,
		/// <summary>SkyMaster</summary>
		[Description("SkyMaster")]
		SkyMaster = 9,
		/// <summary>Workflow Debitorrechnung</summary>
		[Description("Workflow Debitorrechnung")]
		Workflow_Debitorrechnung = 10,
		/// <summary>Workflow Unsortiert</summary>
		[Description("Workflow Unsortiert")]
		Workflow_Unsortiert = 11,
		/// <summary>vallalia.DTS Fibu-Kontoauszug</summary>
		[Description("vallalia.DTS Fibu-Kontoauszug")]
		DTS_FibuKontoauszug = 12,
		/// <summary>vallalia.DTS Fibu-Importdatei</summary>
		[Description("vallalia.DTS Fibu-Importdatei")]
		DTS_FibuImportdatei = 13,
		/// <summary>vallalia.DTS Fibu-DTAUS Datei</summary>
		[Description("vallalia.DTS Fibu-DTAUS Datei")]
		DTS_FibuDTAUS = 14,
		/// <summary>vallalia.DTS Fibu-SepaXml Datei</summary>
		[Description("vallalia.DTS Fibu-SepaXml Datei")]
		DTS_FibuSepaXml = 15,
		/// <summary>vallalia.KAM (Vordefiniertes Dokument)</summary>
		[Description("vallalia.kam")]
		KAM = 16,
		BuchhaltungsDokument = 17, // guess: appended for 088 BuchungBilanzManager.CheckDoCalculation.cs
		EMA = 18, // guess: appended for 090 TransferSelectableTypWorkflow (the workflow filter entry over Workflow_Debitorrechnung/_Kreditorrechnung/_Unsortiert)
		Ausgang = 19, // guess: appended for 090 TransferManualDragManager (files dropped on the pool windows; no counterpart)
		Buchungsbeleg = 20, // guess: appended for 088 FibuDTSTransferManager (the DTS document kinds it takes over)
		Kontensaldenliste = 21, // guess: appended for 088 FibuDTSTransferManager
		Buchungsblatt = 22, // guess: appended for 088 FibuDTSTransferManager
		RohdatenAufstellung = 23, // guess: appended for 088 FibuDTSTransferManager
		FibuOpos = 24, // guess: appended for 088 FibuDTSTransferManager
		[Browsable(false)] Undefiniert = Unknown, // another version's name of Unknown (088 FibuDTSTransferManager)
	}

	/// <summary>
	/// In <see cref="TransferDokument"/> gibt es ein Feld FeldWertArt, welches angibt, welche 
	/// Art der Wert im Feld Wert hat.
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum TransferDokumentFeldWertArt
	{
		/// <summary>nichts</summary>
		None = 0,
		/// <summary>leerer Wert (Null)</summary>
		Null = 1,
		/// <summary>Text</summary>
		Text = 2,
		/// <summary>Numerisch</summary>
		Numerisch = 3,
		/// <summary>Datum</summary>
		Datum = 4
	}

	/// <summary>
	/// Der Typ des Skymaster-Dokuments.
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum TransferDokumentSkyMasterArt
	{
		/// <summary>unbekannt.</summary>
		None = 0,
		/// <summary>Debitorrechnung.</summary>
		Debitorrechnung = 1,
		/// <summary>Kreditorrechnung.</summary>
		Kreditorrechnung = 2,
		/// <summary>Kostenbeleg.</summary>
		Kostenbeleg = 3
	}

	/// <summary>
	/// Spezifiziert die wichtigsten Felder von Transferdokumenten.
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum TransferDokumentFeldKnown
	{
		/// <summary>None</summary>
		None = 0,
		/// <summary>Summe der Brutto-Beträge</summary>
		[Description("Summe Brutto, Umsatz, Betrag")]
		SummeBrutto,
		/// <summary>Umsatzsteuer-Identifikationsnummer</summary>
		UStId,
		/// <summary>Steuernummer</summary>
		Steuernummer,
		/// <summary>Telefax</summary>
		Fax,
		/// <summary>Telefon</summary>
		Telefon,
		/// <summary>Kontonummer</summary>
		BankKontoNr,
		/// <summary>BLZ</summary>
		BankBlz,
		/// <summary>Land</summary>
		Land,
		/// <summary>Ort</summary>
		Ort,
		/// <summary>Postleitzahl</summary>
		Postleitzahl,
		/// <summary>Straße</summary>
		Strasse,
		/// <summary>Name des Firmeninhabers</summary>
		Name,
		/// <summary>Suchname</summary>
		Suchname,
		/// <summary>Soll / Haben - Kennzeichen</summary>
		SollHabenKennzeichen,
		/// <summary>Belegdatum</summary>
		Belegdatum,
		/// <summary>Belegtext</summary>
		Belegtext,
		/// <summary>Belegnummer 1</summary>
		BelegNr,
		/// <summary>Belegnummer 2</summary>
		BelegNr2,
		/// <summary>Steuerschlüssel</summary>
		Steuerschluessel,
		/// <summary>Kostenstelle</summary>
		Kostenstelle,
		/// <summary>Kostenträger</summary>
		Kostentraeger,
		/// <summary>Gegenkonto</summary>
		Gegenkonto,
		/// <summary>Konto</summary>
		Konto,
		/// <summary>Suchkriterium</summary>
		Suchkriterium,
		/// <summary>Fälligkeitsdatum</summary>
		Faelligkeitsdatum,
		/// <summary>Kommentar (für Buchungen)</summary>
		Kommentar,
		/// <summary>Buchungstext</summary>
		[Description("Buchungstext")]
		Text,
		/// <summary>Betrag auf den ein Skonto gespart wurde</summary>
		[Description("Skontobetrag")]
		SkontoBetrag,
		/// <summary>Kontenplan</summary>
		Kontenplan,
		/// <summary>Vorname</summary>
		Vorname,
		/// <summary>Branche/Beruf</summary>
		[Description("Branche/Beruf")]
		BrancheBeruf,
		/// <summary>Leistungsdatum</summary>
		Leistungsdatum,
		/// <summary>Datum des Rechnungseingangs</summary>
		Rechnungseingang,
		/// <summary>Zahlungsperren-Kennzeichen</summary>
		[Description("Zahlungsperre")]
		OPOSZahlungsperre,
		DebitorenKontoNr, // guess: appended for 090 TransferDokumentModel (the customer number a SkyMaster invoice names)
	}
	#endregion

	/// <summary>Abgabeart</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UStVAAbgabeart
	{
		/// <summary>Es erfolgte noch keine Abgabe</summary>
		[Description("Es erfolgte noch keine Abgabe")]
		Undefiniert = 0,
		/// <summary>Die Abgabe erfolgte per Elster</summary>
		[Description("Die Abgabe erfolgte per Elster")]
		ELSTER = 1,
		/// <summary>Die Abgabe erfolgte per Formular</summary>
		[Description("Die Abgabe erfolgte per Formular")]
		Formular = 2,
		/// <summary>Das Abgabekennzeichen wurde manuell gesetzt</summary>
		[Description("Das Abgabekennzeichen wurde manuell gesetzt")]
		Manuell = 3,
		/// <summary>Die Abgabe erfolgte per Elster im Vorprogramm</summary>
		[Description("Die Abgabe erfolgte per Elster im Vorprogramm ")]
		ELSTER_VP = 4,
		/// <summary>Die Abgabe erfolgte per Formular im Vorprogramm</summary>
		[Description("Die Abgabe erfolgte per Formular im Vorprogramm")]
		Formular_VP = 5,
		/// <summary>Das Abgabekennzeichen wurde im Vorprogramm manuell gesetzt</summary>
		[Description("Das Abgabekennzeichen wurde im Vorprogramm manuell gesetzt")]
		Manuell_VP = 6,
		/// <summary>Das Abgabekennzeichen wurde wegen eines Rumpfwirtschaftsjahres manuell gesetzt</summary>
		[Description("Das Abgabekennzeichen wurde wegen eines Rumpfwirtschaftsjahres gesetzt")]
		Manuell_RW = 7,
		/// <summary>Das Abgabekennzeichen und die Werte wurden manuell gesetzt</summary>
		[Description("Das Abgabekennzeichen und die Werte wurden manuell gesetzt")]
		Manuell_Werte = 8,
		/// <summary>Die Abgabekennzeichen wurden durch die Hotline an die aktuellen Kontenwerte angepasst</summary>
		[Description("Die Abgabekennzeichen wurden durch die Hotline an die aktuellen Kontenwerte angepasst")]
		Manuell_Angepasst = 9,
		/// <summary>Die Abgabe erfolgte im Konsolidierungsprogramm</summary>
		[Description("Die Abgabekennzeichen wurden für eine Konsolidierung gespeichert")]
		Konsolidiert = 10,
		/// <summary>Die Abgabe erfolgte im Konsolidierungsprogramm im Vorprogramm</summary>
		[Description("Die Abgabekennzeichen wurden für eine Konsolidierung im Vorprogramm gespeichert ")]
		Konsolidiert_VP = 11,
		/// <summary>Another version's names for Undefiniert</summary>
		[Browsable(false)] Undefined = Undefiniert,
		[Browsable(false)] undefiniert = Undefiniert,
	}

	/// <summary>UStVA-Formularart</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UStVAFormularArt
	{
		/// <summary>Nichts</summary>
		[Description("Nichts")]
		Undefiniert = 0,
		/// <summary>UStVA für Deutschland</summary>
		[Description("UStVA Formular für Deutschland")]
		UStVADeutschland = 1,
		/// <summary>Sondervorauszahlung für Deutschland</summary>
		[Description("Sondervorauszahlung für Deutschland")]
		SondervorauszahlungDeutschland = 2,
		/// <summary>Zusammenfassende Meldung ZM für Deutschland</summary>
		[Description("Zusammenfassende Meldung Deutschland")]
		ZMDeutschland = 3,
		/// <summary>Another version's names: the UStVA (also a sub-client's second filing), the ZM and the Sondervorauszahlung</summary>
		[Browsable(false)] Normal = UStVADeutschland,
		[Browsable(false)] SecondMeldung = UStVADeutschland,
		[Browsable(false)] ZusammenfassendMeldung = ZMDeutschland,
		[Browsable(false)] ZM = ZMDeutschland,
		[Browsable(false)] SVZ = SondervorauszahlungDeutschland,
		[Browsable(false)] VA = UStVADeutschland, // the Voranmeldung (088 UStVASecondWerteManager)
	}

	/// <summary>UStVA-Konsoart</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UStVAKonsoStatus
	{
		/// <summary>Es besteht keine UStVA Konsolidierung</summary>
		[Description("Es besteht keine UStVA Konsolidierung")]
		Nichts = 0,
		/// <summary>UStVA Daten sind konsolidiert</summary>
		[Description("UStVA Daten sind konsolidiert")]
		Konsolidierung = 1,
		/// <summary>Mandant ist Hauptmandant</summary>
		[Description("Mandant ist Hauptmandant")]
		Hauptmandant = 2,
		/// <summary>Mandant ist Nebenmandant</summary>
		[Description("Mandant ist Nebenmandant")]
		Nebenmandant = 3,
	}

	/// <summary>Korrekturart der UStVA</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UStVAKorrektur
	{
		/// <summary>Es erfolgt keine Korrektur</summary>
		[Description("Es erfolgt keine Korrektur")]
		Keine = 0,
		/// <summary>Die Korrektur erfolgt im Originalmonat</summary>
		[Description("Die Korrektur erfolgt im Originalmonat")]
		OriginalMonat = 1,
		/// <summary>Die Korrektur erfolgt im nächsten zu meldenden Monat</summary>
		[Description("Die Korrektur erfolgt im nächsten zu meldenden Monat")]
		NaechsterMonat = 2,
		/// <summary>Die Korrektur erfolgt nachträglich im Originalmonat nach Stornierung</summary>
		[Description("Wurde gelöscht, die Korrektur erfolgt im Originalmonat")]
		GeloeschtOriginalMonat = 3,
		/// <summary>Die Korrektur erfolgt nachträglich im nächsten zu meldenden Monat</summary>
		[Description("Wurde gelöscht, die Korrektur erfolgt im nächsten zu meldenden Monat")]
		GeloeschtNaechsterMonat = 4,
		/// <summary> Die Korrektur erfolgt im Originalmonat der Korrektur (Benutzt für die entgeltberichtigung) </summary>
		[Description("Die Korrektur erfolgt im Originalmonat der Korrektur")]
		OriginalMonatDatum = 5,
		/// <summary> Für die Korrektur wird keine UStVA Korrektur gebildet (Benutzt für die entgeltberichtigung) </summary>
		[Description("Die Korrektur löst keine UStVAKorrektur aus")]
		KeineVerrechnungDatum = 6,
		KorrekturMinderung = 9, // guess: appended for 088 BuchungBilanzManager.SaveOposZahlung.cs
		KorrekturMehrung = 10, // guess: appended for 088 BuchungBilanzManager.SaveOposZahlung.cs
		Korrekturbuchung = 11, // guess: appended for 089 UStVAMinderungChecker.cs
		NaechsterMonatDatum = 12, // guess: appended for 090 UStVAFirst_KorrekturDialog (korrekturNormalDatumProtokoll: date correction in the next reported month, beside OriginalMonatDatum)
	}

	/// <summary>Korrekturart der UStVA</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UStVAKorrekturart
	{
		/// <summary>Undefiniert</summary>
		[Description("Undefiniert")]
		Undefiniert = 0,
		/// <summary>Wertekorrektur</summary>
		[Description("Wertekorrektur")]
		Korrektur = 1,
		/// <summary>Nacherfassung</summary>
		[Description("Nacherfassung")]
		Nacherfassung = 2,
	}

	/// <summary>UStVA-Migritationsart</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UStVASecondMigrationArt
	{
		/// <summary>-</summary>
		[Description("-")]
		None = 0,
		/// <summary>Migration durch die Buchung</summary>
		[Description("Migration erfolgte über die Buchung")]
		Buchung = 1,
		/// <summary>Migration durch die UStVA-Korrektur</summary>
		[Description("Migration erfolgte über die UStVA-Korrektur")]
		UStVAKorrektur = 2,
		/// <summary>Migration durch eine Differenz der Summansalden der UStVA-Korrekturen</summary>
		[Description("Migration erfolgte durch die Differenz 2er UStVA-Korrekturen")]
		DiffUStVAKorrekturen = 3,
		/// <summary>Migration durch eine Differenz der Summansalden in Buchhaltung und UStVA-Korrekturen</summary>
		[Description("Migration erfolgte durch die Differenz zwischen Buchung und UStVA-Korrektur")]
		DiffBuchUStVAKorr = 4,
	}

	/// <summary>Korrekturstatus der UStVA</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UStVASecondKorrekturstatuse
	{
		/// <summary> -- </summary>
		[Description("-")]
		None = 0,
		/// <summary> Akuelle UStVA-Daten sind Storniert </summary>
		Storno = 1,
		/// <summary> Akuelle UStVA-Daten sind Korrigiert </summary>
		Korrektur = 2,
		Aenderung = 3, // guess: appended for 088 BuchungBilanzManager.UStVASecond.cs
	}

	/// <summary>SVZ-Art</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UStVASecondSVZArt
	{
		/// <summary> Keine SVZ </summary>
		[Description("Keine")]
		None = 0,
		/// <summary>Antrag auf Dauerfristverlängerung (Zeile 25, Kz65 - Dauerfristverlängerung)</summary>
		[Description("Antrag auf Dauerfristverlängerung")]
		Dauerfristverlaengerung = 1,
		/// <summary>Die Sondervorauszahlung. Die Anmeldung der Sondervorauszahlung ist erst nach Ablauf des Besteuerungszeitraums zulässig. Die Anmeldung ist bis zum 10. Tage nach Ablauf des Besteuerungszeitraums abzugeben. Die Sondervorauszahlung ist bei der Fälligkeit des letzten Dauerfristverlängerungszahlung zu entrichten. §§ 46 bis 48 UStDV</summary>
		[Description("Anmeldung der Sondervorauszahlung (§§ 46 bis 48 UStDV)")]
		Sondervorauszahlung = 2,
	}

	/// <summary>UStVA-Rhythmusart</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UStVARhythmus
	{
		/// <summary>Keine UStVA</summary>
		Keine = 0,
		/// <summary>Monatlier Meldezeitraum</summary>
		[Description("Monatlich")]
		Monat = 1,
		/// <summary>Quartalweiser Meldezeitraum</summary>
		[Description("Vierteljährlich")]
		Quartal = 2,
		/// <summary>Jahreszeitraum Anmeldung</summary>
		[Description("Jährlich")]
		Jahr = 3,
		/// <summary>The period of the Sondervorauszahlung, which ends with the year</summary>
		[Browsable(false)] Sondervorauszahlung = 4,
		/// <summary>Another version's names</summary>
		[Browsable(false)] Undefined = Keine,
		[Browsable(false)] Monatlich = Monat,
		[Browsable(false)] Quartalsweise = Quartal,
		[Browsable(false)] Jaehrlich = Jahr,
	}

	/// <summary>UStVA-Art der Minderung</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UStVAMinderungKonten
	{
		/// <summary>Unbestimmt</summary>
		[Description("-")]
		Unknown = 0,
		/// <summary>Erlöskonten</summary>
		Konto,
		/// <summary>Gegenkonten</summary>
		Gegenkonto,
		/// <summary>Steuerkonten</summary>
		Steuerkonto
	}

	/// <summary>Veranlagungsbezirk/Finanzkasee: Änderungsart</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum VdbAenderungsType
	{
		/// <summary>Unbekannt</summary>
		[Description("Undefiniert")]
		None = 0,
		/// <summary>Hinzugefügt</summary>
		[Description("Neuanlage")]
		Neuanlage = 1,
		/// <summary>Geändert</summary>
		[Description("Änderung")]
		Aenderung = 2,
		/// <summary>Gelöscht</summary>
		[Description("Löschung")]
		Loeschung = 3,
	}

	/// <summary>VdB: Rechtsform</summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum VdbRechtsform
	{
		/// <summary>Auswählen</summary>
		[Description("[Bitte auswählen]")]
		None = 0,
		/// <summary>Atypische stille Gesellschaft</summary>
		[Description("Atypische stille Gesellschaft")]
		AtypischeStilleGesellschaft = 200,
		/// <summary>Offene Handelsgesellschaft - OHG</summary>
		[Description("Offene Handelsgesellschaft - OHG")]
		Ohg = 210,
		/// <summary>Kommanditgesellschaft - KG</summary>
		[Description("Kommanditgesellschaft - KG")]
		Kg = 220,
		/// <summary>Gesellschaft mit beschränkter Haftung & Co. KG - GmbH & Co. KG</summary>
		[Description("Gesellschaft mit beschränkter Haftung & Co. KG - GmbH & Co. KG")]
		GmbhKg = 230,
		/// <summary>Gesellschaft mit beschränkter Haftung & Co. OHG - GmbH & Co. OHG</summary>
		[Description("Gesellschaft mit beschränkter Haftung & Co. OHG - GmbH & Co. OHG")]
		GmbhOhg = 240,
		/// <summary>Aktiengesellschaft & Co. KG - AG & Co. KG</summary>
		[Description("Aktiengesellschaft & Co. KG - AG & Co. KG")]
		AgCo = 250,
		/// <summary>Aktiengesellschaft & Co. OHG - AG & Co. OHG</summary>
		[Description("Aktiengesellschaft & Co. OHG - AG & Co. OHG")]
		AgCoOhg = 260,
		/// <summary>Gesellschaft des bürgerlichen Rechts - GbR</summary>
		[Description("Gesellschaft des bürgerlichen Rechts - GbR")]
		Gbr = 270,
		/// <summary>Europäische wirtschaftliche Interessenvereinigung - EWIV</summary>
		[Description("Europäische wirtschaftliche Interessenvereinigung - EWIV")]
		Ewiv = 280,
		/// <summary>Sonstige Personengesellschaft</summary>
		[Description("Sonstige Personengesellschaft")]
		SonstigePersg = 290,
		/// <summary>Gemeinschaft, z.B. Erbengemeinschaft, Gütergemeinschaft, § 9 Absatz 1 Nummer 2 GewStG - Aufteilungs-schlüssel ist 0</summary>
		[Description("Gemeinschaft")]
		Gemeinschaft = 291,
		/// <summary>Partenreederei</summary>
		[Description("Partenreederei")]
		Partenreederei = 292,
		/// <summary>Partnerschaft</summary>
		[Description("Partnerschaft")]
		Partnerschaft = 293,
		/// <summary>Sozietät</summary>
		[Description("Sozietät")]
		Sozietaet = 294,
		/// <summary>Unterbeteiligung</summary>
		[Description("Unterbeteiligung")]
		Unterbeteiligung = 295,
		/// <summary>Aktiengesellschaft - AG</summary>
		[Description("Aktiengesellschaft - AG")]
		Ag = 310,
		/// <summary>Kommanditgesellschaft auf Aktien - KGaA</summary>
		[Description("Kommanditgesellschaft auf Aktien - KGaA")]
		KgAa = 320,
		/// <summary>Kolonialgesellschaft</summary>
		[Description("Kolonialgesellschaft")]
		Kolonialgesellschaft = 330,
		/// <summary>Bürgerliche Gewerkschaft</summary>
		[Description("BürgerlicheGewerkschaft")]
		BuergerlicheGewerkschaft = 340,
		/// <summary>Gesellschaft mit beschränkter Haftung - GmbH</summary>
		[Description("Gesellschaft mit beschränkter Haftung - GmbH")]
		Gmbh = 350,
		/// <summary>Europäische Aktiengesellschaft - SE</summary>
		[Description("Europäische Aktiengesellschaft - SE")]
		EurAgSe = 360,
		/// <summary>Unternehmergesellschaft (haftungsbeschränkt) - UG (haftungsbeschränkt)</summary>
		[Description("Unternehmergesellschaft (haftungsbeschränkt) - UG (haftungsbeschränkt)")] 
		UgHb = 370,
		/// <summary>Investment-Aktiengesellschaft FI</summary>
		[Description("Investment-Aktiengesellschaft FI")]
		IAgFi = 380,
		/// <summary>Publikums-Investmentvermögen FI</summary>
		[Description("Publikums-Investmentvermögen FI")]
		PublikumsInvestmentvermoegenFi = 381,
		/// <summary>Spezial-Investmentvermögen FI</summary>
		[Description("Spezial-Investmentvermögen FI")]
		SpezialInvestmentvermoegenFi = 382,
		/// <summary>Sonstige Kapitalgesellschaft</summary>
		[Description("Sonstige Kapitalgesellschaft")]
		SonstigeKapitalgesellschaft = 390,
		/// <summary>Kreditgenossenschaft, Kredite ausschl. an Mitgl.</summary>
		[Description("Kreditgenossenschaft, Kredite ausschl. an Mitgl.")]
		KreditgenossenschaftKrediteNurMitgl = 410,
		/// <summary>Zentralkasse, Kredite ausschl. an Mitgl., gen. Aufg.</summary>
		[Description("Zentralkasse, Kredite ausschl. an Mitgl., gen. Aufg.")]
		ZentralkasseKrediteNurMitgl = 420,
		/// <summary>Landwirtschaftliche Nutzungs- und Verwertungsgenossenschaft</summary>
		[Description("Landwirtschaftliche Nutzungs- und Verwertungsgenossenschaft")]
		LandwirtschaftlicheNutzungsVerwertungsgenossenschaft = 430,
		/// <summary>Realgemeinde</summary>
		[Description("Realgemeinde")]
		Realgemeinde = 440,
		/// <summary> Europäische Genossenschaft - SCE</summary>
		[Description("Europäische Genossenschaft - SCE")]
		EuropaeischeGenossenschaftSce = 450,
		/// <summary>Ander Erwerbs- und Wirtschaftsgenossenschaft</summary>
		[Description("Andere Erwerbs- und Wirtschaftsgenossenschaft")]
        AndereErwerbsWirtschaftsgenossenschaft = 490,
		/// <summary>Versicherungsverein auf Gegenseitigkeit - VVaG</summary>
		[Description("Versicherungsverein auf Gegenseitigkeit - VVaG")]
		VersicherungsvereinGegenseitigkeitVVaG = 510,
		/// <summary>Sonstige juristische Person des privaten Rechts</summary>
		[Description("Sonstige juristische Person des privaten Rechts")]
		SonstigeJuristischePerson = 590,
		/// <summary>Nicht rechtsfähiger Verein, Anstalt, Stiftung und andere Zweckvermögen</summary>
		[Description("Nicht rechtsfähiger Verein, Anstalt, Stiftung und andere Zweckvermögen")]
		NichtRechtsfaehigVereinAnstaltStiftung = 610,
		/// <summary>Nicht rechtsfähiger Verein</summary>
		[Description("Nicht rechtsfähiger Verein")]
		NichtRechtsfaehigVerein = 621,
		/// <summary>Rechtsfähiger sonstiger Verein</summary>
		[Description("Rechtsfähiger sonstiger Verein")]
		RechtsfaehigerSonstigerVerein = 622,
		/// <summary>Rechtsfähiger wirtschaftlicher Verein</summary>
		[Description("Rechtsfähiger wirtschaftlicher Verein")]
		RechtsfaehigerWirtschaftlicherVerein = 623,
		/// <summary>Sonstige Zweckvermögen</summary>
		[Description("Sonstige Zweckvermögen")]
		SonstigeZweckvermoegen = 624,
		/// <summary>Stiftung</summary>
		[Description("Stiftung")]
		Stiftung = 625,
		/// <summary>Staatsbank</summary>
		[Description("Staatsbank")]
		Staatsbank = 710,
		/// <summary>Öffentliche oder unter Staatsaufsicht stehende Sparkasse</summary>
		[Description("Öffentliche oder unter Staatsaufsicht stehende Sparkasse")]
		OeffentlicheStaatsaufsichtSparkasse = 720,
		/// <summary>Sonstige Kreditanstalt des öffentlichen Rechts</summary>
		[Description("Sonstige Kreditanstalt des öffentlichen Rechts")]
		SonstigeKreditanstaltOeffentlichenRechts = 730,
		/// <summary>Öffentlich-rechtlicher Versorgungs-, Verkehrs- und Hafenbetrieb</summary>
		[Description("Öffentlich-rechtlicher Versorgungs-, Verkehrs- und Hafenbetrieb")]
		OeffentlichRechtlicherVersorgungsVerkehrHafenbetrieb = 740,
		/// <summary>Wirtschaftlicher Geschäftsbetrieb</summary>
		[Description("Wirtschaftlicher Geschäftsbetrieb")]
		WirtschaftlicherGeschaeftsbetrieb = 751,
		/// <summary>Zweckbetrieb</summary>
		[Description("Zweckbetrieb")]
		Zweckbetrieb = 752,
		/// <summary>Sonstiger Betrieb gewerblicher Art von juristischen Personen des öffentlichen Rechts</summary>
		[Description("Sonstiger Betrieb gewerblicher Art von juristischen Personen des öffentlichen Rechts")]
		SonstigerBetriebGewerblicherArtJuristischenPersonenOeffentlichRecht = 790,
		/// <summary>Gebietskörperschaft</summary>
		[Description("Gebietskoerperschaft")]
		Gebietskoerperschaft = 810,
		/// <summary>Öffentlich-rechtliche Religionsgesellschaft</summary>
		[Description("Öffentlich-rechtliche Religionsgesellschaft")]
		OeffentlichRechtlicheReligionsgesellschaft = 820,
		/// <summary>Handwerks-, Industrie- und Handelskammer</summary>
		[Description("Handwerks-, Industrie- und Handelskammer")]
		HandwerksIndustrieHandelskammer = 831,
		/// <summary>Innung</summary>
		[Description("Innung")]
		Innung = 832,
		/// <summary>Öffentlich-rechtliche Rundfunk- und Fernsehanstalt</summary>
		[Description("Öffentlich-rechtliche Rundfunk- und Fernsehanstalt")]
		OeffentlichRechtlicheRundfunkFernsehanstalt = 833,
		/// <summary>Sonstige juristische Person des öffentlichen Rechts  </summary>
		[Description("Sonstige juristische Person des öffentlichen Rechts")]
		SonstigeJuristischePersonOeffentlichenRechts = 834,
		/// <summary>Sozialversicherungsträger</summary>
		[Description("Sozialversicherungsträger")]
		Sozialversicherungstraeger = 835,
		/// <summary>Stiftung des öffentlichen Rechts - Stiftung des öR</summary> 
		[Description("Stiftung des öffentlichen Rechts - Stiftung des öR")]
		StiftungOeffentlichenRechts = 836,
		/// <summary>Sonstige ausländische Rechtsform</summary>
		[Description("Sonstige ausländische Rechtsform")]
		SonstigeAuslaendischeRechtsform = 900,
		/// <summary>Ausländische Kapitalgesellschaft</summary>
		[Description("Ausländische Kapitalgesellschaft")]
		AuslaendischeKapitalgesellschaft = 910,
		/// <summary>Ausländische Personengesellschaft</summary>
		[Description("Ausländische Personengesellschaft")]
		AuslaendischePersonengesellschaft = 920,
		/// <summary>Sonstige nicht-nat. Rechtsform</summary>
		[Description("Sonstige nicht-nat. Rechtsform")]
		SonstigeRechtsform = 990
	}
	/// <summary>
	/// Each member is its own bit, so one value can name several means of transport at once. For
	/// example, Pkw | Bahn is 1 + 8 = 9, and Flug | Leihwagen is 2 + 4 = 6. None is 0, the empty
	/// set, so it never shows up inside a combination. A new member must take the next free power
	/// of two, which is 16. A value like 3 or 5 would overlap bits already in use, and stored
	/// combinations would then decode to the wrong set of members. The editor is named by a string
	/// holding the full assembly-qualified type name. The compiler does not check it, so a renamed
	/// type or a changed assembly identity only shows up when the designer tries to load it.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	[Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
	public enum Verkehrsmittel
	{
		/// <summary>Undefiniert</summary>
		None = 0,
		/// <summary>Pkw</summary>
		Pkw = 1,
		/// <summary>Flugzeug</summary>
		Flug = 2,
		/// <summary>Leihwagen</summary>
		Leihwagen = 4,
		/// <summary>Bahn</summary>
		Bahn = 8
	}

	/// <summary>
	/// Vermögensart
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum Vermoegensart
	{
		/// <summary>Privatvermögen</summary>
		[Description("Privatvermögen")]
		Privatvermoegen = 0,
		/// <summary>Betriebsvermögen</summary>
		[Description("Betriebsvermögen")]
		Betriebsvermoegen = 1,
	}

	/// <summary>
	/// Versteuerungsart
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum Versteuerungsart
	{
		/// <summary>Undefiniert</summary>
		undefiniert = 0,
		/// <summary>Sollversteuerer</summary>
		[Description("Sollversteuerer")]
		Soll = 1,
		/// <summary>Istversteuerer</summary>
		[Description("Istversteuerer")]
		Ist = 2,
		/// <summary>Steuerbefreit</summary>
		[Description("Steuerbefreit")]
		frei = 3,
		/// <summary>Soll-/Istversteuerer</summary>
		[Description("Soll-/Istversteuerer")]
		SollIst = 4,
		KleinunternehmerIR = 5, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
		Datenerfassung = 6, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
		Soll_Buch = 7, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
		keine = 8, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
		Default = 9, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
		Vereinnahmungsseitig = 10, // guess: appended for 088 BuchungBilanzManager.BerechnungSkonto.cs
		Konsequent = 11, // guess: appended for 088 BuchungBilanzManager.ValidateProperties.cs
		EuEkSt = 13, // guess: appended for 066 OposAusgleichEditViewModel
		UvaEkSt = 14, // guess: appended for 066 OposAusgleichEditViewModel
		LeistungsaustauschUmsatzsteuersatz = 15, // guess: appended for 090 ErfassenKassenbuchForm (cash booking with tax key)
		MuE = 16, // guess: appended for 095 EditMandantControl (a year type that is not carried forward)
		MaximalKomplett = 17, // guess: appended for 095 EditMandantControl (listed last in the year grid)
	}

	/// <summary>
	/// The values are signed and are not declared in numeric order. Ascending numeric order is
	/// Niedrig (-1), Mittel (0), Hoch (1). Sorting or comparing by the underlying int therefore
	/// gives low-to-high priority, whatever order the members are listed in. Code that stores or
	/// casts the value must allow negatives, so an unsigned or zero-based index cannot hold
	/// Niedrig. Using the value directly as an array index fails for Niedrig.
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum VorgangPrioritaet
	{
		/// <summary>
		/// Mittel carries 0, so default(VorgangPrioritaet), a freshly created field and any value
		/// read back as 0 all mean medium priority. There is no separate "unset" state. Giving
		/// another member 0 would silently change the meaning of every uninitialised priority.
		/// </summary>
		Mittel = 0,
		/// <summary>
		/// Niedrig is -1 so that it sorts below the zero default without moving Mittel off 0. Any
		/// new level below it needs a value under -1, and any level above Hoch needs a value over
		/// 1, to keep comparisons in priority order.
		/// </summary>
		Niedrig = -1,
		/// <summary>
		/// Hoch is the highest value, so a descending sort by value puts it first.
		/// </summary>
		Hoch = 1
	}

	/// <summary>
	/// Art des Aufgabenstatus
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum VorgangAufgabeStatus
	{
		/// <summary>nicht begonnene Aufgabe</summary>
		[Description("nicht begonnen")]
		NichtBegonnen = 0,
		/// <summary>in Arbeit</summary>
		[Description("in Arbeit")]
		InArbeit = 1,
		/// <summary>Ja</summary>
		Ja = 2,
		/// <summary>Nein</summary>
		Nein = 3,
		/// <summary>strittig/Rückfrage</summary>
		[Description("Rückfrage")]
		Rueckfrage = 4,
		/// <summary>nicht relevant</summary>
		[Description("nicht relevant")]
		NichtRelevant = 5,
	}

	#region WorkKriAuftrag

	/// <summary>
	/// Auftragsart
	/// </summary>
	[Description("Auftragsart")]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum WaKriAuftragsart
	{
		/// <summary> unbekannte Auftragsart </summary>
		Unbekannt = 0,
		/// <summary> Abholauftrag </summary>
		Abholauftrag = 1,
		/// <summary> Allgemeiner Auftrag </summary>
		Auftrag = 2,
		/// <summary> Direktauftrag </summary>
		Direktauftrag = 3,
		/// <summary> Angebotsauftrag </summary>
		Angebotsauftrag = 4,
		/// <summary> Lieferscheinauftrag </summary>
		Lieferscheinauftrag = 5,
		/// <summary> Rechnungsauftrag </summary>
		Rechnungsauftrag = 6,
		/// <summary> Gutschriftauftrag </summary>
		Gutschriftauftrag = 7,
	}

	/// <summary>
	/// Kundenbewertung
	/// </summary>
	[Description("Kundenbewertung")]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum WaKriKundenBewertung
	{
		/// <summary> unbekannte Empfehlung </summary>
		Unbekannt = 0,
		/// <summary> sehr guter Kunde </summary>
		A = 1,
		/// <summary> mittlerer Kunde </summary>
		B = 2,
		/// <summary> schlechter Kunde </summary>
		C = 3,
		/// <summary> Nachlass-Kunde </summary>
		L = 4,
		/// <summary> Vorrauskasse-Kunde </summary>
		V = 5,
	}

	/// <summary>
	/// Empfehlung
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum WaKriEmpfehlung
	{
		/// <summary> unbekannte Empfehlung </summary>
		Unbekannt = 0,
		/// <summary> Empfehlung durch bestehenden Kunden </summary>
		Altkunde = 1,
		/// <summary> Mundwerbung </summary>
		Mundwerbung = 2,
		/// <summary> Empfehlung durch Vermittler </summary>
		Vermittler = 3,
		/// <summary> Branchenbuch </summary>
		Branchenbuch = 4,
		/// <summary> Fahrzeugwerbung </summary>
		Fahrzeugwerbung = 5,
		/// <summary> Google </summary>
		Google = 6,
		/// <summary> Internet </summary>
		Internet = 7,
		/// <summary> Kreisbote </summary>
		Kreisbote = 8,
		/// <summary> Hallo </summary>
		Hallo = 9,
	}

	/// <summary>
	/// Dokumentenart
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum WaKriAuftrDokArt
	{
		/// <summary> unbekannte Dokementart - noch nicht initialisiert </summary>
		Unbekannt = 0,
		/// <summary> Rechnung - Archivierung einer Rechnung </summary>
		Rechnung = 1,
		/// <summary> Lieferschein - Archivierung einer Rechnung </summary>
		Lieferschein = 2,
		/// <summary> Provision </summary>
		Provision = 3,
	}

	/// <summary>
	/// Art der Aktualisierung durch Updates
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum UpdateInfoProg
	{
		/// <summary>
		/// Apart from None, every member of this enum gets its value implicitly from its position.
		/// Laender is 1, Kirchensteuer 2, Banken 3, Finanzaemter 4, Gemeinden 5, Hebesaetze 6,
		/// AfaArten 7, Rechtsformen 8, KontenStSDavonPos 9, Fachbereiche 10, GliederungenAbschluss1
		/// 11, Reserved 12, Reserved1 13, BerichtAbschluss 14, and so on down to UStVAVerbuchung.
		/// Inserting, removing or reordering a member therefore renumbers every member after it,
		/// and any value already stored as an int would point at a different category. New members
		/// belong at the end only. This is why Reserved and Reserved1 stay in place: Obsolete with
		/// error set to true stops new code from using them, and Browsable(false) hides them in
		/// property grids. Both still hold their numbers. The enum is not marked Flags, so each
		/// value names exactly one category and is not meant to be combined. None at 0 is also what
		/// default(UpdateInfoProg) gives.
		/// </summary>
		None = 0,
		/// <summary> Neue Länder/Bundesländer </summary>
		[Description("Länder")]
		Laender,
		/// <summary>
		/// Kirchensteuer has no Description attribute, unlike most of its neighbours. Its value
		/// comes from its position, 2, and it moves if anything is inserted above it.
		/// </summary>
		Kirchensteuer,
		/// <summary>
		/// Banken also has no Description attribute. Its position gives it the value 3.
		/// </summary>
		Banken,
		/// <summary> Finanzämter wurden aktualisiert </summary>
		[Description("Finanzämter")]
		Finanzaemter,
		/// <summary>
		/// Gemeinden has no Description attribute. Its position gives it the value 5, after
		/// Finanzaemter at 4 and before Hebesaetze at 6.
		/// </summary>
		Gemeinden,
		/// <summary> Hebesaetze wurden aktualisiert </summary>
		[Description("Hebesätze")]
		Hebesaetze,
		/// <summary> bestehende Afa-Arten wurden ergänzt </summary>
		[Description("Afa-Arten")]
		AfaArten,
		/// <summary>
		/// Rechtsformen has no Description attribute. Its position gives it the value 8, which
		/// places it between AfaArten at 7 and KontenStSDavonPos at 9.
		/// </summary>
		Rechtsformen,
		/// <summary> bestehende Standardkonten wurden ergänzt </summary>
		[Description("Konten / Steuerschlüssel / Davon-Positionen")]
		KontenStSDavonPos,
		/// <summary> Fachbereiche </summary>
		Fachbereiche,
		/// <summary> Änderung an den vallalia.abschluss-Gliederungen </summary>
		[Description("Gliederungen vallalia.abschluss 1")]
		GliederungenAbschluss1,
		/// <summary> Reserviert </summary>
		[Obsolete("Nicht mehr verwenden.", true)]
		[Browsable(false)]
		Reserved,
		/// <summary> Reserviert </summary>
		[Obsolete("Nicht mehr verwenden.", true)]
		[Browsable(false)]
		Reserved1,
		/// <summary> Änderung am vallalia.abschluss-Bericht </summary>
		[Description("Bericht vallalia.abschluss")]
		BerichtAbschluss,
		/// <summary> Kopf- bzw. Fußzeilen </summary>
		[Description("Kopf-/Fußzeilen")]
		KopfFussZeilen,
		/// <summary> Auswertungen im Rechnungswesen </summary>
		Auswertungen,
		/// <summary> Aktualisierung für Gliederungen in der Finanzbuchhaltung </summary>
		[Description("Gliederungen vallalia.fibu")]
		GliederungenFibu,
		/// <summary> Aktualisierung für Gliederungen in des E-Bilanz </summary>
		[Description("Gliederungen E-Bilanz")]
		GliederungenEBilanz,
		/// <summary> Aktualisierung für Gliederungen im Jahresabschluss </summary>
		[Description("Gliederungen vallalia.abschluss 2")]
		GliederungenAbschluss2,
		/// <summary> Aktualisierung für Infobriefe im Jahresabschluss </summary>
		[Description("Info-Brief Vorlagen")]
		InfoBriefVorlagen,
		/// <summary> Übernahme alter SB-Stammdaten (pro Firma) </summary>
		[Description("Übernahme alter SB-Stammdaten (pro Firma)")]
		OldSBSync,
		/// <summary> Aktualisierung für Gliederungen im Jahresabschluss </summary>
		[Description("Gliederungen vallalia.abschluss 3")]
		GliederungenAbschluss3,
		/// <summary> Aktualisierung für Gliederungen im DiFin </summary>
		[Description("Gliederungen Digitaler Finanzbericht")]
		GliederungenDiFin,
		/// <summary> Aktualisierung für die vallalia.steuern Textanlagen </summary>
		[Description("vallalia.steuern Textanlagen")]
		Textanlagen,
		/// <summary> Aktualisierung für die vallalia.steuern Kontenzuordnung </summary>
		[Description("vallalia.steuern Kontenzuordnung")]
		Kontenzuordnung,
		/// <summary> Aktualisierung für den Mahnbrief in Report Manager </summary>
		[Description("Mahnbrief Vorlagen")]
		MahnbriefVorlagen,
		/// <summary>Aktualisierung für die UStVA Kontenzuordnung</summary>
		[Description("UStVA-Kontenzuordnung")]
		UStVAKontenzuordnung,
		/// <summary>Aktualisierung des UStVA Verbuchungsmechanismus</summary>
		[Description("UStVA-Verbuchung")]
		UStVAVerbuchung,
	}

	#endregion
}
