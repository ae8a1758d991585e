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
    [Guid("6F3B8B80-70F0-4D36-9437-BD77F6D7FB55")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __Anlagen
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
}
