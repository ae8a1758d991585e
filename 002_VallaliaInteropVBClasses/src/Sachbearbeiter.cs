#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of SachbearbeiterClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("21A255F2-3678-40CD-BA43-62160E62A3DC")]
    [CoClass(typeof(SachbearbeiterClass))]
    public interface Sachbearbeiter : _Sachbearbeiter
    {
    }
}
