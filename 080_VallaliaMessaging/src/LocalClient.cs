using Vallalia.Security;
using Vallalia.Security.Diagnostics;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Remoting;
using SG = System.Guid;
using SI = System.Collections.Generic.IEnumerable<Vallalia.Messaging.IClientIdentity>;
using SL = System.Collections.Generic.List<System.Type>;
using SM = System.MarshalByRefObject;
using SS = System.String;

namespace Vallalia.Messaging
{
	/// <summary>
	/// Stellt einen lokalen Clienten dar.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{Name} @ {Laufwerk} PID {ProcessId} ClientId {Id}")]
	internal class LocalClient : SM, IDisposable, ILocalClient, IClientIdentity, ILocalClientCallback
	{
		/// <summary>
		/// Ruft die eindeutige ID des Clienten ab.
		/// </summary>
		public SG Id { get; private set; }

		/// <summary>
		/// Ruft das Arbeitslaufwerk ab.
		/// </summary>
		public SS Laufwerk { get; private set; }

		/// <summary>
		/// Ruft den Anzeigenamen des Clienten ab.
		/// </summary>
		public SS Name { get; private set; }

		/// <summary>
		/// Ruft die Prozess-ID des Clienten ab.
		/// </summary>
		public int ProcessId { get; private set; }

		/// <summary>
		/// Ruft den Rechnernamen das Clienten ab.
		/// </summary>
		public SS MachineName { get; private set; }

		/// <summary>
		/// Ruft den Benutzernamen des Clienten ab.
		/// </summary>
		public SS UserName { get; private set; }

		/// <summary>
		/// Ruft die Sitzungs-ID des Clienten ab.
		/// </summary>
		public int SessionId { get; private set; }

		/// <summary>
		/// Ruft die URLs der beteiligten Hosts ab.
		/// </summary>
		public SS HostUrl { get; private set; }

#pragma warning disable SA1306
		/// <summary>
		/// Handlers are excluded from serialization, so a serialized copy of the client never
		/// carries subscribers.
		/// </summary>
		[NonSerialized]
		private EventHandler<MessageArrivedEventArgs>	messageArrived;
		[NonSerialized]
		private EventHandler hostsChanged;
#pragma warning restore SA1306

		/// <summary>
		/// Initialisiert eine neue LocalClient-Instanz.
		/// </summary>
		/// <param name="laufwerk">Arbeitslaufwerk</param>
		/// <param name="name">Anzeigename des Clienten oder null für den Prozessnamen.</param>
		internal LocalClient(SS laufwerk, SS name)
		{
			ExceptionHelper.CheckLaufwerk(laufwerk);

			// A fresh Guid per instance is the identity that ClientEqualityComparer.Id compares,
			// so two clients in the same process still differ.
			this.Id = SG.NewGuid();
			this.Laufwerk = laufwerk;

			// Disposing the Process object releases its handle; only the id, session id and name
			// are kept.
			using (var process = Process.GetCurrentProcess())
			{
				this.ProcessId = process.Id;
				this.SessionId = process.SessionId;

				// wenn noch kein Anzeigename angegeben, dann den Anzeigenamen
				// des Clienten der Prozessnamen benutzen
				if (SS.IsNullOrEmpty(name))
					this.Name = process.ProcessName;
				else
					this.Name = name;
			}

			this.MachineName	= Environment.MachineName;
			this.UserName		= Environment.UserName;

			// Wir können, so nötig, später im Contextthread Ereignisse heben
			// Falls der Aufrufer sich zum Ereigniszeitpunkt nicht in einem Context befindet,
			// wird ein alter, gespeicherter Zeiger auf den SynchronizationContext benutzt.
			this.asyncOp = AsyncOperationManager.CreateOperation(this);
		}

#pragma warning disable SA1306
		/// <summary>
		/// The operation is created in the constructor and captures that thread's
		/// SynchronizationContext. Events are posted there, and null here means the client is
		/// disposed.
		/// </summary>
		[NonSerialized]
		private AsyncOperation		asyncOp;
		/// <summary>
		/// Created on the first successful AddMessageType; null means no type has been subscribed
		/// yet.
		/// </summary>
		[NonSerialized]
		private SL messageTypes;
#pragma warning restore SA1306

		/// <summary>
		/// Gibt das Dienstnachrichten-Objektverwaltungsobjekt für unbeschränkte Dauer zum Gebrauch frei.
		/// </summary>
		/// <returns><see langword="null"/>, um ein unbeschränktes Dienstleben für das Verwaltungsobjekt anzuzeigen.</returns>
		/// <seealso href="http://msdn2.microsoft.com/en-us/library/system.marshalbyrefobject.initializelifetimeservice"/>
		/// <remarks>Hier wurde eine unbeschränkte Lebensdauer angefordert.</remarks>
		public override object InitializeLifetimeService()
		{
			// A null lease never expires, so the object stays reachable remotely until Dispose
			// calls RemotingServices.Disconnect.
			return null;
		}

		/// <summary>
		/// Sendet eine Nachricht an alle Hosts.
		/// </summary>
		/// <param name="message">Zu versendende Nachricht.</param>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="CommunicationException"/>
		public void BroadcastMessage(BroadcastMessage message)
		{
			// The cast selects the client overload, where null targets means all clients.
			BroadcastMessage(message, (SI)null);
		}

		/// <summary>
		/// Sendet eine Nachricht an alle Hosts.
		/// </summary>
		/// <param name="message">Zu versendende Nachricht.</param>
		/// <param name="targets">Hosts</param>
		/// <exception cref="ArgumentNullException"/>
		public void BroadcastMessage(BroadcastMessage message, System.Collections.Generic.IEnumerable<HostFile> targets)
		{
			if (message == null)
				throw new ArgumentNullException("message");

			if (targets == null)
				throw new ArgumentNullException("targets");

			// Sending must run on the local instance, never through a remoting proxy.
			CheckNotProxy();

			// In any authentication mode other than None, nothing is sent and no error is raised.
			if (AuthContext.Mode != AuthenticationMode.None)
				return;

			var client = new MessageSender(this as IClientIdentity, SG.Empty, null);

			// An array is used as is; any other sequence is copied once.
			var hostArray = targets as HostFile[] ?? targets.ToArray();

			// An empty host list sends nothing.
			if (hostArray.Length == 0)
				return;

			var data = message.Serialize();

			BroadcasterManager.BroadcastMessage(client, hostArray, message.GetType().AssemblyQualifiedName, data);
		}

		/// <summary>
		/// Sendet eine Nachricht an alle Hosts.
		/// </summary>
		/// <param name="message">Zu versendende Meldung.</param>
		/// <param name="targets">Empfänger der Nachricht, wobei null alle Clienten ermittelt.</param>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="CommunicationException"/>
		public void BroadcastMessage(BroadcastMessage message, SI targets)
		{
			CheckNotProxy();

			if (message == null)
				throw new ArgumentNullException("message");

			if (AuthContext.Mode != AuthenticationMode.None)
				return;

			var client = new MessageSender(this as IClientIdentity, SG.Empty, null);

			// Nachricht serialisieren
			var data = message.Serialize();

			// wenn ein arrayartiges Objekt übergeben wurde,
			// ist keine Umwandlung nötig bzw. verboten.
			var array = targets as IClientIdentity[];

			// Null targets stay null so the service addresses all clients; a non-array sequence is
			// materialized once.
			if (array == null && targets != null)
				array = new System.Collections.Generic.List<IClientIdentity>(targets).ToArray();

			// Rufe eine Instanz der Implementierung ab und sende eine Nachricht an alle Empfänger.
			RemoteServiceManager.GetRemoteService().BroadcastMessage(client, array, message.GetType().AssemblyQualifiedName, data);
		}

		/// <summary>
		/// Sendet eine Nachricht an alle Hosts.
		/// </summary>
		/// <param name="message">Zu versendende Meldung.</param>
		/// <param name="targets">Empfänger der Nachricht.</param>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="CommunicationException"/>
		public void BroadcastMessage(BroadcastMessage message, params IClientIdentity[] targets)
		{
			// Without the cast, the array would bind to this params overload again and recurse
			// endlessly.
			BroadcastMessage(message, (SI)targets);
		}

		/// <summary>
		/// Abonniert einen Nachrichtentyp.
		/// </summary>
		/// <param name="messageType">Abbonierter Nachrichtentyp</param>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="ArgumentException"/>
		public bool AddMessageType(Type messageType)
		{
			CheckNotProxy();

			if (messageType == null)
				throw new ArgumentNullException("messageType");

			// Only BroadcastMessage or its subclasses are accepted.
			if (!typeof(BroadcastMessage).IsAssignableFrom(messageType))
				throw new ArgumentException("Die zu abonierende Nachrichten müssen vom Typ " + typeof(BroadcastMessage).Name + " sein.");

			// In other authentication modes, the local list and the service are left untouched.
			if (AuthContext.Mode != AuthenticationMode.None)
				return false;

			// Liste mit gewünschten Nachrichtentypen instanzieren
			if (this.messageTypes == null)
				this.messageTypes = new System.Collections.Generic.List<Type>();

			// an der bestehenden Liste anhängen
			else if (this.messageTypes.Contains(messageType))
				return false;

			// Nachrichtentyp in der Liste registrieren
			this.messageTypes.Add(messageType);

			var registered = false;
			try
			{
				// Rufe eine Instanz der Implementierung ab. Wenn es geklappt hat, weiter zum nächsten Schritt
				registered = RemoteServiceManager.
					GetRemoteService().
					AddClientMessageType(this, messageType.AssemblyQualifiedName);
				return registered;
			}
			finally
			{
				if (!registered)
					this.messageTypes.Remove(messageType);
			}
		}

		/// <summary>
		/// Bestellt einen Nachrichtentyp wieder ab.
		/// </summary>
		/// <param name="messageType">Zu bestellender Nachrichtentyp.</param>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="ArgumentException"/>
		public bool RemoveMessageType(Type messageType)
		{
			CheckNotProxy();

			if (messageType == null)
				throw new ArgumentNullException("messageType");

			if (!typeof(BroadcastMessage).IsAssignableFrom(messageType))
				throw new ArgumentException("Die zu disabonierende Nachrichten müssen vom Typ " + typeof(BroadcastMessage).Name + " sein.");

			// Prüfen, ob diese Nachricht überhaupt beim Client vorhanden ist
			if (this.messageTypes == null)
				return false;

			// wenn der Nachrichtentyp aus der Liste zum entfernen bestand, ist alles wie gewünscht
			if (this.messageTypes.Remove(messageType))
			{
				// The service is only told when the type was actually in the local list, so
				// unknown types cause no remote call.
				RemoteServiceManager.
					GetRemoteService().
					RemoveClientMessageType(this, messageType.AssemblyQualifiedName);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Stellt sicher, dass diese Instanz kein Proxy ist.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// Diese Instanz ist ein Proxy.
		/// </exception>
		private void CheckNotProxy()
		{
			// True when this reference is a proxy to a client in another context; local state must
			// only be changed on the original object.
			if (RemotingServices.IsTransparentProxy(this))
				throw new InvalidOperationException();
		}

		#region Object Overrides

		/// <summary>
		/// Returns a System.String that represents the current System.Object.
		/// </summary>
		/// <returns>A System.String that represents the current System.Object.</returns>
		public override string ToString()
		{
			return Name
				+ " (" + ProcessId + ") "
				+ UserName + "@" + MachineName + " Session " + SessionId;
		}

		#endregion Object Overrides

		/// <inheritdoc/>
		void ILocalClientCallback.ReceiveMessage(IMessageSender sender, byte[] messageData)
		{
			if (sender == null)
				throw new ArgumentNullException("sender");

			if (messageData == null)
				throw new ArgumentNullException("messageData");

			// den EventHandler sichern, und keinen EventHandler aufrufen,
			// falls er null ist.
			var ev = this.messageArrived;

			// With no subscriber, the payload is not even deserialized.
			if (ev == null)
				return;

			var msg = Vallalia.Messaging.BroadcastMessage.Deserialize(messageData);

			// A payload that deserializes to null is dropped without raising the event.
			if (null == msg)
				return;

			var op = this.asyncOp;

			if (op == null)
				return;

			// Ruf's im Call-Thread des Clienten auf.
			op.Post(_ =>
				{
					// The handler is read again on the target thread because it may have been
					// changed, or cleared by Dispose, after posting.
					var handler = this.messageArrived;

					if (handler != null)
						handler(this, new MessageArrivedEventArgs(sender, msg));
				}, null);
		}

		/// <inheritdoc/>
		void ILocalClientCallback.HostsChanged()
		{
			// Raised on the thread whose context was captured at construction, not on the remoting
			// thread.
			var op = this.asyncOp;

			if (op == null)
				return;

			op.Post(_ =>
				{
					var handler = this.hostsChanged;

					if (handler != null)
						handler(this, EventArgs.Empty);
				}, null);
		}

		void ILocalClientCallback.SetHostUrl(string url)
		{
			HostUrl = url;
		}

		/// <summary>
		/// Tritt auf, wenn eine Funkverkehr-Nachricht von einem Clienten empfangen wird.
		/// </summary>
		/// <exception cref="CommunicationException"/>
		event EventHandler<MessageArrivedEventArgs> ILocalClient.MessageArrived
		{
			add { this.messageArrived += value; }
			remove { this.messageArrived -= value; }
		}

		/// <summary>
		/// Tritt ein, wenn sich die Funkverkehr-Hosts geändert haben.
		/// </summary>
		/// <exception cref="CommunicationException"/>
		event EventHandler ILocalClient.HostsChanged
		{
			add { this.hostsChanged += value; }
			remove { this.hostsChanged -= value; }
		}

		/// <summary>
		/// Gibt alle Ressourcen frei, die von der <see cref="LocalClient"/> verwendet werden.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// After an explicit Dispose, the finalizer's warning must not fire.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Finalisierer.
		/// </summary>
		~LocalClient()
		{
			// The finalizer makes no remote calls; it only reports that Dispose was skipped.
			Dispose(false);
		}

		/// <summary>
		/// Gibt alle Ressourcen frei, die von der <see cref="LocalClient"/> verwendet werden.
		/// </summary>
		/// <param name="disposing">true, wenn ausgelöst, ansonsten false.</param>
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A null asyncOp marks an already disposed client, making repeated Dispose calls a
				// no-op.
				if (this.asyncOp != null)
				{
					// trennen aller Ereignisempfänger

					this.messageArrived = null;
					this.hostsChanged = null;

					try
					{
						// Deregistration only happens in mode None, like every other service call
						// here. Failures are traced, not thrown, so the finally block always
						// disconnects the object.
						if (AuthContext.Mode == AuthenticationMode.None)
							// Rufe eine Instanz der Implementierung ab und melde den Clienten ab.
							RemoteServiceManager.
								GetRemoteService().
								RemoveClient(this);
					}
					catch (Exception x)
					{
						Tracer.TraceError("{0} konnte nicht deregistriert werden: {1}", typeof(LocalClient).FullName, x);
					}
					finally
					{
						// Instanz selbst trennen
						RemotingServices.Disconnect(this);
					}

					// async objekt freigeben
					this.asyncOp?.OperationCompleted();
					this.asyncOp = null;
				}
			}
			else
			{
				// Reached only from the finalizer, meaning the client was never disposed.
				Trace.TraceWarning("{0} dropped.", typeof(LocalClient).FullName);
			}
		}
	}
}
