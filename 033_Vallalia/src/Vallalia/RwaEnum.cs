namespace Vallalia
{
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;

  using Vallalia.ComponentModel;
  
  #region RW

  /// <summary>
  /// Outline kinds; BWA shows under its own display text.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum Gliederungstyp
  {
    Gliederung = 0,
    Bericht = 1,
    Auswertung = 2,
    [Description("BWA-Gliederung")]
    BWA = 3,
    // Callers name the balance-sheet outline (the plain Gliederung) Bilanz.
    [Browsable(false)]
    Bilanz = Gliederung,
    KostenUndLeistungsrechnung = 4, // guess: appended for 087 GliederungCalculator
    Kostenstellen = 5, // guess: appended for 087 GliederungCalculator
    Kostenträger = 6, // guess: appended for 087 GliederungCalculator
    FibuLinkGuV = 7, // guess: appended for 087 GliederungCalculator
    BilanzstrukturGuV = 8, // guess: appended for 078 ObjectManager
    AuswertungGeldflussrechnung = 9, // guess: appended for 078 ObjectManager
  }

  /// <summary>
  /// Account check rule for an outline; zero demands that every account be assigned.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GliederungKontenPruefung
  {
    [Description("Alle Konten müssen zugeordnet sein")]
    Alle = 0,
    [Description("Alle GuV-Konten müssen zugeordnet sein")]
    GuV = 1,
    [Description("Alle Bilanz-Konten müssen zugeordnet sein")]
    Bilanz = 2,
    [Description("Keine Prüfung")]
    Keine = 3,
    Offen = 4, // guess: appended for 087 GliederungCalculator
  }

  /// <summary>
  /// Position roles within an outline. The values are spaced without gaps from 0 to 27, so new
  /// roles belong at the end to keep stored numbers.
  /// </summary>
  [Description("Positionstyp")]
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GliederungPositionstyp
  {
    [Description("Keine Belegung")]
    None = 0,
    /// <summary>
    /// Members without a Description are displayed under their identifier.
    /// </summary>
    Gruppensumme = 1,
    Zwischensumme = 2,
    [Description("Beginn Aktiva")]
    BeginnAktiva = 3,
    [Description("Beginn Passiva")]
    BeginnPassiva = 4,
    [Description("Beginn Ertrag")]
    BeginnErtrag = 5,
    [Description("Beginn Aufwand")]
    BeginnAufwand = 6,
    [Description("Beginn GuV")]
    BeginnGuV = 7,
    [Description("Summe Aktiva")]
    SummeAktiva = 8,
    [Description("Summe Passiva")]
    SummePassiva = 9,
    [Description("Summe GuV")]
    SummeGuV = 10,
    [Description("Jahresüberschuss GuV")]
    JahresueberschussGuV = 11,
    [Description("Zeile Gewinn")]
    ZeileGewinn = 12,
    [Description("Zeile Verlust")]
    ZeileVerlust = 13,
    Textzeile = 14,
    [Description("Summe Ertrag")]
    SummeErtrag = 15,
    [Description("Summe Aufwand")]
    SummeAufwand = 16,
    /// <summary>
    /// The deficit and surplus variants sit apart from SummeGuV and were added later in the
    /// numbering.
    /// </summary>
    [Description("Summe GuV (Fehlbetrag)")]
    SummeGuVFehlbetrag = 17,
    [Description("Summe GuV (Überschuss)")]
    SummeGuVUeberschuss = 18,
    /// <summary>
    /// Value 19 marks an account position that belongs to no side.
    /// </summary>
    [Description("Kontenposition (neutral)")]
    Kontenneutral = 19,
    Kapital = 20,
    Kapitalfehlbetrag = 21,
    /// <summary>
    /// Members 22 to 25 form begin and sum pairs for the tax additions and reductions.
    /// </summary>
    [Description("Beginn steuerl. Hinzurechnungen")]
    BeginnSteuerlGewinnHinzurechnung = 22,
    [Description("Beginn steuerl. Kürzungen")]
    BeginnSteuerlGewinnKorrektur = 23,
    [Description("Summe steuerl. Hinzurechnungen")]
    SummeSteuerlGewinnHinzurechnung = 24,
    [Description("Summe steuerl. Kürzungen")]
    SummeSteuerlGewinnKorrektur = 25,
    [Description("Beginn ergänzende Angaben")]
    BeginnErgaenzendeAngaben = 26,
    [Description("Beginn Kreditwürdigkeitsprüfung")]
    BeginnKreditwuerdigkeitspruefung = 27,
    UeberschriftHell = 28,
    UeberschriftDunkel = 29,
    UeberschriftDunkelFett = 30,
    SummeBlattSeite = 31,
    Leerzeile = 32, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe = 33, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe1 = 34, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe2 = 35, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe3 = 36, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe4 = 37, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe5 = 38, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe6 = 39, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe7 = 40, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe8 = 41, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe9 = 42, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe10 = 43, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe11 = 44, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe12 = 45, // guess: appended for SolmerexBwaPositionSimple (089)
    Summe13 = 46, // guess: appended for SolmerexBwaPositionSimple (089)
    Summenposition = 47, // guess: appended for SolmerexBwaPositionSimple (089)
    Zwischenposition = 48, // guess: appended for SolmerexBwaPositionSimple (089)
    // A to V: the calculator tests ranges after D (four members), R and U (one member each), so the letters stand in order.
    A = 49, // guess: appended for 087 GliederungCalculator
    B = 50, // guess: appended for 087 GliederungCalculator
    C = 51, // guess: appended for 087 GliederungCalculator
    D = 52, // guess: appended for 087 GliederungCalculator
    E = 53, // guess: appended for 087 GliederungCalculator
    F = 54, // guess: appended for 087 GliederungCalculator
    G = 55, // guess: appended for 087 GliederungCalculator
    H = 56, // guess: appended for 087 GliederungCalculator
    I = 57, // guess: appended for 087 GliederungCalculator
    J = 58, // guess: appended for 087 GliederungCalculator
    K = 59, // guess: appended for 087 GliederungCalculator
    L = 60, // guess: appended for 087 GliederungCalculator
    M = 61, // guess: appended for 087 GliederungCalculator
    N = 62, // guess: appended for 087 GliederungCalculator
    O = 63, // guess: appended for 087 GliederungCalculator
    P = 64, // guess: appended for 087 GliederungCalculator
    Q = 65, // guess: appended for 087 GliederungCalculator
    R = 66, // guess: appended for 087 GliederungCalculator
    S = 67, // guess: appended for 087 GliederungCalculator
    T = 68, // guess: appended for 087 GliederungCalculator
    U = 69, // guess: appended for 087 GliederungCalculator
    V = 70, // guess: appended for 087 GliederungCalculator
    Normal = 71, // guess: appended for 087 GliederungCalculator
    Alpha = 72, // guess: appended for 087 GliederungCalculator
    Ergebnisverwendung = 73, // guess: appended for 087 GliederungCalculator
    Konto = 74, // guess: appended for 087 GliederungCalculator
    Spalte = 75, // guess: appended for 087 GliederungCalculator
    Manuell = 76, // guess: appended for 087 GliederungCalculator
    Differenz = 77, // guess: appended for 087 GliederungCalculator
    SachkontenSaldo = 78, // guess: appended for 087 GliederungCalculator
    SachkontenSaldoK = 79, // guess: appended for 087 GliederungCalculator
    AktivaSaldoAnfang = 80, // guess: appended for 087 GliederungCalculator
    AktivaSaldoEnde = 81, // guess: appended for 087 GliederungCalculator
    PassivaSaldoAnfang = 82, // guess: appended for 087 GliederungCalculator
    PassivaSaldoEnde = 83, // guess: appended for 087 GliederungCalculator
    Aktivtausch = 84, // guess: appended for 087 GliederungCalculator
    Passivtausch = 85, // guess: appended for 087 GliederungCalculator
    GuVaAnfang = 86, // guess: appended for 087 GliederungCalculator
    GuVaEnde = 87, // guess: appended for 087 GliederungCalculator
    GuVkAnfang = 88, // guess: appended for 087 GliederungCalculator
    GuVkEnde = 89, // guess: appended for 087 GliederungCalculator
    GuVkGvAnfang = 90, // guess: appended for 087 GliederungCalculator
    GuVkGvEnde = 91, // guess: appended for 087 GliederungCalculator
    UeberschussverwendungAnfang = 92, // guess: appended for 087 GliederungCalculator
    GuVSaldo1 = 93, // guess: appended for 087 GliederungCalculator
    GuVSaldo3 = 94, // guess: appended for 087 GliederungCalculator
    Summe2Aktiva = 95, // guess: appended for 087 GliederungCalculator
    Summe2Passiva = 96, // guess: appended for 087 GliederungCalculator
    SummeErgebnisrechnung = 97, // guess: appended for 087 GliederungCalculator
    SummeGewinnVerlust = 98, // guess: appended for 087 GliederungCalculator
    SummeJahresfehlbetrag = 99, // guess: appended for 087 GliederungCalculator
    SummeJahresueberschuss = 100, // guess: appended for 087 GliederungCalculator
    TextfeldVergleichszahlen = 101, // guess: appended for 087 GliederungCalculator
    UeberschriftI = 102, // guess: appended for 087 GliederungCalculator
    UeberschriftII = 103, // guess: appended for 087 GliederungCalculator
    UeberschriftIII = 104, // guess: appended for 087 GliederungCalculator
    UeberschriftIV = 105, // guess: appended for 087 GliederungCalculator
    UeberschriftVII = 106, // guess: appended for 087 GliederungCalculator
    UeberschriftVIII = 107, // guess: appended for 087 GliederungCalculator
    UeberschriftIX = 108, // guess: appended for 087 GliederungCalculator
    UeberschriftX = 109, // guess: appended for 087 GliederungCalculator
    UeberschriftXI = 110, // guess: appended for 087 GliederungCalculator
    UeberschriftXII = 111, // guess: appended for 087 GliederungCalculator
    UeberschriftXIII = 112, // guess: appended for 087 GliederungCalculator
    UeberschriftXIV = 113, // guess: appended for 087 GliederungCalculator
    UeberschriftXV = 114, // guess: appended for 087 GliederungCalculator
    UeberschriftXVI = 115, // guess: appended for 087 GliederungCalculator
    UeberschriftXVII = 116, // guess: appended for 087 GliederungCalculator
    UeberschriftXVIII = 117, // guess: appended for 087 GliederungCalculator
    UeberschriftXXI = 118, // guess: appended for 087 GliederungCalculator
    BilanzEigenkapital = 119, // guess: appended for 087 GliederungCalculator
    BilanzFremdkapital = 120, // guess: appended for 087 GliederungCalculator
    BilanzPassivaDavonEinlagenZurueckgefordert = 121, // guess: appended for 087 GliederungCalculator
    BilanzPassivaDavonKommanditkapitalAfsL = 122, // guess: appended for 087 GliederungCalculator
    GuVMaterialaufwandWareneinsatz = 123, // guess: appended for 087 GliederungCalculator
    GuVUmsatzaufwandErloese = 124, // guess: appended for 087 GliederungCalculator
    BilanzgewinnPosition = 125, // guess: appended for 087 GliederungCalculator
    BilVermoegensrechnungBilanzgewinnPosition = 126, // guess: appended for 087 GliederungCalculator
    BilVermoegensrechnungBilanzverlustPosition = 127, // guess: appended for 087 GliederungCalculator
    JahresueberschussPosition = 128, // guess: appended for 087 GliederungCalculator
    JahresfehlbetragPosition = 129, // guess: appended for 087 GliederungCalculator
    GBfortEigenkapitalSonstigePosition = 130, // guess: appended for 087 GliederungCalculator
    GBfortVerbindlichkeitenLangfristigPosition = 131, // guess: appended for 087 GliederungCalculator
    GBfortVerbindlichkeitenRueckstellungenRechnungsabgrenzungPosition = 132, // guess: appended for 087 GliederungCalculator
    EigenkapitalaufstellungKonditionalFehlbetrag = 133, // guess: appended for 087 GliederungCalculator
    UmsatzErg = 134, // guess: appended for 032 BilanzAuswertungPosition
    Enderg = 135, // guess: appended for 032 BilanzAuswertungPosition
    Rohertrag = 136, // guess: appended for 032 BilanzAuswertungPosition
    BetriebserfolgKalk = 137, // guess: appended for 032 BilanzAuswertungPosition
    BetriebserfolgSachl = 138, // guess: appended for 032 BilanzAuswertungPosition
    BeAufwand = 139, // guess: appended for 032 BilanzAuswertungPosition
    BeErgebnis = 140, // guess: appended for 032 BilanzAuswertungPosition
    SonstAufwand = 141, // guess: appended for 032 BilanzAuswertungPosition
    ZwischAufwandAus = 142, // guess: appended for 032 BilanzAuswertungPosition
    ZwischAufwandEin = 143, // guess: appended for 032 BilanzAuswertungPosition
    ZwischErgAus = 144, // guess: appended for 032 BilanzAuswertungPosition
    ZwischErgEin = 145, // guess: appended for 032 BilanzAuswertungPosition
    // guess: other-version position kinds the report placeholder names (values appended)
    Gesamtleistung,
    Umsatzerloese,
    // guess: other-version balance kinds and the mixed-items display line of 032 Auswertung2.BilanzAuswertungManager (values appended)
    Aufwandssaldo,
    Ertragssaldo,
    DisplayMischposten,
    Ueberschrift, // guess: appended for 025
    Kapitalposition, // guess: appended for 025
    Standardkapital, // guess: appended for 025
    Ergaenzungsposition, // guess: appended for 025
    InformationsposUnter, // guess: appended for 025
    FeingliedrungsdefinitionHgb264c34, // guess: appended for 025
    Steuerbilanzergebnis, // guess: appended for 025
    GewinnNachGewSt, // guess: appended for 025
    GewinnVorGewSt, // guess: appended for 025
    AktivaPassiva, // guess: appended for 025
    AktivaPassivaGuV, // guess: appended for 025
    Beschreibung, // guess: appended for 025
    Daten, // guess: appended for 025
    Kopf, // guess: appended for 025
    Schluessel, // guess: appended for 025
    SchluesselKoSt, // guess: appended for 025
    SchluesselBIWES, // guess: appended for 025
    Staffelsatz, // guess: appended for 025
    UeberschriftGedruckt, // guess: appended for 025
    UeberschriftUnterstrichen, // guess: appended for 025
    Unterzeile, // guess: appended for 025
    Seite, // guess: appended for 025
    Zeile, // guess: appended for 025
    Kennzahl, // guess: appended for 025
    PositionKennzahl, // guess: appended for 025
    QuelleKennzahl, // guess: appended for 025
    Saldovortrag, // guess: appended for 025
    SaldovortragKennzahl, // guess: appended for 025
    AbschlussSummeBilanzA, // guess: appended for 025
    AbschlussSummeBilanzP, // guess: appended for 025
    Ergebnistermin, // guess: appended for 025
    ErgebnisnichtTermin, // guess: appended for 025
    SonstigesErgebnis, // guess: appended for 025
  }

  /// <summary>
  /// This enum has no Flags attribute and Gering equals Hoch|Mittel in bits, so its values must not
  /// be combined.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GliederungRisikoStatusTyp
  {
    /// <summary>
    /// A dash is shown for no risk status.
    /// </summary>
    [Description("-")]
    None = 0x0,
    Hoch = 0x01,
    Mittel = 0x02,
    Gering = 0x3
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GliederungPositionStatus
  {
    [Description("Keiner")]
    None = 0,
    [Description("In Arbeit")]
    InArbeit = 1,
    [Description("Rückfrage")]
    Rueckfrage = 2,
    Fertig = 3
  }

  #endregion

  #region GST

  /// <summary>
  /// Address source for tax forms; zero means none defined.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GstAnschrift
  {
    [Description("Keine Anschrift definiert")]
    None = 0,
    [Description("Unternehmensanschrift")]
    Unternehmen = 1,
    [Description("Postfachanschrift")]
    Postfach = 2,
    [Description("Strassenanschrift")]
    Strasse = 3
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GstDialog
  {
    [Description("Nicht definiert")]
    None = 0, 
    [Description("Anpassung Handelsbilanzgewinn an Steuerbilanzgewinn")]
    AnpassungHBSTB = 1,
    [Description("Sonstige Hinzurechnungen")]
    SonstigeHinzurechnungen = 2,
    /// <summary>
    /// The identifier differs from its text, which reads as reductions; the display uses the
    /// Description.
    /// </summary>
    [Description("Sonstige Kürzungen")]
    SonstigeAbrechnungen = 3
  }

  /// <summary>
  /// How a change of profit method is spread: the full amount in one year, or the additions spread
  /// over two or three years.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Die Art der Gewinnermittlung")]
  public enum GstWechselGewinnermittlung
  {
    [Description("Undefiniert")]
    None = 0,
    /// <summary>
    /// The identifier does not describe the meaning; the display text holds it.
    /// </summary>
    [Description("Zu- oder Abrechnung - voller Betrag im Jahr des Übergangs")]
    Even = 1,
    /// <summary>
    /// The member values 2 and 3 equal the number of years spread over.
    /// </summary>
    [Description("Zurechnungen verteilt auf 2 Jahre")]
    Verteilt2Jahre = 2,
    [Description("Zurechnungen verteilt auf 3 Jahre")]
    Verteilt3Jahre = 3    
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Die Art auf die der Gewinn ermittelt wird")]
  public enum GstGewinndefinition
  {
    [Description("Undefiniert")]
    None = 0,
    [Description("Gewinnermittlung lt. Handelsbilanz")]
    Handelsbilanz = 1,
    [Description("Gewinnermittlung lt. Steuerbilanz")]
    Steuerbilanz = 2    
  }

  /// <summary>
  /// The legal basis for profit determination, either income tax or corporation tax.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GstGewinnvorschrift
  {
    [Description("Undefiniert")]
    None = 0,
    [Description("Gewinnermittlung lt. Einkommensteuergesetz")]
    Einkommensteuer = 1,
    [Description("Gewinnermittlung lt. Körperschaftssteuergesetz")]
    Koerperschaftssteuer = 2    
  }

  /// <summary>
  /// Zero marks an undecided method; cash basis and balance sheet follow.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GstGewinnermittulgsart
  {
    [Description("Undefiniert")]
    None = 0,
    [Description("Einnahme-Überschuss-Rechnung")]
    Euer = 1,
    [Description("Bilanzierer")]
    Bilanzierung = 2
  }

  [TypeConverter(typeof(DescriptiveEnumConverter))]
  [Description("Die Art nach der die Rückstellung gebucht wird")]
  public enum GstRueckstellungArt
  {
    [Description("Undefiniert")]
    None = 0,
    [Description("Rückstellung wirde bereits gebucht")]
    Gebucht = 1,
    [Description("Die Rückstellung wurde noch nicht gebucht")]
    NichtGebucht = 2    
  }

  /// <summary>
  /// Whether the allocation keys are entered as absolute amounts or as relative shares.
  /// </summary>
  [Description("Die Gewichtungsart der Zerlegungsmasstäbe")]
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GstGewichtungsart
  {
    [Description("Undefiniert")]
    None = 0,
    [Description("Die Eingabe erfolgt in absoluten Werten")]
    Absolut = 1,
    [Description("Die Eingabe erfolgt in relativen Werten")]
    Relativ = 2
  }

  /// <summary>
  /// The method of trade tax allocation, with the legal reference carried in the display text.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GstZerlegungArt
  {
    [Description("Undefiniert")]
    None = 0,
    [Description("Zerlegung im Verhältnis der Arbeitslöhne (Regelfall nach § 29 Abs. 1 Nr. 1 GewStG)")]
    VerhaeltnisArbeitsloehne = 1,
    [Description("Zerlegung für Windkraftbetreiber (§ 29 Abs. 1 Nr. 2 GewStG)")]
    Windkraftbetreiber = 2,
    [Description("Zerlegung für mehrgemeindliche Betriebsstätten (§ 30 GewStG)")]
    MehrgemeindlicheBetriebe = 3,
    [Description("Zerlegung in besonderen Fällen bei offenbar unbilligem Ergebnis (§ 33 Abs. 1 GewStG)")]
    BesondereOffenbarUnbilligem = 4,
    [Description("Zerlegung in besonderen Fällen nach Einigung der Gemeinden (§ 33 Abs. 2 GewStG)")]
    BesondereEinigungGemeinden = 5    
  }

  /// <summary>
  /// Allocation key units. The unit (euro, cbm, kWh, km, count, minutes, percent) is stated only in
  /// the display text, so consumers must read it from there.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GstZerlegungMass
  {
    [Description("Undefiniert")]
    None = 0,
    [Description("Arbeitslöhne in €")]
    Arbeitsloehne = 1,
    [Description("Betriebseinnahmen in €")]
    Betriebseinnahmen = 2,
    [Description("Gaseinnahmen in €")]
    Gaseinnahmen = 3,
    [Description("Stromeinnahmen in €")]
    Stromeinnahmen = 4,
    [Description("Wassereinnahmen in €")]
    Wassereinnahmen = 5,
    [Description("Gas, Abgabemenge in cbm")]
    GasAbgabeCbm = 6,
    [Description("Strom, Abgabemenge in kwh")]
    StromAbgabeKwh = 7,
    [Description("Wasser, Abgabemenge in cbm")]
    WasserAbgabeCbm = 8,
    [Description("Warenbezüge in €")]
    Warenbezuege = 9,
    [Description("Bilanzsummenanteile in €")]
    Bilanzsummenanteile = 10,
    [Description("Gewinn in €")]
    Gewinn = 11,
    [Description("Spareinlagen in €")]
    Spareinlagen = 12,
    [Description("Bausparsummen in €")]
    Bausparsummen = 13,
    [Description("Anlagewerte in €")]
    Anlagewerte = 14,
    [Description("Grundstücksfläche in qm")]
    Grundstuecksflaeche = 15,
    [Description("Abbaufläche in qm")]
    Abbauflaeche = 16,
    [Description("Rohrnetzlänge in km")]
    Rohrnetzlaenge = 17,
    [Description("Hauptleitungslänge in km")]
    Hauptleitungslaenge = 18,
    [Description("Hausanschlüsse (Anzahl)")]
    Hausanschluesse = 19,
    [Description("Anschlusswerte (Anzahl)")]
    Anschlusswerte = 20,
    [Description("Arbeitnehmer (Anzahl)")]
    Arbeitnehmer = 21,
    [Description("Familienangehörige (Anzahl)")]
    Familienangehoerige = 22,
    [Description("Kinder (Anzahl)")]
    Kinder = 23,
    [Description("Kinder, schulpflichtige (Anzahl)")]
    KinderSchulpflichtig = 24,
    [Description("zeitliche Aufteilung in Min")]
    ZeitlicheAufteilungMin = 25,
    [Description("Arbeitsstunden (in Std)")]
    Arbeitsstunden = 26,
    [Description("Sendeminuten (in Min)")]
    Sendeminuten = 27,
    [Description("Kilometer, gefahrene (in km)")]
    KilometerGefahren = 28,
    [Description("Wasserförderung in cbm")]
    WasserfoerderungCbm = 29,
    [Description("Baukosten in €")]
    Baukosten = 30,
    [Description("Miete für Anlagegüter (in €)")]
    MieteAnlagegueter = 31,
    [Description("Umspannwerke (Anzahl)")]
    Umspannwerke = 32,
    [Description("Abwassermenge in cbm")]
    AbwassermengeCbm = 33,
    [Description("Glasfaserkabellänge in km")]
    Glasfaserkabellaenge = 34,
    /// <summary>
    /// With Prozentsatz the value is entered as a percentage.
    /// </summary>
    [Description("Prozentsatz (in Prozent)")]
    Prozentsatz = 35,
    [Description("Umsätze in €")]
    Umsaetze = 36,
    [Description("Arbeitslöhne (Organgesellschaft) in €")]
    ArbeitsloehneOrgangesellschaft = 37,
    [Description("Arbeitslöhne (Nicht-Netz) in €")]
    ArbeitsloehneNichtNetz = 38,
    [Description("Arbeitslöhne (Netz) in €")]
    ArbeitsloehneNetz = 39,
    [Description("Umsätze (Netz) in €")]
    Umsaetzenetz = 40,
    [Description("Sachanlagevermögen in €")]
    Sachanlagevermoegen = 41,
    [Description("nach Vereinbarung")]
    NachVereinbarung = 42
  }

  /// <summary>
  /// Distinguishes the first and second fiscal year in a span where two years occur.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GstWirtschaftsjahr
  {
    [Description("Nicht definiert")]
    None = 0, 
    [Description("Erstes Wirtschaftsjahr")]
    Wirtschaftsjahr1 = 1,
    [Description("Zweites Wirtschaftsjahr")]
    Wirtschaftsjahr2 = 2    
  }

  /// <summary>
  /// Kinds of landholding, split by old and new federal states and by use.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GstGrundbesitzArt
  {
    [Description("Nicht definiert")]
    None = 0,
    [Description("Grundbesitz Land und Fortswirtschaft")]
    LandForst = 1,
    [Description("Grundbesitz alte Bundesländer")]
    West = 2,
    [Description("Wohngrundbesitz neue Bundesländer")]
    NBLWohn = 3,
    [Description("Grundbesitz neue Bundesländer gemischt")]
    NBLGemischt = 4,
    [Description("Grundbesitz neue Bundesländer geschäftlich")]
    NBLGeschaeft = 5,
    [Description("Grundbesitz unbebaut")]
    GrundUnbebaut = 6
  }

  /// <summary>
  /// Whether a loss is entered as an amount or as a percentage.
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum GstVerlustErfassungsart
  {
    [Description("Undefiniert")]
    None = 0,
    [Description("Es soll ein Betrag erfasst werden")]
    Betrag = 1,
    [Description("Es soll ein Prozentwert erfasst werden")]
    Prozent = 2
  }

  #endregion
}
