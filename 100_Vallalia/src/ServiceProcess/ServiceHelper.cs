/*
 * Static helpers for finding and controlling Windows services, locally or on another machine.
 * FindService lists a machine's services and, on access denied, can ask the user for credentials
 * through WindowsUserManager, impersonate them and search again without a dialog. SetServiceStatus
 * moves a ServiceController toward a target state and sends failures to ProcessException, which
 * can likewise log on and call SetServiceStatus again under impersonation. GetServiceImagePath
 * reads the local registry, and SetDelayedAutoStart changes a service's configuration through the
 * native service control API.
 */
namespace Vallalia.ServiceProcess
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.DirectoryServices;
	using System.Runtime.InteropServices;
	using System.Security.Principal;
	using System.ServiceProcess;
	using System.Windows.Forms;
	using Interop;
	using Microsoft.Win32;
	using Security;

	public static class ServiceHelper
	{
		/// <summary>
		/// Lets ProcessException repeat the failed operation; SetServiceStatus passes itself.
		/// </summary>
		private delegate bool ChangeServiceStatusCallback(ServiceController controller, ServiceControllerStatus desiredStatus, bool showLogin, IWin32Window parent);
		private const string ServicesRegKey = @"SYSTEM\CurrentControlSet\Services";

		public static ServiceController FindService(string machineName, string serviceName)
		{
			IntPtr logonToken = IntPtr.Zero;
			
			// With no login dialog this token is never read or written.
			return FindService(machineName, serviceName, false, null, ref logonToken);
		}

		public static ServiceController FindService(string machineName, string serviceName, IWin32Window parent, ref IntPtr logonToken)
		{
			// logonToken is in and out: a nonzero token is tried first, and a token obtained from
			// the dialog is written back so the caller can pass it on the next call.
			return FindService(machineName, serviceName, true, parent, ref logonToken);
		}

		private static ServiceController FindService(string machineName, string serviceName, bool showLoginDialog, IWin32Window parent, ref IntPtr logonToken)
		{
			ServiceController[] services;
			
			try
			{
				services = ServiceController.GetServices(machineName);
			}
			catch(InvalidOperationException e)
			{
				Win32Exception inner = e.InnerException as Win32Exception;

				// Error 5 is ERROR_ACCESS_DENIED, found inside the InvalidOperationException from
				// GetServices.
				if(inner != null && inner.NativeErrorCode == 5) // Access denied
				{
					if(showLoginDialog)
					{
						WindowsImpersonationContext impersonationContext;
						
						if(logonToken != IntPtr.Zero)
						{
							try
							{
								// The retry runs with showLoginDialog false, so if the cached
								// token is also denied it throws UnauthorizedAccessException,
								// which the catch below swallows so the user is asked for new
								// credentials.
								using(WindowsIdentity identity = new WindowsIdentity(logonToken))
									using(impersonationContext = identity.Impersonate())
								{
									IntPtr temp = IntPtr.Zero;
									
									// no login dialog needed, we have the credentials already
									return FindService(machineName, serviceName, false, parent, ref temp);
								}
							}
							catch(UnauthorizedAccessException)
							{
							}
						}
						
						// Without a parent the desktop window owns the dialog; a null context ends
						// the search with null, the same result as a missing service.
						using(impersonationContext = WindowsUserManager.CreateImpersonationContext(parent == null ? NativeMethods.GetDesktopWindow() : parent.Handle, "Anmeldung am " + machineName, "Für den Zugriff auf den Dienststeuerungs-Manager werden Zugangsdaten gebraucht:", out logonToken))
						{
							if(impersonationContext == null)
								return null;
							
							IntPtr temp = IntPtr.Zero;
							
							return FindService(machineName, serviceName, false, parent, ref temp);	// no login dialog needed, we have the credentials already
						}
					}
					
					throw new UnauthorizedAccessException(inner.Message);
				}

				// Other failures, including other Win32 errors, propagate unchanged.
				throw;
			}

			foreach(ServiceController controller in services)
			{
				// Matches the service name case-insensitively, not the display name; no match
				// gives null.
				if(String.Equals(controller.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase))
					return controller;
			}

			return null;
		}

		public static string GetServiceImagePath(string serviceName)
		{
			// Reads HKLM\SYSTEM\CurrentControlSet\Services\<name> on the local machine only; a
			// missing key or a non-string ImagePath gives null.
			using(RegistryKey servicesKey = Registry.LocalMachine.OpenSubKey(ServicesRegKey + "\\" + serviceName, false))
			{
				if(servicesKey != null)
					return servicesKey.GetValue("ImagePath") as string;
			}
			
			return null;
		}

		public static bool SetServiceStatus(ServiceController controller, ServiceControllerStatus desiredStatus, bool showLogin, IWin32Window parent)
		{
			if(controller == null)
				throw new ArgumentNullException("controller");
			
			try
			{
				// Refresh first so Status shows the current state, not a cached one.
				controller.Refresh();
				
				if(controller.Status == desiredStatus)
					return true;
				
				Trace.TraceInformation("Changing status of {0} from {1} to {2}", controller.ServiceName, controller.Status, desiredStatus);
				
				switch(desiredStatus)
				{
					case ServiceControllerStatus.Paused:
						if(!controller.CanPauseAndContinue)
							throw new NotSupportedException("Anhalten und Fortsetzen wird vom Dienst nicht unterstützt.");
						controller.Pause();
						break;
					case ServiceControllerStatus.Running:
						// Running is reached by Continue from Paused and by Start otherwise; each
						// request returns without waiting for the new state.
						if(controller.Status == ServiceControllerStatus.Paused)
							controller.Continue();
						else
							controller.Start();
						break;
					case ServiceControllerStatus.Stopped:
						controller.Stop();
						break;
					default:
						throw new ArgumentException("Ein Dienst kann nur angehalten, fortgesetzt, gestartet und gestoppt werden.", "desiredStatus");
				}
				
				return true;
			}
			catch(ArgumentException)
			{
				// ArgumentException, including the one for an unsupported target state, is
				// rethrown here so it never reaches the login handling; NotSupportedException
				// still goes to ProcessException.
				throw;
			}
			catch(Exception ex)
			{
				// Gives the retry's result after a login, false when the dialog yields no
				// credentials, and otherwise throws.
				return ProcessException(ex, controller, desiredStatus, showLogin, parent, SetServiceStatus);
			}
		}

		public static void SetDelayedAutoStart(string serviceName, bool delayAutostart)
		{
			// Opens the local service control manager with full access (0xF003F); error 5 becomes
			// UnauthorizedAccessException.
			IntPtr scManager = NativeMethods.OpenSCManager(null, null, 0xF003F); // SC_MANAGER_ALL_ACCESS
			
			if(scManager == IntPtr.Zero)
			{
				if(Marshal.GetLastWin32Error() == 5) // Access denied
					throw new UnauthorizedAccessException(new Win32Exception().Message);

				throw new Win32Exception();
			}
			
			try
			{
				IntPtr service = NativeMethods.OpenService(scManager, serviceName, (int)NativeMethods.ACCESS_MASK.SERVICE_CHANGE_CONFIG);
				
				if(service == IntPtr.Zero)
					throw new Win32Exception();
				
				try
				{
					NativeMethods.SERVICE_DELAYED_AUTO_START_INFO info = new NativeMethods.SERVICE_DELAYED_AUTO_START_INFO();
					info.fDelayedAutostart = delayAutostart;
					
					if(!NativeMethods.ChangeServiceConfig2(service, (uint)NativeMethods.DWINFO_LEVEL.SERVICE_CONFIG_DELAYED_AUTO_START_INFO, ref info))
						throw new Win32Exception();
				}
				finally
				{
					// Both handles are closed in finally blocks, innermost first, so they are
					// released even when ChangeServiceConfig2 throws.
					NativeMethods.CloseServiceHandle(service);
				}
			}
			finally
			{
				NativeMethods.CloseServiceHandle(scManager);
			}
		}

		private static bool ProcessException(Exception ex, ServiceController controller, ServiceControllerStatus desiredStatus, bool showLogin, IWin32Window parent, ChangeServiceStatusCallback callback)
		{
			// Only an InvalidOperationException wrapping a Win32Exception is handled specially;
			// anything else is rethrown at the end.
			InvalidOperationException ioperEx = ex as InvalidOperationException;
			Win32Exception win32Ex = ioperEx == null ? null : ioperEx.InnerException as Win32Exception;
			
			if(win32Ex != null)
			{
				switch(win32Ex.NativeErrorCode)
				{
					case 5: // Access denied
						if(showLogin)
						{
							WindowsImpersonationContext impersonationContext;
							
							if(ShowLoginDialog(parent, out impersonationContext))
							{
								// The retry runs under the new credentials with showLogin false,
								// so a second denial throws instead of prompting again; disposing
								// the context ends impersonation.
								using(impersonationContext)
									return callback(controller, desiredStatus, false, null);
							}
							
							return false;
						}
						
						// With showLogin off, access denied becomes UnauthorizedAccessException.
						throw new UnauthorizedAccessException(win32Ex.Message);
				}

				// Other Win32 errors are thrown as the inner Win32Exception itself.
				throw win32Ex;
			}
			
			throw ex;
		}

		private static bool ShowLoginDialog(IWin32Window parent, out WindowsImpersonationContext impersonationContext)
		{
			// A null parent gives a zero window handle here, whereas FindService uses the desktop
			// window.
			var handle = parent == null ? IntPtr.Zero : parent.Handle;

			try
			{
				int mlc = 5;
				IntPtr logonToken = WindowsUserManager.LogonUserWithDialog(handle, "Anmeldung", "ServiceController auf Server", ref mlc);
				
				if(logonToken != IntPtr.Zero)
				{
					// The impersonation context is returned to the caller, who must dispose it to
					// end impersonation. The identity holds its own copy of the token and stays alive
					// while the thread impersonates it, so only the logon token is closed here.
					try
					{
						WindowsIdentity identity = new WindowsIdentity(logonToken);
						impersonationContext = identity.Impersonate();
					}
					finally
					{
						NativeMethods.CloseHandle(logonToken);
					}
					
					return true;
				}

				impersonationContext = null;
				return false;
			}
			catch(Win32Exception)
			{
				// A Win32Exception during the dialog or logon is reported as no credentials rather
				// than thrown.
				impersonationContext = null;
				return false;
			}
		}
	}
}
