namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Drop-down of <see cref="KontenDefinitionEditor"/> for the balance sheet positions and position ranges, separated by ';' (Baustein.KontenFromBilanzPositionBereich).
    /// </summary>
    internal class PositionbereichControl : BereichEingabeControl
    {
        internal PositionbereichControl()
            : base("Positionen und Bereiche, z.B. 10;20-25")
        {
        }
    }
}
