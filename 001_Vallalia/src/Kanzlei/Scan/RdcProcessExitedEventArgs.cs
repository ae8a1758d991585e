/*
 * Carries the RdcProcess that exited as event data, fixed at construction.
 */
using System;
namespace Vallalia.Kanzlei.Scan
{
	public class RdcProcessExitedEventArgs : EventArgs
	{
		public RdcProcess RdcProcess
		{
			get;
		}
		public RdcProcessExitedEventArgs(RdcProcess rdcProcess)
		{
			this.RdcProcess = rdcProcess;
		}
	}
}
