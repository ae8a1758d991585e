using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Bescheide
{
    /// <summary>
    /// Eine Liste von Bescheiden für COM-Clients.
    /// </summary>
    [ComVisible(true)]
    public interface IComBescheidCollection
    {
        IComZahlung[] GetZahlungen(Zahlungstypen onlyTyp, int zustSbNummer, bool onlyLastschrift, bool onlyUeberweisung, DateTime faelligVon, DateTime faelligBis);
    }
}
