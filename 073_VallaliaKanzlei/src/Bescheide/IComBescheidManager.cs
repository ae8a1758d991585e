using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Bescheide
{
    /// <summary>
    /// Lädt Bescheide für COM-Clients.
    /// </summary>
    [ComVisible(true)]
    public interface IComBescheidManager
    {
        IComBescheidCollection LoadBescheide(string laufwerk, ref int[] onlyBescheidTypen, ref double[] onlyMandanten, bool includeStornierte, bool includeGesperrte);
    }
}
