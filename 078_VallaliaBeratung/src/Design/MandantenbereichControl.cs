namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Drop-down of <see cref="MandantenbereichEditor"/> for the client numbers and ranges, separated by ';'
    /// (Baustein.GetMandanten reads them).
    /// </summary>
    internal class MandantenbereichControl : BereichEingabeControl
    {
        internal MandantenbereichControl()
            : base("Mandanten und Bereiche, z.B. 5;10-20")
        {
        }
    }
}
