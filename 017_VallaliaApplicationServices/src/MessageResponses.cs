namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// What a window answers to a notification: 0x13F acknowledges the query and the delivered data.
	/// </summary>
	internal enum MessageResponses
	{
		None = 0,
		VBM_ACKNOWLEDGE_AND_PROCESS = 0x13F,
	}
}
