/*
 * Row of the interest log table. Each column is text already formatted by ZinsProtokollGenerator:
 * amounts as N2 strings, or null.
 */
namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken
{
    /// <summary>
    /// Repräsentiert einen Druck
    /// </summary>
    internal sealed class ZinsPositionReportItemModel
    {
        public string Datum { get; set; }
        public string Betrag { get; set; }
        public string Vorgang { get; set; }
        public string Tage { get; set; }
        public string Zinsen { get; set; }
        public string KumulierteZinsen { get; set; }
        public string Kontostand { get; set; }
        public string ZinsGutschriften { get; set; }

    }
}
