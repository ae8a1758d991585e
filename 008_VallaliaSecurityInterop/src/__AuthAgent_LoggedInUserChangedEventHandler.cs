/*
 * Delegate with the same signature as __AuthAgent.LoggedInUserChanged, hidden from COM.
 */
namespace Vallalia.Security.Interop
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __AuthAgent_LoggedInUserChangedEventHandler();
}
