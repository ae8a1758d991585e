using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Every member after Undefiniert takes its number from its position, so the order here fixes
    /// the stored values; new functions belong only at the end.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Kontenfunktionen
    {
        [Description("-")]
        Undefiniert = 0,

        [Description("Anlagevermögen")]
        Anlagevermoegen,

        Bank,

        Bestandskonto,

        /// <summary>
        /// Sammelkonto and EB-Vortrag are separate functions for debtors and creditors, and one
        /// account would carry only one of them.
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

        [Description("KöSt-Forderung")]
        SolmeRex_Forderung,

        [Description("KöSt-Rückstellung")]
        SolmeRex_Rueckstellung,

        [Description("KöSt-Vorauszahlung")]
        SolmeRex_Vorauszahlung,

        [Description("KöSt-Vorjahr")]
        SolmeRex_Vorjahr,

        [Description("Solidaritätszuschlag der KöSt")]
        SolmeRex_Solidaritaetszuschlag,

        [Description("Forderung Soli der KöSt")]
        SolmeRex_SolZ_Forderung,

        [Description("Rückstellung Soli der KöSt")]
        SolmeRex_SolZ_Rueckstellung,

        [Description("Vorauszahlung Soli der KöSt")]
        SolmeRex_SolZ_Vorauszahlungen,

        [Description("Soli der KöSt Vorjahr")]
        SolmeRex_SolZ_Vorjahr,

        [Description("Sachkonten EB-Vortrag")]
        Sachkonten_EBWert,

        Statistikkonto,

        Steuerverrechnungskonto,

        Umsatzsteuerkonto,
        [Description("USt-Vorauszahlung")]
        USt_Vorauszahlung,

        Vorsteuerkonto,

        /// <summary>
        /// The member name is spelled Aktive_Rechnugnsabgrenzung while the label is correct;
        /// renaming the member would change any text form that persists or parses the name.
        /// </summary>
        [Description("Aktive Rechnungsabgrenzung")]
        Aktive_Rechnugnsabgrenzung,

        [Description("Passive Rechnungsabgrenzung")]
        Passive_Rechnungsabgrenzung,

        [Description("Pool-GWG")]
        PoolGWG,

        [Description("GewSt neue Fassung")]
        GSt_neue_Fassung,

        /// <summary>
        /// The IAB functions split into Soll and Haben sides and into Konto and G-Konto pairs, so a
        /// posting needs the matching partner of each pair.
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

        [Description("Aktive latente Steuer")]
        AktiveLatenteSteuer,

        [Description("Passive latente Steuer")]
        PassiveLatenteSteuer,

        [Description("Ertrag latente Steuer")]
        ErtragLatenteSteuer,

        [Description("Aufwand latente Steuer")]
        AufwandLatenteSteuer,
        [Description("Passive latente Steuer (RST)")]
        PassiveLatenteSteuerRST,

        [Description("Aufwand latente Steuer (RST)")]
        AufwandLatenteSteuerRST,

        [Description("AHK-Minderung mit Kfz")]
        AHKMinderungMitKfz,

        [Description("AHK-Minderung ohne Kfz")]
        AHKMinderungOhneKfz,

        [Description("Leistungs-AfA Gegenkonto")]
        LeistungsAfaGKonto,

        [Description("Leistungs-AfA Konto")]
        LeistungsAfaKonto,

        /// <summary>
        /// BG and BV pairs separate the book-gain case from the book-loss case for the same
        /// disposal, and each sale has both an Erlöse and an Abgang member.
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

        [Description("Betriebsprüfer-Anpassung")]
        BpAnpassung,

        /// <summary>
        /// The label reads Abschreibung while the member is ManuelleAbschreibung, so searches by
        /// label and by name give different text.
        /// </summary>
        [Description("Abschreibung")]
        ManuelleAbschreibung,
        /// <summary>
        /// Privatkonto and Kapitalkonto have no Description and show their member names.
        /// </summary>
        Privatkonto,
        Kapitalkonto,

        [Description("Abgang IVG (BV)")]
        AbgangIvgBv,

        [Description("Abgang IVG (BG)")]
        AbgangIvgBg,

        [Description("Abgang FA (BV)")]
        AbgangFaBv,

        [Description("Abgang FA (BG)")]
        AbgangFaBg,

        [Description("Erlöse IVG-Verkäufe (BV)")]
        ErloeseIvgVerkaufBv,

        [Description("Erlöse IVG-Verkäufe (BG)")]
        ErloeseIvgVerkaufBg,

        [Description("Erlöse FA-Verkäufe (BV)")]
        ErloeseFaVerkaufBv,

        [Description("Erlöse FA-Verkäufe (BG)")]
        ErloeseFaVerkaufBg,

        [Description("EG-Erlös steuerfrei/SA-Verkäufe (BG)")]
        EgErloesStFreiSaVerkaufBg,

        [Description("EG-Erlös steuerfrei/SA-Verkäufe (BV)")]
        EgErloesStFreiSaVerkaufBv,

        /// <summary>
        /// The VH block and the TH block below mirror each other, but not exactly: TH has
        /// Kommanditkapital, Hafteinlage and Verlustausgleichskonto, and VH has no counterpart for
        /// them.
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

        /// <summary>
        /// This label holds two spaces before the parenthesis, so exact string comparison on the
        /// text fails against a single-spaced version.
        /// </summary>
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

        /// <summary>
        /// The label starts with ver. rather than verr. as in the VH counterpart, and the member
        /// name follows it with VerND.
        /// </summary>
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

        [Description("Ergebnisanteil (TH)")]
        THErgebnisanteil,

        [Description("Umbuchungen auf andere Kapitalkonten (TH)")]
        THUmbuchungenAufAndereKapitalkonten,

        [Description("andere Kapitalkontenanpassungen (TH)")]
        THAndereKapitalkontenanpassungen,

        /// <summary>
        /// Sondermeldung is labelled electronic and sits apart from SondermeldungDienstleistungen
        /// further down; both exist as separate values.
        /// </summary>
        [Description("Sondermeldung Dienstleistungen (elektronisch)")]
        Sondermeldung,

        /// <summary>
        /// The IAB follow-year members for years 2 and 3 are appended here, years 4 and 5 later, so
        /// the yearly members are not contiguous in number.
        /// </summary>
        [Description("Hinzurechnung IAB Folgejahr 2 der Bildung (Haben)")]
        HinzurechnungIABHabenJFj2,

        [Description("Hinzurechnung IAB Folgejahr 3 der Bildung (Haben)")]
        HinzurechnungIABHabenJFj3,

        /// <summary>
        /// This label holds two spaces before the parenthesis.
        /// </summary>
        [Description("Rückgängigmachung IAB Folgejahr 2 der Bildung  (Konto)")]
        RueckgaengigmachungIABKontoFj2,

        [Description("Rückgängigmachung IAB Folgejahr 3 der Bildung (Konto)")]
        RueckgaengigmachungIABKontoFj3,

        [Description("VSt-Abgrenzung")]
        VStAbgrenzung,

        [Description("USt-Abgrenzung")]
        UStAbgrenzung,

        [Description("Hinzurechnung IAB Folgejahr 4 der Bildung (Haben)")]
        HinzurechnungIABHabenJFj4,

        [Description("Rückgängigmachung IAB Folgejahr 4 der Bildung (Konto)")]
        RueckgaengigmachungIABKontoFj4,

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

        [Description("Rückgängigmachung IAB Folgejahr 5 der Bildung (Konto)")]
        RueckgaengigmachungIABKontoFj5,
        // EU revenues of the recapitulative statement (KontenfunktionenExtensions.IsZMKonto).
        EG_Erloese_EU9,
        EG_Erloese_EU10,

        // Accounts of revenues from third countries, kept apart in the UStVA account assignment.
        Drittland,

        // Accounts whose open items allow a cash discount (065's OposFibuService, beside Anlagevermoegen).
        Skontoberechtigung,
        // guess: appended for AfaBuchungBilanz.IsAnlagenAbgang
        Abbau_Anlagevermoegen,
        // guess: appended for AfaBuchungBilanz.IsAnlagenAbgang
        Abbau_GWG_Pool,
        // guess: appended for AfaBuchungBilanz.IsAnlagenAbgang
        Zusammenfassung_ausserh_Mindestwerte_endete,
        // guess: appended for AfaBuchungBilanz.IsAnlagenAbgang
        Zusammenfassung_ausserh_Mindestwerte_laeuft,
        // guess: appended for AfaBuchungBilanz.IsAnlagenAbgang
        Zusammenfassung_ausserh_Mindestwerte_begann,
        // guess: appended for AfaBuchungBilanz.IsAnlagenAbgang
        Abgang_Sammelposten_MP,
        // guess: appended for AfaBuchungBilanz
        Investitionsabzugsbetrag,
        // guess: appended for AfaBuchungBilanz
        Aufloesung_Investitionsabzugsbetrag,
        // guess: appended for AfaBuchungBilanz
        BilanzAfa,
        // guess: appended for AfaBuchungBilanz
        Planmaessige_AfA,
        // guess: appended for AfaBuchungBilanz
        Erloese_Buchgewinn_Abgang_AV_EStG_34,
        // guess: appended for AfaBuchungBilanz
        Erloese_Buchgewinn_Abgang_AV_EStG_35,
        // guess: appended for AfaBuchungBilanz
        Erloese_Buchgewinn_Abgang_AV_SolmeRex_34,
        // guess: appended for AfaBuchungBilanz
        Erloese_Buchgewinn_Abgang_AV_SolmeRex_35,
        // guess: appended for AfaBuchungBilanz
        Erloese_Buchgewinn_Abgang_SoPo_MP,
        // guess: appended for AfaBuchungBilanz
        Erloese_Buchgewinn_Abgang_SoPo_WA,
        // guess: appended for AfaBuchungBilanz
        Erloese_Buchgewinn_Zuschreibung,
        // guess: appended for AfaBuchungBilanz
        Erloese_Buchgewinn_Zuschreibung_Bewertungsabschlaege,
        // guess: appended for AfaBuchungBilanz
        Anlagen_im_Bau,
        // guess: appended for AfaBuchungBilanz
        Buchung_mit_AfA_Besonderheit,
        // guess: appended for AfaBuchungBilanz
        Eigenkapital,

        Abgangskonto = 182, // guess: appended for 015 AfaBuchungsChecker.cs
        AbgrenzungLiquiditaetVor = 183, // guess: appended for 015 AfaMandantManager.cs
        Afa = 184, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        AfaIabKontoHaben = 185, // guess: appended for 015 AfaBuchungBilanzManager.Iab.cs
        AfaIabKontoSoll = 186, // guess: appended for 015 AfaBuchungBilanzManager.Iab.cs
        AfaSalden = 187, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        Anlage_Koerperschaft = 188, // guess: appended for 015 AfABuchungenConverter.cs
        AnlagenabgangssachkontoIVMetallbau = 189, // guess: appended for 015 AfaOnlineManager.cs
        AnlagenabgangssachkontoIVSWieL = 190, // guess: appended for 015 AfaOnlineManager.cs
        AnlagenabgangssachkontoIVStandard = 191, // guess: appended for 015 AfaOnlineManager.cs
        AnlagenabgangssachkontoL = 192, // guess: appended for 015 AfaOnlineManager.cs
        AnlagenabgangssachkontoMetallbau = 193, // guess: appended for 015 AfaOnlineManager.cs
        AnlagenabgangssachkontoS = 194, // guess: appended for 015 AfaOnlineManager.cs
        Anlagenkonto_Ohne_USt = 195, // guess: appended for 015 AfaBuchungBilanzManager.MoveHandelsrecht.cs
        AoKosten = 196, // guess: appended for 015 AfaVollstaendigkeitsChecker.cs
        FertigeErzeugnisse = 197, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        Fremdwaehrungssachkonto = 198, // guess: appended for 015 AfaOnlineManager.cs
        FunktionserweiterungssachkontoIVMetallbau = 199, // guess: appended for 015 AfaOnlineManager.cs
        FunktionserweiterungssachkontoIVSWieL = 200, // guess: appended for 015 AfaOnlineManager.cs
        FunktionserweiterungssachkontoIVStandard = 201, // guess: appended for 015 AfaOnlineManager.cs
        FunktionserweiterungssachkontoL = 202, // guess: appended for 015 AfaOnlineManager.cs
        FunktionserweiterungssachkontoMetallbau = 203, // guess: appended for 015 AfaOnlineManager.cs
        FunktionserweiterungssachkontoS = 204, // guess: appended for 015 AfaOnlineManager.cs
        GewinnDurchGeschaeftswertAbgang = 205, // guess: appended for 015 AbschreibungsListenManager.cs
        GewinnDurchZeitlichBefristetRechtAbgang = 206, // guess: appended for 015 AbschreibungsListenManager.cs
        GwgSofortAfa = 207, // guess: appended for 015 AfaOnlineManager.cs
        InvestitionsZulaGewinnErsFolgeRueckg = 208, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        InvestitionsZulaGewinnErsFolgeRueckg2WJ = 209, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        InvestitionsZulaGewinnErsFolgeRueckg3WJ = 210, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        InvestitionsZulaGewinnErsFolgeRueckg4WJ = 211, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        InvestitionsZulaGewinnErsFolgeRueckg5WJ = 212, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        InvestitionsZulaGewinnErsFolgeRueckgGKonto = 213, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        OrdKosten = 214, // guess: appended for 015 AfaVollstaendigkeitsChecker.cs
        Sachkonto = 215, // guess: appended for 015 AfaOnlineManager.cs
        StaendigeGewinnRueckl = 216, // guess: appended for 015 AfaOnlineManager.cs
        VerlustDurchGeschaeftswertAbgang = 217, // guess: appended for 015 AbschreibungsListenManager.cs
        VerlustDurchZeitlichBefristetRechtAbgang = 218, // guess: appended for 015 AbschreibungsListenManager.cs
        Verweiskonto = 219, // guess: appended for 015 AfaVollstaendigkeitsChecker.cs
        Vorraete = 220, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        ET = 221, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        ST = 222, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        GWRST = 223, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        GWERST = 224, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        SolidaritaetsRueckstellung = 225, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        SolidaritaetszuschlagAufwand = 226, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        KoerperschaftSteuern = 227, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        SolidaritaetszuschlagDrittAufwand = 228, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        DrittAufwand = 229, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        KoerperschaftSteuernforderung = 230, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        SolidaritaetszuschlagForderung = 231, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        KörperschaftRückstellung = 232, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        Summenkonto = 233, // guess: appended for 088 BuchungBilanzManager.ValidateKonten.cs
        Sammelkonto = 234, // guess: appended for 088 BuchungBilanzManager.ValidateKonten.cs
        JahresergebnisVortragsKonto = 235, // guess: appended for 088 BuchungBilanzManager.ValidateKonten.cs
        Geldkonto = 236, // guess: appended for 088 BuchungBilanzManager.ValidateKonten.cs
        Kassenkonto = 237, // guess: appended for 088 BuchungBilanzManager.ValidateKonten.cs
        MwStEuUStKenn = 238, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        AReWZwKto = 239, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        EbKto = 240, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        UnterkapitalkontenMitunternehmerischeBeteiligungGewerbesteuer = 241, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        UnterkapitalkontenMitunternehmerischeBeteiligungKoerperschaftsteuer = 242, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        Ergaenzungsbilanz7bKorrekturKapitalkontoA = 243, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        Ergaenzungsbilanz7bKorrekturKapitalkontoB = 244, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        GewSonderpostenAuflösung7f = 245, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        KapitalkontenPersenGeA_GeVermögensumschichtung = 246, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        AfABetragEbilanzHandelstaxonomie = 247, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        Sachanlagenabschreibung = 248, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        AutomatischeIntangibleAbschreibungSonstige = 249, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        AutomatischeIntangibleAbschreibungLFGUWERTE = 250, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        AutomatischeIntangibleAbschreibungLFGUWERTANW = 251, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        AutomatischeIntangibleAbschreibungMDH = 252, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        Bestandsminderung = 253, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        BestandsminderungUnterjahr = 254, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        Bestandsmehrung = 255, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        BestandsmehrungUnterjahr = 256, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        VorlaeufigesEBKonto = 258, // guess: appended for 088 BuchungBilanzManager.UStVASecond.cs
        EBKonto = 259, // guess: appended for 088 BuchungBilanzManager.UStVASecond.cs
        Wechselkonto = 260, // guess: appended for 088 BuchungBilanzManager.UStVASecond.cs
        BestandskontoOhneUVA = 261, // guess: appended for 088 BuchungBilanzManager.UStVASecond.cs
        EB_VortragWiederAufloesungEigenkapitalverrechnung = 262, // guess: appended for 088 BuchungBilanzManager.cs
        AutomatischeVerrechnung_Dauerzahlerprozess_DRV_BVV = 263, // guess: appended for 088 BuchungBilanzManager.cs
        AutomatischeVerrechnung_Dauerzahlerprozess_SV = 264, // guess: appended for 088 BuchungBilanzManager.cs
        AutomatischeVerrechnung_Fusion = 265, // guess: appended for 088 BuchungBilanzManager.cs
        EinnahmeAusAnlagenabgang = 266, // guess: appended for 090 BuchungUtils
        ProduktErloese = 267, // guess: appended for 090 BuchungUtils
        EUSteuerpflichtInnergem = 268, // guess: appended for 090 BuchungUtils
        EUSteuererwerbeinner = 269, // guess: appended for 088 ExternBuchungManager (tax account of an intra-community acquisition, beside Umsatzsteuer-/Vorsteuerkonto)
        Ertrag = 270, // guess: appended for 095 GesellschafterKontenNewForm (picker filter of a partner's profit and loss accounts)
        Auflösung_eines_sonst_empf_Leistungszuschusses = 271, // guess: appended for 032 Auswertung2.BilanzAuswertungManager (balance functions kept in a condensed report)
        Auflösung_eines_v_Unternehmen_empf_Leistungszuschusses = 272, // guess: appended for 032 Auswertung2.BilanzAuswertungManager
        UEBERTRAG_AUF_NEUE_RECHNUNG = 273, // guess: appended for 032 Auswertung2.BilanzAuswertungManager
        UEBERTRAG_AUS_ALTER_RECHNUNG = 274, // guess: appended for 032 Auswertung2.BilanzAuswertungManager
        WIRTSCHAFTSJAHRALTK = 275, // guess: appended for 032 Auswertung2.BilanzAuswertungManager
        LiquideMittel = 276, // guess: appended for 095 EditKontenindexControl (function that shows the asset-account panel)
        InventarAgrDegr = 277, // guess: appended for 095 EditKontenindexControl (function that shows the asset-account panel)
        Aktiv = 278, // guess: appended for 090 BuchungMaskeKontenwerteControl (asset account: a negative balance is shown red)
        Ergebnis = 279, // guess: appended for 090 BuchungMaskeControl (result account: tax-free field order)
        DebitoreinzelStandard = 280, // guess: appended for 113 PersonenkontenSync (default single-debtor ledger account; its id is read and not used)
        Jahresueberschuss = 281, // guess: appended for 113 PersonenkontenSync (annual surplus account; its id is read and not used)
    }
}
