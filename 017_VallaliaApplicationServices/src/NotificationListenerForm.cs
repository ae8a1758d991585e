/*
 * Runs a hidden window that receives notification messages from other windows and turns them into
 * .NET events. Before sending, a sender asks through a registered window message whether this
 * window wants a given notification id, and the window answers 0x13f only if a handler for that
 * kind is registered. The payload then arrives as WM_COPYDATA and is deserialized according to the
 * id held in dwData. The matching delegate from the form's Events list is invoked, with the
 * sending window handle in wParam resolved to a Form, a NativeWindow or a
 * NotificationSenderWindow. The activeHandler flags mirror which event keys currently hold
 * delegates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vallalia.Win32;
using Vallalia.Win32.NativeTypes;
using NativeMethods = Vallalia.Interop.NativeMethods;

namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// The constructor creates the window handle, so the form can receive messages without ever
	/// being shown.
	/// </summary>
	[DesignerCategory("code")]
	internal sealed class NotificationListenerForm : Form
	{
		/// <summary>
		/// Each kind has its own bit, so activeHandler can hold several kinds at once and
		/// GotHandler can test a single kind with a mask.
		/// </summary>
		[Flags]
		internal enum HandlerIndexes
		{
			None = 0,

			VorgCreated = 0x01,
			VorgDeleted = 0x02,
			AttLockChanged = 0x04,
			AttCreated = 0x08,
			AttDeleted = 0x010,
			BroadcastMessageReceived = 0x020
		}

		/// <summary>
		/// Every process that registers the same string gets the same message id;
		/// RegisterWindowMessage returns 0 on failure, which the static constructor turns into an
		/// exception.
		/// </summary>
		internal static readonly int VBM_WANTS_BROADCAST_MSG = NativeMethods.RegisterWindowMessage("QueryVallaliaBroadcastNotifyMessage");

		private HandlerIndexes activeHandler;
		/// <summary>
		/// There is one distinct key object per kind for the form's EventHandlerList; the
		/// RaiseEvent overloads look delegates up by these keys.
		/// </summary>
		private static readonly Dictionary<HandlerIndexes, object> eventKeys = new Dictionary<HandlerIndexes, object>(6)
	{
		{ HandlerIndexes.VorgCreated, new object() },
		{ HandlerIndexes.VorgDeleted, new object() },
		{ HandlerIndexes.AttLockChanged, new object() },
		{ HandlerIndexes.AttCreated, new object() },
		{ HandlerIndexes.AttDeleted, new object() },
		{ HandlerIndexes.BroadcastMessageReceived, new object() }
	};

		#region Instance Constructor

		static NotificationListenerForm()
		{
			// A zero id makes the type initializer throw, so the first use of the class fails with
			// a TypeInitializationException.
			if (VBM_WANTS_BROADCAST_MSG == 0) throw new Win32Exception();
		}

		internal NotificationListenerForm()
		{
			Text = "vallalia NotificationListenerForm";
			CreateHandle();
		}

		#endregion

		#region Public Properties

		internal void AddHandler(Delegate handler, HandlerIndexes index)
		{
			Events.AddHandler(eventKeys[index], handler);
			// The bit is set even if other delegates already existed for this kind; setting it
			// again has no effect.
			activeHandler |= index;
		}

		internal void RemoveHandler(Delegate handler, HandlerIndexes index)
		{
			var eventKey = eventKeys[index];
			Events.RemoveHandler(eventKey, handler);
			// The bit is cleared only when the last delegate for the key is gone; removing one of
			// two handlers leaves the kind active.
			if (Events[eventKey] == null) activeHandler &= ~index;
		}

		internal bool Listening
		{
			get { return activeHandler != HandlerIndexes.None; }
		}

		#endregion

		#region Window Message Processing

		protected override void WndProc(ref Message m)
		{	
			if (m.Msg == VBM_WANTS_BROADCAST_MSG)
			{
				var message = (NotifyMessageIds)m.WParam.ToInt32();
				// wParam carries the notification id; for an unwanted or unknown id the result is
				// left unchanged, and base processing is skipped.
				if (NeedMessage(message)) m.Result = new IntPtr(0x13f);
				return;
			}

			if (m.Msg == 0x4a)
			{
				// 0x4a is WM_COPYDATA; a non-zero result tells the sender the payload was decoded
				// and dispatched.
				if (ProcessCopyDataMessage(m))	m.Result = new IntPtr(0x13f);
				return;
			}
			
			base.WndProc(ref m);
		}

		#endregion

		#region Private Helper Methods

		private bool NeedMessage(NotifyMessageIds message)
		{
			switch (message)
			{
				case NotifyMessageIds.VorgCreated:
					return GotHandler(HandlerIndexes.VorgCreated);

				case NotifyMessageIds.VorgDeleted:
					return GotHandler(HandlerIndexes.VorgDeleted);

				case NotifyMessageIds.AttachmentLockChanged:
					return GotHandler(HandlerIndexes.AttLockChanged);

				case NotifyMessageIds.AttachmentDeleted:
					return GotHandler(HandlerIndexes.AttDeleted);

				case NotifyMessageIds.AttachmentCreated:
					return GotHandler(HandlerIndexes.AttCreated);

				case NotifyMessageIds.BroadcastMessage:
					return GotHandler(HandlerIndexes.BroadcastMessageReceived);

				default:
					return false;
			}
		}

		private bool GotHandler(HandlerIndexes index)
		{
			return (activeHandler & index) == index;
		}

		private bool ProcessCopyDataMessage(Message m)
		{
			// The payload is copied into a managed array while the message is being handled,
			// because the sender's buffer is only valid during the WM_COPYDATA call.
			var cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
			if (cds.lpData == IntPtr.Zero || cds.cbData <= 0) return false;

			var data = new byte[cds.cbData];
			Marshal.Copy(cds.lpData, data, 0, cds.cbData);

			// Any deserialization that fails falls through to the final return false, so no event
			// is raised.
			var id = (NotifyMessageIds)cds.dwData;
			switch (id)
			{
				case NotifyMessageIds.VorgCreated:
					{
						var created = new NotifyMessageVorgangCreated();
						if (created.Deserialize(data))
						{
							RaiseEvent(m.WParam, created);
							return true;
						}
						break;
					}

				case NotifyMessageIds.VorgDeleted:
					{
						var deleted = new NotifyMessageVorgangDeleted();
						if (deleted.Deserialize(data))
						{
							RaiseEvent(m.WParam, deleted);
							return true;
						}
						break;
					}

				case NotifyMessageIds.AttachmentLockChanged:
				case NotifyMessageIds.AttachmentDeleted:
				case NotifyMessageIds.AttachmentCreated:
					{
						var attachment = AttachmentNotifyMessage.Deserialize((NotifyMessageIds)cds.dwData, data);
						if (attachment != null)
						{
							RaiseEvent(m.WParam, attachment);
							return true;
						}
						break;
					}

				case NotifyMessageIds.BroadcastMessage:
					{
						var individualMessage = BroadcastMessage.FromCompressedData(data);
						if (individualMessage != null)
						{
							RaiseEvent(m.WParam, individualMessage);
							return true;
						}
						break;
					}

				default:
					return false;
			}

			return false;
		}

		private void RaiseEvent(IntPtr senderHWnd, BroadcastMessage msg)
		{
			var handler = Events[eventKeys[HandlerIndexes.BroadcastMessageReceived]];
			if (handler != null)
				EventHelper.InvokeEventHandler(FindSender(senderHWnd), handler, new BroadcastMessageEventArgs(msg), true);
		}

		private void RaiseEvent(IntPtr senderHWnd, NotifyMessageVorgangCreated msg)
		{
			var handler = Events[eventKeys[HandlerIndexes.VorgCreated]];
			if (handler != null)
				EventHelper.InvokeEventHandler(FindSender(senderHWnd), handler, new VorgangCreatedEventArgs(msg), true);		
		}

		private void RaiseEvent(IntPtr senderHWnd, NotifyMessageVorgangDeleted msg)
		{
			var handler = Events[eventKeys[HandlerIndexes.VorgDeleted]];
			if (handler != null)
				EventHelper.InvokeEventHandler(FindSender(senderHWnd), handler, new VorgangDeletedEventArgs(msg), true);		
		}

		private void RaiseEvent(IntPtr senderHWnd, AttachmentNotifyMessage msg)
		{
			// The message subtype selects both the event key and the argument type; an unknown
			// subtype or a missing attachment raises nothing.
			var att = msg.GetAttachment();
			if (att == null) return;

			HandlerIndexes index;
			EventArgs e;

			if (msg is AttachmentLockChangedNotifyMessage)
			{
				index = HandlerIndexes.AttLockChanged;
				e = new AttachmentLockChangedEventArgs(att, ((AttachmentLockChangedNotifyMessage)msg).Locked);
			}
			else if (msg is AttachmentCreatedNotifyMessage)
			{
				index = HandlerIndexes.AttCreated;
				e = new AttachmentEventArgs(att);
			}
			else if (msg is AttachmentDeletedNotifyMessage)
			{
				index = HandlerIndexes.AttDeleted;
				e = new AttachmentEventArgs(att);
			}
			else return;

			var handler = Events[eventKeys[index]];
			if (handler != null)
				EventHelper.InvokeEventHandler(FindSender(senderHWnd), handler, e, true);
		}

		/// <summary>
		/// Returns null for a zero handle. Open forms are only compared when they belong to the
		/// current thread, so reading Handle never crosses threads. If nothing matches, the handle
		/// is wrapped only if it is still a window.
		/// </summary>
		private static object FindSender(IntPtr senderHWnd)
		{
			if (senderHWnd == IntPtr.Zero) return null;

			// Try to find an open Windows Form...
			foreach (Form form in Application.OpenForms)
			{
				if (!form.InvokeRequired && form.Handle == senderHWnd) return form;
			}

			// ...a custom native window...
			var nw = NativeWindow.FromHandle(senderHWnd);
			if (nw != null) return nw;

			// ...a window of another process...
			return NotificationSenderWindow.FromHandle(senderHWnd);
		}

		#endregion
	}

	/// <summary>
	/// Wraps the window handle of a sender that is neither an open form nor a NativeWindow, so
	/// event handlers still receive an IWin32Window.
	/// </summary>
	[DebuggerDisplay("{Handle} - {Text}")]
	public class NotificationSenderWindow : MarshalByRefObject, IWin32Window
	{
		private IntPtr handle;

		private NotificationSenderWindow(IntPtr handle)
		{
			this.handle = handle;
		}

		internal static NotificationSenderWindow FromHandle(IntPtr handle)
		{
			// Returns null once the handle no longer names a window, which leaves the event sender
			// null.
			return NativeMethods.IsWindow(new HandleRef(null, handle))
				? new NotificationSenderWindow(handle)
				: null;
		}

		public string Text
		{
			get
			{
				var h = new HandleRef(this, handle);

				// The buffer is twice the reported length; for a 10-character title the capacity
				// is 20, which leaves room for the text and its terminator.
				var sb = new System.Text.StringBuilder(NativeMethods.GetWindowTextLength(h) * 2);
				NativeMethods.GetWindowText(h, sb, sb.Capacity);

				return sb.ToString();
			}
		}

		public override string ToString()
		{
			return string.Format("{0:X} - {1}", handle.ToInt32(), Text);
		}

		public IntPtr Handle
		{
			get { return handle; }
		}
	}
}
