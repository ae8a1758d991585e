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
        Abnutzungsbuchung = 14, // guess: appended for 015 Abschreibung.UpdateTeilabgangSb.cs
        AbschlussStEst = 15, // guess: appended for 015 AfaBuchungsChecker.cs
        Abschreibung = 16, // guess: appended for 015 Abschreibung.NachbearbeitungHb.cs, Abschreibung.KalkAbschreibungSb.cs ...
        AbschreibungSbvermoegen = 17, // guess: appended for 015 AfaAfaBuchungEstManager.cs
        AbschreibungselementeDIP = 18, // guess: appended for 015 AfaBuchungSbCollection.cs
        Abschreibungssimulation = 19, // guess: appended for 015 AfaBuchungSbCollection.cs
        AeWg = 20, // guess: appended for 015 AfaBuchungBilanzFibuManager.BeginnAfaChangedHb.cs
        AfA = 21, // guess: appended for 015 AfaBuchungBilanzFibuManager.AfaFibuKonto.cs, AfaBuchungBilanzFibuManager.MinderungRbwFibu.cs ...
        AfaArchivBuchungsart = 24, // guess: appended for 015 BuchenInstanzCreator.cs
        AfaArchivJvzBuchungsart = 25, // guess: appended for 015 BuchenInstanzCreator.cs
        AfaBuchung = 26, // guess: appended for 015 AfaWirtschaftsgut.Buchungsstapel.cs
        AfaJvzBuchungsart = 28, // guess: appended for 015 BuchenInstanzCreator.cs
        AfaOriginaerbuchung = 29, // guess: appended for 015 Abschreibung.BerechneHb.cs
        Anlag = 30, // guess: appended for 015 AfaBuchungsChecker.cs
        AnlagStEst = 31, // guess: appended for 015 AfaBuchungsChecker.cs
        AnlagenZugang = 32, // guess: appended for 015 WgFilter.cs
        Anlagenverwaltung = 33, // guess: appended for 015 AfaBuchungSbCollection.cs
        AnschaffungSbvermoegen = 34, // guess: appended for 015 AfaAfaBuchungEstManager.cs
        Aufholung = 35, // guess: appended for 015 Abschreibung.AbschreibungSb.cs, Abschreibung.AbschreibungHb.cs
        AuthAP = 36, // guess: appended for 015 AfaPositionenManager.Erinnerungswert.cs
        AuthCP1 = 37, // guess: appended for 015 AfaPositionenManager.Erinnerungswert.cs
        Automatik = 38, // guess: appended for 015 AfaBuchungBilanzFibuManager.AfaFibuSbSolmeRex.cs
        BA = 39, // guess: appended for 015 AfaPositionenManager.BeginnAfaHb.cs
        BE = 40, // guess: appended for 015 AfaPositionenManager.BeginnAfaHb.cs
        BUCHUNG = 41, // guess: appended for 015 Abschreibung_GenerateZeileSb.cs
        Bilanz = 42, // guess: appended for 015 Abschreibung.BuchenHb.cs
        Bilanzbuchung = 43, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        Buchung_Bil = 44, // guess: appended for 015 AfABuchungenConverter.cs
        Buchung_SonBil = 45, // guess: appended for 015 AfABuchungenConverter.cs
        Buchung_Stb = 46, // guess: appended for 015 AfABuchungenConverter.cs
        BuchungsProg = 47, // guess: appended for 015 AfaWirtschaftsgut.Abzuschreiben.cs
        BuchungsProgSb = 48, // guess: appended for 015 AfaWirtschaftsgut.Abzuschreiben.cs
        Debitoren = 49, // guess: appended for 015 afabuchenexternmanager.cs
        ETGFibuZeitraum = 51, // guess: appended for 015 AfaBuchungHbCollection.cs
        Eingang = 52, // guess: appended for 015 AfaWirtschaftsgut.Berechnungsgrundlage.cs
        Einlagen = 53, // guess: appended for 015 WgFilter.cs
        Ergaenzung = 54, // guess: appended for 015 Abschreibung.BuchenHb.cs
        Ford = 55, // guess: appended for 015 AfaBuchungBilanzFibuManager.CheckUpdateFibu.cs
        Forecasting = 56, // guess: appended for 015 Abschreibung.BerechneSb.cs
        GasCP2 = 57, // guess: appended for 015 AfaPositionenManager.Erinnerungswert.cs
        Gebaeude_Abschreibung = 58, // guess: appended for 015 Linear.cs
        HandelsrechtlicheAfa = 59, // guess: appended for 015 AfaWirtschaftsgut.cs
        Haupt = 60, // guess: appended for 015 Abschreibung.BuchenHb.cs
        Importiert = 61, // guess: appended for 015 AfaBuchungBilanzFibuManager.BeginnAfaChangedSb.cs
        Interne = 62, // guess: appended for 015 AfaWirtschaftsgut.AfaArt.cs
        JahresbuchungVorjahr = 64, // guess: appended for 015 AfaWirtschaftsgut.Erinnerungswert.cs
        Jahreswechsel = 65, // guess: appended for 015 AfaWirtschaftsgut.Abzuschreiben.cs
        Jahreswert = 66, // guess: appended for 015 Abschreibung.UpdateAfaBuchungSb.cs
        Kassa = 67, // guess: appended for 015 afabuchenexternmanager.cs
        Korrektur = 68, // guess: appended for 015 Abschreibung.BuchenHb.cs
        Künstlich = 69, // guess: appended for 015 AfaWirtschaftsgut.Berechnungsgrundlage.cs
        Normal = 70, // guess: appended for 015 Abschreibung.AbschreibungHb.cs
        Online = 71, // guess: appended for 015 Abschreibung.SonderAfaSb.cs
        Personal = 72, // guess: appended for 015 afabuchenexternmanager.cs
        Planwerte = 73, // guess: appended for 015 AfaWirtschaftsgut.VerdichtungParentHb.cs
        Prognose = 74, // guess: appended for 015 Abschreibung.GenerateZeileHb.cs
        Programmfunktion = 75, // guess: appended for 015 AfaWirtschaftsgut.Berechnungsgrundlage.cs
        Sachkonten = 76, // guess: appended for 015 afabuchenexternmanager.cs
        SonderAfa = 77, // guess: appended for 015 AfaWirtschaftsgut.cs
        Sonderbilanzbuchung = 78, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        SteuerlicheAfa = 79, // guess: appended for 015 AfaWirtschaftsgut.cs
        SteuerlicheBuchung = 80, // guess: appended for 015 AfaWirtschaftsgut.Buchungsstapel.cs
        SteuernC = 81, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungSolmeRex.cs
        System = 82, // guess: appended for 015 Abschreibung.AhkMinderungSb.cs
        Vollbuchfuehrung = 83, // guess: appended for 015 AfaWirtschaftsgutManager.cs
        VorgabeZeileFibu = 84, // guess: appended for 015 Abschreibung.KalkAbschreibungSb.cs
        Wirtschaftsguttabelle = 85, // guess: appended for 015 AfaBuchungHbCollection.cs
        ZeitraumAbschreibungen = 86, // guess: appended for 015 Abschreibung.UpdateAfaBuchungSb.cs
        Zugang = 87, // guess: appended for 015 AfaWgKonto.cs
        buGabe = 88, // guess: appended for 015 Abschreibung.VollabgangSb.cs
        manuelle_Aktivierung = 89, // guess: appended for 015 AfaBuchungBilanzManager.ManuelleAfaKorrektur.cs
        sonderafa_hb = 90, // guess: appended for 015 AfaBuchungBilanzManager.ManuelleAfaKorrektur.cs
        sonderafa_sb = 91, // guess: appended for 015 AfaBuchungBilanzManager.ManuelleAfaKorrektur.cs
    }
}
