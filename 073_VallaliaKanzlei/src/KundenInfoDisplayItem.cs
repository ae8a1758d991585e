using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Kundeninfo-Wert zur Anzeige.
	/// </summary>
	[Serializable]
	public class KundenInfoDisplayItem : KundenInfoWert
	{
	}
}
