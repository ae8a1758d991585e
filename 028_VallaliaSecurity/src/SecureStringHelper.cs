using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Vallalia.Security
{
	/// <summary>
	/// Umwandlung von <see cref="SecureString"/>-Werten.
	/// </summary>
	internal static class SecureStringHelper
	{
		/// <summary>
		/// Gibt den Klartext zurück; null bleibt null. Der nicht verwaltete Zwischenspeicher wird danach gelöscht.
		/// </summary>
		internal static string SecureStringToString(SecureString value)
		{
			if (value == null)
				return null;
			IntPtr bstr = IntPtr.Zero;
			try {
				bstr = Marshal.SecureStringToBSTR(value);
				return Marshal.PtrToStringBSTR(bstr);
			}
			finally {
				if (bstr != IntPtr.Zero)
					Marshal.ZeroFreeBSTR(bstr);
			}
		}
	}
}
