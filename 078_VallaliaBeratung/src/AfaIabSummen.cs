namespace Vallalia.Beratung
{
    /// <summary>
    /// Running totals of the investment deduction (IAB) table of the AfaNet placeholders; the row
    /// builders add to them and the total row reads them.
    /// </summary>
    internal class AfaIabSummen
    {
        public decimal Summeahk { get; set; }
        public decimal SummeGeminderteAHK { get; set; }
        public decimal SummeHinzurechnung { get; set; }
        public decimal SummeBetragVorRgm { get; set; }
        public decimal SummeBetragDerRGM { get; set; }
        public decimal SummeMinderungsbetrag { get; set; }
        public decimal SummeGeplanteAhk { get; set; }
        public decimal SummeAbzugsbetrag { get; set; }
    }
}
