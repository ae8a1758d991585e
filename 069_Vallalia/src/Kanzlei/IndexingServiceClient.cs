using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// Client side of the document indexing service: its version, the WCF binding and address of the service's manager
	/// endpoint, and the remoting channel to the older service versions. Written for this build from its caller
	/// (069 UpdateClient); only the members it calls.
	/// </summary>
	public partial class IndexingServiceClient {
		private static readonly object channelLock = new object();
		private static System.Runtime.Remoting.Channels.IChannel clientChannel;

		/// <summary>
		/// Component version of the indexing service this client belongs to.
		/// </summary>
		public static readonly Version ServiceLibVersion = new Version(AppInfo.ServiceLibVersionString);

		/// <summary>
		/// Binding of the service's manager endpoint.
		/// </summary>
		public static Binding CreateClientBinding() {
			// guess: plain net.tcp without transport security, as 023's deployment service endpoints
			return new NetTcpBinding(SecurityMode.None) {
				MaxReceivedMessageSize = int.MaxValue,
			};
		}

		/// <summary>
		/// Address of the service's manager endpoint on <paramref name="host"/>.
		/// </summary>
		public static Uri GetServiceUri(string host, int port) {
			// guess: the path, the contract's name without its interface prefix
			return new UriBuilder("net.tcp", host, port, "IndexingServiceManager").Uri;
		}

		/// <summary>
		/// Registers the remoting TCP client channel (once per process) through which the older service versions are
		/// reached; <paramref name="timeout"/> in milliseconds.
		/// </summary>
		public static void RegisterClientChannel(int timeout) {
			lock (channelLock) {
				if (clientChannel != null)
					return;
				IDictionary properties = new Hashtable(3);
				properties["name"] = "DocIdxSvc tcp client";
				properties["secure"] = false;
				properties["timeout"] = (uint)timeout;
				var channel = new TcpClientChannel(properties, null);
				ChannelServices.RegisterChannel(channel, false);
				clientChannel = channel;
			}
		}
	}
}
