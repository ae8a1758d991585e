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
    }
}
