using System;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Zero marks an unassigned area.
    /// </summary>
    [Serializable()]
    public enum BilanzBereich : byte
    {
        UNBEKANNT = 0,
        AKTIVA,
        PASSIVA,
        AUFWAND,
        ERTRAG,
        AktivaAnlageVermoegen = 5, // guess: appended for 078 BausteinGliederungSimple
        PassivaEigenkapitalRuecklagen = 6, // guess: appended for 078 BausteinGliederungSimple
        PassivaRueckstellung = 7, // guess: appended for 078 BausteinGliederungSimple
        AktivaUmlaufVermoegen = 8, // guess: appended for 078 BausteinGliederungSimple
    }

    /// <summary>
    /// Summary-line kinds are stored by position; append new members only after
    /// ZEILE_JAHRESUEBERSCHUSSGUV.
    /// </summary>
    [Serializable()]
    public enum BilanzSummenzeile : byte
    {
        /// <summary>
        /// Template angelegt, noch keine BilPositionen mit diesem Template verknüpft
        /// </summary>
        KEINE_BELEGUNG = 0,
        /// <summary>
        /// Ein-/Ausblendbare Gruppensumme
        /// </summary>
        GRUPPENSUMME,
        /// <summary>
        /// Fix verankerte Gruppensumme
        /// </summary>
        GRUPPENSUMME_ZWINGEND,
        /// <summary>
        /// Variante 1 der Zwischensumme
        /// </summary>
        ZWISCHENSUMME,
        /// <summary>
        /// Variante 2 der Zwischensumme
        /// </summary>
        ZWISCHENSUMME_ZWINGEND,
        /// <summary>
        /// Ein-/Ausblendbare Textzeile
        /// </summary>
        TEXTZEILE,
        /// <summary>
        /// Fix verankerte Textzeile
        /// </summary>
        TEXTZEILE_ZWINGEND,
        /// <summary>
        /// Markers for where each section starts and ends.
        /// </summary>
        BEGINN_AKTIVA,
        BEGINN_PASSIVA,
        BEGINN_AUFWAND,
        BEGINN_ERTRAG,
        SUMME_AKTIVA,
        SUMME_PASSIVA,
        SUMME_GUV,
        /// <summary>
        /// Verlust nach § 285 Nr. 25 HGB
        /// </summary>
        ZEILE_VERLUST,
        /// <summary>
        /// Jahresüberschuß nach § 285 Nr. 25 HGB
        /// </summary>
        ZEILE_GEWINN,
        /// <summary>
        /// Im TordeRel-Standard wird die GuV zeitweise zeilenweise im PASSIVA summiert. 
        /// Dies wird benötigt, um die Jahresüberschuldaten in den BilZusatzauswertungsTypen richtig darzustellen.
        /// </summary>
        ZEILE_JAHRESUEBERSCHUSSGUV,
        BereichsSummenzeile = 17, // guess: appended for 032 BilanzAuswertungPosition
        GesamtSummenzeile = 18, // guess: appended for 032 BilanzAuswertungPosition
        VorlaeufigsBereichsErgZwischensumme = 19, // guess: appended for 032 BilanzAuswertungPosition
        VorlaeufigeEinzelZwischensumme = 20, // guess: appended for 032 BilanzAuswertungPosition
        EndgueltigeEinzelZwischensumme = 21, // guess: appended for 032 BilanzAuswertungPosition
        VorlaeufigeEinzelUnterZwischensumme = 22, // guess: appended for 032 BilanzAuswertungPosition
        klassenSumme = 23, // guess: appended for 032 NBilanzManager
        ordnerSumme = 24, // guess: appended for 032 NBilanzManager
        gleicheSumme = 25, // guess: appended for 032 NBilanzManager
        BilanzsummeVorStundRueckl = 26, // guess: appended for 032 Auswertung/BilanzAuswertungManager
        Bewegungsbilanz = 27, // guess: appended for 032 Auswertung/BilanzAuswertungManager
        Nettoaenderung = 28, // guess: appended for 032 Auswertung/BilanzAuswertungManager
        Ergebnisverwendung = 29, // guess: appended for 032 Auswertung/BilanzAuswertungManager
        Ueberschuldung = 30, // guess: appended for 032 Auswertung/BilanzAuswertungManager
    }

    /// <summary>
    /// Zero means no additional analysis.
    /// </summary>
    [Serializable()]
    public enum BilZusatzauswertungsTypen
    {
        /// <summary>
        /// Keine Zusatzauswertung gesetzt
        /// </summary>
        Keine,
        /// <summary>
        /// Anlagengitter
        /// </summary>
        Anlagenspiegel,
        /// <summary>
        /// Entwicklung des gezeichneten Kapitals
        /// </summary>
        Kapitalspiegel,
        /// <summary>
        /// Verbindlichkeitenspiegel (Auszahlungsspiegel)
        /// </summary>
        Verbindlichkeitenspiegel
    }
}

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Zero is external, so unset books count as external.
    /// </summary>
    [Serializable()]
    public enum DbPostbuecher : byte
    {
        Extern = 0,
        Intern,
        Vorlaeufig
    }
}
