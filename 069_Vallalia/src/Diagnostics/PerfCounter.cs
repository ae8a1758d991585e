namespace Vallalia.Diagnostics
{
    /// <summary>
    /// Leistungszähler des Indexierungsdienstes (gespeicherte Inhalte, Speicherfehler), den der Dienst an
    /// jede Installation weiterreicht (<see cref="Vallalia.ServiceProcess.PSQLDatabaseInfo.AddInstallInfo"/>).
    /// Gelesen oder erhöht wird er im vorliegenden Stand nirgends.
    /// </summary>
    public sealed class PerfCounter
    {
    }
}
