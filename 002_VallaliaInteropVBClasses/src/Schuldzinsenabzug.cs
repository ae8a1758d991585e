#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of SchuldzinsenabzugClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("1AE3297B-402F-4C60-8AA1-F308E97D3B08")]
    [CoClass(typeof(SchuldzinsenabzugClass))]
    public interface Schuldzinsenabzug : _Schuldzinsenabzug
    {
    }
}
