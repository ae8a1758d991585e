namespace Vallalia.Security.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of PrivilegeCollectionClass: its default interface _PrivilegeCollection. Written from the callers (the type
    /// library's coclass interface is not in the first commit).
    /// </summary>
    [ComImport, Guid("23793DF6-FBAA-4644-A2AC-0FDB548D6389"), CoClass(typeof(PrivilegeCollectionClass))]
    public interface PrivilegeCollection : _PrivilegeCollection
    {
    }
}
