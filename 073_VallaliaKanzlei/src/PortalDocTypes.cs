namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Portal document type that an attachment added through the program timer carries
	/// (<see cref="ProgTimerMessages.AddAttachment"/> sends it as a number). Only the member its callers name.
	/// </summary>
	public enum PortalDocTypes
	{
		/// <summary>
		/// No portal document type. // guess: 0
		/// </summary>
		None = 0
	}
}
