/*
 * Workflow object kinds: Dokument at 0, and Beleg at 1, which is shown as an invoice or credit
 * note.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [Description("Objekttyp")]
    public enum WorkflowTypen {
        Dokument = 0,
        [Description("Rechnung / Gutschrift")]
        Beleg = 1,
    }
}
