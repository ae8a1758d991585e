namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Drop-down of <see cref="KontenDefinitionEditor"/> for the BWA text ids and text id ranges, separated by ';'.
    /// </summary>
    internal class TextIdBereichControl : BereichEingabeControl
    {
        internal TextIdBereichControl()
            : base("Text-Ids und Bereiche, z.B. 100;200-250")
        {
        }
    }
}
