#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of KontoAbstimmManagerClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("9DFEA52C-DD36-453B-BB44-9AE39A6A3DBC")]
    [CoClass(typeof(KontoAbstimmManagerClass))]
    public interface KontoAbstimmManager : _KontoAbstimmManager
    {
    }
}
