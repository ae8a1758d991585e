namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Steps of a portal sign-in as AuthManager reports them; the finish codes are 50 and above.
    /// </summary>
    public enum AuthenticationStatusEnum : byte
    {
        QueryServer = 0,
        ReadResponse = 1,
        FinishError = 50,
        FinishLogin = 60,
        MaintenanceWork = 75,
        Error = 0xff
    }
}
