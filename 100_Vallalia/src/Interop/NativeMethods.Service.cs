using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace Vallalia.Interop
{
	/// <summary>
	/// Handles and the status report of a service to the service control manager (kernel32, advapi32).
	/// </summary>
	internal static partial class NativeMethods
	{
		private const int SERVICE_WIN32_OWN_PROCESS = 0x00000010;
		private const int SERVICE_WIN32_SHARE_PROCESS = 0x00000020;
		private const int SERVICE_ACCEPT_STOP = 0x00000001;
		private const int SERVICE_ACCEPT_PAUSE_CONTINUE = 0x00000002;
		private const int SERVICE_ACCEPT_SHUTDOWN = 0x00000004;
		private const int SERVICE_ACCEPT_POWEREVENT = 0x00000040;
		private const int SERVICE_ACCEPT_SESSIONCHANGE = 0x00000080;

		/// <summary>
		/// The state a service reports to the service control manager (SetServiceStatus).
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct SERVICE_STATUS
		{
			public int serviceType;
			public ServiceControllerStatus currentState;
			public int controlsAccepted;
			public int win32ExitCode;
			public int serviceSpecificExitCode;
			public int checkPoint;
			public int waitHint;

			/// <summary>
			/// The status of <paramref name="service"/>: running, with the controls it accepts, in a
			/// process of its own or shared with other services.
			/// </summary>
			public SERVICE_STATUS(ServiceBase service, bool multipleServices)
			{
				serviceType = multipleServices ? SERVICE_WIN32_SHARE_PROCESS : SERVICE_WIN32_OWN_PROCESS;
				currentState = ServiceControllerStatus.Running;
				controlsAccepted = 0;
				if (service.CanStop) controlsAccepted |= SERVICE_ACCEPT_STOP;
				if (service.CanPauseAndContinue) controlsAccepted |= SERVICE_ACCEPT_PAUSE_CONTINUE;
				if (service.CanShutdown) controlsAccepted |= SERVICE_ACCEPT_SHUTDOWN;
				if (service.CanHandlePowerEvent) controlsAccepted |= SERVICE_ACCEPT_POWEREVENT;
				if (service.CanHandleSessionChangeEvent) controlsAccepted |= SERVICE_ACCEPT_SESSIONCHANGE;
				win32ExitCode = 0;
				serviceSpecificExitCode = 0;
				checkPoint = 0;
				waitHint = 0;
			}
		}

		[DllImport("advapi32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetServiceStatus(IntPtr serviceHandle, ref SERVICE_STATUS status);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool CloseHandle(IntPtr handle);
	}
}
