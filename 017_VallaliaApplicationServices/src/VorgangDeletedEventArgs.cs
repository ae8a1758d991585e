using System;

namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// Data of <see cref="NotifyMessageBroadcaster.VorgangDeleted"/>: the notice of the deleted record.
	/// </summary>
	public class VorgangDeletedEventArgs : EventArgs
	{
		public VorgangDeletedEventArgs(NotifyMessageVorgangDeleted message)
		{
			Message = message ?? throw new ArgumentNullException(nameof(message));
		}

		public NotifyMessageVorgangDeleted Message { get; }
	}
}
