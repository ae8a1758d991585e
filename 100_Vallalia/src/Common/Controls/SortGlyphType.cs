namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Describes the Look of the `SortGlyph`.
	/// </summary>
	public enum SortGlyphType 
	{
		/// <summary> Default rendering. </summary>
		Default,
		/// <summary> Rendering for top/bottom nodes. </summary>
		Top
	}
}
