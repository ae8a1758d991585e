using System;
using System.Runtime.InteropServices;

namespace Vallalia.Net
{
	/// <summary>
	/// Helfer für Freigaben und Rechnernamen im Netz.
	/// </summary>
	public static class NetworkHelper
	{
		/// <summary>
		/// Gibt an, ob <paramref name="host1"/> und <paramref name="host2"/> denselben Rechner meinen
		/// (ohne Domänenanhang, ohne Groß-/Kleinschreibung; „.“, „localhost“ und 127.0.0.1 sind dieser Rechner).
		/// </summary>
		public static bool SameHost(string host1, string host2)
		{
			if (string.IsNullOrEmpty(host1) || string.IsNullOrEmpty(host2)) return false;
			return string.Equals(ShortName(host1), ShortName(host2), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Liefert den lokalen Ordner der Freigabe <paramref name="shareName"/> auf <paramref name="host"/>,
		/// sonst <c>null</c> (auch wo es keine Windows-Freigaben gibt).
		/// </summary>
		public static string GetLocalPathFromShareName(string host, string shareName)
		{
			IntPtr info = IntPtr.Zero;
			try
			{
				if (Vallalia.Interop.NativeMethods.NetShareGetInfo(host, shareName, 2, out info) != 0 || info == IntPtr.Zero) return null;
				return Marshal.PtrToStructure<Vallalia.Interop.NativeMethods.SHARE_INFO_2>(info).shi2_path;
			}
			catch (DllNotFoundException) { return null; }
			catch (EntryPointNotFoundException) { return null; }
			finally
			{
				if (info != IntPtr.Zero) Vallalia.Interop.NativeMethods.NetApiBufferFree(info);
			}
		}

		/// <summary>
		/// Liefert zu einem UNC-Pfad („\\rechner\freigabe\rest“) auf diesem Rechner den lokalen Pfad,
		/// sonst <c>null</c>.
		/// </summary>
		public static string GetLocalPathFromUniversalName(string universalName)
		{
			if (string.IsNullOrEmpty(universalName) || !universalName.StartsWith(@"\\", StringComparison.Ordinal)) return null;
			string[] parts = universalName.Substring(2).Split(new[] { '\\' }, 3);
			if (parts.Length < 2 || !SameHost(Environment.MachineName, parts[0])) return null;
			string root = GetLocalPathFromShareName(parts[0], parts[1]);
			if (string.IsNullOrEmpty(root)) return null;
			return parts.Length == 2 ? root : System.IO.Path.Combine(root, parts[2]);
		}

		private static string ShortName(string host)
		{
			if (host == "." || host == "127.0.0.1" || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)) host = Environment.MachineName;
			int dot = host.IndexOf('.');
			return dot > 0 ? host.Substring(0, dot) : host;
		}
	}
}
