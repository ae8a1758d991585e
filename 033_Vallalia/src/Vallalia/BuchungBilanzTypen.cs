using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Undefiniert is the implicit value 0 and is shown as "-".
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungBilanzTypen
    {
        [Description("-")]
        Undefiniert,
        Handelsbilanz,
        Steuerbilanz,
        Finanzbuchhaltung,
        /// <summary>AST-3-Bilanz (Zeitraum bis); the number after the existing members is a guess.</summary>
        Ast3,
        RWA = 100, // guess: 068 BuchungManagement.IsInAltSpecialBuchung (bookings of the accounting before the online fibu is active); a number above the highest used
        Anfangsbestand = 5, // guess: appended for ReportFileSettings (025)
        Bilanz = 6, // guess: appended for ReportFileSettings (025)
        UnterjährigeBilanz = 7, // guess: appended for ReportFileSettings (025)
        Ergebnis = 8, // guess: appended for MandantenManager.LoadBilanzergebnis (113)
        ErgebnisSteuer = 9, // guess: appended for MandantenManager.LoadBilanzergebnis (113)
        Anlagevermoegen = 10, // guess: appended for AfaBuchungBilanzContainer.IsMergableEinlage (089)
        Abschluss = 11, // guess: appended for 015 AfaOnlineManager.cs
        Anlagespiegel = 12, // guess: appended for 015 AfaBuchungBilanzFibuManager.CheckUpdateFibu.cs
        BuchungsSonderbilanz = 13, // guess: appended for 015 AfABuchungenConverter.cs
        HB1 = 15, // guess: appended for 015 AfaVollstaendigkeitsChecker.cs
        HB2 = 16, // guess: appended for 015 AfaVollstaendigkeitsChecker.cs
        HgBHb = 19, // guess: appended for 015 AfaEBilanzAnlagespiegel.cs
        JvzAU = 20, // guess: appended for 015 AbschreibungsListenManager.cs
        JvzH = 21, // guess: appended for 015 AbschreibungsListenManager.cs
        JvzSB = 22, // guess: appended for 015 AbschreibungsListenManager.cs
        EB = 24, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        GuV = 25, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        Umbuchung = 28, // guess: appended for 087 ImportUmbuchungManager and 088 BuchungBilanzManager.Kostenstellenwerte.cs
        SK = 29, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        Korrektur = 30, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        Journal = 31, // guess: appended for 088 BuchungBilanzManager.Korrekturen.cs
        Debitoren = 32, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        Kreditoren = 33, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        Uebergang = 34, // guess: appended for 088 BuchungBilanzManager.ValidateProperties.cs
        Splittung = 35, // guess: appended for 088 BuchungBilanzManager.SaveTeilbuchungen.cs
        StbS = 37, // guess: appended for 088 BuchungBilanzManager.CheckDoCalculation.cs
        StbH = 38, // guess: appended for 088 BuchungBilanzManager.CheckDoCalculation.cs
        MA2 = 39, // guess: appended for 088 BuchungBilanzManager.cs
        Zweikreis = 40, // guess: appended for 089 UStVAMinderungChecker.cs
        Alle = 41, // guess: appended for 087 GliederungCalculator
        OhneEBSaldoaenderungen = 42, // guess: appended for 087 GliederungCalculator
        OhneEBUmbuchungen = 43, // guess: appended for 087 GliederungCalculator
        Eroeffnung = 44, // guess: appended for 090 BuchungUtils
        Jahreswechsel = 45, // guess: appended for 090 BuchungUtils
        Zusatzrechnung1 = 46, // guess: appended for 088 SaldenverprobungManager
        // guess: other-version booking kinds the placeholders name (values appended)
        MH1,
        MH2,
        JB,
        Dateneingabe,
        Fortschreibung,
        Normal = 52, // guess: appended for 090 BuchungBaseManagement (gets Ueberleitungsart Hb and SB export)
        Sachkonto = 53, // guess: appended for 090 BuchungMaskeBaseManagement
        PersonenkontoInstandhaltung = 54, // guess: appended for 090 BuchungMaskeBaseManagement
        UmbBP = 55, // guess: appended for 090 BuchungMaskeControl (rebooking of a tax audit)
        Rechnung = 56, // guess: appended for 090 BuchungAufteilungForm (an invoice that is split)
        Beleg = 57, // guess: appended for 090 BuchungErgebnisblockControl (document entry)
        // guess: other-version kinds of 068 KontoblattWindowManager (its account sheet opens them as trade balance 3,
        // tax balance 5 and Fibu 1); values appended
        BilanzAbgeschlossen = 58,
        BilanzOffen = 59,
        Buchung_VortragOffen = 60,
        Dauerbuchung = 61, // guess: appended for 090 Dauerbuchungen (recurring-booking list and detail control)
        Rechnungsabgrenzung = 62, // guess: appended for 090 Rechnungsabgrenzungen (accrual list and detail control)
        RWBilanz = 63, // guess: appended for 025
        Hauptbilanz = 64, // guess: appended for 025
        Summenbilanz = 65, // guess: appended for 025
        StG_EÜR = 66, // guess: appended for 025
        StG_Bilanz = 67, // guess: appended for 025
        SummenSalden = 69, // guess: appended for 025
        SummenSaldenbilanz = 70, // guess: appended for 025
        Bilanztest = 71, // guess: appended for 025
        Ersatzsteuerbilanz = 72, // guess: appended for 025
        Umbuchungsbilanz = 73, // guess: appended for 025
        BilanzAlt = 75, // guess: appended for 025
        BilanzNeu = 76, // guess: appended for 025
        Statistik = 77, // guess: appended for 025
        EBenthalteneBuchungen = 78, // guess: appended for 025
        JVZenthalteneBuchungen = 79, // guess: appended for 025
        Kasse = 80, // guess: appended for 025
        SteuerlichMandantenkonto = 81, // guess: appended for 025
        BuchhandelsrechtlichMandantenkonto = 82, // guess: appended for 025
        EinAusgangsBilanz = 83, // guess: appended for 025
        Steuersonderbilanz = 84, // guess: appended for 025
        Bwa = 85, // guess: appended for 025
        Informativ = 86, // guess: appended for 025
        GewinnVortrag = 87, // guess: appended for 095 EditMandantControl (profit carried forward bookings)
        GewinnVortragVerrechenbareSteuern = 88, // guess: appended for 095 EditMandantControl
        Vorjahr = 89, // guess: appended for 026 FibuReportControl (BWA values of the previous year, offered where the closing balances hold them)
        Abschlussbuchung = 90, // guess: appended for 026 FibuReportControl (BWA with closing entries without opening balance)
    }
}
