#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of MandantenHelperClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("58EC00BB-00AD-4439-97FF-9153AD446D14")]
    [CoClass(typeof(MandantenHelperClass))]
    public interface MandantenHelper : _MandantenHelper
    {
    }
}
