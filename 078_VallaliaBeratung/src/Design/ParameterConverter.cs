namespace Vallalia.Beratung.Design
{
    using System.ComponentModel;

    /// <summary>
    /// Base of the converters that offer a building block parameter's values as a list of strings
    /// (ArtikelListenConverter overrides GetStandardValues and its flags). Written from that caller;
    /// deriving from StringConverter so a chosen text converts back is a guess.
    /// </summary>
    internal class ParameterConverter : StringConverter
    {
    }
}
