using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using Vallalia.Interop;

namespace Vallalia.Common
{
	/// <summary>
	/// Thin wrappers over Win32 calls. Most members return false or null on any exception instead
	/// of throwing, so callers must check the result.
	/// </summary>
	public static class Win32
	{
		private const int LocaleUserDefault = 0x0400;

		/// <summary>Die Fensternachricht des Mausrads.</summary>
		public const int WM_MOUSEWHEEL = 0x020A;

		public enum BeepType
		{
			/// <summary>
			/// MessageBeep treats -1 as the plain speaker beep. The other values are the MB_ICON*
			/// sound codes that are passed through unchanged.
			/// </summary>
			SimpleBeep = -1,
			IconAsterisk = 64,
			IconExclamation = 48,
			IconHand = 16,
			IconQuestion = 32,
			Ok = 0
		}

		[Flags]
		public enum FlashWindowFlags
		{
			Stop = 0,
			Caption = 1,
			Tray = 2,
			All = 3,
			Timer = 4,
			/// <summary>
			/// Includes Timer (4), so TimerNoFG keeps flashing until the window comes to the
			/// foreground.
			/// </summary>
			TimerNoFG = 12
		}

		public static bool Beep(int frequency, int duration)
		{
			try
			{
				return NativeMethods.Win32Beep(frequency, duration);
			}
			catch
			{
				return false;
			}
		}

		public static bool MessageBeep(BeepType beepType)
		{
			try
			{
				return NativeMethods.MessageBeep((int)beepType);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The NoDefault flag stops a fallback sound from playing, so an unknown alias plays
		/// nothing and returns false.
		/// </summary>
		public static bool PlaySystemSound(string soundAlias, bool async)
		{
			try
			{
				return NativeMethods.PlaySound(
					soundAlias, IntPtr.Zero,
					NativeMethods.SoundFlags.System | NativeMethods.SoundFlags.Alias | NativeMethods.SoundFlags.NoDefault | (async ? NativeMethods.SoundFlags.Async : NativeMethods.SoundFlags.None));
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		///   Versucht das Icon für die angegeben Dateiendung zu erstellen und es als Bitmap zurückzuliefern.
		/// </summary>
		/// <param name="extension">Eine Dateiendung, z.B. '.txt'</param>
		/// <param name="large">Gibt an, ob es sich um ein 16 x 16 icon (false)
		///   oder um ein 32 x 32 icon handelt (true).</param>
		/// <returns>Das Icon als <see cref="Bitmap"/> falls erfolgreich, andernfalls null.</returns>
		public static Bitmap GetAssociatedIcon(string extension, bool large)
		{
			try
			{
				// This throw is caught by the catch below, so an empty extension gives null rather
				// than an exception.
				if (string.IsNullOrEmpty(extension))
					throw new ArgumentException("Keine Dateiendung angegeben.", "extension");

				// Both "txt" and ".txt" are accepted. UseFileAttributes makes the shell look the
				// type up by name only, so no file with that name has to exist.
				if (!extension.StartsWith("."))
					extension = "." + extension;

				NativeMethods.SHFILEINFO shinfo = new NativeMethods.SHFILEINFO();
				int cbFileInfo = Marshal.SizeOf(shinfo);

				SHGetFileInfoFlags flags;
				if (large)
					flags = SHGetFileInfoFlags.Icon | SHGetFileInfoFlags.UseFileAttributes;
				else
					flags = SHGetFileInfoFlags.Icon | SHGetFileInfoFlags.SmallIcon | SHGetFileInfoFlags.UseFileAttributes;

				// Aufruf gemäß http://support.microsoft.com/kb/319350/en-us
				NativeMethods.SHGetFileInfo(extension, NativeMethods.FILE_ATTRIBUTE_NORMAL, ref shinfo, (uint)cbFileInfo, flags);

				// shinfo.hIcon wird bereits als gesperrtes, unverwaltetes Handle zurückgeliefert,
				// es ist also nicht nötig vor dem Icon.FromHandle ein GCHandle.Alloc zu machen.
				Icon icon = Icon.FromHandle(shinfo.hIcon);
				// ToBitmap copies the image, so the returned bitmap stays usable after the native
				// icon is destroyed below.
				Bitmap result = icon.ToBitmap();

				// Jetzt das nicht administrierte Handle wieder entsperren.
				// Zuvor noch ein Icon.Clone zu machen und im Anschluss
				// NativeMethods.DestroyIcon aufzurufen, funktioniert nicht, weil dann
				// das neue Icon weder etwas taugt, noch unter ICONDIR eingetragen ist.
				// d.h. beim weiteren Verwenden des neuen Icon kracht es.
				NativeMethods.DestroyIcon(icon.Handle);
				// DestroyIcon must run after ToBitmap and before Dispose. Icon.FromHandle does not
				// own the handle, so without this call every lookup leaks one icon handle.
				icon.Dispose();

				return result;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		///   Versucht das Icon der angegebenen Datei (ggf. mit absoluten oder relativen Pfadangaben)
		///   zu ermitteln und es als Bitmap zurückzuliefern.
		/// </summary>
		/// <param name="fileName">Der Pfad der zu prüfenden Datei.</param>
		/// <param name="large">Gibt an, ob es sich um ein kleines 16 x 16 icon (false)
		///   oder um ein großes 32 x 32 icon handelt (true).</param>
		/// <returns>Das Icon der Datei als <see cref="Bitmap"/> falls erfolgreich, andernfalls null.</returns>
		public static Bitmap GetFileIcon(string fileName, bool large)
		{
			try
			{
				NativeMethods.SHFILEINFO shinfo = new NativeMethods.SHFILEINFO();
				int cbFileInfo = Marshal.SizeOf(shinfo);

				SHGetFileInfoFlags flags;
				if (large)
					flags = SHGetFileInfoFlags.Icon;
				else
					flags = SHGetFileInfoFlags.Icon | SHGetFileInfoFlags.SmallIcon;

				// Here the path is actually queried, so a missing file makes the call return zero
				// and the method returns null.
				if (NativeMethods.SHGetFileInfo(fileName, NativeMethods.FILE_ATTRIBUTE_NORMAL, ref shinfo, (uint)cbFileInfo, flags) == IntPtr.Zero)
					return null;

				// shinfo.hIcon wird bereits als gesperrtes, unverwaltetes Handle zurückgeliefert,
				// es ist also nicht nötig vor dem Icon.FromHandle ein GCHandle.Alloc zu machen.
				Icon icon = Icon.FromHandle(shinfo.hIcon);
				Bitmap result = icon.ToBitmap();

				// Jetzt das nicht administrierte Handle wieder entsperren.
				// Zuvor noch ein Icon.Clone zu machen und im Anschluss
				// NativeMethods.DestroyIcon aufzurufen, funktioniert nicht, weil dann
				// das neue Icon weder etwas taugt, noch unter ICONDIR eingetragen ist.
				// d.h. beim weiteren Verwenden des neuen Icon kracht es.
				NativeMethods.DestroyIcon(icon.Handle);
				icon.Dispose();

				return result;
			}
			catch (Exception exc)
			{
				Trace.TraceError("Error getting icon: {0}", exc.ToString());
				return null;
			}
		}

		public static bool MinimizeMemoryUsage()
		{
			try
			{
				// siehe auch http://support.microsoft.com/kb/192912/de und
				// http://stackoverflow.com/questions/4611982/method-freeing-and-reserving-memory-of-process
				using (Process process = Process.GetCurrentProcess())
				{
					// Passing -1 for both sizes asks Windows to trim the working set. Pages are
					// only moved out of RAM, and later access can page them back in.
					return NativeMethods.SetProcessWorkingSetSize(
						process.Handle, new IntPtr(-1), new IntPtr(-1));
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Puts the calling thread into background mode (lowest CPU and I/O priority) until it
		/// ends; false where the call fails or is not available.
		/// </summary>
		public static bool BeginThreadBackgroundMode()
		{
			try
			{
				return NativeMethods.SetThreadPriority(NativeMethods.GetCurrentThread(), NativeMethods.THREAD_MODE_BACKGROUND_BEGIN);
			}
			catch
			{
				return false;
			}
		}

		public static bool FlashWindow(IntPtr handle, FlashWindowFlags flags, int count, int timeout)
		{
			// No try/catch here, unlike the neighbouring methods, so interop errors reach the
			// caller. A negative count wraps around when cast to uint.
			NativeMethods.FLASHWINFO info = new NativeMethods.FLASHWINFO(handle, flags, (uint)count, timeout);

			return (NativeMethods.FlashWindowEx(ref info) != 0);
		}

		/// <summary>
		///   Holt den Vordergrund und bringt das angegebene Fenster in den Vordergrund.<br />
		///   Falls es minimiert ist, wird es vorher wiederhergestellt (ggf. maximiert).<br />
		///   Anscheinend arbeitet WinForms anders als WPF, zumindest im Hinblick auf die
		///   Funktionsweise von <c>Control.Focus()</c>. Unter WPF wird beim Focus automatisch
		///   das Hauptfenster (top-level) in den Vordergrund gebracht. Davon ist
		///   für WPF aber im .NET Framework 4.0 (noch nichts zu sehen.
		/// </summary>
		/// <param name="hWnd">Der Handle des neuen Vordergrundfensters.</param>
		/// <returns>Ist der Rückgabewert <see langword="true" />, war der Aufruf erfolgreich.</returns>
		public static bool SetForegroundWindow(IntPtr hWnd)
		{
			// The window is restored first because a minimized window would otherwise stay iconic
			// after being activated.
			if (NativeMethods.IsIconic(hWnd))
				NativeMethods.ShowWindow(hWnd, ShowWindowConsts.SW_RESTORE);

			return NativeMethods.SetForegroundWindow(hWnd);
		}

		/// <summary>
		///   Holt den Vordergrund und bringt das angegebene Fenster in den Vordergrund.<br />
		///   Falls es minimiert ist, wird es vorher wiederhergestellt (ggf. maximiert).<br />
		///   Anscheinend arbeitet WinForms anders als WPF, zumindest im Hinblick auf die
		///   Funktionsweise von <c>Control.Focus()</c>. Unter WPF wird beim Focus automatisch
		///   das Hauptfenster (top-level) in den Vordergrund gebracht. Davon ist
		///   für WPF aber im .NET Framework 4.0 (noch nichts zu sehen.
		/// </summary>
		/// <param name="hWnd">Der Handle des neuen Vordergrundfensters.</param>
		/// <returns>Ist der Rückgabewert <see langword="true" />, war der Aufruf erfolgreich.</returns>
		public static bool SetForegroundWindow(HandleRef hWnd)
		{
			if (NativeMethods.IsIconic(hWnd))
				NativeMethods.ShowWindow(hWnd, ShowWindowConsts.SW_RESTORE);

			return NativeMethods.SetForegroundWindow(hWnd);
		}

		/// <summary>
		/// Tri-state cache: 0 = not yet checked, 1 = 64-bit, -1 = not 64-bit. The check runs once
		/// per process, and unsynchronized racing threads all store the same value.
		/// </summary>
		private static int is64BitOs;

		public static bool Is64BitOS
		{
			get
			{
				if (is64BitOs == 0)
				{
					NativeMethods.SYSTEM_INFO sysInfo = new NativeMethods.SYSTEM_INFO();
					try
					{
						// GetNativeSystemInfo reports the real architecture even from a 32-bit
						// process under WOW64. Where the entry point is missing, the OS is treated
						// as 32-bit.
						NativeMethods.GetNativeSystemInfo(ref sysInfo);
						ushort wExtended = sysInfo.uProcessorInfo.wProcessorArchitecture;

						if (wExtended == NativeMethods.PROCESSOR_ARCHITECTURE_AMD64 ||
							wExtended == NativeMethods.PROCESSOR_ARCHITECTURE_IA64)
						{
							is64BitOs = 1;
						}
						else
						{
							is64BitOs = -1;
						}
					}
					catch (EntryPointNotFoundException)
					{
						is64BitOs = -1;
					}
				}
				return (is64BitOs == 1);
			}
		}

		/// <summary>
		///   Ermittelt die LänderVorwahl des auf dem herrschenden Codepage basierenden Ländercode.
		/// </summary>
		/// <returns>Die Länder-Vorwahl.</returns>
		/// <exception cref="System.ComponentModel.Win32Exception">
		///   Beim Aufrufen von Win32 API <c>GetLocaleInfo</c> sich ein Fehler ergab.
		/// </exception>
		public static String GetCountryDialingCode()
		{
			// The capacity of 6 includes the terminating null, which leaves room for dialing codes
			// of up to 5 digits.
			int capacity = 6;
			StringBuilder buffer = new StringBuilder(capacity);
			int result = NativeMethods.GetLocaleInfo(LocaleUserDefault, NativeMethods.LOCALE_ICOUNTRY, buffer, buffer.Capacity);

			// A return of zero means failure, including a buffer that is too small. Win32Exception
			// picks up the last Win32 error.
			if (result == 0)
				throw new Win32Exception();

			String dialingCode = buffer.ToString();
			return dialingCode;
		}
	}
}
