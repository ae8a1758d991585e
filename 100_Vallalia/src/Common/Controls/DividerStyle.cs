using System;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Implicit values: Flat is 0, Raised 1 and Sunken 2, so reordering changes them.
	/// </summary>
	[Serializable] 
	public enum DividerStyle
	{
		/// <summary>
		/// Der horizontale Trennbalken wird flach angezeigt.
		/// </summary>
		Flat,
		/// <summary>
		/// Der horizontale Trennbalken wird erhöht angezeigt.
		/// </summary>
		Raised,
		/// <summary>
		/// Der horizontale Trennbalken wird versenkt angezeigt.
		/// </summary>
		Sunken	}
}
