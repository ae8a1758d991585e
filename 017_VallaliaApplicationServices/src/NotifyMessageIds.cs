namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// The kinds of notification that travel between the windows of the session: the id goes in
	/// wParam of the query message and in dwData of WM_COPYDATA, so every process must use the
	/// same values.
	/// </summary>
	internal enum NotifyMessageIds
	{
		Undefined = 0,
		VorgCreated = 1,
		VorgDeleted = 2,
		AttachmentLockChanged = 3,
		AttachmentCreated = 4,
		AttachmentDeleted = 5,
		BroadcastMessage = 6,
	}
}
