#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of ReportClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("3D5B2911-880E-4598-9A17-8DA208BFAD48")]
    [CoClass(typeof(ReportClass))]
    public interface Report : _Report
    {
    }
}
