namespace Vallalia.Stamm
{
    /// <summary>
    /// One profit-distribution account of a client (a row of the table gewinnverteilungskonten).
    /// </summary>
    public class MandantGewinnverteilungskonto
    {
        public uint Mandantennummer { get; set; }

        public GewinnverteilungskontoArt Kontoart { get; set; }

        public long Kontonummer { get; set; }

        public decimal Prozent { get; set; }
    }
}
