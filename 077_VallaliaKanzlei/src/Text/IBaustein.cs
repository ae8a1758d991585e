using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Text
{
    /// <summary>
    /// Die Kürzel-Datenbank, aus der ein Parser die Texte der Kürzel eines Dokuments holt.
    /// </summary>
    public interface IBaustein
    {
        IWin32Window Owner { get; }

        string VallaliaLw { get; }

        string ValueSelektionKey { get; set; }

        bool TryGetBausteinPlaintext(string text, out IBausteintext item);

        List<string> ParseBausteinPlaintext(string text);
    }
}
