namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Drop-down of <see cref="KontenDefinitionEditor"/> for the account kind whose ledger accounts are taken (Baustein.KontenFromArt).
    /// </summary>
    internal class KontenartControl : BereichEingabeControl
    {
        internal KontenartControl()
            : base("Kontenart (Name), z.B. Bank")
        {
        }
    }
}
