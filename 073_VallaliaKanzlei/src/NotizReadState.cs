namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Lesestatus eines Vorgangs für den angemeldeten Sachbearbeiter.
	/// </summary>
	// guess: Zahlenwerte; nur die Namen stehen bei den Aufrufern (Notiz, NotizManager).
	public enum NotizReadState
	{
		Unknown = 0,
		Read = 1,
		Unread = 2
	}
}
