namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Bestimmt welchen Sortierungstyp der Wert haben soll.
    /// </summary>
    public enum SortGlyphType
    {
        /// <summary>
        /// Der Standard. Dieser Standard ist genau wie er geschrieben wird.
        /// </summary>
        Default,
        /// <summary>
        /// Der Sortierungsstandard, wenn der Header zuoberst steht.
        /// </summary>
        Top
    }
}
