namespace Vallalia.Security.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of UserManagerClass: its default interface _UserManager. Written from the callers (the type
    /// library's coclass interface is not in the first commit).
    /// </summary>
    [ComImport, Guid("3D7A1690-8FD3-4F90-A700-ADD2D8AC37E9"), CoClass(typeof(UserManagerClass))]
    public interface UserManager : _UserManager
    {
    }
}
