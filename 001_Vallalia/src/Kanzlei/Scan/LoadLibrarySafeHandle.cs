/*
 * Owns a module handle from LoadLibrary and releases it with FreeLibrary when disposed or
 * finalized. Zero and -1 count as invalid and are never passed to FreeLibrary.
 */
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace Vallalia.Kanzlei.Scan {
	[HostProtection(MayLeakOnAbort=true)]
  	[SuppressUnmanagedCodeSecurity]
  	internal sealed class LoadLibrarySafeHandle : SafeHandleZeroOrMinusOneIsInvalid
  	{
    		internal LoadLibrarySafeHandle (System.IntPtr value)
	    		: base (true)
	    {
		    	this.SetHandle (value);
	    }          

		protected override bool ReleaseHandle()
		{
      			// FreeLibrary returns nonzero on success, and that becomes the true that reports
      			// the handle as released.
      			return (UnsafeNativeMethods.FreeLibrary((System.IntPtr)this.handle) != 0);
		}
	}
}
