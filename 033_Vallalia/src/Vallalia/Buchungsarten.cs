using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Numbering starts at 1; 0 (Undefiniert) marks an unset value.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum Buchungsarten
    {
        Undefiniert = 0, // guess: appended for AfaBuchungBilanzManager (015): the unset value 0 named
        Fibu = 1,
        JVZ,
        Handelsbilanz,
        Steuerbilanz,
        Dauerbuchung,
        Zahlungsreihe = 6, // guess: appended for AfaAccessAfaBuchung (015)
        Erfassung = 7, // guess: appended for AfaAccessAfaBuchung (015)
        Uebergabeprotokoll = 9, // guess: appended for AfaAccessAfaBuchung (015)
        Manuell = 10, // guess: appended for AfaCalculator/AfaBuchungBilanzFibuManager (015): posting entered by hand
        Auto = 11, // guess: appended for AfaCalculator (015): posting calculated by the program
        Automatisch = 12, // guess: appended for AfaCalculator (015): an automatic origin told apart from Auto there
        Abgang = 13, // guess: appended for 015 WgFilter.cs
        Abnutzungsbuchung = 14, // guess: appended for 015 Abschreibung.24.cs
        AbschlussStEst = 15, // guess: appended for 015 AfaBuchungsChecker.cs
        Abschreibung = 16, // guess: appended for 015 Abschreibung.11.cs, Abschreibung.20.cs ...
        AbschreibungSbvermoegen = 17, // guess: appended for 015 AfaAfaBuchungEstManager.cs
        AbschreibungselementeDIP = 18, // guess: appended for 015 AfaBuchungSbCollection.cs
        Abschreibungssimulation = 19, // guess: appended for 015 AfaBuchungSbCollection.cs
        AeWg = 20, // guess: appended for 015 AfaBuchungBilanzFibuManager.2.cs
        AfA = 21, // guess: appended for 015 AfaBuchungBilanzFibuManager.4.cs, AfaBuchungBilanzFibuManager.8.cs ...
        AfaArchivBuchungsart = 24, // guess: appended for 015 BuchenInstanzCreator.cs
        AfaArchivJvzBuchungsart = 25, // guess: appended for 015 BuchenInstanzCreator.cs
        AfaBuchung = 26, // guess: appended for 015 AfaWirtschaftsgut.5.cs
        AfaJvzBuchungsart = 28, // guess: appended for 015 BuchenInstanzCreator.cs
        AfaOriginaerbuchung = 29, // guess: appended for 015 Abschreibung.9.cs
        Anlag = 30, // guess: appended for 015 AfaBuchungsChecker.cs
        AnlagStEst = 31, // guess: appended for 015 AfaBuchungsChecker.cs
        AnlagenZugang = 32, // guess: appended for 015 WgFilter.cs
        Anlagenverwaltung = 33, // guess: appended for 015 AfaBuchungSbCollection.cs
        AnschaffungSbvermoegen = 34, // guess: appended for 015 AfaAfaBuchungEstManager.cs
        Aufholung = 35, // guess: appended for 015 Abschreibung.19.cs, Abschreibung.2.cs
        AuthAP = 36, // guess: appended for 015 AfaPositionenManager.6.cs
        AuthCP1 = 37, // guess: appended for 015 AfaPositionenManager.6.cs
        Automatik = 38, // guess: appended for 015 AfaBuchungBilanzFibuManager.5.cs
        BA = 39, // guess: appended for 015 AfaPositionenManager.7.cs
        BE = 40, // guess: appended for 015 AfaPositionenManager.7.cs
        BUCHUNG = 41, // guess: appended for 015 Abschreibung_GenerateZeileSb.cs
        Bilanz = 42, // guess: appended for 015 Abschreibung.10.cs
        Bilanzbuchung = 43, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        Buchung_Bil = 44, // guess: appended for 015 AfABuchungenConverter.cs
        Buchung_SonBil = 45, // guess: appended for 015 AfABuchungenConverter.cs
        Buchung_Stb = 46, // guess: appended for 015 AfABuchungenConverter.cs
        BuchungsProg = 47, // guess: appended for 015 AfaWirtschaftsgut.2.cs
        BuchungsProgSb = 48, // guess: appended for 015 AfaWirtschaftsgut.2.cs
        Debitoren = 49, // guess: appended for 015 afabuchenexternmanager.cs
        ETGFibuZeitraum = 51, // guess: appended for 015 AfaBuchungHbCollection.cs
        Eingang = 52, // guess: appended for 015 AfaWirtschaftsgut.11.cs
        Einlagen = 53, // guess: appended for 015 WgFilter.cs
        Ergaenzung = 54, // guess: appended for 015 Abschreibung.10.cs
        Ford = 55, // guess: appended for 015 AfaBuchungBilanzFibuManager.9.cs
        Forecasting = 56, // guess: appended for 015 Abschreibung.27.cs
        GasCP2 = 57, // guess: appended for 015 AfaPositionenManager.6.cs
        Gebaeude_Abschreibung = 58, // guess: appended for 015 Linear.cs
        HandelsrechtlicheAfa = 59, // guess: appended for 015 AfaWirtschaftsgut.cs
        Haupt = 60, // guess: appended for 015 Abschreibung.10.cs
        Importiert = 61, // guess: appended for 015 AfaBuchungBilanzFibuManager.3.cs
        Interne = 62, // guess: appended for 015 AfaWirtschaftsgut.3.cs
        JahresbuchungVorjahr = 64, // guess: appended for 015 AfaWirtschaftsgut.4.cs
        Jahreswechsel = 65, // guess: appended for 015 AfaWirtschaftsgut.2.cs
        Jahreswert = 66, // guess: appended for 015 Abschreibung.25.cs
        Kassa = 67, // guess: appended for 015 afabuchenexternmanager.cs
        Korrektur = 68, // guess: appended for 015 Abschreibung.10.cs
        Künstlich = 69, // guess: appended for 015 AfaWirtschaftsgut.11.cs
        Normal = 70, // guess: appended for 015 Abschreibung.2.cs
        Online = 71, // guess: appended for 015 Abschreibung.16.cs
        Personal = 72, // guess: appended for 015 afabuchenexternmanager.cs
        Planwerte = 73, // guess: appended for 015 AfaWirtschaftsgut.10.cs
        Prognose = 74, // guess: appended for 015 Abschreibung.13.cs
        Programmfunktion = 75, // guess: appended for 015 AfaWirtschaftsgut.11.cs
        Sachkonten = 76, // guess: appended for 015 afabuchenexternmanager.cs
        SonderAfa = 77, // guess: appended for 015 AfaWirtschaftsgut.cs
        Sonderbilanzbuchung = 78, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        SteuerlicheAfa = 79, // guess: appended for 015 AfaWirtschaftsgut.cs
        SteuerlicheBuchung = 80, // guess: appended for 015 AfaWirtschaftsgut.5.cs
        SteuernC = 81, // guess: appended for 015 AfaBuchungBilanzManager.3.cs
        System = 82, // guess: appended for 015 Abschreibung.18.cs
        Vollbuchfuehrung = 83, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        VorgabeZeileFibu = 84, // guess: appended for 015 Abschreibung.20.cs
        Wirtschaftsguttabelle = 85, // guess: appended for 015 AfaBuchungHbCollection.cs
        ZeitraumAbschreibungen = 86, // guess: appended for 015 Abschreibung.25.cs
        Zugang = 87, // guess: appended for 015 AfaWgKonto.cs
        buGabe = 88, // guess: appended for 015 Abschreibung.23.cs
        manuelle_Aktivierung = 89, // guess: appended for 015 AfaBuchungBilanzManager.5.cs
        sonderafa_hb = 90, // guess: appended for 015 AfaBuchungBilanzManager.5.cs
        sonderafa_sb = 91, // guess: appended for 015 AfaBuchungBilanzManager.5.cs
    }
}
