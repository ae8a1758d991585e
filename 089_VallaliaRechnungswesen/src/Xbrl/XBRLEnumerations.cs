namespace Vallalia.Rechnungswesen.Xbrl
{
    // XBRL
    // Details siehe: XBRL-HGB-Anlage-Technische-Spezifikation-v1.5.8_V1.2.pdf
    public enum XBRLSections
    {
        /// <summary>
        /// The section values 0 to 26 are contiguous. The Description texts are the German section
        /// captions.
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("GCD")]
        GCD = 0,

        [System.ComponentModel.DescriptionAttribute("Bilanz")]
        Bilanz = 1,

        [System.ComponentModel.DescriptionAttribute("Haftungsverhältnisse")]
        Haftungsverhaeltnis = 2,

        [System.ComponentModel.DescriptionAttribute("Gewinn- und Verlustrechnung")]
        GewinnUndVerlustrechnung = 3,

        [System.ComponentModel.DescriptionAttribute("Ergebnisverwendung")]
        Ergebnisverwendung = 4,

        [System.ComponentModel.DescriptionAttribute("Kapitalkontenentwicklung")]
        KapitalkontenentwicklungPersonenhandelsgesellschaften = 5,

        [System.ComponentModel.DescriptionAttribute("Eigenkapitalspiegel")]
        Eigenkapitalspiegel = 6,

        /// <summary>
        /// Value 7 is the DRS 2 cash-flow statement, and value 21 is DRS 21. The two are kept as
        /// separate sections.
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("Kapitalflussrechnung (DRS 2)")]
        Kapitalflussrechnung = 7,

        [System.ComponentModel.DescriptionAttribute("Anhang")]
        Anhang = 8,

        [System.ComponentModel.DescriptionAttribute("Lagebericht")]
        Lagebericht = 9,

        [System.ComponentModel.DescriptionAttribute("Steuerliche Modifikationen")]
        SteuerlicheModifikation = 10,

        [System.ComponentModel.DescriptionAttribute("Andere Berichtsbestandteile")]
        AndereBerichtsbestandteile = 11,

        [System.ComponentModel.DescriptionAttribute("Detailinformationen zu Positionen")]
        DetailinfoPosition = 12,

        [System.ComponentModel.DescriptionAttribute("Berichtigung des Gewinns bei Wechsel der Gewinnermittlungsart")]
        BerichtigungGewinnBeiWechselGewinnermittlungsart = 13,

        [System.ComponentModel.DescriptionAttribute("Steuerliche Gewinnermittlung")]
        SteuerlicheGewinn = 14,

        [System.ComponentModel.DescriptionAttribute("Steuerliche Gewinnermittlung bei Feststellungsverfahren")]
        SteuerlicheGewinnPersonngesellschaften = 15,

        [System.ComponentModel.DescriptionAttribute("Steuerliche Gewinnermittlung für besondere Fälle")]
        SteuerlicheGewinnBesondereFaelle = 16,

        [System.ComponentModel.DescriptionAttribute("Angaben unter der Bilanz")]
        AngabenUnterDerBilanz = 17,

        [System.ComponentModel.DescriptionAttribute("Bilanz gemäß RechKredV")]
        BilanzRechKredV = 18,

        [System.ComponentModel.DescriptionAttribute("Gewinn- und Verlustrechnung gemäß RechKredV")]
        GewinnUndVerlustrechnungRechKredV = 19,

        [System.ComponentModel.DescriptionAttribute("Anhangsangaben gemäß RechKredV")]
        AnhangRechKredV = 20,

        [System.ComponentModel.DescriptionAttribute("Kapitalflussrechnung (DRS 21)")]
        KapitalflussrechnungDRS21 = 21,

        [System.ComponentModel.DescriptionAttribute("Anhang für Institute i.S.d. KWG")]
        AnhangInstKWG = 22,

        [System.ComponentModel.DescriptionAttribute("Zusatzinformation Kreditwürdigkeitsprüfung")]
        ZusatzinformationKreditwuerdigkeitspruefung = 23,

        [System.ComponentModel.DescriptionAttribute("Betrieblicher Gewinn / Verlust")]
        BetrieblicherGewinnVerlust = 24,

        [System.ComponentModel.DescriptionAttribute("Ergänzende Angaben")]
        ErgaenzendeAngaben = 25,
        [System.ComponentModel.DescriptionAttribute("Steuerlicher Betriebsvermögensvergleich")]
        SteuerlicherBetriebsvermoegensvergleich = 26,
        IncomeStatementResultAvailable = 27, // guess: appended for 087 GliederungCalculator
        None = 28, // guess: appended for 087 GliederungCalculator
        SonstigeAngaben = 29, // guess: appended for 087 GliederungCalculator
        StRefOtherLegalValuation = 30, // guess: appended for 087 GliederungCalculator
        SteuerlicherMehrgewinn = 31, // guess: appended for 087 GliederungCalculator
        XML_UF_Info = 32, // guess: appended for 087 GliederungCalculator
        Kommentierung = 33, // guess: appended for 087 XbrlValuesManager
        Inhaltsverzeichnis = 34, // guess: appended for 087 XbrlValuesManager
        AusgewählteKennzahlen = 35, // guess: appended for 087 XbrlValuesManager
        EmbeddedNonNumeric = 36, // guess: appended for 087 UeberleitungsManager
        AktivaCapitalAccount, // guess: appended for 025
        AktivRechnungsabgrenzungsposten, // guess: appended for 025
        PassivRechnungsabgrenzungsposten, // guess: appended for 025
    }


    /// <summary>
    /// The numeric values are not in declaration order: GKV is 1, Neutral is 2 and UKV is 3. Code
    /// that relies on the numbers must use these values, not the order of the members.
    /// </summary>
    public enum XBRLTypeOperatingResults
    {
        Unknown = 0,
        Neutral = 2,
        GKV = 1,
        UKV = 3
    }


    /// <summary>
    /// Duration and Instant match the two XBRL period types. None = 0 means the period type is not
    /// set.
    /// </summary>
    public enum XBRLPeriodTypes
    {
        None = 0,
        Duration = 1,
        Instant = 2
    }

    /// <summary>
    /// Members without a Description, such as AnyURI, GYear and QName, have no German display text
    /// here.
    /// </summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum XBRLTypes
    {
        [System.ComponentModel.Description("Undefiniert")]
        None = 0,

        AnyURI = 1,
        [System.ComponentModel.Description("Ja / Nein")]
        Boolean = 2,
        [System.ComponentModel.Description("Datum")]
        Date = 3,
        GYear = 4,
        [System.ComponentModel.Description("Sprache")]
        Language = 5,
        /// <summary>
        /// The trailing whitespace after this member has no effect.
        /// </summary>
        NonNegativeInteger = 6,        
        PositiveInteger = 7,
        [System.ComponentModel.Description("Text")]
        String = 8,
        [System.ComponentModel.Description("Zahl")]
        Decimal = 9,
        [System.ComponentModel.Description("Währung")]
        Monetary = 10,
        QName = 11,
        [System.ComponentModel.Description("Stapel")]
        Sequence = 12,
        [System.ComponentModel.Description("Einfach Auswahl")]
        SingleChoice = 13,
        [System.ComponentModel.Description("Mehrfach Auswahl")]
        MultipleChoice = 14,
        Pure = 15,
        Long = 16,
        Duration = 17, // guess: appended for 087 XbrlValuesManager
        DateTime = 18, // guess: appended for 087 XbrlValuesManager
        NMTOKEN = 19, // guess: appended for 087 XbrlValuesManager
        NMTOKENS = 20, // guess: appended for 087 XbrlValuesManager
        ID = 21, // guess: appended for 087 XbrlValuesManager
        IDREF = 22, // guess: appended for 087 XbrlValuesManager
        Xbrl = 23, // guess: appended for 087 XbrlValuesManager
        Time = 24, // guess: appended for 087 XbrlValuesManager
    }


    public enum XBRLItemTypes
    {
        Unknown = 0,

        Item = 1,
        Tuple = 2,
        Dimension = 3,
        Hypercube = 4,
        DateOrDuration = 5, // guess: appended for 087 XbrlValuesManager
        Monetary = 6, // guess: appended for 087 XbrlValuesManager
        NonNumbers = 7, // guess: appended for 087 XbrlValuesManager
        Enumeration = 8, // guess: appended for 087 XbrlValuesManager
    }

    /// <summary>
    /// Unknown = 0 is the default for items that carry no balance attribute.
    /// </summary>
    public enum XBRLBalanceTypes
    {
        Unknown = 0,
        
        Credit = 1,
        Debit = 2
    }

    /// <summary>
    /// Plus and Minus give the sign with which a child value enters its parent's sum. None = 0
    /// means no aggregation rule is set.
    /// </summary>
    public enum XBRLAggregationRules
    {
        None = 0,

        Plus = 1,
        Minus = 2
    }

    /// <summary>
    /// Legal forms are combinable powers of two. For example, SolmeRex | PG = 6.
    /// </summary>
    [System.Flags]
    public enum XBRLLegalForms
    {
        None = 0,

        EU = 1,
        SolmeRex = 2,
        PG = 4,
        WirtschaftsgesellschaftAnstalt = 8, // guess: appended for 087 XbrlValuesManager
    }

    /// <summary>
    /// The underlying type is long, leaving room for more than 32 industry flags. The current ones
    /// reach 256, which is 1 &lt;&lt; 8.
    /// </summary>
    [System.Flags]
    public enum XBRLBranchen : long
    {
        Undefiniert = 0,

        Kerntaxonomie = 1,
        PBV = 2,
        KHBV = 4,
        EBV = 8,
        WUV = 16,
        VUV = 32,
        LUF = 64,
        RKV = 128,
        RVV = 256,
        BM = 512, // guess: appended for 087 XbrlValuesManager
        GP = 1024, // guess: appended for 087 XbrlValuesManager
        WF = 2048, // guess: appended for 087 XbrlValuesManager
        FI = 4096, // guess: appended for 087 XbrlValuesManager
        VU = 8192, // guess: appended for 087 XbrlValuesManager
        PEF = 16384, // guess: appended for 087 XbrlValuesManager
        VGW = 32768, // guess: appended for 087 XbrlValuesManager
        ÖRB = 65536, // guess: appended for 087 XbrlValuesManager
    }

    /// <summary>
    /// Every member is a distinct power of two up to 8192 (1 &lt;&lt; 13), so institution kinds
    /// combine by OR.
    /// </summary>
    [System.Flags]
    public enum XBRLKindOfFinancialInstitutions
    {
        None = 0,

        Kreditgenossensch = 1,
        Pfandbriefbanken = 2,
        Sparkassen = 4,
        Girozentralen = 8,
        PfandBG = 16,
        Skontrofuehrer = 32,
        Bauspar = 64,
        KreditgenossenschWarengeschaeft = 128,

        Finanzdienstl = 256,
        Kapitalanlagegesellschaften = 512,
        GenossZentrB = 1024,
        PfandbriefbankenOERA = 2048,
        DtGenB = 4096,
        Universalinstitute = 8192,
    }
    
    
    /// <summary>
    /// Flags naming the purposes an item is not permitted for. For example, Steuerlich |
    /// Handelsrechtlich = 6 excludes both the tax and the commercial-law purpose.
    /// </summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [System.Flags]
    public enum XBRLNotPermittedForFlags
    {
        [System.ComponentModel.Description("Undefiniert")]
        None = (0),

        [System.ComponentModel.Description("Einreichung an Finanzverwaltung")]
        EinreichungAnFinanzverwaltung = (1 << 0),

        [System.ComponentModel.Description("steuerlich")]
        Steuerlich = (1 << 1),

        [System.ComponentModel.Description("handelsrechtlich")]
        Handelsrechtlich = (1 << 2),
    }

    
    /// <summary>
    /// GCD is 1 here but 0 in XBRLSections, so the two enums cannot be converted into each other by
    /// their numbers.
    /// </summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum XBRLCategoryTypes
    {
        Unknown = 0,

        [System.ComponentModel.Description("Stammdaten")]
        GCD = 1,


        [System.ComponentModel.Description("Kerntaxonomie")]
        GAAP = 2,

        [System.ComponentModel.Description("Branchentaxonomie")]
        BRA = 3,

        [System.ComponentModel.Description("vallalia - Intern")]
        VallaliaIntern = 4,

        [System.ComponentModel.Description("Bankentaxonomie")]
        FI = 5,

        [System.ComponentModel.Description("steuerl. Gewinnermittlung")]
        SteuerlicheGewinnermittlung = 6,

        [System.ComponentModel.Description("EÜR - Taxonomie")]
        EUER = 7,
        Anlagenspiegel = 8, // guess: appended for 015 AfaEBilanzAnlagespiegel.cs
        Credit = 9, // guess: appended for 087 GliederungCalculator
        Forecast = 10, // guess: appended for 087 GliederungCalculator
        JahresabPeriod = 11, // guess: appended for 087 GliederungCalculator
        LAKontoAlt = 12, // guess: appended for 087 GliederungCalculator
        Recon = 13, // guess: appended for 087 GliederungCalculator
        Standard = 14, // guess: appended for 087 GliederungCalculator
        TaxPeriod = 15, // guess: appended for 087 GliederungCalculator
        Categories = 16, // guess: appended for 087 XbrlPositionen
        Domains = 17, // guess: appended for 087 XbrlPositionen
        IDER = 18, // guess: appended for 087 XbrlValuesManager
        IDStatisik = 19, // guess: appended for 087 XbrlValuesManager
    }

    /// <summary>
    /// The requirement levels are distinct states, not flags, so they are never combined.
    /// </summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum XBRLRequirements
    {
        [System.ComponentModel.Description("Keine")]
        None = 0,

        [System.ComponentModel.Description("Mussfeld")]
        Required = 1,

        [System.ComponentModel.Description("Summenmussfeld")]
        RequiredSum = 2,

        [System.ComponentModel.Description("Rechnerisch notwendig, soweit vorhanden")]
        RequiredCalculated = 3,

        [System.ComponentModel.Description("Mussfeld, Kontennachweis erwünscht")]
        RequiredAccount = 4,
        its_forbidden = 5, // guess: appended for 090 XbrlBVVControl (positions whose amounts are read-only)
        RequiredIfOnlySonstigeUnt = 6, // guess: appended for 087 XbrlValuesManager
        RequiredIfOnlyAsDnForm = 7, // guess: appended for 087 XbrlValuesManager
        RequiredIfInterneMitteilung = 8, // guess: appended for 087 XbrlValuesManager
    }

    /// <summary>
    /// Fixed keys for particular taxonomy positions, used to look up the totals named by each
    /// member. The number in the first name is part of the identifier as written.
    /// </summary>
    public enum XbrlKeyFiscal
    {
        Unbekannt = 0,
        Bilanz_EigenkapitalGewinnVerlustvortrag264cAbs2HGBPersonengesell = 1,
        Bilanz_EigenkapitalGewinnVerlustvortragKapitalgesell = 2,
        Bilanz_EigenkapitalBilanzgewinnBilanzverlustKapitalgesell = 3,
        Bilanz_EigenkapitalBilanzgewinnBilanzverlust264cAbs2HGBPersonengesell = 4,
        ErgebnisVerwendung_BilanzgewinnBilanzverlust = 5,
        Bank_GuV_BilanzgewinnBilanzverlust = 6,
        AnhangAnlageverzeichnis = 7,
        SummeAktiva = 8,
        SummePassiva = 9,
        JahresueberschussFehlbetrag = 10,
        EUER_BetrieblicherGewinnVerlust = 11,
        EUER_SummeAufwand = 12,
        EUER_SummeErtrag = 13,
        EUER_SummeSteuerlZurechnung = 14,
        EUER_SummeSteuerlAbrechnung = 15,
        Aktiv = 16, // guess: appended for 087 GliederungCalculator
        Passiv = 17, // guess: appended for 087 GliederungCalculator
        Bilanz_DavonEinlagenZurueckgefordert = 18, // guess: appended for 087 GliederungCalculator
        Bilanz_DavonKommanditkapitalAfsL = 19, // guess: appended for 087 GliederungCalculator
        Bilanz_Eigenkapital = 20, // guess: appended for 087 GliederungCalculator
        Bilanz_Fremdkapital = 21, // guess: appended for 087 GliederungCalculator
        FiscalBalanceSheetProfit = 22, // guess: appended for 087 GliederungCalculator
        FiscalCarryOverInStatementOfChangesEquityBalance = 23, // guess: appended for 087 GliederungCalculator
        FiscalCarryOverIncomeStatementBalanceNetIncome = 24, // guess: appended for 087 GliederungCalculator
        FiscalCarryOverIncomeStatementBalanceNetLoss = 25, // guess: appended for 087 GliederungCalculator
        FiscalNegativeNetIncome = 26, // guess: appended for 087 GliederungCalculator
        FiscalPositiveNetIncome = 27, // guess: appended for 087 GliederungCalculator
        FiscalProfitCarriedForward = 28, // guess: appended for 087 GliederungCalculator
        GuV_KosteMaterialaufwand = 29, // guess: appended for 087 GliederungCalculator
        GuV_KosteUmsatzaufwand = 30, // guess: appended for 087 GliederungCalculator
        NachtraegeZeitraumEnde = 31, // guess: appended for 087 GliederungCalculator
        NachtraegeZeitraumStart = 32, // guess: appended for 087 GliederungCalculator
        Nachtrag = 33, // guess: appended for 087 GliederungCalculator
        SonstigeAngabenOhne346a = 34, // guess: appended for 087 GliederungCalculator
        UnternehmensKoerperschaft = 35, // guess: appended for 087 GliederungCalculator
    }
}
