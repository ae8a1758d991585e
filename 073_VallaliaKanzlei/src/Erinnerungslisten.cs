using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// The lists the reminder module (hmderg) can show; Erinnerungsmodul.ShowList sends the value less one.
	/// </summary>
	[Serializable]
	public enum Erinnerungslisten
	{
		// guess: no caller names a list; the values start at 1 because ShowList sends value - 1
		Erinnerungen = 1,
	}
}
