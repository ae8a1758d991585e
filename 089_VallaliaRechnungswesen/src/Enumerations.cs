using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{    
    // Permissions
    [Serializable]
    public enum RewePermissionTypes
    {
        None = 0,
        ReweKommentare = 1,
        ReweKommentareBearbeiten = 2,

        FibuErfassen = 3,
        FibuKorrigieren = 4,
        FibuLoeschen = 5,

        AbschlussErfassen = 6,
        AbschlussKorrigieren = 7,
        AbschlussLoeschen = 8,

        FibuBuchungDokumentAnhaengen = 9,
        FibuBuchungDokumentLoeschen = 10,
        AbschlussBuchungDokumentAnhaengen = 11,
        AbschlussBuchungDokumentLoeschen = 12,

        FibuDokumente = 13,
        AbschlussDokumente = 14,

        FibuOposManuell = 15,
        OposSuche = 16,
        OposSucheDebitoren = 17,
        OposSucheKreditoren = 18,
        OposSucheSachkonten = 19,
        // guess: appended for 066 OposBelegEditViewModel (cancelling an open-item booking)
        Stornieren_OP_Buchung = 20
    }

    /// <summary>
    /// Bit flags, so one booking may name several account roles at once. For example, KontoRechnung
    /// | GKontoZahlung = 0x09.
    /// </summary>
    [Flags]
    public enum BuchungKontenzuweisungen
    {
        None = 0x00,
        KontoRechnung = 0x01,
        KontoZahlung = 0x02,
        GKontoRechnung = 0x04,
        GKontoZahlung = 0x08,
        CreditorOPOS = 0x10, // guess: appended for 088 BuchungBilanzManager.ValidateKonten.cs
        DebitorOPOS = 0x20, // guess: appended for 088 BuchungBilanzManager.ValidateKonten.cs
        Gegenkonto = 0x40, // guess: appended for 088 BuchungBilanzManager.BerechnungSkonto.cs
        Konto = 0x80, // guess: appended for 088 BuchungBilanzManager.BerechnungSkonto.cs
        Haben = 0x100, // guess: appended for 088 BuchungBilanzManager.SaveOpos.cs
        Haben8000_CastBuchungRevertOrigWerte = 0x200, // guess: appended for 088 BuchungBilanzManager.SaveOpos.cs
        Soll = 0x400, // guess: appended for 088 BuchungBilanzManager.SaveOpos.cs
        Soll80000_CastBuchungRevertOrigWerte = 0x800, // guess: appended for 088 BuchungBilanzManager.SaveOpos.cs
        Geldkonto = KontoZahlung, // 088 GetKontenZuweisungOpos's name of the first account's payment item
        Sachkonto = KontoRechnung, // ... of the first account's invoice item
        OposKonto = GKontoRechnung, // ... of the contra account's invoice item
        KreditOpos = GKontoZahlung, // ... of the contra account's payment item
    }
    [Serializable]
    public enum AfaBuchungsZiel
    {
        /// <summary>
        /// The Description texts serve as display strings. HandelsSteueBilanz (2) is its own value,
        /// not a flag combination of the other two.
        /// </summary>
        [DescriptionAttribute("Handelsbilanz")]
        Handelsbilanz = 0,
        [DescriptionAttribute("Steuerbilanz")]
        Steuerbilanz = 1,
        [DescriptionAttribute("Handels- und Steuerbilanz")]
        HandelsSteueBilanz = 2,
        // guess: appended for AfaPosKtoWg.CheckHasBuchung
        Alle = 3,
        // guess: the tax-only target under the name 068 AfaWebWirtschaftsgutDialog reads (it opens the tax tab for it)
        SchlussbilanzalsAnlagegueter = Steuerbilanz,
    }

    [Serializable]
    public enum AfaBuchungBilanzStatusEnum
    {
        [DescriptionAttribute("In Bearbeitung")]
        InBearbeitung = 0,

        /// <summary>
        /// The display text reads "Erledig" as written here, so changing it changes what users see.
        /// </summary>
        [DescriptionAttribute("Erledig")]
        Erledigt = 1,

        [DescriptionAttribute("Nicht Verknüpft")]
        NichtVerknuepft = 2,
        [DescriptionAttribute("Ungültig")]
        Ungueltig = 3,

        // guess: the names 068's posting wizard uses (AfaBuchungMainForm indexes its four status images
        // "In Arbeit", "ok", "doc_delete", warning with the value), read onto the four states above
        None = InBearbeitung,
        bebuchen = InBearbeitung,
        Finished = Erledigt,
        Discarded = NichtVerknuepft,
        PostingCancelled = Ungueltig
    }

    [Serializable]
    public enum WoIstAnlagkonto
    {
        ImKonto = 0,
        ImGegenkonto = 1,
        Habenseitig = 2, // guess: appended for 015 AfaOnlineManager.cs
        Sollseitig = 3, // guess: appended for 015 AfaOnlineManager.cs
    }

    /// <summary>
    /// DescriptiveEnumConverter shows the Description text where one is given. Steuerbetrag through
    /// Skontokonto, Leistungsdatum, Rechnungseingang and None have none.
    /// </summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BuchungMaskeControlFields
    {
        None = 0,

        [Description("Betrag")]
        Betrag = 1,
        [Description("StS")]
        Steuerschluessel = 2,
        [Description("G-Konto")]
        GKonto = 3,
        [Description("Beleg Nr")]
        Belegnummer = 4,
        [Description("Belegdatum")]
        Belegdatum = 5,

        [Description("Konto")]
        Konto = 6,
        [Description("Solmerex")]
        Kostenstelle = 7,
        [Description("Ktr")]
        Kostentraeger = 8,
        [Description("Menge")]
        Menge = 9,
        [Description("Text")]
        Zusatztext = 10,
        [Description("An Steuerbilanz übergeben")]
        SbExport = 11,
        [Description("Überleitungsart")]
        Ueberleitungsart = 12,

        [Description("Fällig am")]        
        Faelligdatum = 13,

        Steuerbetrag = 14,
        Steuerprozent = 15,
        Steuerkonto = 16,

        Skontobetrag = 17,
        SkontoSts = 18,
        Skontokonto = 19,

        [Description("Beleg Nr 2")]
        Belegnummer2 = 20,
        [Description("Fremdwährung")]
        Fremdwaehrung = 21,
        Leistungsdatum = 22,
        Rechnungseingang = 23,

        /// <summary>
        /// CustomField sits at 5000, apart from the built-in fields 1 to 23, so new built-in fields
        /// can be numbered after 23 without touching it.
        /// </summary>
        CustomField = 5000,
        SollHaben = 5001, // guess: appended for 088 BuchungBilanzManager.ValidateProperties.cs
        GueltigBis = 5002, // guess: appended for 088 BuchungBilanzManager.ValidateProperties.cs
        SteuerPositiv13BGZ = 5003, // guess: appended for 088 BuchungBilanzManager.ValidateProperties.cs
        SondermeldungOSS = 5004, // guess: appended for 088 BuchungBilanzManager.ValidateProperties.cs
        BerechnungsGrundlage = 5005, // guess: appended for 090 BuchungMaskeControlsManagement (re-read after a tax key change)
        AbgrStart = 5006, // guess: appended for 090 BuchungAufteilungForm (start of a tax accrual period)
        AbgrEnde = 5007, // guess: appended for 090 BuchungAufteilungForm (end of a tax accrual period)
        AnzahlGesamt = 5008, // guess: appended for 090 RechnungsabgrenzungDetailControl (total number of accrual intervals)
    }
}
