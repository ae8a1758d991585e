/*
 * Flag set with one bit per property of a structure position, so any set of properties travels as
 * one value; 1 | 64 = 65 selects Gliederungstext and Formel. The underlying type is long because
 * the bits reach bit 41, past the 32 bits of int.
 */
using System;

namespace Vallalia.Rechnungswesen
{
    [Flags]
    public enum DisconnectedGliederungPositiondatenProperties : long
    {
        None = 0L,
        Gliederungstext = 1L,
        Numerierung = 2L,
        Positionstyp = 4L,
        Zwingend = 8L,
        /// <summary>
        /// Unsuffixed hex values from here on fit in int and widen to long implicitly.
        /// </summary>
        Font = 0x00000010,
        DavonPositionen = 0x00000020,
        Formel = 0x00000040,
        FormelErlauben = 0x00000080,
        FormelWertuebernahme = 0x00000100,
        WertUebernahme = 0x00000200,
        Gliederungswechsel = 0x00000400,
        Kapitalgroesse = 0x00000800,
        Kontenzuordnung = 0x00001000,
        Konten = 0x00002000,
        Inhaltsverzeichnis = 0x00004000,
        SeitenwechselNachPos = 0x00008000,
        KeinBericht = 0x00010000,
        Prueffeld = 0x00020000,
        PrueffeldBMTabellen = 0x00040000,
        PrueffeldVorlagen = 0x00080000,
        PrueffeldAufgaben = 0x00100000,
        XbrlKey = 0x00200000,
        RfSichtbarkeit = 0x00400000,
        RfMultiLing = 0x00800000,
        Vorzeichenwechsel = 0x01000000,
        Zusatzauswertung = 0x02000000,
        Kz100Proz = 0x04000000,
        RfBranchenSichtbarkeit = 0x08000000,
        Infotext = 0x10000000,
        BMELKennziffer = 0x20000000,
        BerichtLayouts = 0x40000000L,
        /// <summary>
        /// 0x80000000 is bit 31, the first value an int cannot hold as a positive number.
        /// </summary>
        KontenWertuebernahme = 0x80000000L,
        BMTabellen = 0x100000000L,
        Positionsdruck = 0x200000000L,
        EBundesanzeiger = 0x400000000L,
        EBilanz = 0x800000000L,
        Leerzeilen = 0x1000000000L,
        Linien = 0x2000000000L,
        FormelAnzeigenWieSum = 0x4000000000L,
        EBundesanzeigerDavonPos = 0x8000000000L,
        PositionsSichtbarkeit = 0x10000000000L,
        // guess: appended for 113 Import/Csv/Gliederung/GliederungPosition (a position that did not assign accounts before the import)
        IstAltpositionKontenzuordnung = 0x20000000000L
    }
}
