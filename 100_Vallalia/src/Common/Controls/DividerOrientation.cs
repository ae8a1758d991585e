using System;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Values follow declaration order: Horizontal is 0 and Vertical is 1.
	/// </summary>
	[Serializable] 
	public enum DividerOrientation
	{
		/// <summary>
		/// Der Trennbalken wird horizontal ausgelegt.
		/// </summary>
		Horizontal,
		/// <summary>
		/// Der Trennbalken wird vertikal ausgelegt.
		/// </summary>
		Vertical,
	}
}
