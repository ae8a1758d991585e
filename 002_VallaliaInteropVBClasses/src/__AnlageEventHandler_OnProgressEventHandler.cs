#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Handler of the OnProgress event of __AnlageEventHandler.
    /// </summary>
    [ComVisible(false)]
    public delegate void __AnlageEventHandler_OnProgressEventHandler(int A_1);
}
