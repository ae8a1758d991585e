#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of SchreibenWertgrundlageClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("E687F9AA-D230-4941-AFD3-E945CB78C860")]
    [CoClass(typeof(SchreibenWertgrundlageClass))]
    public interface SchreibenWertgrundlage : _SchreibenWertgrundlage
    {
    }
}
