using System;
using System.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// IAB
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    enum AfaNetIabGesWerte
    {
        /// <summary>
        /// keine Auswahl
        /// </summary>
        [Description("keine Auswahl")]
        None,

        /// <summary>
        /// Aktuell: nicht hinzugerechneter oder rückgängig gemachter IAB
        /// </summary>
        [Description("Aktuell: nicht hinzugerechneter oder rückgängig gemachter IAB")]
        Aktuell,

        /// <summary>
        /// Vorjahr 1: nicht hinzugerechneter oder rückgängig gemachter IAB
        /// </summary>
        [Description("Vorjahr 1: nicht hinzugerechneter oder rückgängig gemachter IAB")]
        Minus1,

        /// <summary>
        /// Vorjahr 2: nicht hinzugerechneter oder rückgängig gemachter IAB
        /// </summary>
        [Description("Vorjahr 2: nicht hinzugerechneter oder rückgängig gemachter IAB")]
        Minus2,

        /// <summary>
        /// Vorjahr 3: nicht hinzugerechneter oder rückgängig gemachter IAB
        /// </summary>
        [Description("Vorjahr 3: nicht hinzugerechneter oder rückgängig gemachter IAB")]
        Minus3,

        /// <summary>
        /// Abgelaufene Zeiträume: nicht hinzugerechneter oder rückgängig gemachter IAB
        /// </summary>
        [Description("Abgelaufene Zeiträume: nicht hinzugerechneter oder rückgängig gemachter IAB")]
        MinusX,

        /// <summary>
        /// Aktuell: Jahr des Zeitraumes
        /// </summary>
        [Description("Aktuell: Jahr des Zeitraumes")]
        ZeitraumAktuellJahr,

        /// <summary>
        /// Vorjahr 1: Jahr des Zeitraumes
        /// </summary>
        [Description("Vorjahr 1: Jahr des Zeitraumes")]
        ZeitraumMinus1Jahr,

        /// <summary>
        /// Vorjahr 2: Jahr des Zeitraumes
        /// </summary>
        [Description("Vorjahr 2: Jahr des Zeitraumes")]
        ZeitraumMinus2Jahr,

        /// <summary>
        /// Vorjahr 3: Jahr des Zeitraumes
        /// </summary>
        [Description("Vorjahr 3: Jahr des Zeitraumes")]
        ZeitraumMinus3Jahr,

        /// <summary>
        /// Bestehende Ansparabschreibung
        /// </summary>
        [Description("Bestehende Ansparabschreibung")]
        Ansparabschreibung,

        /// <summary>
        /// Gesetzliche max. Abzugsbetrag
        /// </summary>
        [Description("Gesetzliche max. Abzugsbetrag")]
        MaxAbzugsbetrag,

        /// <summary>
        /// Verfügbarer Abzugsbetrag
        /// </summary>
        [Description("Verfügbarer Abzugsbetrag")]
        MaxAbzugsbetragWj,

        /// <summary>
        /// Bildung für
        /// </summary>
        [Description("Bildung für")]
        BildungIabFuer
    }

    /// <summary>
    /// Konten
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    enum AfaNetKtoHerkunft
    {
        /// <summary>
        /// Alle WG-Konten
        /// </summary>
        [Description("Alle WG Konten")]
        Alle,

        /// <summary>
        /// Konten laut Auswahl
        /// </summary>
        [Description("Konten laut Auswahl")]
        Selection
    }

    /// <summary>
    /// AfaNet Werte für die Berichtsbausteine
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    enum AfaNetWerte
    {
        /// <summary>
        /// None has no Description, unlike the first member of the other enums in this file. Its
        /// underlying value is 0 because all members here are numbered implicitly.
        /// </summary>
        None,

        /// <summary>
        /// Afa Lfd.
        /// </summary>
        [Description("Afa Lfd.")]
        AfaLfd,

        /// <summary>
        /// Buchwert zu Beginn des Wirtschaftsjahres
        /// </summary>
        [Description("Buchwert zu Beginn des Wirtschaftsjahres")]
        BuchwertBeginnWj,

        /// <summary>
        /// Buchwert zum Ende des Wirtschaftsjahres
        /// </summary>
        [Description("Buchwert zum Ende des Wirtschaftsjahres")]
        BuchwertEndeWj,

        /// <summary>
        /// Anschaffungsdatum des Wirtschaftsgutes
        /// </summary>
        [Description("Anschaffungsdatum des Wirtschaftsgutes")]
        WgAnschaffungsdatum,

        /// <summary>
        /// Wirtschaftsgutbezeichnung
        /// </summary>
        [Description("Wirtschaftsgutbezeichnung")]
        WgBezeichnung,

        /// <summary>
        /// Anschaffungs-/Hertstellungskosten
        /// </summary>
        [Description("Anschaffungs-/Herstellungskosten")]
        AHK,
    }

    /// <summary>
    /// Wirtschaftsgut
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    enum AfaNetWgHerkunft
    {
        /// <summary>
        /// Alle WG
        /// </summary>
        [Description("Alle WG")]
        Alle,
        /// <summary>
        /// WG ohne IAB
        /// </summary>
        [Description("WG ohne IAB")]
        WgOhneIAB,
        /// <summary>
        /// WG mit IAB
        /// </summary>
        [Description("WG mit IAB")]
        WgMitIAB,
        /// <summary>
        /// WG HR = SR
        /// </summary>
        [Description("WG HR = SR")]
        SbGleichHb,

        /// <summary>
        /// WG HR <> SR
        /// </summary>
        [Description("WG HR <> SR")]
        SbUngleichHb,

        /// <summary>
        /// Alle WG innerhalb des Zeitraumes
        /// </summary>
        [Description("Alle WG innerhalb Zeitraumes")]
        ZeitraumAlle,

        /// <summary>
        /// WG mit IAB innerhalb des Zeitraumes
        /// </summary>
        [Description("WG mit IAB innerhalb des Zeitraumes")]
        ZeitraumMitIAB,

        /// <summary>
        /// WG ohne IAB innerhalb des Zeitraumes
        /// </summary>
        [Description("WG ohne IAB innerhalb des Zeitraumes")]
        ZeitraumOhneIAB,

        /// <summary>
        /// Laut Konten Auswahl
        /// </summary>
        [Description("Laut Konten Auswahl")]
        Selection,

        /// <summary>
        /// WG mit S-AfA erlaubt, nur die WG die mit 19% oder 20 % berechnet werden
        /// </summary>
        [Description("WG mit S-AfA erlaubt")]
        WgSAfaErlaubt,

        /// <summary>
        /// S-AfA erlaubt nur die WG die mit 19% oder 20% berechnen werden innerhalb des Zeitraumes
        /// </summary>
        [Description("S-AfA erlaubt innerhalb des Zeitraumes")]
        ZeitraumSAfaErlaubt,

        /// <summary>
        /// Alle WG's ohne gebildete IAB's
        /// </summary>
        [Description("Alle WG's ohne gebildete IAB's")]
        AlleOhneGebildeteIAB,

        /// <summary>
        /// Alle WG's ohne gebildete IAB's innerhalb des Zeitraumes
        /// </summary>
        [Description("Alle WG's ohne gebildete IAB's innerhalb des Zeitraumes")]
        ZeitraumAlleOhneGebildeteIAB,

        /// <summary>
        /// Alle gebildeten IAB's ohne WJ Hinzurechnung
        /// </summary>
        [Description("Alle gebildeten IAB's ohne WJ hinzurechnung")]
        AlleIabOhneWjHinzurechnung,

        /// <summary>
        /// Alle gebildeten IAB's ohne WJ Hinzurechnung innerhalb des Zeitraumes
        /// </summary>
        [Description("Alle gebildeten IAB's ohne WJ hinzurechnung innerhalb des Zeitraumes")]
        ZeitraumAlleIabOhneWjHinzurechnung,

        /// <summary>
        /// Alle neuen Wirtschaftsgüter innerhalb des Zeitraumes
        /// </summary>
        [Description("Alle neuen Wirtschaftsgüter innerhalb des Zeitraumes")]
        ZeitraumNeu,

        /// <summary>
        /// Alle Wirtschaftsgüter mit Vollabgang innerhalb des Zeitraumes
        /// </summary>
        [Description("Alle Wirtschaftsgüter mit Vollabgang innerhalb des Zeitraumes")]
        ZeitraumVollabgang,

        /// <summary>
        /// Alle Wirtschaftsgüter ohne den temporären WG
        /// </summary>
        [Description("Alle Wirtschaftsgüter ohne den temporären")]
        AlleOhneTemporaere,

        /// <summary>
        /// IAB im aktuellen Zeitraum einem Wirschaftsgut zugewiesen
        /// </summary>
        [Description("IAB im aktuellen Zeitraum einem Wirschaftsgut zugewiesen")]
        ZugewiesenAktuellesWJ,

        /// <summary>
        /// IAB's die Hinzugerechnet oder rückgängig gemacht wurden
        /// </summary>
        [Description("IAB's die Hinzugerechnet oder rückgängig gemacht wurden")]
        IabHinzuRueck,

        /// <summary>
        /// Wirtschaftsgüter mit Förderung
        /// </summary>
        [Description("Wirtschaftsgüter mit Förderung")]
        AlleMitFoerderung,

        // guess: other-version IAB sources of the account tables that BausteinKuerzelAfaNet.IsIabHerkunft names (values appended)
        AkzugAbgangKonto_MitFiljahrIabImUnterjahr,
        ZuschreibungKonto_MitFiljahrIabImUnterjahr,
        AkzugAbgangKonto_OhneFiljahrIabImUnterjahr,
        ZuschreibungKonto_OhneFiljahrIabImUnterjahr,
    }

    /// <summary>
    /// AfaNet Enum für Wirtschaftsgut vom Baustein
    /// </summary>
    [TypeConverter(typeof(SortedAfaDescriptiveEnumConverter))]
    enum AfaNetWgWerte
    {
        /// <summary>
        /// This enum uses SortedAfaDescriptiveEnumConverter rather than DescriptiveEnumConverter.
        /// No member has an explicit value, so adding or moving a member shifts the value of every
        /// member after it, along with any stored numbers that refer to them.
        /// </summary>
        [Description("Keine Auswahl")]
        None,

        /// <summary>
        /// The IAB members stand in two blocks: these four and, after the LB block, the two
        /// Rückgängigmachung members. Keeping the prefix in the Description keeps them recognisable
        /// in the list.
        /// </summary>
        [Description("IAB: Voraussichtliche AHK")]
        IABVoraussichtlicheAHK,

        [Description("IAB: Abzugsbetrag")]
        IABAbzugsbetrag,

        [Description("IAB: Hinzurechnungsbetrag")]
        IABHinzurechnungsbetrag,

        [Description("IAB: geminderte AHK")]
        IABGeminderteAHK,

        /// <summary>
        /// Every LB member's Description starts with "LB:", which groups them by text even though
        /// their values only run in declaration order.
        /// </summary>
        [Description("LB: AHK Hist.")]
        LBAHKHist,

        [Description("LB: AHK")]
        LBAHK,

        [Description("LB: AHK Abzugsbetrag")]
        LBAHKAbzugsbetrag,

        [Description("LB: BW Beginn WJ")]
        LBBWBeginnWJ,

        [Description("LB: Zugang")]
        LBZugang,

        [Description("LB: Abgang")]
        LBAbgang,

        [Description("LB: Abgang RBW")]
        LBAbgangRBW,

        [Description("LB: AfA Lfd.")]
        LBAfALfd,

        [Description("LB: AfA Kum.")]
        LBAfAKum,

        [Description("LB: Zuschr. WJ")]
        LBZuschrWJ,

        [Description("LB: RBW")]
        LBRBW,

        [Description("LB: S-AfA Vol.")]
        LBSAfAVol,

        [Description("LB: S-AfA geb.")]
        LBSAfAGeb,

        [Description("LB: S-AfA Lfd.")]
        LBSAfALfd,

        [Description("LB: S-AfA Kum.")]
        LBSAfAKum,

        [Description("LB: S-AfA Rest")]
        LBSAfARest,

        [Description("LB: Umbuchungen")]
        LBUmbuchungen,

        /// <summary>
        /// This and the next two members are combined values, as their Descriptions show: Lfd. AfA
        /// + S-AfA, Kum. AfA + S-AfA, and Zugänge + Zuschreibung. Each is a member of its own, not
        /// a flag combination of other members.
        /// </summary>
        [Description("LB: Lfd. AfA + S-AfA")]
        LBLfdAfAPlusSAfA,

        [Description("LB: Kum. AfA + S-AfA")]
        LBKumAfAPlusSAfA,

        [Description("LB: Zugänge + Zuschreibung")]
        LBZugaengePlusZuschreibung,

        /// <summary>
        /// These two IAB members come after the LB block, so they get the values that follow
        /// LBZugaengePlusZuschreibung, not the ones after IABGeminderteAHK.
        /// </summary>
        [Description("IAB: Betrag der Rückgängigmachung")]
        IABBetragRueckgaengigmachung,

        [Description("IAB: Jahr der Rückgängigmachung")]
        IABJahrRueckgaengigmachung,

        /// <summary>
        /// Kontensaldo is the last member and the only one besides none elsewhere without a
        /// Description.
        /// </summary>
        Kontensaldo
    }
}
