#pragma warning disable 1591

namespace Vallalia {
    
    
    /// <summary>
    ///Grund des AHK-Abzugs
    ///GRUND_AHK_ABZUG
    ///0=Kein Grund
    ///1=§ 7 g (2) 2 EStG
    ///2=§ 6b EStG
    ///3=R 6.5 (2) 3 EStR
    ///4=R 6.6 EStR
    //////</summary>
    [global::System.ComponentModel.DescriptionAttribute("Grund des AHK-Abzugs")]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaGrundAhkAbzug {
        
        /// <summary>
        ///Kein Grund
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Kein Grund")]
        Kein = 0,
        
        /// <summary>
        ///§ 7 g (2) 2 EStG
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("§ 7 g (2) 2 EStG")]
        IAB = 1,
        
        /// <summary>
        ///§ 6b EStG
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("§ 6b EStG")]
        Ruecklage = 2,
        
        /// <summary>
        ///R 6.5 (2) 3 EStR
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("R 6.5 (2) 3 EStR")]
        Zuschuss = 3,
        
        /// <summary>
        ///R 6.6 EStR
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("R 6.6 EStR")]
        Ersatz = 4,
        
        BetriebsveraeusserungImJahr = 5, // guess: appended for AfaBerichtsBuchung (015)
        AbgangAbbruch = 6, // guess: appended for 015 UebernahmeAfaWirtschaftsgut.cs
        AhkMinderung = 7, // guess: appended for 015 UebernahmeAfaWirtschaftsgutCollection.cs
        Anschaffungskosten = 8, // guess: appended for 015 Abschreibung.AhkMinderungIabSb.cs
        Gewoehnliche = 9, // guess: appended for 015 AfaWirtschaftsgut.designer.cs
        InvestZulage = 10, // guess: appended for 015 AfaWirtschaftsgut.VerdichtungSb.cs
        Sonstiges = 11, // guess: appended for 015 UebernahmeAfaWirtschaftsgut.cs
        Verkauf = 12, // guess: appended for 015 UebernahmeAfaWirtschaftsgut.cs
        ihrsl = 13, // guess: appended for 015 AfaOnlineManager.cs
    }
    
    
    /// <summary>
    ///Grund der Rueckgaengigmachung bei WG IAB
    ///GRUND_RGM
    ///0=Kein Grund
    ///1=Nicht funktionsgleich mit geplantem WG
    ///2=Rücktritt von geplanter Investition
    ///3=Wechsel zur Gewinnermittlungsart n. § 5a (1) EStG
    ///4=Betriebsaufgabe / Betriebsveräußerung
    ///5=Betriebsaufgabe / Betriebsveräußerung vor Ende des  der Anschaffung / Herstellung folgendem WJ
    ///6=Begünstigtes WG scheidet vor Ende des der Anschaffung / Herstellung folgendem WJ aus BV aus
    ///7=Privatnutzung > 10% im WJ der Anschaffung
    ///8=Privatnutzung > 10% im der Anschaffung / Herstellung folgendem WJ
    ///9=Auf Antrag vollumfänglich
    ///10=Auf Antrag teilweise / im Jahr
    //////</summary>
    [global::System.ComponentModel.DescriptionAttribute("Grund der Rueckgaengigmachung bei WG IAB")]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaIABGrundRGM {
        
        /// <summary>
        ///Kein Grund
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Kein Grund")]
        Kein = 0,
        
        /// <summary>
        ///Nicht funktionsgleich mit geplantem WG
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Nicht funktionsgleich mit geplantem WG")]
        NichtFunktionsgleich = 1,
        
        /// <summary>
        ///Rücktritt von geplanter Investition
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Rücktritt von geplanter Investition")]
        VorGeplanterInvestition = 2,
        
        /// <summary>
        ///Wechsel zur Gewinnermittlungsart n. § 5a (1) EStG
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Wechsel zur Gewinnermittlungsart n. § 5a (1) EStG")]
        WechselGewinnermittlung = 3,
        
        /// <summary>
        ///Betriebsaufgabe / Betriebsveräußerung
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Betriebsaufgabe / Betriebsveräußerung")]
        BetrAufgabeVeraeusserung = 4,
        
        /// <summary>
        ///Betriebsaufgabe / Betriebsveräußerung vor Ende des  der Anschaffung / Herstellung
        ///folgendem WJ
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Betriebsaufgabe / Betriebsveräußerung vor Ende des  der Anschaffung / Herstellu" +
            "ng folgendem WJ")]
        BetrAufgabeVorEndeHerstellung = 5,
        
        /// <summary>
        ///Begünstigtes WG scheidet vor Ende des der Anschaffung / Herstellung folgendem WJ
        ///aus BV aus
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Begünstigtes WG scheidet vor Ende des der Anschaffung / Herstellung folgendem WJ" +
            " aus BV aus")]
        WGAusscheidungVorHerstellung = 6,
        
        /// <summary>
        ///Privatnutzung > 10% im WJ der Anschaffung
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Privatnutzung > 10% im WJ der Anschaffung")]
        PrivatnutzungWJAnschaffung = 7,
        
        /// <summary>
        ///Privatnutzung > 10% im der Anschaffung / Herstellung folgendem WJ
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Privatnutzung > 10% im der Anschaffung / Herstellung folgendem WJ")]
        PrivatnutzungNachWJAnschaffung = 8,
        
        /// <summary>
        ///Auf Antrag vollumfänglich
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Auf Antrag vollumfänglich")]
        AntragVollumfaenglich = 9,
        
        /// <summary>
        ///Auf Antrag teilweise / im Jahr
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Auf Antrag teilweise / im Jahr")]
        AntragTeilweise = 10,
        BetriebsvermoegensVergleich = 11, // guess: appended for 015 AfaWirtschaftsgut.Iab.cs
        DurchgefuehrteSBABewertung = 12, // guess: appended for 015 AfaWirtschaftsgut.Iab.cs
        GWG = 13, // guess: appended for 015 AfaWirtschaftsgut.Iab.cs
        MindererGewinnTeilwAnschGem = 14, // guess: appended for 015 AfaWirtschaftsgut.Iab.cs
        RueckgaengigSondReducTatsAnsch = 15, // guess: appended for 015 AfaWirtschaftsgut.Iab.cs
        UeberNutzungWirtschaftsgut = 16, // guess: appended for 015 AfaWirtschaftsgut.Iab.cs
        UeberschreitendenGewinns2320AO = 17, // guess: appended for 015 AfaWirtschaftsgut.Iab.cs
        UeberschreitungGewinnSaetze = 18, // guess: appended for 015 AfaWirtschaftsgut.Iab.cs
        UebersteigenSchwellwerte = 19, // guess: appended for 015 AfaWirtschaftsgut.Iab.cs
        VollGWG = 20, // guess: appended for 015 AfaWirtschaftsgut.Iab.cs
    }
    
    /// <summary>
    ///Aktueller Status der Übernahme in anlag
    ///STATUS_UEBERNAHME
    ///"B"ESTAETIGT
    ///"V"OLLSTAENDIG
    ///"U"NVOLLSTAENDIG
    //////</summary>
    [global::System.ComponentModel.DescriptionAttribute("Aktueller Status der Übernahme in anlag")]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaUebernahmeStatus {
        
        /// <summary>
        ///Unbekannt
        ///</summary>
        Unbekannt = 0,
        
        /// <summary>
        ///Vollständig
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Vollständig")]
        Vollstaendig = 1,
        
        /// <summary>
        ///Unvollständig
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Unvollständig")]
        Unvollstaendig = 2,
        
        /// <summary>
        ///Bestätigt
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Bestätigt")]
        Bestaetigt = 3,
    }
}

namespace Vallalia {
    
    
    /// <summary>
    /// Flags enum: each member is a distinct bit, so several changes combine in one value. For
    /// example, AfaArt | RndSb is 1 + 16 = 17. A new member must take the next free power of two,
    /// 32, or it will overlap an existing bit. None = 0 means no bit is set, so test members with
    /// HasFlag or a bitwise AND, never by equality.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [global::System.FlagsAttribute()]
    [global::System.ComponentModel.EditorAttribute(@"Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(global::System.Drawing.Design.UITypeEditor))]
    public enum AfaWgChangedTyp {
        
        /// <summary>
        ///Keine Änderung bei dem Wirtschaftsgut.
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Keine Änderung")]
        None = 0,
        
        /// <summary>
        ///AFA Art beim Wirtschaftsgut wurde geändert
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("AfA-Art steuerbilanziell")]
        AfaArt = 1,
        
        /// <summary>
        ///AFA Art als Handelsbilanz ist geändert worden.
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("AfA-Art handelsbilanziell")]
        AfaArtHgb = 2,
        
        /// <summary>
        ///AFA-Art einer zusätzlichen Sonder-AFA
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("S-AfA-Art")]
        AfaArtSonder = 4,
        
        /// <summary>
        ///Restnutzungsdauer für die Handelsbilanz wurde geändert
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Restnutzungsdauer handelsbilanziell")]
        RndHb = 8,
        
        /// <summary>
        ///Restnutzungsdauer für die Steuerbilanz wurde geändert
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Restnutzungsdauer steuerbilanziell")]
        RndSb = 16,
        AHK = 32, // guess: appended for 015 Abschreibung.VollabgangSb.cs (change of acquisition cost)
        Grunddaten = 64, // guess: appended for 015 Abschreibung.ZugangHb.cs (change of master data)
    }
    
    /// <summary>
    ///AFA Typen
    ///0:"UNDEFINIERT ")
    ///1:"LINEAR")
    ///2:"DEGRESSIV"
    ///3:"LEISTUNG")
    ///4:"WECHSEL_DEGR_LIN")
    ///5:"KEINE"///</summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArtenAfa {
        
        /// <summary>
        ///Undefiniert
        ///</summary>
        Undefiniert = 0,
        
        /// <summary>
        ///Linear
        ///</summary>
        Linear = 1,
        
        /// <summary>
        ///Degressiv
        ///</summary>
        Degressiv = 2,
        
        /// <summary>
        ///Leistung
        ///</summary>
        Leistung = 3,
        
        /// <summary>
        ///Wechsel degressiv in linear
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Wechsel degressiv linear")]
        WechselDegLin = 4,
        
        /// <summary>
        ///Keine
        ///</summary>
        Keine = 5,
        Abschreibungsaufwand = 6, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        AfA_ohne_DIP = 7, // guess: appended for 015 AfaBuchungSbCollection.cs
        AfaFehlerfrei = 8, // guess: appended for 015 AbschreibungHB.cs
        AfaIaWirtschaftsgutDegressivLinXKZ = 9, // guess: appended for 015 Abschreibung.UpdateAfaBuchungHb.cs
        AfaIaWirtschaftsgutDegressivXKZ = 10, // guess: appended for 015 Abschreibung.UpdateAfaBuchungHb.cs
        AfaIaWirtschaftsgutKeineAfaXKZ = 11, // guess: appended for 015 Abschreibung.UpdateAfaBuchungHb.cs
        AfaIaWirtschaftsgutLeistungXKZ = 12, // guess: appended for 015 Abschreibung.UpdateAfaBuchungHb.cs
        AfaIaWirtschaftsgutLinearXKZ = 13, // guess: appended for 015 Abschreibung.UpdateAfaBuchungHb.cs
        Afayx = 14, // guess: appended for 015 Abschreibung.BerechneHbMonatlich.cs
        BerechnungDegressiv = 15, // guess: appended for 015 Abschreibung.VollabgangHb.cs
        BesonderesVerfahren = 16, // guess: appended for 015 Abschreibung.TeilabgangSb.cs
        Bewegliche = 17, // guess: appended for 015 AfaBuchungHbCollection.cs
        BildungGwg = 18, // guess: appended for 015 Abschreibung.BerechneSb.cs
        Degressiv25 = 19, // guess: appended for 015 Abschreibung.TeilabgangHb.cs
        DegressivGenau = 20, // guess: appended for 015 UebernahmeAfaWirtschaftsgutCollection.cs
        DegressivPercent = 21, // guess: appended for 015 Abschreibung.NeuUmbuchungHb.cs
        Degressiv_Immer = 22, // guess: appended for 015 AfaAbschreibungsZeileEStG.cs
        DegressiveIndividual = 23, // guess: appended for 015 AbschreibungHB.cs
        DegressiveLk = 24, // guess: appended for 015 AfaWirtschaftsgut.AfaArt.cs
        Doppelndlk = 25, // guess: appended for 015 AfaWirtschaftsgut.AfaArt.cs
        Fallend = 26, // guess: appended for 015 AfaWgPositionCollection.cs
        GESAMT = 27, // guess: appended for 015 Abschreibung.AfaBuchungSb.cs
        GWG = 28, // guess: appended for 015 Abschreibung.UpdateAfaBuchungSb.cs, Abschreibung.BerechneSb.cs ...
        Gebaeudelinear = 29, // guess: appended for 015 Abschreibung.ZugangSb.cs
        IndividuelleRestnutzung = 30, // guess: appended for 015 Linear.cs
        KeineAfaFolgejahre = 31, // guess: appended for 015 AfaWirtschaftsgut.FuerMonatBerechnung.cs
        KeineBuchung = 32, // guess: appended for 015 AfaBuchungBilanzFibuManager.CreateAfaFibu.cs
        KeineFolgejahre = 33, // guess: appended for 015 AfaWirtschaftsgut.VerdichtungParentSb.cs
        LinDegr = 34, // guess: appended for 015 Abschreibung.KalkAbschreibungSb.cs
        LinearPercent = 35, // guess: appended for 015 Abschreibung.NeuUmbuchungHb.cs
        Linear_Deg = 36, // guess: appended for 015 Abschreibung.AbschreibungSb.cs
        LineareIndividuel = 37, // guess: appended for 015 AbschreibungHB.cs
        NachgeholteAfa = 38, // guess: appended for 015 DegressivLinear.cs
        Normal = 39, // guess: appended for 015 Degressiv.cs
        NormaleAfa = 40, // guess: appended for 015 DegressivLinear.cs
        Proportional = 41, // guess: appended for 015 AfaAbschreibungsZeile.cs
        SofortAufwand = 42, // guess: appended for 015 Abschreibung.cs
        Sofortabschreibung = 43, // guess: appended for 015 Abschreibung.AbschreibungHb.cs, Abschreibung.BerechneHb.cs
        SofortigeVollAbschreibung = 44, // guess: appended for 015 Abschreibung.VollabgangHb.cs
        Sonder = 45, // guess: appended for 015 Abschreibung.AhkMinderungSb.cs
        SonderAfa_ohne_DIP = 46, // guess: appended for 015 AfaBuchungSbCollection.cs
        TorderelWieVorjahr = 47, // guess: appended for 015 AfaWgPositionCollection.cs
        Umbuchung = 48, // guess: appended for 015 AfaWirtschaftsgut.AfaArt.cs
        Zyklen = 49, // guess: appended for 015 AfaWgPositionCollection.cs
        _Monatliche = 50, // guess: appended for 015 Abschreibung.BerechneHb.cs
        geringwertig = 51, // guess: appended for 015 Abschreibung.BerechneSbMonatlich.cs
        linFolgeDegr = 52, // guess: appended for 015 Abschreibung.UpdateAhkMinderungHb.cs
        linFolgeLin = 53, // guess: appended for 015 Abschreibung.UpdateAhkMinderungHb.cs
        rest = 54, // guess: appended for 015 Abschreibung.UpdateAhkMinderungHb.cs
        tatsandschAbschreibung = 55, // guess: appended for 015 Abschreibung.VollabgangSb.cs
        PolErmittelt = 56, // guess: appended for 015 AfaExportManager.cs
        UeberprueftNachModernisierung = 57, // guess: appended for 015 Abschreibung.UpdateAhkMinderungSb.cs
        OhneAfa = 58, // guess: 015 AfaBuchungBilanzManager.WgTransfer.cs links a year's AfA to its posting unless it is OhneAfa; it was pointed at Keine, which Linear sets on every amount, so no straight-line AfA was linked
    }
    
    /// <summary>
    ///AFA Erstes Jahr
    ///ERSTES_JAHR
    ///0:"UNDEFINIERT ")
    ///1:"VEREINFACHUNG")
    ///2:"ZEITANTEILIG")
    ///3:"BEGINN WIRTSCHAFTSJAHRES"///</summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaErstesJahr {
        
        /// <summary>
        ///Unbekannt
        ///</summary>
        Unbekannt = 0,
        
        /// <summary>
        ///Vereinfachung
        ///</summary>
        Vereinfachung = 1,
        
        /// <summary>
        ///Zeitanteilig
        ///</summary>
        Zeitanteilig = 2,
        
        /// <summary>
        ///Beginn Wirtschaftsjahr
        ///</summary>
        [global::System.ComponentModel.DescriptionAttribute("Beginn Wirtschaftsjahr")]
        BeginnWirtschaftsjahr = 3,
        Ganz = 4, // guess: appended for 015 Degressiv.cs
        Ganzes = 5, // guess: appended for 015 AfaWgEstBereich.cs
        MINDERUNG_DER_ANSCHAFFUNGSKOSTEN = 6, // guess: appended for 015 Abschreibung_GenerateZeileSb.cs
        Manuell = 7, // guess: appended for 015 Linear.cs
        Mindestabschreibung = 8, // guess: appended for 015 AfaWirtschaftsgut.Abzuschreiben.cs
        Mitte = 9, // guess: appended for 015 Abschreibung.SonderAfaSb.cs
        MonatsGenauerVerteilungszeitraum = 10, // guess: appended for 015 Abschreibung.GenerateZeileHb.cs
        PERIODENGERECHT = 11, // guess: appended for 015 Abschreibung_GenerateZeileSb.cs
        VoellePeriode = 13, // guess: appended for 015 Abschreibung.TeilabgangHb.cs
        Voll = 14, // guess: appended for 015 AfaWgKonto.cs
        ZeitanteiligHalbjarigSchlussbet = 15, // guess: appended for 015 ImportWirtschaftsgut.cs
        vollstaendig = 16, // guess: appended for 015 UebernahmeAfaWirtschaftsgutCollection.cs
    }
    
    /// <summary>
    /// The member values are stored numbers, so renumbering changes the meaning of data already
    /// saved.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaErinnerungswert {
        
        /// <summary>
        /// Unbekannt has no DescriptionAttribute, so the converter falls back to the member name.
        /// The same fallback applies to every member shown here without one.
        /// </summary>
        Unbekannt = 0,
        
        /// <summary>
        /// The numbers do not follow the amounts: man1Eur is 1 but stands for "1,00 EUR", and
        /// man0Eur is 2 for "0,00 EUR". Go by the name, not the number, when mapping an amount.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("1,00 EUR")]
        man1Eur = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("0,00 EUR")]
        man0Eur = 2,
        
        /// <summary>
        /// This is for a value entered by hand, so no fixed amount is tied to it.
        /// </summary>
        Manuell = 3,
        AnschaffungsKosten = 4, // guess: appended for 015 Abschreibung.AbschreibungSb.cs
        Bruttoabgang = 6, // guess: appended for 015 Abschreibung.VollabgangHb.cs
        Bruttozeitwert = 7, // guess: appended for 015 Abschreibung.VollabgangHb.cs
        DESSAU = 8, // guess: appended for 015 AfaBuchungHbCollection.cs
        EigenReserved = 9, // guess: appended for 015 Abschreibung.NeuUmbuchungHb.cs
        Eigene_Erinnerung = 10, // guess: appended for 015 AfaBuchungSbCollection.cs
        Erinnerung = 13, // guess: appended for 015 Abschreibung.UpdateTeilabgangSb.cs, AfaWirtschaftsgutManager.cs
        Erinnerungswert2 = 14, // guess: appended for 015 UebernahmeAfaWirtschaftsgut.cs
        ErinnerungswertAutomatischEin = 15, // guess: appended for 015 AfaWirtschaftsgut.AfaArt.cs
        EuroWert = 17, // guess: appended for 015 AfaWirtschaftsgut.Buchungsstapel.cs
        Gewoehnlich = 19, // guess: appended for 015 Abschreibung.KalkAbschreibungSb.cs
        HandRbwHB = 20, // guess: appended for 015 Abschreibung.UpdateTeilabgangSb.cs
        InStammdatenErfasst = 21, // guess: appended for 015 AfaWirtschaftsgut.Checks.cs
        KeinErinnerungswert = 23, // guess: appended for 015 Abschreibung.AhkMinderungIabSb.cs
        KeinenWert = 24, // guess: appended for 015 Abschreibung.KalkAbschreibungSb.cs
        LetztenTagZulaessigerNutzung = 25, // guess: appended for 015 Leistung.cs
        MitErinnerungswertEUR = 26, // guess: appended for 015 Abschreibung.AbschreibungHb.cs
        MitRestwert = 27, // guess: appended for 015 Abschreibung.AbschreibungHb.cs
        NieUnterNull = 29, // guess: appended for 015 AbschreibungHB.cs
        NullBuchtAus = 31, // guess: appended for 015 Abschreibung.UpdateTeilabgangSb.cs
        OhneErinnerungswert = 32, // guess: appended for 015 Abschreibung.AbschreibungHb.cs
        PROGRAMM = 33, // guess: appended for 015 AfaBuchungHbCollection.cs
        Restbuchwert = 35, // guess: appended for 015 AfaWirtschaftsgut.Buchungsstapel.cs
        WennVollstaendigAbgewertet = 36, // guess: appended for 015 AbschreibungHB.cs
        ohne = 37, // guess: appended for 015 UebernahmeAfaWirtschaftsgut.cs
        NichtAbschreiben = 38, // guess: appended for 015 WirtschaftsgutConverter.cs
    }
    
    /// <summary>
    /// Each value is a booking kind. Its number is stored, so existing members must keep their
    /// values.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaIabBuchungsart {
        
        /// <summary>
        /// Neu is 0, so an unset booking kind reads as a new IAB, not as unknown.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Neuer IAB")]
        Neu = 0,
        
        /// <summary>
        /// The display text repeats the member name, "IAB IabAbzug", unlike the other members,
        /// which have plain German texts.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("IAB IabAbzug")]
        IabAbzug = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("IAB Hinzurechnung")]
        IabHinzurechnung = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("Aufstockung")]
        Aufstockung = 3,
        
        [global::System.ComponentModel.DescriptionAttribute("Teilweise Rückgängigmachung")]
        TeilwRgm = 4,
        
        [global::System.ComponentModel.DescriptionAttribute("Vollständige Rückgängigmachung")]
        VollRgm = 5,
        
        [global::System.ComponentModel.DescriptionAttribute("Minderungsbetrag")]
        Minderung = 6,
        
        Anschaffung = 7, // guess: appended for AfaAfaIabBuchungCollection.GetSortIndex (015)
        Zugang = 8, // guess: appended for AfaAfaIabBuchungCollection.GetSortIndex (015)
        Afa = 9, // guess: appended for AfaAfaIabBuchungCollection.GetSortIndex (015)
        Abgang = 10, // guess: appended for AfaAfaIabBuchungCollection.GetSortIndex (015)
        Kosten = 11, // guess: appended for AfaAfaIabBuchungCollection.GetSortIndex (015)
        Ertrag = 12, // guess: appended for AfaAfaIabBuchungCollection.GetSortIndex (015)
        SoEinnahme = 13, // guess: appended for AfaAfaIabBuchungCollection.GetSortIndex (015)
        Abzug = 14, // guess: appended for 015 AfaBuchungBilanzManager.Iab.cs
        Hinzurechnung = 15, // guess: appended for 015 AfaBuchungBilanzManager.Iab.cs
        IABUmbucheGruBeantragt = 16, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        IAbUmbucheGruGerechnet = 17, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
    }
    
    /// <summary>
    /// Existing numbers must stay fixed, because they identify the position type of stored items.
    /// </summary>
    [global::System.ComponentModel.DescriptionAttribute("Typisierung von AfA-Positionen")]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaPositionsTyp {
        
        /// <summary>
        /// Unbekannt and Immateriell have no description, so the picker shows the member names as
        /// they are.
        /// </summary>
        Unbekannt = 0,
        
        Immateriell = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Grundstück")]
        Grundstueck = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("Gebäude")]
        Gebaeude = 3,
        
        [global::System.ComponentModel.DescriptionAttribute("Fahrzeuge")]
        Fahrzeug = 4,
        
        [global::System.ComponentModel.DescriptionAttribute("Maschinen")]
        Maschine = 5,
        
        [global::System.ComponentModel.DescriptionAttribute("B&G Ausstattung")]
        BGAusstattung = 6,
        
        /// <summary>
        /// GWG has no description, so it shows as "GWG". The next member, GWGPool, shows as
        /// "GWG-Pool".
        /// </summary>
        GWG = 7,
        
        [global::System.ComponentModel.DescriptionAttribute("GWG-Pool")]
        GWGPool = 8,
        
        [global::System.ComponentModel.DescriptionAttribute("Finanzanlagen")]
        Finanzanlage = 9,
        
        Sonstiges = 10,
        AfAFolgejahreAufGewinnruecklage = 11, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungKonto.cs
        AfaInventar = 12, // guess: appended for 015 UebernahmeAfaWirtschaftsgutCollection.cs
        Befristetes_Nutzungs_und_Nutzungsrecht = 13, // guess: appended for 015 AbschreibungsListenManager.cs
        FinanzanlagenLAufend = 14, // guess: appended for 015 AfaCalculator.cs
        GeringwertigeWirtschaftsgüter = 15, // guess: appended for 015 AfaWgPosition.cs
        GringwertigerWirtschaftsgüterSammelposten = 16, // guess: appended for 015 AfaWgPosition.cs
        GwgSofortAbzugsKonto = 17, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        KFZ = 18, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungSolmeRex.cs
        Konto = 19, // guess: appended for 015 WgFilter.cs
        PoolKonto = 20, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        Unternehmenswert = 21, // guess: appended for 015 AbschreibungsListenManager.cs
    }
    
    /// <summary>
    /// Unbekannt is 0, so an unset asset shows as of unknown mobility.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaWgBeweglichkeit {
        
        Unbekannt = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("bewegliches Wirtschaftsgut")]
        beweglich = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("unbewegliches Wirtschaftsgut")]
        unbeweglich = 2,
        Alle = 3, // guess: appended for 015 AfaWgPositionCollection.cs
    }
    
    /// <summary>
    /// Unbekannt is 0, so an unset asset shows as neither new nor used.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaWgZustand {
        
        Unbekannt = 0,
        
        Neu = 1,
        
        Gebraucht = 2,
        Aktiv = 3, // guess: appended for 015 AfaOnlineManager.cs
    }
    
    /// <summary>
    /// Unbekannt is 0, so an unset salutation shows as "Unbekannt". Herr and Frau have no
    /// descriptions, so they show as their member names.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Anrede {
        
        Unbekannt = 0,
        
        Herr = 1,
        
        Frau = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("Sozietät")]
        Sozietaet = 3,
        
        Kanzlei = 4,
        
        Firma = 5,
        
        [global::System.ComponentModel.DescriptionAttribute("Büro")]
        Buero = 6,
    }
    
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Anzeigebereiche {
        
        /// <summary>
        /// None is 0 with the description "Keine", so an unset display area shows as no area, not
        /// as Immer.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Keine")]
        None = 0,
        
        /// <summary>
        /// This is a plain, sequential enum, not flags. AktivaPassiva (4) is its own value, not
        /// NurAktiva | NurPassiva (2 | 3). Do not combine these values bitwise.
        /// </summary>
        Immer = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Nur Aktiva")]
        NurAktiva = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("Nur Passiva")]
        NurPassiva = 3,
        
        [global::System.ComponentModel.DescriptionAttribute("Aktiva + Passiva")]
        AktivaPassiva = 4,
        
        [global::System.ComponentModel.DescriptionAttribute("GuV")]
        GundV = 5,
        
        [global::System.ComponentModel.DescriptionAttribute("Aktiva + GuV")]
        AktivaGundV = 6,
        
        [global::System.ComponentModel.DescriptionAttribute("Passiva + GuV")]
        PassivaGundV = 7,
        Aktiva = 8, // guess: appended for 087 GliederungCalculator
        Passiva = 9, // guess: appended for 087 GliederungCalculator
        AktivaPnL = 10, // guess: appended for 087 GliederungCalculator
        PassivaPnL = 11, // guess: appended for 087 GliederungCalculator
        BewGwv = 12, // guess: appended for 087 GliederungCalculator
        Unbekannt = 13, // guess: appended for 087 GliederungCalculator
        AktivUndPassiv = 14, // guess: appended for 087 GliederungCalculator
        Dreispaltig = 15, // guess: appended for 087 GliederungCalculator
        GuV2 = 17, // guess: appended for 087 GliederungCalculator
        Arbeitsbilanz = 18, // guess: appended for 087 GliederungCalculator
        Auswertungen = 19, // guess: appended for 087 GliederungCalculator
        Basis = 20, // guess: appended for 087 GliederungCalculator
        Bilanz = 21, // guess: appended for 087 GliederungCalculator
        BilanzGuv = 22, // guess: appended for 087 GliederungCalculator
        BilanzGuv2 = 23, // guess: appended for 087 GliederungCalculator
        FibuGuV = 24, // guess: appended for 087 GliederungCalculator
        // guess: other-version areas the report placeholders name (values appended)
        BilanzAktiv,
        BilanzPassiv,
        BilanzPassivAPA,
        BilanzPosten,
        Ekr,
        Schuldentilgung,
        Bilanz_Beide,
        Bilanz_Aktiv,
        Bilanz_Passiv,
        BilanzUndGuV_Beide,
        BilanzUndGuV_Aktiv,
        BilanzUndGuV_Passiv,
        // guess: other-version areas of 098 KontenExporter's account display (values appended)
        GuVKupvgsStaf1,
        GuVKupvgsStaf2,
        GuVGkvg,
        CFKuerg,
        CFGkrg,
        Aktivagruppen, // guess: appended for 025
        AktivagruppenVorzeichenVerkehrt, // guess: appended for 025
        PassivagruppenVorzeichenVerkehrt, // guess: appended for 025
        StGlAKVorzeichenVerkehrt, // guess: appended for 025
        StGlPVorzeichenVerkehrt, // guess: appended for 025
    }
    
    /// <summary>
    /// Undefiniert is 0, so an unset interruption has no kind.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Arbeitsunterbrechungsarten {
        
        Undefiniert = 0,
        
        Bundeswehr = 1,
        
        Mutterschaft = 2,
        
        Vaterschaft = 3,
    }
    
    /// <summary>
    /// The enum's own description, "Archiv", labels the property in property grids.
    /// </summary>
    [global::System.ComponentModel.DescriptionAttribute("Archiv")]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArchivKennzeichnen {
        
        /// <summary>
        /// None is 0, so an unset archive mark means no archive.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Kein Archiv")]
        None = 0,
        
        /// <summary>
        /// The display text is lowercase, "vallalia", while the member name is capitalised.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("vallalia")]
        Vallalia = 1,
        
        Kanzlei = 2,
        Alle = 5, // guess: appended for 015 AfaBuchungBilanzManager.cs
        MandantNurMandant = 7, // guess: appended for 015 AfaMandantManager.cs
        Dises = 9, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        KanzleiarchivFindenImportieren = 10, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        Aktiv = 12, // guess: appended for 088 BuchungBilanzManager.BerechnungSkonto.cs
        Hauptkonten = 14, // guess: appended for 087 GliederungCalculator
        Echt = 15, // guess: appended for 098 UStVAArchivKontenImporter.cs
        Test = 16, // guess: appended for 098 UStVAArchivKontenImporter.cs
        Basis = 17, // guess: appended for 098 TextanlageFile.cs
        AnlagSachkontoUebernommen, // guess: appended for 025
        Kennzeichnen, // guess: appended for 025
        Specific, // guess: appended for 025
        StandardAndSpecific, // guess: appended for 025
        Ursprungsdatensatz, // guess: appended for 025
    }
    
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArtderBeteiligung {
        
        /// <summary>
        /// Unbekannt is 0 and shows as "Keine Angabe".
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Keine Angabe")]
        Unbekannt = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("persönlich haftender Gesellschafter der OHG")]
        PersHaftenderGesellschafterOHG = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Komplementär")]
        Komplementaer = 2,
        
        Kommanditist = 3,
        
        [global::System.ComponentModel.DescriptionAttribute("sonstiger Mitunternehmer ohne Haftungsbeschränkung")]
        SonstigerMitunternehmerOhneHaftung = 4,
        
        /// <summary>
        /// The name says "Haftend" but the text says "mit Haftungsbeschränkung". Go by the
        /// description when matching the user's choice.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("sonstiger Mitunternehmer mit Haftungsbeschränkung")]
        SonstigerMitunternehmerHaftend = 5,
        
        [global::System.ComponentModel.DescriptionAttribute("Gesellschafter/Gemeinschaft, der nicht Mitunternehmer ist (ohne Haftungsbeschränk" +
            "ung)")]
        GesellschafterOhneHaftung = 6,
        
        [global::System.ComponentModel.DescriptionAttribute("Gesellschafter/Gemeinschaft, der nicht Mitunternehmer ist (mit Haftungsbeschränku" +
            "ng i.S.d. § 15a EStG)")]
        GesellschafterHaftend = 7,
        
        [global::System.ComponentModel.DescriptionAttribute("Treuhänder")]
        Treuhaender = 8,
        
        [global::System.ComponentModel.DescriptionAttribute("Treuhänder, der nur für einen haftungsbeschränkten Treugeber tätig ist")]
        TreuhaenderHaftung = 9,
    }
    
    /// <summary>
    /// The numbers are stored, so Undefiniert must stay at -1 and Einheit at 0.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArtikelArt {
        
        /// <summary>
        /// Undefiniert is -1, not 0, so the default value of an unset ArtikelArt is Einheit (0),
        /// not Undefiniert. A check for an unset article kind must compare against -1.
        /// </summary>
        Undefiniert = -1,
        
        Einheit = 0,
        
        Pauschale = 1,
        
        Auslagenpauschale = 2,
        
        Wert = 3,
        
        Zeit = 4,
        
        Text = 5,
        
        Rabatt = 6,
        
        Vorschuss = 7,
        Tabelle = 8,
        Rollartikel = 9, // guess: appended for 045 CopyManager
    }
    
    /// <summary>
    /// The members pair up as supplier and customer, each with a receipt (Zugang) and an issue
    /// (Abgang), in that order.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArtikelBestandTransfer {
        
        /// <summary>
        /// LieferantZugang is 0, so an unset transfer reads as a supplier receipt, not as an
        /// unknown direction.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Lieferant Zugang")]
        LieferantZugang = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Lieferant Abgang")]
        LieferantAbgang = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Kunde Zugang")]
        KundeZugang = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("Kunde Abgang")]
        KundeAbgang = 3,
    }
    
    /// <summary>
    /// The numbers are stored, so keep the existing members' values.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArtikelKundengruppe {
        
        /// <summary>
        /// This enum has no zero member, so a default-initialised field holds 0, which matches no
        /// named value. The converter then has no description to show for it.
        /// </summary>
        vallalia = 1,
        
        ETAX = 2,
        
        THH = 3,
    }
    
    /// <summary>
    /// The numbers are stored, so keep the existing members' values.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArtikelLeistungsart {
        
        /// <summary>
        /// There is no zero member, so the default value 0 is unnamed. Callers must assign one of 1
        /// to 3 explicitly.
        /// </summary>
        Dienstleistung = 1,
        
        Warenlieferung = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("Online Dienst")]
        OnlineDienst = 3,
    }
    
    /// <summary>
    /// The groups run from Basis (1) to Expert (3), with Sonstiges (4) last.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArtikelProduktgruppe {
        
        /// <summary>
        /// There is no zero member, so the default value 0 falls outside the named range 1 to 4.
        /// </summary>
        Basis = 1,
        
        Standard = 2,
        
        Expert = 3,
        
        Sonstiges = 4,
    }
    
    /// <summary>
    /// StbVV and RGV have no description, so they show as their member names.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArtikelRechengrundlage {
        
        /// <summary>
        /// There is no zero member, so the default value 0 is not a valid Rechengrundlage. The
        /// named values run from 1 to 7.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Menge x Betrag")]
        MengeXBetrag = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Zeit x Betrag")]
        ZeitXBetrag = 2,
        
        Betrag = 3,
        
        StbVV = 4,
        
        RGV = 5,
        
        [global::System.ComponentModel.DescriptionAttribute("lfm x Betrag")]
        LaufenderMeterXBetrag = 6,
        
        Miete = 7,
    }
    
    /// <summary>
    /// Unbekannt is 0. Zehntel and Zwanzigstel are fractions as named, a tenth and a twentieth.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArtikelWertanteil {
        
        Unbekannt = 0,
        
        Zehntel = 1,
        
        Zwanzigstel = 2,
    }
    
    /// <summary>
    /// Flags enum whose only real bits are 1 and 2, so Mandantenauftrag | Unterauftrag = 3 covers
    /// both areas. Kein is hidden from the flags editor by Browsable(false) but stays the value for
    /// no area. New areas must take 4, 8 and so on.
    /// </summary>
    [global::System.FlagsAttribute()]
    [global::System.ComponentModel.EditorAttribute(@"Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(global::System.Drawing.Design.UITypeEditor))]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AuftragFieldBereiche {
        
        /// <summary>
        /// Browsable(false) keeps this zero value out of the flags editor's choices, yet it can
        /// still be assigned in code.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        Kein = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Mandantenaufträge")]
        Mandantenauftrag = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Unteraufträge")]
        Unterauftrag = 2,
        
        /// <summary>Another version's name of Mandantenauftrag.</summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        MdAuftrag = Mandantenauftrag,
    }
    
    /// <summary>
    /// The numbers are stored, so keep the existing members' values when adding types.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AuftragFieldType {
        
        /// <summary>
        /// Text is 0, so an unset field type is treated as free text.
        /// </summary>
        Text = 0,
        
        Ganzzahl = 1,
        
        /// <summary>
        /// The description fixes the format at two decimal places.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Betrag mit 2 Nachkommastellen")]
        Betrag = 2,
        
        /// <summary>
        /// The descriptions give the expected input formats: tt.mm.jjjj, mm.jjjj and jjjj.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Datum (tt.mm.jjjj)")]
        Datum = 3,
        
        [global::System.ComponentModel.DescriptionAttribute("Monat und Jahr (mm.jjjj)")]
        MonatJahr = 4,
        
        [global::System.ComponentModel.DescriptionAttribute("Jahreszahl (jjjj)")]
        Jahr = 5,
        
        [global::System.ComponentModel.DescriptionAttribute("Kontrollkästchen")]
        CheckBox = 6,
    }
    
    /// <summary>
    /// The enum's description, "Automatische Fortschreibung", labels the property in property
    /// grids.
    /// </summary>
    [global::System.ComponentModel.DescriptionAttribute("Automatische Fortschreibung")]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AuftragFortschreibung {
        
        /// <summary>
        /// Keine is 0, so an unset order carries nothing forward automatically.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Keine automatische Fortschreibung")]
        Keine = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Ohne Plandaten")]
        OhnePlan = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Plan-Daten des vorigen Zeitraums")]
        PlanVorZR = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("Ist-Daten des vorigen Zeitraums")]
        IstVorZR = 3,
    }
    
    /// <summary>
    /// The intervals run from Tag (1) to Jahr (5) in order of length.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AuftragIntervall {
        
        /// <summary>
        /// Kein is 0, so an unset interval means no repetition.
        /// </summary>
        Kein = 0,
        
        Tag = 1,
        
        Woche = 2,
        
        Monat = 3,
        
        Quartal = 4,
        
        Jahr = 5,
    }
    
    /// <summary>
    /// The enum's description, "Priorität", labels the property in property grids.
    /// </summary>
    [global::System.ComponentModel.DescriptionAttribute("Priorität")]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AuftragPriority {
        
        /// <summary>
        /// Priority is ordered by its underlying number: Niedrig -1 &lt; Normal 0 &lt; Hoch 1.
        /// Normal is the default because it is 0. Keep this order if you add levels, so that
        /// comparisons and sorting by value stay correct.
        /// </summary>
        Niedrig = -1,
        
        Normal = 0,
        
        Hoch = 1,
    }
    
    /// <summary>
    /// The numbers are stored, so a new status must take a new number, not be slotted into the
    /// middle.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AuftragStatus {
        
        /// <summary>
        /// Browsable(false) hides Unbekannt from pickers, so users cannot choose it. It is still
        /// the default value of an unset field, because it is 0.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("unbekannt")]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        Unbekannt = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("geplant")]
        Geplant = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("offen")]
        Offen = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("in Arbeit")]
        InArbeit = 3,
        
        [global::System.ComponentModel.DescriptionAttribute("fertig")]
        Fertig = 4,
        
        [global::System.ComponentModel.DescriptionAttribute("abgerechnet")]
        Abgerechnet = 5,
        
        [global::System.ComponentModel.DescriptionAttribute("unterbrochen")]
        Unterbrochen = 6,
        
        [global::System.ComponentModel.DescriptionAttribute("abgebrochen")]
        Abgebrochen = 7,
        
        [global::System.ComponentModel.DescriptionAttribute("ohne Berechnung")]
        OhneBerechnung = 8,
    }
    
    /// <summary>
    /// The enum's description, "Zeitraumstyp", labels the property in property grids.
    /// </summary>
    [global::System.ComponentModel.DescriptionAttribute("Zeitraumstyp")]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AuftragZRType {
        
        /// <summary>
        /// Date is 0, so an unset period type is a plain date. The other members have German names,
        /// but this one is English; its text is "Datum".
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Datum")]
        Date = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Monat und Jahr")]
        MonatJahr = 1,
        
        Quartal = 2,
        
        Jahr = 3,
    }
    
    /// <summary>
    /// There are three ways to apply the expense flat rate: none, per item, or as a sum.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AuslagenPauschaleArt {
        
        /// <summary>
        /// None is 0 with the text "Keine".
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Keine")]
        None = 0,
        
        Einzeln = 1,
        
        Summe = 2,
    }
    
    /// <summary>
    /// The enum's description labels the property in property grids.
    /// </summary>
    [global::System.ComponentModel.DescriptionAttribute("BeratungsManager Tabellen Herkunft")]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BMTabellenHerkunft {
        
        /// <summary>
        /// vallalia is 0, so an unset table origin reads as the first origin, not as Kanzlei.
        /// </summary>
        vallalia = 0,
        
        Kanzlei = 1,
        
        // guess: appended for EditVorlagenBMControl
        Mandant = 2,
    }
    
    /// <summary>
    /// Flags enum that records which program parts were started. Starting Stammdaten and Anlag
    /// gives 1 + 4 = 5. None = 0 means no part was started, and its description reads
    /// "Undefiniert". Keep every new member a power of two above 8, so 16 comes next.
    /// </summary>
    [global::System.FlagsAttribute()]
    [global::System.ComponentModel.EditorAttribute(@"Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(global::System.Drawing.Design.UITypeEditor))]
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BackupProgrammstartEnum {
        
        [global::System.ComponentModel.DescriptionAttribute("Undefiniert")]
        None = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Stammdaten wurde aufgerufen")]
        Stammdaten = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Steuern wurde aufgerufen")]
        Steuern = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("Anlag wurde aufgerufen")]
        Anlag = 4,
        
        [global::System.ComponentModel.DescriptionAttribute("Abschluss wurde aufgerufen")]
        Abschluss = 8,
    }
    
    /// <summary>
    /// The numbers are stored, so keep the existing members' values.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Bankverwendung {
        
        /// <summary>
        /// Unbekannt is 0, so an unset bank use is unknown.
        /// </summary>
        Unbekannt = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Behörden")]
        Behoerden = 1,
        
        Rechnungslastschrift = 2,
        
        Lohn = 3,
        
        [global::System.ComponentModel.DescriptionAttribute("Pauschalen und Abschläge")]
        Pauschalen = 4,
        
        Steuern = 5,
    }
    
    /// <summary>
    /// There are three voucher position modes: none, tax-sum rows, or detail positions.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BelegPositionenVerwendung {
        
        /// <summary>
        /// KeinePositionen is 0, so an unset voucher records no positions.
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Keine Positionen")]
        KeinePositionen = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Erfassung von Steuer-Summen-Zeilen")]
        SummenPositionen = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Erfassung von Belegpositionen")]
        DetailPositionen = 2,
        
        // The names the workflow parts (106, 107, 108) use for the same three uses.
        [global::System.ComponentModel.BrowsableAttribute(false)] None = KeinePositionen,
        [global::System.ComponentModel.BrowsableAttribute(false)] NurEineBuchung = KeinePositionen,
        [global::System.ComponentModel.BrowsableAttribute(false)] EinPosition = KeinePositionen,
        [global::System.ComponentModel.BrowsableAttribute(false)] Summenrechnen = SummenPositionen,
        [global::System.ComponentModel.BrowsableAttribute(false)] EineBuchungProPosition = DetailPositionen,
        [global::System.ComponentModel.BrowsableAttribute(false)] JedePositionEinBuchungssatz = DetailPositionen,
    }
    
    /// <summary>
    /// Undefiniert is 0, followed by three account kinds.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BerechnungsvorlagenKontenart {
        
        /// <summary>
        /// Undefiniert is 0, so an unset account kind is undefined.
        /// </summary>
        Undefiniert = 0,
        
        Sachkonten = 1,
        
        Debitoren = 2,
        
        Kreditoren = 3,
    }
    
    /// <summary>
    /// Undefiniert is 0, followed by three data sources.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BerechnungsvorlagenQuelle {
        
        /// <summary>
        /// Undefiniert is 0, so an unset source is undefined. The other sources are marked in their
        /// texts as "(Access)".
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Undefiniert")]
        Undefiniert = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Finanzbuchhaltung (Access)")]
        Finanzbuchhaltung = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Handelsbilanz (Access)")]
        Handelsbilanz = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("Steuerbilanz (Access)")]
        Steuerbilanz = 3,
    }
    
    /// <summary>
    /// Undefiniert is 0, followed by two row kinds.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BerechnungsvorlagenZeilenArt {
        
        /// <summary>
        /// Undefiniert is 0, so an unset row kind takes its values from neither account mapping nor
        /// a formula.
        /// </summary>
        Undefiniert = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Werte aus Kontenzuordnung")]
        Konten = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Werte aus Formelaufbau")]
        Formel = 2,
    }
    
    /// <summary>
    /// The numbers are stored, so keep the existing members' values.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BerichtInhaltsverzeichnis {
        
        /// <summary>
        /// Standard is 0. Only Modus1 has a description, "Mit Zeilenabstand", so Modus2 and Modus3
        /// show as their member names.
        /// </summary>
        Standard = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Mit Zeilenabstand")]
        Modus1 = 1,
        
        Modus2 = 2,
        
        Modus3 = 3,
    }
    
    /// <summary>
    /// Undefiniert is 0, followed by three kinds of employment.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Beschaeftigungsverhaeltnisse {
        
        /// <summary>
        /// Undefiniert is 0, so an unset employment is undefined.
        /// </summary>
        Undefiniert = 0,
        
        Angestellt = 1,
        
        Zeitvertrag = 2,
        
        Praktikum = 3,
    }
    
    /// <summary>
    /// The numbers are stored, so a new group must take 11 or higher.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Bestandsgruppe {
        
        /// <summary>
        /// Undefiniert is 0. The other members run from 1 to 10 in alphabetical order of their
        /// names.
        /// </summary>
        Undefiniert = 0,
        
        [global::System.ComponentModel.DescriptionAttribute("Ackerbau, Futterbau, Viehhaltung")]
        AckerbauFutterbauViehhaltung = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Bürgschaften")]
        Buergschaften = 2,
        
        Darlehen = 3,
        
        Fuhrpark = 4,
        
        Gartenbau = 5,
        
        Hypotheken = 6,
        
        [global::System.ComponentModel.DescriptionAttribute("Kleine Hochsee- und Küstenfischerei")]
        KleineHochseeKuestenfischerei = 7,
        
        Obstbau = 8,
        
        Versicherungen = 9,
        
        Weinbau = 10,
    }
    
    /// <summary>
    /// Sonderbilanz has no description, so it shows as its member name.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Bilanzart {
        
        /// <summary>
        /// Unbekannt is 0, so an unset balance sheet kind is unknown. Negativbilanz shows as
        /// "Negative Ergänzungsbilanz".
        /// </summary>
        Unbekannt = 0,
        
        Sonderbilanz = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("Ergänzungsbilanz")]
        Ergaenzungsbilanz = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("Negative Ergänzungsbilanz")]
        Negativbilanz = 3,
    }
    
    /// <summary>
    /// The numbers are stored, so keep the existing members' values.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BilanzmgrStatus {
        
        /// <summary>
        /// System is 0, so an unset status is System, not a manual state. Every other member is a
        /// manual state.
        /// </summary>
        System = 0,
        
        /// <summary>
        /// The text drops the "Manuell" prefix and shows only "Fertig".
        /// </summary>
        [global::System.ComponentModel.DescriptionAttribute("Fertig")]
        ManuellFertig = 1,
        
        [global::System.ComponentModel.DescriptionAttribute("In Arbeit")]
        ManuellInArbeit = 2,
        
        [global::System.ComponentModel.DescriptionAttribute("nicht relevant")]
        ManuellNichtRelevant = 3,
    }
}
