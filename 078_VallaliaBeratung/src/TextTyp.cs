namespace Vallalia.Beratung
{
    /// <summary>
    /// Typ of the Text-Property of TextBaustein.
    /// </summary>
    public enum TextTyp : byte
    {
        /// <summary>
        /// The byte backing keeps values in 0 to 255.
        /// </summary>
        Normal,
        RTF,
    }
}
