/*
 * Names single properties of a Sachkonto with explicit numbers grouped in bands: texts and dates
 * from 1, switches from 20, cost fields at 50, assignments from 100, related accounts from 201,
 * and Umbuchung entries from 501. The numbers leave gaps, for example 502 is unused. The values
 * are not powers of two, so members are single identifiers and cannot be combined as flags.
 */
namespace DrariRia.UI.Models
{
    internal enum SachkontoDisconnectedProperties
    {
        /// <summary>
        /// None is zero, so an unset value of this type reads as None.
        /// </summary>
        None = 0,

        BezeichnungFibu = 1,
        BezeichnungAbschluss = 2,
        BezeichnungFremdFibu = 3,
        BezeichnungFremdAbschluss = 4,
        BezeichnungErweitert = 5,

        Selektion = 6,
        DatumVon = 7,
        DatumBis = 8,
        Information = 9,

        /// <summary>
        /// These switch members jump from 9 to 20; a new member in any band needs an unused number
        /// so that existing values stay unchanged.
        /// </summary>
        IsJahreswechsel = 20,
        IsAbstimmen = 21,
        HasOpos = 22,
        HasWorkflow = 23,
        HasMenge = 24,
        IgnoreUstVa = 25,
        IsFakturaRelevant = 26,
        IsWorkflowRelevant = 27,

        Kostenstelle = 50,
        Kostentraeger = 51,

        Kontenzuordnung = 100,
        Kontenzuordnung43 = 101,
        Kontenart = 102,
        Funktion = 103,
        Waehrung = 104,
        Klasse = 105,
        GegenstandswertBilanz = 106,
        Gegenstandswert43 = 107,
        Kapitalkontenentwicklung = 108,
        Verdichtung = 109,
        Textbaustein = 110,
        Steuerbereich = 111,
        Steuerschluessel = 112,

        Hauptkonto = 201,
        EbKonto = 202,
        Konsokonto = 203,
        Verdichtungskonto = 204,
        KontoAutoUmbuchung = 205,
        KontoLaufendeAfa = 206,
        KontoSonderAfa = 207,
        KontoFoerdermittel = 208,
        InterimsKonto = 209,
        InterimsKontoDebitor = 210,
        InterimsKontoKreditor = 211,

        UmbuchungKonto = 501,
        UmbuchungKontoProzent = 503,
        UmbuchungKontoTyp = 504,
        DavonPositionen = 510,
        KontenplanZuordnungen = 520,
    }
}
