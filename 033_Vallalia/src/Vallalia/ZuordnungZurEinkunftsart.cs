using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    /// <summary>
    /// Unbekannt = 0 is the default until an income type is assigned.
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ZuordnungZurEinkunftsart {
        Unbekannt = 0,
        [Description("Einkünfte aus Land- und Forstwirtschaft")]
        EinkuenfteAusLandUndForstwirtschaft = 1,
        [Description("Einkünfte aus Gewerbebetrieb")]
        EinkuenfteAusGewerbebetrieb = 2,
        [Description("Einkünfte aus selbständiger Arbeit")]
        EinkuenfteAusSelbststaendigerArbeit = 3,
        [Description("sonstige Fälle")]
        SonstigeFaelle = 4,
        Steuerart_Bestimmen = 5, // guess: appended for 095 MandantRechtsformDialog (the tax kind decides the assignment)
        Einkunftsart_Bestimmen = 6, // guess: appended for 095 MandantRechtsformDialog (the income kind is chosen per year)
        Vermietung_Verpachtung = 7, // guess: appended for 095 MandantRechtsformDialog (income from letting)
        Keine_Zuordnung = 8, // guess: appended for 095 MandantRechtsformDialog
    }
}
