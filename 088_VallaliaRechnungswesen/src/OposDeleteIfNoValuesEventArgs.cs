using System;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Raised when a saved open item (OPOS) is left with a remainder of zero and its record is deleted
    /// (BuchungBilanzManager.OposDeleteIfNoValues passes it on from the open-item save).
    /// </summary>
    public class OposDeleteIfNoValuesEventArgs : EventArgs
    {
    }
}
