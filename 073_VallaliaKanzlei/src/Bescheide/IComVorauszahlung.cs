using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Bescheide
{
    /// <summary>
    /// Eine Vorauszahlung mit ihrem Quartal für COM-Clients.
    /// </summary>
    [ComVisible(true)]
    public interface IComVorauszahlung
    {
        int Jahr { get; }

        byte Quartal { get; }
    }
}
