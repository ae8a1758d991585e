using System.Collections;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Bescheide
{
    /// <summary>
    /// Ein Steuerbescheid, wie ihn COM-Clients sehen (members as BescheidBase implements them).
    /// </summary>
    [ComVisible(true)]
    public interface IComBescheid
    {
        int MdNummer { get; }

        decimal VZR { get; }

        int Typ { get; }

        IEnumerable Vorauszahlungen { get; }
    }
}
