/*
 * Row kinds for report layouts as byte values. No member sets a number, so they count up from 0 in
 * declaration order.
 */
using System;

namespace Vallalia.Stamm.Gliederungen
{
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
        // guess: the percentage lines that 087 BWAuswertung always lists, appended with values of their own
        Prozentualmonatsbasisvormonat,
        /// <summary>
        /// Has the value 24, and the next member has 25, following SaldoPVZ at 22. Inserting a
        /// member above either one would shift both numbers.
        /// </summary>
        Prozentualmonatsbasisvorjahr,
        Prozentualbasisvorjahr,
    }
}
