/*
 * Distinguishes plain documents, invoices and credit notes, numbered 0 to 2.
 */
namespace vallalia.workflow3.ui.Models
{
    public enum WorkflowType
    {
        Dokument = 0,
        Rechnung = 1,
        Gutschrift = 2,
    }
}
