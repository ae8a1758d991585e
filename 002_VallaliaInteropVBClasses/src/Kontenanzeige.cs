#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of KontenanzeigeClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("B81BCAF7-F489-4D7A-AB96-7965AC62F1AB")]
    [CoClass(typeof(KontenanzeigeClass))]
    public interface Kontenanzeige : _Kontenanzeige
    {
    }
}
