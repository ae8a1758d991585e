#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dispatch source interface of the component's events, as its sink helper receives them. The GUID is the
    /// one the event provider looks up the connection point by; the DispIds follow the sink's order.
    /// </summary>
    [ComImport()]
    [Guid("3D131BF4-FE60-4A45-B459-ABE7585C1416")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __ArchivsystemLight
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
}
