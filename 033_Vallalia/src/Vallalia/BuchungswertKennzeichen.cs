using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Values are explicit, 0 is Unbekannt; JVZ, UMB, EB and BP are the member names, the labels
    /// give the readable text.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungswertKennzeichen
    {
        Unbekannt = 0,
        // guess: the planned values of 068's booking window (budget bookings beside the actual ones, JVZ and UMB) and the
        // reductions of both, numbers above the highest used
        Plan = 101,
        IstMinderung = 103,
        PlanMinderung = 104,
        [Description("Jahresverkehrszahl")]
        JVZ = 1,
        [Description("Umbuchung")]
        UMB = 2,
        [Description("EB-Wert")]
        EB = 3,
        [Description("Umbuchung Betriebsprüfung")]
        BP = 4,
        Absolutwert = 5, // guess: appended for 015 AfaBuchungBilanzFibuManager.CreateAfaFibu.cs
        AnlagenSteuerbilyBetrag = 6, // guess: appended for 015 AfaBuchungBilanzManager.WgTransfer.cs
        Brutto = 7, // guess: appended for 015 AbschreibungsListenManager.cs
        Buchwert = 8, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungSolmeRex.cs
        Einzelbuchung = 9, // guess: appended for 015 AfaBuchungBilanzManager.cs
        Mandantenwaehrung = 10, // guess: appended for 015 AfaBuchungBilanzFibuManager.AfaFibuSolmeRex.cs
        Soll = 11, // guess: appended for 015 AfaBuchungBilanzManager.JaAbschreibung.cs
        Steuerrecht = 12, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        Vorsteuer = 13, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungKonto.cs
        Wert = 14, // guess: appended for 015 AfaBuchungBilanzManager.Iab.cs
        absolut = 15, // guess: appended for 015 AfaBuchungBilanzManager.ManuelleAfaKorrektur.cs
        ii = 16, // guess: appended for 015 AfaWirtschaftsgut.cs
        Jahresveraenderung = 17, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        EnderartInBilanzUndGuv = 18, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        EnderartInBilanzAlsUmbuchung = 19, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        Eroeffnungsbilanzwert = 20, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        AFA = 21, // guess: appended for 088 BuchungBilanzManager.LoadBuchungenBilanz.cs
        AK = 22, // guess: appended for 088 BuchungBilanzManager.LoadBuchungenBilanz.cs
        Sollwert = 23, // guess: appended for 088 BuchungBilanzManager.MultiBuchungVerrechnung.cs
        Buchungsbetrag = 24, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        Netto = 25, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        Buchung_UmbuchungErfassungKostenrechnung = 26, // guess: appended for 088 BuchungBilanzManager.ValidateKonten.cs
        Buchung_UmbuchungErfassung = 27, // guess: appended for 088 BuchungBilanzManager.ValidateKonten.cs
        Steuerlatent = 28, // guess: appended for 088 BuchungBilanzManager.Splitting.cs
        Erfassungshilfe = 29, // guess: appended for 088 BuchungBilanzManager.Splitting.cs
        Bilanz = 30, // guess: appended for 088 BuchungBilanzManager.CheckDoCalculation.cs
        Gebucht = 31, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        UmbuchungJVZ = 32, // guess: appended for 088 BuchungBilanzManager.CheckBerechnung.cs
        Haben = 33, // guess: appended for 088 BuchungBilanzManager.CheckBerechnung.cs
        AbschreibungSozial = 34, // guess: appended for 088 BuchungBilanzManager.CheckBerechnung.cs
        OPoSeldo = 35, // guess: appended for 090 BuchungUtils
        OPoSeldoEEuro = 36, // guess: appended for 090 BuchungUtils
        Direkt = 37, // guess: appended for 088 SaldenverprobungManager
        Anlagenzugaenge = 38, // guess: appended for 088 SaldenverprobungManager
        Anlagenabgaenge = 39, // guess: appended for 088 SaldenverprobungManager
        KeinSaldo = 40, // guess: appended for 090 BuchungMaskeBaseManagement
        Anlage, // guess: appended for 025
        EBR, // guess: appended for 025
        TeilGemeinsamMit = 44, // guess: appended for 025
        Ubertrag, // guess: appended for 025
    }
}
