namespace Vallalia.ServiceProcess
{
    /// <summary>
    /// The states of System.ServiceProcess.ServiceControllerStatus (same numbers), plus None for a state not read yet
    /// and the reasons the state could not be read.
    /// </summary>
    public enum ExtendedServiceControllerStatus
    {
        None = 0,
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7,
        NotFound = 100,
        NotConfigured = 101,
        AccessDenied = 102,
        Error = 103
    }
}
