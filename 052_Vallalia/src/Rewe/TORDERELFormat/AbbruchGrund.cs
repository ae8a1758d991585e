/*
 * Names the reasons a run can be stopped, with None as zero meaning no reason.
 */
using System;

namespace Vallalia.Rewe.TORDERELFormat
{
    [Flags]
    public enum AbbruchGrund 
    {
        None=0,
        /// <summary>
        /// Zeitraum nicht korrekt gefüllt
        /// </summary>
        ZeitraumFalsch =1,
        DokumenteFehlen = 2,
        KeineBelegdateienGeladen = 3,
        KeineBuchungsdateienGeladen = 4,
        BelegDateienImVerzeichnisSuchen = 5
    }
}
