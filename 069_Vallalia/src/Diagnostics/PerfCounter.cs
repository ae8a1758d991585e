namespace Vallalia.Diagnostics
{
    /// <summary>
    /// Performance counter of the indexing service (saved contents, save errors) that the service passes on to
    /// every installation (<see cref="Vallalia.ServiceProcess.PSQLDatabaseInfo.AddInstallInfo"/>).
    /// Nothing in the present version reads or increments it.
    /// </summary>
    public sealed class PerfCounter
    {
    }
}
