using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ausnahmebedingungen, wenn Stammdaten inkonsistent sind und 
	/// normalerweise als Bugs gewertet werden müssen.
	/// </summary>
	public class InvalidStammdatenException : Exception
	{
		/// <summary>
		/// Internal constructor: only this assembly raises it.
		/// </summary>
		internal InvalidStammdatenException(string message) : base(message) { }
	}
}
