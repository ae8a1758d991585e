using System;

namespace Vallalia.Kanzlei.Remoting {
	/// <summary>
	/// Manager object that the older indexing service versions publish by remoting (tcp://host:port/DocIdxSvcManager).
	/// Written from its caller (069 UpdateClient, which asks it for the running version).
	/// </summary>
	public class RemoteServiceManager : MarshalByRefObject {
		/// <summary>
		/// Component version of the service that hosts this object.
		/// </summary>
		public Version GetServiceVersion() {
			return IndexingServiceClient.ServiceLibVersion;
		}
	}
}
