namespace Vallalia.Security.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed event interface of the source interface __AuthAgent. The first commit's
    /// __AuthAgent_EventProvider adds and removes LoggedInUserChanged handlers through its
    /// add_/remove_ methods, and AuthAgentClass declares no event, so the interface declares none.
    /// </summary>
    [ComVisible(false)]
    public interface __AuthAgent_Event
    {
    }
}
