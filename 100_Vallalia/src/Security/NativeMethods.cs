/*
 * Interop types for the security code: a sequential struct that reads a byte-counted UTF-16 string
 * from native memory, and a safe handle that closes a token through CloseHandle.
 */
namespace Vallalia.Security
{
	using System;
	using System.Runtime.InteropServices;
	using System.Security;
	using System.Security.Permissions;
	using Vallalia.Interop;
	using Microsoft.Win32.SafeHandles;

	/// <summary>
	/// Buffer points to native memory; Length and MaximumLength are in bytes, and ToString reads
	/// exactly Length bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct OUT_LSA_UNICODE_STRING
	{
		public ushort Length;
		public ushort	MaximumLength;
		public IntPtr Buffer;

		public override string ToString()
		{
			if(Buffer == IntPtr.Zero)
				return null;

			// Length is in bytes, so halving it gives characters: Length 10 reads 5 characters,
			// with no need for a terminating null.
			return Marshal.PtrToStringUni(Buffer, Length / 2);
		}
	}

	[SuppressUnmanagedCodeSecurity, SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
	internal class SafeTokenHandle: SafeHandleZeroOrMinusOneIsInvalid
	{
		private SafeTokenHandle()
			: base(true) { }

		internal SafeTokenHandle(IntPtr handle)
			: base(true)
		{
			// The wrapper owns this handle; zero or -1 counts as invalid and is never passed to
			// ReleaseHandle.
			SetHandle(handle);
		}

		protected override bool ReleaseHandle()
		{
			return NativeMethods.CloseHandle(handle);
		}
		
		public override string ToString()
		{
			return this.handle.ToString();
		}
	}
}
