#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of MandantenInfoBriefClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("1F0CA495-C1E6-45C5-8FC8-A38A9585C9ED")]
    [CoClass(typeof(MandantenInfoBriefClass))]
    public interface MandantenInfoBrief : _MandantenInfoBrief
    {
    }
}
