/*
 * Worker status flags: mask with StatusMask and compare for equality, because Paused (0x7) also
 * contains Running's bit (0x4).
 */
using System;

namespace Vallalia.ServiceProcess {
	[Flags]         [Serializable]
	public enum InstanceWorkerStatus {
		None      = 0x0,
		Stopped   = 0x1,
		Running   = 0x4,
		Paused    = 0x7,
		StatusMask= 0x7,
		Errors    = 0x400,
		Warnings  = 0x800,
		ErrorMask = 0x800 | 0x400
	}
}
