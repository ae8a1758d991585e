namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// Data of the notification that an attachment was locked or released.
	/// </summary>
	public class AttachmentLockChangedEventArgs : AttachmentEventArgs
	{
		public AttachmentLockChangedEventArgs(AttachmentBase attachment, bool locked)
			: base(attachment)
		{
			Locked = locked;
		}

		public bool Locked { get; }
	}
}
