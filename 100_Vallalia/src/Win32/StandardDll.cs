/*
 * Loads a native library when constructed and gives subclasses delegates bound to its exported
 * functions through GetDelegate. The library handle is the shared state: Dispose releases it and
 * sets it to null, after which GetDelegate throws ObjectDisposedException. The finalizer passes
 * false, so it never touches the handle.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Vallalia.Interop;

namespace Vallalia.Win32
{
	/// <summary>
	/// DLL-Wrapper
	/// </summary>
	[DebuggerDisplay("{libName}")]
	[Obsolete("Vallalia.Interop.StandardDll verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class StandardDll : IDisposable
	{
		private SafeLibraryHandle libHandle;
		private readonly string libName;

		/// <summary>
		/// Konstruktor
		/// </summary>
		protected StandardDll(string libName)
		{
			if (string.IsNullOrEmpty(libName)) throw new ArgumentException("Kein Dateiname angegeben.");
			libHandle = NativeMethods.LoadLibraryEx(libName, IntPtr.Zero, 8); // LOAD_WITH_ALTERED_SEARCH_PATH
			if (libHandle.IsInvalid) {
				// The parameterless constructor captures the last Win32 error, so it is created
				// before tracing runs.
				Win32Exception e = new Win32Exception();
				Trace.TraceError("{0} konnte nicht geladen werden: {1}", libName, e.Message);
				throw e;
			}
			this.libName = libName;
		}

		/// <summary>
		/// Destruktor
		/// </summary>
		~StandardDll()
		{
			Dispose(false);
		}

		/// <summary>
		/// Delegate f¸r interne Funktionen holen
		/// </summary>
		protected T GetDelegate<T>(string entryPoint) where T : class
		{
			if (libHandle == null) throw new ObjectDisposedException(GetType().Name);
			IntPtr p = NativeMethods.GetProcAddress(libHandle, entryPoint);
			// A zero address means the export was not found.
			if (p == IntPtr.Zero) throw new EntryPointNotFoundException();
			return Marshal.GetDelegateForFunctionPointer(p, typeof(T)) as T;
		}

		/// <summary>
		/// DLL-Datei-Name
		/// </summary>
		protected string LibName { get { return libName; } }

		/// <summary>
		/// Dispose-Pattern
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Only explicit disposal releases the handle.
			if(disposing && libHandle != null) {
				libHandle.Dispose();
				// Nulling makes a repeated Dispose do nothing and makes later GetDelegate calls
				// throw.
				libHandle = null;
			}
		}

		/// <summary>
		/// Dispose-Pattern
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
