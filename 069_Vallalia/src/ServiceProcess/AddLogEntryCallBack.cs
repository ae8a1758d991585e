using System;


namespace Vallalia.ServiceProcess {
	// Callback-Methode, um Logeinträge im Rumpfcode durchzuführen
	public delegate void AddLogEntryCallBack(ServiceNoticeSeverity severity, string message, params Object[] args);
}
