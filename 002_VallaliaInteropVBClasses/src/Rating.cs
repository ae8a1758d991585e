#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of RatingClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("546101E2-21EB-44A3-B050-EEB8FD660058")]
    [CoClass(typeof(RatingClass))]
    public interface Rating : _Rating
    {
    }
}
