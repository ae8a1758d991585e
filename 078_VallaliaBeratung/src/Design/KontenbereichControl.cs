namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Drop-down of <see cref="KontenDefinitionEditor"/> for the accounts and account ranges, separated by ';' (Baustein.KontenFromBereich).
    /// </summary>
    internal class KontenbereichControl : BereichEingabeControl
    {
        internal KontenbereichControl()
            : base("Konten und Bereiche, z.B. 1200;1000-1010")
        {
        }
    }
}
