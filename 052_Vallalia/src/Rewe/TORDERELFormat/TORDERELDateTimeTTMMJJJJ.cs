using System;

namespace Vallalia.Rewe.TORDERELFormat
{
    /// <summary>
    /// A date that the exchange format writes as day, month and four-digit year (TTMMJJJJ).
    /// </summary>
    [Serializable]
    public class TORDERELDateTimeTTMMJJJJ
    {
        public TORDERELDateTimeTTMMJJJJ(DateTime datum)
        {
            Datum = datum.Date;
        }

        public DateTime Datum { get; set; }

        public override string ToString()
        {
            return Datum.ToString("ddMMyyyy");
        }
    }
}
