#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of ExportEurodataClass: its default interface.
    /// </summary>
    [CoClass(typeof(ExportEurodataClass))]
    public interface ExportEurodata : _ExportEurodata
    {
    }
}
