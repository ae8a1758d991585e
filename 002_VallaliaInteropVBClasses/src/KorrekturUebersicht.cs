#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of KorrekturUebersichtClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("1B05E5CA-978B-453B-A33C-2BC76BEBF587")]
    [CoClass(typeof(KorrekturUebersichtClass))]
    public interface KorrekturUebersicht : _KorrekturUebersicht
    {
    }
}
