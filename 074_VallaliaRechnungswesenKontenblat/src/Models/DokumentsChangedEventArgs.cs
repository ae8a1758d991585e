using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// Raised by IDataModel.DokumentsChanged when documents of the client changed; its handler
    /// reloads and reads no data from it.
    /// </summary>
    public sealed class DokumentsChangedEventArgs : EventArgs
    {
    }
}
