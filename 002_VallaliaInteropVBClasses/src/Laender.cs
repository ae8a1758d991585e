#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of LaenderClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("40E23DB7-43FC-4F59-BFE6-0F1B39BA7F9F")]
    [CoClass(typeof(LaenderClass))]
    public interface Laender : _Laender
    {
    }
}
