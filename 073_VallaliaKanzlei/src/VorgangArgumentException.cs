using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ausnahmebedingung für ungültige Parameter bei Methoden im Vorgangbereich
	/// </summary>
	[Serializable]
	public class VorgangArgumentException: ArgumentException
	{
		/// <summary>
		/// Only the message is set; ParamName stays unset.
		/// </summary>
		internal VorgangArgumentException(string message) : base(message) { }
	}
}
