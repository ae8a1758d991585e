using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ausnahmebedingung beim Löschen von Vorgängen
	/// </summary>
	public class VorgangDeleteException : Exception
	{
		/// <summary>
		/// Internal constructors: only this assembly raises it.
		/// </summary>
		internal VorgangDeleteException(string message) : base(message) { }

		/// <summary>
		/// Keeps the causing error as InnerException.
		/// </summary>
		internal VorgangDeleteException(string message, Exception innerException) : base(message, innerException) { }
	}
}
