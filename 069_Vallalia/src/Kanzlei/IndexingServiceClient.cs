using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Vallalia.Config;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// Client side of the document indexing service: its version, the WCF binding and address of the service's manager
	/// endpoint, and the remoting channel to the older service versions. Written for this build from its caller
	/// (069 UpdateClient) and 073 IndexingServiceComClient (text extraction through the service); only the members they
	/// call.
	/// </summary>
	public partial class IndexingServiceClient {
		private static readonly object channelLock = new object();
		private static System.Runtime.Remoting.Channels.IChannel clientChannel;

		/// <summary>
		/// Component version of the indexing service this client belongs to.
		/// </summary>
		public static readonly Version ServiceLibVersion = new Version(AppInfo.ServiceLibVersionString);

		private readonly ChannelFactory<IIndexingServiceManager> factory;

		/// <summary>
		/// Client of the service that <paramref name="cfg"/> names (DocIndexingServer, DocIndexingServicePort).
		/// </summary>
		public IndexingServiceClient(VallaliaCfg cfg) {
			if (cfg == null)
				throw new ArgumentNullException(nameof(cfg));
			factory = new ChannelFactory<IIndexingServiceManager>(CreateClientBinding(),
				new EndpointAddress(GetServiceUri(cfg.DocIndexingServer, cfg.DocIndexingServicePort)));
		}

		/// <summary>
		/// True if the service has a filter that extracts the text of files with <paramref name="extension"/>.
		/// </summary>
		public bool HasFilterForExtension(string extension) {
			return Call(service => service.HasFilterForExtension(extension));
		}

		/// <summary>
		/// The plain text the service extracts from <paramref name="content"/>, a file of type <paramref name="extension"/>.
		/// </summary>
		public string GetPlainText(byte[] content, string extension) {
			return Call(service => service.GetPlainText(content, extension));
		}

		/// <summary>
		/// One call on a channel of its own; a service that is too busy gives a <see cref="TooManyRequestsException"/>.
		/// </summary>
		private T Call<T>(Func<IIndexingServiceManager, T> call) {
			IIndexingServiceManager service = factory.CreateChannel();
			var channel = (IClientChannel)service;
			try {
				T result = call(service);
				channel.Close();
				return result;
			}
			catch (ServerTooBusyException ex) {
				channel.Abort();
				throw new TooManyRequestsException(ex.Message, ex);
			}
			catch {
				channel.Abort();
				throw;
			}
		}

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
