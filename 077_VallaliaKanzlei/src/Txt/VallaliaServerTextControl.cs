namespace Vallalia.Kanzlei.Txt
{
    /// <summary>
    /// The server text control under the version-independent name the callers use; the text
    /// control implementation is the one of <see cref="Vallalia.Kanzlei.Text20.VallaliaServerTextControl20"/>.
    /// </summary>
    public class VallaliaServerTextControl : Vallalia.Kanzlei.Text20.VallaliaServerTextControl20
    {
    }
}
