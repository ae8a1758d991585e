/*
 * Base for notifications that travel between windows as bytes. Each subclass supplies its
 * NotifyMessageIds value and the Serialize/Deserialize pair, and GetBytes exposes Serialize
 * publicly. By default cross-machine sending is allowed and the timeout is 5000, and subclasses
 * can override both.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;

namespace Vallalia.ApplicationServices
{
	[Serializable]
	public abstract class NotifyMessage : ApplicationMessage
	{
		private const int StandardTimeOut = 5000;

		internal abstract NotifyMessageIds MessageId { get; }

		/// <summary>
		/// Deserialize reports malformed data by returning false; the listener then drops the
		/// message.
		/// </summary>
		internal abstract bool Deserialize(byte[] data);
		internal abstract byte[] Serialize();

		protected NotifyMessage()
		{ }

		public static NotifyMessage FromCreatedAttachment(VorgangAttachment attachment)
		{
			return AttachmentNotifyMessage.FromNewAttachment(attachment);
		}

		public byte[] GetBytes()
		{
			return Serialize();
		}

		protected internal virtual bool CrossMachineAllowed
		{
			get { return true; }
		}

		[DefaultValue(StandardTimeOut)]
		protected internal virtual int Timeout
		{
			get { return StandardTimeOut; }
		}

		public override string ToString()
		{
			return GetType().Name + " " + Id;
		}
	}
}
