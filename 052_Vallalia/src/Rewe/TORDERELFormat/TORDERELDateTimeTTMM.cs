using System;

namespace Vallalia.Rewe.TORDERELFormat
{
    /// <summary>
    /// A date that the exchange format writes as day and month only (TTMM); the year comes from the file's head.
    /// </summary>
    [Serializable]
    public class TORDERELDateTimeTTMM
    {
        public TORDERELDateTimeTTMM(DateTime datum)
        {
            Datum = datum.Date;
        }

        public DateTime Datum { get; set; }

        public override string ToString()
        {
            return Datum.ToString("ddMM");
        }
    }
}
