#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of SASClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("8539F56B-6244-44A7-84DB-BEE77C557C9A")]
    [CoClass(typeof(SASClass))]
    public interface SAS : _SAS
    {
    }
}
