/*
 * Offers the static entry point for receiving and sending notifications. Adding a handler to any
 * event lazily creates one shared NotificationListenerForm and registers the delegate under that
 * event's flag. Removing the last handler disposes the form, and a later add creates a new one.
 * Sending goes through MessagePoster. The network flag is honoured only when the caller asks for
 * it and the message allows it; for NotifyMessage, ASP mode must also be off. syncRoot guards both
 * the listener instance and the cached ASP lookup.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Forms;
using Vallalia.Win32;
using NativeMethods = Vallalia.Interop.NativeMethods;

namespace Vallalia.ApplicationServices
{
	public static class NotifyMessageBroadcaster
	{
		public static event EventHandler<VorgangCreatedEventArgs> VorgangCreated
		{
			// GetListener takes the same lock again, which Monitor allows on the same thread. The
			// form, and so its message handling, belongs to the thread that first subscribes.
			add { lock (syncRoot) GetListener().AddHandler(value, NotificationListenerForm.HandlerIndexes.VorgCreated); }
			remove { RemoveHandler(value, NotificationListenerForm.HandlerIndexes.VorgCreated); }
		}
		public static event EventHandler<VorgangDeletedEventArgs> VorgangDeleted
		{
			add { lock (syncRoot) GetListener().AddHandler(value, NotificationListenerForm.HandlerIndexes.VorgDeleted); }
			remove { RemoveHandler(value, NotificationListenerForm.HandlerIndexes.VorgDeleted); }
		}
		public static event EventHandler<AttachmentLockChangedEventArgs> AttachmentLockChanged
		{
			add { lock (syncRoot) GetListener().AddHandler(value, NotificationListenerForm.HandlerIndexes.AttLockChanged); }
			remove { RemoveHandler(value, NotificationListenerForm.HandlerIndexes.AttLockChanged); }
		}
		public static event EventHandler<AttachmentEventArgs> AttachmentDeleted
		{
			add { lock (syncRoot) GetListener().AddHandler(value, NotificationListenerForm.HandlerIndexes.AttDeleted); }
			remove { RemoveHandler(value, NotificationListenerForm.HandlerIndexes.AttDeleted); }
		}
		public static event EventHandler<AttachmentEventArgs> AttachmentCreated
		{
			add { lock (syncRoot) GetListener().AddHandler(value, NotificationListenerForm.HandlerIndexes.AttCreated); }
			remove { RemoveHandler(value, NotificationListenerForm.HandlerIndexes.AttCreated); }
		}
		[Obsolete("Vallalia.Messaging.BroadcasterManager in vallalia.Messaging.dll verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static event EventHandler<BroadcastMessageEventArgs> BroadcastMessageReceived
		{
			add { lock (syncRoot) GetListener().AddHandler(value, NotificationListenerForm.HandlerIndexes.BroadcastMessageReceived); }
			remove { RemoveHandler(value, NotificationListenerForm.HandlerIndexes.BroadcastMessageReceived); }
		}

		private static NotificationListenerForm instance;
		private static object syncRoot = new object();
		/// <summary>
		/// CanBroadcastOverNetwork requires strictly fewer bytes, so a payload of 8179 passes and
		/// one of 8180 does not.
		/// </summary>
		private const int maxNetworkMessageSize = 8180; // ist eigentlich 8192, aber wegen Unicode besser weniger ;-)

		public static void BroadcastMessage(object sender, NotifyMessage message, bool overNetwork)
		{
			// The three conditions are ANDed: with overNetwork true but ASP mode on, the message
			// is posted locally only.
			MessagePoster.PostMessage(sender as IWin32Window, message, overNetwork && message.CrossMachineAllowed && !ASPMode);
		}

		public static Task NotifyRefreshVorgang(int bereichNr, int vorgangId, IWin32Window sender = null)
		{
			// Registering the same string yields the same id on every call, so receivers only need
			// to register "VorgangMessageRefresh" themselves.
			var msg = NativeMethods.RegisterWindowMessage("VorgangMessageRefresh");
			return MessagePoster.PostWindowMessage(sender, msg, vorgangId, bereichNr);
		}

		[Obsolete("Vallalia.Messaging.MessageBroadcaster in vallalia.Messaging.dll verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void BroadcastMessage(object sender, BroadcastMessage message, bool overNetwork)
		{
			MessagePoster.PostMessage(sender as IWin32Window, message, overNetwork && message.CrossMachineAllowed);
		}

		/// <summary>
		/// Cached result of the ASP lookup: 0 means not yet determined, 1 means ASP mode and 2
		/// means not ASP mode. It is volatile for the double-checked lock below.
		/// </summary>
		private static volatile int aspMode;
		private static bool ASPMode
		{
			get
			{
				if (aspMode == 0)
				{
					lock (syncRoot)
					{
						if (aspMode == 0)
						{
							System.Reflection.Assembly assy = null;
							var appDomains = AppDomain.CurrentDomain.GetAssemblies();
							foreach (var asm in appDomains)
							{
								if (asm.FullName.StartsWith("Vallalia.System, Version=", StringComparison.OrdinalIgnoreCase))
								{
									assy = asm;
									break;
								}
							}
							// If the assembly is not loaded, false is returned without caching, so
							// the next call searches again.
							if (assy == null) return false;

							// The type lookup throws if the type is missing. A mandant number of 3
							// caches 1, making ASPMode true, while 0 or a negative value caches 2.
							int mandant = (int)assy.GetType("Vallalia.Interop.VallaliaMenueWrapper", true).InvokeMember(
								"ASPMandantNummer",
								System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.GetProperty,
								null, null, null);

							aspMode = (mandant <= 0 ? 2 : 1);
						}
					}
				}
				return aspMode == 1;
			}
		}

		/// <summary>
		/// After removing the handler, the form is disposed and the field is cleared only when no
		/// kind is still listening.
		/// </summary>
		private static void RemoveHandler(Delegate value, NotificationListenerForm.HandlerIndexes index)
		{
			lock (syncRoot)
			{
				if (instance == null) return;
				instance.RemoveHandler(value, index);
				if (instance.Listening) return;

				instance.Dispose();
				instance = null;
			}
		}

		private static NotificationListenerForm GetListener()
		{
			lock (syncRoot)
			{
				if (instance == null) instance = new NotificationListenerForm();
				return instance;
			}
		}

		public static bool CanBroadcastOverNetwork(NotifyMessage message)
		{
			if (message == null) throw new ArgumentNullException("message");
			// The whole message is serialized just to measure it, so a null message is rejected up
			// front.
			return message.Serialize().Length < maxNetworkMessageSize;
		}

		public static bool WaitForPendingMessages(int timeout)
		{
			return MessagePoster.WaitForPendingMessages(timeout);
		}
	}
}
