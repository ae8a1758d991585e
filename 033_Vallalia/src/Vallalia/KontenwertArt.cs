using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Fibu has no Description and shows its member name; Bilanz is the commercial balance and
    /// BilanzST the tax balance.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum KontenwertArt
    {
        [Description("Keine")]
        None = 0,
        Fibu,
        [Description("Handelsbilanz")]
        Bilanz,
        [Description("Steuerbilanz")]
        BilanzST,
        EBWert = 4, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        GuVWert = 5, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        UmbuchungsWert = 6, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        Netto = 7, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        Endkorrektur = 8, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        Debitor = 9, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        Kreditor = 10, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        StbH = 12, // guess: appended for 088 BuchungBilanzManager.CheckDoCalculation.cs
        Jahresabschluss = 13, // guess: appended for 087 GliederungCalculator
        Monatsabschluss = 14, // guess: appended for 087 GliederungCalculator
        Saldo = 15, // guess: appended for 087 GliederungCalculator
        SummeAlle = 16, // guess: appended for 087 GliederungCalculator
        SummeOhneEBSaldoaenderungen = 17, // guess: appended for 087 GliederungCalculator
        SummeOhneEBUmbuchungen = 18, // guess: appended for 087 GliederungCalculator
        Abschreibungskonto = 19, // guess: appended for 032 AfaAuswertungHelper
        UrsprungswertUebernommen = 20, // guess: appended for 032 AfaAuswertungHelper
        Zusatzrechnung = 21, // guess: appended for 088 SaldenverprobungManager
        // guess: other-version value kinds the placeholders name (values appended)
        SaldoInklVorlaeufige,
        MH1,
        MH2,
        JB,
        SaldoVorSummenAbschluss, // guess: appended for 025
        SummenSalden, // guess: appended for 025
        Buchungssaldo, // guess: appended for 025
        BuchungsumsatzAlleBuchungen, // guess: appended for 025
        BilanzAlt, // guess: appended for 025
        BilanzNeu, // guess: appended for 025
        Statistik, // guess: appended for 025
        Jahrumsatz, // guess: appended for 025
        Kasse, // guess: appended for 025
        BilanzBuchhandelsrechtlich, // guess: appended for 025
        Saldosumme, // guess: appended for 025
        EaBilanz, // guess: appended for 025
        Endstand, // guess: appended for 025
        Zentralbilanz, // guess: appended for 025
    }
}
