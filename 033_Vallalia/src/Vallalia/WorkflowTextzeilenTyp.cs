/*
 * Kinds of workflow text lines numbered 0 to 3, with Alle set apart at 100.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum WorkflowTextzeilenTyp {
        Kommentar = 0,
        Verlauf = 1,
        Notiz = 2,
        PruefgruppenHistorie = 3,
        Alle = 100,
    }
}
