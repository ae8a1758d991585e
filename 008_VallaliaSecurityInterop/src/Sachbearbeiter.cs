namespace Vallalia.Security.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of SachbearbeiterClass: its default interface _Sachbearbeiter. Written from the callers (the type
    /// library's coclass interface is not in the first commit).
    /// </summary>
    [ComImport, Guid("B69F279A-DA24-44F1-ABE9-C19E3F766B17"), CoClass(typeof(SachbearbeiterClass))]
    public interface Sachbearbeiter : _Sachbearbeiter
    {
    }
}
