#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of ExternesBuchenClass: its default interface.
    /// </summary>
    [CoClass(typeof(ExternesBuchenClass))]
    public interface ExternesBuchen : _ExternesBuchen
    {
    }
}
