using System;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// The TWAIN operations (triplets DG/DAT/MSG) that InternalTwainController calls, each one a
    /// DSM_Entry call through UnsafeNativeMethods. Written from the callers.
    /// </summary>
    internal static class Twain32
    {
        internal static ReturnCodes OpenDataSourceManager(Identity app, ref IntPtr hwnd)
        {
            return UnsafeNativeMethods.DataSourceManagerParent(app, IntPtr.Zero, DataGroups.Control, DataAttributes.Parent, Messages.OpenDSM, ref hwnd);
        }

        internal static ReturnCodes CloseDataSourceManager(Identity app, ref IntPtr hwnd)
        {
            return UnsafeNativeMethods.DataSourceManagerParent(app, IntPtr.Zero, DataGroups.Control, DataAttributes.Parent, Messages.CloseDSM, ref hwnd);
        }

        /// <summary>
        /// GetFirst/GetNext/GetDefault: fills source with the identity of a data source.
        /// </summary>
        internal static ReturnCodes GetDataSource(Identity app, Messages message, Identity source)
        {
            return UnsafeNativeMethods.DataSourceManagerIdentity(app, IntPtr.Zero, DataGroups.Control, DataAttributes.Identity, message, source);
        }

        internal static ReturnCodes OpenDataSource(Identity app, Identity source)
        {
            return UnsafeNativeMethods.DataSourceManagerIdentity(app, IntPtr.Zero, DataGroups.Control, DataAttributes.Identity, Messages.OpenDS, source);
        }

        internal static ReturnCodes CloseDataSource(Identity app, Identity source)
        {
            return UnsafeNativeMethods.DataSourceManagerIdentity(app, IntPtr.Zero, DataGroups.Control, DataAttributes.Identity, Messages.CloseDS, source);
        }

        internal static ReturnCodes EnableDataSource(Identity app, Identity source, UserInterface ui)
        {
            return UnsafeNativeMethods.DataSourceUserInterface(app, source, DataGroups.Control, DataAttributes.UserInterface, Messages.EnableDS, ui);
        }

        internal static ReturnCodes DisableDataSource(Identity app, Identity source, UserInterface ui)
        {
            return UnsafeNativeMethods.DataSourceUserInterface(app, source, DataGroups.Control, DataAttributes.UserInterface, Messages.DisableDS, ui);
        }

        internal static ReturnCodes GetCapability(Identity app, Identity source, Capability cap)
        {
            return UnsafeNativeMethods.DataSourceCapability(app, source, DataGroups.Control, DataAttributes.Capability, Messages.Get, cap);
        }

        internal static ReturnCodes SetCapability(Identity app, Identity source, Capability cap)
        {
            return UnsafeNativeMethods.DataSourceCapability(app, source, DataGroups.Control, DataAttributes.Capability, Messages.Set, cap);
        }

        internal static ReturnCodes ProcessMessage(Identity app, Identity source, ref EventMessage evt)
        {
            return UnsafeNativeMethods.DataSourceEvent(app, source, DataGroups.Control, DataAttributes.Event, Messages.ProcessEvent, ref evt);
        }

        internal static ReturnCodes GetImageInfo(Identity app, Identity source, ref ImageInfo info)
        {
            return UnsafeNativeMethods.DataSourceImageInfo(app, source, DataGroups.Image, DataAttributes.ImageInfo, Messages.Get, info);
        }

        internal static ReturnCodes GetImageNativeXfer(Identity app, Identity source, ref IntPtr dibHandle)
        {
            return UnsafeNativeMethods.DataSourceImageXfer(app, source, DataGroups.Image, DataAttributes.ImageNativeXfer, Messages.Get, ref dibHandle);
        }

        internal static ReturnCodes EndPendingXfer(Identity app, Identity source, PendingXfers pending)
        {
            return UnsafeNativeMethods.DataSourcePendingXfer(app, source, DataGroups.Control, DataAttributes.PendingXfers, Messages.EndXfer, pending);
        }
    }
}
