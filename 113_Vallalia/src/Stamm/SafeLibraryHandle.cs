/*
 * Wraps the handle of a loaded native library so that FreeLibrary releases it when the handle is
 * disposed or finalized; zero and minus one count as invalid.
 */
using Microsoft.Win32.SafeHandles;
using System.Security;
using System.Security.Permissions;

namespace Vallalia.Stamm
{
		[SuppressUnmanagedCodeSecurity]
		[HostProtection(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
		internal sealed class SafeLibraryHandle : SafeHandleZeroOrMinusOneIsInvalid
		{
			internal SafeLibraryHandle() : base(true) { }

			protected override bool ReleaseHandle()
			{
				return NativeMethods.FreeLibrary(this.handle);
			}
		}
}
