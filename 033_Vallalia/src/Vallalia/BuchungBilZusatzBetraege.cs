using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Members without a Description attribute show their own name in lists. Values are implicit,
    /// so inserting a member shifts every later value; append only.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungBilZusatzBetraege
    {
        Undefiniert = 0,
        Steuer,
        [Description("Skonto (alt)")]
        SkontoFalsch,
        [Description("fällige Steuer")]
        SteuerF,
        [Description("nicht fällige Steuer")]
        SteuerNF,
        [Description("EU Umsatzsteuer")]
        SteuerUST,
        [Description("EU Vorsteuer")]
        SteuerVST,
        [Description("Steuer auf Skonto (alt)")]
        SkontoSteuerFalsch,
        [Description("Umbuchung Vorsteuer")]
        UmbVSt,
        [Description("Umbuchung Netto")]
        UmbNetto,
        [Description("Umbuchung Brutto")]
        UmbBrutto,
        [Description("Steuer auf Umbuchung Brutto")]
        UmbBruttoSteuer,
        [Description("Umbuchung Vorsteuer G-Konto")]
        UmbVStGKonto,
        [Description("Umbuchung Netto G-Konto")]
        UmbNettoGKonto,
        [Description("Umbuchung Brutto G-Konto")]
        UmbBruttoGKonto,
        [Description("Steuer auf G-Konto Umbuchung Brutto")]
        UmbBruttoSteuerGKonto,
        [Description("Skonto")]
        SkontoRichtig,
        [Description("Steuer auf Skonto")]
        SkontoSteuerRichtig,
        [Description("Skonto G-Konto")]
        SkontoGKontoRichtig,
        SkontoGKontoFalsch,
        Waehrung = 20, // guess: appended for 088 BuchungBilanzManager.Korrekturen.cs
        Waehrungskurs = 21, // guess: appended for 088 BuchungBilanzManager.Korrekturen.cs
        Waehrungsbetrag = 22, // guess: appended for 088 BuchungBilanzManager.Korrekturen.cs
        SkontiUmsatzsteuer = 23, // guess: appended for 088 BuchungBilanzManager.Korrekturen.cs
        SkontiVorsteuer = 24, // guess: appended for 088 BuchungBilanzManager.Korrekturen.cs
        Gegenbuchung = 25, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        AbzugSkonto = 28, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        RueckbezahlungSkonto = 29, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        GbpTrans = 30, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        GbpTransWeiter = 31, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        VstAbzug = 34, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        VstAbzugMitteilung = 35, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        VstAbzugWeiter = 36, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        VstAbzugMitteilungWeiter = 37, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        SonstigeSteuern = 38, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        Steuerrueckstellung = 39, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        Steuerabgrenzung = 40, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        Steuerpflicht13b = 41, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        FnfBtrStFKto = 42, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        FnfBtrStFKto_VortragKto = 43, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        SteuerBetrag = 44, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        SkontoBtrPVKSolmerex = 45, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        EErwStBetrag = 46, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        EErwEStBetrag = 47, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        ZBetragUst = 60, // guess: appended for 088 BuchungBilanzManager.CheckBerechnung.cs
        ReverseChargeIgSonstigeLeistung = 61, // guess: appended for 090 BuchungUtils
        GesamtBetrag = 62, // guess: appended for 089 AbgrGenerator.cs
        GesamtBetragEU = 63, // guess: appended for 089 AbgrGenerator.cs
        Steuer19Betrag = 64, // guess: appended for 089 AbgrGenerator.cs
        Steuer7Betrag = 65, // guess: appended for 089 AbgrGenerator.cs
        MwStSatz1 = 66, // guess: appended for 089 AbgrGenerator.cs
        MwStSatz2 = 67, // guess: appended for 089 AbgrGenerator.cs
        MwStSatz3 = 68, // guess: appended for 089 AbgrGenerator.cs
        MwStSatz4 = 69, // guess: appended for 089 AbgrGenerator.cs
        MwSt19Ges = 70, // guess: appended for 089 AbgrGenerator.cs
        MwSt7Ges = 71, // guess: appended for 089 AbgrGenerator.cs
        BetragOsi_BseIntrahandel = 72, // guess: appended for 088 ExternBuchungManager (intra-trade amount whose sign follows the debtor/creditor side)
        UmSt7, // guess: appended for 025
        EmpfSonstige, // guess: appended for 025
    }
}
