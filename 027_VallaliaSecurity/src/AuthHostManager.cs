using Vallalia.Security.Diagnostics;
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Vallalia.Diagnostics;

namespace Vallalia.Security
{
	/// <summary>
	/// Findet die Anmeldeanwendung (AuthServer) (aus den Aufrufern <see cref="RemoteAuthServer"/> und
	/// <see cref="AuthServerClient.ExitServer"/> geschrieben). Die Adresse steht in der Einstellung
	/// <c>AuthServerUrl</c>.
	/// </summary>
	internal static class AuthHostManager
	{
		// guess: der Kanal des AuthServers steht nicht im Code; die Einstellung AuthServerUrl überschreibt ihn.
		private const string defaultUrl = "ipc://VallaliaAuthServer/AuthServer";
		private static readonly object syncRoot = new object();
		private static bool channelRegistered;

		/// <summary>Die Adresse des AuthServers.</summary>
		internal static string ServerUrl
		{
			get { return ConfigurationManager.AppSettings["AuthServerUrl"] ?? defaultUrl; }
		}

		/// <summary>
		/// Verbindet mit dem laufenden AuthServer; antwortet er nicht, wird die Ausnahme weitergegeben.
		/// </summary>
		internal static IAuthServer Connect()
		{
			lock (syncRoot)
			{
				if (!channelRegistered)
				{
					// Der Client braucht einen eigenen Kanal, damit der Server ihn zurückrufen kann.
					IDictionary props = new Hashtable();
					props["portName"] = "VallaliaAuthClient_" + Process.GetCurrentProcess().Id;
					props["authorizedGroup"] = "Everyone";
					ChannelServices.RegisterChannel(new IpcChannel(props, null, null), false);
					channelRegistered = true;
				}
			}
			var server = (IAuthServer)Activator.GetObject(typeof(IAuthServer), ServerUrl);
			server.Ping();
			return server;
		}

		/// <summary>
		/// Bittet den laufenden AuthServer, sich zu beenden (über das Hauptfenster seines Prozesses).
		/// </summary>
		internal static void RequestQuit()
		{
			try
			{
				int id = Connect().ProcessId;
				using (var proc = Process.GetProcessById(id))
					proc.CloseMainWindow();
			}
			catch (Exception x)
			{
				Tracer.TraceWarning("AuthServer konnte nicht zum Beenden aufgefordert werden: {0}", x.Message);
			}
		}
	}
}
