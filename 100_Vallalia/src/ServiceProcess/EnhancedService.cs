/*
 * A ServiceBase subclass that lets the service report its own state to the service control
 * manager. Pause and Continue each report the pending state, run OnPause or OnContinue, then
 * report the final state. SetStatus reports any state but Stopped, with a checkpoint and wait
 * hint. Each call builds a fresh SERVICE_STATUS from this instance and multipleServices, and does
 * nothing while ServiceHandle is zero.
 */
namespace Vallalia.ServiceProcess
{
	using System;
	using System.ServiceProcess;
	using Interop;

	public class EnhancedService: ServiceBase
	{
		private readonly bool multipleServices;

		protected EnhancedService(bool multipleServices)
			: this()
		{
			this.multipleServices = multipleServices;
		}

		/// <summary>
		/// Reachable only through the protected constructor, so subclasses must pass
		/// multipleServices.
		/// </summary>
		private EnhancedService() {}

		public void Pause()
		{
			if(ServiceHandle == IntPtr.Zero)
				return;
			
			NativeMethods.SERVICE_STATUS status = new NativeMethods.SERVICE_STATUS(this, multipleServices);
			
			status.currentState = System.ServiceProcess.ServiceControllerStatus.PausePending;
			NativeMethods.SetServiceStatus(ServiceHandle, ref status);
			
			// An exception from OnPause propagates before Paused is reported.
			OnPause();
			
			status.currentState = System.ServiceProcess.ServiceControllerStatus.Paused;
			NativeMethods.SetServiceStatus(ServiceHandle, ref status);
		}

		public void Continue()
		{
			if(ServiceHandle == IntPtr.Zero)
				return;
			
			NativeMethods.SERVICE_STATUS status = new NativeMethods.SERVICE_STATUS(this, multipleServices);
			
			status.currentState = System.ServiceProcess.ServiceControllerStatus.ContinuePending;
			NativeMethods.SetServiceStatus(ServiceHandle, ref status);
			
			OnContinue();
			
			status.currentState = System.ServiceProcess.ServiceControllerStatus.Running;
			NativeMethods.SetServiceStatus(ServiceHandle, ref status);
		}

		public void SetStatus(System.ServiceProcess.ServiceControllerStatus currentState, int checkPoint, TimeSpan waitHint)
		{
			if(ServiceHandle == IntPtr.Zero)
				return;

			// Stopped is rejected with ArgumentException and never sent from here.
			if(currentState == System.ServiceProcess.ServiceControllerStatus.Stopped)
				throw new ArgumentException(currentState + " kann nicht explizit gesetzt werden.", "currentState");

			int waitHintMs;
			
			if(waitHint == TimeSpan.Zero)
				waitHintMs = 0;
			else
			{
				double waitHintMsDbl = waitHint.TotalMilliseconds;
				
				if(waitHintMsDbl < 0 || waitHintMsDbl > int.MaxValue)
					throw new ArgumentOutOfRangeException("waitHint", waitHint, "Die Zeitspanne kann nicht negativ oder größer als " + int.MaxValue + " Millisekunden sein.");
				
				// Fractional milliseconds are truncated, e.g. 1.9 ms becomes 1.
				waitHintMs = (int)waitHintMsDbl;
			}
			
			NativeMethods.SERVICE_STATUS status = new NativeMethods.SERVICE_STATUS(this, multipleServices);
			status.currentState = currentState;
			status.waitHint = waitHintMs;
			status.checkPoint = checkPoint;
			
			// Unlike Pause and Continue, a failed report here throws, carrying the last Win32
			// error.
			if(!NativeMethods.SetServiceStatus(ServiceHandle, ref status))
				throw new System.ComponentModel.Win32Exception();
		}
	}
}
