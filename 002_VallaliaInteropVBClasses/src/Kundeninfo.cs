#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of KundeninfoClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("C2FBBAF1-C470-4C42-864B-B3EF5A4003CD")]
    [CoClass(typeof(KundeninfoClass))]
    public interface Kundeninfo : _Kundeninfo
    {
    }
}
