using Vallalia.Data.Faktura.Models;

namespace Vallalia.FakturaLib.EventArgs
{
    /// <summary>Der Kunde, den eine Liste bearbeiten lassen will.</summary>
    public class KundeEventArgs : System.EventArgs
    {
        public KundeEventArgs(Kunde kunde)
        {
            Kunde = kunde;
        }

        public Kunde Kunde { get; }
    }
}
