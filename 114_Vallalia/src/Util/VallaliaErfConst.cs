using System;

namespace Vallalia.Util
{
    /// <summary>
    /// Numbering differs from Buchungsarten, where Steuerbilanz is 5; cast between them by mapping,
    /// not by number.
    /// </summary>
    [Serializable]
    public enum VallaliaErfBereich : int
    {
        Fibu = 1,
        Bilanz = 2,
        JVZ = 3,
        Steuerbilanz = 4,
        ErfBereichUnbekannt = 5, // guess: appended for Erfassung
        DocBase = 6, // guess: the other version's document area (113 Fibu/KontenManager), a value of its own
    }

    /// <summary>
    /// Explicit values start at 1, so a zero value is not a defined entry type.
    /// </summary>
    [Serializable]
    public enum VallaliaErfType : int
    {
        STD = 1,
        STEUER = 2,
        STEUER_NF = 3,
        STEUER_EG = 4,
        SKONTO = 5,
        SKONTO_STEUER = 6,
        UMBUCHUNG = 7,
        UMBUCHUNG_STEUER = 8,
        SAMMELKONTO = 9,
        SAMMELKONTOGEGENKONTO = 10,
        ErfTypUnbekannt = 11, // guess: appended for Erfassung
        // guess: the open-item capture kind the OPOS placeholder looks up (value appended)
        OPOS = 12,
    }

    /// <summary>
    /// Numbers differ from KontoArtEnum for the same account kinds; converting requires a mapping,
    /// not a cast.
    /// </summary>
    [Serializable]
    public enum VallaliaKontenArt : int
    {
        Undefiniert = 0,
        Kasse = 1,
        Bank = 2,
        Interimskonto = 3,
        Vorsteuerkonto = 4,
        Umsatzsteuerkonto = 5,
        DebitorenSammelkonto = 6,
        KreditorenSammelkonto = 7,
        JVZVortrag = 8,
        SachkontenEBVortrag = 9,
        DebitorenEBVortrag = 10,
        KreditorenEBVortrag = 11,
        Anlagevermoegen = 12,
        Gewinnverteilung = 13,
        Gewerbesteuer = 14,
        GewerbesteuerRueckstellung = 15,
        GewerbesteuerVorrauszahlung = 16,
        GewerbesteuerForderungen = 17,
        Koerperschaftssteuer = 18,
        KoerperschaftssteuerRueckstellung = 19,
        KoerperschaftssteuerVorrauszahlung = 20,
        KoerperschaftssteuerForderungen = 21,
        KoerperschaftssteuerSolidaritaetszuschlagVorrauszahlungen = 22,
        UmsatzsteuerVorrauszahlungen = 23,
        KoerperschaftssteuerSolidaritaetszuschlag = 24,
        KoerperschaftssteuerSolidaritaetszuschlagForderung = 25,
        KoerperschaftssteuerSolidaritaetszuschlagRueckstellung = 26,
        KoerperschaftssteuerSolidaritaetszuschlagVorjahr = 27,
        KoerperschaftssteuerVorjahr = 28,
        EGErloeseSteuerfrei = 29,
        Bestandskonto = 30,
        EuroUmrechnungsdifferenz = 31,
        StatistikkontoBetrag = 32,
        Steuerverrechnungskonto = 33,
        Darlehnskonto = 34,
        Eigener = 35, // guess: appended for 113 AnnuitaetendarlehenManager (own accounts; nothing sets it yet)
        Mehrfachkonto = 36 // guess: appended for 113 TilgungsdarlehenManager (split bookings; nothing sets it yet)
    }

    [Serializable]
    public enum VallaliaKontenTyp : int
    {
        Unbekannt = 0,
        Sachkonto = 1,
        Debitor = 2,
        Kreditor = 3,
    }

    /// <summary>
    /// Flag values are powers of two so they can be combined. Example: EbWert 1 plus Soll 2 plus
    /// Haben 4 gives EbSollHaben 7.
    /// </summary>
    [Serializable, Flags]
    public enum VallaliaKontenwerteFelder : int
    {
        None = 0,
        EbWert = 1,
        Soll = 2,
        Haben = 4,
        UmbSoll = 8,
        UmbHaben = 16,
        /// <summary>
        /// Warenwert 32 is outside Alle 31, so a test against Alle never includes it.
        /// </summary>
        Warenwert = 32,
        EbSollHaben = 7,      //EbWert + Soll + Haben
        Alle = 31,            //EbWert + Soll + Haben + UmbSoll + UmbHaben
    }

    /// <summary>
    /// Zero means no side set; only 1 and 2 are real sides.
    /// </summary>
    [Serializable]
    public enum VallaliaSollHaben : int
    {
        ERF_UNDEFINED = 0,
        ERF_SOLL = 1,
        ERF_HABEN = 2
    }

}
