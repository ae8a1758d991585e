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
        // Names of other versions of this enum that callers use (appended by the merge; see README).
        [Browsable(false)] Forst = EinkuenfteAusLandUndForstwirtschaft,
        [Browsable(false)] ForestryAndAgriculture = EinkuenfteAusLandUndForstwirtschaft,
        [Browsable(false)] LAF = EinkuenfteAusLandUndForstwirtschaft,
        [Browsable(false)] ForstUndLandwirtschaft = EinkuenfteAusLandUndForstwirtschaft,
        [Browsable(false)] Gewerbebetrieb = EinkuenfteAusGewerbebetrieb,
        [Browsable(false)] Trade = EinkuenfteAusGewerbebetrieb,
        [Browsable(false)] TRADE = EinkuenfteAusGewerbebetrieb,
        [Browsable(false)] Selbständig = EinkuenfteAusSelbststaendigerArbeit,
        [Browsable(false)] SelfEmployment = EinkuenfteAusSelbststaendigerArbeit,
        [Browsable(false)] SELFEMPLOYMENT = EinkuenfteAusSelbststaendigerArbeit,
        [Browsable(false)] SelbstständigeArbeit = EinkuenfteAusSelbststaendigerArbeit,
        [Browsable(false)] Sonstige = SonstigeFaelle,
        [Browsable(false)] Other = SonstigeFaelle,
        [Browsable(false)] OTHER = SonstigeFaelle
    }
}
