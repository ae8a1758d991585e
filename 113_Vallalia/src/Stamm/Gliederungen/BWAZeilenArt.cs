using System;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Members are implicit and stored as bytes, so new row kinds go at the end.
    /// </summary>
    [Serializable()]
    public enum BWAZeilenArt : byte
    {
        JVZohneEBWert = 0,
        JVZmitEBWert,
        JVZSoll,
        JVZHaben,
        EBWert,
        Rechenzeile,
        Textzeile,
        Leerzeile,
        EstRueckstellung,
        MonateWJ,
        Monate,
        GSTBerechnung,
        Pachtberechnung,
        VorlErgebnisVJ,
        AnfangsLiqui,
        SteuernVJ,
        SonderEinflPos,
        SonderEinflNeg,
        AfaGesamt,
        PersKostBerechnung,
        WareneinsatzBerechnung,
        Kreditlimit,
        SaldoPVZ,
        Prozentualmonatsbasisvormonat, // guess: appended for 087 BWAuswertung (percentage lines)
        Prozentualmonatsbasisvorjahr, // guess: appended for 087 BWAuswertung
        Prozentualbasisvorjahr, // guess: appended for 087 BWAuswertung
    }
}
