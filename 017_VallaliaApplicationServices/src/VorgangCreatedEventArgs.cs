using System;

namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// Data of <see cref="NotifyMessageBroadcaster.VorgangCreated"/>: the notice of the created record.
	/// </summary>
	[CLSCompliant(false)]
	public class VorgangCreatedEventArgs : EventArgs
	{
		public VorgangCreatedEventArgs(NotifyMessageVorgangCreated message)
		{
			Message = message ?? throw new ArgumentNullException(nameof(message));
		}

		public NotifyMessageVorgangCreated Message { get; }
	}
}
