using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Nachrichten-IDs für die Kommunikation mit dem ProgTimer
	/// </summary>
	internal static class ProgTimerMessages
	{
		// Anhang an den ProgTimer übergeben
		private static readonly int AM_SaveAttachment = RegisterWindowMessage("BMSaveAttachment");

		// Ping (Anwendungsnachricht aus Sicht des ProgTimers)
		private static readonly int AN_Ping = RegisterWindowMessage("BNPingAuftrag");

		// Abfragen ob der gestartete Prozess pausiert ist
		private static readonly int AM_IsPaused = RegisterWindowMessage("BMIsPaused");

		// Prozess zur Überwachung anhängen
		private static readonly int AM_IncludeProcessID = RegisterWindowMessage("BMIncludeProcessID");
		// Prozess aus der Überwachung entfernen
		private static readonly int AM_RemoveProcessID = RegisterWindowMessage("BMRemoveProcessID");

		/// <summary>
		/// Liefert die ProzessId der gesteuerten Anwendung. 
		/// Der SendMessage-Aufruf darf nicht mit einem zusätzlichen Timeout versehen werden,
		/// da er sonst den falschen Wert liefert
		/// </summary>
		private static readonly int AM_GetCreatedProcessId = RegisterWindowMessage("BMGetCreatedProcessId");

		/// <summary>
		///  Prüfen ob Process "gehört"
		/// </summary>
		private static readonly int AM_IsChildProcess = RegisterWindowMessage("BMIsChildProcess");

		/// <summary>
		/// Abfrage des Kontrollertyps
		/// </summary>
		private static readonly int AM_GetControllerType = RegisterWindowMessage("BMGetControllerType");

		internal static bool Ping(IntPtr hWnd)
		{
			// The helper counts as alive only if it answers exactly 1. An unprocessed message
			// returns 0.
			return NativeMethods.SendMessage(hWnd, ProgTimerMessages.AN_Ping, IntPtr.Zero, IntPtr.Zero) == new IntPtr(1);
		}

		internal static int GetCreatedProcessId(IntPtr hWnd)
		{
			// SendMessage blocks until the helper answers. 0 means no answer. -1 means no process
			// has been created yet and is mapped to 0.
			int pid = NativeMethods.SendMessage(hWnd, ProgTimerMessages.AM_GetCreatedProcessId, IntPtr.Zero, IntPtr.Zero).ToInt32();
			if(pid == 0) { throw new ProgTimerDeadException(); }
			if(pid == -1) { return 0; }
			return pid;
		}

		internal static bool IsChildProcess(IntPtr hWnd, int processId)
		{
			int result = NativeMethods.SendMessage(hWnd, ProgTimerMessages.AM_IsChildProcess, 
				new IntPtr(processId), IntPtr.Zero).ToInt32();
			// 0 means no answer. Any reply other than 1 means the process is not watched.
			if(result == 0) { throw new ProgTimerDeadException(); }
			return result == 1;
		}

		internal static bool IsPaused(IntPtr hWnd, int pid)
		{
			IntPtr result;
			// Waits at most 1000 ms. A failure with last error 0 or 1460 is a timeout and counts as
			// paused. Any other error means the helper is gone. pid is only used in the trace
			// message.
			int code = NativeMethods.SendMessageTimeout(hWnd, ProgTimerMessages.AM_IsPaused, IntPtr.Zero, IntPtr.Zero,
				NativeMethods.SendMessageTimeoutFlags.AbortIfHung, 1000, out result);
			if(code == 0)
			{
				int lastError = Marshal.GetLastWin32Error();
				if(lastError == 0 || lastError == 1460)
				{
					System.Diagnostics.Trace.TraceWarning("State query for ProgTimer {0} timed out.", pid);
					// Falls Prozess hängt, wahrscheinlich eine MessageBox offen, 
					// aber obige Ausnahme nicht triggern
					return true;
				}
				throw new ProgTimerDeadException(new Win32Exception());
			}
			// The helper reports paused as -1.
			return result.ToInt32() == -1;
		}

		internal static ProgramControllerType GetControllerType(IntPtr hWnd)
		{
			IntPtr resultPtr = NativeMethods.SendMessage(hWnd, AM_GetControllerType, IntPtr.Zero, IntPtr.Zero);
			int code = resultPtr.ToInt32();
			// Only 1 and 2 are cast to ProgramControllerType. Any other value throws
			// NotImplementedException, which FromRegistry turns into skipping that helper.
			switch (code)
			{
				case 0: throw new ProgTimerDeadException();
				case 1:
				case 2:
					return (ProgramControllerType)code;
			}
			throw new NotImplementedException(string.Format("Kontrollertyp {0} nicht unterstützt.", code));
		}

		/// <summary>
		/// Fügt den angegebenen Prozess der Überwachungsliste hinzu
		/// </summary>
		/// <param name="callerProcessId">
		/// ProzessId des aufrufenden Prozesses: Muss vom Überwachungsprogramm
		/// überwacht werden.</param>
		/// <returns>true: Prozess wird hinzugefügt. false: Prozess wird nicht hinzugefügt, weil bereits vorhanden.</returns>
		internal static bool AddChildProcess(IntPtr hWnd, int childProcessId, int callerProcessId)
		{
			// WParam: ProzessID des hinzuzufügenden Prozesses
			// LParam: ProzesslId des aufrufenden Prozesses, muss überwacht werden.
			int result = NativeMethods.SendMessage(hWnd, ProgTimerMessages.AM_IncludeProcessID, 
				new IntPtr(childProcessId), new IntPtr(callerProcessId)).ToInt32();
			// Replies: 1 added, 2 already watched, 3 caller not allowed. Anything else, including
			// 0, means no answer.
			switch (result)
			{
				case 1: return true;
				case 2: return false;
				case 3: throw new InvalidOperationException("Das aktuelle Programm darf das Überwachungsprogramm nicht steuern.");
				default: throw new ProgTimerDeadException();
			}
		}

		/// <summary>
		/// Entfernt den angegebenen Prozess aus der Überwachungsliste
		/// </summary>
		/// <param name="callerProcessId">
		/// ProzessId des aufrufenden Prozesses: Muss vom Überwachungsprogramm
		/// überwacht werden.</param>
		/// <returns>true: Prozess wird entfernt. false: Prozess wird nicht entfernt, weil nicht überwacht</returns>
		internal static bool RemoveChildProcess(IntPtr hWnd, int childProcessId, int callerProcessId)
		{
			// WParam: ProzessID des zu entfernenden Prozesses
			// LParam: ProzesslId des aufrufenden Prozesses, muss überwacht werden.
			int result = NativeMethods.SendMessage(hWnd, ProgTimerMessages.AM_RemoveProcessID, 
				new IntPtr(childProcessId), new IntPtr(callerProcessId)).ToInt32();
			switch (result)
			{
				case 1: return true;
				case 2: return false;
				case 3: throw new InvalidOperationException("Das aktuelle Programm darf das Überwachungsprogramm nicht steuern.");
				default: throw new ProgTimerDeadException();
			}
		}

		internal static void AddAttachment(IntPtr hWnd, bool deleteAfterAdd, PortalDocTypes docType)
		{
			// The message carries only the delete flag (-1) and the document type. The file path
			// and description must already be in the helper's registry key. The helper confirms
			// with -1.
			int result = NativeMethods.SendMessage(hWnd, AM_SaveAttachment,
				new IntPtr(deleteAfterAdd ? -1 : 0), new IntPtr((int)docType)).ToInt32();
			// Gesendet wird 0, -1
			if (result != -1) { throw new ProgTimerDeadException(); }
		}

		/// <summary>
		/// Runs during type initialization. A failure surfaces on first use of ProgTimerMessages as
		/// TypeInitializationException.
		/// </summary>
		private static int RegisterWindowMessage(string message)
		{
			int result = NativeMethods.RegisterWindowMessage(message);
			if (result == 0) { throw new Win32Exception(Marshal.GetLastWin32Error()); }
			return result;
		}
	}
}
