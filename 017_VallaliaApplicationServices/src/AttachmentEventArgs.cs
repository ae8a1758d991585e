using System;

namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// Data of the notifications of a created or deleted attachment.
	/// </summary>
	public class AttachmentEventArgs : EventArgs
	{
		public AttachmentEventArgs(AttachmentBase attachment)
		{
			Attachment = attachment ?? throw new ArgumentNullException(nameof(attachment));
		}

		public AttachmentBase Attachment { get; }
	}
}
