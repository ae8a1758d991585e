namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Receives each sign-in step with its message (AuthManager calls it from its own thread).
    /// </summary>
    public delegate void AuthenticationStautsChanged(AuthenticationStatusEnum status, string message);
}
