using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Vallalia.Config;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// Client des Dokument-Indizierungsdienstes: seine Version, Binding und Adresse des Manager-Endpunkts des Dienstes
	/// und der Remoting-Kanal zu den älteren Dienstversionen. Aus den Aufrufern abgeleitet (069
	/// UpdateClient, 073 IndexingServiceComClient für die Textextraktion); nur die Member, die sie rufen.
	/// </summary>
	public partial class IndexingServiceClient {
		private static readonly object channelLock = new object();
		private static System.Runtime.Remoting.Channels.IChannel clientChannel;

		/// <summary>
		/// Komponentenversion des Indizierungsdienstes, zu dem dieser Client gehört.
		/// </summary>
		public static readonly Version ServiceLibVersion = new Version(AppInfo.ServiceLibVersionString);

		private readonly ChannelFactory<IIndexingServiceManager> factory;

		/// <summary>
		/// Client des Dienstes, den <paramref name="cfg"/> nennt (DocIndexingServer, DocIndexingServicePort).
		/// </summary>
		public IndexingServiceClient(VallaliaCfg cfg) {
			if (cfg == null)
				throw new ArgumentNullException(nameof(cfg));
			factory = new ChannelFactory<IIndexingServiceManager>(CreateClientBinding(),
				new EndpointAddress(GetServiceUri(cfg.DocIndexingServer, cfg.DocIndexingServicePort)));
		}

		/// <summary>
		/// True, wenn der Dienst einen Filter hat, der den Text von Dateien mit <paramref name="extension"/> liest.
		/// </summary>
		public bool HasFilterForExtension(string extension) {
			return Call(service => service.HasFilterForExtension(extension));
		}

		/// <summary>
		/// Der reine Text, den der Dienst aus <paramref name="content"/> liest, einer Datei vom Typ <paramref name="extension"/>.
		/// </summary>
		public string GetPlainText(byte[] content, string extension) {
			return Call(service => service.GetPlainText(content, extension));
		}

		/// <summary>
		/// Ein Aufruf über einen eigenen Kanal; ist der Dienst ausgelastet, folgt eine <see cref="TooManyRequestsException"/>.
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
		/// Binding des Manager-Endpunkts des Dienstes.
		/// </summary>
		public static Binding CreateClientBinding() {
			// guess: net.tcp ohne Transportsicherheit, wie die Endpunkte des Deployment-Dienstes in 023
			return new NetTcpBinding(SecurityMode.None) {
				MaxReceivedMessageSize = int.MaxValue,
			};
		}

		/// <summary>
		/// Adresse des Manager-Endpunkts des Dienstes auf <paramref name="host"/>.
		/// </summary>
		public static Uri GetServiceUri(string host, int port) {
			// guess: der Pfad, der Name des Vertrags ohne das I des Interfaces
			return new UriBuilder("net.tcp", host, port, "IndexingServiceManager").Uri;
		}

		/// <summary>
		/// Registriert (einmal je Prozess) den Remoting-TCP-Clientkanal, über den die älteren Dienstversionen erreicht
		/// werden; <paramref name="timeout"/> in Millisekunden.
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
