namespace Vallalia.Workflow
{
    /// <summary>
    /// Three kinds with the implicit values 0, 1 and 2.
    /// </summary>
    public enum WorkflowType
    {
        Dokument,
        Rechnung,
        Gutschrift
    }
}
