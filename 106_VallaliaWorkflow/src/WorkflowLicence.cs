/*
 * The numeric values 5, 15 and 14 are explicit, and Start and Erfasser share one Description.
 */
using System.ComponentModel;

namespace Vallalia.Workflow
{
    public enum WorkflowLicence
    {
        [Description("Dokumente erfassen")]
        Start = 5,
        [Description("Dokumente erfassen")]
        Erfasser = 15,
        [Description("Dokumente prüfen")]
        Pruefer = 14
    }
}
