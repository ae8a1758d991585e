/*
 * Severity levels for service notices: Info is 0, Warning 1 and Error 2.
 */
using System;

namespace Vallalia.ServiceProcess {
	[Serializable]
	public enum ServiceNoticeSeverity {
		Info, Warning, Error
	}
}
