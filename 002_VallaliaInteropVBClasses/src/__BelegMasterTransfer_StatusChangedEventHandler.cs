#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Handler of the StatusChanged event of __BelegMasterTransfer.
    /// </summary>
    [ComVisible(false)]
    public delegate void __BelegMasterTransfer_StatusChangedEventHandler(string A_1, bool A_2);
}
