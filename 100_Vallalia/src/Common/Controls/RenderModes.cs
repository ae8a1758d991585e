using System;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Specifies the rendering mode for a Office.CommandBar object.
	/// </summary>
	[Serializable]
	public enum RenderModes
	{
		/// <summary>
		/// Standard Windows
		/// </summary>
		Standard,
		/// <summary>
		/// Professional / Office style.
		/// </summary>
		Professional
	}
}
