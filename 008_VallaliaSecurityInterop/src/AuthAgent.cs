namespace Vallalia.Security.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of AuthAgentClass: its default interface _AuthAgent. Written from the callers (the type
    /// library's coclass interface is not in the first commit).
    /// </summary>
    [ComImport, Guid("4D862EDA-A6C1-48EB-B0F1-BF853B4C42F7"), CoClass(typeof(AuthAgentClass))]
    public interface AuthAgent : _AuthAgent
    {
    }
}
