namespace Vallalia.Security.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed event interface of the source interface __AuthAgent; __AuthAgent_EventProvider
    /// connects its handlers to the component's connection point.
    /// </summary>
    [ComVisible(false)]
    public interface __AuthAgent_Event
    {
        event __AuthAgent_LoggedInUserChangedEventHandler LoggedInUserChanged;
    }
}
