/*
 * Controls an external reminder program, hmderg.exe in the local Vallalia directory, and talks to
 * it through registered window messages. ErinnerungsMessage registers one message ID per name when
 * the type is first initialized. Erinnerungsmodul finds the running program by reading its window
 * handle from the current user's registry and checking that the window answers a Ping with 1.
 * Start launches the program under a named mutex so that concurrent starters do not launch it
 * twice, and ShowList can start the program first and then posts a Show request. A static lock
 * serializes registry access and the start sequence within this process.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using System.Diagnostics;

using Vallalia.Common;
using Vallalia.Config;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary />
    internal class ErinnerungsMessage
    {
		/// <summary />
        private readonly int messageId;

		/// <summary />
        private ErinnerungsMessage(string messageName)
        {
            // RegisterWindowMessage returns the same ID for the same name in every process, which
            // lets the external program recognize these messages; zero signals failure.
            messageId = NativeMethods.RegisterWindowMessage(messageName);
            // The instances are static readonly fields, so a failure here surfaces as
            // TypeInitializationException on first use of the class.
            if (messageId == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        /// <summary />
        public int MessageId
        {
            get { return messageId; }
        }

        /// <summary></summary>
        public static readonly ErinnerungsMessage NotifySachbearbeiter = new ErinnerungsMessage("vallaliaEMNotifySB");
        
        /// <summary></summary>
        public static readonly ErinnerungsMessage Ping = new ErinnerungsMessage("vallaliaEMPing");
        
        /// <summary></summary>
        public static readonly ErinnerungsMessage Close = new ErinnerungsMessage("vallaliaEMClose");
        
        /// <summary></summary>
        public static readonly ErinnerungsMessage GetUnreadCount = new ErinnerungsMessage("vallaliaEMGetUnreadCount");

		/// <summary></summary>
		public static readonly ErinnerungsMessage Show = new ErinnerungsMessage("vallaliaEMShowErinnerungen");
    }

    /// <summary />
	public static class Erinnerungsmodul
	{
		/// <summary>
		/// This key under HKEY_CURRENT_USER holds the program's window handle (hWnd) and the
		/// read-receipt setting (ReadReq).
		/// </summary>
		private const string RegistryKeyName = @"Software\vallalia\Vorgangsverwaltung\Erinnerungen";
        
        /// <summary>
        /// Name of the named mutex that serializes launching the program across processes.
        /// </summary>
        private const string StartMutexName = @"{8AF1868F-EFA2-4efe-BCB4-5BBF69EFDA94}";
        
        /// <summary>
        /// Guards registry reads and writes and the start sequence. IsRunning and MainHandle take
        /// this lock again inside Start, which works because Monitor locks are reentrant for the
        /// same thread.
        /// </summary>
        static readonly object syncRoot = new object();

		/// <summary />
        public static bool IsRunning
        {
            get
            {
                lock (syncRoot)
                {
                    // Running means the registered window answers the Ping, not merely that a
                    // handle is stored.
                    return (MainHandle != IntPtr.Zero);
                }
            }
        }

		/// <summary />
        public static bool Start(string laufwerk)
        {
            return Start(laufwerk, false, 0);
        }

        /// <summary />
        public static bool Start(string laufwerk, bool waitForIdle, int timeout)
        {
            // The license check runs before any lock is taken, and it throws rather than returning
            // false.
            if (!LicenseOk(laufwerk))
            {
                throw new InvalidOperationException("Keine Lizenz für das Erinnerungsmodul.");
            }

            lock (syncRoot)
            {
                // True only means this call launched the process or saw another starter finish. If
                // the program already answers, the method returns false without doing anything.
                if (!IsRunning)
                {
                    bool owning;
                    // With initiallyOwned set to true, owning is true only when this call created
                    // the mutex. Otherwise another caller currently has it open, which happens
                    // while that caller is inside this start sequence.
                    using (Mutex mutex = new Mutex(true, StartMutexName, out owning))
                    {
                        if (owning)
                        {
                            try
                            {
                            string exePath = Path.Combine(Winmenue.LocalVallaliaDir, "hmderg.exe");
                            if (!File.Exists(exePath))
                            {
                                throw new FileNotFoundException("Erinnerungsmodul wurde nicht gefunden.", exePath);
                            }
                            // Disposing the Process object releases only the local handle; the
                            // started program keeps running.
                            using (Process p = Process.Start(exePath))
                            {
                                // WaitForInputIdle blocks for up to timeout milliseconds. Its
                                // result is ignored, so true is returned even after a timeout.
                                if (waitForIdle)
                                {
                                    p.WaitForInputIdle(timeout);
                                }
                                return true;
                            }
                            }
                            finally
                            {
                                // The mutex is released on every path, including a missing
                                // executable, so a later Start can own it again.
                                mutex.ReleaseMutex();
                            }
                        }
                        else
                        {
                            // Waits up to 20 seconds for the other starter to release the mutex,
                            // releases it at once if it was acquired, and then reports whether the
                            // program now answers the Ping.
                            if (mutex.WaitOne(20000, false))
                            {
                                mutex.ReleaseMutex();
                            }
                            return IsRunning;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
        }

		/// <summary />
        public static bool LicenseOk(string laufwerk)
        {
            return VallaliaLizenz.KanzleiLizenzOk(laufwerk, VallaliaLizenzKey.Erinnerungsmodul);
        }

        /// <summary />
        public static bool RequestReadReceipt
        {
            get
            {
                lock (syncRoot)
                {
                    using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegistryKeyName))
                    {
                        if (rk != null)
                        {
                            // When the key exists but ReadReq is missing, the default 1 makes the
                            // result true; a missing key or a non-integer value gives false.
                            object value = rk.GetValue("ReadReq", 0x1);
                            if (value is int)
                            {
                                return ((int)value == 0x1);
                            }
                        }
                    }
                    return false;
                }
            }
            set
            {
                lock (syncRoot)
                {
                    using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegistryKeyName))
                    {
                        // CreateSubKey opens the key or creates it, and then the setting is stored
                        // as a DWORD with value 1 or 0.
                        rk.SetValue("ReadReq", (value ? 1 : 0), RegistryValueKind.DWord);
                    }
                }
            }
        }

		/// <summary />
        internal static IntPtr MainHandle
        {
            get
            {
                lock (syncRoot)
                {
                    using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegistryKeyName, false))
                    {
                        if (rk != null)
                        {
                            // Only an integer value is accepted as a handle; other value types and
                            // zero are ignored.
                            object hwnd = rk.GetValue("hWnd");
                            if ((hwnd != null) && (hwnd is int))
                            {
                                int h;
                                h = (int)hwnd;
                                if (h != 0)
                                {
                                    IntPtr hh = new IntPtr(h);
                                    // SendMessage is synchronous, so this blocks until the window
                                    // handles the Ping. A stale handle from an earlier run, or a
                                    // window that does not answer with 1, results in IntPtr.Zero.
                                    if (SendMessage(hh, ErinnerungsMessage.Ping) == 1)
                                    {
                                        return hh;
                                    }
                                }
                            }
                        }
                    }
                    return IntPtr.Zero;
                }
            }
        }

        /// <summary />
        static int SendMessage(IntPtr handle, ErinnerungsMessage message)
        {
            // Sends the message with zero wParam and lParam and returns the window's reply as an
            // int.
            return (NativeMethods.SendMessage(handle, message.MessageId, IntPtr.Zero, IntPtr.Zero)).ToInt32();
        }

        /// <summary />
        static int SendMessage(IntPtr handle, ErinnerungsMessage message, IntPtr wParam, IntPtr lParam)
        {
            return (NativeMethods.SendMessage(handle, message.MessageId, wParam, lParam)).ToInt32();
        }

        /// <summary />
        static bool PostMessage(IntPtr handle, ErinnerungsMessage message, IntPtr wParam, IntPtr lParam)
        {
            // Returns true when the message was queued; PostMessage does not wait for the window
            // to process it.
            return (NativeMethods.PostMessage(new HandleRef(null, handle), message.MessageId, wParam, lParam) != 0);
        }

        /// <summary>
        /// Die Erinnerungsmodul anzeigen (hmderg).
        /// </summary>
        /// <param name="laufwerk"></param>
        /// <param name="startIfNotRunning"></param>
        /// <param name="liste"></param>
        /// <returns></returns>
		public static bool ShowList(string laufwerk, bool startIfNotRunning, Erinnerungslisten liste)
		{
			// Rejects values that are not defined members of Erinnerungslisten before any process
			// or registry work.
			if (!Enum.IsDefined(typeof(Erinnerungslisten), liste))
			{
                throw new InvalidEnumArgumentException("liste", (int)liste, typeof(Erinnerungslisten));
			}
			// When the program is not running and startIfNotRunning is false, the handle lookup
			// below yields zero and the method returns false.
			if (!IsRunning)
			{
				if (startIfNotRunning)
				{
					// Waits up to 5000 ms for the started program to become idle before its handle
					// is looked up.
					if (!Start(laufwerk, true, 5000))
					{
						return false;
					}
				}
			}

			// The handle is read again because Start does not return it, and this read also
			// confirms that the program now answers the Ping.
			IntPtr hwnd = MainHandle;
			if (hwnd == IntPtr.Zero)
			{
				return false;
			}
			// The list is sent as wParam, one below its enum value; for example, a member with
			// value 1 is sent as 0.
			return PostMessage(hwnd, ErinnerungsMessage.Show, new IntPtr((int)liste - 1), IntPtr.Zero);
		}
	}
}
