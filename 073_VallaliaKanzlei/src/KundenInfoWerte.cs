using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die Kundeninfo-Werte einer Adresse.
	/// </summary>
	[Serializable]
	public class KundenInfoWerte<T> : List<T> where T : KundenInfoWert
	{
	}

	/// <summary>
	/// Die Kundeninfo-Werte einer Adresse zur Anzeige.
	/// </summary>
	[Serializable]
	public class KundenInfoWerte : KundenInfoWerte<KundenInfoDisplayItem>
	{
	}
}
