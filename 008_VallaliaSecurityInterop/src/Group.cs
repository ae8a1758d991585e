namespace Vallalia.Security.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of GroupClass: its default interface _Group. Written from the callers (the type
    /// library's coclass interface is not in the first commit).
    /// </summary>
    [ComImport, Guid("66ED6B92-AD30-49F4-BAEE-BE750720FE20"), CoClass(typeof(GroupClass))]
    public interface Group : _Group
    {
    }
}
