using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    /// <summary>
    /// Ungeprueft is zero, so every new entry starts as unchecked.
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [Description("Prüfstatus")]
    public enum WorkflowPruefStatus {
        [Description("Ungeprüft")]
        Ungeprueft = 0,
        Zugestimmt = 1,
        Abgelehnt = 2,

        // The names 106's workflow models use for the same states: an approval, an open check,
        // and (for a whole item) not yet approved by enough reviewers.
        [Browsable(false)] OK = Zugestimmt,
        [Browsable(false)] Bestätigt = Zugestimmt,
        [Browsable(false)] NichtBearbeitet = Ungeprueft,
        [Browsable(false)] InBearbeitung = Ungeprueft,
    }
}
